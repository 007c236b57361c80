/*
 * Checks licence handling in ActivacionDataProvider and Security when only the demo key is set:
 * validation fails, activation and release are refused, an older demo key is replaced by the
 * current one, and pirated keys are flagged.
 */
using System;
using CV4.Data;
using CV4.Data.DataProvider;
using Xunit;

namespace CV4.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void NoKeyValidatesAndTheLicenceServerRefusesActivationAndRelease()
        {
            var provider = new ActivacionDataProvider();
            provider.Activacion.LicenseKey = ActivacionDataProvider.DemoKey;
            Assert.False(provider.ValidateLicense());
            Assert.False(provider.IsValid());
            // A key in the usual five-group shape is still rejected.
            Assert.False(new Security().IsLicenseKeyValid("ABCDE-12345-FGHIJ-67890-KLMNOPQRS"));

            // A refused activation leaves the demo key in place and gives back a non-empty
            // message.
            var activacion = provider.ActivateLicense("ABCDE-12345", string.Empty, string.Empty);
            Assert.Equal(ActivacionDataProvider.DemoKey, activacion.LicenseKey);
            Assert.False(string.IsNullOrEmpty(activacion.Message));

            var released = provider.DeactivateLicense("ABCDE-12345");
            Assert.Equal("La licencia ABCDE-12345 no pudo ser desactivada.", released.Message);
            // Asking for the licence records throws InvalidOperationException instead of returning
            // an empty list.
            Assert.Throws<InvalidOperationException>(() => provider.GetLicenseRecords());
        }

        [Fact]
        public void APreviousDemoKeyIsReplacedByTheCurrentOneAndOtherKeysStay()
        {
            var security = new Security();
            var provider = new ActivacionDataProvider();
            try
            {
                // UpdateDemoKey swaps this older demo key for the current one, but leaves any
                // other key unchanged. The key is stored in shared settings, so the finally block
                // clears it for later tests.
                security.SetLicenseKey("EAH70-40Z00-G14KG-58G42-1K4MSV5RQ");
                provider.UpdateDemoKey();
                Assert.Equal(ActivacionDataProvider.DemoKey, security.GetLicenseKey());

                security.SetLicenseKey("ABCDE-12345-FGHIJ-67890-KLMNOPQRS");
                provider.UpdateDemoKey();
                Assert.Equal("ABCDE-12345-FGHIJ-67890-KLMNOPQRS", security.GetLicenseKey());
            }
            finally
            {
                security.SetLicenseKey(string.Empty);
            }
        }

        [Fact]
        public void PiratedKeysAreCaught()
        {
            var provider = new ActivacionDataProvider();
            provider.Activacion.LicenseKey = "<PIRATED-ACTIVATION-KEY-3>";
            Assert.True(provider.IsPiratedKey());
            // A key bound to another computer's name.
            provider.Activacion.LicenseKey = "<PIRATED-ACTIVATION-KEY-1>";
            Assert.True(provider.IsPiratedKey());
            // The current demo key is not treated as pirated.
            provider.Activacion.LicenseKey = ActivacionDataProvider.DemoKey;
            Assert.False(provider.IsPiratedKey());
        }
    }
}
