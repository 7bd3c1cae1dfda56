using Volo.Abp.Modularity;

namespace Dalrafen.Abp.Application;

/// <summary>
/// 应用服务契约模块
/// </summary>
public class DalrafenAbpApplicationContractsModule : AbpModule
{
}
