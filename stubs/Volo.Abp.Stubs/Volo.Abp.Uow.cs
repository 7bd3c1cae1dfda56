// Stand-in for ABP's Volo.Abp.Uow package (not served). No database is part of this project, so a
// unit of work keeps its own state and nothing more.
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Uow;

public interface IUnitOfWork : IDisposable
{
    Task CompleteAsync();

    Task RollbackAsync();
}

public interface IUnitOfWorkManager
{
    IUnitOfWork Begin(bool requiresNew = false, bool isTransactional = false);
}

public class UnitOfWorkManager : IUnitOfWorkManager, ISingletonDependency
{
    public IUnitOfWork Begin(bool requiresNew = false, bool isTransactional = false)
    {
        return new UnitOfWork();
    }
}

public class UnitOfWork : IUnitOfWork
{
    public bool IsCompleted { get; private set; }

    public bool IsRolledBack { get; private set; }

    public Task CompleteAsync()
    {
        IsCompleted = true;
        return Task.CompletedTask;
    }

    public Task RollbackAsync()
    {
        IsRolledBack = true;
        return Task.CompletedTask;
    }

    public void Dispose()
    {
    }
}
