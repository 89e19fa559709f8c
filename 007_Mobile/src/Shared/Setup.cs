/*
 * Registers the app's shared services, telemetry, data providers and view models with the MAUI
 * dependency container through two chainable builder extensions. Most services and every data
 * provider and view model are transient, so each resolution builds a new instance; the Bluetooth,
 * SQLite, loader and analytics services are singletons shared by all consumers. Telemetry gets a
 * connection string chosen from the build type. Each method wraps all its registrations in one try
 * block, so an exception is logged, any later registrations in that method are not made, and the
 * builder is still returned.
 */
using Fabric.BluetoothLE;
using Fabric.BluetoothLE.Core.Contracts;
using Fabric.Core;
using Fabric.Services;
using Fabric.Services.Interfaces;
using Fabric.Base;
using Fabric.Services.LoaderService;
using Fabric.Services.Data;
using Fabric.Services.Data.Approval;
using Fabric.Services.Data.Company;
using Fabric.Services.Data.CostCode;
using Fabric.Services.Data.DeviceToken;
using Fabric.Services.Data.Employee;
using Fabric.Services.Data.EmployeeState;
using Fabric.Services.Data.Equipment;
using Fabric.Services.Data.Google;
using Fabric.Services.Data.JobClock;
using Fabric.Services.Data.Keytab;
using Fabric.Services.Data.Location;
using Fabric.Services.Data.NotificationSettings;
using Fabric.Services.Data.PayPeriod;
using Fabric.Services.Data.Policy;
using Fabric.Services.Data.Punch;
using Fabric.Services.Data.Schedule;
using Fabric.Services.Data.Schedules;
using Fabric.Services.Data.TimeCard;
using Fabric.Services.Data.TimeOff;
using Fabric.Services.Data.TimeRecord;
using Fabric.Services.Data.Timesheet;
using Fabric.Services.Data.UserSession;
using Fabric.ViewModels;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.WorkerService;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;
using System;

namespace Mobile.Shared
{
    internal static class Setup
    {
        /// <summary>
        /// Returns the same builder so calls can be chained; buildType only selects the telemetry
        /// connection string.
        /// </summary>
        public static MauiAppBuilder RegisterSharedServices(this MauiAppBuilder builder, string buildType)
        {
            try
            {
                // Transient: each constructor that asks for one of these interfaces gets its own
                // fresh instance, so state held on one instance is not shared between consumers.
                builder.Services.AddTransient<IApiUrlService, ApiUrlService>();
                builder.Services.AddTransient<IDateTimeService, DateTimeService>();
                builder.Services.AddTransient<ISessionService, SessionService>();
                builder.Services.AddTransient<ILocalizationService, LocalizationService>();
                builder.Services.AddTransient<IAsyncUpdate, AsyncUpdater>();

                builder.Services.AddTransient<IPushTokenService, PushTokenService>();
                builder.Services.AddTransient<IProvisioningService, ProvisioningService>();
                builder.Services.AddTransient<ITraService, TraService>();
                builder.Services.AddTransient<IMealBreakNotifierService, MealBreakNotifierService>();
                builder.Services.AddTransient<IPunchCalculatorService, PunchCalculatorService>();
                builder.Services.AddTransient<IAppPrefsService, AppPrefsService>();
                builder.Services.AddTransient<IUserPermissionService, UserPermissionService>();
                builder.Services.AddTransient<ISiteHubImageService, SiteHubImageService>();
                builder.Services.AddTransient<ISiteHubActiveLocationService, SiteHubActiveLocationService>();
                builder.Services.AddTransient<ISiteHubFeedService, SiteHubFeedService>();
                builder.Services.AddTransient<IEmployeeStateService, EmployeeStateService>();
                builder.Services.AddTransient<IGeocodingService, GeocodingService>();

                // Exact, case-sensitive match; any other value, including null or "release", takes
                // the debug branch.
                if (buildType == "Release")
                {
                    // Options-pattern callback: the string is applied when the container builds
                    // the TelemetryConfiguration options, not at this point.
                    builder.Services.Configure<TelemetryConfiguration>(
                        (telemetryConfiguration) =>
                        {
                            telemetryConfiguration.ConnectionString = "InstrumentationKey=<release-instrumentation-key>";
                        });
                }
                else
                {
                    builder.Services.Configure<TelemetryConfiguration>(
                        (telemetryConfiguration) =>
                        {
                            telemetryConfiguration.ConnectionString = "InstrumentationKey=<debug-instrumentation-key>";
                        });
                }

                // Registers Application Insights telemetry for a non-web host; the Quick Pulse
                // live metrics stream is disabled.
                builder.Services.AddApplicationInsightsTelemetryWorkerService(options =>
                    {
                        options.TracesPerSecond = null;
                        options.SamplingRatio = 1;
                        options.EnableQuickPulseMetricStream = false;
                    }
                );

                // The instance is created here, at registration time, and the container hands this
                // same object to every consumer for the app's lifetime.
                builder.Services.AddSingleton<IBluetoothLE>(new BleImplementation());
                // A single database object built eagerly and shared; every consumer resolving
                // ISqliteDb works against this same instance.
                builder.Services.AddSingleton<ISqliteDb>(new SqliteDb(null));
                // Singletons registered by type are built lazily on first resolution, then reused
                // for every later request.
                builder.Services.AddSingleton<ILoaderService, LoaderService>();
                builder.Services.AddSingleton<IAnalyticsService, AnalyticsService>();

                // Time cards
                builder.Services.AddTransient<ITimeCardDataProvider, TimeCardDataProvider>();
                // Time card access is split into a combined provider plus local and remote
                // providers, each registered under its own interface.
                builder.Services.AddTransient<ITimeCardLocalDataProvider, TimeCardLocalDataProvider>();
                builder.Services.AddTransient<ITimeCardRemoteDataProvider, TimeCardRemoteDataProvider>();

                // Schedule
                builder.Services.AddTransient<IScheduleDataService, ScheduleDataService>();
                // Same three-way split as time cards: a combined schedule service with remote and
                // local providers.
                builder.Services.AddTransient<IScheduleRemoteDataProvider, ScheduleRemoteDataProvider>();
                builder.Services.AddTransient<IScheduleLocalDataProvider, ScheduleLocalDataProvider>();

                // Employee state
                builder.Services.AddTransient<IEmployeeStateRemoteDataProvider, EmployeeStateRemoteDataProvider>();

                // Service folders
                builder.Services.AddTransient<IGoogleNearbyRemoteDataProvider, GoogleNearbyRemoteDataProvider>();

                // Remaining providers, one per data area; because they are transient, state held
                // on an instance is not shared between consumers.
                builder.Services.AddTransient<IApprovalRemoteDataProvider, ApprovalRemoteDataProvider>();
                builder.Services.AddTransient<IJobClockLocalDataProvider, JobClockLocalDataProvider>();
                builder.Services.AddTransient<IJobClockSessionLocalDataProvider, JobClockSessionLocalDataProvider>();
                builder.Services.AddTransient<IKeytabLocalDataProvider, KeytabLocalDataProvider>();
                builder.Services.AddTransient<IPunchRemoteDataProvider, PunchRemoteDataProvider>();
                builder.Services.AddTransient<IPayPeriodRemoteDataProvider, PayPeriodRemoteDataProvider>();
                builder.Services.AddTransient<IPolicyRemoteDataProvider, PolicyRemoteDataProvider>();
                builder.Services.AddTransient<IDeviceTokenRemoteDataProvider, DeviceTokenRemoteDataProvider>();
                builder.Services.AddTransient<ITimeOffRemoteDataProvider, TimeOffRemoteDataProvider>();
                builder.Services.AddTransient<IUserSessionLocalDataProvider, UserSessionLocalDataProvider>();
                builder.Services.AddTransient<IEmployeeRemoteDataProvider, EmployeeRemoteDataProvider>();
                builder.Services.AddTransient<ICostCodeRemoteDataProvider, CostCodeRemoteDataProvider>();
                builder.Services.AddTransient<IEquipmentRemoteDataProvider, EquipmentRemoteDataProvider>();
                builder.Services.AddTransient<ILocationRemoteDataProvider, LocationRemoteDataProvider>();
                // Schedules has its own combined, remote and local providers, separate from the
                // schedule service registered earlier.
                builder.Services.AddTransient<ISchedulesDataProvider, SchedulesDataProvider>();
                builder.Services.AddTransient<ISchedulesRemoteDataProvider, SchedulesRemoteDataProvider>();
                builder.Services.AddTransient<ISchedulesLocalDataProvider, SchedulesLocalDataProvider>();
                builder.Services.AddTransient<INotificationSettingsRemoteDataProvider, NotificationSettingsRemoteDataProvider>();
                builder.Services.AddTransient<ICompanyRemoteDataProvider, CompanyRemoteDataProvider>();
                builder.Services.AddTransient<ITimeRecordRemoteDataProvider, TimeRecordRemoteDataProvider>();
                builder.Services.AddTransient<ITimesheetRemoteDataProvider, TimesheetRemoteDataProvider>();
            }
            catch (Exception exception)
            {
                // The failure is logged under the SETU tag and swallowed, so startup continues
                // with a partial registration set; a missing service then surfaces only when
                // something resolves it.
                LogHost.Default.Error(exception, "SETU:RegisterSharedServices");
            }
            // Returned even after a caught exception, so the caller's chain continues.
            return builder;
        }

        /// <summary>
        /// Registers each view model as transient, so every page or navigation that resolves one
        /// gets a fresh instance with no state left from earlier use.
        /// </summary>
        public static MauiAppBuilder RegisterViewModels(this MauiAppBuilder builder)
        {
            try
            {
                builder.Services.AddTransient<ApprovalSignatureViewModel>();
                builder.Services.AddTransient<ApprovalSummaryViewModel>();
                builder.Services.AddTransient<ApprovalDetailViewModel>();
                builder.Services.AddTransient<CollectViewModel>();
                builder.Services.AddTransient<CollectingViewModel>();
                builder.Services.AddTransient<CollectionListViewModel>();
                builder.Services.AddTransient<CollectionDetailViewModel>();
                builder.Services.AddTransient<IdentifyViewModel>();
                builder.Services.AddTransient<IdentifyingViewModel>();
                builder.Services.AddTransient<MoveViewModel>();
                builder.Services.AddTransient<RecollectViewModel>();
                builder.Services.AddTransient<ScheduleViewModel>();
                builder.Services.AddTransient<WelcomeViewModel>();
                builder.Services.AddTransient<SignInViewModel>();
                builder.Services.AddTransient<TimeCardAddTimeViewModel>();
                builder.Services.AddTransient<TimeCardViewModel>();
                builder.Services.AddTransient<TimeCardGuideViewModel>();
                builder.Services.AddTransient<TimeClockViewModel>();
                builder.Services.AddTransient<ShiftDetailsViewModel>();
                builder.Services.AddTransient<ClockForViewModel>();
                builder.Services.AddTransient<ClockForStatusViewModel>();
            }
            catch (Exception exception)
            {
                // Swallowed like the service registrations; view models listed after the failing
                // one are left unregistered.
                LogHost.Default.Error(exception, "SETU:RegisterViewModels");
            }
            return builder;
        }
    }
}
