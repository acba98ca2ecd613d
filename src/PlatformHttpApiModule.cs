/*
 * Registers the platform HTTP API layer by having MVC scan this assembly for controllers and by
 * setting localization and binding options for them.
 */
using IxvoLio.Abp.Identity;
using Localization.Resources.AbpUi;
using IxvoLio.Abp.Platform.Localization;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Account;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;
using Volo.Abp.PermissionManagement.HttpApi;
using IxvoLio.Abp.SettingManagement;
using IxvoLio.Abp.Platform.Blobs;

namespace IxvoLio.Abp.Platform;

[DependsOn(
    typeof(PlatformApplicationContractsModule),
    typeof(AbpPermissionManagementHttpApiModule),
    typeof(IxvoLioAbpIdentityHttpApiModule),
    typeof(AbpAccountHttpApiModule),
    typeof(AbpSettingManagementHttpApiModule)
    )]
public class PlatformHttpApiModule : AbpModule
{
    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        PreConfigure<IMvcBuilder>(mvcBuilder =>
        {
            // Without this application part, MVC would not discover the controllers defined in
            // this assembly; the IfNotExists form keeps a repeated registration from adding it
            // twice.
            mvcBuilder.AddApplicationPartIfNotExists(typeof(PlatformHttpApiModule).Assembly);
        });
    }

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpLocalizationOptions>(options =>
        {
            // PlatformResource inherits the AbpUiResource texts, so keys missing from it fall back
            // to the shared UI strings.
            options.Resources
                .Get<PlatformResource>()
                .AddBaseTypes(typeof(AbpUiResource));
        });
        Configure<AbpAspNetCoreMvcOptions>(options =>
        {
            // Excluding UploadFileInputDto from form-body binding stops ABP from marking it
            // FromBody by convention, so the upload route can read it from a multipart form.
            options.ConventionalControllers.FormBodyBindingIgnoredTypes.Add(typeof(UploadFileInputDto));
        });
    }
}
