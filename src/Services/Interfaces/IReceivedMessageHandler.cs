/*
 * Handles one received message given its queue name, parsed schema and raw JSON text.
 */
using Oblevel.Messaging.Abstractions.Contracts;

namespace Oblevel.Messaging.Abstractions.Services.Interfaces;

public interface IReceivedMessageHandler
{
    Task HandleAsync(string queueName, SchemaMessage schema, string messageString);
}
