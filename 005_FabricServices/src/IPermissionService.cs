namespace Fabric.Services
{
    public enum Permission
    {
        Location,
        Bluetooth,
        // The name the Android services (007) use.
        CourseLocation = Location
    }
    /// <summary>
    /// Only the permissions listed in Permission can be checked.
    /// </summary>
    public interface IPermissionService
    {
        bool HasPermission(Permission permission);
    }
}
