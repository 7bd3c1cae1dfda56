/*
 * Starts the example application and drives the book service through each operation in turn,
 * printing every result or refusal. All calls share one in-memory repository, so each step sees
 * what the earlier ones left. The imports run first with no principal, which the admin-only policy
 * refuses, and then with the admin role set on the thread.
 */
using System.Security.Claims;
using Dalrafen.Abp.Example;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Authorization;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Validation;

using var application = await AbpApplicationFactory.CreateAsync<ExampleModule>();
await application.InitializeAsync();
var books = application.ServiceProvider.GetRequiredService<BookAppService>();

Console.WriteLine("== create");
var created = new List<BookDto>();
foreach (var (name, price) in new[] { ("Dune", 9.5m), ("Emma", 5m), ("Hamlet", 4m), ("Dracula", 7m), ("Ulysses", 12m), ("Beowulf", 3m) })
{
    created.Add(await books.CreateAsync(new CreateUpdateBookDto { Name = name, Price = price }));
    Console.WriteLine($"created {created[^1].Id} {created[^1]}");
}

try
{
    // Both rules fail here, so the empty name and the negative price each give a validation error.
    await books.CreateAsync(new CreateUpdateBookDto { Name = "", Price = -1 });
}
catch (AbpValidationException ex)
{
    Console.WriteLine($"refused: {ex.Message}");
    foreach (var error in ex.ValidationErrors)
    {
        Console.WriteLine($"  {string.Join(",", error.MemberNames)}: {error.ErrorMessage}");
    }
}

Console.WriteLine("== get");
Console.WriteLine(await books.GetAsync(created[0].Id));
try
{
    await books.GetAsync(Guid.NewGuid());
}
catch (EntityNotFoundException ex)
{
    Console.WriteLine($"not found: {ex.Message}");
}

Console.WriteLine("== list: name contains 'a', sorted by 'Price desc, Name', two a page");
// Three books contain a lowercase "a": Emma 5, Hamlet 4 and Dracula 7. By Price desc they come as
// Dracula, Emma, Hamlet, and each page reports a total of 3.
for (var skip = 0; skip <= 2; skip += 2)
{
    var page = await books.GetListAsync(new GetBooksInput { Filter = "a", Sorting = "Price desc, Name", SkipCount = skip, MaxResultCount = 2 });
    Console.WriteLine($"page {skip / 2 + 1} of {page.TotalCount} matches: {string.Join("; ", page.Items)}");
}

Console.WriteLine("== update");
Console.WriteLine(await books.UpdateAsync(created[1].Id, new CreateUpdateBookDto { Name = "Emma (2nd ed.)", Price = 6m }));

Console.WriteLine("== delete");
// Removes Hamlet, and the outcome comes back as a ResultModel.
var deleted = await books.DeleteAsync(created[2].Id);
Console.WriteLine($"{deleted.StatusCode} {deleted.Code} {deleted.Message}");

Console.WriteLine("== delete several");
// Removes Dracula and Ulysses through the overload that takes several ids.
deleted = await books.DeleteAsync(new[] { created[3].Id, created[4].Id });
Console.WriteLine($"{deleted.StatusCode} {deleted.Code} {deleted.Message}");

Console.WriteLine("== create as a tenant");
// The tenant holds only inside this block; disposing it brings back the previous tenant, none.
using (application.ServiceProvider.GetRequiredService<ICurrentTenant>().Change(Guid.NewGuid()))
{
    Console.WriteLine(await books.CreateAsync(new CreateUpdateBookDto { Name = "Tenant's book", Price = 1m }));
}

Console.WriteLine("== import");
// Dune exists and is updated to 11 by name, while Walden is new and is created.
var rows = new List<CreateUpdateBookDto> { new() { Name = "Dune", Price = 11m }, new() { Name = "Walden", Price = 8m } };
try
{
    await books.PostImportExcelAsync(rows);
}
catch (AbpAuthorizationException ex)
{
    Console.WriteLine($"refused: {ex.Message}");
}

// The policy check reads Thread.CurrentPrincipal, and a role claim of admin meets the import
// policy.
Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Role, ExampleModule.AdminRole) }, "example"));
Console.WriteLine($"as {ExampleModule.AdminRole}: imported {await books.PostImportExcelAsync(rows)}");

Console.WriteLine("== list");
// With no filter every row matches, and MaxResultCount keeps its default of 10.
foreach (var book in (await books.GetListAsync(new GetBooksInput { Sorting = "Name" })).Items)
{
    Console.WriteLine(book);
}

await application.ShutdownAsync();
