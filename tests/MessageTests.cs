/*
 * Tests message construction and serialization, and declares the payload records and
 * PlaceOrderCommand that the other test classes reuse. It checks that a new event takes its name
 * and schema from the payload type, gets a unique id and a current UTC time, and serializes enums
 * as names. It also checks that a command subclass serializes its own extra properties, that text
 * converts to UTF-8 bytes and back, and that SchemaMessage prints as name, type and version.
 */
using System.Text.Json;
using Oblevel.Messaging.Abstractions.Contracts;
using Oblevel.Messaging.Abstractions.Extensions;
using Xunit;

namespace Oblevel.Messaging.Abstractions.Tests;

public record UserCreatedPayload(string UserName, int Age) : IPayload;

public record OrderPayload(string Item, int Quantity) : IPayload;

/// <summary>
/// Reason exists only on this subclass, so finding it in the JSON shows that ToJson writes the
/// runtime type's properties.
/// </summary>
public class PlaceOrderCommand(OrderPayload payload) : BaseCommandMessage<OrderPayload>(payload)
{
    public string? Reason { get; set; }
}

public class MessageTests
{
    [Fact]
    public void EventMessage_CarriesNameSchemaIdentityAndJsonWithEnumNames()
    {
        // Times are taken before and after construction, so DateOccurred is bounded on both sides.
        var before = DateTimeOffset.UtcNow;
        var message = new BaseEventMessage<UserCreatedPayload>(new UserCreatedPayload("ann", 30));
        var other = new BaseEventMessage<UserCreatedPayload>(new UserCreatedPayload("bob", 40));

        // The expected name is the payload type name without its Payload suffix.
        Assert.Equal("UserCreated", message.EventName);
        Assert.Equal("UserCreatedPayload", message.Schema.Name);
        Assert.Equal(typeof(UserCreatedPayload).FullName, message.Schema.Fullname);
        Assert.Equal(1, message.Schema.Version);
        Assert.Equal(MessageType.Event, message.Schema.Type);
        Assert.NotEqual(Guid.Empty, message.MessageInstanceId);
        Assert.NotEqual(message.MessageInstanceId, other.MessageInstanceId);
        Assert.InRange(message.DateOccurred, before, DateTimeOffset.UtcNow);

        var root = JsonDocument.Parse(message.ToJson()).RootElement;
        Assert.Equal("UserCreated", root.GetProperty("EventName").GetString());
        // No priority was set, so the default appears, written as its name rather than a number.
        Assert.Equal("Normal", root.GetProperty("Priority").GetString());
        Assert.Equal("Event", root.GetProperty("Schema").GetProperty("Type").GetString());
        Assert.Equal("ann", root.GetProperty("Payload").GetProperty("UserName").GetString());
    }

    [Fact]
    public void CommandMessage_SubclassGivesCommandNameAndJsonOfItsOwnProperties()
    {
        var command = new PlaceOrderCommand(new OrderPayload("book", 2)) { Reason = "restock" };

        Assert.Equal("Order", command.CommandName);
        var root = JsonDocument.Parse(command.ToJson()).RootElement;
        Assert.Equal("Order", root.GetProperty("CommandName").GetString());
        Assert.Equal("restock", root.GetProperty("Reason").GetString());
        Assert.Equal(2, root.GetProperty("Payload").GetProperty("Quantity").GetInt32());
    }

    [Fact]
    public void PayloadText_RoundTripsNonAsciiAsUtf8()
    {
        const string text = "Grüße, 東京 ✓";

        var bytes = text.ToByteArray();

        Assert.Equal(System.Text.Encoding.UTF8.GetBytes(text), bytes);
        Assert.Equal(text, bytes.GetPayloadString());
    }

    [Fact]
    public void Schema_CreateAndToStringGiveNameTypeVersion()
    {
        // The format is Name_Type_vVersion, and the generic Create takes the name from the type.
        Assert.Equal("OrderPayload_Command_v2", SchemaMessage.Create<OrderPayload>(MessageType.Command, 2).ToString());
        Assert.Equal("Order_Event_v1", SchemaMessage.Create("Order", "Shop.Order", MessageType.Event, 1).ToString());
    }
}
