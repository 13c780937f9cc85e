namespace Oblevel.Messaging.Abstractions.Contracts;

/// <summary>
/// Defines the type of messages/events within the system.
/// </summary>
public enum MessageType
{
    /// <summary>
    /// An event message, representing a state change within the system.
    /// </summary>
    Event,

    /// <summary>
    /// A command message, representing a request for action.
    /// </summary>
    Command
}
