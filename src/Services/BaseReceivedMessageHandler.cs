/*
 * Base for message handlers that gives derived classes protected helpers to deserialize raw JSON
 * through the injected contract resolver, either to a known message type or to a type chosen at
 * run time.
 */
using Oblevel.Messaging.Abstractions.Contracts;
using Oblevel.Messaging.Abstractions.Services.Interfaces;

namespace Oblevel.Messaging.Abstractions.Services;

public abstract class BaseReceivedMessageHandler
{
    private readonly Interfaces.IContractResolveService _contractResolveService;

    protected BaseReceivedMessageHandler(Interfaces.IContractResolveService contractResolveService)
    {
        _contractResolveService = contractResolveService;
    }

    protected TPayload? ResolvePayload<TPayload>(string jsonString) where TPayload : class, IBaseMessage
        => _contractResolveService.ResolvePayload<TPayload>(jsonString);

    protected object? ResolvePayload(string jsonString, Type type)
        => _contractResolveService.ResolvePayload(jsonString, type);

    /// <summary>
    /// Does nothing by default. This class does not itself implement IReceivedMessageHandler, so
    /// the factory only creates subclasses that declare it.
    /// </summary>
    public virtual async Task HandleAsync(string queueName, SchemaMessage schema, string messageString)
        => await Task.CompletedTask;
}
