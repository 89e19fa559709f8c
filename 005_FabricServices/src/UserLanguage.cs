namespace Fabric.Services
{
    /// <summary>
    /// The employee's language as the stored setting holds it.
    /// </summary>
    public enum UserLanguage
    {
        English = 0,
        Spanish = 1,
        French = 2,
    }
}
