using Oblevel.Messaging.Abstractions.Contracts;

namespace Oblevel.Messaging.Abstractions.Services.Interfaces;

/// <summary>
/// Provides methods to resolve and parse messages and their payloads from JSON strings.
/// </summary>
public interface IContractResolveService
{
    /// <summary>
    /// Resolves the schema from a JSON string.
    /// </summary>
    /// <param name="jsonString">The JSON string containing the schema information.</param>
    /// <returns>The resolved <see cref="SchemaMessage"/>, or null if the JSON has no schema.</returns>
    SchemaMessage? ResolveSchema(string jsonString);

    /// <summary>
    /// Resolves the payload from a JSON string.
    /// </summary>
    /// <typeparam name="TPayload">The type of the payload.</typeparam>
    /// <param name="jsonString">The JSON string containing the payload information.</param>
    /// <returns>The resolved payload of type <typeparamref name="TPayload"/>.</returns>
    TPayload? ResolvePayload<TPayload>(string jsonString) where TPayload : class, IBaseMessage;

    /// <summary>
    /// Resolves the payload from a JSON string based on the specified type.
    /// </summary>
    /// <param name="jsonString">The JSON string containing the payload information.</param>
    /// <param name="type">The type of the payload.</param>
    /// <returns>The resolved payload of the specified type.</returns>
    object? ResolvePayload(string jsonString, Type type);
}
