/*
 * Wraps a localization service built from the app preferences and date-time services found in the
 * container. Each method catches any exception, logs it with a prefix and returns its input string
 * unchanged. The date methods parse their text with DateTime.Parse under the current culture
 * before passing it on, so unparseable text also comes back as it was given.
 */
using Fabric.Base;
using static Fabric.Base.Ioc;
using Fabric.Services;
using System;

namespace Mobile.Services
{
    public class LocalizationService
    {
        readonly Fabric.Services.LocalizationService _localizationService;

        public LocalizationService()
        {
            // get required services
            var localizationService = Container.GetService<IAppPrefsService>();
            var dateTimeService = Container.GetService<IDateTimeService>();

            // create local localization service
            _localizationService = new Fabric.Services.LocalizationService(localizationService, dateTimeService);
        }

        public string Localize(string s)
        {
            try
            {
                return _localizationService.Localize(s);
            }
            catch (Exception e)
            {
                // Returning the key itself keeps some text on screen when translation fails.
                LogHost.Default.Error(e, "LOCL:" + e.Message);

                return s;
            }
        }

        public string Localize(string s, string value0)
        {
            try
            {
                return _localizationService.Localize(s, value0);
            }
            catch (Exception e)
            {
                LogHost.Default.Error(e, "LOCL:" + e.Message);

                return s;
            }
        }

        public string Localize(string s, string value0, string value1)
        {
            try
            {
                return _localizationService.Localize(s, value0, value1);
            }
            catch (Exception e)
            {
                LogHost.Default.Error(e, "LOCL:" + e.Message);

                return s;
            }
        }

        public string DurationSinceTime(string dateTime)
        {
            try
            {
                // A parse failure throws here and is caught below like any other error, so
                // malformed input is returned as the original string.
                return _localizationService.DurationSinceTime(DateTime.Parse(dateTime));
            }
            catch (Exception e)
            {
                LogHost.Default.Error(e, "LOCL:" + e.Message);

                return dateTime;
            }
        }

        public string PreciseTimeWithDate(string dateTime)
        {
            try
            {
                return _localizationService.PreciseTimeWithDate(DateTime.Parse(dateTime));
            }
            catch (Exception e)
            {
                LogHost.Default.Error(e, "LOCL:" + e.Message);

                return dateTime;
            }
        }

        public string FriendlyDate(string date)
        {
            try
            {
                return _localizationService.FriendlyDate(DateTime.Parse(date));
            }
            catch (Exception e)
            {
                LogHost.Default.Error(e, "LOCL:" + e.Message);

                return date;
            }
        }
    }
}
