/*
 * Read-only contract for event messages, exposing the name and JSON text.
 */
namespace Oblevel.Messaging.Abstractions.Contracts
{
    public interface IEventMessage<out TPayload> : IBaseMessage<TPayload>
    where TPayload : IPayload
    {
        string EventName { get; }
        string ToJson();
    }
}
