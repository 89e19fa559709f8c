namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// The request opcodes, the first byte of every request. Authenticate, GetConfiguration,
    /// GetUncollectedData, GetSpecificData, InvokeBootloader, LimitAck, GetDaylightSavingsTime and
    /// GetCustomConfiguration are the values the requests send. The others were chosen here, once,
    /// since no value is given for them; they avoid 0x08, the ACK the clock answers with.
    /// </summary>
    public enum RequestCode : byte
    {
        Authenticate = 0x00,
        SetTime = 0x01,                 // chosen
        SetConfiguration = 0x02,        // chosen
        GetConfiguration = 0x03,
        GetUncollectedData = 0x04,
        MarkDataCollected = 0x05,       // chosen
        GetSpecificData = 0x06,
        SetDownloadSize = 0x07,         // chosen
        PlayTones = 0x09,               // chosen
        FactoryDefaults = 0x0A,         // chosen
        KeytabAddTouch = 0x0B,          // chosen
        InvokeBootloader = 0x0C,
        LimitAck = 0x0E,
        SetDaylightSavingsTime = 0x0F,  // chosen
        GetDaylightSavingsTime = 0x10,
        SetConfiguration2 = 0x11,       // chosen
        GetConfiguration2 = 0x12,       // chosen
        SetCustomConfiguration = 0x13,  // chosen
        GetCustomConfiguration = 0x14,
    }
}
