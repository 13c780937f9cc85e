/*
 * Defines two payload records, a named command type and two queue handlers for the example. Each
 * handler is bound to one queue name by its QueueHandler attribute. It parses the raw message text
 * into the message type it expects through the inherited ResolvePayload, then writes that
 * message's fields to the console. Handlers only read the message, return a completed task and
 * keep no state between calls.
 */
using Oblevel.Messaging.Abstractions.Attributes;
using Oblevel.Messaging.Abstractions.Contracts;
using Oblevel.Messaging.Abstractions.Services;
using Oblevel.Messaging.Abstractions.Services.Interfaces;
using IContractResolveService = Oblevel.Messaging.Abstractions.Services.Interfaces.IContractResolveService;

namespace Oblevel.Messaging.Abstractions.Example;

/// <summary>
/// Sent as an event: an order was placed.
/// </summary>
public record OrderPlacedPayload(string OrderId, string Customer, decimal Total) : IPayload;

/// <summary>
/// Sent as a command: ship an order.
/// </summary>
public record ShipOrderPayload(string OrderId, string Address) : IPayload;

/// <summary>
/// A concrete command class gives ShipOrderHandler a type to resolve into. The tests show that
/// CommandName comes from the payload type, not from this class's name.
/// </summary>
public class ShipOrderCommand(ShipOrderPayload payload) : BaseCommandMessage<ShipOrderPayload>(payload);

[QueueHandler("orders.placed")]
public class OrderPlacedHandler(IContractResolveService contractResolveService)
    : BaseReceivedMessageHandler(contractResolveService), IReceivedMessageHandler
{
    public override Task HandleAsync(string queueName, SchemaMessage schema, string messageString)
    {
        // The queue carries an event, so the generic base event type is enough and no subclass is
        // needed.
        var message = ResolvePayload<BaseEventMessage<OrderPlacedPayload>>(messageString)!;
        Console.WriteLine($"[{queueName}] {schema} event {message.EventName} {message.MessageInstanceId}: " +
                          $"order {message.Payload.OrderId} by {message.Payload.Customer}, total {message.Payload.Total}");
        return Task.CompletedTask;
    }
}

[QueueHandler("orders.ship")]
public class ShipOrderHandler(IContractResolveService contractResolveService)
    : BaseReceivedMessageHandler(contractResolveService), IReceivedMessageHandler
{
    public override Task HandleAsync(string queueName, SchemaMessage schema, string messageString)
    {
        var message = ResolvePayload<ShipOrderCommand>(messageString)!;
        Console.WriteLine($"[{queueName}] {schema} command {message.CommandName} from {message.ClientId}, " +
                          $"priority {message.Priority}: ship order {message.Payload.OrderId} to {message.Payload.Address}");
        return Task.CompletedTask;
    }
}
