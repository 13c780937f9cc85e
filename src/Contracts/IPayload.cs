namespace Oblevel.Messaging.Abstractions.Contracts;

/// <summary>
/// Marks a type that can be carried as the payload of an event or command message.
/// </summary>
public interface IPayload
{
}
