using Dalrafen.Abp.Example;
using Dalrafen.Abp.ORMCore.Repositories;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;

namespace Dalrafen.Abp.Application.Tests;

/// <summary>
/// The example application, with this assembly's services registered beside its own.
/// </summary>
[DependsOn(typeof(ExampleModule))]
public class TestModule : AbpModule
{
}

/// <summary>
/// Each test gets its own application, started as the example's program starts it.
/// </summary>
public abstract class AppTest : IDisposable
{
    protected AppTest()
    {
        Application = AbpApplicationFactory.Create<TestModule>();
        Application.Initialize();
        Books = Get<BookAppService>();
    }

    protected IAbpApplicationWithInternalServiceProvider Application { get; }

    protected BookAppService Books { get; }

    protected T Get<T>() where T : notnull => Application.ServiceProvider.GetRequiredService<T>();

    protected Task<Book?> StoredAsync(Guid id) => Get<IEntityRepository<Book, Guid>>().GetByIdAsync(id);

    protected Task<BookDto> CreateAsync(string name, decimal price = 1m) =>
        Books.CreateAsync(new CreateUpdateBookDto { Name = name, Price = price });

    public void Dispose()
    {
        Application.Shutdown();
        Application.Dispose();
    }
}
