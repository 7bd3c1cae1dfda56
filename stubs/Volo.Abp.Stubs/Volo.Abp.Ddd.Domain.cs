// Stand-in for ABP's Volo.Abp.Ddd.Domain package (not served): the entity contracts, the id
// helper, the not-found exception and the repository contract that the library's services use.
using System.Linq.Expressions;

namespace Volo.Abp.Domain.Entities
{
    public interface IEntity
    {
    }

    public interface IEntity<TKey> : IEntity
    {
        TKey Id { get; }
    }

    public static class EntityHelper
    {
        /// <summary>
        /// Sets the entity's Id from the factory; with <paramref name="nonPublic"/> a private or
        /// protected setter is used too. An Id with no setter is left as it is.
        /// </summary>
        public static void TrySetId<TKey>(IEntity<TKey> entity, Func<TKey> idFactory, bool nonPublic = false)
        {
            entity.GetType().GetProperty(nameof(entity.Id))?.GetSetMethod(nonPublic)?.Invoke(entity, new object?[] { idFactory() });
        }
    }

    public class EntityNotFoundException : AbpException
    {
        public EntityNotFoundException()
        {
        }

        public EntityNotFoundException(Type entityType, object? id, Exception? innerException = null)
            : base($"There is no {entityType.FullName} with the id {id}.", innerException)
        {
            EntityType = entityType;
            Id = id;
        }

        public EntityNotFoundException(string message, Exception? innerException = null)
            : base(message, innerException)
        {
        }

        public Type? EntityType { get; }

        public object? Id { get; }
    }
}

namespace Volo.Abp.Domain.Repositories
{
    using Volo.Abp.Domain.Entities;

    public interface IRepository<TEntity>
        where TEntity : class, IEntity
    {
        Task<TEntity?> FindAsync(Expression<Func<TEntity, bool>> predicate);
    }
}
