/*
 * Declares the application-layer module and the framework modules it depends on. At application
 * initialization it sets the process-wide default and maximum page sizes that limited and paged
 * result request DTOs use.
 */
using Volo.Abp.AutoMapper;
using Volo.Abp;
using Volo.Abp.Application;
using Volo.Abp.Application.Dtos;
using Volo.Abp.FluentValidation;
using Volo.Abp.Modularity;
using Volo.Abp.Validation;

namespace Dalrafen.Abp.Application;

[DependsOn(
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule),
    typeof(AbpValidationModule),
    typeof(AbpFluentValidationModule),
    typeof(DalrafenAbpApplicationContractsModule)
    )]
public class DalrafenAbpApplicationModule : AbpModule
{
    public override void OnApplicationInitialization(ApplicationInitializationContext context)
    {
        ConfigureDefaultPagingSettings();
    }

    private void ConfigureDefaultPagingSettings()
    {
        // These are static, so every request DTO in the process shares them: a request that omits
        // MaxResultCount gets 10, and values above 10000 are rejected.
        LimitedResultRequestDto.DefaultMaxResultCount = 10;
        LimitedResultRequestDto.MaxMaxResultCount = 10000;
    }

    public override void ConfigureServices(ServiceConfigurationContext context)
    {

    }
}
