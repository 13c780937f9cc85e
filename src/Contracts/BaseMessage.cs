/*
 * Wraps a payload in an envelope with a fresh id, a UTC timestamp, a priority and a schema built
 * from the payload type. It serializes the envelope with enums written as names, which the schema
 * resolver reads back.
 */
using Oblevel.Messaging.Abstractions.Services;
using System.Text.Json;

namespace Oblevel.Messaging.Abstractions.Contracts;

public class BaseMessage<TPayload> : IBaseMessage<TPayload>
{
    /// <summary>
    /// This field is static inside a generic class, so each payload type gets its own schema.
    /// </summary>
    protected static SchemaMessage _schema;

    static BaseMessage()
    {
        // An Event with version 1; BaseCommandMessage overrides Schema with a Command one.
        _schema = SchemaMessage.Create<TPayload>(MessageType.Event);
    }

    public Guid MessageInstanceId { get; init; } = Guid.NewGuid();

    public string? ClientId { get; set; }

    public DateTimeOffset DateOccurred { get; init; } = DateTimeOffset.UtcNow;

    public virtual ISchemaMessage Schema { get => _schema; }

    public TPayload Payload { get; protected set; }

    public MessagePriority Priority { get; set; } = MessagePriority.Normal;

    public string ToJson()
        => JsonSerializer.Serialize(this, ContractResolveService.SerializerOptions);

    public BaseMessage(TPayload payload)
    {
        Payload = payload;
    }
}
