/*
 * Returns the handler for a queue name, or null when there is none.
 */
namespace Oblevel.Messaging.Abstractions.Services.Interfaces;

public interface IReceivedMessageHandlerFactory
{
    IReceivedMessageHandler? GetService(string queueName);
}
