using Dalrafen.Abp.ORMCore.Repositories;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Entities;

namespace Dalrafen.Abp.Application.Services;

/// <summary>
/// 基于CRUD的可导出应用程序服务
/// </summary>
public abstract class CrudsExportAppService<TEntity, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
	: CrudsAppService<TEntity, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
	where TEntity : class, IEntity<TKey>, new()
	where TGetOutputDto : IEntityDto<TKey>
	where TGetListOutputDto : IEntityDto<TKey>
{
	/// <summary>
	/// 基于CRUD的应用程序服务
	/// </summary>
	/// <param name="repository">实体仓储</param>
	protected CrudsExportAppService(IEntityRepository<TEntity, TKey> repository)
		: base(repository)
	{

	}
}
