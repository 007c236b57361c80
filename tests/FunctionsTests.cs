/*
 * Checks the static helpers in Functions and the date extension methods: age in years and months,
 * the default date standing for no date, random strings and photo file names, accepted picture
 * extensions, removal of quotes and double dashes, date formatting, and the theme and culture
 * lists.
 */
using System;
using System.Linq;
using CV4.Data;
using CV4.Data.Extensions;
using Xunit;

namespace CV4.Tests
{
    public class FunctionsTests
    {
        [Fact]
        public void AgesCountWholeYearsAndMonths()
        {
            // Born 30 years, 2 months and 1 day ago, the text counts only whole years and months
            // and ends with a trailing space.
            var birth = DateTime.Now.AddYears(-30).AddMonths(-2).AddDays(-1);
            Assert.Equal("30 años 2 meses ", Functions.AgeGetAge(birth));
            Assert.Equal(30, Functions.AgeGetAgeYear(birth));
            // A birthday one day in the future means only 29 whole years have passed.
            Assert.Equal(29, Functions.AgeGetAgeYear(DateTime.Now.AddYears(-30).AddDays(1)));
            // The default date gives -1 instead of an age.
            Assert.Equal(-1, Functions.AgeGetAgeYear(DateTime.Parse(Functions.DefaultDate)));
        }

        [Fact]
        public void DefaultDatesStandForNoDate()
        {
            Assert.True(Functions.IsDefaultDate(default(DateTime)));
            Assert.True(Functions.IsDefaultDate(DateTime.Parse(Functions.DefaultDate)));
            Assert.False(Functions.IsDefaultDate(new DateTime(1985, 3, 7)));
        }

        [Fact]
        public void RandomNamesUseOnlyTheCharactersAsked()
        {
            // With both flags false, the 200 characters are all letters; with the first flag true,
            // no digit appears either.
            var letters = Functions.GetRandomString(200, false, false);
            Assert.Equal(200, letters.Length);
            Assert.True(letters.All(char.IsLetter));
            Assert.DoesNotContain(Functions.GetRandomString(200, true, false), char.IsDigit);

            // A photo name starts with the patient id and an underscore and keeps the given
            // extension.
            var foto = Functions.FotoGenerateFileName(15, ".jpg");
            Assert.StartsWith("15_", foto);
            Assert.EndsWith(".jpg", foto);
        }

        [Fact]
        public void OnlyPictureFormatsAreAccepted()
        {
            // The extension check ignores case and returns false for null.
            Assert.True(Functions.PictureHasValidFormat(".JPG"));
            Assert.True(Functions.PictureHasValidFormat(".png"));
            Assert.False(Functions.PictureHasValidFormat(".pdf"));
            Assert.False(Functions.PictureHasValidFormat(null));
        }

        [Fact]
        public void QuotesAndDoubleDashesAreRemoved()
        {
            // Each quote and each '--' is removed, while the spaces around '--' stay, leaving two
            // spaces. Null becomes an empty string.
            Assert.Equal("OBrien  x", Functions.RemoveSpecialCharacters("O'Brien -- x"));
            Assert.Equal(string.Empty, Functions.RemoveSpecialCharacters(null));
        }

        [Fact]
        public void DatesAreWrittenForFirebirdAndInTheConfiguredCulture()
        {
            var date = new DateTime(2026, 3, 7, 14, 5, 0);
            // For Firebird, 7 March 2026 at 14:05 is written month first with a two-digit year and
            // 24-hour time; the culture-based forms put the day first.
            Assert.Equal("03-07-26 14:05", date.ToFirebirdCompatible());
            Assert.Equal("07/03/2026", date.ToLocalizeShortDate());
            Assert.Equal("07 marzo 2026", date.ToWrittenShortDate());
        }

        [Fact]
        public void ThemesAreSortedAndCulturesListed()
        {
            var themes = Functions.GetThemeList();
            // Comparing with a sorted copy proves the theme list already comes sorted.
            Assert.Equal(themes.OrderBy(t => t).ToList(), themes);
            Assert.Contains("Office 2007 Blue", themes);
            Assert.Contains(Functions.GetLocalizationList(), c => c.Culture == "es-MX" && c.Name == "México");
        }
    }
}
