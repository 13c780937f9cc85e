namespace Oblevel.Messaging.Abstractions.Contracts;

/// <summary>
/// Base interface for a message, has no payload to allow consumer of message to generically unpack messages
/// </summary>
public interface IBaseMessage
{
    /// <summary>
    /// Non-generic view lets a receiver read metadata before knowing the payload type.
    /// </summary>
    Guid MessageInstanceId { get; }
    string? ClientId { get; set; }
    DateTimeOffset DateOccurred { get; }
    ISchemaMessage Schema { get; }
    MessagePriority Priority { get; set; }
}

/// <summary>
/// Defines the contract for a message.
/// </summary>
/// <typeparam name="TPayload">The type of the message payload.</typeparam>
public interface IBaseMessage<out TPayload> : IBaseMessage
{
    /// <summary>
    /// Gets the payload of the message.
    /// Why are we going to make payload immutable.  Because we want to return the same payload every time this property is accessed
    /// </summary>
    TPayload Payload { get; }

    /// <summary>
    /// Gets the JSON string representation of the message.
    /// This property decouples the JSON encoding from the message pipeline.
    /// </summary>
    string ToJson();
}
