/*
 * Adapts a native data layer to INativeDataService by turning each Guid argument into an
 * upper-case string, calling the matching static member on DNDataService, and mapping the native
 * info objects it returns into the app's shared model types. Single-record fetches return null
 * when the native side returns null, while list fetches go through small private mappers that
 * parse every id with Guid.Parse. Several methods wrap the blocking native call in Task.Run so it
 * runs on a thread-pool thread instead of the caller's. The JobClock queries at the end read the
 * locally stored JobClocks from a provider resolved through Ioc.Container, not from DNDataService.
 * The class keeps no fields, so calls share no state and can be made in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fabric.Model.DataObjects;
using Fabric.Base;
using Fabric.Services;
using Com.Mitato.Mobile.Dotnet;
using Java.Time;
using CrumbInfo = Fabric.Model.DataObjects.CrumbInfo;

namespace Mobile.AndroidOS.Services
{
    /// <summary>
    /// Has no instance fields; every piece of data it returns is read on demand from DNDataService
    /// or from the JobClock provider, so two calls may see different results if the underlying
    /// store changes between them.
    /// </summary>
    public class NativeDataService : INativeDataService
    {

        #region Employees

        /// <summary>
        /// Fetches the full details of the employee with the specified guid.
        /// </summary>
        /// <param name="employeeId">The unique Guid of the employee</param>
        public async Task<EmployeeDetail> FetchEmployeeAsync(Guid employeeId)
        {
            // Task.Run moves the synchronous FetchEmployee call onto a thread-pool thread;
            // awaiting it yields the same EmployeeDetail, or null when no employee matches.
            return await Task.Run(() => FetchEmployee(employeeId));
        }

        /// <summary>
        /// Fetches the full details of the employee with the specified guid.
        /// </summary>
        /// <param name="employeeId">The unique Guid of the employee</param>
        public EmployeeDetail FetchEmployee(Guid employeeId)
        {
            // Guid.ToString() gives lower-case hex with hyphens, and ToUpper turns it into upper
            // case; every Guid argument sent to DNDataService in this class is upper-cased the
            // same way.
            var employee = DNDataService.FetchEmployee(employeeId.ToString().ToUpper());
            // A null from the native side means no employee was found, and the caller gets null
            // instead of a half-filled model.
            if (employee == null)
                return null;

            // Guid.Parse throws FormatException if the native Id, or a non-null default location
            // or cost code id, is not a valid guid. A null EntryMethod falls back to "0", and
            // Enum.Parse accepts that numeric text as well as member names. Wage stays null when
            // the native wage is null.
            EmployeeDetail model  = new EmployeeDetail
            {
                Id = Guid.Parse(employee.Id),
                FirstName = employee.FirstName,
                MiddleName = employee.MiddleName,
                LastName = employee.LastName,
                Suffix = employee.Suffix,
                HomePhone = employee.HomePhone,
                MobilePhone = employee.MobilePhone,
                Email = employee.Email,
                Address1 = employee.Address1,
                Address2 = employee.Address2,
                City = employee.City,
                State = employee.State,
                Zip = employee.Zip,
                Dob = employee.BirthDate,
                HireDate = employee.HireDate,
                BirthDate = employee.BirthDate,
                IsActive = employee.IsActive,
                Notes = employee.Notes,
                LanguageId = employee.LanguageId,
                Pin = employee.Pin,
                PhotoData = "data:image/png;base64," + employee.PhotoData,
                EmployeeNumber = employee.Number,
                Wage = employee.Wage == null ? null : (double)employee.Wage,
                Comments = employee.Comments,
                EntryMethod = Enum.Parse<EntryMethods>(employee.EntryMethod ?? "0"),
                DefaultLocationGuid = employee.DefaultLocationGuid == null ? null : Guid.Parse(employee.DefaultLocationGuid),
                DefaultCostCodeGuid = employee.DefaultCostCodeGuid == null ? null : Guid.Parse(employee.DefaultCostCodeGuid),
            };
            return model;
        }
        /// <summary>
        /// Fetches all employees found in the board employee table.
        /// </summary>
        public IList<Employee> FetchAllEmployees()
        {
            var employees = DNDataService.FetchAllEmployees();
            // The native list is handed to the shared employee mapper, which keeps the native
            // order and builds a new list.
            return EmployeesFromEmployeeInfos(employees);
        }
        /// <summary>
        /// Fetches all employees in the current employee's viewset.
        /// </summary>
        public IList<Employee> FetchEmployeesInViewset()
        {
            var employees = DNDataService.FetchEmployeesInViewset();
            return EmployeesFromEmployeeInfos(employees);
        }
        /// <summary>
        /// Fetches all employees in an employee group.
        /// </summary>
        public IList<Employee> FetchEmployeesInGroup(Guid groupId)
        {
            // Only employees the native side reports for this group are returned; the group id is
            // upper-cased like every other Guid argument.
            var employees = DNDataService.FetchEmployeesInGroup(groupId.ToString().ToUpper());
            return EmployeesFromEmployeeInfos(employees);
        }
        /// <summary>
        /// Fetches all employees in the recentees table.
        /// </summary>
        public IList<Employee> FetchRecentEmployees()
        {
            var employees = DNDataService.FetchRecentEmployees();
            return EmployeesFromEmployeeInfos(employees);
        }

        /// <summary>
        /// Projects each EmployeeInfo into the lighter Employee model: IdNumber becomes
        /// EmployeeNumber and a null EntryMethod is read as "0". The result is a new List, so
        /// callers can change it without touching native data. Used by the all-employees, viewset,
        /// group and recent lookups.
        /// </summary>
        private List<Employee> EmployeesFromEmployeeInfos(IList<EmployeeInfo> employees)
        {
            var list = new List<Employee>();
            // AddRange enumerates the Select once, so each info object is converted exactly one
            // time.
            list.AddRange(employees.Select(e =>
                new Employee
                {
                    EmployeeId = Guid.Parse(e.EmployeeId),
                    EmployeeFirstName = e.FirstName,
                    EmployeeMiddleName = e.MiddleName,
                    EmployeeLastName = e.LastName,
                    EmployeeSuffix = e.Suffix,
                    EmployeeNumber = e.IdNumber,
                    EntryMethod = Enum.Parse<EntryMethods>(e.EntryMethod ?? "0")
                }));
            return list;
        }
        /// <summary>
        /// Fetches groups for employees on this board.
        /// </summary>
        public IList<Group> FetchEmployeeGroups()
        {
            var groups = DNDataService.FetchEmployeeGroups();
            // Employee groups share GroupFromGroupInfos with the location, cost code and equipment
            // group lookups.
            return GroupFromGroupInfos(groups);
        }
        /// <summary>
        /// Is used to test if the employee belongs in the viewset of another employee.
        /// </summary>
        public bool EmployeeViewsetIncludesEmployee(Guid employeeId, Guid otherEmployeeId)
        {
            // Argument order matters: the first employee's viewset is checked for the second, so
            // swapping them asks a different question.
            return DNDataService.EmployeeViewsetIncludesEmployee(employeeId.ToString().ToUpper(), otherEmployeeId.ToString().ToUpper());
        }
        /// <summary>
        /// Is used to test if the current employee's viewset includes employees other than itself.
        /// </summary>
        public bool EmployeeViewsetIncludesOthers()
        {
            return DNDataService.EmployeeViewsetIncludesOthers();
        }
        public void UpdateEmployeeShowAndSortBy()
        {
        }
        /// <summary>
        /// Returns the last known event for the employee (if one exists).
        /// </summary>
        public KnownEvent GetMostRecentEventForEmployee(Guid employeeId)
        {
            // Returns null when the native side has no event for this employee, so callers must
            // handle a missing last event.
            var recentKnownEvent = DNDataService.FetchMostRecentEventForEmployee(employeeId.ToString().ToUpper());
            if (recentKnownEvent == null)
                return null;

            // The nested Employee is built like EmployeesFromEmployeeInfos but without
            // EntryMethod. Null cost code or location ids become Guid.Empty rather than null, so
            // callers test against Guid.Empty to see that none was recorded.
            return new KnownEvent
            {
                Employee = new Employee
                {
                    EmployeeId = Guid.Parse(recentKnownEvent.Employee.EmployeeId),
                    EmployeeFirstName = recentKnownEvent.Employee.FirstName,
                    EmployeeMiddleName = recentKnownEvent.Employee.MiddleName,
                    EmployeeLastName = recentKnownEvent.Employee.LastName,
                    EmployeeSuffix = recentKnownEvent.Employee.Suffix,
                    EmployeeNumber = recentKnownEvent.Employee.IdNumber,
                },
                CostCodeName = recentKnownEvent.CostCodeName,
                CostCodeGuid = recentKnownEvent.CostCodeGuid == null ? Guid.Empty : Guid.Parse(recentKnownEvent.CostCodeGuid),
                LocationName = recentKnownEvent.LocationName,
                LocationGuid = recentKnownEvent.LocationGuid == null ? Guid.Empty : Guid.Parse(recentKnownEvent.LocationGuid),
                EventDateTime = recentKnownEvent.EventDateTime,
                IsOnMealBreak = recentKnownEvent.IsOnMealBreak,
                EmployeeHasMealBreakPolicy = recentKnownEvent.EmployeeHasMealBreakPolicy,
            };
        }
        /// <summary>
        /// Adds a new employee.
        /// Returns true if the employee is successfully added.
        /// </summary>
        public bool AddEmployee(EmployeeDetail employee)
        {
            // Every empty string is turned into null before it is handed over, so a blank field
            // reaches the native side as null: FirstName "" becomes null, "Ann" stays "Ann", and
            // null stays null. IsActive and LanguageId pass through unchanged, and the native
            // boolean result is returned as is.
            return DNDataService.AddEmployee(new EmployeeDetailsInfo
            {
                Id = employee.Id.ToString().ToUpper(),
                FirstName = employee.FirstName == string.Empty ? null : employee.FirstName,
                MiddleName = employee.MiddleName == string.Empty ? null : employee.MiddleName,
                LastName = employee.LastName == string.Empty ? null : employee.LastName,
                Suffix = employee.Suffix == string.Empty ? null : employee.Suffix,
                HomePhone = employee.HomePhone == string.Empty ? null : employee.HomePhone,
                MobilePhone = employee.MobilePhone == string.Empty ? null : employee.MobilePhone,
                Email = employee.Email == string.Empty ? null : employee.Email,
                Address1 = employee.Address1 == string.Empty ? null : employee.Address1,
                Address2 = employee.Address2 == string.Empty ? null : employee.Address2,
                City = employee.City == string.Empty ? null : employee.City,
                State = employee.State == string.Empty ? null : employee.State,
                Zip = employee.Zip == string.Empty ? null : employee.Zip,
                BirthDate = employee.BirthDate == string.Empty ? null : employee.BirthDate,
                HireDate = employee.HireDate == string.Empty ? null : employee.HireDate,
                IsActive = employee.IsActive,
                Notes = employee.Notes == string.Empty ? null : employee.Notes,
                LanguageId = employee.LanguageId,
                Pin = employee.Pin == string.Empty ? null : employee.Pin,
                PhotoPath = employee.PhotoPath == string.Empty ? null : employee.PhotoPath,
                Number = employee.EmployeeNumber == string.Empty ? null : employee.EmployeeNumber,
                Comments = employee.Comments == string.Empty ? null : employee.Comments,
            });
        }
        #endregion
        #region Locations
        /// <summary>
        /// Fetches the full details of the location with the specified guid.
        /// </summary>
        /// <param name="locationId">The unique Guid of the location</param>
        public LocationDetail FetchLocation(Guid locationId)
        {
            // The location id goes over in the same upper-case string form as the other Guid
            // arguments.
            var location = DNDataService.FetchLocation(locationId.ToString().ToUpper());
            if (location == null)
                return null;

            // The conversion is shared with the bridge through ToLocationDetail so both paths
            // build the same model.
            return ToLocationDetail(location);
        }

        /// <summary>
        /// The location model of a native location; the bridge takes created locations through it too.
        /// </summary>
        internal static LocationDetail ToLocationDetail(LocationDetailsInfo location)
        {
            // Latitude and Longitude arrive as boxed Java values; casting to Java.Lang.Number and
            // calling DoubleValue unwraps them, and null stays null instead of becoming 0.0. Notes
            // maps to Comments, ContactName to Contact and IsActive to Status.
            LocationDetail model = new LocationDetail
            {
                Id = Guid.Parse(location.Id),
                Name = location.Name,
                Number = location.Number,
                Comments = location.Notes,
                Contact = location.ContactName,
                MobilePhone = location.MobilePhone,
                Email = location.Email,
                Address1 = location.Address1,
                Address2 = location.Address2,
                City = location.City,
                State = location.State,
                Zip = location.Zip,
                Latitude = location.Latitude == null ? null : ((Java.Lang.Number)location.Latitude).DoubleValue(),
                Longitude = location.Longitude == null ? null : ((Java.Lang.Number)location.Longitude).DoubleValue(),
                Status = location.IsActive
            };
            return model;
        }
        /// <summary>
        /// Fetches all locations found in the board location table.
        /// </summary>
        public IList<Location> FetchAllLocations()
        {
            var locations = DNDataService.FetchAllLocations();
            // The native list goes through LocationsFromLocationInfos, which builds a fresh list
            // in native order.
            return LocationsFromLocationInfos(locations);
        }
        /// <summary>
        /// Fetches all locations in a location group.
        /// </summary>
        public IList<Location> FetchLocationsInGroup(Guid groupId)
        {
            var locations = DNDataService.FetchLocationsInGroup(groupId.ToString().ToUpper());
            // Only the locations the native side puts in this group are returned.
            return LocationsFromLocationInfos(locations);
        }
        /// <summary>
        /// Fetches all locations in the recentees table.
        /// </summary>
        public IList<Location> FetchRecentLocations()
        {
            var locations = DNDataService.FetchRecentLocations();
            return LocationsFromLocationInfos(locations);
        }
        /// <summary>
        /// Fetches groups for locations on this board.
        /// </summary>
        public IList<Group> FetchLocationGroups()
        {
            var groups = DNDataService.FetchLocationGroups();
            return GroupFromGroupInfos(groups);
        }
        /// <summary>
        /// Keeps only Id, Name and Number from each LocationInfo; an id that is not a valid guid
        /// makes Guid.Parse throw and fails the whole fetch.
        /// </summary>
        private List<Location> LocationsFromLocationInfos(IList<LocationInfo> locations)
        {
            return locations.Select(info => new Location
            {
                Id = Guid.Parse(info.Id),
                Name = info.Name,
                Number = info.Number
            }).ToList();
        }
        /// <summary>
        /// Fetches a count of all the locations in the board location table
        /// </summary>
        public int? FetchLocationCount()
        {
            // The nullable count is returned unchanged, so a null from the native side reaches the
            // caller as null, not zero.
            return DNDataService.FetchLocationCount();
        }
        /// <summary>
        /// Tests whether or not a cost code belongs in a location's viewset.
        /// </summary>
        public bool LocationViewsetIncludesCostCode(Guid locationId, Guid costCodeId)
        {
            // The location comes first and the cost code second, matching the native parameter
            // order.
            return DNDataService.LocationViewsetIncludesCostCode(locationId.ToString().ToUpper(), costCodeId.ToString().ToUpper());
        }
        /// <summary>
        /// Updates the address information associated with a jobsite.
        /// </summary>
        public void UpdateLocationAddress(Guid locationId, string street1, string street2, string city, string state, string zip, double? latitude, double? longitude)
        {
            // The nullable doubles are boxed into Java.Lang.Double for the native signature; a
            // missing coordinate is passed as null, not 0.0. For example, a latitude of 40.5
            // becomes a Java Double of 40.5.
            Java.Lang.Double lat = latitude == null ? null : new Java.Lang.Double(latitude.Value);
            Java.Lang.Double lon = longitude == null ? null : new Java.Lang.Double(longitude.Value);
            // The address strings are passed exactly as given; unlike AddEmployee, empty strings
            // are not turned into null here.
            DNDataService.UpdateLocationAddress(locationId.ToString().ToUpper(), street1, street2, city, state, zip, lat, lon);
        }
        public void UpdateLocationShowAndSortBy()
        {
        }
        #endregion
        #region Cost Codes
        /// <summary>
        /// Fetches the full details of the costCode with the specified guid.
        /// </summary>
        /// <param name="costCodeId">The unique Guid of the costCode</param>
        public CostCodeDetail FetchCostCode(Guid costCodeId)
        {
            // The cost code id is upper-cased before the lookup, and a null result means no match.
            var costCode = DNDataService.FetchCostCode(costCodeId.ToString().ToUpper());
            if (costCode == null)
                return null;

            return ToCostCodeDetail(costCode);
        }

        /// <summary>
        /// The cost code model of a native cost code; the bridge takes created cost codes through it too.
        /// </summary>
        internal static CostCodeDetail ToCostCodeDetail(CostCodeDetailsInfo costCode)
        {
            // The native Name becomes Description, and the Spanish and French names are copied
            // alongside it.
            CostCodeDetail model = new CostCodeDetail
            {
                Id = Guid.Parse(costCode.Id),
                IsActive = costCode.IsActive,
                Description = costCode.Name,
                Number = costCode.Number,
                SpanishName = costCode.SpanishName,
                FrenchName = costCode.FrenchName,
                Notes = costCode.Notes
            };
            return model;
        }
        /// <summary>
        /// Fetches all costCodes found in the board costCode table.
        /// </summary>
        public IList<CostCode> FetchAllCostCodes()
        {
            var costCodes = DNDataService.FetchAllCostCodes();
            return CostCodesFromCostCodeInfos(costCodes);
        }
        /// <summary>
        /// Fetches all costCodes in the viewset of the given location.
        /// </summary>
        public IList<CostCode> FetchCostCodesInViewset(Guid locationId)
        {
            // Returns only the cost codes the native side places in the viewset of the given
            // location.
            var costCodes = DNDataService.FetchCostCodesInViewset(locationId.ToString().ToUpper());
            return CostCodesFromCostCodeInfos(costCodes);
        }
        /// <summary>
        /// Fetches all costCodes in a costCode group that are in the viewset of a location if a location id is provided.
        /// </summary>
        public IList<CostCode> FetchCostCodesInGroup(Guid groupId, Guid? locationId = null)
        {
            // A null locationId selects the whole group; any value restricts the group to that
            // location's viewset. For example, FetchCostCodesInGroup(g) calls
            // FetchCostCodesInGroup, while FetchCostCodesInGroup(g, loc) calls
            // FetchCostCodesInGroupInViewset. ToString on the nullable Guid gives the inner
            // value's text.
            if (locationId == null)
                return CostCodesFromCostCodeInfos(DNDataService.FetchCostCodesInGroup(groupId.ToString().ToUpper()));
            else
                return CostCodesFromCostCodeInfos(DNDataService.FetchCostCodesInGroupInViewset(groupId.ToString().ToUpper(), locationId.ToString().ToUpper()));
        }
        /// <summary>
        /// Fetches recent costCodes that are in the viewset of a location if a location id is provided.
        /// </summary>
        public IList<CostCode> FetchRecentCostCodes(Guid? locationId = null)
        {
            // As with groups, a null locationId returns all recent cost codes, and a value limits
            // them to that location's viewset.
            if(locationId == null)
                return CostCodesFromCostCodeInfos(DNDataService.FetchRecentCostCodes());
            else
                return CostCodesFromCostCodeInfos(DNDataService.FetchRecentCostCodesInViewset(locationId.ToString().ToUpper()));
        }
        /// <summary>
        /// Fetches all costCode groups in the board_costCodeGroup table that are in the viewset of a location if a location id is provided.
        /// </summary>
        public IList<Group> FetchCostCodeGroups(Guid? locationId = null)
        {
            // A null locationId lists every cost code group; with a location, only groups in its
            // viewset are returned.
            if(locationId == null)
                return GroupFromGroupInfos(DNDataService.FetchCostCodeGroups());
            else
                return GroupFromGroupInfos(DNDataService.FetchCostCodeGroupsInViewset(locationId.ToString().ToUpper()));
        }
        /// <summary>
        /// Unlike the location and equipment mappers, this one also carries Type from each
        /// CostCodeInfo.
        /// </summary>
        private List<CostCode> CostCodesFromCostCodeInfos(IList<CostCodeInfo> costCodes)
        {
            return costCodes.Select(info => new CostCode
            {
                Id = Guid.Parse(info.Id),
                Name = info.Name,
                Number = info.Number,
                Type = info.Type
            }).ToList();
        }
        public void UpdateCostCodeShowAndSortBy()
        {
        }
        #endregion
        #region Equipment
        /// <summary>
        /// Fetches the full details of the equipment with the specified guid.
        /// </summary>
        /// <param name="equipmentId">The unique Guid of the equipment</param>
        public EquipmentDetail FetchEquipment(Guid equipmentId)
        {
            // The equipment id is upper-cased for the lookup; a null result is passed on as null.
            var equipment = DNDataService.FetchEquipment(equipmentId.ToString().ToUpper());
            if (equipment == null)
                return null;

            // The native Name fills both Description and Name, and LocationGuid stays null when
            // the equipment has no location id.
            EquipmentDetail model = new EquipmentDetail
            {
                Id = Guid.Parse(equipment.Id),
                IsActive = equipment.IsActive,
                Description = equipment.Name,
                Number = equipment.Number,
                Name = equipment.Name,
                LocationGuid = equipment.LocationId == null ? null : Guid.Parse(equipment.LocationId)
            };
            return model;
        }
        /// <summary>
        /// Fetches all equipment found in the board equipment table.
        /// </summary>
        public IList<Equipment> FetchAllEquipment()
        {
            var equipment = DNDataService.FetchAllEquipment();
            // The native list goes through EquipmentFromEquipmentInfos, giving a new list in
            // native order.
            return EquipmentFromEquipmentInfos(equipment);
        }
        /// <summary>
        /// Fetches all equipment in an equipment group.
        /// </summary>
        public IList<Equipment> FetchEquipmentInGroup(Guid groupId)
        {
            var equipment = DNDataService.FetchEquipmentInGroup(groupId.ToString().ToUpper());
            return EquipmentFromEquipmentInfos(equipment);
        }
        /// <summary>
        /// Fetches all equipment in the recentees table.
        /// </summary>
        public IList<Equipment> FetchRecentEquipment()
        {
            var equipment = DNDataService.FetchRecentEquipment();
            return EquipmentFromEquipmentInfos(equipment);
        }
        /// <summary>
        /// Fetches groups for equipment on this board.
        /// </summary>
        public IList<Group> FetchEquipmentGroups()
        {
            var groups = DNDataService.FetchEquipmentGroups();
            return GroupFromGroupInfos(groups);
        }

        /// <summary>
        /// Copies Id, Name and Number only; Guid.Parse throws on any malformed id, failing the
        /// whole fetch.
        /// </summary>
        private List<Equipment> EquipmentFromEquipmentInfos(IList<EquipmentInfo> equipment)
        {
            return equipment.Select(info => new Equipment
            {
                Id = Guid.Parse(info.Id),
                Name = info.Name,
                Number = info.Number
            }).ToList();
        }
        /// <summary>
        /// Fetches a count of all the equipment in the board equipment table
        /// </summary>
        public int? FetchEquipmentCount()
        {
            // The nullable count passes through unchanged, so null is not turned into zero.
            return DNDataService.FetchEquipmentCount();
        }
        public void UpdateEquipmentShowAndSortBy()
        {
        }
        #endregion
        #region Groups
        /// <summary>
        /// Fetches the full details of the group with the specified guid.
        /// </summary>
        /// <param name="groupId">The unique Guid of the group</param>
        public Group FetchGroup(Guid groupId)
        {
            // A null group from the native side is returned as null rather than an empty Group.
            var group = DNDataService.FetchGroup(groupId.ToString().ToUpper());
            if (group == null)
                return null;

            Group model = new Group
            {
                GroupGuid = Guid.Parse(group.GroupId),
                GroupName = group.Name,
                Quantity = group.Quantity
            };
            return model;
        }

        /// <summary>
        /// Shared by the employee, location, cost code and equipment group lookups; each GroupInfo
        /// becomes a Group with its parsed guid, name and quantity.
        /// </summary>
        private List<Group> GroupFromGroupInfos(IList<GroupInfo> groups)
        {
            return groups.Select(info => new Group
            {
                GroupGuid = Guid.Parse(info.GroupId),
                GroupName = info.Name,
                Quantity = info.Quantity
            }).ToList();
        }
        #endregion
        #region Board Settings
        /// <summary>
        /// Fetches the name of a crew in the current viewset.
        /// </summary>
        public string GetCrewNameInViewset(Guid crewId)
        {
            // Guid.Empty short-circuits to null without calling the native side; any other id is
            // upper-cased and looked up.
            if (crewId != Guid.Empty)
                return DNDataService.GetCrewNameInViewset(crewId.ToString().ToUpper());
            else
                return null;
        }
        /// <summary>
        /// Returns whether there are non-empty groups of the given entity kind.
        /// </summary>
        public bool ThereAreNonEmptyGroupsWithKind(int entity)
        {
            // The entity kind number is passed through without being checked or mapped here.
            return DNDataService.ThereAreNonEmptyGroupsWithKind(entity);
        }
        #endregion
        #region Data Types
        /// <summary>
        /// Fetches the value associated with a data type item.
        /// </summary>
        public string FetchValueForDataTypeItem(Guid dataTypeItemId, Guid dataTypeFieldId)
        {
            // The item id comes first and the field id second, matching the native parameter
            // order.
            return DNDataService.FetchValueForDataTypeItem(dataTypeItemId.ToString().ToUpper(), dataTypeFieldId.ToString().ToUpper());
        }
        #endregion
        public void HandleSupportCode(string code)
        {
            // The code string is handed over unchanged.
            DNDataService.HandleSupportCode(code);
        }
        #region GeoTraakers
        public bool IsGeoTrakkerEnabled()
        {
            // The native property is read on each call, so the result reflects the current state
            // with no caching here.
            return DNDataService.IsGeoTrakkerEnabled;
        }

        public bool IsGeoTrakkerEngineRunning()
        {
            return DNDataService.IsGeoTrakkerEngineRunning;
        }
        public IList<CrumbInfo> GetCrumbs(Guid employeeGuid, DateTime date)
        {
            // The DateTime is written as yyyy-MM-dd text and parsed into a Java LocalDate, so only
            // the calendar day as it appears in the value survives; its time and Kind are dropped
            // and no time-zone conversion happens.
            LocalDate localDate = LocalDate.Parse(date.ToString("yyyy-MM-dd"));
            // The fully qualified native CrumbInfo is needed because the using alias makes plain
            // CrumbInfo mean the model type.
            IList<Com.Mitato.Mobile.Dotnet.CrumbInfo> results = DNDataService.GetCrumbs(employeeGuid.ToString().ToUpper(), localDate);
            return CrumbInfoFromCrumbHolder(results);
        }

        /// <summary>
        /// A null native list comes back as null, not as an empty list, so callers of GetCrumbs
        /// must check for null.
        /// </summary>
        private IList<CrumbInfo> CrumbInfoFromCrumbHolder(IList<global::Com.Mitato.Mobile.Dotnet.CrumbInfo> crumbs)
        {
            if (crumbs == null)
                return null;

            return crumbs.Select(info => new CrumbInfo
            {
                Latitude = (double)info.Latitude,
                Longitude = (double)info.Longitude,
                Kind = info.Kind,
            }).ToList();
        }

        public int GetUnsentCrumbCount()
        {
            // Read straight from the native property on every call.
            return DNDataService.UnsentCrumbCount;
        }

        #endregion
        #region Clock In/For
        public void PerformClockIn(object fragment, string extras)
        {
            // The parameter is typed object; the cast requires an AndroidX Fragment and throws
            // InvalidCastException for any other type, while null passes through the cast as null.
            DNDataService.PerformClockIn((AndroidX.Fragment.App.Fragment)fragment, extras);
        }
        public void PerformClockFor(object fragment, string extras)
        {
            // Same cast rule as PerformClockIn: the object must be an AndroidX Fragment.
            DNDataService.PerformClockFor((AndroidX.Fragment.App.Fragment)fragment, extras);
        }
        #endregion
        #region Timecards and Meal Breaks
        public bool UserHasMealPolicy(Guid? employeeId = null)
        {
            // With an employee id, the native check runs for that employee; without one, the
            // parameterless overload is used instead.
            if (employeeId != null && employeeId != null)
                return DNDataService.UserHasMealPolicy(employeeId.ToString().ToUpper());
            return DNDataService.UserHasMealPolicy();
        }

        public bool HasAtLeastOneEmployeeInViewsetInMealBreakPolicy()
        {
            // Read from the native property on each call.
            return DNDataService.HasAtLeastOneEmployeeInViewsetInMealBreakPolicy;
        }

        public IList<KnownEvent> FetchEmployeesClockedInWithMealBreak()
        {
            // Built like GetMostRecentEventForEmployee, but the cost code and location guids are
            // left unset and only their names are copied.
            var employees = DNDataService.FetchEmployeesClockedInWithMealBreak();
            return employees.Select(e => new KnownEvent
            {
                Employee = new Employee
                {
                    EmployeeId = Guid.Parse(e.Employee.EmployeeId),
                    EmployeeFirstName = e.Employee.FirstName,
                    EmployeeMiddleName = e.Employee.MiddleName,
                    EmployeeLastName = e.Employee.LastName,
                    EmployeeSuffix = e.Employee.Suffix,
                    EmployeeNumber = e.Employee.IdNumber,
                },
                CostCodeName = e.CostCodeName,
                LocationName = e.LocationName,
                EventDateTime = e.EventDateTime,
                IsOnMealBreak = e.IsOnMealBreak,
                EmployeeHasMealBreakPolicy = e.EmployeeHasMealBreakPolicy,
            }).ToList();
        }
        #endregion
        #region Recent Entities
        public void AddRecentEntities(int entityType, List<Guid> entityGuids)
        {
            // Each Guid is upper-cased and the list becomes a string array for the native call; an
            // empty list sends an empty array.
            DNDataService.AddRecentEntities(entityType, entityGuids.Select(x => x.ToString().ToUpper()).ToArray());
        }
        /// <summary>
        /// Fetches recentEntityInfo objects for employees, costCodes, locations, and equipment.
        /// </summary>
        public IList<RecentEntity> FetchRecentEntities(int maxQuantity)
        {
            // maxQuantity is passed straight through; no limit is applied on this side.
            var results = DNDataService.FetchRecentEntities(maxQuantity);
            return RecentEntityFromRecentEntityInfo(results);
        }

        /// <summary>
        /// A null native list is returned as null, while each entry's guid is parsed with
        /// Guid.Parse.
        /// </summary>
        private IList<RecentEntity> RecentEntityFromRecentEntityInfo(IList<global::Com.Mitato.Mobile.Dotnet.RecentEntityInfo> recents)
        {
            if (recents == null)
                return null;

            return recents.Select(info => new RecentEntity
            {
                Guid = Guid.Parse(info.Guid),
                Title = info.Title,
                Kind = info.Kind,
            }).ToList();
        }
        #endregion
        #region Job Clocks

        public void SendJobClockCollectionToSiteHub(string jobsiteGuid, DateTime eventDate, string employeeGuid, int recordCount)
        {
            // Java Date counts milliseconds since the Unix epoch in UTC. ToUniversalTime treats an
            // Unspecified value as local time, and the cast to long drops fractional milliseconds;
            // a value one second after the epoch in UTC becomes 1000.
            Java.Util.Date date = new Java.Util.Date((long)(eventDate.ToUniversalTime().Subtract(
                new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc))).TotalMilliseconds);

            // jobsiteGuid and employeeGuid are already strings and are passed without
            // upper-casing.
            DNDataService.SendJobClockCollectionToSiteHub(jobsiteGuid, date, employeeGuid, recordCount);
        }


        #endregion
        #region Field Notes
        public bool AddNewFieldNote(FieldNote model)
        {
            // Ids are upper-cased, and the path lists are copied into arrays for the native side.
            // The Kind property takes a Java.Lang.Integer, so the int is first converted to a Java
            // object and then cast down to Integer.
            return DNDataService.AddNewFieldNote(new FieldNoteInfo
            {
                Id = model.Id.ToString().ToUpper(),
                Note = model.Note,
                EntityName = model.EntityName,
                EntityId = model.EntityId.ToString().ToUpper(),
                PhotoPaths = model.PhotoPaths.ToArray(),
                RecordingPaths = model.RecordingPaths.ToArray(),
                Kind = (Java.Lang.Integer)(Java.Lang.Object)model.NoteKind,
            });
        }

        public async Task<IList<FieldNote>> FetchFieldNotes()
        {
            // The native fetch and the mapping both run inside Task.Run, off the calling thread.
            return await Task.Run(() => FieldNotesFromFieldNoteInfos(DNDataService.FetchFieldNotes()));
        }
        /// <summary>
        /// A null native list becomes an empty list, so callers of FetchFieldNotes never see null.
        /// </summary>
        private static List<FieldNote> FieldNotesFromFieldNoteInfos(IList<FieldNoteInfo> fieldNotes)
        {
            if (fieldNotes == null)
                return new List<FieldNote>();
            return fieldNotes.Select(e =>
            {
                // If the text does not parse, TryParse leaves createdDateTime at DateTime.MinValue
                // instead of throwing, so one bad timestamp does not stop the whole list.
                DateTime.TryParse(e.CreatedDateTime, out DateTime createdDateTime);

                var photos = new List<String>();
                // The native photo entries are copied one by one into a new .NET list, and the
                // recordings are handled the same way below.
                foreach (var p in e.PhotosBase64)
                {
                    photos.Add(p);
                }

                var recordings = new List<String>();
                foreach (var r in e.RecordingsBase64)
                {
                    recordings.Add(r);
                }

                // Unsent is the inverse of the native Sent flag, and Kind is cast back to int for
                // NoteKind.
                return new FieldNote
                {
                    Id = Guid.Parse(e.Id),
                    Note = e.Note,
                    EntityName = e.EntityName,
                    CreatedDateTime = createdDateTime,
                    PhotosBase64 = photos,
                    RecordingsBase64 = recordings,
                    Unsent = !e.Sent,
                    NoteKind = (int)e.Kind,
                };
            }).ToList();
        }
        #endregion
        #region Time
        public async Task<bool> CompareNetworkTimeAsync(int maxOffset)
        {
            // The blocking network time comparison runs on a thread-pool thread; maxOffset is
            // passed through without changes.
            return await Task.Run(() => DNDataService.CompareNetworkTime(maxOffset));
        }
        #endregion

        #region Expenses
        public async Task<IList<ExpenseType>> FetchExpenseTypes()
        {
            return await Task.Run(() =>
            {
                // A null native result becomes an empty list; otherwise each entry's id is parsed
                // into a Guid.
                var results = DNDataService.FetchExpenseTypes();
                if (results == null)
                    return new List<ExpenseType>();
                return results.Select(e => new ExpenseType
                {
                    Guid = Guid.Parse(e.Id),
                    Name = e.Name,
                }).ToList();
            });
        }
        public async Task<bool> AddNewExpense(Expense model)
        {
            return await Task.Run(() =>
            {
                // EmployeeId and TypeId must have values, or .Value throws
                // InvalidOperationException. A null or Guid.Empty location is sent as an empty
                // string, null comments become "", and Amount is written with two decimals, so
                // 12.5 becomes "12.50".
                var dotnetExpense = new ExpenseInfo
                {
                    Date = model.CreatedDate.ToString("yyyy-MM-dd'T'HH:mm:ss.sssssss"),
                    EmployeeId = model.EmployeeId.Value.ToString().ToUpper(),
                    LocationId = model.LocationId != null && model.LocationId != Guid.Empty ? model.LocationId.Value.ToString().ToUpper() : string.Empty,
                    TypeId = model.TypeId.Value.ToString().ToUpper(),
                    Amount = model.Amount.ToString("0.00"),
                    Comments = model.Comments ?? string.Empty
                };
                // The native boolean result is returned without further checks.
                var didSuccessfullyAdd = DNDataService.AddNewExpense(dotnetExpense);

                return didSuccessfullyAdd;
            });
        }
        public async Task<IList<Expense>> FetchExpenses()
        {
            return await Task.Run(() => {
                // A null native list becomes an empty list rather than null.
                var expenses = DNDataService.FetchExpenses();
                if (expenses == null)
                    return new List<Expense>();
                // Date is turned into text and parsed back with DateTime.Parse, and Amount with
                // decimal.Parse; either throws FormatException if the native text does not parse,
                // which fails the whole list.
                return expenses.Select(e => new Expense
                {
                    CreatedDate = DateTime.Parse(e.Date.ToString()),
                    EmployeeName = e.EmployeeName,
                    LocationName = e.LocationName,
                    TypeName = e.TypeName,
                    Amount = decimal.Parse(e.Amount),
                    Comments = e.Comments,
                    IsSent = e.Sent,
                    Guid = System.Guid.Parse(e.Guid)
                }).ToList();
            });
        }
        public async Task<bool> UpdateUnsentExpense(Expense model)
        {
            return await Task.Run(() =>
            {
                // Built the same way as in AddNewExpense, plus the expense Guid, which must have a
                // value so the native side can find the existing record.
                var dotnetExpense = new ExpenseInfo
                {
                    Date = model.CreatedDate.ToString("yyyy-MM-dd'T'HH:mm:ss.sssssss"),
                    EmployeeId = model.EmployeeId.Value.ToString().ToUpper(),
                    LocationId = model.LocationId != null && model.LocationId != Guid.Empty ? model.LocationId.Value.ToString().ToUpper() : string.Empty,
                    TypeId = model.TypeId.Value.ToString().ToUpper(),
                    Amount = model.Amount.ToString("0.00"),
                    Comments = model.Comments ?? string.Empty,
                    Guid = model.Guid.Value.ToString().ToUpper(),
                };
                var didSuccessfullyAdd = DNDataService.UpdateUnsentExpense(dotnetExpense);

                return didSuccessfullyAdd;
            });

        }
        public async Task<bool> DeleteUnsentExpense(Guid expenseGuid)
        {
            return await Task.Run(() =>
            {
                // The expense id is upper-cased like the other Guid arguments, and the native
                // boolean result is returned.
                var didSuccessfullyDelete = DNDataService.DeleteUnsentExpense(expenseGuid.ToString().ToUpper());

                return didSuccessfullyDelete;
            });

        }
        public async Task<Expense> FetchExpense(Guid expenseGuid)
        {
            return await Task.Run(() =>
            {
                // Instead of null, a miss returns an Expense whose CreatedDate is
                // DateTime.MinValue, so callers detect a missing expense by checking that field.
                var expense = DNDataService.FetchExpense(expenseGuid.ToString().ToUpper());
                if (expense == null)
                    return new Expense { CreatedDate = DateTime.MinValue };
                // LocationId stays null when the native expense has none; the employee, type and
                // expense ids must parse as guids or the call throws.
                return new Expense
                {
                    CreatedDate = DateTime.Parse(expense.Date.ToString()),
                    EmployeeName = expense.EmployeeName,
                    EmployeeId = System.Guid.Parse(expense.EmployeeId),
                    LocationName = expense.LocationName,
                    LocationId = expense.LocationId == null ? null : System.Guid.Parse(expense.LocationId),
                    TypeName = expense.TypeName,
                    TypeId = System.Guid.Parse(expense.TypeId),
                    Amount = decimal.Parse(expense.Amount),
                    Comments = expense.Comments,
                    IsSent = expense.Sent,
                    Guid = System.Guid.Parse(expense.Guid)
                };
            });
        }
        #endregion

        #region RABS

        public List<Guid> GetGuidsWithActiveAssignments()
        {
            // A null native list becomes an empty list, and each string is parsed with Guid.Parse,
            // which throws on a malformed entry.
            IList<string> guids = DNDataService.FetchGuidsWithActiveAssignments();

            return guids?.Select(Guid.Parse).ToList() ?? new List<Guid>();
        }

        public List<Keytab> FetchKeytabsForEmployee(Guid employeeGuid)
        {
            // A null result becomes an empty list; Issued is parsed with DateTime.Parse and
            // CostCodeGuid with Guid.Parse, and either throws on bad text.
            IList<KeytabInfo> keytabs = DNDataService.FetchKeytabsForEmployee(employeeGuid.ToString().ToUpper());

            return keytabs?.Select(k => new Keytab
            {
                Serial = k.Serial,
                Issued = DateTime.Parse(k.Issued),
                CostCodeGuid = Guid.Parse(k.CostCodeGuid)
            }).ToList() ?? new List<Keytab>();
        }

        /// <summary>
        /// The employees who hold keytabs: the same list the native side gives for active
        /// assignments.
        /// </summary>
        public List<Guid> GetEmployeesWithActiveAssignments()
        {
            // Delegates to GetGuidsWithActiveAssignments, so both methods always return the same
            // guids.
            return GetGuidsWithActiveAssignments();
        }

        /// <summary>
        /// The locations that JobClocks are assigned to, from the JobClocks the host last synced.
        /// </summary>
        public List<Guid> GetLocationsWithActiveAssignments()
        {
            // Every stored JobClock is read and duplicate locations are removed; clocks at
            // locations A, A and B give [A, B].
            return SyncedJobClocks().Select(j => j.LocationId).Distinct().ToList();
        }

        public List<JobClockDetail> FetchJobClocksByLocation(Guid locationId)
        {
            // Reads the whole JobClock store on each call and keeps only the clocks whose
            // LocationId equals the argument.
            return SyncedJobClocks().Where(j => j.LocationId == locationId)
                .Select(j => new JobClockDetail { Serial = j.Serial, LocationId = j.LocationId, LocationName = j.LocationName, Issued = j.Issued })
                .ToList();
        }

        /// <summary>
        /// The native data service gives no equipment types, so there are none to choose from.
        /// </summary>
        public List<EquipmentType> FetchAllEquipmentTypes()
        {
            // The call is logged every time before a fresh empty list is returned.
            LogHost.Default.Info("NDSV:FetchAllEquipmentTypes: the native side has no equipment types");
            return new List<EquipmentType>();
        }

        /// <summary>
        /// The provider is resolved from Ioc.Container on every call rather than held in a field,
        /// so nothing is cached between queries.
        /// </summary>
        static IEnumerable<JobClock> SyncedJobClocks()
        {
            // Every serial starts with the empty prefix, so this reads all stored JobClocks.
            return Ioc.Container.GetService<Fabric.Services.Data.JobClock.IJobClockLocalDataProvider>()
                .FindBySerialPrefixes(new List<string> { string.Empty });
        }

        #endregion
    }
}
