namespace Oblevel.Messaging.Abstractions.Contracts;

/// <summary>
/// Defines the contract for a message schema.
/// </summary>
public interface ISchemaMessage
{
    /// <summary>
    /// Gets the name of the message.
    /// </summary>
    string Name { get; init; }

    /// <summary>
    /// Gets the full name of the message.
    /// </summary>
    string Fullname { get; init; }

    /// <summary>
    /// Gets the version of the message.
    /// </summary>
    ushort Version { get; init; }

    /// <summary>
    /// Gets the type of the message.
    /// </summary>
    MessageType Type { get; init; }
}
