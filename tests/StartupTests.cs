/*
 * Reads one code table and the framework status from the sample database through the shared "db"
 * fixture. The checks cover code listing and lookup, the difference between GetInstance and
 * GetInstanceX, and the status fields returned by Navigation.GetFrameworkStatus.
 */
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using Xunit;

namespace BrimeDex.DIF4.Tests
{
    [Collection("db")]
    public class StartupTests
    {
        [Fact]
        public void CodeTableListsItsCodes()
        {
            GALRITIXCodeType type = GALRITIXCodeType.GetInstanceX(14);
            Assert.Equal("Drug-drug interaction severity code", type.CodeTypeDescription);
            Assert.True(type.HasLongDescriptions);
            // GetCodes returns the table's code values in this order, with 9 after 3.
            Assert.Equal(new[] { "1", "2", "3", "9" }, type.GetCodes().Select(c => c.CodeValue));

            GALRITIXCode severe = GALRITIXCode.GetInstanceX(14, "2");
            Assert.Equal("Severe", severe.Description.ToString());
            // LongDescription is filled in because HasLongDescriptions is true for this type.
            Assert.StartsWith("Severe interaction:", severe.LongDescription);
        }

        [Fact]
        public void UnknownCodeIsNullOrThrows()
        {
            // An unknown code returns null from GetInstance, while GetInstanceX throws.
            Assert.Null(GALRITIXCode.GetInstance(14, "77"));
            Assert.Throws<IDNotFoundException>(() => GALRITIXCode.GetInstanceX(14, "77"));
        }

        [Fact]
        public void FrameworkStatusComesFromTheDatabase()
        {
            // Each status field is read from the sample data.
            FWStatus status = Navigation.GetFrameworkStatus();
            Assert.Equal("SAMPLE-1", status.VersionKey);
            Assert.Equal("4.2.0", status.DatabaseVersion);
            Assert.Equal("20240105", status.ProductionDate);
            Assert.Equal("4.0.0.0", status.SoftwareVersion);
        }
    }
}
