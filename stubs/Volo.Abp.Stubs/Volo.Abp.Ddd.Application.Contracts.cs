// Stand-in for ABP's Volo.Abp.Ddd.Application.Contracts package (not served): the request and
// result DTOs and the create contract that the library's services use.
using System.ComponentModel.DataAnnotations;

namespace Volo.Abp.Application.Dtos
{
    public interface IPagedResultRequest
    {
        int SkipCount { get; set; }

        int MaxResultCount { get; set; }
    }

    public interface ISortedResultRequest
    {
        string? Sorting { get; set; }
    }

    public interface IEntityDto<TKey>
    {
        TKey Id { get; set; }
    }

    public class LimitedResultRequestDto : IValidatableObject
    {
        /// <summary>
        /// Process-wide defaults; an application module may change them at start.
        /// </summary>
        public static int DefaultMaxResultCount { get; set; } = 10;

        public static int MaxMaxResultCount { get; set; } = 1000;

        /// <summary>
        /// ABP marks this [Range(1, int.MaxValue)], but the stub sets no lower bound, so zero or a
        /// negative count passes validation.
        /// </summary>
        public virtual int MaxResultCount { get; set; } = DefaultMaxResultCount;

        public virtual IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (MaxResultCount > MaxMaxResultCount)
            {
                yield return new ValidationResult(
                    $"{nameof(MaxResultCount)} must not exceed {MaxMaxResultCount}.",
                    new[] { nameof(MaxResultCount) });
            }
        }
    }

    public class PagedAndSortedResultRequestDto : LimitedResultRequestDto, IPagedResultRequest, ISortedResultRequest
    {
        /// <summary>
        /// ABP limits SkipCount with [Range(0, int.MaxValue)], but this stub accepts a negative
        /// skip.
        /// </summary>
        public virtual int SkipCount { get; set; }

        public virtual string? Sorting { get; set; }
    }

    public class PagedResultDto<T>
    {
        public PagedResultDto(long totalCount, IReadOnlyList<T> items)
        {
            TotalCount = totalCount;
            Items = items;
        }

        public long TotalCount { get; }

        public IReadOnlyList<T> Items { get; }
    }
}

namespace Volo.Abp.Application.Services
{
    public interface ICreateAppService<TGetOutputDto, in TCreateInput>
    {
        Task<TGetOutputDto> CreateAsync(TCreateInput input);
    }
}
