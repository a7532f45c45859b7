/*
 * Renders a single-page chat screen as a Blazor component whose markup is built by hand with
 * RenderTreeBuilder: a sidebar of rooms, a message pane for the selected room, and three modal
 * dialogs switched on by boolean fields. OnInitializedAsync sets the current user, builds a
 * SignalR hub connection, registers its handlers, starts it and then fills the room and user
 * lists. Selecting a room replaces the message list and sends JoinRoom. Sending text and starting
 * a call go out as hub invocations, while incoming ReceiveMessage events append to the shared
 * messages list. Event handlers only change fields, and the component re-renders after each
 * handled UI event, so BuildRenderTree reads those fields to decide what appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.SignalR.Client;
using RealtimeChat.Models;

namespace RealtimeChat.Pages
{
    /// <summary>
    /// The route maps the site root to this component. IAsyncDisposable lets the framework call
    /// DisposeAsync when the component is removed, which is where the hub connection is released.
    /// </summary>
    [Route("/")]
    public class Index : ComponentBase, IAsyncDisposable
    {
        [Inject]
        private HttpClient Http { get; set; } = default!;

        /// <summary>
        /// Used twice: to turn the hub path into an absolute URI in OnInitializedAsync, and to move
        /// to the login route in Logout.
        /// </summary>
        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        /// <summary>
        /// Replaced as a whole by LoadRooms and appended to by CreateRoom. The sidebar renders it
        /// in list order, and each entry's Id is what SelectRoom receives.
        /// </summary>
        private List<ChatRoom> rooms = new();
        /// <summary>
        /// Replaced as a whole by LoadMessages on every room switch. Rendering shows every entry as
        /// it stands, without checking RoomId against selectedRoomId.
        /// </summary>
        private List<ChatMessage> messages = new();
        private List<IdentityUser> availableUsers = new();
        /// <summary>
        /// Assigned once in OnInitializedAsync. SelectRoom, SendMessage, InitiateVideoCall and
        /// DisposeAsync each check it for null before using it.
        /// </summary>
        private HubConnection hubConnection;
        /// <summary>
        /// Its Email is shown in the sidebar, and its Id decides whether a message gets the "sent"
        /// or "received" class. The render code reaches it through null-conditional access.
        /// </summary>
        private IdentityUser? currentUser;
        private string newMessage = "";
        private string newRoomName = "";
        private RoomType newRoomType = RoomType.Group;
        /// <summary>
        /// Null means no room is chosen, and the chat area then shows the welcome markup. Otherwise
        /// it picks the highlighted sidebar entry and the header title.
        /// </summary>
        private int? selectedRoomId;
        /// <summary>
        /// The empty string means no callee is chosen. It matches the value of the dialog's first
        /// option and keeps the Call button disabled.
        /// </summary>
        private string selectedVideoCallUserId = "";
        /// <summary>
        /// Any non-empty value enables the Upload button. OnFileSelected sets it, and UploadFile
        /// clears it.
        /// </summary>
        private string selectedFileName = "";
        /// <summary>
        /// Each of the three dialog flags adds one modal overlay after the main container when
        /// true. The Show and Start handlers set them, and the Hide handlers, overlay clicks and
        /// completed actions clear them.
        /// </summary>
        private bool showCreateRoomDialog = false;
        private bool showFileUploadDialog = false;
        private bool showVideoCallDialog = false;

        /// <summary>
        /// Emits the page title, then the two-column container, then any open dialogs, and finally
        /// the style block. The dialogs come after the container in document order, and the
        /// fixed-position overlay CSS puts them over the whole page.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            // PageTitle takes its text as a ChildContent render fragment, which is built by its
            // own builder with its own sequence numbers.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(2, "Real-time Chat App - Brightpath Studio");
            }));
            builder.CloseComponent();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "chat-container");
            RenderSidebar(builder);
            RenderChatArea(builder);
            builder.CloseElement();

            // The three checks are independent, so every flag that is true at the moment adds its
            // own dialog.
            if (showCreateRoomDialog)
            {
                RenderCreateRoomDialog(builder);
            }

            if (showFileUploadDialog)
            {
                RenderFileUploadDialog(builder);
            }

            if (showVideoCallDialog)
            {
                RenderVideoCallDialog(builder);
            }

            // The style block is written as raw markup on every render, not loaded from a
            // stylesheet.
            builder.AddMarkupContent(5, Styles);
        }

        /// <summary>
        /// Builds the profile header, with the current email and a logout button, followed by the
        /// create-room button and one clickable entry per room.
        /// </summary>
        private void RenderSidebar(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "sidebar");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "user-profile");
            builder.AddMarkupContent(4, "<div class=\"user-avatar\"><i class=\"fas fa-user\"></i></div>");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "user-info");
            builder.OpenElement(7, "h3");
            builder.AddContent(8, currentUser?.Email);
            builder.CloseElement();
            builder.OpenElement(9, "button");
            builder.AddAttribute(10, "class", "logout-btn");
            builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Logout));
            builder.AddContent(12, "Logout");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "rooms-section");
            builder.AddMarkupContent(15, "<h4>Chat Rooms</h4>");
            builder.OpenElement(16, "button");
            builder.AddAttribute(17, "class", "create-room-btn");
            builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowCreateRoomDialog));
            builder.AddMarkupContent(19, "<i class=\"fas fa-plus\"></i> Create Room");
            builder.CloseElement();
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "rooms-list");
            // Each iteration of a C# foreach has its own room variable, so each click lambda keeps
            // its own room. Clicking the second fixed room calls SelectRoom(2).
            foreach (var room in rooms)
            {
                builder.OpenElement(22, "div");
                // Gives "room-item active" for the selected room and "room-item " with a trailing
                // space otherwise. A null selectedRoomId never equals an int Id, so no entry is
                // highlighted before a selection.
                builder.AddAttribute(23, "class", "room-item " + (selectedRoomId == room.Id ? "active" : ""));
                builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectRoom(room.Id)));
                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "class", "room-name");
                builder.AddContent(27, room.Name);
                builder.CloseElement();
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "room-type");
                // The enum value goes through ToString, so the entry shows "Group" or "Private".
                builder.AddContent(30, room.Type);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Shows one of two branches depending on selectedRoomId: the header, messages and input
        /// for a chosen room, or the welcome markup when none is chosen.
        /// </summary>
        private void RenderChatArea(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "chat-area");

            if (selectedRoomId != null)
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "chat-header");
                builder.OpenElement(4, "h3");
                // If no room has the selected Id, FirstOrDefault returns null and ?.Name passes
                // null, so the heading renders empty and does not throw.
                builder.AddContent(5, rooms.FirstOrDefault(r => r.Id == selectedRoomId)?.Name);
                builder.CloseElement();
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "chat-actions");
                builder.OpenElement(8, "button");
                builder.AddAttribute(9, "class", "video-call-btn");
                builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartVideoCall));
                builder.AddMarkupContent(11, "<i class=\"fas fa-video\"></i> Video Call");
                builder.CloseElement();
                builder.OpenElement(12, "button");
                builder.AddAttribute(13, "class", "file-share-btn");
                builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowFileUploadDialog));
                builder.AddMarkupContent(15, "<i class=\"fas fa-paperclip\"></i> Share File");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "messages-container");
                builder.AddAttribute(18, "ref", "messagesContainer");
                foreach (var message in messages)
                {
                    builder.OpenElement(19, "div");
                    // The comparison is with the current user's Id. The welcome message from
                    // LoadMessages has SenderId "system", so it always renders as received.
                    builder.AddAttribute(20, "class", "message " + (message.SenderId == currentUser?.Id ? "sent" : "received"));
                    builder.OpenElement(21, "div");
                    builder.AddAttribute(22, "class", "message-header");
                    builder.OpenElement(23, "span");
                    builder.AddAttribute(24, "class", "sender");
                    builder.AddContent(25, message.SenderName);
                    builder.CloseElement();
                    builder.OpenElement(26, "span");
                    builder.AddAttribute(27, "class", "timestamp");
                    // Uses a 24-hour clock and drops the date, so a message from 14:05 yesterday
                    // and one from 14:05 today look the same.
                    builder.AddContent(28, message.Timestamp.ToString("HH:mm"));
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.OpenElement(29, "div");
                    builder.AddAttribute(30, "class", "message-content");
                    // Text becomes a paragraph, Image an img pointing at FileUrl, and File a link
                    // that opens FileUrl in a new tab, labelled with Content. Any other type
                    // leaves the content box empty.
                    if (message.Type == MessageType.Text)
                    {
                        builder.OpenElement(31, "p");
                        builder.AddContent(32, message.Content);
                        builder.CloseElement();
                    }
                    else if (message.Type == MessageType.Image)
                    {
                        builder.OpenElement(33, "img");
                        builder.AddAttribute(34, "src", message.FileUrl);
                        builder.AddAttribute(35, "alt", "Image");
                        builder.AddAttribute(36, "class", "message-image");
                        builder.CloseElement();
                    }
                    else if (message.Type == MessageType.File)
                    {
                        builder.OpenElement(37, "a");
                        builder.AddAttribute(38, "href", message.FileUrl);
                        builder.AddAttribute(39, "target", "_blank");
                        builder.AddAttribute(40, "class", "message-file");
                        builder.AddMarkupContent(41, "<i class=\"fas fa-file\"></i> ");
                        builder.AddContent(42, message.Content);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.OpenElement(43, "div");
                builder.AddAttribute(44, "class", "message-input-container");
                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "class", "input-group");
                builder.OpenElement(47, "input");
                builder.AddAttribute(48, "type", "text");
                builder.AddAttribute(49, "class", "message-input");
                builder.AddAttribute(50, "placeholder", "Type a message...");
                // The handler gets every key press but acts only on Enter. See HandleKeyPress.
                builder.AddAttribute(51, "onkeypress", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyPress));
                builder.AddAttribute(52, "value", BindConverter.FormatValue(newMessage));
                // The binder commits on the input event, which fires on every keystroke. The
                // Enter key press, SendMessage and the send button's disabled state therefore see
                // the text as typed.
                builder.AddAttribute(53, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => newMessage = value, newMessage));
                // Marks "value" as written by the oninput event, so the renderer keeps the
                // browser's current input value in step with newMessage when diffing.
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.OpenElement(54, "button");
                builder.AddAttribute(55, "class", "send-btn");
                builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendMessage));
                // Blazor leaves a boolean attribute out when the value is false. The button is
                // therefore enabled exactly when newMessage has text, and it updates on each
                // keystroke through the oninput binder.
                builder.AddAttribute(57, "disabled", string.IsNullOrEmpty(newMessage));
                builder.AddMarkupContent(58, "<i class=\"fas fa-paper-plane\"></i>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                // Shown only when selectedRoomId is null, so no message list or input exists until
                // a room is picked.
                builder.AddMarkupContent(59, "<div class=\"welcome-message\"><h2>Welcome to Real-time Chat</h2>\n                <p>Select a room to start chatting or create a new room.</p></div>");
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Clicking the dark overlay closes the dialog. The inner box stops onclick from bubbling,
        /// so clicks on its fields and buttons do not reach the overlay and close it.
        /// </summary>
        private void RenderCreateRoomDialog(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal-overlay");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HideCreateRoomDialog));
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "modal-content");
            // Without this, a click anywhere inside the form would also fire the overlay's
            // HideCreateRoomDialog.
            builder.AddEventStopPropagationAttribute(5, "onclick", true);
            builder.AddMarkupContent(6, "<h3>Create New Room</h3>");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "form-group");
            builder.AddMarkupContent(9, "<label>Room Name:</label>");
            builder.OpenElement(10, "input");
            builder.AddAttribute(11, "type", "text");
            builder.AddAttribute(12, "value", BindConverter.FormatValue(newRoomName));
            // This binder commits on change, not on input. A browser fires change when the field
            // loses focus, which happens before the Create button's click, so CreateRoom sees the
            // typed name.
            builder.AddAttribute(13, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => newRoomName = value, newRoomName));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "form-group");
            builder.AddMarkupContent(16, "<label>Room Type:</label>");
            builder.OpenElement(17, "select");
            // The select is bound to the enum. The options carry the enum names as values, and the
            // binder parses the chosen name back into a RoomType.
            builder.AddAttribute(18, "value", BindConverter.FormatValue<RoomType>(newRoomType));
            builder.AddAttribute(19, "onchange", EventCallback.Factory.CreateBinder<RoomType>(this, (RoomType value) => newRoomType = value, newRoomType));
            builder.SetUpdatesAttributeName("value");
            builder.OpenElement(20, "option");
            builder.AddAttribute(21, "value", RoomType.Group);
            builder.AddContent(22, "Group");
            builder.CloseElement();
            builder.OpenElement(23, "option");
            builder.AddAttribute(24, "value", RoomType.Private);
            builder.AddContent(25, "Private");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "modal-actions");
            builder.OpenElement(28, "button");
            builder.AddAttribute(29, "class", "btn-cancel");
            builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HideCreateRoomDialog));
            builder.AddContent(31, "Cancel");
            builder.CloseElement();
            builder.OpenElement(32, "button");
            builder.AddAttribute(33, "class", "btn-create");
            builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CreateRoom));
            builder.AddContent(35, "Create");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The file input's input event only marks that something was picked, and Upload stays
        /// disabled until that mark is set. The overlay and stop-propagation pattern is the same as
        /// in the create-room dialog.
        /// </summary>
        private void RenderFileUploadDialog(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal-overlay");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HideFileUploadDialog));
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "modal-content");
            builder.AddEventStopPropagationAttribute(5, "onclick", true);
            builder.AddMarkupContent(6, "<h3>Share File</h3>");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "form-group");
            builder.AddMarkupContent(9, "<label>Select File:</label>");
            builder.OpenElement(10, "input");
            builder.AddAttribute(11, "type", "file");
            builder.AddAttribute(12, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnFileSelected));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "modal-actions");
            builder.OpenElement(15, "button");
            builder.AddAttribute(16, "class", "btn-cancel");
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HideFileUploadDialog));
            builder.AddContent(18, "Cancel");
            builder.CloseElement();
            builder.OpenElement(19, "button");
            builder.AddAttribute(20, "class", "btn-upload");
            builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UploadFile));
            builder.AddAttribute(22, "disabled", string.IsNullOrEmpty(selectedFileName));
            builder.AddContent(23, "Upload");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The empty-valued first option is selected while selectedVideoCallUserId is empty, which
        /// keeps the Call button disabled until a real user is picked.
        /// </summary>
        private void RenderVideoCallDialog(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal-overlay");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HideVideoCallDialog));
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "modal-content");
            builder.AddEventStopPropagationAttribute(5, "onclick", true);
            builder.AddMarkupContent(6, "<h3>Start Video Call</h3>");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "form-group");
            builder.AddMarkupContent(9, "<label>Select User:</label>");
            builder.OpenElement(10, "select");
            builder.AddAttribute(11, "value", BindConverter.FormatValue(selectedVideoCallUserId));
            builder.AddAttribute(12, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => selectedVideoCallUserId = value, selectedVideoCallUserId));
            builder.SetUpdatesAttributeName("value");
            builder.OpenElement(13, "option");
            builder.AddAttribute(14, "value", string.Empty);
            builder.AddContent(15, "Select a user...");
            builder.CloseElement();
            // Each option's value is the user's Id, which is what InitiateVideoCall sends, and its
            // label is the Email.
            foreach (var user in availableUsers)
            {
                builder.OpenElement(16, "option");
                builder.AddAttribute(17, "value", user.Id);
                builder.AddContent(18, user.Email);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "modal-actions");
            builder.OpenElement(21, "button");
            builder.AddAttribute(22, "class", "btn-cancel");
            builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HideVideoCallDialog));
            builder.AddContent(24, "Cancel");
            builder.CloseElement();
            builder.OpenElement(25, "button");
            builder.AddAttribute(26, "class", "btn-call");
            builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, InitiateVideoCall));
            builder.AddAttribute(28, "disabled", string.IsNullOrEmpty(selectedVideoCallUserId));
            builder.AddMarkupContent(29, "<i class=\"fas fa-video\"></i> Call");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Sets the user and builds the connection first, registers all handlers before StartAsync
        /// so that no early event goes unhandled, then starts the connection and loads the lists.
        /// If StartAsync throws, LoadRooms never runs and the sidebar stays empty.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            currentUser = new IdentityUser { Id = "demo-user", Email = "demo@brightpath.example" };
            
            // The hub client needs an absolute address, so the path is resolved against the app's
            // base URI.
            hubConnection = new HubConnectionBuilder()
                .WithUrl(NavigationManager.ToAbsoluteUri("/chatHub"))
                .Build();

            // The handler runs on a SignalR client thread, not the renderer's. InvokeAsync
            // marshals both the add and the re-render onto the component's dispatcher, so the list
            // never changes during a render or a room switch. This is the only place messages
            // grows after a room is loaded.
            hubConnection.On<ChatMessage>("ReceiveMessage", async (message) =>
            {
                await InvokeAsync(() =>
                {
                    messages.Add(message);
                    StateHasChanged();
                });
            });

            // The presence events are only written to the console and change no component state,
            // so nothing re-renders.
            hubConnection.On<string, string>("UserOnline", (userId, userName) =>
            {
                Console.WriteLine($"User {userName} is online");
            });

            hubConnection.On<string>("UserOffline", (userId) =>
            {
                Console.WriteLine($"User {userId} is offline");
            });

            await hubConnection.StartAsync();
            await LoadRooms();
        }

        /// <summary>
        /// Replaces both lists with two fixed entries each. Nothing is awaited, so the method
        /// completes synchronously. CreatedAt uses local time.
        /// </summary>
        private async Task LoadRooms()
        {
            rooms = new List<ChatRoom>
            {
                new ChatRoom { Id = 1, Name = "General Chat", Type = RoomType.Group, CreatedAt = DateTime.Now },
                new ChatRoom { Id = 2, Name = "Tech Support", Type = RoomType.Group, CreatedAt = DateTime.Now }
            };

            availableUsers = new List<IdentityUser>
            {
                new IdentityUser { Id = "user1", Email = "user1@example.com" },
                new IdentityUser { Id = "user2", Email = "user2@example.com" }
            };
        }

        /// <summary>
        /// Sets the selection, replaces the message list, then asks the hub to join the room.
        /// Picking the room that is already selected reloads its list and sends JoinRoom again.
        /// </summary>
        private async Task SelectRoom(int roomId)
        {
            selectedRoomId = roomId;
            await LoadMessages(roomId);
            
            if (hubConnection != null)
            {
                await hubConnection.SendAsync("JoinRoom", roomId);
            }
        }

        /// <summary>
        /// Replaces the list with one system message for roomId, stamped ten minutes before now.
        /// Loaded at 14:30, it shows 14:20.
        /// </summary>
        private async Task LoadMessages(int roomId)
        {
            messages = new List<ChatMessage>
            {
                new ChatMessage 
                { 
                    Id = 1, 
                    Content = "Welcome to the chat room!", 
                    SenderId = "system", 
                    SenderName = "System",
                    RoomId = roomId, 
                    Timestamp = DateTime.Now.AddMinutes(-10),
                    Type = MessageType.Text
                }
            };
        }

        /// <summary>
        /// Needs text, a selected room and a connection, and does nothing if any is missing. The
        /// room Id, the text and the type name "Text" go to the hub. The local list is not changed
        /// here.
        /// </summary>
        private async Task SendMessage()
        {
            if (!string.IsNullOrEmpty(newMessage) && selectedRoomId.HasValue && hubConnection != null)
            {
                // newMessage is cleared only after SendAsync completes. If the call throws, the
                // typed text stays in the box.
                await hubConnection.SendAsync("SendMessage", selectedRoomId.Value, newMessage, "Text");
                newMessage = "";
            }
        }

        /// <summary>
        /// Only the Enter key sends. Every other key press is ignored, and the text still goes
        /// through the oninput binder.
        /// </summary>
        private async Task HandleKeyPress(KeyboardEventArgs e)
        {
            if (e.Key == "Enter")
            {
                await SendMessage();
            }
        }

        /// <summary>
        /// Synchronous, unlike the other dialog toggles, but the callback factory accepts either
        /// form and a re-render follows in both cases.
        /// </summary>
        private void ShowCreateRoomDialog() => showCreateRoomDialog = true;
        
        private async Task HideCreateRoomDialog()
        {
            await Task.CompletedTask;
            showCreateRoomDialog = false;
        }

        /// <summary>
        /// With an empty name nothing happens and the dialog stays open. The room is added only to
        /// the local list, with no hub call.
        /// </summary>
        private async Task CreateRoom()
        {
            if (!string.IsNullOrEmpty(newRoomName))
            {
                await Task.CompletedTask;
                // The Id is one more than the current count: with the two loaded rooms, the new
                // room gets 3.
                var newRoom = new ChatRoom
                {
                    Id = rooms.Count + 1,
                    Name = newRoomName,
                    Type = newRoomType,
                    CreatedAt = DateTime.Now
                };
                rooms.Add(newRoom);
                // Only the name is reset. newRoomType keeps its last value, so the next dialog
                // opens with the previous type already chosen.
                newRoomName = "";
                showCreateRoomDialog = false;
            }
        }

        private async Task ShowFileUploadDialog()
        {
            await Task.CompletedTask;
            showFileUploadDialog = true;
        }

        private async Task HideFileUploadDialog()
        {
            await Task.CompletedTask;
            showFileUploadDialog = false;
        }

        /// <summary>
        /// Does not read the picked file. It stores a fixed non-empty marker whose only effect is
        /// to enable the Upload button.
        /// </summary>
        private async Task OnFileSelected()
        {
            await Task.CompletedTask;
            selectedFileName = "file_selected";
        }

        /// <summary>
        /// Sends no data anywhere. It clears the marker, which disables Upload again, and closes
        /// the dialog.
        /// </summary>
        private async Task UploadFile()
        {
            await Task.CompletedTask;
            selectedFileName = "";
            showFileUploadDialog = false;
        }

        private async Task ShowVideoCallDialog()
        {
            await Task.CompletedTask;
            showVideoCallDialog = true;
        }

        private async Task HideVideoCallDialog()
        {
            await Task.CompletedTask;
            showVideoCallDialog = false;
        }

        /// <summary>
        /// Has the same effect as ShowVideoCallDialog. This one is wired to the chat header's Video
        /// Call button.
        /// </summary>
        private async Task StartVideoCall()
        {
            showVideoCallDialog = true;
            await Task.CompletedTask;
        }

        /// <summary>
        /// Sends only the callee's user Id to the hub. The selection is cleared and the dialog
        /// closed only when that guard passed, so with no user chosen the dialog stays open.
        /// </summary>
        private async Task InitiateVideoCall()
        {
            if (!string.IsNullOrEmpty(selectedVideoCallUserId) && hubConnection != null)
            {
                await hubConnection.SendAsync("StartVideoCall", selectedVideoCallUserId);
                selectedVideoCallUserId = "";
                showVideoCallDialog = false;
            }
        }

        /// <summary>
        /// Moves to the login route without touching the hub connection or any component field.
        /// </summary>
        private async Task Logout()
        {
            await Task.CompletedTask;
            NavigationManager.NavigateTo("/login");
        }

        /// <summary>
        /// The null check covers disposal of a component whose connection was never assigned.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            if (hubConnection != null)
            {
                await hubConnection.DisposeAsync();
            }
        }

        /// <summary>
        /// A raw string literal holds the CSS verbatim, quotes and all. It is emitted through
        /// AddMarkupContent at the end of each render, so the styles only exist while this page is
        /// shown.
        /// </summary>
        private const string Styles = """
<style>
    .chat-container {
        display: flex;
        height: 100vh;
        font-family: 'Segoe UI', Tahoma, Geneva, Verdana, sans-serif;
    }

    .sidebar {
        width: 300px;
        background: #2c3e50;
        color: white;
        padding: 20px;
        box-shadow: 2px 0 10px rgba(0,0,0,0.1);
    }

    .user-profile {
        display: flex;
        align-items: center;
        padding-bottom: 20px;
        border-bottom: 1px solid #34495e;
        margin-bottom: 20px;
    }

    .user-avatar {
        width: 40px;
        height: 40px;
        background: #3498db;
        border-radius: 50%;
        display: flex;
        align-items: center;
        justify-content: center;
        margin-right: 15px;
    }

    .user-info h3 {
        margin: 0;
        font-size: 14px;
    }

    .logout-btn {
        background: #e74c3c;
        color: white;
        border: none;
        padding: 5px 10px;
        border-radius: 3px;
        cursor: pointer;
        font-size: 12px;
    }

    .rooms-section h4 {
        margin: 0 0 15px 0;
        color: #ecf0f1;
    }

    .create-room-btn {
        background: #27ae60;
        color: white;
        border: none;
        padding: 10px;
        border-radius: 5px;
        cursor: pointer;
        width: 100%;
        margin-bottom: 15px;
    }

    .rooms-list {
        max-height: 400px;
        overflow-y: auto;
    }

    .room-item {
        padding: 12px;
        background: #34495e;
        border-radius: 5px;
        margin-bottom: 8px;
        cursor: pointer;
        transition: background 0.3s;
    }

    .room-item:hover {
        background: #4a5f7a;
    }

    .room-item.active {
        background: #3498db;
    }

    .room-name {
        font-weight: bold;
        font-size: 14px;
    }

    .room-type {
        font-size: 12px;
        color: #95a5a6;
    }

    .chat-area {
        flex: 1;
        display: flex;
        flex-direction: column;
        background: #f8f9fa;
    }

    .chat-header {
        background: white;
        padding: 20px;
        border-bottom: 1px solid #dee2e6;
        display: flex;
        justify-content: space-between;
        align-items: center;
    }

    .chat-actions {
        display: flex;
        gap: 10px;
    }

    .video-call-btn, .file-share-btn {
        background: #3498db;
        color: white;
        border: none;
        padding: 8px 15px;
        border-radius: 5px;
        cursor: pointer;
        font-size: 14px;
    }

    .messages-container {
        flex: 1;
        padding: 20px;
        overflow-y: auto;
        background: #ffffff;
    }

    .message {
        margin-bottom: 15px;
        max-width: 70%;
    }

    .message.sent {
        margin-left: auto;
        text-align: right;
    }

    .message.received {
        margin-right: auto;
    }

    .message-header {
        font-size: 12px;
        color: #6c757d;
        margin-bottom: 5px;
    }

    .message-content {
        background: #e9ecef;
        padding: 10px;
        border-radius: 10px;
    }

    .message.sent .message-content {
        background: #3498db;
        color: white;
    }

    .message-image {
        max-width: 200px;
        border-radius: 5px;
    }

    .message-file {
        color: #3498db;
        text-decoration: none;
        display: flex;
        align-items: center;
        gap: 5px;
    }

    .message-input-container {
        background: white;
        padding: 20px;
        border-top: 1px solid #dee2e6;
    }

    .input-group {
        display: flex;
        gap: 10px;
    }

    .message-input {
        flex: 1;
        padding: 10px;
        border: 1px solid #ced4da;
        border-radius: 5px;
        font-size: 14px;
    }

    .send-btn {
        background: #3498db;
        color: white;
        border: none;
        padding: 10px 20px;
        border-radius: 5px;
        cursor: pointer;
    }

    .welcome-message {
        display: flex;
        flex-direction: column;
        justify-content: center;
        align-items: center;
        height: 100%;
        color: #6c757d;
    }

    .modal-overlay {
        position: fixed;
        top: 0;
        left: 0;
        right: 0;
        bottom: 0;
        background: rgba(0,0,0,0.5);
        display: flex;
        justify-content: center;
        align-items: center;
        z-index: 1000;
    }

    .modal-content {
        background: white;
        padding: 30px;
        border-radius: 10px;
        min-width: 400px;
        box-shadow: 0 10px 30px rgba(0,0,0,0.3);
    }

    .form-group {
        margin-bottom: 20px;
    }

    .form-group label {
        display: block;
        margin-bottom: 5px;
        font-weight: bold;
    }

    .form-group input, .form-group select {
        width: 100%;
        padding: 8px;
        border: 1px solid #ced4da;
        border-radius: 5px;
    }

    .modal-actions {
        display: flex;
        gap: 10px;
        justify-content: flex-end;
    }

    .btn-cancel, .btn-create, .btn-upload, .btn-call {
        padding: 8px 20px;
        border: none;
        border-radius: 5px;
        cursor: pointer;
    }

    .btn-cancel {
        background: #6c757d;
        color: white;
    }

    .btn-create, .btn-upload, .btn-call {
        background: #28a745;
        color: white;
    }
</style>
""";
    }
}
