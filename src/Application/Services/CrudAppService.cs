/*
 * Runs create, read, update, delete and list operations for one entity type through an
 * IEntityRepository, on top of the abstract key-based CRUD service. Each write follows the same
 * sequence: a policy check, input validation and mapping between DTO and entity, then a before
 * hook, the repository call and an after hook inside a transactional unit of work. The after hook
 * runs only when the repository returns true. Any exception inside the unit of work rolls it back
 * and is rethrown as a user-friendly exception carrying a localized prefix plus the original
 * message. Reads check policy, run hooks around the lookup, throw not-found for a missing entity
 * and map the result to output DTOs.
 */
using Dalrafen.Abp.ORMCore.Repositories;
using FluentValidation;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Entities;
using Volo.Abp.GlobalFeatures;
using Volo.Abp.Uow;

namespace Dalrafen.Abp.Application.Services
{
    /// <summary>
    /// CRUD 请求服务基类
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    /// <typeparam name="TGetOutputDto"></typeparam>
    /// <typeparam name="TGetListOutputDto"></typeparam>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TGetListInput"></typeparam>
    /// <typeparam name="TCreateInput"></typeparam>
    /// <typeparam name="TUpdateInput"></typeparam>
    public abstract class CrudAppService<TEntity, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
        : AbstractKeyCrudAppService<TEntity, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
        where TEntity : class, IEntity<TKey>, new()
    {
        /// <summary>
        /// 当前 Repository
        /// </summary>
        protected IEntityRepository<TEntity, TKey> Repository { get; }

        /// <summary>
        /// 实例化 CrudAppService
        /// </summary>
        /// <param name="repository"></param>
        protected CrudAppService(IEntityRepository<TEntity, TKey> repository)
             : base(repository)
        {
            // The same instance also goes to the base class; keeping it under this interface type
            // gives access to FindAsync, GetPageListAsync, ConvertSortingToDictionary and the
            // boolean-returning write methods.
            Repository = repository;
        }

        [RemoteService(true)]
        public async override Task<TGetOutputDto> UpdateAsync(TKey id, TUpdateInput input)
        {
            await CheckUpdatePolicyAsync().ConfigureAwait(false);

            // The route id is written into the DTO before validation, so validators and hooks see
            // the id from the route rather than whatever id the body carried.
            if (input is IEntityDto<TKey> entityDto)
            {
                entityDto.Id = id;
            }

            // 验证 DTO 的合法性
            await CheckUpdateInputDtoAsync(input).ConfigureAwait(false);

            // The entity is loaded before any unit of work begins, so a missing id throws
            // not-found without opening a transaction.
            var item = await GetEntityByIdAsync(id).ConfigureAwait(false);

            // 检查实体是否为空
            if (item == null)
            {
                throw ExceptionHelper.EntityNotFoundException(typeof(TEntity), id);
            }

            // 转换映射对象
            MapToOutput(input, item);

            using IUnitOfWork uow = UnitOfWorkManager.Begin(requiresNew: false, isTransactional: true);

            // The hooks and the repository call share one transaction; because the exception is
            // wrapped, callers never receive the original exception type, only its message inside
            // the user-friendly one.
            try
            {
                // 更新之前事件
                await BeforeUpdateAsync(id, input, item).ConfigureAwait(false);

                var updated = await Repository.UpdateAsync(item).ConfigureAwait(false);
                // A false result skips AfterUpdateAsync but still completes the unit of work and
                // returns the mapped entity without raising an error.
                if (updated)
                {
                    await AfterUpdateAsync(id, input, item).ConfigureAwait(false);
                }
                await uow.CompleteAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                await uow.RollbackAsync().ConfigureAwait(false);
                throw ExceptionHelper.UserFriendlyException(L["数据更新失败:"] + ex.Message);
            }

            // The output is mapped after the unit of work has been disposed, from the in-memory
            // entity as it stood after the hooks ran.
            return await MapToGetOutputDtoAsync(item).ConfigureAwait(false);
        }


        [RemoteService(true)]
        public async override Task<TGetOutputDto> CreateAsync(TCreateInput input)
        {
            await CheckCreatePolicyAsync().ConfigureAwait(false);

            await CheckCreateInputDtoAsync(input).ConfigureAwait(false);

            // 转换映射对象
            TEntity item = await MapToEntityAsync(input).ConfigureAwait(false);

            // This call comes before the transaction and BeforeCreateAsync, so any tenant value it
            // assigns is already on the entity when the hooks and the insert run.
            TryToSetTenantId(item);

            using IUnitOfWork uow = UnitOfWorkManager.Begin(requiresNew: false, isTransactional: true);
            try
            {
                await BeforeCreateAsync(input, item).ConfigureAwait(false);
                var inserted = await Repository.InsertAsync(item).ConfigureAwait(false);
                // As with update, a failed insert only skips the after hook; the method still
                // returns the mapped entity.
                if (inserted)
                {
                    await AfterCreateAsync(input, item).ConfigureAwait(false);
                }

                await uow.CompleteAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                await uow.RollbackAsync().ConfigureAwait(false);
                throw ExceptionHelper.UserFriendlyException(L["数据添加失败:"] + ex.Message);
            }

            return await MapToGetOutputDtoAsync(item).ConfigureAwait(false);
        }


        /// <summary>
        /// 新增或者修改
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [RemoteService(false)]
        protected virtual async Task<TGetOutputDto> CreateOrUpdateAsync<TCreateOrUpdateDto>(TCreateOrUpdateDto input, Func<TCreateOrUpdateDto, Expression<Func<TEntity, bool>>> isExistExpression)
            where TCreateOrUpdateDto : TCreateInput, TUpdateInput
        {
            // The caller-supplied function turns the DTO into a predicate, for example matching on
            // a unique code field. When no entity matches, the create path runs exactly as in
            // CreateAsync; when one matches, the update path runs on the found entity. The DTO
            // type must satisfy both input types, so the same object reaches both validators.
            TEntity? item = await Repository.FindAsync(isExistExpression.Invoke(input)).ConfigureAwait(false);
            if (item == null)
            {
                await CheckCreatePolicyAsync().ConfigureAwait(false);

                await CheckCreateInputDtoAsync(input).ConfigureAwait(false);

                // 转换映射对象
                item = await MapToEntityAsync(input).ConfigureAwait(false);

                TryToSetTenantId(item);

                using IUnitOfWork uow = UnitOfWorkManager.Begin(requiresNew: false, isTransactional: true);
                try
                {
                    await BeforeCreateAsync(input, item).ConfigureAwait(false);
                    var inserted = await Repository.InsertAsync(item).ConfigureAwait(false);
                    if (inserted)
                    {
                        await AfterCreateAsync(input, item).ConfigureAwait(false);
                    }

                    await uow.CompleteAsync().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    await uow.RollbackAsync().ConfigureAwait(false);
                    throw ExceptionHelper.UserFriendlyException(L["数据添加失败:"] + ex.Message);
                }

            }
            else
            {
                // There is no route id here, so the hooks receive the found entity's Id, and
                // unlike UpdateAsync the DTO's Id is not overwritten before validation.
                await CheckUpdatePolicyAsync().ConfigureAwait(false);

                // 验证 DTO 的合法性
                await CheckUpdateInputDtoAsync(input).ConfigureAwait(false);

                // 转换映射对象
                MapToOutput(input, item);

                using IUnitOfWork uow = UnitOfWorkManager.Begin(requiresNew: false, isTransactional: true);

                try
                {
                    // 更新之前事件
                    await BeforeUpdateAsync(item.Id, input, item).ConfigureAwait(false);

                    var updated = await Repository.UpdateAsync(item).ConfigureAwait(false);
                    if (updated)
                    {
                        await AfterUpdateAsync(item.Id, input, item).ConfigureAwait(false);
                    }
                    await uow.CompleteAsync().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    await uow.RollbackAsync().ConfigureAwait(false);
                    throw ExceptionHelper.UserFriendlyException(L["数据更新失败:"] + ex.Message);
                }
            }

            return await MapToGetOutputDtoAsync(item).ConfigureAwait(false);
        }


        /// <summary>
        /// There is no existence check before deleting; BeforeDeleteAsync receives only the id, and
        /// AfterDeleteAsync runs only when DeleteByIdAsync returns true.
        /// </summary>
        [RemoteService(true)]
        public async override Task<ResultModel> DeleteAsync(TKey id)
        {
            // 权限验证
            await CheckDeletePolicyAsync().ConfigureAwait(false);

            using (IUnitOfWork uow = UnitOfWorkManager.Begin(requiresNew: false, isTransactional: true))
            {
                try
                {
                    await BeforeDeleteAsync(id).ConfigureAwait(false);
                    var deleted = await Repository.DeleteByIdAsync(id).ConfigureAwait(false);
                    if (deleted)
                    {
                        await AfterDeleteAsync(id).ConfigureAwait(false);
                    }
                    await uow.CompleteAsync().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    await uow.RollbackAsync().ConfigureAwait(false);
                    throw ExceptionHelper.UserFriendlyException(L["数据删除失败:"] + ex.Message);
                }
            }

            // This success result is returned whenever no exception occurred, including when the
            // repository deleted nothing; it carries the service's full type name, status 200, a
            // fixed code and localized text.
            return new(GetType().FullName, 200, "DeleteSuccess", L["删除成功！"]);
        }


        [RemoteService(true)]
        public async override Task<TGetOutputDto> GetAsync(TKey id)
        {
            // BeforeGetAsync runs before the lookup, so it fires even for ids that turn out not to
            // exist, while AfterGetAsync runs only for a found entity.
            await CheckGetPolicyAsync().ConfigureAwait(false);

            // 事件
            await BeforeGetAsync(id).ConfigureAwait(false);

            TEntity entity = await GetEntityByIdAsync(id).ConfigureAwait(false);
            // 检查实体是否为空
            if (entity == null)
            {
                throw ExceptionHelper.EntityNotFoundException(typeof(TEntity), id);
            }

            // 事件
            await AfterGetAsync(id, entity).ConfigureAwait(false);

            return await MapToGetOutputDtoAsync(entity).ConfigureAwait(false);
        }

        [RemoteService(true)]
        public async override Task<PagedResultDto<TGetListOutputDto>> GetListAsync(TGetListInput input)
        {
            await CheckGetListPolicyAsync();

            // 事件
            await BeforeGetListAsync(input);

            long totalCount = 0;

            var filter = GetListQueryFilterExpression(input);

            // Sorting starts as an empty dictionary, so inputs that do not implement
            // ISortedResultRequest pass no ordering to the repository.
            var sort = new Dictionary<string, bool>();
            // 排序
            if (input is ISortedResultRequest sortedInput)
            {
                sort = Repository.ConvertSortingToDictionary(sortedInput.Sorting);
            }

            List<TEntity> entities; // 结果
            // Integer division rounds a skip count down to a page boundary: SkipCount 25 with 10
            // per page gives 25 / 10 + 1 = page 3, which starts at row 20 rather than 25.
            if (input is IPagedResultRequest pagedInput)
            {
                // The repository takes a 1-based page number, built from the skip count and the
                // page size; e.g. SkipCount 0 gives page 1, SkipCount 20 with 10 a page gives 3.
                var result = await Repository.GetPageListAsync(filter, pagedInput.SkipCount / pagedInput.MaxResultCount + 1, pagedInput.MaxResultCount, sort);
                entities = result.List;
                totalCount = result.TotalCount;
            }
            else
            {
                entities = await Repository.GetListAsync(filter, sort);

                // Without paging, the total is just the number of rows returned, since the whole
                // filtered set was loaded.
                totalCount = entities.Count;
            }

            // 事件
            await AfterGetListAsync(input, entities);

            // AfterGetListAsync sees the entity list before mapping, so changes it makes to those
            // entities appear in the returned DTOs.
            var listDtos = await MapToGetListOutputDtosAsync(entities);

            return new PagedResultDto<TGetListOutputDto>(totalCount, listDtos);
        }


        /// <summary>
        /// UpdateAsync and GetAsync both load through this method, and a null result from it is
        /// what triggers their not-found exception.
        /// </summary>
        protected override async Task<TEntity> GetEntityByIdAsync(TKey id)
        {
            return await Repository.GetByIdAsync(id).ConfigureAwait(false);
        }

        protected override void MapToEntity(TUpdateInput updateInput, TEntity entity)
        {
            // After the base mapping, the entity's key is copied back into the DTO when the DTO
            // implements IEntityDto; the write goes to the DTO, not the entity, so the DTO ends up
            // reporting the entity's Id.
            base.MapToEntity(updateInput, entity);
            if (updateInput is IEntityDto<TKey> entityDto)
            {
                entityDto.Id = entity.Id;
            }
        }

    }


}
