/*
 * Tests the handler factory. The static Initialize maps queue names from QueueHandler attributes
 * to handler types, and GetService creates handlers from the container. The classes above the
 * tests are the fixtures: a working handler that records its call, one relying on the base
 * HandleAsync, an abstract handler and two non-handler types sharing a name. Because the
 * registration is static, each test calls Initialize first and does not rely on what another test
 * left.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Oblevel.Messaging.Abstractions.Attributes;
using Oblevel.Messaging.Abstractions.Contracts;
using Oblevel.Messaging.Abstractions.Services;
using Oblevel.Messaging.Abstractions.Services.Interfaces;
using Xunit;
using IContractResolveService = Oblevel.Messaging.Abstractions.Services.Interfaces.IContractResolveService;

namespace Oblevel.Messaging.Abstractions.Tests;

[QueueHandler("orders")]
public class OrderHandler(IContractResolveService contractResolveService)
    : BaseReceivedMessageHandler(contractResolveService), IReceivedMessageHandler
{
    /// <summary>
    /// These properties record the last call's arguments so the test can inspect what HandleAsync
    /// received.
    /// </summary>
    public string? QueueName { get; private set; }
    public SchemaMessage? Schema { get; private set; }
    public PlaceOrderCommand? Received { get; private set; }

    public override Task HandleAsync(string queueName, SchemaMessage schema, string messageString)
    {
        (QueueName, Schema, Received) = (queueName, schema, ResolvePayload<PlaceOrderCommand>(messageString));
        return Task.CompletedTask;
    }
}

[QueueHandler("audit")]
public class AuditHandler(IContractResolveService contractResolveService)
    : BaseReceivedMessageHandler(contractResolveService), IReceivedMessageHandler;

/// <summary>
/// This class carries the attribute but is abstract, so the assembly scan must skip it.
/// </summary>
[QueueHandler("abstract")]
public abstract class AbstractHandler : IReceivedMessageHandler
{
    public abstract Task HandleAsync(string queueName, SchemaMessage schema, string messageString);
}

// Not handlers, so an assembly scan skips them; only Initialize(types) sees them.
[QueueHandler("dup")]
public class DuplicateQueueA;

[QueueHandler("dup")]
public class DuplicateQueueB;

/// <summary>
/// Every test that calls the static Initialize stays in this class, so they don't run in parallel.
/// </summary>
public class ReceivedMessageHandlerFactoryTests
{
    /// <summary>
    /// Registers NullLogger for every ILogger&lt;T&gt; so that logging resolves without writing
    /// output, unlike the example's console logging.
    /// </summary>
    private readonly ServiceProvider _provider = new ServiceCollection()
        .AddSingleton(typeof(ILogger<>), typeof(NullLogger<>))
        .AddSingleton<IContractResolveService, ContractResolveService>()
        .AddSingleton<IReceivedMessageHandlerFactory, ReceivedMessageHandlerFactory>()
        .BuildServiceProvider();

    private IReceivedMessageHandlerFactory Factory => _provider.GetRequiredService<IReceivedMessageHandlerFactory>();

    [Fact]
    public void Initialize_FindsConcreteAttributedHandlers_AndTypesReplaceTheList()
    {
        ReceivedMessageHandlerFactory.Initialize([typeof(OrderHandler).Assembly]);

        Assert.IsType<OrderHandler>(Factory.GetService("orders"));
        Assert.IsType<AuditHandler>(Factory.GetService("audit"));
        Assert.Null(Factory.GetService("abstract"));
        // Neither "dup" type was registered by the scan, so there is no duplicate error and no
        // handler.
        Assert.Null(Factory.GetService("dup"));

        // Passing types instead of assemblies replaces the whole registration, so "orders"
        // disappears.
        ReceivedMessageHandlerFactory.Initialize([typeof(AuditHandler)]);

        Assert.Null(Factory.GetService("orders"));
        Assert.IsType<AuditHandler>(Factory.GetService("audit"));
    }

    [Fact]
    public void Initialize_RejectsOneQueueNameTwice()
    {
        // Duplicates are rejected even among non-handler types given directly, and the message
        // names the queue.
        var fromTypes = Assert.Throws<InvalidOperationException>(
            () => ReceivedMessageHandlerFactory.Initialize([typeof(DuplicateQueueA), typeof(DuplicateQueueB)]));
        Assert.Contains("dup", fromTypes.Message);

        var assembly = typeof(OrderHandler).Assembly;
        // Scanning one assembly twice finds each name twice, so it fails the same way.
        var acrossAssemblies = Assert.Throws<InvalidOperationException>(
            () => ReceivedMessageHandlerFactory.Initialize([assembly, assembly]));
        Assert.Contains("orders", acrossAssemblies.Message);
    }

    [Fact]
    public void GetService_CreatesHandlerFromContainer_NullWithoutHandler()
    {
        ReceivedMessageHandlerFactory.Initialize([typeof(OrderHandler), typeof(DuplicateQueueA)]);

        Assert.IsType<OrderHandler>(Factory.GetService("orders"));
        Assert.Null(Factory.GetService("nowhere"));
        // DuplicateQueueA is registered under "dup" but is not a handler, so GetService still
        // returns null.
        Assert.Null(Factory.GetService("dup"));
    }

    [Fact]
    public async Task HandleAsync_HandlerResolvesItsTypedMessage_BaseDoesNothing()
    {
        ReceivedMessageHandlerFactory.Initialize([typeof(OrderHandler), typeof(AuditHandler)]);
        var sent = new PlaceOrderCommand(new OrderPayload("book", 2)) { ClientId = "shop" };
        var json = sent.ToJson();
        var schema = _provider.GetRequiredService<IContractResolveService>().ResolveSchema(json)!;

        var handler = (OrderHandler)Factory.GetService("orders")!;
        await handler.HandleAsync("orders", schema, json);

        Assert.Equal("orders", handler.QueueName);
        // The handler stores the schema instance it was given, not a copy.
        Assert.Same(schema, handler.Schema);
        Assert.Equal(sent.MessageInstanceId, handler.Received!.MessageInstanceId);
        Assert.Equal("shop", handler.Received.ClientId);
        Assert.Equal(sent.Payload, handler.Received.Payload);
        // AuditHandler inherits HandleAsync, which returns an already completed task.
        Assert.True(Factory.GetService("audit")!.HandleAsync("audit", schema, json).IsCompletedSuccessfully);
    }
}
