/*
 * Extension methods that render a DateTime as text. One uses a fixed en-US culture with two-digit
 * month, day and year and 24-hour time. The other two use the culture name stored under the
 * localization configuration key, giving either a numeric day/month/year or a day, full month name
 * and year.
 */
using System;
using System.Globalization;

namespace CV4.Data.Extensions
{
    public static class DateHelper
    {
        public static string ToFirebirdCompatible(this DateTime dt) {
            return dt.ToString("MM-dd-yy HH:mm", new CultureInfo("en-US", false));
        }

        public static string ToLocalizeShortDate(this DateTime dt)
        {
            var culture = CvConfigurationManager.Get(Core.CvConfigurationKey.C050_Cv4DataLocalizacion);

            return dt.ToString("dd/MM/yyyy", new CultureInfo(culture, false));
        }

        public static string ToWrittenShortDate(this DateTime dt)
        {
            var culture = CvConfigurationManager.Get(Core.CvConfigurationKey.C050_Cv4DataLocalizacion);

            return dt.ToString("dd MMMM yyyy", new CultureInfo(culture, false));
        }
    }
}
