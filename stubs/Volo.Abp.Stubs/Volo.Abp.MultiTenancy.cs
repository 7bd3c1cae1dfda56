// Stand-in for ABP's Volo.Abp.MultiTenancy packages (not served): the tenant marker and the
// current tenant, which a caller can change for a block of work.
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.MultiTenancy;

public interface IMultiTenant
{
    Guid? TenantId { get; }
}

public interface ICurrentTenant
{
    Guid? Id { get; }

    /// <summary>
    /// Acts as the given tenant until the returned object is disposed, which restores the previous one.
    /// </summary>
    IDisposable Change(Guid? id);
}

public class CurrentTenant : ICurrentTenant, ISingletonDependency
{
    private readonly AsyncLocal<Guid?> _id = new();

    public Guid? Id => _id.Value;

    public IDisposable Change(Guid? id)
    {
        var previous = _id.Value;
        _id.Value = id;
        return new DisposeAction(() => _id.Value = previous);
    }
}
