/*
 * Refit declaration of the single v4 call that gets the company name, authorized through the
 * header argument.
 */
using System.Threading.Tasks;
using Fabric.Services.Data.Company.Dto;
using Refit;

namespace Fabric.Services.Data.Company
{
	internal interface IApiService
	{
		[Get("/api/v4/Companies/companyname")]
		Task<CompanyResponseDto> GetCompanyName([Header("Authorization")]string authorization);
	}
}
