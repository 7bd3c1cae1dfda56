/*
 * Exercises the book application service through the test fixture by creating, reading, listing,
 * updating, deleting and importing books, then reading rows back to check what was actually
 * stored. Several assertions expect a TotalCount of zero, so they rely on each test starting with
 * an empty store. Two small services at the end feed the last tests. One makes the delete hook
 * fail, and the other is the short generic cached CRUD form over the same repository.
 */
using System.Security.Claims;
using Dalrafen.Abp.Example;
using Dalrafen.Abp.ORMCore.Repositories;
using Volo.Abp;
using Volo.Abp.Authorization;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Validation;

namespace Dalrafen.Abp.Application.Tests;

public class BookAppServiceTests : AppTest
{
    [Fact]
    public async Task Create_StoresTheBookWithANewIdAndTheCurrentTenant()
    {
        var book = await CreateAsync("Dune", 9.5m);

        Assert.NotEqual(Guid.Empty, book.Id);
        // Name is read back from storage, while Price and TenantId come from the returned DTO.
        // Outside any tenant scope the tenant is null.
        Assert.Equal(("Dune", 9.5m, (Guid?)null), ((await StoredAsync(book.Id))!.Name, book.Price, book.TenantId));

        var tenantId = Guid.NewGuid();
        // Inside the Change scope the current tenant is tenantId, so a book created there is
        // stamped with it. Disposing the scope restores the previous tenant.
        using (Get<ICurrentTenant>().Change(tenantId))
        {
            Assert.Equal(tenantId, (await StoredAsync((await CreateAsync("Emma")).Id))!.TenantId);
        }
    }

    [Fact]
    public async Task Create_RefusesAnEmptyName()
    {
        var exception = await Assert.ThrowsAsync<AbpValidationException>(() => CreateAsync(""));

        // The create fails with exactly one validation error, and it names only Name. The zero
        // total then shows that the rejected create stored nothing.
        Assert.Equal("Name", Assert.Single(Assert.Single(exception.ValidationErrors).MemberNames));
        Assert.Equal(0, (await Books.GetListAsync(new GetBooksInput())).TotalCount);
    }

    [Fact]
    public async Task Get_ReturnsTheBookOrNotFound()
    {
        var book = await CreateAsync("Dune");

        Assert.Equal("Dune", (await Books.GetAsync(book.Id)).Name);
        var missing = Guid.NewGuid();
        var exception = await Assert.ThrowsAsync<EntityNotFoundException>(() => Books.GetAsync(missing));
        // The not-found exception carries the entity type and the requested id, boxed as object.
        Assert.Equal((typeof(Book), (object)missing), (exception.EntityType, exception.Id));
    }

    [Fact]
    public async Task GetList_FiltersSortsAndPages()
    {
        foreach (var (name, price) in new[] { ("Dracula", 7m), ("Hamlet", 5m), ("Dune", 9m), ("Emma", 5m), ("Macbeth", 2m), ("Ulysses", 12m) })
        {
            await CreateAsync(name, price);
        }

        // Filter "a" keeps Dracula, Hamlet, Emma and Macbeth, which gives the TotalCount of 4
        // before paging. Sorting by price descending then by name gives Dracula 7, Emma 5, Hamlet
        // 5, Macbeth 2. Skipping two and taking two leaves Hamlet and Macbeth.
        var page = await Books.GetListAsync(new GetBooksInput { Filter = "a", Sorting = "Price desc, Name", SkipCount = 2, MaxResultCount = 2 });

        Assert.Equal(4, page.TotalCount);
        Assert.Equal(new[] { "Hamlet", "Macbeth" }, page.Items.Select(x => x.Name));
    }

    [Fact]
    public async Task Update_ChangesTheStoredBookOrNotFound()
    {
        var book = await CreateAsync("Emma", 5m);

        var updated = await Books.UpdateAsync(book.Id, new CreateUpdateBookDto { Name = "Emma (2nd ed.)", Price = 6m });

        Assert.Equal((book.Id, "Emma (2nd ed.)", 6m), (updated.Id, updated.Name, updated.Price));
        Assert.Equal("Emma (2nd ed.)", (await StoredAsync(book.Id))!.Name);
        // An unknown id fails with not-found instead of creating a row.
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Books.UpdateAsync(Guid.NewGuid(), new CreateUpdateBookDto { Name = "x" }));
    }

    [Fact]
    public async Task DeleteAndBatchDelete_RemoveTheRows()
    {
        var ids = new List<Guid>();
        foreach (var name in new[] { "Dune", "Emma", "Hamlet" })
        {
            ids.Add((await CreateAsync(name)).Id);
        }

        var one = await Books.DeleteAsync(ids[0]);
        // The batch overload takes the remaining two ids at once, and both forms report the same
        // success result.
        var several = await Books.DeleteAsync(ids.Skip(1));

        foreach (var result in new[] { one, several })
        {
            Assert.Equal((200, "DeleteSuccess"), (result.StatusCode, result.Code));
        }
        Assert.Equal(0, (await Books.GetListAsync(new GetBooksInput())).TotalCount);
    }

    [Fact]
    public async Task Import_NeedsThePolicyThenUpdatesByNameOrCreates()
    {
        var dune = await CreateAsync("Dune", 9m);
        var rows = new List<CreateUpdateBookDto> { new() { Name = "Dune", Price = 11m }, new() { Name = "Walden", Price = 8m } };

        // With no admin role on the current principal, the import policy refuses the call.
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => Books.PostImportExcelAsync(rows));

        // Setting the thread principal with the admin role claim satisfies the policy for the
        // second attempt.
        Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Role, ExampleModule.AdminRole) }, "test"));
        Assert.True(await Books.PostImportExcelAsync(rows));

        var books = (await Books.GetListAsync(new GetBooksInput { Sorting = "Name" })).Items;
        Assert.Equal(new[] { ("Dune", 11m), ("Walden", 8m) }, books.Select(x => (x.Name, x.Price)));
        // Import matches rows by name. Dune keeps its original id and takes the new price, while
        // Walden is created.
        Assert.Equal(dune.Id, books[0].Id);
    }

    [Fact]
    public async Task AHookThatThrows_GivesTheLocalizedFailure()
    {
        var book = await CreateAsync("Dune");

        // The overriding hook throws before the row is removed. The service reports this as a
        // UserFriendlyException with the localized delete-failure message, and the book is still
        // stored afterwards.
        var exception = await Assert.ThrowsAsync<UserFriendlyException>(() => Get<LockedBookAppService>().DeleteAsync(book.Id));

        Assert.StartsWith("数据删除失败:", exception.Message);
        Assert.NotNull(await StoredAsync(book.Id));
    }

    [Fact]
    public async Task ShortGenericForm_CreatesGetsAndUpdatesByTheRouteId()
    {
        var service = Get<BookCrudAppService>();
        var book = await service.CreateAsync(new BookDto { Name = "Dune" });

        Assert.Equal("Dune", (await service.GetAsync(book.Id)).Name);
        // The body carries a different Id, but the route id wins, so the update lands on the
        // existing book.
        var updated = await service.UpdateAsync(book.Id, new BookDto { Id = Guid.NewGuid(), Name = "Dune Messiah" });
        Assert.Equal((book.Id, "Dune Messiah"), (updated.Id, (await StoredAsync(book.Id))!.Name));

        // Listing on this generic form fails with a user-friendly exception coded "500".
        var exception = await Assert.ThrowsAsync<UserFriendlyException>(() => service.GetListAsync(new()));
        Assert.Equal("500", exception.Code);
    }
}

/// <summary>
/// This delete service has a pre-delete hook that always throws, and the hook-failure test uses it
/// to check how such failures are reported.
/// </summary>
public class LockedBookAppService : BookAppService
{
    public LockedBookAppService(IEntityRepository<Book, Guid> repository)
        : base(repository)
    {
    }

    protected override Task BeforeDeleteAsync(Guid id) => throw new InvalidOperationException("locked");
}

/// <summary>
/// This short generic cached CRUD service uses BookDto as both input and output.
/// </summary>
public class BookCrudAppService : Dalrafen.Abp.Application.Services.CacheCrudsAppService<Book, BookDto, Guid>
{
    public BookCrudAppService(IEntityRepository<Book, Guid> repository)
        : base(repository)
    {
    }
}
