/*
 * Tests the contract resolver directly, without a container. ResolveSchema must read back the
 * schema block that ToJson writes, return null when the JSON has no Schema property, and throw on
 * malformed JSON. Both ResolvePayload overloads must restore the sender's id, time, client,
 * priority and payload.
 */
using System.Text.Json;
using Oblevel.Messaging.Abstractions.Contracts;
using Oblevel.Messaging.Abstractions.Services;
using Xunit;

namespace Oblevel.Messaging.Abstractions.Tests;

public class ContractResolveServiceTests
{
    private readonly ContractResolveService _service = new();

    [Fact]
    public void ResolveSchema_ReadsTheSchemaThatToJsonWrote()
    {
        var json = new PlaceOrderCommand(new OrderPayload("book", 2)).ToJson();

        var schema = _service.ResolveSchema(json)!;

        Assert.Equal("OrderPayload", schema.Name);
        Assert.Equal(typeof(OrderPayload).FullName, schema.Fullname);
        Assert.Equal(MessageType.Command, schema.Type);
        Assert.Equal(1, schema.Version);
    }

    [Fact]
    public void ResolveSchema_NullWithoutSchema_ThrowsOnMalformedJson()
    {
        // Valid JSON without a Schema property yields null rather than an exception.
        Assert.Null(_service.ResolveSchema("{\"Payload\":{}}"));
        Assert.ThrowsAny<JsonException>(() => _service.ResolveSchema("{\"Schema\":"));
    }

    [Fact]
    public void ResolvePayload_KeepsTheSendersValuesInBothForms()
    {
        // A fixed DateOccurred, unlike the construction-time default, shows that the value
        // survives the round trip exactly.
        var sent = new BaseEventMessage<UserCreatedPayload>(new UserCreatedPayload("ann", 30))
        {
            ClientId = "client-1",
            Priority = MessagePriority.High,
            DateOccurred = new DateTimeOffset(2026, 1, 2, 3, 4, 5, TimeSpan.Zero)
        };
        var json = sent.ToJson();

        var typed = _service.ResolvePayload<BaseEventMessage<UserCreatedPayload>>(json)!;
        var untyped = (BaseEventMessage<UserCreatedPayload>)_service.ResolvePayload(json, typeof(BaseEventMessage<UserCreatedPayload>))!;

        foreach (var received in new[] { typed, untyped })
        {
            Assert.Equal(sent.MessageInstanceId, received.MessageInstanceId);
            Assert.Equal(sent.DateOccurred, received.DateOccurred);
            Assert.Equal("client-1", received.ClientId);
            Assert.Equal(MessagePriority.High, received.Priority);
            // The received payload is a new record instance, so this check relies on record value
            // equality.
            Assert.Equal(sent.Payload, received.Payload);
        }
    }
}
