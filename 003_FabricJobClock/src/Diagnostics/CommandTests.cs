/*
 * Runs an on-device command test. It makes ten passes over a connector, and each pass sends setup
 * commands and then a series of verify steps that write through a command, read the value back and
 * record a pass or fail in a Report. Trace output goes into the report's log during the run and is
 * pointed back at the default log host afterwards, so the returned report holds both results and
 * trace text. An exception ends the whole run; it is logged to the default host rather than the
 * report, and the partial report is still returned.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Fabric.BluetoothLE.Core.Contracts;
using Fabric.Base;
using Fabric.JobClock.Commanding;
using Fabric.JobClock.Connecting;

namespace Fabric.JobClock.Diagnostics
{
    public static class CommandTests
    {
        /// <summary>
        /// Run neither connects nor disconnects, so the connector's state at call time decides how
        /// each Invoke behaves.
        /// </summary>
        public static async Task<Report> Run(Connector connector)
        {
            var report = new Report ();
            // Sends every Trace.Message, including the result lines Report.AddItem writes, into
            // this report's log until the sink is reset below.
            Trace.TraceImplementation = report.AddLog;

            Trace.Message ("Starting Command Test");

            try
            {
                var stopwatch = Stopwatch.StartNew ();
                // Each pass repeats the same steps, so a fault that shows up only sometimes
                // appears as a mix of pass and fail items under one test name.
                var count     = 10;
                for (var i = 0; i < count; ++i)
                {
                    Trace.Message ($"Pass #{i + 1} of {count}");

                    // Authenticate
                    await connector.Invoke (new AuthenticateCommand ());

                    // Configuration
                    await connector.Invoke (new GetConfigurationCommand ());
                    // The verify steps begin by expecting Get responses to equal their Default
                    // values, and later steps in a pass write other data, so these commands come
                    // first in every pass.
                    await connector.Invoke (new FactoryDefaultsCommand ());
                    await connector.Invoke (new SetDaylightSavingsTimeCommand ());

                    await VerifyAuthenticate (connector, report);
                    await VerifyConfiguration (connector, report);
                    await VerifyConfiguration2 (connector, report);
                    await VerifyData (connector, report);
                    await VerifyDst (connector, report);
                    // Only sends the command; nothing is recorded for it in the report.
                    await VerifyPlayTones (connector);
                }

                // Elapsed time is shown in seconds with one decimal, e.g. 12345 ms prints as 12.3
                // sec.
                Trace.Message ($"Completed Command Test ({(stopwatch.ElapsedMilliseconds / 1000.0).ToString ("N1")} sec.)");
            }
            catch (Exception ex)
            {
                // Resets the sink before logging, so the failure text goes to the log host and not
                // into the report's log.
                Trace.TraceImplementation = LogHost.Default.Info;
                Trace.Message ($"Command Test Failed: {ex}");
            }
            // Runs on both the success and the failure path; after an exception it repeats the
            // reset above.
            Trace.TraceImplementation = LogHost.Default.Info;

            return report;
        }

        /// <summary>
        /// First expects a fresh authenticate response to equal its default. It then sets the
        /// device clock to the local time and checks the clock read back through Authenticate.
        /// </summary>
        private static async Task VerifyAuthenticate(Connector connector, Report report)
        {
            var response = (AuthenticateResponse)await connector.Invoke (new AuthenticateCommand ());
            if (response.IsDefault)
            {
                report.AddPass ("Authenticate");
            }
            else
            {
                // Failure details are the actual value followed by the expected one, joined with
                // no separator; the other checks use the same format.
                report.AddFail ("Authenticate", $"{response}{AuthenticateResponse.Default}");
            }

            var request = new SetTimeRequest { DateTime = DateTime.Now };
            await connector.Invoke (new SetTimeCommand (request));

            response = (AuthenticateResponse)await connector.Invoke (new AuthenticateCommand ());
            // Example: a request at 10:00:00 passes for any read-back from 09:59:00 through
            // 10:01:00 inclusive; the round-trip time of the commands counts against this margin.
            if (response.DateTime >= request.DateTime.AddMinutes (-1) && response.DateTime <= request.DateTime.AddMinutes (1))
            {
                report.AddPass ("SetTime");
            }
            else
            {
                report.AddFail ("SetTime", $"{response.DateTime}{request.DateTime}");
            }
        }

        /// <summary>
        /// Compares the fresh configuration with its default. It then sends SetConfigurationCommand
        /// with no request and compares six fields against SetConfigurationRequest.Default. The
        /// check passes only if that parameterless command leaves the device holding those default
        /// values.
        /// </summary>
        private static async Task VerifyConfiguration(Connector connector, Report report)
        {
            var response = (GetConfigurationResponse)await connector.Invoke (new GetConfigurationCommand ());
            if (response.IsDefault)
            {
                report.AddPass ("GetConfiguration");
            }
            else
            {
                report.AddFail ("GetConfiguration", $"{response}{GetConfigurationResponse.Default}");
            }

            await connector.Invoke (new SetConfigurationCommand ());
            var request  = SetConfigurationRequest.Default;
            response = (GetConfigurationResponse)await connector.Invoke (new GetConfigurationCommand ());
            if (request.StutterTimeout == response.StutterTimeout &&
                request.LowBatteryThreshold == response.LowBatteryThreshold &&
                request.IsLowBatteryIndicationEnabled == response.IsLowBatteryIndicationEnabled &&
                request.IsIdleIndicationEnabled == response.IsIdleIndicationEnabled &&
                request.IsReadIndicationEnabled == response.IsReadIndicationEnabled &&
                request.IsDownloadIndicationEnabled == response.IsDownloadIndicationEnabled)
            {
                report.AddPass ("SetConfiguration");
            }
            else
            {
                report.AddFail ("SetConfiguration", $"{response}{request}");
            }
        }

        /// <summary>
        /// Uses the same pattern as VerifyConfiguration for the second configuration block. Array
        /// fields are compared with SequenceEqual because == on arrays compares references, not
        /// contents.
        /// </summary>
        private static async Task VerifyConfiguration2(Connector connector, Report report)
        {
            var response = (GetConfiguration2Response)await connector.Invoke (new GetConfiguration2Command ());
            if (response.IsDefault)
            {
                report.AddPass ("GetConfiguration2");
            }
            else
            {
                report.AddFail ("GetConfiguration2", $"{response}{GetConfiguration2Response.Default}");
            }

            await connector.Invoke (new SetConfiguration2Command ());
            var request  = SetConfiguration2Request.Default;
            response = (GetConfiguration2Response)await connector.Invoke (new GetConfiguration2Command ());
            if (request.IrDAEnabled == response.IrDAEnabled &&
                request.BluetoothEnabled == response.BluetoothEnabled &&
                request.TouchHoldTime == response.TouchHoldTime &&
                request.WwvmEnabled == response.WwvmEnabled &&
                System.Linq.Enumerable.SequenceEqual (request.KeytabRangeStart, response.KeytabRangeStart) &&
                System.Linq.Enumerable.SequenceEqual (request.KeytabRangeStop, response.KeytabRangeStop) &&
                request.CompatibilityModeEnabled == response.CompatibilityModeEnabled &&
                request.ClockTimeUtc == response.ClockTimeUtc &&
                request.SendRealTime == response.SendRealTime &&
                request.UtcTimeZoneOffset == response.UtcTimeZoneOffset &&
                request.UtcDstOffset == response.UtcDstOffset &&
                request.TimeChangeThreshold == response.TimeChangeThreshold &&
                System.Linq.Enumerable.SequenceEqual (request.BluetoothPin, response.BluetoothPin) &&
                request.BluetoothDiscoveryTimeout == response.BluetoothDiscoveryTimeout)
            {
                report.AddPass ("SetConfiguration2");
            }
            else
            {
                report.AddFail ("SetConfiguration2", $"{response}{request}");
            }
        }

        /// <summary>
        /// Expects the custom configuration to start at its default, then writes 62 random bytes.
        /// It passes only if the bytes read back match exactly and in the same order.
        /// </summary>
        private static async Task VerifyCustomConfiguration(Connector connector, Report report)
        {
            var response = (GetCustomConfigurationResponse)await connector.Invoke (new GetCustomConfigurationCommand ());
            if (response.IsDefault)
            {
                report.AddPass ("GetCustomConfiguration");
            }
            else
            {
                report.AddFail ("GetCustomConfiguration", $"{response}{GetCustomConfigurationResponse.Default}");
            }

            var rnd     = new Random ();
            // A new Random per call gives different bytes each time, so a match cannot come from
            // stale data left by an identical earlier write.
            var request = new SetCustomConfigurationRequest { ConfigurationData = TestUtils.GenerateRandomByteArray (62, rnd) };
            await connector.Invoke (new SetCustomConfigurationCommand (request));
            response = (GetCustomConfigurationResponse)await connector.Invoke (new GetCustomConfigurationCommand ());
            if (System.Linq.Enumerable.SequenceEqual (request.ConfigurationData, response.ConfigurationData))
            {
                report.AddPass ("SetCustomConfiguration");
            }
            else
            {
                report.AddFail ("SetCustomConfiguration", $"{response}{request}");
            }
        }

        /// <summary>
        /// Walks the record store through a fixed sequence in which each check depends on the
        /// earlier ones. It expects no uncollected data and adds one touch, then expects one record
        /// both as uncollected data and in a time window. It marks the data collected and expects
        /// none left, then adds four touches and reads with a download size of 2.
        /// </summary>
        private static async Task VerifyData(Connector connector, Report report)
        {
            // Reset
            var response = (GetDataResponse)await connector.Invoke (new GetDataCommand ());
            if (response.IsDefault)
                report.AddPass ("GetUncollectedData-Reset");
            else
                report.AddFail ("GetUncollectedData-Reset", $"{response}{GetDataResponse.Default}");

            // Add One
            var random     = new Random ();
            var addRequest = new KeytabAddTouchRequest
            {
                Timestamp      = DateTime.Now,
                KeytabFamilyCode = 1,
                KeytabId       = TestUtils.GenerateRandomKeytabId (random)
            };
            // This single record is what the next two checks count.
            await connector.Invoke (new KeytabAddTouchCommand (addRequest));

            // Get Data - All
            response = (GetDataResponse)await connector.Invoke (new GetDataCommand ());
            if (response.Records.Count == 1)
                report.AddPass ("GetUncollectedData-One");
            else
                report.AddFail ("GetUncollectedData-One", $"{response.Records.Count}{1}");

            // Get Data - Specific Time
            var getSpecificData = new GetSpecificDataRequest { StartDateTime = addRequest.Timestamp.AddDays (-1.0), StopDateTime = addRequest.Timestamp.AddDays (1.0) };
            // The window runs from one day before to one day after the added timestamp, and the
            // check expects exactly one record in it.
            response = (GetDataResponse)await connector.Invoke (new GetDataCommand (getSpecificData));
            if (response.Records.Count == 1)
                report.AddPass ("GetSpecificData-One");
            else
                report.AddFail ("GetSpecificData-One", $"{response.Records.Count}{1}");

            // Mark Data Collected
            await connector.Invoke (new MarkDataCollectedCommand ());

            // Get Data - New
            response = (GetDataResponse)await connector.Invoke (new GetDataCommand ());
            if (response.Records.Count == 0)
                report.AddPass ("GetUncollectedData-None");
            else
                report.AddFail ("GetUncollectedData-None", $"{response.Records.Count}{0}");

            // Set Download Size
            var setDownloadSize = new SetDownloadSizeRequest { RecordCount = 2 };
            // Sets the download size to two records before new touches are added.
            await connector.Invoke (new SetDownloadSizeCommand (setDownloadSize));

            // Add Four
            for (var i = 0; i < 4; ++i)
            {
                // Timestamps are spaced an hour apart, from now through now plus three hours, each
                // with a new random ID.
                addRequest = new KeytabAddTouchRequest
                {
                    Timestamp      = DateTime.Now.AddHours (i),
                    KeytabFamilyCode = 1,
                    KeytabId       = TestUtils.GenerateRandomKeytabId (random)
                };
                await connector.Invoke (new KeytabAddTouchCommand (addRequest));
            }

            // Get Data - Download Size
            var getUncollectedData = GetUncollectedDataRequest.Default;
            // Reads uncollected data with a download size of 2; with four uncollected records, the
            // check passes only if all four come back in this one response.
            getUncollectedData.DownloadSize = 2;
            response                     = (GetDataResponse)await connector.Invoke (new GetDataCommand (getUncollectedData));
            if (response.Records.Count == 4)
                report.AddPass ("GetUncollectedData-DownloadSize");
            else
                report.AddFail ("GetUncollectedData-DownloadSize", $"{response.Records.Count}{4}");
        }

        /// <summary>
        /// Expects the DST settings to be at their default first, so the parameterless
        /// SetDaylightSavingsTimeCommand sent at the start of each pass has to restore them. It
        /// then writes fixed values and passes only if all four fields read back unchanged.
        /// </summary>
        private static async Task VerifyDst(Connector connector, Report report)
        {
            var response = (GetDaylightSavingsTimeResponse)await connector.Invoke (new GetDaylightSavingsTimeCommand ());
            if (response.IsDefault)
            {
                report.AddPass ("GetDaylightSavingsTime");
            }
            else
            {
                report.AddFail ("GetDaylightSavingsTime", $"{response}{GetDaylightSavingsTimeResponse.Default}");
            }

            // Forward and backward dates and deltas differ, so fields swapped between the two
            // directions fail the comparison.
            var request = new SetDaylightSavingsTimeRequest
            {
                ForwardTime  = new DateTime (2018, 3, 15),
                ForwardDelta = 3600,
                BackwardTime = new DateTime (2018, 10, 15),
                BackwardDelta = 7200
            };
            await connector.Invoke (new SetDaylightSavingsTimeCommand (request));
            response = (GetDaylightSavingsTimeResponse)await connector.Invoke (new GetDaylightSavingsTimeCommand ());
            if (response.ForwardTime == request.ForwardTime &&
                response.ForwardDelta == request.ForwardDelta &&
                response.BackwardTime == request.BackwardTime &&
                response.BackwardDelta == request.BackwardDelta)
            {
                report.AddPass ("SetDaylightSavingsTime");
            }
            else
            {
                report.AddFail ("SetDaylightSavingsTime", $"{response}{request}");
            }
        }

        private static async Task VerifyPlayTones(Connector connector)
        {
            await connector.Invoke (new PlayTonesCommand ());
        }
    }
}
