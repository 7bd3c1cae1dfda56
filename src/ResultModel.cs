namespace Dalrafen.Abp;

/// <summary>
/// 操作结果
/// </summary>
public class ResultModel
{
    /// <param name="source">产生结果的服务</param>
    /// <param name="statusCode">状态码</param>
    /// <param name="code">结果代码</param>
    /// <param name="message">本地化消息</param>
    public ResultModel(string source, int statusCode, string code, string message)
    {
        Source = source;
        StatusCode = statusCode;
        Code = code;
        Message = message;
    }

    public string Source { get; }

    public int StatusCode { get; }

    public string Code { get; }

    public string Message { get; }
}
