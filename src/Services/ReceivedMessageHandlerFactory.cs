/*
 * Maps queue names to handler classes marked with QueueHandlerAttribute and creates handlers on
 * request. A static Initialize overload fills a registry shared by all instances and throws on
 * duplicate queue names. GetService then scans that registry and builds a fresh handler, or logs a
 * warning and returns null.
 */
using Oblevel.Messaging.Abstractions.Attributes;
using Oblevel.Messaging.Abstractions.Services.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Reflection;

namespace Oblevel.Messaging.Abstractions.Services;

public class ReceivedMessageHandlerFactory : IReceivedMessageHandlerFactory
{
    /// <summary>
    /// Empty until Initialize runs, so before that every lookup returns null.
    /// </summary>
    private static List<Type> _handlerClasses = new();

    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<ReceivedMessageHandlerFactory> _logger;

    public ReceivedMessageHandlerFactory(
        IServiceProvider serviceProvider,
        ILogger<ReceivedMessageHandlerFactory> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
    }

    public IReceivedMessageHandler? GetService(string queueName)
    {
        Type? handlerType = GetHandlerClass(queueName);
        // Needed because the Type overload of Initialize filters only by attribute, so an
        // attributed class that is not a handler counts as not found.
        if (handlerType != null && typeof(IReceivedMessageHandler).IsAssignableFrom(handlerType))
        {
            // Each call builds a new instance, resolving its constructor parameters from the
            // service provider.
            return (IReceivedMessageHandler)ActivatorUtilities.CreateInstance(_serviceProvider, handlerType);
        }

        _logger.LogWarning("No handler found for queue: {QueueName}", queueName);
        return null;
    }

    public static void Initialize(IEnumerable<Assembly> assemblies)
    {
        // Duplicates are checked once across all assemblies, so the same queue name in two
        // assemblies is rejected too.
        _handlerClasses = GetTypesWithQueueHandlerAttribute(assemblies.SelectMany(GetHandlerClasses).ToList());
    }

    public static void Initialize(IEnumerable<Type> types)
    {
        _handlerClasses = GetTypesWithQueueHandlerAttribute(types.ToList());
    }

    private static IReadOnlyList<Type> GetHandlerClasses(Assembly assembly)
    {
        return assembly.GetTypes()
            .Where(type => typeof(IReceivedMessageHandler).IsAssignableFrom(type)
                           && type is { IsClass: true, IsAbstract: false })
            .ToList();
    }

    /// <summary>
    /// Gets the classes that have the QueueHandlerAttribute attribute
    /// </summary>
    private static List<Type> GetTypesWithQueueHandlerAttribute(List<Type> implementingTypes)
    {
        // Passing true also counts an attribute inherited from a base class.
        var typesWithAttribute = implementingTypes
            .Where(type => type.GetCustomAttributes(typeof(QueueHandlerAttribute), true).Any())
            .ToList();

        // For example, two classes both marked "orders" form one group of two, so the exception
        // names orders and the registry keeps its previous contents.
        var duplicateQueueNames = typesWithAttribute
            .GroupBy(type => type.GetCustomAttribute<QueueHandlerAttribute>()!.Name)
            .Where(group => group.Count() > 1)
            .Select(group => group.Key)
            .ToList();

        if (duplicateQueueNames.Any())
        {
            throw new InvalidOperationException("Duplicate queue names found: " + string.Join(", ", duplicateQueueNames));
        }
        return typesWithAttribute;
    }

    /// <summary>
    /// Names compare exactly and case-sensitively, and since duplicates were rejected, at most one
    /// class can match.
    /// </summary>
    private static Type? GetHandlerClass(string queueName)
    {
        // Use the cached handler classes for improved performance
        return _handlerClasses
            .FirstOrDefault(p => p.GetCustomAttribute<QueueHandlerAttribute>()?.Name == queueName);
    }
}
