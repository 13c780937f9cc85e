using Oblevel.Messaging.Abstractions.Contracts;
using Oblevel.Messaging.Abstractions.Services.Interfaces;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Oblevel.Messaging.Abstractions.Services;

public class ContractResolveService : Interfaces.IContractResolveService
{
    /// <summary>
    /// Shared by ToJson and deserialization so enums are written and read as names, keeping both
    /// sides symmetric.
    /// </summary>
    internal static JsonSerializerOptions SerializerOptions { get; } = new JsonSerializerOptions
    {
        Converters = { new JsonStringEnumConverter() }
    };

    public SchemaMessage? ResolveSchema(string jsonString)
    {
        // Throws JsonException on malformed input instead of returning null; null is only returned
        // when the Schema property is absent.
        using var jsonDocument = JsonDocument.Parse(jsonString);
        var rootElement = jsonDocument.RootElement;

        if (!rootElement.TryGetProperty("Schema", out var schemaElement))
        {
            return null;
        }

        // Property names are matched case-sensitively and must match what ToJson writes, e.g.
        // Fullname, not FullName.
        var name = schemaElement.GetProperty("Name").GetString();
        var fullName = schemaElement.GetProperty("Fullname").GetString();
        // Type must be an enum name such as "Command"; a numeric value or unknown name makes
        // Enum.Parse throw.
        var type = Enum.Parse<MessageType>(schemaElement.GetProperty("Type").GetString()!);
        // Version must fit a ushort (0 to 65535) or GetUInt16 throws.
        var version = schemaElement.GetProperty("Version").GetUInt16();

        return SchemaMessage.Create(name!, fullName!, type, version);
    }

    /// <summary>
    /// Resolves the payload from the message string.
    /// Hydrates the message object with a payload.
    /// </summary>
    /// <typeparam name="TPayload">The type of the payload.</typeparam>
    /// <param name="jsonString">The JSON string representing the message.</param>
    /// <returns>The resolved payload of type <typeparamref name="TPayload"/>, or null if the payload cannot be resolved.</returns>
    public TPayload? ResolvePayload<TPayload>(string jsonString) where TPayload : class, IBaseMessage
    {
        return JsonSerializer.Deserialize<TPayload>(jsonString, SerializerOptions);
    }

    public object? ResolvePayload(string jsonString, Type type)
    {
        return JsonSerializer.Deserialize(jsonString, type, SerializerOptions);
    }
}
