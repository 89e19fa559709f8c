/*
 * Carries a company's name and code under lowerCamel property names.
 */
namespace Fabric.Services.Data.Company.Dto
{
    public class CompanyResponseDto
    {
        public string companyName { get; set; }
        public string companyCode { get; set; }
    }
}
