/*
 * Checks ChatHub over real SignalR connections to the loopback host, which xUnit creates once and
 * shares across this class's tests. Handlers fill concurrent queues because they run off the test
 * thread, and each test polls those queues with SpinWait for up to ten seconds.
 */
using System.Collections.Concurrent;
using Microsoft.AspNetCore.SignalR.Client;
using RealtimeChat.Models;

namespace RealtimeChat.Tests
{
    public class ChatHubTests : IClassFixture<LoopbackApp>
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly LoopbackApp app;

        public ChatHubTests(LoopbackApp app) => this.app = app;

        [Fact]
        public async Task Message_reaches_its_room_the_sender_included_and_no_other_room()
        {
            await using var sender = await app.ConnectAsync();
            await using var member = await app.ConnectAsync();
            await using var outsider = await app.ConnectAsync();
            // Queues come back in connection order, so index 2 is the outsider's, and handlers are
            // registered before any room is joined.
            var inboxes = new[] { sender, member, outsider }.Select(connection =>
            {
                var inbox = new ConcurrentQueue<ChatMessage>();
                connection.On<ChatMessage>("ReceiveMessage", inbox.Enqueue);
                return inbox;
            }).ToArray();
            await sender.InvokeAsync("JoinRoom", 1);
            await member.InvokeAsync("JoinRoom", 1);
            await outsider.InvokeAsync("JoinRoom", 2);

            // The type travels as a name that the hub parses into MessageType, so "Image" arrives
            // as MessageType.Image.
            await sender.InvokeAsync("SendMessage", 1, "hello", "Image");
            // Sent after it: the outsider's first message shows whether the first reached it.
            await outsider.InvokeAsync("SendMessage", 2, "elsewhere", "Text");

            Assert.True(SpinWait.SpinUntil(() => inboxes.All(inbox => !inbox.IsEmpty), Wait));
            foreach (var inbox in inboxes.Take(2))
            {
                inbox.TryPeek(out var message);
                Assert.Equal(("hello", 1, MessageType.Image), (message!.Content, message.RoomId, message.Type));
                // These connections carry no user, so both sender fields hold the sender's
                // connection id.
                Assert.Equal((sender.ConnectionId, sender.ConnectionId), (message.SenderId, message.SenderName));
            }
            inboxes[2].TryPeek(out var first);
            Assert.Equal("elsewhere", first!.Content);
        }

        [Fact]
        public async Task Connection_is_announced_online_and_offline_to_the_others()
        {
            // Connected first, the watcher counts among the Others when the visitor connects and
            // when it leaves.
            await using var watcher = await app.ConnectAsync();
            var events = new ConcurrentQueue<string>();
            watcher.On<string, string>("UserOnline", (id, name) => events.Enqueue($"online {id} {name}"));
            watcher.On<string>("UserOffline", id => events.Enqueue($"offline {id}"));

            var visitor = await app.ConnectAsync();
            var visitorId = visitor.ConnectionId;
            await visitor.DisposeAsync();

            // Offline is awaited first, and the online event, sent earlier to the same connection,
            // is checked only after it.
            Assert.True(SpinWait.SpinUntil(() => events.Contains($"offline {visitorId}"), Wait));
            Assert.Contains($"online {visitorId} {visitorId}", events);
        }
    }
}
