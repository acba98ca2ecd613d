/*
 * Starts the web host: registers PlatformDbContext on SQLite from the "Default" connection string,
 * boots the ABP module tree from PlatformHostModule, creates the schema if it is absent, then maps
 * controllers and runs.
 */
using IxvoLio.Abp.Platform;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.Modularity;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddDbContext<PlatformDbContext>(o => o.UseSqlite(builder.Configuration.GetConnectionString("Default")));
var application = await builder.Services.AddApplicationAsync<PlatformHostModule>();
var app = builder.Build();
await application.InitializeAsync(app.Services);
using (var scope = app.Services.CreateScope())
{
    // EnsureCreated builds tables from the model only when none exist; it does not migrate an
    // existing schema.
    scope.ServiceProvider.GetRequiredService<PlatformDbContext>().Database.EnsureCreated();
}
app.MapControllers();
await app.RunAsync();

[DependsOn(typeof(AbpAspNetCoreMvcModule), typeof(PlatformHttpApiModule))]
public class PlatformHostModule : AbpModule;
