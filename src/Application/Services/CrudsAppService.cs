using Dalrafen.Abp.ORMCore.Repositories;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Uow;

namespace Dalrafen.Abp.Application.Services;

/// <summary>
/// 基于CRUD的应用程序服务(主键类型为<paramref name="TKey"/>)
/// </summary>
/// <typeparam name="TEntity">实体类型</typeparam>
/// <typeparam name="TEntityDto">实体传输对象</typeparam>
/// <typeparam name="TKey">主键类型</typeparam>
public abstract class CrudsAppService<TEntity, TEntityDto, TKey>
	: CrudsAppService<TEntity, TEntityDto, TKey, PagedAndSortedResultRequestDto> where TEntity : class, IEntity<TKey>, new()
	where TEntityDto : IEntityDto<TKey>
{

	/// <summary>
	/// 基于CRUD的应用程序服务
	/// </summary>
	/// <param name="repository">实体仓储</param>
	protected CrudsAppService(IEntityRepository<TEntity, TKey> repository) : base(repository)
	{
	}
}


/// <summary>
/// 基于CRUD的应用程序服务(主键类型为<paramref name="TKey"/>)
/// </summary>
/// <typeparam name="TEntity">实体类型</typeparam>
/// <typeparam name="TEntityDto">实体传输对象</typeparam>
/// <typeparam name="TKey">主键类型</typeparam>
/// <typeparam name="TGetListInput">查询列传入参数</typeparam>
public abstract class CrudsAppService<TEntity, TEntityDto, TKey, TGetListInput>
	: CrudsAppService<TEntity, TEntityDto, TKey, TGetListInput, TEntityDto>
	where TEntity : class, IEntity<TKey>, new()
	where TEntityDto : IEntityDto<TKey>
{

	/// <summary>
	/// 基于CRUD的应用程序服务
	/// </summary>
	/// <param name="repository">实体仓储</param>
	protected CrudsAppService(IEntityRepository<TEntity, TKey> repository) : base(repository)
	{

	}
}

/// <summary>
/// 基于CRUD的应用程序服务(主键类型为<paramref name="TKey"/>)
/// </summary>
/// <typeparam name="TEntity">实体类型</typeparam>
/// <typeparam name="TEntityDto">实体传输对象</typeparam>
/// <typeparam name="TKey">主键类型</typeparam>
/// <typeparam name="TGetListInput">查询列传入参数</typeparam>
/// <typeparam name="TCreateInput">创建用传入参数</typeparam>
public abstract class CrudsAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput>
	: CrudsAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TCreateInput>
	where TEntity : class, IEntity<TKey>, new()
	where TEntityDto : IEntityDto<TKey>
{

	/// <summary>
	/// 基于CRUD的应用程序服务
	/// </summary>
	/// <param name="repository">实体仓储</param>
	protected CrudsAppService(IEntityRepository<TEntity, TKey> repository) : base(repository)
	{

	}
}

/// <summary>
/// 基于CRUD的应用程序服务(主键类型为<paramref name="TKey"/>)
/// </summary>
/// <typeparam name="TEntity">实体类型</typeparam>
/// <typeparam name="TEntityDto">实体传输对象</typeparam>
/// <typeparam name="TKey">主键类型</typeparam>
/// <typeparam name="TGetListInput">查询列传入参数</typeparam>
/// <typeparam name="TCreateInput">创建用传入参数</typeparam>
/// <typeparam name="TUpdateInput">更新用传入参数</typeparam>
public abstract class CrudsAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
	: CrudsAppService<TEntity, TEntityDto, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
	where TEntity : class, IEntity<TKey>, new()
	where TEntityDto : IEntityDto<TKey>
{
	/// <summary>
	/// 基于CRUD的应用程序服务
	/// </summary>
	/// <param name="repository">实体仓储</param>
	protected CrudsAppService(IEntityRepository<TEntity, TKey> repository) : base(repository)
	{

	}
}

/// <summary>
/// 基于CRUD的应用程序服务(主键类型为<paramref name="TKey"/>)
/// </summary>
/// <typeparam name="TEntity">实体类型</typeparam>
/// <typeparam name="TGetOutputDto">获取数据实体传输对象</typeparam>
/// <typeparam name="TGetListOutputDto">查询列实体传输对象</typeparam>
/// <typeparam name="TKey">主键类型</typeparam>
/// <typeparam name="TGetListInput">查询列传入参数</typeparam>
/// <typeparam name="TCreateInput">创建用传入参数</typeparam>
/// <typeparam name="TUpdateInput">更新用传入参数</typeparam>
public abstract class CrudsAppService<TEntity, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
	: CrudAppService<TEntity, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
	where TEntity : class, IEntity<TKey>, new()
	where TGetOutputDto : IEntityDto<TKey>
	where TGetListOutputDto : IEntityDto<TKey>
{
	/// <summary>
	/// 基于CRUD的应用程序服务
	/// </summary>
	/// <param name="repository">实体仓储</param>
	protected CrudsAppService(IEntityRepository<TEntity, TKey> repository)
		: base(repository)
	{

	}

	/// <summary>
	/// 删除Id
	/// </summary>
	/// <param name="ids">主键集合</param>
	/// <returns></returns>
	/// <exception cref="UserFriendlyException"></exception>
	[RemoteService(true)]
	public virtual async Task<ResultModel> DeleteAsync(IEnumerable<TKey> ids)
	{
		// The permission check runs before the unit of work opens, so a denied caller starts no
		// transaction, and its exception passes through as-is instead of becoming the
		// delete-failed message.
		await CheckDeletePolicyAsync().ConfigureAwait(false);
		// requiresNew is false, so inside an existing unit of work this joins it and the outer
		// unit decides the final commit; isTransactional is true, so both hooks and the delete
		// share one transaction.
		using (var unit = UnitOfWorkManager.Begin(false, true))
		{
			try
			{
				// The same ids sequence goes to both hooks and to the repository, so a lazily
				// built sequence is enumerated again on each of those calls.
				await BeforeDeleteAsync(ids).ConfigureAwait(false);
				var result = await Repository.DeleteByIdsAsync(ids).ConfigureAwait(false);
				// A false result skips the after hook but still completes the unit and returns the
				// success result.
				if (result)
				{
					await AfterDeleteAsync(ids).ConfigureAwait(false);
				}
				await unit.CompleteAsync();
			}
			catch (Exception ex)
			{
				// Any failure from a hook, the repository or the commit rolls back here, and the
				// caller sees only the localized prefix followed by the original message.
				await unit.RollbackAsync();
				throw ExceptionHelper.UserFriendlyException(L["数据删除失败:"] + ex.Message);
			}
			// Reached only when the try block finished without throwing.
			return new(GetType().FullName!, 200, "DeleteSuccess", L["删除成功！"]);
		}
	}

	/// <summary>
	/// 后置事件，在批量删除成功<paramref name="ids"/>之后执行
	/// </summary>
	/// <param name="ids">主键ID</param>
	/// <returns></returns>
	protected virtual Task AfterDeleteAsync(IEnumerable<TKey> ids)
	{
		// Runs inside the same transaction as the delete, so throwing here undoes the deletion.
		return Task.CompletedTask;
	}

	/// <summary>
	/// 前置事件，在删除<paramref name="ids"/>之前执行
	/// </summary>
	/// <param name="ids">主键ID</param>
	/// <returns></returns>
	protected virtual Task BeforeDeleteAsync(IEnumerable<TKey> ids)
	{
		// Throwing here cancels the whole batch before the repository is called.
		return Task.CompletedTask;
	}
}
