/*
 * Holds a session's device details (serial, voltage, firmware, hardware and model numbers), its
 * clock and timestamp values, a sent flag and its records. Each Record pairs a timestamp and
 * keytab serial with a RecordType.
 */
using System;
using System.Collections.Generic;
using Fabric.Base;

namespace Fabric.Model.DataObjects;

[Serializable]
public class Session
{
    public Guid Id { get; set; }

    public bool IsSent { get; set; }

    public DateTime Timestamp { get; set; }

    public DateTime Clock { get; set; }

    public string Serial { get; set; }

    public double Voltage { get; set; }

    public int FirmwareVersion { get; set; }

    public int HardwareVersion { get; set; }

    public int Model { get; set; }

    public IList<Record> Records { get; set; }

    /// <summary>
    /// Delegates to ReportAllProperties from Fabric.Base; Record does the same.
    /// </summary>
    public override string ToString() =>
        this.ReportAllProperties();
}

public class Record
{
    public DateTime Timestamp { get; set; }

    public string KeytabSerial { get; set; }

    public RecordType Type { get; set; }

    public override string ToString() =>
        this.ReportAllProperties();
}

public enum RecordType
{
    Unknown = 0,
    Keytab = 1,
    BluetoothStarted = 2,
    DstBackward = 3,
    DstForward = 4,
    PreviousTime = 5,
    NewTime = 6,
    BluetoothStopped = 7,
    ClockReset = 8,
    // Marker keytabs (006 JobClock.Utils.RecordTypeForKeytabSerial), and second names 006 uses.
    INSPECTION_COST = 9,
    INSPECTION_PAYROLL = 10,
    INSPECTION_LOCATION = 11,
    INSPECTION_JOB = 12,
    INSPECTION_CLIENT = 13,
    QR_INSPECTION_LOCATION = 14,
    QR_INSPECTION_CLIENT = 15,
    QR_INSPECTION_JOB = 16,
    PAYCODE = 17,
    /// <summary>
    /// OldTime and Reset share the values of PreviousTime (5) and ClockReset (8), so Enum.ToString
    /// on those values may give either name.
    /// </summary>
    OldTime = PreviousTime,
    Reset = ClockReset,
}
