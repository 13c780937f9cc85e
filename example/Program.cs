/*
 * Runs the library end to end without a broker. It builds a container with console logging, the
 * contract resolver and the handler factory, and registers handlers by scanning this assembly. It
 * then serializes one event and one command and feeds them through a local Receive function, as a
 * transport would. The static Initialize must run before the factory is asked for a handler. The
 * third call sends to a queue with no handler, so GetService returns null and the message is only
 * printed.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Oblevel.Messaging.Abstractions.Contracts;
using Oblevel.Messaging.Abstractions.Example;
using Oblevel.Messaging.Abstractions.Extensions;
using Oblevel.Messaging.Abstractions.Services;
using Oblevel.Messaging.Abstractions.Services.Interfaces;
using IContractResolveService = Oblevel.Messaging.Abstractions.Services.Interfaces.IContractResolveService;

// The caller's part: register the library's services and tell the factory where the handlers are.
using (var provider = new ServiceCollection()
           .AddLogging(logging => logging.AddConsole())
           .AddSingleton<IContractResolveService, ContractResolveService>()
           .AddSingleton<IReceivedMessageHandlerFactory, ReceivedMessageHandlerFactory>()
           .BuildServiceProvider())
{
    ReceivedMessageHandlerFactory.Initialize([typeof(Program).Assembly]);
    var resolver = provider.GetRequiredService<IContractResolveService>();
    var factory = provider.GetRequiredService<IReceivedMessageHandlerFactory>();

    var orderPlaced = new BaseEventMessage<OrderPlacedPayload>(new OrderPlacedPayload("A-1001", "Ada", 42.50m));
    var shipOrder = new ShipOrderCommand(new ShipOrderPayload("A-1001", "1 Main Street"))
    {
        ClientId = "warehouse",
        Priority = MessagePriority.High
    };

    await Receive("orders.placed", orderPlaced.ToJson());
    await Receive("orders.ship", shipOrder.ToJson());
    await Receive("invoices", orderPlaced.ToJson());

    // What a transport does with a message that arrives on a queue: bytes to text, schema, handler.
    async Task Receive(string queueName, string json)
    {
        Console.WriteLine($"{queueName} <- {json}");
        var text = json.ToByteArray().GetPayloadString();
        var schema = resolver.ResolveSchema(text)!;
        // Null here, as for "invoices", means no type is registered for the queue, and the message
        // is skipped.
        var handler = factory.GetService(queueName);
        if (handler != null)
        {
            await handler.HandleAsync(queueName, schema, text);
        }
    }
}
