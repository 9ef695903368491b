/*
 * Checks the lookup of clinical quality measure entries in the sample database, by eMeasure ID and
 * by HL7 object identifier. The ID type is part of the key: the same text yields different entries
 * under each type.
 */
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core.Interoperability;
using Xunit;

namespace BrimeDex.DIF4.Tests
{
    /// <summary>
    /// Joining the "db" collection makes xUnit run these tests one at a time with the other
    /// database tests in that collection.
    /// </summary>
    [Collection("db")]
    public class ClinicalQualityMeasureTests
    {
        [Fact]
        public void LoadsAValueSetByEMeasureIdAndByOid()
        {
            ClinicalQualityMeasure[] byMeasure = ClinicalQualityMeasure.GetInstanceX("122", ClinicalQualityMeasureIDType.eMeasureID);
            Assert.Equal(new[] { "900101", "900102" }, byMeasure.Select(m => m.ConceptID));
            Assert.All(byMeasure, m => Assert.Equal("Controlling High Blood Pressure", m.Title));

            ClinicalQualityMeasure[] byOid = ClinicalQualityMeasure.GetInstance("2.16.840.1.999.2", ClinicalQualityMeasureIDType.HL7ObjectIdentifier);
            Assert.Equal("Ibuprofen 200 MG Oral Tablet", Assert.Single(byOid).ToString());
        }

        [Fact]
        public void SameTextUnderTheOtherIdTypeIsItsOwnEntry()
        {
            Assert.Equal(2, ClinicalQualityMeasure.GetInstance("122", ClinicalQualityMeasureIDType.eMeasureID).Length);
            Assert.Equal("900202", Assert.Single(ClinicalQualityMeasure.GetInstance("122", ClinicalQualityMeasureIDType.HL7ObjectIdentifier)).ConceptID);
            // A null ID gives an empty array, not an exception, while GetInstanceX on an unknown
            // ID throws IDNotFoundException.
            Assert.Empty(ClinicalQualityMeasure.GetInstance(null, ClinicalQualityMeasureIDType.eMeasureID));
            Assert.Throws<IDNotFoundException>(() => ClinicalQualityMeasure.GetInstanceX("999", ClinicalQualityMeasureIDType.eMeasureID));
        }
    }
}
