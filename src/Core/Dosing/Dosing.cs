using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core.Dosing {
    /// <summary>
    /// This enumerator differentiates the two dose modules database tables.
    /// </summary>
    public enum DoseModule {
        /// <summary>
        /// Selects which dose data tables a query reads.
        /// </summary>
        MinMax,
        DRC
    }

    /// <summary>
    /// This enum defines the possible returned dose result statuses.
    /// </summary>
    public enum DoseScreenResultStatus {
        /// <summary>
        /// Unable to check.  The order doesn't check out(usuall dose amount or dose rate amount is zero).
        /// </summary>
        UnableToCheck_InvalidOrder,
        /// <summary>
        /// Within clinical dose individual.
        /// </summary>
        WithinClinical_IndividualDose,
        /// <summary>
        /// Exceeds daily not to exceed dose.
        /// </summary>
        ExceedsDailyNTE,
        /// <summary>
        /// Exceeds max individual dose.
        /// </summary>
        ExceedsMax,
        /// <summary>
        /// Exceeds high individual dose.
        /// </summary>
        ExceedsHigh,
        /// <summary>
        /// Below low individual dose.
        /// </summary>
        BelowLow,
        /// <summary>
        /// Data insufficient.  This is usually the result of no data being entered by the user on a screen.  (Typically, actually)
        /// </summary>
        UnableToCheck_NoDataProvided,
        /// <summary>
        /// Databank data is incomplete for this particular case
        /// </summary>
        UnableToCheck_NoDataAvailable,
        /// <summary>
        /// Unable to convert at least one units to another.
        /// </summary>
        UnableToCheck_NonComparableDataTypes,
        /// <summary>
        /// The drug or case is excluded from dose checking.
        /// </summary>
        UnableToCheck_Excluded,
        /// <summary>
        /// This case is not clinically supported, but it doesn't warrant a "Unable To Check"
        /// </summary>
        NotApplicable,
        /// <summary>
        /// Within clinical range without the individual-dose qualifier.
        /// </summary>
        WithinClinical,
        /// <summary>
        /// Within range when judged over a 24-hour administration.
        /// </summary>
        WithinClinical_24HourAdministration,
        /// <summary>
        /// Data exists, but the result needs a clinician's review instead of an automatic status.
        /// </summary>
        UnableToCheck_ClinicianReviewRequired
    }

    /// <summary>
    /// This enum specifies types of dose thresholds records.
    /// </summary>
    public enum DoseThresholdSetRecordType {
        /// <summary>
        /// Record shapes: low/high/max thresholds, low/max with a daily not-to-exceed dose, or a
        /// plain min/max.
        /// </summary>
        LowHighMax,
        LowMaxNTE,
        MinMax
    }

    /// <summary>
    /// Exposes the units a dose set uses and the patient parameters those units require.
    /// </summary>
    internal interface IDoseUOMs {
        UnitOfMeasure[] UnitsOfMeasure { get; }

        PatientParameterUnit[] PatientParameters { get; }
    }

    internal interface IEquivalent<T> {
        /// <summary>
        /// Determines if two objects are equivalent
        /// </summary>
        /// <param name="item">The other object to which this object is being compared.</param>
        /// <param name="digits">value to round the number to</param>
        /// <returns>true if equivalent, false if not equivalent</returns>
        bool Equivalent(T item, int digits = 28);
    }

    internal interface IRange<T> {
        /// <summary>
        /// True when the item lies within the range's bounds.
        /// </summary>
        bool IsWithinRange(T item);
    }

    internal interface IValidUnitsofMeasure {
        /// <summary>
        /// Units accepted for the value, to be checked before conversion.
        /// </summary>
        UnitOfMeasure[] GetValidUnits();
    }
}
