/*
 * Picks display text for schedule events, notes and tasks by an employee language code, and turns
 * time-off request statuses into localized labels. Each text picker starts from the English value
 * and replaces it only when code 1 or 2 has a non-null translation.
 */
using Fabric.Model.DataObjects;
using Fabric.Model.DataObjects.TimeOff;
using Fabric.Services;

namespace Fabric.Blazor.UI.Pages.Schedules;

public static class SchedulesHelpers
{
    public static string TitleForLanguage(this ScheduleEvent scheduleEvent, int employeeLanguage)
    {
        string title = scheduleEvent.TitleEnglish;

        // Codes other than 1 or 2, such as 0 or 5, keep English, as does a null translation.
        if (employeeLanguage == 1 && scheduleEvent.TitleSpanish != null) title = scheduleEvent.TitleSpanish;
        if (employeeLanguage == 2 && scheduleEvent.TitleFrench != null) title = scheduleEvent.TitleFrench;

        return title;
    }

    public static string NotesForLanguage(ScheduleEvent scheduleEvent, int employeeLanguage)
    {
        // Notes can stay null when neither English nor the selected translation has a value.
        string? notes = scheduleEvent.NotesEnglish;

        if (employeeLanguage == 1 && scheduleEvent.NotesSpanish != null) notes = scheduleEvent.NotesSpanish;
        if (employeeLanguage == 2 && scheduleEvent.NotesFrench != null) notes = scheduleEvent.NotesFrench;

        return notes;
    }
    
     public static string NameForTask(ScheduleTask task, int employeeLanguage)
    {
        string? name = task.NameEnglish;

        if (employeeLanguage == 1 && task.NameSpanish != null) name = task.NameSpanish;
        if (employeeLanguage == 2 && task.NameFrench != null) name = task.NameFrench;

        return name;
    }

    public static string LocalizeTimeOffStatusText(this RequestStatus status, ILocalizationService localizationService)
    {
        // Each listed status is looked up by a key of the same name, and any other value gives an
        // empty string without calling the service.
        return status switch
        {
            RequestStatus.Pending => localizationService.Localize("Pending"),
            RequestStatus.Approved => localizationService.Localize("Approved"),
            RequestStatus.Completed => localizationService.Localize("Completed"),
            RequestStatus.Denied => localizationService.Localize("Denied"),
            RequestStatus.Expired => localizationService.Localize("Expired"),
            RequestStatus.Canceled => localizationService.Localize("Canceled"),
            _ => string.Empty
        };
    }
}
