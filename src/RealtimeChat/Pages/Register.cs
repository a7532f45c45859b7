/*
 * Renders the registration page by building the Blazor render tree by hand. It uses the same
 * layout as the login page, plus a third input for confirming the password and a footer that lists
 * features and contact details. Clicking the button runs DoRegister, which returns unless all
 * three fields are non-empty and the two passwords match exactly. Otherwise it sets isRegistering,
 * so the re-render at its await disables the button and shows a spinner; it then waits one and a
 * half seconds, navigates to /login and clears the flag in finally.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace RealtimeChat.Pages
{
    [Route("/register")]
    public class Register : ComponentBase
    {
        /// <summary>
        /// AddMarkupContent inserts this as raw HTML, not escaped text, so its tags must balance on
        /// their own.
        /// </summary>
        private const string HeaderMarkup =
            "<div class=\"register-header\"><h1>Join Real-time Chat</h1>\n" +
            "            <p>Create your account with Northbridge Labs</p>\n" +
            "            <div class=\"developer-info\"><small>© 2026 Northbridge Labs | Developed by Alex Morgan</small></div></div>\n\n        ";

        /// <summary>
        /// Footer markup with two blocks, a feature list and contact details. The register-footer
        /// flex rule in the style block lays them out side by side.
        /// </summary>
        private const string FooterMarkup =
            "<div class=\"register-footer\"><div class=\"features\"><h4>Features:</h4>\n" +
            "                <ul><li>Real-time messaging</li>\n" +
            "                    <li>Video calling</li>\n" +
            "                    <li>File sharing</li>\n" +
            "                    <li>End-to-end encryption</li></ul></div>\n" +
            "            <div class=\"contact-info\"><p><i class=\"fas fa-phone\"></i> +1 555 0100 200</p>\n" +
            "                <p><i class=\"fas fa-envelope\"></i> support@northbridge.example</p>\n" +
            "                <p><i class=\"fas fa-globe\"></i> www.northbridge.example</p></div></div>";

        /// <summary>
        /// One style element, emitted at the end of each render. In this verbatim string the
        /// doubled quotes around the check mark become plain quotes, so CSS gets a quoted content
        /// value. The media rule stacks the footer blocks vertically and left-aligns the contact
        /// details when the viewport is 480 pixels wide or less.
        /// </summary>
        private const string Styles = @"<style>
    .register-container {
        min-height: 100vh;
        background: linear-gradient(135deg, #667eea 0%, #764ba2 100%);
        display: flex;
        justify-content: center;
        align-items: center;
        font-family: 'Segoe UI', Tahoma, Geneva, Verdana, sans-serif;
        padding: 20px;
    }

    .register-card {
        background: white;
        border-radius: 15px;
        box-shadow: 0 20px 40px rgba(0,0,0,0.1);
        max-width: 450px;
        width: 100%;
        overflow: hidden;
    }

    .register-header {
        background: linear-gradient(135deg, #667eea 0%, #764ba2 100%);
        color: white;
        padding: 40px 30px;
        text-align: center;
    }

    .register-header h1 {
        margin: 0 0 10px 0;
        font-size: 28px;
        font-weight: 600;
    }

    .register-header p {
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

    .register-form {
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

    .register-btn {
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

    .register-btn:hover:not(:disabled) {
        transform: translateY(-2px);
        box-shadow: 0 10px 25px rgba(102, 126, 234, 0.3);
    }

    .register-btn:disabled {
        opacity: 0.7;
        cursor: not-allowed;
    }

    .login-link {
        text-align: center;
        margin-top: 25px;
        padding-top: 20px;
        border-top: 1px solid #e1e5e9;
    }

    .login-link p {
        margin: 0;
        color: #666;
        font-size: 14px;
    }

    .login-link a {
        color: #667eea;
        text-decoration: none;
        font-weight: 600;
    }

    .login-link a:hover {
        text-decoration: underline;
    }

    .register-footer {
        background: #f8f9fa;
        padding: 30px;
        border-top: 1px solid #e1e5e9;
        display: flex;
        justify-content: space-between;
        align-items: flex-start;
    }

    .features h4 {
        margin: 0 0 15px 0;
        color: #333;
        font-size: 16px;
    }

    .features ul {
        margin: 0;
        padding: 0 0 0 20px;
        list-style: none;
    }

    .features li {
        margin-bottom: 8px;
        font-size: 13px;
        color: #666;
        position: relative;
    }

    .features li:before {
        content: ""✓"";
        position: absolute;
        left: -20px;
        color: #28a745;
        font-weight: bold;
    }

    .contact-info {
        text-align: right;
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

    @media (max-width: 480px) {
        .register-footer {
            flex-direction: column;
            gap: 20px;
        }

        .contact-info {
            text-align: left;
        }
    }
</style>";

        /// <summary>
        /// These fields are bound to the three inputs through onchange. Each holds the text the
        /// browser last committed with a change event, usually on losing focus, not on every
        /// keystroke.
        /// </summary>
        private string email = "";
        private string password = "";
        private string confirmPassword = "";
        /// <summary>
        /// True only between the checks in DoRegister and its finally block. It drives the disabled
        /// button and the button label.
        /// </summary>
        private bool isRegistering = false;

        /// <summary>
        /// The framework's injection fills this in before rendering. null! only suppresses the
        /// nullable warning.
        /// </summary>
        [Inject]
        private NavigationManager NavigationManager { get; set; } = null!;

        /// <summary>
        /// Sequence numbers here are fixed per call site and must stay unique and increasing in
        /// source order, because the renderer matches frames across renders by them. Adding an
        /// element means choosing numbers that keep that order, and each Open needs its Close.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            // PageTitle receives the title text as a ChildContent fragment, written through its
            // own builder.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(2, "Register - Real-time Chat App | Northbridge Labs");
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n\n");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "register-container");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "register-card");
            builder.AddMarkupContent(8, HeaderMarkup);

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "register-form");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "form-group");
            builder.AddMarkupContent(13, "<label for=\"email\">Email Address</label>\n                ");
            builder.OpenElement(14, "input");
            builder.AddAttribute(15, "type", "email");
            builder.AddAttribute(16, "id", "email");
            builder.AddAttribute(17, "placeholder", "Enter your email");
            builder.AddAttribute(18, "value", BindConverter.FormatValue(email));
            // The binder assigns the committed input value to email. Since this component is the
            // receiver, it re-renders afterwards, and the value attribute above is rebuilt from
            // the field.
            builder.AddAttribute(19, "onchange", EventCallback.Factory.CreateBinder(this, value => email = value, email));
            // Declares that the change event updates value, so the renderer keeps the live DOM
            // value and the field consistent when diffing.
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
            builder.AddAttribute(32, "class", "form-group");
            builder.AddMarkupContent(33, "<label for=\"confirmPassword\">Confirm Password</label>\n                ");
            builder.OpenElement(34, "input");
            builder.AddAttribute(35, "type", "password");
            builder.AddAttribute(36, "id", "confirmPassword");
            builder.AddAttribute(37, "placeholder", "Confirm your password");
            builder.AddAttribute(38, "value", BindConverter.FormatValue(confirmPassword));
            // Same binding pattern for the confirmation field. In this component its value is used
            // only by the equality check in DoRegister.
            builder.AddAttribute(39, "onchange", EventCallback.Factory.CreateBinder(this, value => confirmPassword = value, confirmPassword));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(40, "\n\n            ");

            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "form-actions");
            builder.OpenElement(43, "button");
            builder.AddAttribute(44, "class", "register-btn");
            // With this component as the receiver, the framework re-renders when DoRegister first
            // yields at its await and again when the task completes. The first of those renders
            // shows the disabled button and the spinner.
            builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DoRegister));
            // A true value adds the disabled attribute and a false value omits it, which blocks
            // repeat clicks during the delay.
            builder.AddAttribute(46, "disabled", isRegistering);
            // The two labels use different sequence numbers, 47 and 48, so the renderer swaps the
            // whole span when isRegistering changes.
            if (isRegistering)
            {
                builder.AddMarkupContent(47, "<span><i class=\"fas fa-spinner fa-spin\"></i> Creating account...</span>");
            }
            else
            {
                builder.AddMarkupContent(48, "<span><i class=\"fas fa-user-plus\"></i> Register</span>");
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(49, "\n\n            ");

            builder.AddMarkupContent(50, "<div class=\"login-link\"><p>Already have an account? <a href=\"/login\">Login here</a></p></div>");
            builder.CloseElement();
            builder.AddMarkupContent(51, "\n\n        ");

            builder.AddMarkupContent(52, FooterMarkup);
            // These close register-card and then register-container. The form div was closed after
            // the login link.
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(53, "\n\n");
            builder.AddMarkupContent(54, Styles);
        }

        /// <summary>
        /// If any field is empty or null, the method returns before changing any state. For
        /// example, with email and password filled but confirmPassword empty, it ends here and the
        /// button stays enabled.
        /// </summary>
        private async Task DoRegister()
        {
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(confirmPassword))
                return;
                
            // String inequality compares ordinally and is case-sensitive, so "Secret1" and
            // "secret1" differ and the method returns here with no flag change and no navigation.
            // Whitespace counts too, so a trailing space also makes the two differ.
            if (password != confirmPassword)
            {
                return;
            }
            
            // Set before the await so the render that happens at that await already reads it as
            // true.
            isRegistering = true;
            
            try
            {
                // Simulate registration process
                await Task.Delay(1500);
                
                // Goes to the login route without a full reload (forceLoad false) and adds a
                // history entry (replace false), so going back returns to this page.
                NavigationManager.NavigateTo("/login", forceLoad: false, replace: false);
            }
            catch (Exception ex)
            {
                // Only the message reaches the console. The exception is swallowed, so the click
                // handler finishes normally.
                Console.WriteLine($"Registration error: {ex.Message}");
            }
            finally
            {
                // Runs after success as well as failure, so the button is enabled again in the
                // render that follows the handler.
                isRegistering = false;
            }
        }
    }
}
