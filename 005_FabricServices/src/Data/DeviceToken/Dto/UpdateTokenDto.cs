/*
 * Request body for a device token update. It holds the current and previous tokens and application
 * info, plus a nested DeviceModel whose Id DeviceTokenRemoteDataProvider fills from the session
 * install id.
 */
using System;

namespace Fabric.Services.Data.DeviceToken.Dto
{
    public class UpdateTokenDto
    {
        public string Provider { get; set; }
        public string Token { get; set; }
        public string PreviousToken { get; set; }
        public Guid ApplicationId { get; set; }
        public string ApplicationVersion { get; set; }
        public DeviceModel Device { get; set; }
    }

    public class DeviceModel
    {
        public string Name { get; set; }
        public string Model { get; set; }
        public string Id { get; set; }
        public DateTime LastSeenDate { get; set; }
        public string OSVersion { get; set; }
    }
}
