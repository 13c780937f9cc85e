/*
 * Contract for turning a JSON string into the schema message it describes.
 */
using Oblevel.Messaging.Abstractions.Contracts;

namespace Oblevel.Messaging.Abstractions.Services
{
    public interface IContractResolveService
    {
        SchemaMessage ResolveSchema(string jsonString);
    }
}
