using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using RealtimeChat.Pages;

namespace RealtimeChat.Tests
{
    public class AccountPageTests
    {
        [Fact]
        public async Task Login_goes_to_the_chat_only_with_both_fields_filled()
        {
            using var context = new BunitContext();
            var navigation = context.Services.GetRequiredService<NavigationManager>();
            // Starting at the page's own address lets an unchanged Uri show that a click did not
            // navigate.
            navigation.NavigateTo("/login");
            var page = context.Render<Login>();

            page.Find("#email").Change("ann@example.com");
            await page.Find("button.login-btn").ClickAsync(new());
            Assert.Equal("http://localhost/login", navigation.Uri);

            page.Find("#password").Change("secret");
            await page.Find("button.login-btn").ClickAsync(new());
            // With email and password both filled, the click goes to the root address.
            Assert.Equal("http://localhost/", navigation.Uri);
        }

        [Fact]
        public async Task Register_goes_to_login_only_when_the_confirmation_matches()
        {
            using var context = new BunitContext();
            var navigation = context.Services.GetRequiredService<NavigationManager>();
            navigation.NavigateTo("/register");
            var page = context.Render<Register>();

            page.Find("#email").Change("ann@example.com");
            page.Find("#password").Change("secret");
            // The confirmation differs from the password only in the case of one letter, and the
            // address must stay at /register.
            page.Find("#confirmPassword").Change("Secret");
            await page.Find("button.register-btn").ClickAsync(new());
            Assert.Equal("http://localhost/register", navigation.Uri);

            page.Find("#confirmPassword").Change("secret");
            await page.Find("button.register-btn").ClickAsync(new());
            Assert.Equal("http://localhost/login", navigation.Uri);
        }
    }
}
