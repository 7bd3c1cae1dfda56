// Stand-in for ABP's Volo.Abp.ObjectMapping and Volo.Abp.AutoMapper packages (not served): the
// object mapper contract, handed on to AutoMapper with the profiles of the assemblies an
// application adds.
using System.Reflection;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.ObjectMapping
{
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);

        TDestination Map<TSource, TDestination>(TSource source, TDestination destination);
    }
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperOptions
    {
        public List<Assembly> Assemblies { get; } = new();

        /// <summary>
        /// Adds the AutoMapper profiles of the module's assembly.
        /// </summary>
        public void AddMaps<TModule>()
        {
            Assemblies.Add(typeof(TModule).Assembly);
        }
    }

    public class AbpAutoMapperModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<IMapper>(provider => new MapperConfiguration(
                configuration => configuration.AddMaps(provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value.Assemblies))
                .CreateMapper());
            context.Services.AddTransient<IObjectMapper, AutoMapperObjectMapper>();
        }
    }

    public class AutoMapperObjectMapper : IObjectMapper
    {
        private readonly IMapper _mapper;

        public AutoMapperObjectMapper(IMapper mapper)
        {
            _mapper = mapper;
        }

        /// <summary>
        /// Goes straight to AutoMapper, whereas ABP's object mapper first looks for a registered
        /// IObjectMapper&lt;TSource, TDestination&gt; for the pair.
        /// </summary>
        public TDestination Map<TSource, TDestination>(TSource source)
        {
            return _mapper.Map<TSource, TDestination>(source);
        }

        public TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            return _mapper.Map(source, destination);
        }
    }
}
