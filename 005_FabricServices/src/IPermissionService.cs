namespace Fabric.Services
{
    public enum Permission
    {
        Location,
        Bluetooth
    }
    /// <summary>
    /// Only the permissions listed in Permission can be checked.
    /// </summary>
    public interface IPermissionService
    {
        bool HasPermission(Permission permission);
    }
}
