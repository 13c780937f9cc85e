/*
 * An exception type with only a parameterless constructor, so it carries no message.
 */
namespace Oblevel.Messaging.Abstractions.Exceptions;

public class SchemaResolveException : Exception
{
    public SchemaResolveException()
    {
    }
}
