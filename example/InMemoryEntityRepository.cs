// Stands in for the database-backed repository that an application's data layer hands in: the
// rows are kept in memory, and filtering, sorting and paging run over them.
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using Dalrafen.Abp.ORMCore.Repositories;
using Volo.Abp.Domain.Entities;

namespace Dalrafen.Abp.Example;

public class InMemoryEntityRepository<TEntity, TKey> : IEntityRepository<TEntity, TKey>
    where TEntity : class, IEntity<TKey>
{
    /// <summary>
    /// Holds the entity objects themselves, so a caller that changes a fetched entity changes the
    /// stored row without calling UpdateAsync.
    /// </summary>
    private readonly List<TEntity> _rows = new();

    public Task<TEntity?> FindAsync(Expression<Func<TEntity, bool>> predicate)
    {
        // Runs the expression over the list and gives null when no row matches.
        return Task.FromResult(_rows.AsQueryable().FirstOrDefault(predicate));
    }

    public Task<TEntity?> GetByIdAsync(TKey id)
    {
        return Task.FromResult(_rows.Find(row => Equals(row.Id, id)));
    }

    public Task<bool> InsertAsync(TEntity entity)
    {
        // The Id is not checked, so two inserts with one Id keep both rows; a change is always
        // reported.
        _rows.Add(entity);
        return Task.FromResult(true);
    }

    public Task<bool> UpdateAsync(TEntity entity)
    {
        var index = _rows.FindIndex(row => Equals(row.Id, entity.Id));
        // The object is replaced in place, so list order is kept; an unknown Id changes nothing
        // and returns false.
        if (index >= 0)
        {
            _rows[index] = entity;
        }

        return Task.FromResult(index >= 0);
    }

    public Task<bool> DeleteByIdAsync(TKey id)
    {
        return Task.FromResult(_rows.RemoveAll(row => Equals(row.Id, id)) > 0);
    }

    public Task<bool> DeleteByIdsAsync(IEnumerable<TKey> ids)
    {
        // The set makes each row's check a hash lookup, and duplicate ids collapse; an empty id
        // list removes nothing and returns false.
        var keys = ids.ToHashSet();
        return Task.FromResult(_rows.RemoveAll(row => keys.Contains(row.Id)) > 0);
    }

    public Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> filter, Dictionary<string, bool> sort)
    {
        return Task.FromResult(Query(filter, sort).ToList());
    }

    public Task<(List<TEntity> List, long TotalCount)> GetPageListAsync(Expression<Func<TEntity, bool>> filter, int pageNumber, int pageSize, Dictionary<string, bool> sort)
    {
        // pageNumber starts at 1: page 2 with size 2 skips 2 rows and takes the next 2. The total
        // counts every row matching the filter, not just the page.
        var list = Query(filter, sort).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
        return Task.FromResult((list, _rows.AsQueryable().LongCount(filter)));
    }

    /// <summary>
    /// "Price desc, Name" gives Price → false (descending), Name → true (ascending).
    /// </summary>
    public Dictionary<string, bool> ConvertSortingToDictionary(string? sorting)
    {
        var sort = new Dictionary<string, bool>();
        // A null or empty string gives an empty dictionary, which leaves rows unsorted.
        foreach (var part in (sorting ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            var words = part.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A field with no direction, or with any word but desc in any case, sorts ascending; a
            // repeated field keeps its last direction.
            sort[words[0]] = words.Length == 1 || !words[1].Equals("desc", StringComparison.OrdinalIgnoreCase);
        }

        return sort;
    }

    private IQueryable<TEntity> Query(Expression<Func<TEntity, bool>> filter, Dictionary<string, bool> sort)
    {
        var query = _rows.AsQueryable().Where(filter);
        // With no sort fields, the filtered rows stay in insertion order.
        if (sort.Count == 0)
        {
            return query;
        }

        // Dynamic LINQ parses the joined text: {Price: false, Name: true} becomes "Price desc,
        // Name". A name the entity lacks fails to parse.
        return query.OrderBy(string.Join(", ", sort.Select(field => field.Key + (field.Value ? "" : " desc"))));
    }
}
