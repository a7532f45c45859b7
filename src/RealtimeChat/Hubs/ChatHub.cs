using Microsoft.AspNetCore.SignalR;
using RealtimeChat.Models;

namespace RealtimeChat.Hubs
{
    /// <summary>
    /// Relays chat messages, call requests and presence between connections. It keeps no store:
    /// the page loads its rooms and messages itself.
    /// </summary>
    public class ChatHub : Hub
    {
        /// <summary>
        /// The signed-in user's id and name. Nobody signs in yet, so both fall back to the
        /// connection id.
        /// </summary>
        private string CallerId => Context.UserIdentifier ?? Context.ConnectionId;
        private string CallerName => Context.User?.Identity?.Name ?? CallerId;

        private static string RoomGroup(int roomId) => $"room-{roomId}";

        public Task JoinRoom(int roomId) => Groups.AddToGroupAsync(Context.ConnectionId, RoomGroup(roomId));

        /// <summary>
        /// Sends to the whole room, the sender included: the page shows its own message only when
        /// it comes back here.
        /// </summary>
        public Task SendMessage(int roomId, string content, string type)
        {
            var message = new ChatMessage
            {
                Content = content,
                RoomId = roomId,
                Timestamp = DateTime.Now,
                Type = Enum.Parse<MessageType>(type),
                SenderId = CallerId,
                SenderName = CallerName
            };
            return Clients.Group(RoomGroup(roomId)).SendAsync("ReceiveMessage", message);
        }

        public Task StartVideoCall(string userId)
        {
            var call = new VideoCall
            {
                InitiatorId = CallerId,
                ReceiverId = userId,
                Status = CallStatus.Initiated,
                StartedAt = DateTime.Now,
                CallToken = Guid.NewGuid().ToString()
            };
            return Clients.User(userId).SendAsync("IncomingVideoCall", call);
        }

        public override async Task OnConnectedAsync()
        {
            await Clients.Others.SendAsync("UserOnline", CallerId, CallerName);
            await base.OnConnectedAsync();
        }

        public override async Task OnDisconnectedAsync(Exception? exception)
        {
            await Clients.Others.SendAsync("UserOffline", CallerId);
            await base.OnDisconnectedAsync(exception);
        }
    }
}
