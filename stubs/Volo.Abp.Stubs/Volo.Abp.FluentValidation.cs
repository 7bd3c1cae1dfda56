// Stand-in for ABP's Volo.Abp.Validation and Volo.Abp.FluentValidation packages (not served): the
// modules, the validation exception, and the registration of each validator class of an
// application's module assemblies as its IValidator<T>.
using System.ComponentModel.DataAnnotations;
using FluentValidation;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Volo.Abp.Validation
{
    /// <summary>
    /// Empty in this stub, while ABP's module also sets up the interceptor that validates service
    /// method arguments.
    /// </summary>
    public class AbpValidationModule : AbpModule
    {
    }

    public class AbpValidationException : AbpException
    {
        public AbpValidationException()
        {
        }

        public AbpValidationException(string message, Exception? innerException = null)
            : base(message, innerException)
        {
        }

        public AbpValidationException(IList<ValidationResult> validationErrors)
        {
            ValidationErrors = validationErrors;
        }

        public AbpValidationException(string message, IList<ValidationResult> validationErrors)
            : base(message)
        {
            ValidationErrors = validationErrors;
        }

        public IList<ValidationResult> ValidationErrors { get; } = new List<ValidationResult>();
    }
}

namespace Volo.Abp.FluentValidation
{
    public class AbpFluentValidationModule : AbpModule
    {
        public override void PreConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddConventionalRegistrar(new FluentValidationConventionalRegistrar());
        }
    }

    public class FluentValidationConventionalRegistrar : ConventionalRegistrarBase
    {
        public override void AddType(IServiceCollection services, Type type)
        {
            foreach (var validator in type.GetInterfaces().Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IValidator<>)))
            {
                services.AddTransient(validator, type);
            }
        }
    }
}
