/*
 * A named on/off setting; Clone returns a shallow member-by-member copy typed as object.
 */
using System;

namespace Fabric.Model.DataObjects;

public class NotificationSetting : ICloneable
{
    public string Name { get; set; }

    public bool IsEnabled { get; set; }

    public object Clone() =>
        MemberwiseClone();
}
