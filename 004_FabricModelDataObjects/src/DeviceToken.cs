/*
 * Describes a registered device token with the application and device it belongs to, keeping the
 * previous token next to the current one. Companion static classes hold string constants and two
 * fixed application Guids.
 */
using System;

namespace Fabric.Model.DataObjects;

public class DeviceToken
{
    public string Provider { get; set; }

    public string Token { get; set; }

    public string PreviousToken { get; set; }

    public Guid ApplicationId { get; set; }

    public string ApplicationVersion { get; set; }

    public string DeviceName { get; set; }

    public string DeviceModel { get; set; }

    public string DeviceId { get; set; }

    public DateTime LastSeenDate { get; set; }

    public string OSVersion { get; set; }
}

public static class ProviderStrings
{
    /// <summary>
    /// Being const, these strings are compiled into every caller, so changing one needs callers
    /// rebuilt.
    /// </summary>
    public const string Apple = "apple";
    public const string Firebase = "firebase";
}

public static class NameStrings
{
    public const string iOS = "iOS";
    public const string Android = "Android";
}

public static class ApplicationIdGuids
{
    /// <summary>
    /// Parsed once, when the class is first used.
    /// </summary>
    public static readonly Guid QA = Guid.Parse("eb05f77e-20ef-470b-a969-1ebb0ecb6971");
    public static readonly Guid Prod = Guid.Parse("c688969f-6157-467f-9c4e-433a5b77ff58");
}
