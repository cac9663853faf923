using Microsoft.Extensions.FileProviders;

var builder = WebApplication.CreateBuilder(args);
// Serves the library's script and Blazor's own from the build output in any environment.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();

var app = builder.Build();
// The stand-in for the Mobiscroll script, served where a real host serves Mobiscroll's own.
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.GetFullPath(Path.Combine(builder.Environment.ContentRootPath, "..", "stubs"))),
    RequestPath = "/stubs"
});
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<Example.App>().AddInteractiveServerRenderMode();
app.Run();
