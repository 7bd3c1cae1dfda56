/*
 * Checks the paging defaults in effect under the test fixture. A new request asks for 10 rows, and
 * validating all properties accepts 10000 but rejects 10001.
 */
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Application.Dtos;

namespace Dalrafen.Abp.Application.Tests;

public class DalrafenAbpApplicationModuleTests : AppTest
{
    [Fact]
    public void Initialization_SetsThePagingDefaults()
    {
        var request = new PagedAndSortedResultRequestDto();
        Assert.Equal(10, request.MaxResultCount);

        request.MaxResultCount = 10001;
        Assert.False(Validator.TryValidateObject(request, new ValidationContext(request), new List<ValidationResult>(), true));
        request.MaxResultCount = 10000;
        Assert.True(Validator.TryValidateObject(request, new ValidationContext(request), new List<ValidationResult>(), true));
    }
}
