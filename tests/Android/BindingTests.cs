/*
 * Checks two things of the Android bindings: a MealBreakInfo keeps the values set on it and leaves
 * the unset ones at their defaults, and a static DNDataService call returns whatever the handler
 * registered with JniFake for that class and method answers.
 */
using System.Collections.Generic;
using Android.Runtime;
using Com.Mitato.Mobile.Dotnet;
using Xunit;

namespace Fabric.Tests.Android;

public class BindingTests
{
	[Fact]
	public void MealBreakInfoCarriesItsValuesThroughJni()
	{
		var info = new MealBreakInfo {
			ClockInEarlyBehavior = "warn",
			MealBreakDuration = 30,
			NotifyBeforeBreak = true,
			PriorEquipmentGuids = new List<string> { "E1", "E2" },
		};

		Assert.Equal("warn", info.ClockInEarlyBehavior);
		Assert.Equal(30, info.MealBreakDuration);
		Assert.True(info.NotifyBeforeBreak);
		Assert.False(info.NotifyBeforeBreakEnd);
		Assert.Null(info.PriorLocationGuid);
		Assert.Equal(new[] { "E1", "E2" }, info.PriorEquipmentGuids);
	}

	[Fact]
	public void DataServiceStaticCallIsAnsweredThroughTheRegistry()
	{
		// The handler answers only the id A1, with Ann's record, and gives null for any other id,
		// which is why the lookup of B2 must come back null.
		JniFake.OnStatic("com/mitato/mobile/dotnet/DNDataService", "FetchEmployee",
			args => (string)args[0] == "A1" ? new EmployeeDetailsInfo { Id = "A1", FirstName = "Ann", IsActive = true } : null);

		var employee = DNDataService.FetchEmployee("A1");

		Assert.Equal("Ann", employee.FirstName);
		Assert.True(employee.IsActive);
		Assert.Null(DNDataService.FetchEmployee("B2"));
	}
}
