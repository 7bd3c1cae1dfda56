/*
 * Adds this assembly's AutoMapper profiles and defines the import policy as requiring the admin
 * role. It registers the in-memory repository as a singleton for every entity and key pair, so all
 * services see the same rows for the application's lifetime.
 */
using Dalrafen.Abp.Application;
using Dalrafen.Abp.ORMCore.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;

namespace Dalrafen.Abp.Example;

[DependsOn(typeof(DalrafenAbpApplicationModule))]
public class ExampleModule : AbpModule
{
    public const string ImportPolicy = "Books.Import";

    public const string AdminRole = "admin";

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpAutoMapperOptions>(options => options.AddMaps<ExampleModule>());
        Configure<AuthorizationOptions>(options => options.AddPolicy(ImportPolicy, policy => policy.RequireRole(AdminRole)));
        context.Services.AddSingleton(typeof(IEntityRepository<,>), typeof(InMemoryEntityRepository<,>));
    }
}
