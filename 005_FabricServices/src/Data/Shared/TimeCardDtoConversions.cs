/*
 * Converts time card DTOs from the API into model objects and derives each time record's problem
 * list along the way. Simple records take their problems from an exception bit mask decoded by
 * FromBits. Full records compute problems from missing ids, the record type and an overlap flag.
 * Both kinds also add a separate break problem built from meal-break exception strings. A builder
 * with nothing to report returns null and adds nothing to the list, so a clean record has an empty
 * Problems list.
 */
namespace Fabric.Services.Data.Shared
{
	using System;
    using System.Collections.Generic;
    using System.Linq;
	using Dto;

    public static class TimeCardDtoConversions
    {
        public static Model.DataObjects.Employee ToEmployee(this Services.Data.TimeCard.Dto.EmployeeDto dto)
        {
            return new Model.DataObjects.Employee
            {
                EmployeeId = dto.employeeId,
                EmployeeFirstName = dto.employeeFirstName,
                EmployeeMiddleName = dto.employeeMiddleName,
                EmployeeLastName = dto.employeeLastName,
                EmployeeSuffix = dto.employeeSuffix,
                EmployeeNumber = dto.employeeNumber
            };
        }

        /// <summary>
        /// A null or unrecognized type string makes Enum.TryParse fail, so Type falls back to
        /// Edited.
        /// </summary>
        public static Model.DataObjects.TimeRecord ToTimeRecord(this Services.Data.TimeCard.Dto.TimeRecordSimpleDto dto)
        {
            var problems = new List<Model.DataObjects.TimeRecordProblem>();

            var problem = RecordProblemsFromExceptionDto(dto.exceptions);
            if (problem != null)
            {
                problems.Add(problem);
            }

            var breakProblem = MealBreakProblemFromExceptionsString(dto.mealBreakExceptions);
            if (breakProblem != null)
            {
                problems.Add(breakProblem);
            }

            return new Model.DataObjects.TimeRecord
            {
                Date = dto.date,
                LocationName = dto.locationName,
                LocationNumber = dto.locationNumber,
                LocationId = dto.locationId,
                CostCodeName = dto.costCodeName,
                CostCodeNumber = dto.costCodeNumber,
                CostCodeId = dto.costCodeId,
                StartTime = dto.startTime,
                StopTime = dto.stopTime,
                OT1 = dto.ot1,
                OT2 = dto.ot2,
                Reg = dto.reg,
                Break = dto.Break,
                Type = Enum.TryParse(dto.type, out Model.DataObjects.TimeRecordType type) ? type : Model.DataObjects.TimeRecordType.Edited,
                Problems = problems,
                Comments = dto.comments
            };
        }

        /// <summary>
        /// LocalId is generated on every call, so converting the same DTO twice yields cards with
        /// different local ids. The employee and records are attached exactly as passed in.
        /// </summary>
        public static Model.DataObjects.TimeCard ToTimeCard(this Services.Data.TimeCard.Dto.TimeCardDto dto, Model.DataObjects.Employee employee, IList<Model.DataObjects.TimeRecord> timeRecords)
        {
            return new Model.DataObjects.TimeCard {
                LocalId = Guid.NewGuid(),
                LastUpdated = dto.lastUpdated,
                StartOfWeek = dto.startOfWeek,
                Employee = employee,
                TimeRecords = timeRecords
            };
        }
        
        /// <summary>
        /// The record problem is computed before the meal-break problem, so when both exist the
        /// record problem comes first in Problems.
        /// </summary>
        internal static Model.DataObjects.TimeRecord ToTimeRecord(this Services.Data.TimeCard.Dto.TimeRecordDto dto)
        {
            var reportProblem = CalculateRecordProblemsFromDto(dto);
            var mealProblem = MealBreakProblemFromExceptionsString(dto.mealBreakExceptions);
            var problems = new List<Model.DataObjects.TimeRecordProblem>();
            if (reportProblem != null)
            {
                problems.Add(reportProblem);
            }

            if (mealProblem != null)
            {
                problems.Add(mealProblem);
            }

            // When startLocationId is null, LocationId falls back to the stop location, while the
            // name and number still come from the start fields. CostCodeId falls back the same way
            // but reads stopCostCodeId.Value, so a DTO with neither cost code id throws
            // InvalidOperationException.
            return new Model.DataObjects.TimeRecord
            {
                TimeRecordId = dto.id,
                Date = dto.workDate,
                LocationName = dto.startLocationName,
                LocationNumber = dto.startLocationNumber,
                LocationId = dto.startLocationId ?? dto.stopLocationId,
                CostCodeName = dto.startCostCodeName,
                CostCodeNumber = dto.startCostCodeNumber,
                CostCodeId = dto.startCostCodeId ?? dto.stopCostCodeId.Value,
                StartTime = dto.startDate, 
                StopTime = dto.stopDate,
                StartRawEventId = dto.startRawEventId,
                StopRawEventId = dto.stopRawEventId,
                StopIsVirtualPunch = dto.stopIsVirtualPunch,
                OT1 = dto.oT1,
                OT2 = dto.oT2,
                Reg = dto.regular,
                Break = dto.Break,
                Comments = dto.comments,
                Type = Enum.TryParse(dto.type, out Model.DataObjects.TimeRecordType timeRecordType) ? timeRecordType : Model.DataObjects.TimeRecordType.Edited,
                Equipments = ToEquipment(dto),
                Problems = problems
            };
        }
        
        /// <summary>
        /// Duplicate equipment ids are collapsed to their first entry: ids 5, 5, 7 give two items.
        /// An empty source returns null rather than an empty list, and a null timeRecordEquipment
        /// throws on Any().
        /// </summary>
        private static IList<Model.DataObjects.TimeRecordEquipment> ToEquipment(Services.Data.TimeCard.Dto.TimeRecordDto dto)
        {
            List<Model.DataObjects.TimeRecordEquipment> equipments = null;
            if (dto.timeRecordEquipment.Any())
            {
                equipments = new List<Model.DataObjects.TimeRecordEquipment>();
                foreach (var t in dto.timeRecordEquipment.GroupBy(x => x.equipmentId).Select(x => x.First()))
                {
                    equipments.Add(new Model.DataObjects.TimeRecordEquipment
                    {
                        EquipmentId = t.equipmentId,
                        EquipmentName = t.equipmentName
                    });
                }
            }

            return equipments;
        }

        /// <summary>
        /// Names are joined in list order, so Pump and Lift give "Pump, Lift". A null list, which
        /// ToEquipment can return, throws from Select.
        /// </summary>
        public static string ToConcatenatedNames(this IList<Model.DataObjects.TimeRecordEquipment> equips)
        {
            return string.Join(", ", equips.Select(x => x.EquipmentName));
        }

        /// <summary>
        /// AutoLunch and EditedAutoLunch skip the raw-event checks. Other types add one Error per
        /// missing start or stop event, so a record missing both gets Error twice. Location and
        /// cost code are checked on the start side only, even though ToTimeRecord falls back to
        /// stop ids. For example, another type with no stop event, no start cost code and the
        /// overlap flag yields Error, MissingCostCode, OverlappingTime, timed at startDate, or at
        /// DateTime.MinValue if startDate is absent.
        /// </summary>
        public static Model.DataObjects.TimeRecordProblem CalculateRecordProblemsFromDto(Services.Data.TimeCard.Dto.TimeRecordDto dto)
        {
            var problemEnumList = new List<Model.DataObjects.TimeRecordProblems>();

            //if we are an Auto Lunch or an Edited Auto Lunch, we know that we don't have a start or stop event on this TimeRecord
            if (!(dto.type == "AutoLunch" || dto.type == "EditedAutoLunch"))
            {
                if (!dto.startRawEventId.HasValue)
                {
                    problemEnumList.Add(Model.DataObjects.TimeRecordProblems.Error);
                }

                if (!dto.stopRawEventId.HasValue)
                {
                    problemEnumList.Add(Model.DataObjects.TimeRecordProblems.Error);
                }
            }

            if (!dto.startLocationId.HasValue)
            {
                problemEnumList.Add(Model.DataObjects.TimeRecordProblems.MissingLocation);
            }

            if (!dto.startCostCodeId.HasValue)
            {
                problemEnumList.Add(Model.DataObjects.TimeRecordProblems.MissingCostCode);
            }

            if (dto.isOverlapping)
            {
                problemEnumList.Add(Model.DataObjects.TimeRecordProblems.OverlappingTime);
            }

            
            if (problemEnumList.Count > 0)
            {
                return new Model.DataObjects.TimeRecordProblem() 
                { 
                    TimeRecordTime = dto.startDate ?? DateTime.MinValue,
                    Type = Model.DataObjects.TimeRecordProblemType.Record,
                    Problems = problemEnumList
                };
            }
            return null;
        }

        /// <summary>
        /// A null list gives an empty list. Null entries are not filtered out and become null
        /// elements, because RecordProblemsFromExceptionDto returns null for them.
        /// </summary>
        public static IList<Model.DataObjects.TimeRecordProblem> RecordProblemsFromExceptionDtoList(IList<TimeRecordExceptionDto> dtos)
        {
            if(dtos == null)
            {
                return new List<Model.DataObjects.TimeRecordProblem>();
            }

            return dtos.Select(dto => RecordProblemsFromExceptionDto(dto)).ToList();
        }

        /// <summary>
        /// Type is not assigned here, unlike the other two builders, which set Record or Break.
        /// </summary>
        public static Model.DataObjects.TimeRecordProblem RecordProblemsFromExceptionDto(TimeRecordExceptionDto dto)
        {
            if(dto == null)
            {
                return null;
            }

            return new Model.DataObjects.TimeRecordProblem()
            {
                TimeRecordTime = dto.timeRecordTime,
                Problems = FromBits(dto.exceptionType)
            };
        }

        /// <summary>
        /// Each string maps to exactly one problem, and unknown strings map to Error, so
        /// MissingBreak plus any other value gives MissingBreak, Error. A null or empty list
        /// returns null, and TimeRecordTime is fixed at DateTime.MinValue.
        /// </summary>
        public static Model.DataObjects.TimeRecordProblem MealBreakProblemFromExceptionsString(IList<string> exceptions)
        {
            if (exceptions != null && exceptions.Any())
            {
                return new Model.DataObjects.TimeRecordProblem()
                {
                    TimeRecordTime = DateTime.MinValue,
                    Type = Model.DataObjects.TimeRecordProblemType.Break,
                    Problems = exceptions.Select(exception => {
                        switch (exception) {
                            case "MissingBreak":
                                return Model.DataObjects.TimeRecordProblems.MissingBreak; 
                            case "BreakLength":
                                return Model.DataObjects.TimeRecordProblems.BreakLength;
                            default:
                                return Model.DataObjects.TimeRecordProblems.Error;
                        }
                    }).ToList()
                };
            }

            return null;
        }

        /// <summary>
        /// These are the single-bit flags FromBits recognizes, each mapped to the model problem of
        /// the same name.
        /// </summary>
        enum BitDefinition
        {
            None = 0,
            MissingStartTime = 1,
            MissingStopTime = 2,
            MissingLocation = 4,
            MissingCostCode = 8,
            OverlappingTime = 16,
        }

        /// <summary>
        /// Flags are checked in ascending bit order, as Enum.GetValues returns them. For example,
        /// 13 (8+4+1) gives MissingStartTime, MissingLocation, MissingCostCode. 37 (32+4+1) gives
        /// MissingStartTime, MissingLocation and then Error for the leftover 32. Zero gives an
        /// empty list.
        /// </summary>
        public static IList<Model.DataObjects.TimeRecordProblems> FromBits(int bits)
        {
            var bitsLeftOver = bits;

            var returnValue = new List<Model.DataObjects.TimeRecordProblems>();
            foreach (BitDefinition bitSet in Enum.GetValues(typeof(BitDefinition)).Cast<BitDefinition>())
            {
                // None is 0, so this AND is always zero and its switch case is never reached.
                if ((bits & (int)bitSet) != 0)
                {
                    // Clearing each recognized bit leaves only unknown bits behind for the final
                    // check.
                    bitsLeftOver &= ~(int)bitSet;
                    switch (bitSet)
                    {
                        case BitDefinition.None:
                            break;
                        case BitDefinition.MissingStartTime:
                            returnValue.Add(Model.DataObjects.TimeRecordProblems.MissingStartTime);
                            break;
                        case BitDefinition.MissingStopTime:
                            returnValue.Add(Model.DataObjects.TimeRecordProblems.MissingStopTime);
                            break;
                        case BitDefinition.MissingLocation:
                            returnValue.Add(Model.DataObjects.TimeRecordProblems.MissingLocation);
                            break;
                        case BitDefinition.MissingCostCode:
                            returnValue.Add(Model.DataObjects.TimeRecordProblems.MissingCostCode);
                            break;
                        case BitDefinition.OverlappingTime:
                            returnValue.Add(Model.DataObjects.TimeRecordProblems.OverlappingTime);
                            break;
                        default:
                            break;
                    }
                }
            }

            // Any number of unrecognized bits adds a single Error at the end.
            if (bitsLeftOver != 0)
            {
                returnValue.Add(Model.DataObjects.TimeRecordProblems.Error);
            }

            return returnValue;
        }
    }
}
