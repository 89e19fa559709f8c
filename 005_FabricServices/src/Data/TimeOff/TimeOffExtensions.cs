/*
 * Maps a time-off EmployeeRequest onto the ResponseEmployeeRequestDto sent back to callers,
 * copying each field across by name and building the DTO's list of dates through a private helper
 * that creates one Dto.Date per source date.
 */
using Fabric.Model.DataObjects.TimeOff;
using Fabric.Services.Data.TimeOff.Dto;

namespace Fabric.Services.Data.TimeOff;

public static class TimeOffExtensions
{
  public static ResponseEmployeeRequestDto ToEmployeeRequestDto(this EmployeeRequest employeeRequest)
  {
    // Status is cast to its underlying integer, so the DTO carries a number rather than the enum;
    // dates go through ToDateDto, which gives the DTO its own new list instead of sharing the
    // request's list.
    return new ResponseEmployeeRequestDto
      {
        id = employeeRequest.RequestId,
        requestPlanName = employeeRequest.PlanName,
        status = (int) employeeRequest.Status,
        includeWeekends = employeeRequest.IncludeWeekends,
        totalDurationInHours = employeeRequest.TotalHours,
        comments = employeeRequest.Comments,
        approverApplicationUserId = employeeRequest.ApproverApplicationUserId,
        approvalDate = employeeRequest.ApprovalDate,
        cancelerApplicationUserId = employeeRequest.CancelerApplicationUserId,
        cancelDate = employeeRequest.CancelDate,
        planEmployeeId = employeeRequest.PlanEmployeeId,
        employeeGuid = employeeRequest.EmployeeGuid,
        createdDate = employeeRequest.CreatedDate,
        createdByApplicationUserId = employeeRequest.CreatedByApplicationUserId,
        modifiedDate = employeeRequest.ModifiedDate,
        modifiedByApplicationUserId = employeeRequest.ModifiedByApplicationUserId,
        approverComments = employeeRequest.ApproverComments,
        planId = employeeRequest.PlanId,
        dates = ToDateDto(employeeRequest.Dates)
      };

  }

  static List<Dto.Date> ToDateDto(List<Model.DataObjects.TimeOff.Date> dates)
  {
    // Select keeps the source order and ToList runs it at once; an empty Dates list yields an
    // empty list, while a null one makes Select throw ArgumentNullException.
    return dates.Select(x => new Dto.Date
      {
        id = x.Id,
        durationInHours = x.DurationInHours,
        endDateTimeOffset = x.EndDateTimeOffset,
        startDateTimeOffset = x.StartDateTimeOffset,
        workDate = x.WorkDate
      }).ToList();
  }
}
