/*
 * Public contract that returns the company name as a plain string instead of a DTO.
 */
using System.Threading.Tasks;

namespace Fabric.Services.Data.Company
{
  public interface ICompanyRemoteDataProvider
  {
    Task<string> GetCompanyName();
  }
}
