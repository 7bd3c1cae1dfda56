/*
 * Defines the book entity, its output and input shapes, the rules an input must meet, the list
 * query with its optional name filter, and the AutoMapper maps between them. The input has no Id
 * or TenantId, so mapping it to a Book copies only Name and Price.
 */
using AutoMapper;
using FluentValidation;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Dalrafen.Abp.Example;

public class Book : IEntity<Guid>, IMultiTenant
{
    public Guid Id { get; set; }

    public Guid? TenantId { get; set; }

    public string Name { get; set; } = "";

    public decimal Price { get; set; }
}

public class BookDto : IEntityDto<Guid>
{
    public Guid Id { get; set; }

    public Guid? TenantId { get; set; }

    public string Name { get; set; } = "";

    public decimal Price { get; set; }

    /// <summary>
    /// A book with no tenant prints as "Dune (9.5) tenant -".
    /// </summary>
    public override string ToString() => $"{Name} ({Price}) tenant {TenantId?.ToString() ?? "-"}";
}

public class CreateUpdateBookDto
{
    public string Name { get; set; } = "";

    public decimal Price { get; set; }
}

public class CreateUpdateBookDtoValidator : AbstractValidator<CreateUpdateBookDto>
{
    public CreateUpdateBookDtoValidator()
    {
        // For strings, NotEmpty rejects null, "" and names of only whitespace.
        RuleFor(x => x.Name).NotEmpty();
        // Zero passes and -1 fails, as the program's refused create shows.
        RuleFor(x => x.Price).GreaterThanOrEqualTo(0);
    }
}

public class GetBooksInput : PagedAndSortedResultRequestDto
{
    public string? Filter { get; set; }
}

public class BookProfile : Profile
{
    public BookProfile()
    {
        // ReverseMap also lets a BookDto be mapped back onto a Book, Id and TenantId included.
        CreateMap<Book, BookDto>().ReverseMap();
        CreateMap<CreateUpdateBookDto, Book>();
    }
}
