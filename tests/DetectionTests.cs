/*
 * Tests thermal support detection through the stub feature query and stub WMI by setting the
 * environment variables they read, with one theory row per combination of feature list and product
 * name.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Resource.Tests
{
    public class DetectionTests : IDisposable
    {
        public void Dispose()
        {
            // Both variables are process-wide, so they are cleared before the next test runs.
            Environment.SetEnvironmentVariable("CASL_FEATURES", null);
            Environment.SetEnvironmentVariable("Win32_ComputerSystemProduct_Name", null);
        }

        /// <summary>
        /// A null features value unsets CASL_FEATURES, which makes the stub feature query return a
        /// soft error; the last row expects that to count as unsupported.
        /// </summary>
        [Theory]
        [InlineData("Diags.ThermalControl", "HP ENVY x360 Convertible (2B1C)", true)]
        [InlineData("Diags.ThermalControl", "HP EliteDesk 800 G1 SFF (J9S26UC#A3J)", false)]
        [InlineData("Diags.ThermalControl", null, false)]
        [InlineData("Diags.Other", "HP Pavilion Gaming (X1)", false)]
        [InlineData(null, "HP Pavilion Gaming (X1)", false)]
        public void ThermalIsSupportedOnlyWhenTheFeatureIsOkAndTheProductIsAFamilyMember(string features, string product, bool supported)
        {
            Environment.SetEnvironmentVariable("CASL_FEATURES", features);
            Environment.SetEnvironmentVariable("Win32_ComputerSystemProduct_Name", product);

            object[] result = new HPThermalDetection().IsThermalSupported(new List<string>());

            Assert.Equal(supported, result[0]);
        }
    }
}
