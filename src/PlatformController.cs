/*
 * Base class for the platform controllers: it groups them under one remote service name and area
 * and points their localizer at PlatformResource.
 */
using IxvoLio.Abp.Platform.Localization;
using Microsoft.AspNetCore.Mvc;
using Volo.Abp;
using Volo.Abp.AspNetCore.Mvc;

namespace IxvoLio.Abp.Platform;

[RemoteService(Name = "PlatformService")]
[Area("Platform")]
public abstract class PlatformController : AbpControllerBase
{
    protected PlatformController()
    {
        LocalizationResource = typeof(PlatformResource);
    }
}
