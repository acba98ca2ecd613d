/*
 * Declares an ABP module with no dependencies or configuration of its own.
 */
using Volo.Abp.Modularity;

namespace IxvoLio.Abp.Platform;

public class PlatformApplicationContractsModule : AbpModule;
