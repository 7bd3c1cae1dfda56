using Dalrafen.Abp.Application.Imports;
using Dalrafen.Abp.ORMCore.Repositories;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Entities;

namespace Dalrafen.Abp.Application.Services;

/// <summary>
/// 基于CRUD的可导入导出应用程序服务
/// </summary>
/// <typeparam name="TEntity">实体类型</typeparam>
/// <typeparam name="TGetOutputDto">获取数据实体传输对象</typeparam>
/// <typeparam name="TGetListOutputDto">查询列实体传输对象</typeparam>
/// <typeparam name="TKey">主键类型</typeparam>
/// <typeparam name="TGetListInput">查询列传入参数</typeparam>
/// <typeparam name="TCreateInput">创建用传入参数</typeparam>
/// <typeparam name="TUpdateInput">更新用传入参数</typeparam>
public abstract class CrudsImportAppService< TEntity, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
	: CrudsExportAppService<TEntity, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
	, IExportImportAppService<TCreateInput, TGetListInput>
	where TEntity : class, IEntity<TKey>, new()
	where TGetOutputDto : IEntityDto<TKey>
	where TGetListOutputDto : IEntityDto<TKey>
{
	/// <summary>
	/// 基于CRUD的应用程序服务
	/// </summary>
	/// <param name="repository">实体仓储</param>
	protected CrudsImportAppService(IEntityRepository<TEntity, TKey> repository)
		: base(repository)
	{

	}

	/// <summary>
	/// 导入权限策略
	/// </summary>
	protected virtual string ImportPolicyName { get; set; }

	/// <summary>
	/// 检查导入策略权限
	/// </summary>
	/// <returns></returns>
	protected virtual async Task CheckGetImportPolicyAsync()
	{
		// Checks whatever ImportPolicyName holds at the time of the call. Nothing in this class
		// runs this check before PostImportExcelAsync, so each implementation has to call it
		// itself to have imports permission-checked.
		await CheckPolicyAsync(ImportPolicyName);
	}

	/// <summary>
	/// 导入
	/// </summary>
	/// <param name="inputs"></param>
	/// <returns></returns>
	public abstract Task<bool> PostImportExcelAsync(List<TCreateInput> inputs);
}
