using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Mvc;

namespace RealtimeChat.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// The exception handler runs the failed request again here. The shared Error view shows
        /// the message of the exception it caught.
        /// </summary>
        public IActionResult Error()
        {
            ViewBag.ErrorMessage = HttpContext.Features.Get<IExceptionHandlerFeature>()?.Error.Message;
            return View();
        }
    }
}
