/*
 * Read-only contract for command messages, exposing the name and JSON text.
 */
namespace Oblevel.Messaging.Abstractions.Contracts
{
    public interface ICommandMessage<out TPayload>: IBaseMessage<TPayload>
    where TPayload : IPayload
    {
        string CommandName { get; }
        string ToJson();
    }
}
