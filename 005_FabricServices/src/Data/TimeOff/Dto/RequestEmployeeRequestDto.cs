/*
 * Request body for the remote time-off search endpoints. It carries paging, sorting, grouping and
 * a list of field conditions.
 */
namespace Fabric.Services.Data.TimeOff.Dto {
    public class RequestEmployeeRequestDto {
        public List<string> orderBy { get; set; }
        public int currentPage { get; set; }
        public int pageSize { get; set; }
        public List<string> groupBy { get; set; }
        public List<Condition> conditions { get; set; }
    }

    public class Condition {
        public string fieldName { get; set; }
        /// <summary>
        /// The @ prefix is needed because operator is a C# keyword. The provider pairs "in" with
        /// inValues and "equals" with value.
        /// </summary>
        public string @operator { get; set; }
        public string value { get; set; }
        public List<string> inValues { get; set; }
    }
}
