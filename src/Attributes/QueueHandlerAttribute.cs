namespace Oblevel.Messaging.Abstractions.Attributes;

/// <summary>
/// Name must be unique across the handler classes given to the factory, or Initialize throws.
/// </summary>
public class QueueHandlerAttribute(string name) : Attribute
{
    // This is the name of the queue that the handler will listen to
    public string Name { get; } = name;
}
