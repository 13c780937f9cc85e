/*
 * Describes a message's payload type, kind and version. The constructor is private, so outside
 * code gets instances only from the two factory methods: one reads names from the payload type,
 * the other takes values parsed back from JSON.
 */
using Oblevel.Messaging.Abstractions.Services;

namespace Oblevel.Messaging.Abstractions.Contracts;

public sealed class SchemaMessage : ISchemaMessage
{
    private SchemaMessage()
    {
    }

    public static SchemaMessage Create<TPayload>(MessageType type = MessageType.Event, ushort version = 1)
    {
        return new SchemaMessage
        {
            Name = typeof(TPayload).Name,
            Fullname = typeof(TPayload).FullName!,
            Version = version,
            Type = type
        };
    }

    public static SchemaMessage Create(string name, string fullname, MessageType type, ushort version)
    {
        return new SchemaMessage
        {
            Name = name,
            Fullname = fullname,
            Version = version,
            Type = type
        };
    }

    public string Name { get; init; }

    public string Fullname { get; init; }

    public ushort Version { get; init; } = 1;

    public MessageType Type { get; init; }

    public override string ToString()
    {
        // For example, a payload type named OrderPlaced with Command and version 2 gives
        // OrderPlaced_Command_v2.
        return $"{Name}_{Type}_v{Version}";
    }
}
