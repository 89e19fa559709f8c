/*
 * Platform data access for the app's entities. Employees, locations, cost codes, equipment and
 * groups are fetched as lists or details and filtered by viewset, group or recent use. It also
 * covers GeoTrakker crumbs, meal-break policy checks, field notes, expenses, job clocks and
 * keytabs. Most calls are synchronous; the employee detail fetch, field notes, expenses and the
 * network-time comparison have async forms.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Model.DataObjects;

namespace Fabric.Services
{
	public interface INativeDataService
    {
		/// <summary>
		/// Async and blocking forms of the employee detail fetch by id.
		/// </summary>
		Task<EmployeeDetail> FetchEmployeeAsync(Guid employeeId);
		EmployeeDetail FetchEmployee(Guid employeeId);
		IList<Employee> FetchAllEmployees();
		IList<Employee> FetchEmployeesInViewset();
		IList<Employee> FetchEmployeesInGroup(Guid groupId);
		IList<Employee> FetchRecentEmployees();
		IList<Group> FetchEmployeeGroups();
		/// <summary>
		/// Checks whether one employee's viewset includes another employee.
		/// </summary>
		bool EmployeeViewsetIncludesEmployee(Guid employeeId, Guid otherEmployeeId);
		bool EmployeeViewsetIncludesOthers();
		/// <summary>
		/// Show and sort updates exist for each entity kind: employee, location, cost code and
		/// equipment.
		/// </summary>
		void UpdateEmployeeShowAndSortBy();
		KnownEvent GetMostRecentEventForEmployee(Guid employeeId);
		bool AddEmployee(EmployeeDetail employee);
		/// <summary>
		/// Active-assignment id lists exist for employees and locations, and there is also a
		/// general GetGuidsWithActiveAssignments.
		/// </summary>
		List<Guid> GetEmployeesWithActiveAssignments();





		LocationDetail FetchLocation(Guid locationId);
		IList<Location> FetchAllLocations();
        IList<Location> FetchLocationsInGroup(Guid groupId);
        IList<Location> FetchRecentLocations();
        IList<Group> FetchLocationGroups();
        /// <summary>
        /// The count is nullable, so null is a possible result separate from zero.
        /// </summary>
        int? FetchLocationCount();
		bool LocationViewsetIncludesCostCode(Guid locationId, Guid costCodeId);
        /// <summary>
        /// Coordinates are nullable doubles, so a caller can pass an address without a position.
        /// </summary>
        void UpdateLocationAddress(Guid locationId, string street1, string street2, string city, string state, string zip, double? latitude, double? longitude);
        void UpdateLocationShowAndSortBy();
		List<Guid> GetLocationsWithActiveAssignments();

		CostCodeDetail FetchCostCode(Guid costCodeId);
		IList<CostCode> FetchAllCostCodes();
        IList<CostCode> FetchCostCodesInViewset(Guid locationId);
        /// <summary>
        /// locationId defaults to null here, as it does for the recent and group cost code fetches
        /// below.
        /// </summary>
        IList<CostCode> FetchCostCodesInGroup(Guid groupId, Guid? locationId = null);
        IList<CostCode> FetchRecentCostCodes(Guid? locationId = null);
        IList<Group> FetchCostCodeGroups(Guid? locationId = null);
        void UpdateCostCodeShowAndSortBy();


		// equipment
		EquipmentDetail FetchEquipment(Guid equipmentId);
        IList<Equipment> FetchAllEquipment();
        IList<Equipment> FetchEquipmentInGroup(Guid groupId);
        IList<Equipment> FetchRecentEquipment();
        IList<Group> FetchEquipmentGroups();
        /// <summary>
        /// Nullable, like FetchLocationCount.
        /// </summary>
        int? FetchEquipmentCount();
        void UpdateEquipmentShowAndSortBy();
		List<EquipmentType> FetchAllEquipmentTypes();







		Group FetchGroup(Guid groupId);

		string GetCrewNameInViewset(Guid crewId);

		/// <summary>
		/// entity is an int kind code, not an enum.
		/// </summary>
		bool ThereAreNonEmptyGroupsWithKind(int entity);

		/// <summary>
		/// The lookup needs both the data type item id and the field id.
		/// </summary>
		string FetchValueForDataTypeItem(Guid dataTypeItemId, Guid dataTypeFieldId);

		void HandleSupportCode(string code);

        bool IsGeoTrakkerEnabled();
        bool IsGeoTrakkerEngineRunning();
        IList<CrumbInfo> GetCrumbs(Guid employeeGuid, DateTime date);
        int GetUnsentCrumbCount();

		/// <summary>
		/// viewController is an untyped object and extras a string, so the receiving platform code
		/// must interpret both.
		/// </summary>
		void PerformClockIn(object viewController, string extras);

        void PerformClockFor(object viewController, string extras);


		bool UserHasMealPolicy(Guid? employeeId = null);

        bool HasAtLeastOneEmployeeInViewsetInMealBreakPolicy();

        IList<KnownEvent> FetchEmployeesClockedInWithMealBreak();

		/// <summary>
		/// Recent entities are added by an int entity type and a list of ids, and read back up to
		/// maxQuantity.
		/// </summary>
		void AddRecentEntities(int entityType, List<Guid> entityIds);
		IList<RecentEntity> FetchRecentEntities(int maxQuantity);


		/// <summary>
		/// The ids are passed as strings, together with the event date and a record count.
		/// </summary>
		void SendJobClockCollectionToSiteHub(string jobsiteGuid, DateTime eventDate, string employeeGuid, int recordCount);

		bool AddNewFieldNote(FieldNote model);

		Task<IList<FieldNote>> FetchFieldNotes();

		/// <summary>
		/// Async comparison that takes the largest allowed offset as an int and returns a bool.
		/// </summary>
		Task<bool> CompareNetworkTimeAsync(int maxOffset);

		Task<IList<Expense>> FetchExpenses();
		Task<IList<ExpenseType>> FetchExpenseTypes();
        Task<bool> AddNewExpense(Expense model);

        /// <summary>
        /// Update and delete are named for unsent expenses and report success as a bool.
        /// </summary>
        Task<bool> UpdateUnsentExpense(Expense model);

        Task<bool> DeleteUnsentExpense(Guid expenseGuid);

		#region Completed Expense String Fields
		Task<Expense> FetchExpense(Guid expenseGuid);
		#endregion

		List<JobClockDetail> FetchJobClocksByLocation(Guid locationId);

        List<Keytab> FetchKeytabsForEmployee(Guid employeeGuid);
        List<Guid> GetGuidsWithActiveAssignments();
	}
}
