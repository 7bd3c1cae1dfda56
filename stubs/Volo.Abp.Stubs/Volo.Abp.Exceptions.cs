// Stand-in for the exceptions of ABP's Volo.Abp.Authorization, Volo.Abp.Data,
// Volo.Abp.GlobalFeatures and Volo.Abp.Http.Client packages (not served), which the library's
// ExceptionHelper builds. Each keeps the arguments it is given.
namespace Volo.Abp.Authorization
{
    public class AbpAuthorizationException : AbpException
    {
        public AbpAuthorizationException(string? message = null, string? code = null, Exception? innerException = null)
            : base(message, innerException)
        {
            Code = code;
        }

        public AbpAuthorizationException(string message, Exception innerException)
            : this(message, null, innerException)
        {
        }

        /// <summary>
        /// ABP's exception also carries a log level and WithData error data, while this stub keeps
        /// only the code.
        /// </summary>
        public string? Code { get; }
    }
}

namespace Volo.Abp.Data
{
    public class AbpDbConcurrencyException : AbpException
    {
        public AbpDbConcurrencyException(string? message = null, Exception? innerException = null)
            : base(message, innerException)
        {
        }
    }
}

namespace Volo.Abp.GlobalFeatures
{
    public class AbpGlobalFeatureNotEnabledException : AbpException
    {
        public AbpGlobalFeatureNotEnabledException(string? message = null, string? code = null, Exception? innerException = null)
            : base(message, innerException)
        {
            Code = code;
        }

        public string? Code { get; }
    }
}

namespace Volo.Abp.Http
{
    public class RemoteServiceErrorInfo
    {
        public string? Code { get; set; }

        public string? Message { get; set; }
    }
}

namespace Volo.Abp.Http.Client
{
    public class AbpRemoteCallException : AbpException
    {
        public AbpRemoteCallException()
        {
        }

        public AbpRemoteCallException(string message, Exception? innerException = null)
            : base(message, innerException)
        {
        }

        public AbpRemoteCallException(RemoteServiceErrorInfo error, Exception? innerException = null)
            : base(error.Message, innerException)
        {
            Error = error;
        }

        /// <summary>
        /// ABP's version also exposes the HTTP status code of the failed call, which this stub
        /// lacks.
        /// </summary>
        public RemoteServiceErrorInfo? Error { get; }
    }
}
