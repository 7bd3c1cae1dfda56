// Stand-in for ABP's Volo.Abp.Guids package (not served).
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Guids;

public interface IGuidGenerator
{
    Guid Create();
}

public class SimpleGuidGenerator : IGuidGenerator, ISingletonDependency
{
    public Guid Create()
    {
        return Guid.NewGuid();
    }
}
