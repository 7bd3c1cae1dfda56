namespace Dalrafen.Abp.Application.Imports;

/// <summary>
/// 导入服务契约
/// </summary>
public interface IExportImportAppService<TCreateInput, TGetListInput>
{
    /// <summary>
    /// 导入
    /// </summary>
    Task<bool> PostImportExcelAsync(List<TCreateInput> inputs);
}
