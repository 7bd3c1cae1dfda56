/*
 * Abstract base for create, update and delete application services, built over a read-only base
 * that supplies the repository and the policy check. Subclasses implement CreateAsync, UpdateAsync
 * and DeleteAsync, and compose the helpers below in whatever order they choose. The helpers check
 * a policy per operation, validate inputs with FluentValidation, map inputs to entities through
 * ObjectMapper, give new Guid keys to entities, and stamp the tenant id. The Before/After hooks do
 * nothing by default, and the list filter throws until it is overridden.
 */
using FluentValidation;
using Microsoft.Extensions.DependencyInjection;
using System.Linq.Expressions;
using System.Reflection;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.MultiTenancy;

namespace Dalrafen.Abp.Application.Services
{
    /// <summary>
    /// TEntity only needs IEntity, so key handling such as Guid assignment is done by runtime type
    /// checks rather than generic constraints.
    /// </summary>
    public abstract class AbstractKeyCrudAppService<TEntity, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
        : AbstractKeyReadOnlyAppService<TEntity, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput>, ICrudAppService<TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>,
        ICreateAppService<TGetOutputDto, TCreateInput>, IDeleteAppService<TKey>
        where TEntity : class, IEntity
    {
        /// <summary>
        /// The three operations have no default body; each subclass decides which checks, hooks and
        /// mappings to run and in what order.
        /// </summary>
        public abstract Task<TGetOutputDto> CreateAsync(TCreateInput input);
        public abstract Task<TGetOutputDto> UpdateAsync(TKey id, TUpdateInput input);
        public abstract Task<ResultModel> DeleteAsync(TKey id);

        /// <summary>
        /// Each Check*PolicyAsync below passes its own name to the inherited CheckPolicyAsync.
        /// Setting or overriding these properties changes the check without overriding the methods.
        /// </summary>
        protected virtual string? CreatePolicyName { get; set; }

        protected virtual string? UpdatePolicyName { get; set; }

        protected virtual string? DeletePolicyName { get; set; }

        protected virtual async Task CheckCreatePolicyAsync()
        {
            await CheckPolicyAsync(CreatePolicyName);
        }

        protected virtual async Task CheckUpdatePolicyAsync()
        {
            await CheckPolicyAsync(UpdatePolicyName);
        }

        protected virtual async Task CheckDeletePolicyAsync()
        {
            await CheckPolicyAsync(DeletePolicyName);
        }
        protected AbstractKeyCrudAppService(IRepository<TEntity> repository)
            : base(repository)
        {
        }
        /// <summary>
        /// 查询列表数据表达式 默认使用and连接
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        protected virtual Expression<Func<TEntity, bool>> GetListQueryFilterExpression(
            TGetListInput input)
        {
            // Any list query that relies on this filter fails with a user-friendly error carrying
            // code "500" until a subclass supplies the expression.
            throw ExceptionHelper.UserFriendlyException(L.GetString("请在实现类中重写此方法以支持列表查询"), "500");
        }
        /// <summary>
        /// These hooks complete at once. They run only when a subclass's operation calls them, so
        /// an override has no effect unless the operation invokes it.
        /// </summary>
        protected virtual Task AfterDeleteAsync(TKey id)
        {
            return Task.CompletedTask;
        }
        protected virtual Task BeforeDeleteAsync(TKey id)
        {
            return Task.CompletedTask;
        }
        protected virtual Task BeforeGetAsync(TKey id)
        {
            return Task.CompletedTask;
        }
        protected virtual Task AfterGetAsync(TKey id, TEntity entity)
        {
            return Task.CompletedTask;
        }
        protected virtual Task AfterGetListAsync(TGetListInput input, List<TEntity> entities)
        {
            return Task.CompletedTask;
        }
        protected virtual Task BeforeGetListAsync(TGetListInput input)
        {
            return Task.CompletedTask;
        }
        protected virtual Task AfterCreateAsync(TCreateInput input, TEntity entity)
        {
            return Task.CompletedTask;
        }
        protected virtual Task BeforeCreateAsync(TCreateInput input, TEntity entity)
        {
            return Task.CompletedTask;
        }
        protected virtual Task BeforeUpdateAsync(TKey id, TUpdateInput input, TEntity entity)
        {
            return Task.CompletedTask;
        }
        protected virtual Task AfterUpdateAsync(TKey id, TUpdateInput input, TEntity entity)
        {
            return Task.CompletedTask;
        }
        /// <summary>
        /// 检查Create参数
        /// </summary>
        /// <param name="input"></param>
        protected virtual async Task CheckCreateInputDtoAsync(TCreateInput input)
        {
            // The validator is resolved from the container on each call. If no IValidator for the
            // input type is registered, the input passes unchecked.
            var validator = LazyServiceProvider.GetService<IValidator<TCreateInput>>();
            if (validator != null)
            {
                var validationResult = await validator.ValidateAsync(input);
                if (!validationResult.IsValid)
                {
                    var errorMessage = L.GetString("参数校验失败!");
                    var errorList = new List<System.ComponentModel.DataAnnotations.ValidationResult>();
                    // Each FluentValidation failure becomes one DataAnnotations result holding its
                    // message and its single property name. For example, failures on Name and Age
                    // yield two results, and both reach the thrown validation exception.
                    errorList.AddRange(validationResult.Errors.Select(x => new System.ComponentModel.DataAnnotations.ValidationResult(x.ErrorMessage, new[] { x.PropertyName })));
                    throw ExceptionHelper.AbpValidationException(
                        errorMessage, errorList);
                }
            }
        }
        /// <summary>
        /// 检查Update参数
        /// </summary>
        /// <param name="input"></param>
        protected virtual async Task CheckUpdateInputDtoAsync(TUpdateInput input)
        {
            // Same flow as the create check, resolved for the update input type.
            var validator = LazyServiceProvider.GetService<IValidator<TUpdateInput>>();
            if (validator != null)
            {
                var validationResult = await validator.ValidateAsync(input);
                if (!validationResult.IsValid)
                {
                    var errorMessage = L.GetString("参数校验失败!");
                    var errorList = new List<System.ComponentModel.DataAnnotations.ValidationResult>();
                    errorList.AddRange(validationResult.Errors.Select(x => new System.ComponentModel.DataAnnotations.ValidationResult(x.ErrorMessage, new[] { x.PropertyName })));
                    throw ExceptionHelper.AbpValidationException(
                        errorMessage, errorList);
                }
            }
        }
        /// <summary>
        /// Wraps the synchronous mapper. Overriding this async version bypasses
        /// MapToEntity(TCreateInput) entirely, including the Guid assignment.
        /// </summary>
        protected virtual Task<TEntity> MapToEntityAsync(TCreateInput createInput)
        {
            return Task.FromResult(MapToEntity(createInput));
        }
        /// <summary>
        /// Maps <see cref="TCreateInput"/> to <see cref="TEntity"/> to create the entity.
        /// It uses <see cref="ApplicationService.ObjectMapper"/> by default.
        /// It creates a new entity without calling <see cref="MapToEntity(TUpdateInput, TEntity)"/>.
        /// </summary>
        protected virtual TEntity MapToEntity(TCreateInput createInput)
        {
            var entity = ObjectMapper.Map<TCreateInput, TEntity>(createInput);

            // Runs after mapping so that a key already copied from the input is kept; only an
            // empty one is filled.
            SetIdForGuids(entity);

            return entity;
        }
        /// <summary>
        /// Sets the Id for entities with Guid primary key.
        /// </summary>
        /// <param name="entity">Entity</param>
        protected virtual void SetIdForGuids(TEntity entity)
        {
            // Applies only when the runtime entity has a Guid key that is still Guid.Empty. Other
            // key types and non-empty Guids are left as mapped.
            if (entity is IEntity<Guid> entityWithGuidId && entityWithGuidId.Id == Guid.Empty)
            {
                EntityHelper.TrySetId(
                    entityWithGuidId,
                    () => GuidGenerator.Create(),
                    true
                );
            }
        }
        /// <summary>
        /// Maps onto the tracked entity in place, so nothing is returned; the caller keeps using
        /// the same instance.
        /// </summary>
        protected virtual Task MapToEntityAsync(TUpdateInput updateInput, TEntity entity)
        {
            MapToEntity(updateInput, entity);
            return Task.CompletedTask;
        }
        protected virtual void MapToEntity(TUpdateInput updateInput, TEntity entity)
        {
            ObjectMapper.Map(updateInput, entity);
        }
        protected virtual List<TOutputObject> MapToOutputs<TInputObject, TOutputObject>(List<TInputObject> inputs)
        {
            List<TOutputObject> outputs = new();
            // Each element goes through MapToOutput, so an override of that method also shapes
            // list results. Order is kept, and an empty list yields an empty list.
            foreach (var input in inputs)
            {
                outputs.Add(MapToOutput<TInputObject, TOutputObject>(input));
            }
            return outputs;
        }
        protected virtual TOutputObject MapToOutput<TInputObject, TOutputObject>(TInputObject input)
        {
            return ObjectMapper.Map<TInputObject, TOutputObject>(input);
        }
        protected virtual TOutputObject MapToOutput<TInputObject, TOutputObject>(TInputObject input, TOutputObject output)
        {
            // Maps into the supplied object and returns what ObjectMapper returns.
            return ObjectMapper.Map<TInputObject, TOutputObject>(input, output);
        }
        protected virtual void TryToSetTenantId(TEntity entity)
        {
            // Both conditions must hold: the entity implements IMultiTenant and its runtime type
            // has a public property named TenantId.
            if (entity is IMultiTenant && HasTenantIdProperty(entity))
            {
                // With no current tenant, the entity keeps whatever TenantId it already has.
                if (CurrentTenant.Id == null)
                {
                    return;
                }

                var propertyInfo = entity.GetType().GetProperty("TenantId");

                // GetSetMethod(true) also finds non-public setters, so a private setter still lets
                // SetValue below write the tenant id.
                if (propertyInfo == null || propertyInfo.GetSetMethod(true) == null)
                {
                    return;
                }

                propertyInfo.SetValue(entity, CurrentTenant.Id);
            }
        }
        protected virtual bool HasTenantIdProperty(TEntity entity)
        {
            // The lookup is by name on the runtime type and covers public properties only.
            return entity.GetType().GetProperty("TenantId") != null;
        }
    }
}
