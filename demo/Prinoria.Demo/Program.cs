/*
 * Configures the Blazor demo host with Radzen, the contact, product picker and CMS services from
 * the component library, and the App root component in interactive server mode. Services are
 * registered before Build and middleware after it.
 */
using Prinoria.Demo;
using Radzen;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddRadzenComponents();
// AppBaseUrl must be set, because new Uri with null throws when this client is first resolved.
builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.Configuration["AppBaseUrl"]) });
builder.Services.AddScoped<Components.Prinoria.Services.ContactModule.PuzzelContext>();
builder.Services.AddHttpClient<Components.Prinoria.Services.ContactModule.ContactModuleService>();
builder.Services.AddSingleton<Components.Prinoria.Models.Umbraco.PuzzelSettings>();
builder.Services.AddScoped<Components.Prinoria.Helpers.ProductPickerHelper>();
builder.Services.AddScoped<IUmbracoAPI>(sp => new Components.Prinoria.Services.UmbracoAPI(builder.Configuration["Cms:Host"]));

var app = builder.Build();

app.UseStaticFiles();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

app.Run();
