// Stands in for the Java app's local database: the company's entities (the server's seed, so ids agree) and what only the device keeps.
using System.Text.Json;

namespace Fabric.Stubs.NativeHost;

public class Company { public Guid Id { get; set; } public string Name { get; set; } public string Code { get; set; } public DayOfWeek StartDayOfWeek { get; set; } public int MealBreakMinutes { get; set; } public double MealBreakAfterHours { get; set; } }
public class Employee { public Guid Id { get; set; } public string Number { get; set; } public string FirstName { get; set; } public string MiddleName { get; set; } public string LastName { get; set; } public string Suffix { get; set; } public string Pin { get; set; } public long Permissions { get; set; } public int LanguageId { get; set; } public bool IsActive { get; set; } public string Notes { get; set; } public string Name => $"{FirstName} {LastName}"; }
public class Crew { public Guid Id { get; set; } public string Name { get; set; } public Guid LeaderId { get; set; } public List<Guid> EmployeeIds { get; set; } = new(); }
public class Location { public Guid Id { get; set; } public string Name { get; set; } public string Number { get; set; } public string Address1 { get; set; } public string Address2 { get; set; } public string City { get; set; } public string State { get; set; } public string Zip { get; set; } public double? Latitude { get; set; } public double? Longitude { get; set; } public bool IsActive { get; set; } public List<Guid> CostCodeIds { get; set; } = new(); }
public class CostCode { public Guid Id { get; set; } public string Number { get; set; } public string Description { get; set; } public string Spanish { get; set; } public string French { get; set; } public string Notes { get; set; } public bool IsActive { get; set; } }
public class Equipment { public Guid Id { get; set; } public string Number { get; set; } public string Name { get; set; } public bool IsActive { get; set; } }

/// <summary>The server's seed file: only the entities the device keeps a copy of.</summary>
public class Seed
{
    public Company Company { get; set; }
    public List<Employee> Employees { get; set; } = new();
    public List<Crew> Crews { get; set; } = new();
    public List<Location> Locations { get; set; } = new();
    public List<CostCode> CostCodes { get; set; } = new();
    public List<Equipment> Equipment { get; set; } = new();
}

public class EmployeeDefaults { public Guid EmployeeId { get; set; } public Guid? LocationId { get; set; } public Guid? CostCodeId { get; set; } public string Email { get; set; } public string MobilePhone { get; set; } public string HireDate { get; set; } }
/// <summary>Kind is the app's entity kind: 1 employees, 2 locations, 3 cost codes, 4 equipment.</summary>
public class Group { public Guid Id { get; set; } public int Kind { get; set; } public string Name { get; set; } public List<Guid> MemberIds { get; set; } = new(); }
public class ExpenseType { public Guid Id { get; set; } public string Name { get; set; } }
public class Expense { public Guid Guid { get; set; } public string Amount { get; set; } public string Comments { get; set; } public string Date { get; set; } public Guid EmployeeId { get; set; } public Guid? LocationId { get; set; } public Guid TypeId { get; set; } public bool Sent { get; set; } }
public class FieldNote { public Guid Id { get; set; } public string CreatedDateTime { get; set; } public Guid? EntityId { get; set; } public string EntityName { get; set; } public int? Kind { get; set; } public string Note { get; set; } public List<string> PhotoPaths { get; set; } = new(); public List<string> RecordingPaths { get; set; } = new(); public bool Sent { get; set; } }
public class Keytab { public string Serial { get; set; } public string Issued { get; set; } public Guid EmployeeId { get; set; } public Guid CostCodeId { get; set; } }
public class JobClock { public string Serial { get; set; } public string Issued { get; set; } public Guid LocationId { get; set; } }
public class Crumb { public Guid EmployeeId { get; set; } public string Date { get; set; } public int Kind { get; set; } public double Latitude { get; set; } public double Longitude { get; set; } public bool Sent { get; set; } }
public class DataTypeValue { public Guid ItemId { get; set; } public Guid FieldId { get; set; } public string Value { get; set; } }
public class Recent { public int Kind { get; set; } public Guid Id { get; set; } }

/// <summary>What only the device keeps (the host's data file).</summary>
public class DeviceData
{
    public bool GeoTrakkerEnabled { get; set; }
    public bool GeoTrakkerRunning { get; set; }
    public List<Guid> MealPolicyEmployeeIds { get; set; } = new();
    public List<EmployeeDefaults> EmployeeDefaults { get; set; } = new();
    public List<Group> Groups { get; set; } = new();
    public Dictionary<Guid, Guid> EquipmentLocations { get; set; } = new();
    public List<ExpenseType> ExpenseTypes { get; set; } = new();
    public List<Expense> Expenses { get; set; } = new();
    public List<FieldNote> FieldNotes { get; set; } = new();
    public List<Keytab> Keytabs { get; set; } = new();
    public List<JobClock> JobClocks { get; set; } = new();
    public List<Crumb> Crumbs { get; set; } = new();
    public List<DataTypeValue> DataTypeValues { get; set; } = new();
    public List<Recent> Recents { get; set; } = new();
}

public class Data
{
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web) { Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } };

    public Seed Seed { get; }
    public DeviceData Device { get; }

    public Data(string seedFile, string deviceFile)
    {
        Seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedFile), Json);
        Device = JsonSerializer.Deserialize<DeviceData>(File.ReadAllText(deviceFile), Json);
    }

    public Employee Employee(Guid id) => Seed.Employees.FirstOrDefault(e => e.Id == id);
    public Location Location(Guid? id) => Seed.Locations.FirstOrDefault(l => l.Id == id);
    public CostCode CostCode(Guid? id) => Seed.CostCodes.FirstOrDefault(c => c.Id == id);
    public Equipment Equipment(Guid id) => Seed.Equipment.FirstOrDefault(e => e.Id == id);
    public EmployeeDefaults Defaults(Guid employeeId) => Device.EmployeeDefaults.FirstOrDefault(d => d.EmployeeId == employeeId);

    /// <summary>The employees someone sees: themselves and the crews they lead.</summary>
    public List<Employee> Viewset(Guid employeeId) => Seed.Employees
        .Where(e => e.IsActive && (e.Id == employeeId || Seed.Crews.Any(c => c.LeaderId == employeeId && c.EmployeeIds.Contains(e.Id))))
        .ToList();

    /// <summary>Groups of a kind; employee groups are the crews.</summary>
    public List<Group> Groups(int kind) => kind == 1
        ? Seed.Crews.Select(c => new Group { Id = c.Id, Kind = 1, Name = c.Name, MemberIds = c.EmployeeIds }).ToList()
        : Device.Groups.Where(g => g.Kind == kind).ToList();

    public Group Group(Guid id) => Enumerable.Range(1, 4).SelectMany(Groups).FirstOrDefault(g => g.Id == id);

    /// <summary>The cost codes a location offers: its own list, or every active one when it has none.</summary>
    public List<CostCode> CostCodesAt(Guid locationId)
    {
        var location = Location(locationId);
        if (location == null) return new();
        return location.CostCodeIds.Count == 0
            ? Seed.CostCodes.Where(c => c.IsActive).ToList()
            : Seed.CostCodes.Where(c => c.IsActive && location.CostCodeIds.Contains(c.Id)).ToList();
    }

    public string NameOf(int kind, Guid id) => kind switch
    {
        1 => Employee(id)?.Name,
        2 => Location(id)?.Name,
        3 => CostCode(id)?.Description,
        4 => Equipment(id)?.Name,
        _ => null,
    };
}
