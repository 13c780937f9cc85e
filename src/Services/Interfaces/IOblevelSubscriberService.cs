/*
 * Creates a subscriber per queue name, which then starts consuming synchronously or
 * asynchronously.
 */
namespace Oblevel.Messaging.Abstractions.Services.Interfaces;

public interface IOblevelSubscriberFactory
{
    IOblevelSubscriberService Create(string queueName);
}

public interface IOblevelSubscriberService
{
    void StartConsume();

    Task StartConsumeAsync();
}
