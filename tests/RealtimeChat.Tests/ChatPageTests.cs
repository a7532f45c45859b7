/*
 * Runs the Index chat page in bunit against the loopback host shared by the class. The constructor
 * registers the services the page injects, and InitializeAsync renders the page and waits until it
 * lists two rooms. Each test then acts through bunit's async event helpers and checks the markup,
 * using WaitForAssertion where the result comes back through the hub after the triggering event
 * returns.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using RealtimeChat.Models;
using Index = RealtimeChat.Pages.Index;

namespace RealtimeChat.Tests
{
    /// <summary>
    /// The real chat page, its hub connection reaching the app's own hub.
    /// </summary>
    public class ChatPageTests : IClassFixture<LoopbackApp>, IAsyncLifetime
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own context and page.
        /// </summary>
        private readonly BunitContext context = new();
        private readonly LoopbackApp app;
        private readonly NavigationManager navigation;
        private IRenderedComponent<Index> page = null!;

        public ChatPageTests(LoopbackApp app)
        {
            this.app = app;
            navigation = new LoopbackNavigationManager(app.Url);
            context.Services.AddSingleton(navigation);
            context.Services.AddSingleton(new HttpClient());
        }

        public Task InitializeAsync()
        {
            page = context.Render<Index>();
            // Two room items mean loading has finished, and up to ten seconds are allowed before
            // the test fails.
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll(".room-item").Count), TimeSpan.FromSeconds(10));
            return Task.CompletedTask;
        }

        public async Task DisposeAsync() => await context.DisposeAsync();

        // Each event is awaited through its handler, since the hub's callbacks share the renderer.
        private Task SelectRoom(int index) => page.FindAll(".room-item")[index].ClickAsync(new());

        [Fact]
        public void Load_shows_the_user_and_the_rooms()
        {
            Assert.Equal("demo@brightpath.example", page.Find(".user-info h3").TextContent);
            // Room order on the page is General Chat at index 0 and Tech Support at index 1, the
            // indexes SelectRoom takes.
            Assert.Equal(new[] { "General Chat", "Tech Support" }, page.FindAll(".room-name").Select(name => name.TextContent));
        }

        [Fact]
        public async Task Selecting_a_room_shows_its_name_and_the_welcome_message()
        {
            await SelectRoom(1);

            Assert.Equal("Tech Support", page.Find(".chat-header h3").TextContent);
            Assert.Contains("active", page.FindAll(".room-item")[1].ClassList);
            Assert.Equal("Welcome to the chat room!", page.Find(".message-content p").TextContent);
        }

        [Fact]
        public async Task Enter_sends_the_typed_text_and_an_empty_input_sends_nothing()
        {
            await SelectRoom(0);
            var input = page.Find(".message-input");
            await input.KeyPressAsync(Key.Enter);
            // Enter on an empty input adds nothing, and the send button stays disabled.
            Assert.True(page.Find(".send-btn").HasAttribute("disabled"));

            // An input event carrying text is enough to enable the send button.
            await input.InputAsync("hello");
            Assert.False(page.Find(".send-btn").HasAttribute("disabled"));
            await input.KeyPressAsync(Key.Enter);

            // The welcome message, then only what the hub sent back.
            page.WaitForAssertion(() => Assert.Equal(new[] { "Welcome to the chat room!", "hello" },
                page.FindAll(".message-content p").Select(text => text.TextContent)));
        }

        [Fact]
        public async Task Message_that_arrives_while_the_page_renders_is_added_on_its_turn()
        {
            // Room index 0 is the room the hub knows as id 1, which the member's message below
            // confirms by reaching it.
            await SelectRoom(0);
            await using var member = await app.ConnectAsync();
            using var delivered = new ManualResetEventSlim();
            member.On<ChatMessage>("ReceiveMessage", _ => delivered.Set());
            await member.InvokeAsync("JoinRoom", 1);

            // The renderer is held while the hub relays the message to the page and the member.
            await page.InvokeAsync(() =>
            {
                // The send runs on the thread pool and is waited for, so the renderer stays held
                // while the hub relays the message.
                Task.Run(() => member.InvokeAsync("SendMessage", 1, "hello", "Text")).Wait();
                Assert.True(delivered.Wait(TimeSpan.FromSeconds(10)));
                // The pause gives the page's hub handler time to run if it could, yet the render
                // still shows only the welcome message.
                Thread.Sleep(500);
                page.Render();
                Assert.Single(page.FindAll(".message-content p"));
            });

            // Once the renderer is free, the queued handler adds the message after the welcome
            // one.
            page.WaitForAssertion(() => Assert.Equal("hello", page.FindAll(".message-content p")[1].TextContent));
        }

        [Fact]
        public async Task Create_room_adds_a_named_room_and_keeps_the_dialog_open_without_a_name()
        {
            await page.Find(".create-room-btn").ClickAsync(new());
            await page.Find(".btn-create").ClickAsync(new());
            // With no name, Create leaves the dialog open.
            Assert.NotNull(page.Find(".modal-content"));

            await page.Find(".modal-content input").ChangeAsync("Design");
            // The option value is the RoomType name, which is shown again as the room's type
            // label.
            await page.Find(".modal-content select").ChangeAsync("Private");
            await page.Find(".btn-create").ClickAsync(new());

            Assert.Empty(page.FindAll(".modal-content"));
            // The new room is appended after the two loaded ones, at index 2.
            Assert.Equal("Design", page.FindAll(".room-name")[2].TextContent);
            Assert.Equal("Private", page.FindAll(".room-type")[2].TextContent);
        }

        [Fact]
        public async Task Share_file_enables_upload_once_a_file_is_picked_and_upload_closes_the_dialog()
        {
            await SelectRoom(0);
            await page.Find(".file-share-btn").ClickAsync(new());
            Assert.True(page.Find(".btn-upload").HasAttribute("disabled"));

            // An input event naming a file enables Upload.
            await page.Find("input[type=file]").InputAsync("notes.txt");
            Assert.False(page.Find(".btn-upload").HasAttribute("disabled"));
            await page.Find(".btn-upload").ClickAsync(new());

            Assert.Empty(page.FindAll(".modal-content"));
        }

        [Fact]
        public async Task Video_call_lists_the_users_enables_call_once_one_is_picked_and_call_closes_the_dialog()
        {
            await SelectRoom(0);
            await page.Find(".video-call-btn").ClickAsync(new());
            Assert.Equal(new[] { "Select a user...", "user1@example.com", "user2@example.com" },
                page.FindAll(".modal-content option").Select(option => option.TextContent));
            // While only the placeholder is chosen, Call stays disabled.
            Assert.True(page.Find(".btn-call").HasAttribute("disabled"));

            await page.Find(".modal-content select").ChangeAsync("user1");
            Assert.False(page.Find(".btn-call").HasAttribute("disabled"));
            await page.Find(".btn-call").ClickAsync(new());

            Assert.Empty(page.FindAll(".modal-content"));
        }

        [Fact]
        public async Task Logout_goes_to_login()
        {
            await page.Find(".logout-btn").ClickAsync(new());

            // The login address is resolved against the loopback base, so the expected Uri is the
            // host URL followed by login.
            Assert.Equal(app.Url + "login", navigation.Uri);
        }
    }
}
