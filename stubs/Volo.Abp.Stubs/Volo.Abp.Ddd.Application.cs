// Stand-in for ABP's Volo.Abp.Ddd.Application package (not served): the module, the application
// service base and the read-only base that the library's Crud services derive from.
using System.Security.Claims;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Authorization;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Guids;
using Volo.Abp.Modularity;
using Volo.Abp.MultiTenancy;
using Volo.Abp.ObjectMapping;
using Volo.Abp.Uow;

namespace Volo.Abp.Application
{
    public class AbpDddApplicationModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddLocalization();
            context.Services.AddAuthorizationCore();
        }

        /// <summary>
        /// ABP sets LazyServiceProvider by property injection, which the plain container lacks: each
        /// application service registration becomes a factory that creates the service and sets it.
        /// </summary>
        public override void PostConfigureServices(ServiceConfigurationContext context)
        {
            var services = context.Services;
            for (var i = 0; i < services.Count; i++)
            {
                var descriptor = services[i];
                var type = descriptor.IsKeyedService ? null : descriptor.ImplementationType;
                if (type == null || !typeof(Services.ApplicationService).IsAssignableFrom(type))
                {
                    continue;
                }

                services[i] = ServiceDescriptor.Describe(descriptor.ServiceType, provider =>
                {
                    var service = (Services.ApplicationService)ActivatorUtilities.CreateInstance(provider, type);
                    service.LazyServiceProvider = provider.GetRequiredService<IAbpLazyServiceProvider>();
                    return service;
                }, descriptor.Lifetime);
            }
        }
    }
}

namespace Volo.Abp.Application.Services
{
    public abstract class ApplicationService : ITransientDependency
    {
        public IAbpLazyServiceProvider LazyServiceProvider { get; set; } = default!;

        /// <summary>
        /// A new localizer for the service's own type is made on each read; ABP caches one, built
        /// from the service's LocalizationResource or the default resource.
        /// </summary>
        protected IStringLocalizer L => LazyServiceProvider.LazyGetRequiredService<IStringLocalizerFactory>().Create(GetType());

        protected IObjectMapper ObjectMapper => LazyServiceProvider.LazyGetRequiredService<IObjectMapper>();

        protected IGuidGenerator GuidGenerator => LazyServiceProvider.LazyGetRequiredService<IGuidGenerator>();

        protected ICurrentTenant CurrentTenant => LazyServiceProvider.LazyGetRequiredService<ICurrentTenant>();

        protected IUnitOfWorkManager UnitOfWorkManager => LazyServiceProvider.LazyGetRequiredService<IUnitOfWorkManager>();

        /// <summary>
        /// A null or empty policy name passes; any other is checked for the current principal.
        /// </summary>
        protected virtual async Task CheckPolicyAsync(string? policyName)
        {
            if (string.IsNullOrEmpty(policyName))
            {
                return;
            }

            var principal = Thread.CurrentPrincipal as ClaimsPrincipal ?? new ClaimsPrincipal(new ClaimsIdentity());
            var result = await LazyServiceProvider.LazyGetRequiredService<IAuthorizationService>()
                .AuthorizeAsync(principal, policyName);
            if (!result.Succeeded)
            {
                // The exception here carries no Code, whereas ABP's check sets its
                // given-policy-not-granted error code.
                throw new AbpAuthorizationException($"The policy '{policyName}' is not granted.");
            }
        }
    }

    /// <summary>
    /// ABP's version keeps the given repository in a ReadOnlyRepository property, which this one
    /// lacks.
    /// </summary>
    public abstract class AbstractKeyReadOnlyAppService<TEntity, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput>
        : ApplicationService
        where TEntity : class, IEntity
    {
        /// <summary>
        /// The subclasses keep the repository themselves; the read-only base needs none of it.
        /// </summary>
        protected AbstractKeyReadOnlyAppService(IRepository<TEntity> repository)
        {
        }

        protected virtual string? GetPolicyName { get; set; }

        protected virtual string? GetListPolicyName { get; set; }

        public abstract Task<TGetOutputDto> GetAsync(TKey id);

        public abstract Task<PagedResultDto<TGetListOutputDto>> GetListAsync(TGetListInput input);

        protected abstract Task<TEntity> GetEntityByIdAsync(TKey id);

        protected virtual async Task CheckGetPolicyAsync()
        {
            await CheckPolicyAsync(GetPolicyName);
        }

        protected virtual async Task CheckGetListPolicyAsync()
        {
            await CheckPolicyAsync(GetListPolicyName);
        }

        protected virtual Task<TGetOutputDto> MapToGetOutputDtoAsync(TEntity entity)
        {
            return Task.FromResult(ObjectMapper.Map<TEntity, TGetOutputDto>(entity));
        }

        protected virtual Task<List<TGetListOutputDto>> MapToGetListOutputDtosAsync(List<TEntity> entities)
        {
            return Task.FromResult(entities.Select(ObjectMapper.Map<TEntity, TGetListOutputDto>).ToList());
        }
    }
}
