using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Collections.Generic;

using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
namespace BrimeDex.DIF4.Core.Dosing
{
        #region MonographSectionDosing Class

        /// <summary>
        /// Represents a Monograph Section
        /// </summary>
        public class MonographSectionDosing : MonographSection
        {
            internal MonographSectionDosing(MonographDosingSectionCode sectionCode, int sortOrder,
                LanguageTypeCode language, TextVersionCode textVersion, List<MonographLine> lines) :
                base(sectionCode, sortOrder, language, textVersion, lines)
            {
            }

            /// <summary>
            /// A line with FormatCode 1 starts a new line of text. All other lines are appended
            /// directly after the previous line with no separator.
            /// </summary>
            public override string GetSectionText()
            {
                StringBuilder sb = new StringBuilder();

                foreach (MonographLine line in lines)
                {
                    if (line.FormatCode == 1)
                        sb.Append(Environment.NewLine);

                    sb.Append(line.ToString());
                }
                return sb.ToString();
            }
        }
        #endregion
        #region PediatricWeightItem Class

        /// <summary>
        /// Represents a Weight Item
        /// </summary>
        public sealed class PediatricWeightItem
        {
            private PatientAgeRange patientAgeRange;
            private PatientWeight patientWeight;
            private GALRITIXGender patientGender;
            private decimal percentile;

            internal PediatricWeightItem(PatientWeight weight, PatientAgeRange agerange, GALRITIXGender gender, decimal percentile)
            {
                this.patientAgeRange = agerange;
                this.patientWeight = weight;
                this.patientGender = gender;
                this.percentile = percentile;
            }

            /// <summary>
            /// Gets the age range
            /// </summary>
            public PatientAgeRange AgeRange
            {
                get
                {
                    return patientAgeRange;
                }
            }

            /// <summary>
            /// Gets the weight
            /// </summary>
            public PatientWeight Weight
            {
                get
                {
                    return patientWeight;
                }
            }

            /// <summary>
            /// Gets the gender 
            /// </summary>
            public GALRITIXGender Gender
            {
                get
                {
                    return patientGender;
                }
            }

            /// <summary>
            /// Gets the percentile
            /// </summary>
            public decimal Percentile
            {
                get
                {
                    return percentile;
                }
            }
        }
        #endregion

        #region AgeOrDrugExclusionCode Class

        /// <summary>
        /// Defines the Age or Drug Exclusion Indication Code
        /// </summary>
        [Serializable]
        public sealed class AgeOrDrugExclusionCode : GALRITIXCode
        {
            /// <summary>
            /// This is the code type under which the exclusion codes are stored in the code
            /// definition table. Every lookup in this class is scoped to it.
            /// </summary>
            private const int GALRITIX_CODETYPE_ID = 507;

            /// <summary>
            /// The age exclusion code
            /// </summary>
            public static readonly AgeOrDrugExclusionCode AgeExclusion;

            private AgeOrDrugExclusionCode(GALRITIXCode code) : base(code) { }

            /// <summary>
            /// If code "0" cannot be found, type initialization fails, and every later use of this
            /// class throws TypeInitializationException.
            /// </summary>
            static AgeOrDrugExclusionCode()
            {
                try
                {
                    AgeExclusion = AgeOrDrugExclusionCode.GetInstanceX("0");
                }
                catch (IDNotFoundException id)
                {
                    throw (new System.Data.RowNotInTableException(
                        String.Format("It appears that the galritix_codedefinition is empty or missing a key value. " +
                        "Code {0} is required for this application!", id.UnivID), id));
                }
            }

            /// <summary>
            /// Gets a specified instance
            /// </summary>
            /// <param name="codeValue"></param>
            /// <returns></returns>
            public static AgeOrDrugExclusionCode GetInstance(string codeValue)
            {
                // This returns null for an unknown code, whereas GetInstanceX throws
                // IDNotFoundException.
                GALRITIXCode result = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);

                return (result == null) ? null : new AgeOrDrugExclusionCode(result);
            }

            /// <summary>
            /// Gets a specified instance
            /// </summary>
            /// <param name="codeValue"></param>
            /// <returns></returns>
            public static AgeOrDrugExclusionCode GetInstanceX(string codeValue)
            {
                return new AgeOrDrugExclusionCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
            }

            /// <summary>
            /// Gets all instances
            /// </summary>
            /// <returns></returns>
            public static AgeOrDrugExclusionCode[] GetAll()
            {
                List<AgeOrDrugExclusionCode> list = new List<AgeOrDrugExclusionCode>();

                foreach (GALRITIXCode obj in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
                    list.Add(new AgeOrDrugExclusionCode(obj));

                return list.ToArray();
            }
        }
        #endregion

        #region CreatinineClearanceLevel

        /// <summary>
        /// Represents creatinine clearance level.
        /// </summary>
        [Serializable]
        public sealed class CreatinineClearanceLevel : MeasuredAmountWrappedObject, IEquatable<CreatinineClearanceLevel>
        {
            /// <summary>
            /// Volume per minute
            /// </summary>
            public static readonly UnitOfMeasure MilliliterPerMinute;
            /// <summary>
            /// Volume per minute per surface area
            /// </summary>
            public static readonly UnitOfMeasure MilliliterPerMinutePer173m2;

            private static readonly UnitOfMeasure defaultUnitOfMeasure;
            private static readonly CreatinineClearanceLevelRange validRangeMilliterPerMinute;
            private static readonly CreatinineClearanceLevelRange validRangeMilliterPerMinute173m2;

            /// <summary>
            /// Both valid ranges are built with the unit fields assigned just above, so that order
            /// must be kept. An IDNotFoundException from a missing unit stops the class from
            /// loading.
            /// </summary>
            static CreatinineClearanceLevel()
            {
                try
                {
                    MilliliterPerMinute = UnitOfMeasure.GetInstanceX(195);
                    MilliliterPerMinutePer173m2 = UnitOfMeasure.GetInstanceX(832);

                    // The valid range is 0 to 150 mL/min, or 0 to 100 for the per-1.73 m² unit.
                    // The final true argument is passed to CreatinineClearanceLevelRange.
                    validRangeMilliterPerMinute = new CreatinineClearanceLevelRange(new CreatinineClearanceLevel(Decimal.Zero, MilliliterPerMinute), new CreatinineClearanceLevel(150.0m, MilliliterPerMinute), true);
                    validRangeMilliterPerMinute173m2 = new CreatinineClearanceLevelRange(new CreatinineClearanceLevel(Decimal.Zero, MilliliterPerMinutePer173m2), new CreatinineClearanceLevel(100.0m, MilliliterPerMinutePer173m2), true);
                }
                catch (IDNotFoundException id)
                {
                    throw (new System.Data.RowNotInTableException(
                        String.Format("It appears that the galritix_master_unit table is empty or missing a key value. " +
                        "Unit of Measure {0} is required for this application!", id.UnivID), id));
                }

                // This is assigned outside the try block, so it runs only if both unit lookups
                // succeeded.
                defaultUnitOfMeasure = MilliliterPerMinute;
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="amount">The creatinine clearance amount</param>
            /// <param name="uom">Must be Milliliter per Minute or Milliliter per Minute per 1.73 m2</param>
            public CreatinineClearanceLevel(decimal amount, UnitOfMeasure uom)
            {
                //Check for valid UOM's only
                if (!IsValidUnitOfMeasure(uom))
                {
                    throw (new System.Exception(String.Format(Utilities.GetResourceMessageString("CreatinineClearanceLevel_ArgumentException"), uom, defaultUnitOfMeasure)));
                }

                //Check for valid amounts that are not negative
                if (amount < decimal.Zero)
                {
                    // Zero is accepted, and only negative amounts are rejected.
                    throw (new System.ArgumentOutOfRangeException(String.Format(Utilities.GetResourceMessageString("CreatinineClearanceLevel_ArgumentOutOfRangeException"))
                        , "CreatinineClearanceLevel"));
                }

                measuredAmount = new MeasuredAmount(amount, uom);
            }

            /// <summary>
            /// Converts to a new CreatinineClearanceLevel object with the parameters applied.
            /// </summary>
            /// <param name="parameters">Parameters</param>
            /// <returns>A new CreatinineClearanceLevel object with the parameters applied, or the same if they cannot be applied.</returns>
            public CreatinineClearanceLevel ApplyPatientParameter(IPatientParameter[] parameters)
            {
                // Applying a parameter may change the unit. The constructor then checks the
                // result, so a unit other than the two valid ones throws.
                MeasuredAmount param = measuredAmount.ApplyPatientParameter(parameters, 28);

                // The amount is truncated toward zero instead of rounded. For example, 87.9
                // becomes 87.
                return new CreatinineClearanceLevel(Decimal.Truncate(param.Amount), param.Unit);
            }

            /// <summary>
            /// Converts to a new CreatinineClearanceLevel object with the parameter applied.
            /// </summary>
            /// <param name="parameter">Parameter</param>
            /// <returns>A new CreatinineClearanceLevel object with the parameter applied, or the same if it cannot be applied.</returns>
            public CreatinineClearanceLevel ApplyPatientParameter(IPatientParameter parameter)
            {
                return ApplyPatientParameter(new IPatientParameter[] { parameter });
            }

            /// <summary>
            /// Returns valid units of measure for this object.
            /// </summary>
            /// <returns>Valid units of measure.</returns>
            public static UnitOfMeasure[] GetValidUnitsOfMeasure()
            {
                return new UnitOfMeasure[] { MilliliterPerMinute, MilliliterPerMinutePer173m2 };
            }

            public override string ToString()
            {
                return String.Format(Utilities.GetResourceMessageString("CreatinineClearanceLevel_ToString"), IsNull ? "null" : ToMeasuredAmount().ToString());
            }

            /// <summary>
            /// Determines if the given unit of measure is valid for this object.
            /// </summary>
            /// <param name="uom">Unit of measure to check.</param>
            /// <returns>True if the given unit of measure is valid.</returns>
            public static bool IsValidUnitOfMeasure(UnitOfMeasure uom)
            {
                return (uom != null && GetValidUnitsOfMeasure().Contains(uom));
            }

            /// <summary>
            /// Gets the valid dosing range for the given unit of measure.
            /// </summary>
            /// <param name="uom">Unit of measure for the range.</param>
            /// <returns>Valid dosing range.</returns>
            public static CreatinineClearanceLevelRange GetValidDosingRange(UnitOfMeasure uom)
            {
                // A unit that passes the validity check always matches one of the two branches
                // below, so null is returned only for invalid or null units.
                if (uom != null && IsValidUnitOfMeasure(uom))
                {
                    if (uom.Equals(MilliliterPerMinute)) return validRangeMilliterPerMinute;
                    if (uom.Equals(MilliliterPerMinutePer173m2)) return validRangeMilliterPerMinute173m2;
                }

                return null;
            }

            public bool Equals(CreatinineClearanceLevel other)
            {
                if ((Object)other == null)
                    return false;
                
                // Equality compares the measured amount including its unit, so 60 mL/min and 60
                // mL/min/1.73 m² are not equal. GetHashCode is not overridden here.
                return other.ToMeasuredAmount().Equals(this.ToMeasuredAmount());
            }
        }
        #endregion
}
