/*
 * Serves books through the library's CRUD-and-import base over the injected repository. It adds a
 * name filter for lists and an import that upserts rows by name. The constructor sets the import
 * policy, and the import checks that policy before it touches any row.
 */
using System.Linq.Expressions;
using Dalrafen.Abp.Application.Services;
using Dalrafen.Abp.ORMCore.Repositories;

namespace Dalrafen.Abp.Example;

public class BookAppService : CrudsImportAppService<Book, BookDto, BookDto, Guid, GetBooksInput, CreateUpdateBookDto, CreateUpdateBookDto>
{
    public BookAppService(IEntityRepository<Book, Guid> repository)
        : base(repository)
    {
        ImportPolicyName = ExampleModule.ImportPolicy;
    }

    protected override Expression<Func<Book, bool>> GetListQueryFilterExpression(GetBooksInput input)
    {
        if (string.IsNullOrEmpty(input.Filter))
        {
            return book => true;
        }

        // Run over objects, string.Contains is ordinal and case-sensitive: the filter "a" matches
        // "Dracula" but not "Dune".
        return book => book.Name.Contains(input.Filter);
    }

    /// <summary>
    /// Each row is keyed by its name: an existing book is updated, a new one created.
    /// </summary>
    public override async Task<bool> PostImportExcelAsync(List<CreateUpdateBookDto> inputs)
    {
        await CheckGetImportPolicyAsync();
        foreach (var input in inputs)
        {
            await CreateOrUpdateAsync(input, row => book => book.Name == row.Name);
        }

        return true;
    }
}
