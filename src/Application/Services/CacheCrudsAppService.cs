using Dalrafen.Abp.ORMCore.Repositories;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Entities;

namespace Dalrafen.Abp.Application.Services
{
    /// <summary>
    /// 基本的CURD接口实现 继承自CrudAppService以支持简单的基类方法 
    /// 同时实现了CURDS的基本方法
    /// 内置集成了自动从缓存获取数据
    /// 全局开启Caching特性后 任何对该对象的数据库变更操作会自动保持数据同步性 可在对象上使用DisableCachingAttribute或EnableCachingAttribute对象禁用或启用对象查询
    /// 使用参考:https://docs.abp.io/en/abp/latest/Caching
    /// </summary>
    /// <typeparam name="TEntity">EF实体</typeparam>
    /// <typeparam name="TEntityDto">输出对象</typeparam>
    /// <typeparam name="TKey">主键类型</typeparam>
    public abstract class CacheCrudsAppService<TEntity, TEntityDto, TKey> : CrudsAppService<TEntity, TEntityDto, TKey, PagedAndSortedResultRequestDto>
        where TEntity : class, IEntity<TKey>, new()
        where TEntityDto : IEntityDto<TKey>
    {
        /// <summary>
        /// Shortest variant: list input is PagedAndSortedResultRequestDto and the DTO stands for
        /// output, create and update alike. Every variant needs IEntityRepository rather than a
        /// plain IRepository, and TEntity must have a parameterless constructor.
        /// </summary>
        protected CacheCrudsAppService(IEntityRepository<TEntity, TKey> repository) : base(repository)
        {
        }
    }

    /// <summary>
    /// 基本的CURD接口实现 继承自CrudAppService以支持简单的基类方法 
    /// 同时实现了CURDS的基本方法
    /// 内置集成了自动从缓存获取数据
    /// 全局开启Caching特性后 任何对该对象的数据库变更操作会自动保持数据同步性 可在对象上使用DisableCachingAttribute或EnableCachingAttribute对象禁用或启用对象查询
    /// 使用参考:https://docs.abp.io/en/abp/latest/Caching
    /// </summary>
    /// <typeparam name="TEntity">EF实体</typeparam>
    /// <typeparam name="TEntityDto">输出对象</typeparam>
    /// <typeparam name="TKey">主键类型</typeparam>
    /// <typeparam name="TGetListInput">查询列表输入参数</typeparam>
    public abstract class CacheCrudsAppService<TEntity, TEntityDto, TKey, TGetListInput>
        : CrudsAppService<TEntity, TEntityDto, TKey, TGetListInput, TEntityDto>
          where TEntity : class, IEntity<TKey>, new()
          where TEntityDto : IEntityDto<TKey>
    {
        /// <summary>
        /// Lets the caller pick the list input type; TEntityDto is still used as the create and
        /// update input.
        /// </summary>
        protected CacheCrudsAppService(IEntityRepository<TEntity, TKey> repository) : base(repository)
        {
        }
    }

    /// <summary>
    /// 基本的CURD接口实现 继承自CrudAppService以支持简单的基类方法 
    /// 同时实现了CURDS的基本方法
    /// 内置集成了自动从缓存获取数据
    /// 全局开启Caching特性后 任何对该对象的数据库变更操作会自动保持数据同步性 可在对象上使用DisableCachingAttribute或EnableCachingAttribute对象禁用或启用对象查询
    /// 使用参考:https://docs.abp.io/en/abp/latest/Caching
    /// </summary>
    /// <typeparam name="TEntity">EF实体</typeparam>
    /// <typeparam name="TEntityDto">输出对象</typeparam>
    /// <typeparam name="TKey">主键类型</typeparam>
    /// <typeparam name="TGetListInput">查询列表输入参数</typeparam>
    /// <typeparam name="TCreateInput">创建对象参数</typeparam>
    public abstract class CacheCrudsAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput>
    : CrudsAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TCreateInput>
      where TEntity : class, IEntity<TKey>, new()
      where TEntityDto : IEntityDto<TKey>
    {
        /// <summary>
        /// TCreateInput is passed twice to the base, so creates and updates share one input type
        /// and one validator.
        /// </summary>
        protected CacheCrudsAppService(IEntityRepository<TEntity, TKey> repository) : base(repository)
        {
        }
    }

    /// <summary>
    /// 基本的CURD接口实现 继承自CrudAppService以支持简单的基类方法 
    /// 同时实现了CURDS的基本方法
    /// 内置集成了自动从缓存获取数据
    /// 全局开启Caching特性后 任何对该对象的数据库变更操作会自动保持数据同步性 可在对象上使用DisableCachingAttribute或EnableCachingAttribute对象禁用或启用对象查询
    /// 使用参考:https://docs.abp.io/en/abp/latest/Caching
    /// </summary>
    /// <typeparam name="TEntity">EF实体</typeparam>
    /// <typeparam name="TEntityDto">输出对象</typeparam>
    /// <typeparam name="TKey">主键类型</typeparam>
    /// <typeparam name="TGetListInput">查询列表输入参数</typeparam>
    /// <typeparam name="TCreateInput">创建对象参数</typeparam>
    /// <typeparam name="TUpdateInput">更新对象参数</typeparam>
    public abstract class CacheCrudsAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    : CrudsAppService<TEntity, TEntityDto, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
      where TEntity : class, IEntity<TKey>, new()
      where TEntityDto : IEntityDto<TKey>
    {
        /// <summary>
        /// Full variant: separate create and update inputs, with TEntityDto passed twice to the
        /// base so single-record and list results use the same DTO.
        /// </summary>
        protected CacheCrudsAppService(IEntityRepository<TEntity, TKey> repository) : base(repository)
        {
        }
    }
}
