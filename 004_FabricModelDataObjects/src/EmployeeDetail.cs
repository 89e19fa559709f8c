using System;

namespace Fabric.Model.DataObjects;

/// <summary>
/// Full employee record. Dates are kept as the text the native side stores.
/// </summary>
[Serializable]
public class EmployeeDetail
{
    public Guid Id { get; set; }

    public string FirstName { get; set; }

    public string MiddleName { get; set; }

    public string LastName { get; set; }

    public string Suffix { get; set; }

    public string EmployeeNumber { get; set; }

    public string Notes { get; set; }

    public string Pin { get; set; }

    public string HireDate { get; set; }

    public string Dob { get; set; }

    public string BirthDate { get; set; }

    /// <summary>
    /// 0 English, 1 Spanish, 2 French.
    /// </summary>
    public int LanguageId { get; set; }

    public string HomePhone { get; set; }

    public string MobilePhone { get; set; }

    public string Email { get; set; }

    public string Address1 { get; set; }

    public string Address2 { get; set; }

    public string City { get; set; }

    public string State { get; set; }

    public string Zip { get; set; }

    public bool IsActive { get; set; }

    /// <summary>
    /// The photo as a data URI.
    /// </summary>
    public string PhotoData { get; set; }

    public string PhotoPath { get; set; }

    public double? Wage { get; set; }

    public string Comments { get; set; }

    public EntryMethods EntryMethod { get; set; }

    public Guid? DefaultLocationGuid { get; set; }

    public Guid? DefaultCostCodeGuid { get; set; }
}
