// Stands in for the Java class DNDataService: answers its static calls from the device data, the signed-in employee and the server.
using System.Reflection;
using Android.Runtime;
using AndroidX.Fragment.App;
using Com.Mitato.Mobile.Dotnet;
using Fabric.Services;

namespace Fabric.Stubs.NativeHost;

public class DataService
{
    readonly Data _data;
    readonly Host _host;

    public DataService(Data data, Host host) { _data = data; _host = host; }

    static string JavaClass(Type type) => type.GetCustomAttribute<RegisterAttribute>().Name;

    Guid Me => _host.EmployeeId;
    static Guid Id(object arg) => Guid.Parse((string)arg);
    static string Up(Guid id) => id.ToString().ToUpper();
    static string Up(Guid? id) => id == null ? null : Up(id.Value);

    public void Register()
    {
        var dn = JavaClass(typeof(DNDataService));
        void On(string method, Func<object[], object> answer) => JniFake.OnStatic(dn, method, answer);

        // Employees
        On("FetchEmployee", a => _data.Employee(Id(a[0])) is Employee e ? EmployeeDetails(e) : null);
        On("FetchAllEmployees", a => _data.Seed.Employees.Where(e => e.IsActive).Select(EmployeeInfo).ToList());
        On("FetchEmployeesInViewset", a => _data.Viewset(Me).Select(EmployeeInfo).ToList());
        On("FetchEmployeesInGroup", a => Members(1, Id(a[0])).Select(m => _data.Employee(m)).Where(e => e != null).Select(EmployeeInfo).ToList());
        On("FetchRecentEmployees", a => Recents(1).Select(_data.Employee).Where(e => e != null).Select(EmployeeInfo).ToList());
        On("FetchEmployeeGroups", a => GroupInfos(1));
        On("EmployeeViewsetIncludesEmployee", a => _data.Viewset(Id(a[0])).Any(e => e.Id == Id(a[1])));
        On("EmployeeViewsetIncludesOthers", a => _data.Viewset(Me).Any(e => e.Id != Me));
        On("FetchMostRecentEventForEmployee", a => _data.Employee(Id(a[0])) is Employee e ? KnownEvent(e, _host.StateOf(e.Id)) : null);
        On("AddEmployee", a => AddEmployee((EmployeeDetailsInfo)a[0]));
        On("GetCrewNameInViewset", a => _data.Seed.Crews.FirstOrDefault(c => c.Id == Id(a[0]) && c.LeaderId == Me)?.Name);

        // Locations
        On("FetchLocation", a => _data.Location(Id(a[0])) is Location l ? LocationDetails(l) : null);
        On("FetchAllLocations", a => _data.Seed.Locations.Where(l => l.IsActive).Select(LocationInfo).ToList());
        On("FetchLocationsInGroup", a => Members(2, Id(a[0])).Select(m => _data.Location(m)).Where(l => l != null).Select(LocationInfo).ToList());
        On("FetchRecentLocations", a => Recents(2).Select(m => _data.Location(m)).Where(l => l != null).Select(LocationInfo).ToList());
        On("FetchLocationGroups", a => GroupInfos(2));
        On("FetchLocationCount", a => _data.Seed.Locations.Count(l => l.IsActive));
        On("LocationViewsetIncludesCostCode", a => _data.CostCodesAt(Id(a[0])).Any(c => c.Id == Id(a[1])));
        On("UpdateLocationAddress", a =>
        {
            var l = _data.Location(Id(a[0]));
            if (l != null)
                (l.Address1, l.Address2, l.City, l.State, l.Zip, l.Latitude, l.Longitude) =
                    ((string)a[1], (string)a[2], (string)a[3], (string)a[4], (string)a[5], (a[6] as Java.Lang.Double)?.DoubleValue(), (a[7] as Java.Lang.Double)?.DoubleValue());
            return null;
        });

        // Cost codes
        On("FetchCostCode", a => _data.CostCode(Id(a[0])) is CostCode c ? new CostCodeDetailsInfo { Id = Up(c.Id), Name = c.Description, Number = c.Number, IsActive = c.IsActive, Notes = c.Notes, FrenchName = c.French, SpanishName = c.Spanish } : null);
        On("FetchAllCostCodes", a => _data.Seed.CostCodes.Where(c => c.IsActive).Select(CostCodeInfo).ToList());
        On("FetchCostCodesInViewset", a => _data.CostCodesAt(Id(a[0])).Select(CostCodeInfo).ToList());
        On("FetchCostCodesInGroup", a => CostCodesInGroup(Id(a[0]), null));
        On("FetchCostCodesInGroupInViewset", a => CostCodesInGroup(Id(a[0]), Id(a[1])));
        On("FetchRecentCostCodes", a => RecentCostCodes(null));
        On("FetchRecentCostCodesInViewset", a => RecentCostCodes(Id(a[0])));
        On("FetchCostCodeGroups", a => GroupInfos(3));
        On("FetchCostCodeGroupsInViewset", a => _data.Groups(3).Where(g => g.MemberIds.Intersect(_data.CostCodesAt(Id(a[0])).Select(c => c.Id)).Any()).Select(GroupInfo).ToList());

        // Equipment
        On("FetchEquipment", a => _data.Equipment(Id(a[0])) is Equipment q ? new EquipmentDetailsInfo { Id = Up(q.Id), Name = q.Name, Number = q.Number, IsActive = q.IsActive, LocationId = _data.Device.EquipmentLocations.TryGetValue(q.Id, out var l) ? Up(l) : null } : null);
        On("FetchAllEquipment", a => _data.Seed.Equipment.Where(q => q.IsActive).Select(EquipmentInfo).ToList());
        On("FetchEquipmentInGroup", a => Members(4, Id(a[0])).Select(_data.Equipment).Where(q => q != null).Select(EquipmentInfo).ToList());
        On("FetchRecentEquipment", a => Recents(4).Select(_data.Equipment).Where(q => q != null).Select(EquipmentInfo).ToList());
        On("FetchEquipmentGroups", a => GroupInfos(4));
        On("FetchEquipmentCount", a => _data.Seed.Equipment.Count(q => q.IsActive));

        // Groups, recents, data types
        On("FetchGroup", a => _data.Group(Id(a[0])) is Group g ? GroupInfo(g) : null);
        On("ThereAreNonEmptyGroupsWithKind", a => _data.Groups((int)a[0]).Any(g => g.MemberIds.Count > 0));
        On("AddRecentEntities", a =>
        {
            foreach (var id in ((System.Collections.IEnumerable)a[1]).Cast<string>().Select(Guid.Parse))
            {
                _data.Device.Recents.RemoveAll(r => r.Kind == (int)a[0] && r.Id == id);
                _data.Device.Recents.Insert(0, new Recent { Kind = (int)a[0], Id = id });
            }
            return null;
        });
        On("FetchRecentEntities", a => _data.Device.Recents.Take((int)a[0]).Select(r => new RecentEntityInfo(Up(r.Id), _data.NameOf(r.Kind, r.Id), r.Kind) { Guid = Up(r.Id), Title = _data.NameOf(r.Kind, r.Id), Kind = r.Kind }).ToList());
        On("FetchValueForDataTypeItem", a => _data.Device.DataTypeValues.FirstOrDefault(v => v.ItemId == Id(a[0]) && v.FieldId == Id(a[1]))?.Value);

        // Meal policy, GeoTrakker, crumbs
        On("UserHasMealPolicy.()Z", a => _data.Device.MealPolicyEmployeeIds.Contains(Me));
        On("UserHasMealPolicy.(Ljava/lang/String;)Z", a => _data.Device.MealPolicyEmployeeIds.Contains(Id(a[0])));
        On("HasAtLeastOneEmployeeInViewsetInMealBreakPolicy", a => _data.Viewset(Me).Any(e => _data.Device.MealPolicyEmployeeIds.Contains(e.Id)));
        On("FetchEmployeesClockedInWithMealBreak", a => _data.Viewset(Me).Where(e => _data.Device.MealPolicyEmployeeIds.Contains(e.Id))
            .Select(e => (Employee: e, State: _host.StateOf(e.Id))).Where(x => x.State.State != "ClockedOut").Select(x => KnownEvent(x.Employee, x.State)).ToList());
        On("IsGeoTrakkerEnabled", a => _data.Device.GeoTrakkerEnabled);
        On("IsGeoTrakkerEngineRunning", a => _data.Device.GeoTrakkerRunning);
        On("GetUnsentCrumbCount", a => _data.Device.Crumbs.Count(c => !c.Sent));
        On("GetCrumbs", a => _data.Device.Crumbs.Where(c => c.EmployeeId == Id(a[0]) && c.Date == a[1].ToString())
            .Select(c => new CrumbInfo { Kind = c.Kind, Latitude = new Java.Lang.Double(c.Latitude), Longitude = new Java.Lang.Double(c.Longitude) }).ToList());

        // Native flows
        On("PerformClockIn", a => { _host.ClockIn((Fragment)a[0], new Extras((string)a[1])); return null; });
        On("PerformClockFor", a => { _host.ClockFor((Fragment)a[0], new Extras((string)a[1])); return null; });
        On("HandleSupportCode", a => { _host.SupportCode((string)a[0]); return null; });
        On("SendJobClockCollectionToSiteHub", a => { _host.Print($"SiteHub: {(int)a[3]} records collected at {_data.Location(Id(a[0]))?.Name} by {_data.Employee(Id(a[2]))?.Name}"); return null; });
        On("compareNetworkTime", a => _host.ServerTime() is DateTimeOffset t && Math.Abs((DateTimeOffset.Now - t).TotalSeconds) <= (int)a[0]);

        // Expenses and field notes
        On("fetchExpenseTypes", a => _data.Device.ExpenseTypes.Select(t => new ExpenseTypeInfo { Id = Up(t.Id), Name = t.Name }).ToList());
        On("fetchExpenses", a => _data.Device.Expenses.Where(x => x.EmployeeId == Me || _data.Viewset(Me).Any(e => e.Id == x.EmployeeId)).Select(ExpenseInfo).ToList());
        On("fetchExpense", a => _data.Device.Expenses.FirstOrDefault(x => x.Guid == Id(a[0])) is Expense x ? ExpenseInfo(x) : null);
        On("addNewExpense", a =>
        {
            var x = FromInfo((ExpenseInfo)a[0], new Expense { Guid = Guid.NewGuid() });
            _data.Device.Expenses.Add(x);
            return true;
        });
        On("updateUnsentExpense", a =>
        {
            var info = (ExpenseInfo)a[0];
            var x = _data.Device.Expenses.FirstOrDefault(e => e.Guid == Id(info.Guid));
            if (x == null || x.Sent) return false;
            FromInfo(info, x);
            return true;
        });
        On("deleteUnsentExpense", a => _data.Device.Expenses.RemoveAll(x => x.Guid == Id(a[0]) && !x.Sent) > 0);
        On("addNewFieldNote", a =>
        {
            var info = (FieldNoteInfo)a[0];
            _data.Device.FieldNotes.Add(new FieldNote
            {
                Id = Id(info.Id), CreatedDateTime = DateTime.Now.ToString("s"), EntityId = info.EntityId == null ? null : Id(info.EntityId), EntityName = info.EntityName,
                Kind = info.Kind?.IntValue(), Note = info.Note, PhotoPaths = info.PhotoPaths?.ToList() ?? new(), RecordingPaths = info.RecordingPaths?.ToList() ?? new(),
            });
            return true;
        });
        On("fetchFieldNotes", a => _data.Device.FieldNotes.Select(n => new FieldNoteInfo
        {
            Id = Up(n.Id), CreatedDateTime = n.CreatedDateTime, EntityId = Up(n.EntityId), EntityName = n.EntityName, Kind = n.Kind == null ? null : new Java.Lang.Integer(n.Kind.Value),
            Note = n.Note, Sent = n.Sent, PhotosBase64 = n.PhotoPaths.Where(File.Exists).Select(p => Convert.ToBase64String(File.ReadAllBytes(p))).ToList(),
            RecordingsBase64 = n.RecordingPaths.Where(File.Exists).Select(p => Convert.ToBase64String(File.ReadAllBytes(p))).ToList(),
        }).ToList());

        // Keytabs
        On("fetchGuidsWithActiveAssignments", a => _data.Device.Keytabs.Select(k => Up(k.EmployeeId)).Distinct().ToList());
        On("fetchKeytabsForEmployee", a => _data.Device.Keytabs.Where(k => k.EmployeeId == Id(a[0])).Select(k => new KeytabInfo { Serial = k.Serial, Issued = k.Issued, CostCodeGuid = Up(k.CostCodeId) }).ToList());

        JniFake.OnStatic(JavaClass(typeof(DNNavigationService)), "ModalIntentForDeviceSize", a => new global::Android.Content.Intent((global::Android.Content.Context)a[0], typeof(HostActivity)));
    }

    IEnumerable<Guid> Members(int kind, Guid groupId) => _data.Groups(kind).FirstOrDefault(g => g.Id == groupId)?.MemberIds ?? new List<Guid>();
    IEnumerable<Guid> Recents(int kind) => _data.Device.Recents.Where(r => r.Kind == kind).Select(r => r.Id);
    List<GroupInfo> GroupInfos(int kind) => _data.Groups(kind).Select(GroupInfo).ToList();

    List<CostCodeInfo> CostCodesInGroup(Guid groupId, Guid? locationId) => Members(3, groupId).Select(id => _data.CostCode(id))
        .Where(c => c != null && c.IsActive && (locationId == null || _data.CostCodesAt(locationId.Value).Contains(c))).Select(CostCodeInfo).ToList();

    List<CostCodeInfo> RecentCostCodes(Guid? locationId) => Recents(3).Select(id => _data.CostCode(id))
        .Where(c => c != null && (locationId == null || _data.CostCodesAt(locationId.Value).Contains(c))).Select(CostCodeInfo).ToList();

    static GroupInfo GroupInfo(Group g) => new() { GroupId = Up(g.Id), Name = g.Name, Quantity = g.MemberIds.Count };
    static EmployeeInfo EmployeeInfo(Employee e) => new() { EmployeeId = Up(e.Id), FirstName = e.FirstName, MiddleName = e.MiddleName, LastName = e.LastName, Suffix = e.Suffix, IdNumber = e.Number, EntryMethod = "0" };
    static LocationInfo LocationInfo(Location l) => new() { Id = Up(l.Id), Name = l.Name, Number = l.Number };
    static CostCodeInfo CostCodeInfo(CostCode c) => new() { Id = Up(c.Id), Name = c.Description, Number = c.Number, Type = "0" };
    static EquipmentInfo EquipmentInfo(Equipment q) => new() { Id = Up(q.Id), Name = q.Name, Number = q.Number };

    EmployeeDetailsInfo EmployeeDetails(Employee e)
    {
        var d = _data.Defaults(e.Id);
        return new EmployeeDetailsInfo
        {
            Id = Up(e.Id), FirstName = e.FirstName, MiddleName = e.MiddleName, LastName = e.LastName, Suffix = e.Suffix, IsActive = e.IsActive,
            Notes = e.Notes, LanguageId = e.LanguageId, Pin = e.Pin, Number = e.Number, EntryMethod = "0", Email = d?.Email, MobilePhone = d?.MobilePhone,
            HireDate = d?.HireDate, DefaultLocationGuid = Up(d?.LocationId), DefaultCostCodeGuid = Up(d?.CostCodeId),
        };
    }

    static LocationDetailsInfo LocationDetails(Location l) => new()
    {
        Id = Up(l.Id), Name = l.Name, Number = l.Number, Address1 = l.Address1, Address2 = l.Address2, City = l.City, State = l.State, Zip = l.Zip, IsActive = l.IsActive,
        Latitude = l.Latitude == null ? null : new Java.Lang.Double(l.Latitude.Value), Longitude = l.Longitude == null ? null : new Java.Lang.Double(l.Longitude.Value),
    };

    /// <summary>The employee's last punch as the server has it, or null when there is none.</summary>
    KnownEventInfo KnownEvent(Employee e, ClockInfo state)
    {
        if (!state.Known) return null;
        return new KnownEventInfo(EmployeeInfo(e), null, null, null, false, false)
        {
            Employee = EmployeeInfo(e), LocationGuid = Up(state.LocationId), LocationName = state.LocationName, CostCodeName = state.CostCodeName,
            EventDateTime = state.Since.ToString("s"), IsOnMealBreak = state.State == "OnMealBreak",
            EmployeeHasMealBreakPolicy = _data.Device.MealPolicyEmployeeIds.Contains(e.Id),
        };
    }

    bool AddEmployee(EmployeeDetailsInfo info)
    {
        var id = Id(info.Id);
        if (_data.Employee(id) != null) return false;
        var e = new Employee
        {
            Id = id, FirstName = info.FirstName, MiddleName = info.MiddleName, LastName = info.LastName, Suffix = info.Suffix, Number = info.Number,
            Pin = info.Pin, LanguageId = info.LanguageId, Notes = info.Notes, IsActive = info.IsActive,
        };
        _host.AddEmployee(e);
        _data.Seed.Employees.Add(e);
        return true;
    }

    ExpenseInfo ExpenseInfo(Expense x) => new()
    {
        Guid = Up(x.Guid), Amount = x.Amount, Comments = x.Comments, Date = x.Date, EmployeeId = Up(x.EmployeeId), EmployeeName = _data.Employee(x.EmployeeId)?.Name,
        LocationId = Up(x.LocationId), LocationName = _data.Location(x.LocationId)?.Name, TypeId = Up(x.TypeId),
        TypeName = _data.Device.ExpenseTypes.FirstOrDefault(t => t.Id == x.TypeId)?.Name, Sent = x.Sent,
    };

    static Expense FromInfo(ExpenseInfo info, Expense x)
    {
        (x.Amount, x.Comments, x.Date, x.EmployeeId, x.TypeId) = (info.Amount, info.Comments, info.Date, Id(info.EmployeeId), Id(info.TypeId));
        x.LocationId = string.IsNullOrEmpty(info.LocationId) ? null : Id(info.LocationId);
        return x;
    }
}
