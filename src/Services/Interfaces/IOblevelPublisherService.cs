/*
 * Publishes events either as a ready message envelope or as a bare payload.
 */
using Oblevel.Messaging.Abstractions.Contracts;

namespace Oblevel.Messaging.Abstractions.Services.Interfaces;

public interface IOblevelPublisherService
{
    Task PublishEventAsync<T>(IBaseMessage<T> message) where T : IPayload;

    Task PublishEventAsync<T>(T payload) where T : IPayload;
}
