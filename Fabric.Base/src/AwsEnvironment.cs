namespace Fabric.Base;

/// <summary>
/// Values of the stored AWS environment setting. Production must stay 0, the setting's default.
/// </summary>
public static class AwsEnvironment
{
    public const int Production = 0;
    public const int Test = 1;
}
