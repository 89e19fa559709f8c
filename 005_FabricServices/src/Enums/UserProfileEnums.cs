/*
 * Display, sort and format choices for people and cost code lists; alias members reuse existing
 * values instead of adding new ones.
 */
namespace Fabric.Services.Enums
{
    public enum DisplayOrder
    {
        NameLastThenFirst,
        NameFirstThenLast,
        First_Last = NameFirstThenLast,
        LastName = NameLastThenFirst,
    }

    public enum SortOrder
    {
        LastName,
        FirstName,
        Id,
        Last_Name = LastName,
        EmployeeId = Id,
        /// <summary>
        /// EmployeeId and Number both equal Id (2).
        /// </summary>
        Number = Id
    }

    public enum Format
    {
        ShowName,
        ShowId,
        ShowNameThenId,
        ShowIdThenName,
        Full_Name = ShowName,
        /// <summary>
        /// Format.Number equals ShowId (1), unlike SortOrder.Number, which is 2.
        /// </summary>
        Number = ShowId,
        NameNumberSubtitle = ShowNameThenId,
        NumberNameSubtitle = ShowIdThenName,
    }

    public enum CostCodeSortOrder
    {
        Name,
        Id,
        Code = Id
    }
}
