namespace Oblevel.Messaging.Abstractions.Contracts;

/// <summary>
/// Represents the priority of a message in the message processing pipeline.
/// Used to determine message processing order and order of subscriber dispatching.
/// </summary>
public enum MessagePriority
{
    /// <summary>
    /// Spaced by ten so new levels can be added between existing ones without renumbering.
    /// </summary>
    Low = 10,
    Normal = 20,
    High = 30,
}
