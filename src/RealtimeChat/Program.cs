using RealtimeChat;
using RealtimeChat.Hubs;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddControllersWithViews();
builder.Services.AddSignalR();
// The chat page injects an HttpClient.
builder.Services.AddScoped(_ => new HttpClient());

var app = builder.Build();

// An unhandled exception, such as one thrown while a page renders, shows the error view.
app.UseExceptionHandler("/Home/Error");
app.UseAntiforgery();

app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.MapHub<ChatHub>("/chatHub");
app.MapDefaultControllerRoute();

app.Run();
