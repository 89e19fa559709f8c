/*
 * Carries the settings list for a notification change request; Clone copies shallowly, so a clone
 * shares the same list.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services.Data.NotificationSettings.Dto
{
    public class ChangeNotificationSettingsDto : ICloneable
    {
        public List<SettingDto> settings { get; set; }
        public object Clone() => MemberwiseClone();
    }
}
