/*
 * Checks that settings fall back to defaults when cleared, that one stored setting can be written
 * under one key name and read under another, and that Security keeps its work mode, server name
 * and install path and builds dictionary paths from the culture setting. The settings are written
 * through static calls and stay stored between tests. Each test therefore resets what it changed
 * in a finally block, so later tests start again from the defaults.
 */
using CV4.Core;
using CV4.Data;
using Xunit;

namespace CV4.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsHaveDefaultsAndOneSettingIsReadUnderEachOfItsNames()
        {
            try
            {
                // An empty value counts as unset, so the read below returns the default even
                // though it goes through a different key name.
                CvConfigurationManager.Set(CvConfigurationKey.SKIN_NAME, string.Empty);
                Assert.Equal("Office 2007 Blue", CvConfigurationManager.Get(CvConfigurationKey.CvNombreTema));
                Assert.Equal("es-MX", CvConfigurationManager.Get(CvConfigurationKey.C050_Cv4DataLocalizacion));

                // Temas and SKIN_NAME name the same setting: a value written under one is read
                // back under the other.
                CvConfigurationManager.Set(CvConfigurationKey.Temas, "Black");
                Assert.Equal("Black", CvConfigurationManager.Get(CvConfigurationKey.SKIN_NAME));
                // LanguageShortName and CvCulture are likewise two names for one setting.
                CvConfigurationManager.Set(CvConfigurationKey.LanguageShortName, "es-AR");
                Assert.Equal("es-AR", CvConfigurationManager.Get(CvConfigurationKey.CvCulture));
            }
            finally
            {
                // Runs even when an assertion fails, so no other test sees the skin or culture
                // changed here.
                CvConfigurationManager.Set(CvConfigurationKey.SKIN_NAME, string.Empty);
                CvConfigurationManager.Set(CvConfigurationKey.CULTURA, string.Empty);
            }
        }

        [Fact]
        public void WorkModeServerAndInstallPathAreKept()
        {
            var security = new Security();
            try
            {
                security.SetServerName("SERVIDOR");
                security.SetWorkMode(Security.WorkMode.Network);
                Assert.Equal(Security.WorkMode.Network, security.GetWorkMode());
                // In Network mode the application path is built from the server name as a share:
                // "SERVIDOR" gives \\SERVIDOR\CV4\.
                Assert.Equal(@"\\SERVIDOR\CV4\", security.GetApplicationPath());

                // A trailing backslash is added to the stored path, and the same value can be read
                // through the InstallationPath key.
                security.SetInstallPath(@"C:\CV4");
                Assert.Equal(@"C:\CV4\", security.GetInstallPath());
                Assert.Equal(@"C:\CV4\", CvConfigurationManager.Get(CvConfigurationKey.InstallationPath));
            }
            finally
            {
                security.SetWorkMode(Security.WorkMode.Local);
                security.SetServerName(string.Empty);
                security.SetInstallPath(string.Empty);
            }

            Assert.Equal(Security.WorkMode.Local, security.GetWorkMode());
            // Once the install path is cleared, GetInstallPath falls back to the local application
            // path.
            Assert.Equal(security.GetApplicationPath(Security.WorkMode.Local), security.GetInstallPath());
            Assert.True(security.TestConnection());
        }

        [Fact]
        public void AnUnknownWorkModeIsLocal()
        {
            try
            {
                // Text that matches no work mode is read as Local rather than failing.
                CvConfigurationManager.Set(CvConfigurationKey.C010_CommonMododeTrabajo, "OTRO");
                Assert.Equal(Security.WorkMode.Local, new Security().GetWorkMode());
            }
            finally
            {
                CvConfigurationManager.Set(CvConfigurationKey.C010_CommonMododeTrabajo, "LOCAL");
            }
        }

        [Fact]
        public void TheDictionaryFollowsItsCultureSetting()
        {
            var security = new Security();
            var path = security.GetApplicationPath();
            try
            {
                // With no dictionary setting, the path uses es-MX and ends in the culture name
                // without an extension.
                Assert.Equal(path + @"ES\Diccionarios\es-MX\es-MX", security.GetDictionaryPath());
                CvConfigurationManager.Set(CvConfigurationKey.C051_Cv4DataDiccionario, "es-AR");
                // InitializeDictionary reads the culture setting again, adds .dic and .aff to the
                // same base path, and builds a CultureInfo for that name.
                var dictionary = security.InitializeDictionary();
                Assert.Equal(path + @"ES\Diccionarios\es-AR\es-AR.dic", dictionary.DictionaryPath);
                Assert.Equal(path + @"ES\Diccionarios\es-AR\es-AR.aff", dictionary.GrammarPath);
                Assert.Equal("es-AR", dictionary.Culture.Name);
            }
            finally
            {
                CvConfigurationManager.Set(CvConfigurationKey.C051_Cv4DataDiccionario, string.Empty);
            }
        }
    }
}
