using System.Linq.Expressions;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Dalrafen.Abp.ORMCore.Repositories;

/// <summary>
/// 实体仓储; 由应用的数据层实现
/// </summary>
/// <typeparam name="TEntity">实体类型</typeparam>
/// <typeparam name="TKey">主键类型</typeparam>
public interface IEntityRepository<TEntity, TKey> : IRepository<TEntity>
    where TEntity : class, IEntity<TKey>
{
    /// <summary>
    /// 按主键获取, 不存在时为 null
    /// </summary>
    Task<TEntity?> GetByIdAsync(TKey id);

    /// <returns>有数据变更时为 true</returns>
    Task<bool> InsertAsync(TEntity entity);

    /// <returns>有数据变更时为 true</returns>
    Task<bool> UpdateAsync(TEntity entity);

    /// <returns>有数据变更时为 true</returns>
    Task<bool> DeleteByIdAsync(TKey id);

    /// <returns>有数据变更时为 true</returns>
    Task<bool> DeleteByIdsAsync(IEnumerable<TKey> ids);

    /// <param name="sort">字段名 → 是否升序</param>
    Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> filter, Dictionary<string, bool> sort);

    /// <param name="pageNumber">页码, 从 1 开始</param>
    /// <returns>该页数据与全部匹配的总数</returns>
    Task<(List<TEntity> List, long TotalCount)> GetPageListAsync(Expression<Func<TEntity, bool>> filter, int pageNumber, int pageSize, Dictionary<string, bool> sort);

    /// <summary>
    /// 将排序字符串(如 "Price desc, Name")转为 字段名 → 是否升序
    /// </summary>
    Dictionary<string, bool> ConvertSortingToDictionary(string? sorting);
}
