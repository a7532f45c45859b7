/*
 * Requests the root through the in-memory test host, where the chat page fails while rendering.
 * The test checks that the exception handler answers with status 500, the Error view and the
 * exception's message.
 */
using System.Net;
using Microsoft.AspNetCore.Mvc.Testing;

namespace RealtimeChat.Tests
{
    public class ErrorPageTests
    {
        [Fact]
        public async Task Chat_page_that_cannot_reach_its_hub_shows_the_error_page_with_the_message()
        {
            // The in-memory host answers no real connection, so the hub at localhost is refused.
            using var factory = new WebApplicationFactory<Program>();
            var response = await factory.CreateClient().GetAsync("/");
            var page = await response.Content.ReadAsStringAsync();

            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Contains("Oops! Something went wrong", page);
            // Only the start of the message is fixed, and any text may follow it up to the tag.
            Assert.Matches("<p class=\"error-message\">Connection refused[^<]+</p>", page);
        }
    }
}
