namespace Fabric.Services.Enums
{
    /// <summary>
    /// Declaration order fixes the numeric values, so reordering changes the meaning of any stored
    /// setting.
    /// </summary>
    public enum DisplayOrder
    {
        NameLastThenFirst,
        NameFirstThenLast,
    }

    public enum SortOrder
    {
        LastName,
        FirstName,
        Id
    }

    /// <summary>
    /// Chooses whether a name, an id, or both in a given order are shown.
    /// </summary>
    public enum Format
    {
        ShowName,
        ShowId,
        ShowNameThenId,
        ShowIdThenName,
    }

    public enum CostCodeSortOrder
    {
        Name,
        Id
    }
}
