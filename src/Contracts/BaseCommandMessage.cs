/*
 * Base for command messages: names each command from its schema name with every "Payload" removed,
 * and serializes the whole runtime object to JSON using the shared serializer options.
 */
namespace Oblevel.Messaging.Abstractions.Contracts
{
    public abstract class BaseCommandMessage<TPayload> : BaseMessage<TPayload>, ICommandMessage<TPayload>
    where TPayload : IPayload
    {
        protected BaseCommandMessage(TPayload payload):base(payload)
        {
            // Safe in the constructor because the static schema exists before any instance;
            // "CreateOrderPayload" would give "CreateOrder".
            CommandName = Schema.Name.Replace(nameof(Payload), string.Empty);
        }
        public string CommandName { get; set; }

        /// <summary>
        /// Static, so each closed TPayload type shares one command schema.
        /// </summary>
        private static readonly SchemaMessage _commandSchema = SchemaMessage.Create<TPayload>(MessageType.Command);

        public override ISchemaMessage Schema { get => _commandSchema; }

        public string ToJson()
        {
            // Passing GetType() also writes members declared only on subclasses.
            return System.Text.Json.JsonSerializer.Serialize(this, GetType(), Services.ContractResolveService.SerializerOptions);
        }
    }
}
