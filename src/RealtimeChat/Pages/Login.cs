/*
 * Renders the login page by building the Blazor render tree by hand. The page holds a title and a
 * card with fixed header markup, email and password inputs bound to private fields, a submit
 * button, a register link and fixed footer markup, followed by a style block. Clicking the button
 * runs DoLogin, which does nothing unless both fields are non-empty. Otherwise it sets
 * isLoggingIn, so the re-render at its first await disables the button and shows a spinner; it
 * then waits one second, navigates to the root path and clears the flag in finally.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace RealtimeChat.Pages
{
    [Route("/login")]
    public class Login : ComponentBase
    {
        /// <summary>
        /// AddMarkupContent inserts this as raw HTML rather than escaped text. Its tags must
        /// balance on their own, because the builder does not track elements inside markup frames.
        /// </summary>
        private const string HeaderMarkup =
            "<div class=\"login-header\"><h1>Real-time Chat App</h1>\n" +
            "            <p>Connect instantly with Northbridge Labs Chat</p>\n" +
            "            <div class=\"developer-info\"><small>© 2026 Northbridge Labs | Developed by Alex Morgan</small></div></div>\n\n        ";

        private const string FooterMarkup =
            "<div class=\"login-footer\"><div class=\"contact-info\"><p><i class=\"fas fa-phone\"></i> +1 555 0100 200</p>\n" +
            "                <p><i class=\"fas fa-envelope\"></i> support@northbridge.example</p>\n" +
            "                <p><i class=\"fas fa-globe\"></i> www.northbridge.example</p></div></div>";

        /// <summary>
        /// Emitted as one raw style element at the end of every render. Its selectors must match
        /// the class names set by AddAttribute calls and inside the markup strings, or the page
        /// loses its layout.
        /// </summary>
        private const string Styles = @"<style>
    .login-container {
        min-height: 100vh;
        background: linear-gradient(135deg, #667eea 0%, #764ba2 100%);
        display: flex;
        justify-content: center;
        align-items: center;
        font-family: 'Segoe UI', Tahoma, Geneva, Verdana, sans-serif;
    }

    .login-card {
        background: white;
        border-radius: 15px;
        box-shadow: 0 20px 40px rgba(0,0,0,0.1);
        max-width: 400px;
        width: 100%;
        overflow: hidden;
    }

    .login-header {
        background: linear-gradient(135deg, #667eea 0%, #764ba2 100%);
        color: white;
        padding: 40px 30px;
        text-align: center;
    }

    .login-header h1 {
        margin: 0 0 10px 0;
        font-size: 28px;
        font-weight: 600;
    }

    .login-header p {
        margin: 0 0 15px 0;
        opacity: 0.9;
        font-size: 14px;
    }

    .developer-info {
        border-top: 1px solid rgba(255,255,255,0.2);
        padding-top: 15px;
        margin-top: 15px;
    }

    .developer-info small {
        opacity: 0.8;
        font-size: 11px;
    }

    .login-form {
        padding: 40px 30px;
    }

    .form-group {
        margin-bottom: 20px;
    }

    .form-group label {
        display: block;
        margin-bottom: 8px;
        font-weight: 600;
        color: #333;
        font-size: 14px;
    }

    .form-group input {
        width: 100%;
        padding: 12px 15px;
        border: 2px solid #e1e5e9;
        border-radius: 8px;
        font-size: 14px;
        transition: border-color 0.3s ease;
        box-sizing: border-box;
    }

    .form-group input:focus {
        outline: none;
        border-color: #667eea;
        box-shadow: 0 0 0 3px rgba(102, 126, 234, 0.1);
    }

    .form-actions {
        margin-top: 30px;
    }

    .login-btn {
        width: 100%;
        background: linear-gradient(135deg, #667eea 0%, #764ba2 100%);
        color: white;
        border: none;
        padding: 14px;
        border-radius: 8px;
        font-size: 16px;
        font-weight: 600;
        cursor: pointer;
        transition: transform 0.2s ease, box-shadow 0.2s ease;
    }

    .login-btn:hover:not(:disabled) {
        transform: translateY(-2px);
        box-shadow: 0 10px 25px rgba(102, 126, 234, 0.3);
    }

    .login-btn:disabled {
        opacity: 0.7;
        cursor: not-allowed;
    }

    .register-link {
        text-align: center;
        margin-top: 25px;
        padding-top: 20px;
        border-top: 1px solid #e1e5e9;
    }

    .register-link p {
        margin: 0;
        color: #666;
        font-size: 14px;
    }

    .register-link a {
        color: #667eea;
        text-decoration: none;
        font-weight: 600;
    }

    .register-link a:hover {
        text-decoration: underline;
    }

    .login-footer {
        background: #f8f9fa;
        padding: 20px 30px;
        border-top: 1px solid #e1e5e9;
    }

    .contact-info {
        text-align: center;
    }

    .contact-info p {
        margin: 5px 0;
        font-size: 12px;
        color: #666;
    }

    .contact-info i {
        margin-right: 8px;
        color: #667eea;
        width: 12px;
    }
</style>";

        /// <summary>
        /// These fields are bound to the inputs through onchange. A field holds the typed text only
        /// after the browser fires change, usually when the input loses focus, so until then
        /// DoLogin sees the previous value.
        /// </summary>
        private string email = "";
        private string password = "";
        /// <summary>
        /// True only between the guard in DoLogin and its finally block. BuildRenderTree reads it
        /// for the disabled attribute and for the button label.
        /// </summary>
        private bool isLoggingIn = false;

        /// <summary>
        /// The framework's injection sets this before rendering. null! only quiets the non-nullable
        /// warning until then.
        /// </summary>
        [Inject]
        private NavigationManager NavigationManager { get; set; } = null!;

        /// <summary>
        /// Each builder call carries a fixed sequence number that must stay unique and increase in
        /// source order. The renderer diffs successive renders by these numbers, so renumbering or
        /// reusing one changes which frames it treats as the same element. Every Open needs a
        /// matching Close.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            // The title text is passed to PageTitle as its ChildContent fragment, which writes
            // frames through its own builder, named title here.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(2, "Login - Real-time Chat App | Northbridge Labs");
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n\n");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "login-container");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "login-card");
            builder.AddMarkupContent(8, HeaderMarkup);

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "login-form");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "form-group");
            builder.AddMarkupContent(13, "<label for=\"email\">Email Address</label>\n                ");
            builder.OpenElement(14, "input");
            builder.AddAttribute(15, "type", "email");
            builder.AddAttribute(16, "id", "email");
            builder.AddAttribute(17, "placeholder", "Enter your email");
            builder.AddAttribute(18, "value", BindConverter.FormatValue(email));
            // When change fires, the binder writes the browser's new value into email. Because the
            // receiver is this component, it then re-renders, and the value attribute is rebuilt
            // from the field.
            builder.AddAttribute(19, "onchange", EventCallback.Factory.CreateBinder(this, value => email = value, email));
            // Marks value as the attribute that the change event updates. This lets the renderer
            // keep the live input value and the field in step when it diffs.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(20, "\n\n            ");

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "form-group");
            builder.AddMarkupContent(23, "<label for=\"password\">Password</label>\n                ");
            builder.OpenElement(24, "input");
            builder.AddAttribute(25, "type", "password");
            builder.AddAttribute(26, "id", "password");
            builder.AddAttribute(27, "placeholder", "Enter your password");
            builder.AddAttribute(28, "value", BindConverter.FormatValue(password));
            builder.AddAttribute(29, "onchange", EventCallback.Factory.CreateBinder(this, value => password = value, password));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(30, "\n\n            ");

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "form-actions");
            builder.OpenElement(33, "button");
            builder.AddAttribute(34, "class", "login-btn");
            // Because this component is the callback's receiver, the framework re-renders it
            // twice: when DoLogin first yields at its await, and again when the task finishes. The
            // first of those renders is what shows the spinner.
            builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DoLogin));
            builder.AddAttribute(36, "disabled", isLoggingIn);
            // The two labels use different sequence numbers, 37 and 38. When isLoggingIn flips,
            // the renderer replaces one span with the other instead of editing it in place.
            if (isLoggingIn)
            {
                builder.AddMarkupContent(37, "<span><i class=\"fas fa-spinner fa-spin\"></i> Logging in...</span>");
            }
            else
            {
                builder.AddMarkupContent(38, "<span><i class=\"fas fa-sign-in-alt\"></i> Login</span>");
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(39, "\n\n            ");

            builder.AddMarkupContent(40, "<div class=\"register-link\"><p>Don't have an account? <a href=\"/register\">Register here</a></p></div>");
            builder.CloseElement();
            builder.AddMarkupContent(41, "\n\n        ");

            builder.AddMarkupContent(42, FooterMarkup);
            // These two closes end login-card and login-container. The form div was closed after
            // the register link.
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(43, "\n\n");
            builder.AddMarkupContent(44, Styles);
        }

        /// <summary>
        /// If either field is empty or null, the method ends before isLoggingIn is set, so the
        /// button stays enabled and no navigation happens. For example, an email with an empty
        /// password simply returns.
        /// </summary>
        private async Task DoLogin()
        {
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
                return;
                
            // Set before the await so the render that happens at that await already sees the flag.
            isLoggingIn = true;
            
            try
            {
                // Simulate login process
                await Task.Delay(1000);
                
                // forceLoad false keeps this an in-app route change instead of a full page reload,
                // and replace false pushes a new history entry.
                NavigationManager.NavigateTo("/", forceLoad: false, replace: false);
            }
            catch (Exception ex)
            {
                // The exception is written to the console and not rethrown, so the click handler
                // completes normally.
                Console.WriteLine($"Login error: {ex.Message}");
            }
            finally
            {
                // Runs on every path past the guard, including success, so the button is enabled
                // again in the render that follows the handler.
                isLoggingIn = false;
            }
        }
    }
}
