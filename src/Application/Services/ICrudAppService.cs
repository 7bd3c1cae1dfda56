/*
 * Defines the CRUD service contract. Create comes from ABP's contract and single-id delete from
 * the one below, while get by id, the paged list and update are declared here. Delete answers with
 * a ResultModel, not the item.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Dalrafen.Abp.Application.Services;

/// <summary>
/// CRUD 服务契约
/// </summary>
public interface ICrudAppService<TGetOutputDto, TGetListOutputDto, in TKey, in TGetListInput, in TCreateInput, in TUpdateInput>
    : ICreateAppService<TGetOutputDto, TCreateInput>, IDeleteAppService<TKey>
{
    Task<TGetOutputDto> GetAsync(TKey id);

    Task<PagedResultDto<TGetListOutputDto>> GetListAsync(TGetListInput input);

    Task<TGetOutputDto> UpdateAsync(TKey id, TUpdateInput input);
}

/// <summary>
/// 删除服务契约
/// </summary>
public interface IDeleteAppService<in TKey>
{
    Task<ResultModel> DeleteAsync(TKey id);
}
