using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Telmelia.Framework.Translation.AspNetCore.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddTxLocalization();
builder.Services.AddRazorPages();

var app = builder.Build();

// "?culture=de-AT" sets both the culture and the UI culture of the request.
string[] cultures = { "en", "de", "de-AT" };
app.UseRequestLocalization(new RequestLocalizationOptions()
    .SetDefaultCulture(cultures[0])
    .AddSupportedCultures(cultures)
    .AddSupportedUICultures(cultures));

app.MapRazorPages();

app.Run();
