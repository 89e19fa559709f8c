/*
 * A schedule entry for one employee: times, titles and notes in three languages, a recurrence rule
 * with excluded dates, tasks, attachments, status, and location with cost code.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Fabric.Model.DataObjects.TimeOff;

namespace Fabric.Model.DataObjects;

public class ScheduleEvent
{
    public long Id { get; set; }
    public long? OccurrenceId { get; set; }
    public Guid EmployeeId { get; set; }
    public DateTime Start { get; set; }
    public DateTime Stop { get; set; }
    public string TitleEnglish { get; set; }
    public string TitleSpanish { get; set; }
    public string TitleFrench { get; set; }
    public string NotesEnglish { get; set; }
    public string NotesSpanish { get; set; }
    public string NotesFrench { get; set; }
    public string RecurrenceRule { get; set; }
    /// <summary>
    /// These collections start empty, so new events never hold null lists.
    /// </summary>
    public List<DateTime> RecurrenceExclusions { get; set; } = new();
    public List<ScheduleTask> Tasks { get; set; } = new();
    public List<ScheduleAttachment> Attachments { get; set; } = new();
    public bool IsSchedulerEvent { get; set; } = true;
    public RequestStatus Status { get; set; }
    public string Duration { get; set; }
    public ScheduleLocationAndCostCode LocationAndCostCode { get; set; }

    /// <summary>
    /// Deep copy by a System.Text.Json round trip, so nested tasks, attachments and location come
    /// back as new objects; only the members the serializer writes are carried over.
    /// </summary>
    public ScheduleEvent Clone() =>
        JsonSerializer.Deserialize<ScheduleEvent>(JsonSerializer.Serialize(this));
}
