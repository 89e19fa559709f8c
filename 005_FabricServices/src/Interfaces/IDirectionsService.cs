/*
 * Requests directions to an address given as a free-form string.
 */
namespace Fabric.Services.Interfaces;

public interface IDirectionsService
{
    void GetDirectionsTo(string address);
}
