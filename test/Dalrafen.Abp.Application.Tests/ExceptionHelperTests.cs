/*
 * Checks that each ExceptionHelper factory puts its arguments into the right properties, which
 * matters because the argument order differs. BusinessException takes code then message, while
 * UserFriendlyException and AbpAuthorizationException take message then code. The validation
 * factory keeps the very list passed in, and the not-found factory keeps the entity type and id.
 */
using System.ComponentModel.DataAnnotations;
using Dalrafen.Abp.Example;

namespace Dalrafen.Abp.Application.Tests;

public class ExceptionHelperTests
{
    [Fact]
    public void EachExceptionKeepsItsArgumentsInTheirPlaces()
    {
        var business = ExceptionHelper.BusinessException("Books:001", "business");
        Assert.Equal(("Books:001", "business"), (business.Code, business.Message));

        var friendly = ExceptionHelper.UserFriendlyException("friendly", "Books:002");
        Assert.Equal(("Books:002", "friendly"), (friendly.Code, friendly.Message));

        var errors = new List<ValidationResult> { new("bad", new[] { "Name" }) };
        Assert.Same(errors, ExceptionHelper.AbpValidationException("invalid", errors).ValidationErrors);

        var notFound = ExceptionHelper.EntityNotFoundException(typeof(Book), 42);
        Assert.Equal((typeof(Book), (object)42), (notFound.EntityType, notFound.Id));

        Assert.Equal("Books:003", ExceptionHelper.AbpAuthorizationException("denied", "Books:003").Code);
    }
}
