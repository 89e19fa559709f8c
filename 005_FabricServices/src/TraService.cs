/*
 * Turns a list of time-clock punches into total working minutes and a count of meal breaks.
 * Reconcile sorts the punches by time and chains them into spans, each running from one punch to
 * the next. TraSpan classifies each span by its start punch's cost code, checked against the two
 * special IDs, and an unfinished last span is closed at the current time.
 */
namespace Fabric.Services
{
    public class TraService : ITraService
    {
        public static readonly Guid ClockOutId = new("3E7CE3DD-CA59-4878-840B-FCA2ABB43411");
        public static readonly Guid MealBreakId = new("5F6659D5-783A-469F-AF1A-17A192DE9E0C");
        
        private IDateTimeService _dateTimeService;

        public TraService(
            IDateTimeService dateTimeService)
        {
            _dateTimeService = dateTimeService;
        }
        
        /// <summary>
        /// Example: a job-code punch at 08:00, a meal break at 12:00, a job code at 12:30 and a
        /// clock-out at 17:00 give spans Working 240, MealBreak 30, Working 270 and a clock-out
        /// span ended at Now, so the result is (510, 1). An empty list gives (0, 0).
        /// </summary>
        public (int, int) Reconcile(List<TraPunch> punchHistory)
        {
            var spans = new List<TraSpan>();
            TraSpan span = null;
            foreach (var punch in punchHistory.OrderBy(p => p.TouchDate))
            {
                if (span == null)
                {
                    span = new TraSpan {StartPunch = punch};
                    spans.Add(span);
                    continue;
                }

                // Each punch both ends the current span and starts the next, so n punches make n
                // spans, and after the loop the last span never has a stop punch.
                span.StopPunch = punch;

                span = new TraSpan {StartPunch = punch};
                spans.Add(span);
            }

            var last = spans.LastOrDefault();
            if (last is {IsClosed: false})
            {
                // A synthetic clock-out at Now ends the open span. Its minutes count as working
                // only when that span began with an in punch.
                last.StopPunch = new TraPunch
                {
                    CostCodeId = ClockOutId,
                    TouchDate = _dateTimeService.Now
                };
            }

            var workingMinutes = 0;
            var mealBreakCount = 0;
            foreach (var s in spans)
            {
                if (s.Type == SpanType.Working)
                {
                    workingMinutes += s.DurationMinutes;
                }

                if (s.Type == SpanType.MealBreak)
                {
                    mealBreakCount++;
                }
            }

            return (workingMinutes, mealBreakCount);
        }
    }

    public class TraPunch
    {
        public Guid CostCodeId { get; set; }
        public DateTime TouchDate { get; set; }
        
        /// <summary>
        /// Any cost code other than the two special IDs counts as an in punch, so every punch
        /// matches exactly one of IsIn, IsOut and IsMealBreak.
        /// </summary>
        public bool IsIn => CostCodeId != TraService.ClockOutId
            && CostCodeId != TraService.MealBreakId;
        
        public bool IsOut => CostCodeId == TraService.ClockOutId;
        
        public bool IsMealBreak => CostCodeId == TraService.MealBreakId;
    }

    public class TraSpan
    {
        public TraPunch StartPunch { get; set; }
        public TraPunch StopPunch { get; set; }
        public bool IsClosed => StopPunch != null;
        /// <summary>
        /// Rounded to the nearest minute; StopPunch must be set before this is read.
        /// </summary>
        public int DurationMinutes => (int)Math.Round((StopPunch.TouchDate - StartPunch.TouchDate).TotalMinutes);

        public SpanType Type
        {
            get
            {
                if (StartPunch.IsIn)
                {
                    return SpanType.Working;
                }
                if (StartPunch.IsOut)
                {
                    return SpanType.NotWorking;
                }
                if (StartPunch.IsMealBreak)
                {
                    return SpanType.MealBreak;
                }
                throw new Exception($"Failed to identify span type for start punch cost code ID: ${StartPunch.CostCodeId}");
            }
        }
    }
}
