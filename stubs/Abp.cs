// Stand-ins for the ABP packages that no registry here serves: only what src/ calls.
using System.Reflection;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;

namespace Volo.Abp.AspNetCore.Mvc
{
    public abstract class AbpControllerBase : ControllerBase
    {
        protected Type LocalizationResource { get; set; }
    }

    public class AbpAspNetCoreMvcOptions
    {
        public AbpConventionalControllerOptions ConventionalControllers { get; } = new();
    }

    public class AbpConventionalControllerOptions
    {
        public List<Type> FormBodyBindingIgnoredTypes { get; } = new();
    }

    public static class AbpMvcBuilderExtensions
    {
        public static void AddApplicationPartIfNotExists(this IMvcBuilder builder, Assembly assembly)
        {
            if (!builder.PartManager.ApplicationParts.OfType<AssemblyPart>().Any(p => p.Assembly == assembly))
            {
                builder.AddApplicationPart(assembly);
            }
        }
    }

    /// <summary>
    /// This module only adds controllers, runs pre-configured actions and adds the body-binding
    /// convention; ABP's own module does far more, such as creating conventional controllers from
    /// application services.
    /// </summary>
    public class AbpAspNetCoreMvcModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.ExecutePreConfiguredActions(context.Services.AddControllers());
            context.Services.AddOptions<MvcOptions>().Configure<IOptions<AbpAspNetCoreMvcOptions>>((mvc, abp) =>
                mvc.Conventions.Add(new AbpBodyBindingConvention(abp.Value.ConventionalControllers.FormBodyBindingIgnoredTypes)));
        }
    }

    // POST and PUT actions bind class parameters (string aside) from the JSON body, except ignored types.
    public class AbpBodyBindingConvention(List<Type> ignoredTypes) : IActionModelConvention
    {
        public void Apply(ActionModel action)
        {
            if (!action.Attributes.Any(a => a is HttpPostAttribute or HttpPutAttribute))
            {
                return;
            }

            foreach (var parameter in action.Parameters.Where(p =>
                p.ParameterType.IsClass && p.ParameterType != typeof(string) && !ignoredTypes.Contains(p.ParameterType)))
            {
                parameter.BindingInfo = new BindingInfo { BindingSource = BindingSource.Body };
            }
        }
    }
}

namespace Volo.Abp.Localization
{
    public class AbpLocalizationOptions
    {
        public LocalizationResourceDictionary Resources { get; } = new();
    }

    public class LocalizationResourceDictionary : Dictionary<Type, LocalizationResource>
    {
        public LocalizationResource Get<T>() => TryGetValue(typeof(T), out var resource) ? resource : this[typeof(T)] = new();
    }

    public class LocalizationResource
    {
        public List<Type> BaseResourceTypes { get; } = new();

        public LocalizationResource AddBaseTypes(params Type[] types)
        {
            BaseResourceTypes.AddRange(types);
            return this;
        }
    }
}

namespace Localization.Resources.AbpUi
{
    public class AbpUiResource;
}

namespace Volo.Abp.Application.Dtos
{
    /// <summary>
    /// Items here is a List that starts as null; ABP's PagedResultDto exposes an IReadOnlyList that
    /// reads as empty until set, and it has constructors.
    /// </summary>
    public class PagedResultDto<T>
    {
        public long TotalCount { get; set; }
        public List<T> Items { get; set; }
    }
}

namespace Volo.Abp.Account
{
    public class AbpAccountHttpApiModule : AbpModule;
}

namespace Volo.Abp.PermissionManagement.HttpApi
{
    public class AbpPermissionManagementHttpApiModule : AbpModule;
}

namespace IxvoLio.Abp.Identity
{
    public class IxvoLioAbpIdentityHttpApiModule : AbpModule;
}

namespace IxvoLio.Abp.SettingManagement
{
    public class AbpSettingManagementHttpApiModule : AbpModule;
}
