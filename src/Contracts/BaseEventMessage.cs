/*
 * Event-message counterpart that takes EventName from the inherited schema name with "Payload"
 * removed and serializes itself as JSON.
 */
namespace Oblevel.Messaging.Abstractions.Contracts
{
    public class BaseEventMessage<TPayload> : BaseMessage<TPayload>, IEventMessage<TPayload>
    where TPayload : IPayload
    {
        public BaseEventMessage(TPayload payload):base(payload)
        {
            EventName = Schema.Name.Replace(nameof(Payload), string.Empty);
        }
        public string EventName { get; set; }

        public string ToJson()
        {
            // The generic overload serializes as BaseEventMessage<TPayload>, so subclass-only
            // members are not written.
            return System.Text.Json.JsonSerializer.Serialize(this, Services.ContractResolveService.SerializerOptions);
        }
    }
}
