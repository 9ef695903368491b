/*
 * Screens one ordered drug against one dose record and keeps five outcomes: single dose,
 * frequency, duration, lifetime maximum and daily dose threshold. It also keeps a list of dosing
 * messages. DoseScreenResultFactory turns a profile into one result set per drug. It validates the
 * input, filters dose records by patient and order data, and builds a DoseScreenResult for each
 * record that survives, or a record-less one that carries the reason no record applied. The
 * record-taking constructor runs either the DRC path, which calls five screen drivers in a fixed
 * order because later drivers read earlier outcomes, or the MinMax path, which screens only the
 * daily threshold. Derived amounts such as the single dose, the order total and the effective
 * daily threshold are computed on demand into shared fields and reused across checks, and
 * MessageFactory builds every outcome item with a status, resource-based text and a variance.
 */
namespace BrimeDex.DIF4.Screening.Dosing
{
    using BrimeDex.APIShared;
    using BrimeDex.APIShared.Content;
    using BrimeDex.DIF4.Core;
    using BrimeDex.DIF4.Core.Dosing;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents the result set of running a drug in screening
    /// </summary>
    /// <remarks>
    /// Use <see cref="ScreeningAPI" /> to get an instances
    /// </remarks>
    [Serializable()]
    public sealed class DoseScreenResult
    {
        /// <summary>
        /// Gets a value indicating if the product used as an order is Excluded from having dose data in the Clinical Decsion Support module
        /// if dose information is displayed.
        /// </summary>
        public bool IsExcluded { get { return (this.doseRecord == null || this.DoseRecord.IsExcluded); } }

        /// <summary>
        /// Number of decimal places used for rounding and for most comparisons in this class. A few
        /// places pass 28 instead, the largest precision Math.Round accepts for decimals. The
        /// continuous order total uses CLINICAL_PRECISION - 3, which is 2 places. Changing this
        /// value shifts every within, below and exceeds decision made at this precision, and it
        /// also changes which small doses round to zero and are reported as too precise.
        /// </summary>
        private const int CLINICAL_PRECISION = 5;
        /// <summary>
        /// Messages gathered by the constructors, doDRCLogic and the factory before construction.
        /// Order matters, because doDRCLogic puts hepatic and renal warnings ahead of the other
        /// record messages. The Messages property wraps a fresh array copy of this list on each
        /// call, so a caller that changes that array does not change this list.
        /// </summary>
        private List<DosingMessage> messages = new List<DosingMessage>();
        /// <summary>
        /// Written only by maxlifetimescreenRate when the order has a duration. It holds the
        /// continuous order total, plus any previously administered amount, that is compared
        /// against the lifetime limit.
        /// </summary>
        private DoseAmount maxLifetimeOrderAmount;
        /// <summary>
        /// Ordered dose after patient parameters have been applied, or after clinical rounding when
        /// none are needed. setSingleDoseReturnFalseOnFailure refreshes it. The order total, the
        /// effective threshold and the lifetime projections all read it, so the screens call that
        /// method before using them.
        /// </summary>
        private DoseAmount singleDoseAmount;
        /// <summary>
        /// Amount compared against threshold ranges. For continuous orders it is the ordered rate;
        /// for intermittent orders it is the per-day amount multiplied by doses per day. It is
        /// filled by setEffectiveDoseThreshodValue, returned by CalculatedDoseThresholdAmount, and
        /// can be replaced through that property's internal setter.
        /// </summary>
        private DoseAmount effectiveDoseThresholdAmount;
        /// <summary>
        /// Cache behind calculatedTotalOrderAmountNeverExpose. It is assigned only inside that
        /// getter and only while it is null, so it keeps whatever singleDoseAmount was when the
        /// getter was first read with dosing present.
        /// </summary>
        private DoseAmount totalOrderAmount;
        /// <summary>
        /// Cache for CalculatedTotalLifeTimeOrderAmount. It holds the previous amount plus the
        /// order total. It stays null when there is no previous amount, or when the previous
        /// amount's unit cannot be converted to the total's unit.
        /// </summary>
        private DoseAmount totalLifeTimeOrderAmount;
        /// <summary>
        /// Outcome of the daily dose-threshold check. It and the four result fields below are
        /// assigned on every constructor path: by the drivers, by doMinMaxLogic, or as an excluded,
        /// invalid-order or no-data status. The public properties can therefore be read without
        /// null checks once construction has finished.
        /// </summary>
        private DoseScreenResultItem doseThresholdResult;
        private DoseScreenResultItem frequencyRangeResult;
        private DoseScreenResultItem maxlifetimeResult;
        private DoseScreenResultItem durationRangeResult;
        private DoseScreenResultItem singleDoseResult;
        /// <summary>
        /// Selected record. It is null when an excluded record had no exclusion code, when a
        /// continuous DRC infusion is shorter than a day, or when doDRCLogic finds concomitant
        /// organ failure. The drivers read it as the source of every limit, and IsExcluded reports
        /// true while it is null.
        /// </summary>
        private DoseRecord doseRecord = null;
        private ScreenDrug drug = null;
        /// <summary>
        /// Patient profile. It supplies patient parameters through Utilities.GetPatientParameters,
        /// the age and organ levels, and the creatinine and hepatic values that doDRCLogic checks.
        /// </summary>
        private IProfile profile;

        /// <summary>
        /// Gets the dose threshold and dose requirement factor expected to not exceed value that a dose is either
        /// unable to be determined to be within clinical range of exceeding the highest listed upper limits.
        /// </summary>
        public DoseScreenResultItem DoseThresholdResult { get { return this.doseThresholdResult; } }

        /// <summary>
        /// Gets a result for the frequency ordered and if its with clinical range or exceeding.
        /// </summary>
        public DoseScreenResultItem FrequencyRangeResult { get { return this.frequencyRangeResult; } }

        /// <summary>
        /// Gets a result for the life time of order.
        /// </summary>
        public DoseScreenResultItem MaxLifeTimeResult { get { return this.maxlifetimeResult; } }

        /// <summary>
        /// Gets a result for the duration in the order and if it is with in clinical range and exceeding of duration of therapy.
        /// </summary>
        public DoseScreenResultItem DurationRangeResult { get { return this.durationRangeResult; } }

        /// <summary>
        /// Gets a result for the single dose ordered and if its with in clinical range and exceeding.
        /// </summary>
        public DoseScreenResultItem SingleDoseResult { get { return this.singleDoseResult; } }

        /// <summary>
        /// Gets the record of data that was selected based up on the profile and ordered product
        /// </summary>
        public DoseRecord DoseRecord { get { return this.doseRecord; } }

        /// <summary>
        /// Gets a reference to the drug object that was supplied to ScreeningAPI that this result set represents its self.
        /// </summary>
        public ScreenDrug OrderedDrug { get { return this.drug; } }
        /// <summary>
        /// A new DosingMessages is built on each read from a snapshot of the list, so messages
        /// added later by the constructor do not appear in a wrapper obtained earlier.
        /// </summary>
        public DosingMessages Messages { get { return new DosingMessages(this.messages.ToArray()); } }

        /// <summary>
        /// Gets a calculated total life time order amount that may be compared to the dose amount returned by the MaxLifeTime property. The value may be null.
        /// </summary>
        public DoseAmount CalculatedTotalLifeTimeOrderAmount
        {
            get
            {
                // Returns null unless the record is not MinMax and a single dose and an order
                // total exist. The order must have both frequency and duration, at least one side
                // of the lifetime limit must be set, and the maintenance-as-single-dose case must
                // not have left frequency under clinician review. A continuous DRC route without a
                // duration is also rejected.
                if (this.DoseRecord == null || this.DoseRecord.DoseModule == DoseModule.MinMax || this.singleDoseAmount == null ||
                    (this.isMaintenanceDoseAsSingleDose && this.FrequencyRangeResult.Status == DoseScreenResultStatus.UnableToCheck_ClinicianReviewRequired) ||
                    this.calculatedTotalOrderAmountNeverExpose == null || (this.isContinuousRecordDRC && !this.OrderedDrug.Dosing.HasDuration) ||
                    (!this.drug.Dosing.HasDuration || !this.drug.Dosing.HasFrequency) ||
                    ((this.DoseRecord.MaxLifetimeDoses.Form == null || this.DoseRecord.MaxLifetimeDoses.Form.IsNull) && (this.DoseRecord.MaxLifetimeDoses.Metric == null || this.DoseRecord.MaxLifetimeDoses.Metric.IsNull)))
                {
                    return null;
                }

                // The previous amount is added only when it exists and its unit converts to the
                // order total's unit. The sum is stored once and reused on later reads. Example:
                // 200 mg previously given plus a 4500 mg order total gives 4700 mg in the total's
                // unit.
                if (this.totalLifeTimeOrderAmount == null && this.OrderedDrug.Dosing.HasPreviouslyAdministeredAmount
                    && this.OrderedDrug.Dosing.PreviouslyAdministeredAmount.Unit.IsConvertible(this.calculatedTotalOrderAmountNeverExpose.Unit))
                {
                    this.totalLifeTimeOrderAmount = new DoseAmount(this.OrderedDrug.Dosing.PreviouslyAdministeredAmount.ConvertX(this.calculatedTotalOrderAmountNeverExpose.Unit, 28).Amount + this.calculatedTotalOrderAmountNeverExpose.Amount, this.calculatedTotalOrderAmountNeverExpose.Unit);
                }

                // With no previous amount, the lifetime total is just the order total. When a
                // previous amount exists but could not be converted, the cache stays null and the
                // last return yields null.
                if (!this.OrderedDrug.Dosing.HasPreviouslyAdministeredAmount)
                {
                    return this.calculatedTotalOrderAmountNeverExpose;
                }

                return this.totalLifeTimeOrderAmount;
            }
        }

        /// <summary>
        /// Gets the calculated simple dose amount from the user data. This may return null.
        /// </summary>
        public DoseAmount SingleDoseAmount { get { return this.singleDoseAmount; } }

        /// <summary>
        /// Gets the calculated dose threshold amount that is expected to be no exceeding. This may return null.
        /// </summary>
        public DoseAmount CalculatedDoseThresholdAmount
        {
            get
            {
                // No threshold is offered without a usable record. None is offered either when
                // frequency screening flagged the maintenance-as-single-dose case for clinician
                // review, so message builders that call this property get null in those cases.
                if (this.DoseRecord == null || this.DoseRecord.IsExcluded || (this.isMaintenanceDoseAsSingleDose && this.FrequencyRangeResult.Status == DoseScreenResultStatus.UnableToCheck_ClinicianReviewRequired))
                {
                    return null;
                }

                // The value is computed on first use only. setEffectiveDoseThreshodValue leaves
                // the field untouched when singleDoseAmount is still null, so this getter can
                // still return null even after the call.
                if (this.effectiveDoseThresholdAmount == null)
                {
                    this.setEffectiveDoseThreshodValue();
                }

                return this.effectiveDoseThresholdAmount;
            }

            // Lets other code inside the assembly replace the computed threshold. A later
            // lowHighMaxScreen or lowMaxNTEScreen recomputes it unconditionally, which overwrites
            // any value set here.
            internal set
            {
                this.effectiveDoseThresholdAmount = value;
            }
        }

        /// <summary>
        /// A threshold counts as missing when the object itself, or any of Low, High and Max, is
        /// null. NTE is not part of this test, so a record on the Low/Max/NTE layout is screened
        /// only when its High value is also non-null.
        /// </summary>
        private bool dosethresholdIsNull(DoseThreshold value)
        {
            return (value == null || value.Low == null || value.High == null || value.Max == null);
        }

        /// <summary>
        /// Applies the patient parameter.
        /// </summary>
        /// <param name="amount">The amount.</param>
        /// <param name="item">The item.</param>
        /// <returns>The amount with the patient parameter applied.</returns>
        private DoseAmount applyPatientParameter(DoseAmount amount, ref DoseScreenResultItem item)
        {
            // Only units flagged as needing a patient parameter are changed. Any other amount is
            // returned as given, without clinical rounding, so callers compare record limits in
            // their stored precision.
            if (amount.Unit.IsPatientParameterRequired == false) // if patient parameter is not required just return the input parameter
            {
                return amount;
            }

            // if the patient profile, doesn't have the required field, but it was required, then return null to generate messages
            if (PatientParameterUnit.HasRequiredField(amount.Unit, profile) == false)
            {
                // Failure is reported through item, and the amount is null in that case. Callers
                // must test item before they use the amount. item is never reset to null here, so
                // a message already in item when the call is made also makes the caller return
                // early.
                item = MessageFactory.MissingPatientParameter(this.drug, PatientParameterUnit.GetInstance(amount.Unit));
                return null;
            }

            // else, calculated using patient parameters
            amount = amount.ApplyPatientParameter(Utilities.GetPatientParameters(this.profile), CLINICAL_PRECISION);
            // Parameter-based limits are resolved at CLINICAL_PRECISION, so a record limit and the
            // ordered dose resolved from the same profile are rounded the same way before they are
            // compared.
            return amount;
        }

        /// <summary>
        /// Applies the standard of clinical rounding to the amount.
        /// </summary>
        /// <param name="amount">The amount.</param>
        /// <returns>The amount with clinical rounding applied to the amount</returns>
        private static DoseAmount applyClinicalRounding(DoseAmount amount)
        {
            // Rounds with Math.Round's default midpoint-to-even rule. 0.1234567 becomes 0.12346,
            // and 0.000004 becomes 0. A zero result is what the too-precise checks in
            // setSingleDoseReturnFalseOnFailure and the threshold screens detect.
            return new DoseAmount(Math.Round(amount.Amount, CLINICAL_PRECISION), amount.Unit);
        }

        /// <summary>
        /// Gets the message unit of the amount, if this unit has a parameter incorporated unit, then that unit is returned, if not, the regular unit from the amount is retrieved.
        /// </summary>
        /// <param name="amount">The amount.</param>
        /// <returns>The associated unit.</returns>
        private static UnitOfMeasure getMessageUnit(DoseAmount amount)
        {
            return getMessageUnit(amount.Unit);
        }

        /// <summary>
        /// Gets the message unit of the unit of measure, if it has a parameter incorporated unit, then return that unit.
        /// </summary>
        /// <param name="uom">The unit of measure to query its parameter incorporated unit</param>
        /// <returns>The parameter incorporated unit, or if it doesn't have one the specified parameter.</returns>
        private static UnitOfMeasure getMessageUnit(UnitOfMeasure uom)
        {
            // A unit that carries a parameter-incorporated unit is shown through that unit. The
            // message builders use this to name both sides of a non-comparable pair in the text.
            if (uom.ParameterIncorporatedUnit != null)
            {
                return uom.ParameterIncorporatedUnit;
            }

            return uom;
        }

        /// <summary>
        /// Multiplies the dose amount.
        /// </summary>
        /// <param name="da">The dose amount.</param>
        /// <param name="multiply">The factory to multiply the amount of the dose amount.</param>
        /// <returns>The dose amount with the amount multipled.</returns>
        private static DoseAmount multiplyDoseAmount(DoseAmount da, decimal multiply)
        {
            // The unit is kept as it is. Multiplying 500 mg by 3 doses per day gives 1500 still
            // labelled mg, so callers that need a per-day unit convert to a rate first, as
            // setEffectiveDoseThreshodValue does.
            return new DoseAmount(da.Amount * multiply, da.Unit);
        }

        /// <summary>
        /// Sets the single dose return false on failure.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>True if item was set, false otherwise.</returns>
        private bool setSingleDoseReturnFalseOnFailure(ref DoseScreenResultItem item)
        {
            // Returns true only when the ordered dose unit needs a patient parameter that the
            // profile does not supply; item then holds the missing-parameter result. This test
            // runs only while singleDoseAmount is still null or is itself parameter-based.
            if (this.singleDoseAmount == null || this.singleDoseAmount.Unit.IsPatientParameterRequired)
            {               
                if (this.OrderedDrug.Dosing.DoseAmount.Unit.IsPatientParameterRequired)
                {
                    if (PatientParameterUnit.HasRequiredField(this.OrderedDrug.Dosing.DoseAmount.Unit, this.profile) == false)
                    {
                        item = MessageFactory.MissingPatientParameter(this.drug, PatientParameterUnit.GetInstance(this.OrderedDrug.Dosing.DoseAmount.Unit));
                        return true;
                    }
                }
            }

            // singleDoseAmount is recomputed on each call. A parameter-based dose is resolved
            // against the profile at CLINICAL_PRECISION, and any other dose is only rounded, so
            // later calculations see the current profile values.
            IPatientParameter[] patientParameters = Utilities.GetPatientParameters(profile);
            if (this.OrderedDrug.Dosing.DoseAmount.Unit.IsPatientParameterRequired)
            {
                this.singleDoseAmount = this.OrderedDrug.Dosing.DoseAmount.ApplyPatientParameter(patientParameters, CLINICAL_PRECISION);
            }
            else
            {
                this.singleDoseAmount = applyClinicalRounding(this.OrderedDrug.Dosing.DoseAmount);
            }

            // A dose that rounds to zero at 5 places, such as 0.000001 mg, puts a too-precise
            // result in item but still returns false. singleDoseScreenRun and
            // minMaxDoseThresholdScreen pass the same item on to applyPatientParameter, and that
            // check then returns this message.
            if (this.singleDoseAmount.Amount.Equals(Decimal.Zero))
            {
                item = MessageFactory.SingleDoseMessage.UnableToCheck_ClinicanReviewRequired_UnitsAreTooPrecise(this.drug, this.profile, this.DoseRecord, this.OrderedDrug.Dosing.DoseAmount.ApplyPatientParameter(patientParameters, CLINICAL_PRECISION));
                return false; 
            }

            return false;
        }

        /// <summary>
        /// Total amount for the whole order. It is worked out once into totalOrderAmount and
        /// returned with clinical rounding. It is null when the drug has no dosing, or when a
        /// continuous order has no duration.
        /// </summary>
        private DoseAmount calculatedTotalOrderAmountNeverExpose
        {
            get
            {
                // The first read fixes the value, and continuous and frequency-based branches need
                // singleDoseAmount. setSingleDoseReturnFalseOnFailure therefore has to run before
                // anything reads this property.
                if (this.totalOrderAmount == null && this.drug.HasDosing)
                {
                    if (this.drug.Dosing.IsContinuous(this.DoseRecord.DoseModule))
                    {
                        if (this.OrderedDrug.Dosing.HasDuration)
                        {
                            // Continuous total: the rate times the duration expressed in the
                            // rate's time unit, rounded to 2 places and labelled with the rate's
                            // amount unit. Example: 2 mg/hour over a duration whose
                            // ConversionRatio to hours is 72 gives 144 mg.
                            this.totalOrderAmount = new DoseAmount(Math.Round((this.singleDoseAmount.Amount * this.OrderedDrug.Dosing.Duration.Unit.ConversionRatio(this.singleDoseAmount.Unit.Component2)), CLINICAL_PRECISION - 3), this.singleDoseAmount.Unit.Component1);
                        }
                    }
                    else if (this.drug.Dosing.HasFrequency && this.drug.Dosing.HasDuration && this.singleDoseAmount != null)
                    {
                        // Intermittent total: dose × doses per day × days, where a partial day
                        // counts as a whole extra day. Example: 500 mg three times daily for 2.5
                        // days uses 3 days and gives 4500 mg. A duration of exactly 2 days stays
                        // at 2.
                        this.totalOrderAmount = multiplyDoseAmount(
                            multiplyDoseAmount(this.singleDoseAmount, this.OrderedDrug.Dosing.Frequency.DosesPerDay.Amount),
                            ((this.drug.Dosing.Duration.DurationInDays % 1.0M) > Decimal.Zero) ?
                            Math.Truncate(this.drug.Dosing.Duration.DurationInDays) + 1.0M : this.drug.Dosing.Duration.DurationInDays);

                        // Frequencies below one dose a day can make the product smaller than one
                        // dose. For example, 500 mg at 0.5 doses per day for 1 day gives 250 mg,
                        // so the total is raised back to the single 500 mg.
                        if (this.totalOrderAmount.IsLessThan(this.singleDoseAmount, 28))
                        {
                            this.totalOrderAmount = this.singleDoseAmount;
                        }
                    }
                    else if (this.drug.Dosing.HasFrequency && this.singleDoseAmount != null)
                    {
                        // Without a duration, the total covers one day of dosing, using
                        // DoseScreeningDosesPerDay rather than Frequency.DosesPerDay as the
                        // multiplier.
                        this.totalOrderAmount = multiplyDoseAmount(this.singleDoseAmount, this.OrderedDrug.Dosing.Frequency.DoseScreeningDosesPerDay.Amount);

                        // When the total converts to the single dose's unit with a clinical value,
                        // the amounts are compared directly and a smaller total is replaced by the
                        // single dose. Otherwise one unit of each is compared to make the same
                        // decision.
                        if (this.totalOrderAmount.IsConvertibleResultingInClinicalValue(this.singleDoseAmount.Unit) && this.totalOrderAmount.IsLessThan(this.singleDoseAmount, 28))
                        {
                            this.totalOrderAmount = this.singleDoseAmount;
                        }
                        else
                        {
                            MeasuredAmount tempTotalOrder = new MeasuredAmount(1.0M, this.totalOrderAmount.Unit);
                            MeasuredAmount tempSingleOrder = new MeasuredAmount(1.0M, this.singleDoseAmount.Unit);
                            if (tempTotalOrder.IsLessThan(tempSingleOrder, 28))
                            {
                                this.totalOrderAmount = this.singleDoseAmount;
                            }
                        }
                    }
                    else
                    {
                        // With no frequency, the order is treated as one administration, so the
                        // total equals the single dose. This also covers a null singleDoseAmount,
                        // which leaves the total null.
                        this.totalOrderAmount = this.singleDoseAmount;
                    }
                }

                if (this.totalOrderAmount != null)
                {
                    return applyClinicalRounding(this.totalOrderAmount);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// True only when the selected record's clinical route is continuous. A missing record or
        /// route counts as not continuous.
        /// </summary>
        private bool isContinuousRecordDRC { get { return this.DoseRecord != null && this.DoseRecord.ClinicalRoute != null && this.DoseRecord.ClinicalRoute.IsContinuous; } }

        /// <summary>
        /// True as soon as any unit that uom converts to is a rate. minMaxDoseThresholdScreen uses
        /// this to skip its frequency requirement for orders that can be read as a rate.
        /// </summary>
        private bool isMinMaxRate(UnitOfMeasure uom)
        {
            foreach (UnitOfMeasure rateCapable in uom.GetConvertibleUnitsOfMeasure())
            {
                if (rateCapable.IsRate)
                {
                    return true;
                }
            }

            return false;
        }

        private bool isMaintenanceDoseAsSingleDose
        {
            get
            {
                // The case needs a maintenance-type record whose duration range is a single day,
                // with frequency ranges present and a route that is not continuous. If any of
                // these is missing, the case does not apply.
                if (this.DoseRecord == null || this.DoseRecord.FrequencyRanges == null || this.DoseRecord.DoseType == null || this.DoseRecord.DoseType.Equals(DoseType.Maintenance) == false
                    || this.DoseRecord.Durations == null || this.DoseRecord.Durations.IsSingleDayDuration == false || isContinuousRecordDRC == true)
                {
                    return false;
                }

                // The once-daily test uses the frequency range on the same side, form or metric,
                // as the ordered dose unit. A missing range on that side means the case does not
                // apply.
                if (this.OrderedDrug.Dosing.IsDoseFormUnit)
                {
                    return this.DoseRecord.FrequencyRanges.Form != null && this.DoseRecord.FrequencyRanges.Form.IsOnceDaily;
                }

                return this.DoseRecord.FrequencyRanges.Metric != null && this.DoseRecord.FrequencyRanges.Metric.IsOnceDaily;
            }
        }

        private void setEffectiveDoseThreshodValue()
        {
            if (this.singleDoseAmount != null)
            {
                // A continuous order is already a rate, so it is compared with the limits exactly
                // as ordered.
                if (this.OrderedDrug.Dosing.IsContinuous(this.DoseRecord.DoseModule))
                {
                    this.effectiveDoseThresholdAmount = this.singleDoseAmount;
                }
                else if (this.OrderedDrug.Dosing.HasFrequency)
                {
                    // An intermittent order becomes a per-day rate and is then multiplied by doses
                    // per day. Example: a per-day amount of 250 with 4 doses per day gives 1000 in
                    // the per-day unit. With no frequency and no continuous order, the field keeps
                    // its previous value.
                    this.effectiveDoseThresholdAmount = this.singleDoseAmount.ConvertToRate(UnitOfMeasure.Day, CLINICAL_PRECISION);

                    // If the multiplication throws, the threshold becomes zero in the per-day
                    // unit. lowHighMaxScreen and minMaxDoseThresholdScreen then report that zero
                    // as too precise and needing clinician review.
                    try
                    {
                        this.effectiveDoseThresholdAmount = new DoseAmount(this.effectiveDoseThresholdAmount.Amount * this.drug.Dosing.Frequency.DoseScreeningDosesPerDay.Amount, this.effectiveDoseThresholdAmount.Unit);
                    }
                    catch (Exception)
                    {
                        this.effectiveDoseThresholdAmount = new DoseAmount(.0M, this.effectiveDoseThresholdAmount.Unit);
                    }
                }
            }
        }

        private void drcDoseThresholdScreenDriver()
        {
            // A record with no threshold ranges at all cannot be screened on daily amount.
            if (this.DoseRecord.DoseThresholdRanges == null)
            {
                this.doseThresholdResult = MessageFactory.UnableToCheck_NoDataAvailable(this.drug);
                return;
            }

            // If the Maintenance Dose definition is used as a basis for screening against a Single Dose OR Intermittent Dose Range,
            // DIF should flag the detail such that clinician review is required and alerts are NOT triggered automatically.
            if (this.isMaintenanceDoseAsSingleDose && this.FrequencyRangeResult.Status == DoseScreenResultStatus.UnableToCheck_ClinicianReviewRequired)
            {
                // doDRCLogic runs this driver last because this check reads FrequencyRangeResult,
                // which frequencyScreenDriver sets to clinician review for the
                // maintenance-as-single-dose case.
                this.doseThresholdResult = MessageFactory.DoseThresholdMessages.UnableToCheck_ClinicianReviewRequired_MaintenanceDoseAsASingelDose(this.drug, this.profile, this.DoseRecord);
                return;
            }

            // The side that matches the ordered unit family is screened. The other side is passed
            // along so that doseThresholdInitialize can tell no data from data held only in the
            // other unit family.
            if (this.drug.Dosing.IsDoseFormUnit)
            {
                this.doseThresholdResult = this.doseThresholdInitialize(this.DoseRecord.DoseThresholdRanges.Form, this.DoseRecord.DoseThresholdRanges.Metric);
                return;
            }

            this.doseThresholdResult = this.doseThresholdInitialize(this.DoseRecord.DoseThresholdRanges.Metric, this.DoseRecord.DoseThresholdRanges.Form);
        }

        private DoseScreenResultItem doseThresholdInitialize(DoseThreshold focusedrange, DoseThreshold other)
        {
            // Both sides missing means the record has no threshold data. Only the focused side
            // missing means the limits exist only in the other unit family, which is reported as
            // non-comparable.
            if (this.dosethresholdIsNull(focusedrange) && this.dosethresholdIsNull(other))
            {
                return MessageFactory.UnableToCheck_NoDataAvailable(this.drug);
            }

            if (this.dosethresholdIsNull(focusedrange))
            {
                return MessageFactory.DoseThresholdMessages.UnableToCheck_NonComparableDataTypes(OrderedDrug, this.profile, this.DoseRecord);
            }

            // The record route and the order must agree on being continuous. A continuous order
            // against an intermittent record, or the reverse, is reported as non-comparable.
            if ((this.isContinuousRecordDRC && this.OrderedDrug.Dosing.IsContinuous(DoseModule.DRC) == false) ||
                (isContinuousRecordDRC == false && this.OrderedDrug.Dosing.IsContinuous(DoseModule.DRC)))
            {
                return MessageFactory.DoseThresholdMessages.UnableToCheck_NonComparableDataTypes(this.drug, this.profile, this.DoseRecord);
            }

            // An intermittent order needs a frequency, because the daily amount is the dose times
            // doses per day.
            if (this.OrderedDrug.Dosing.IsContinuous(DoseModule.DRC) == false && this.OrderedDrug.Dosing.HasFrequency == false)
            {
                return MessageFactory.DoseThresholdMessages.UnableToCheck_NoDataProvidedFrequency(drug, this.profile, this.DoseRecord);
            }

            // Refreshes singleDoseAmount for the range screens. item is local here and is not
            // passed on, so only a missing patient parameter (a true return) stops screening at
            // this point.
            DoseScreenResultItem item = null;
            if (this.setSingleDoseReturnFalseOnFailure(ref item))
            {
                return item;
            }

            // Records that are not of the LowHighMax type carry an NTE value, so they are screened
            // on Low, Max and NTE instead.
            if (focusedrange.RecordType != DoseThresholdSetRecordType.LowHighMax)
            {
                // Records not on the LowHighMax layout are screened on Low, Max and NTE. Records
                // on that layout use Low, High and Max.
                return lowMaxNTEScreen(focusedrange);
            }

            return this.lowHighMaxScreen(focusedrange);
        }

        private DoseScreenResultItem lowHighMaxScreen(DoseThreshold focusedrange)
        {
            DoseScreenResultItem item = null;
            // Each limit is resolved for this patient in the order Max, High, Low. The first
            // missing patient parameter returns its message before any comparison is made.
            DoseAmount max = applyPatientParameter(focusedrange.Max, ref item);
            if (item != null)
            {
                return item;
            }
            DoseAmount high = applyPatientParameter(focusedrange.High, ref item);
            if (item != null)
            {
                return item;
            }
            DoseAmount low = applyPatientParameter(focusedrange.Low, ref item);
            if (item != null)
            {
                return item;
            }

            // Recomputed unconditionally, so the comparisons below use the singleDoseAmount that
            // was just refreshed rather than a value cached by an earlier read.
            setEffectiveDoseThreshodValue();

            // Every limit must be comparable with the daily amount. The first that is not gives a
            // too-precise result when the units convert and a non-comparable result when they do
            // not, as decided in UnableToCheck_NonComparableDataTypes_SameRecordSide.
            DoseAmount[] set = new DoseAmount[] { low, high, max };
            foreach (DoseAmount amount in set)
            {
                if (amount.IsComparable(this.effectiveDoseThresholdAmount) == false)
                {
                    return MessageFactory.DoseThresholdMessages.UnableToCheck_NonComparableDataTypes_SameRecordSide(this.drug, this.profile, this.doseRecord, amount, this.effectiveDoseThresholdAmount == null ? this.drug.Dosing.DoseAmount : this.effectiveDoseThresholdAmount);
                }
            }

            // A daily amount that rounded to zero cannot be ranked against the limits, so it goes
            // to clinician review instead.
            if (this.CalculatedDoseThresholdAmount.Amount.Equals(.0M))
            {
                return MessageFactory.DoseThresholdMessages.UnableToCheck_ClinicanReviewRequired_UnitsAreTooPrecise(this.drug, this.profile, this.doseRecord, low, this.CalculatedDoseThresholdAmount);
            }

            // check if the low value is convertible to the high, if not make a note about that in the message.
            if (low.IsConvertibleResultingInClinicalValue(high.Unit) == false)
            {
                // Low must convert to High. The pairs Low/Max and Max/High are checked the same
                // way below, so the three limits are known to be mutually comparable before their
                // order is tested.
                return MessageFactory.DoseThresholdMessages.UnableToCheck_NonComparableDataTypes_SameRecordSide(this.drug, this.profile, this.DoseRecord, high, low);
            }
            if (low.IsConvertibleResultingInClinicalValue(max.Unit) == false)
            {
                return MessageFactory.DoseThresholdMessages.UnableToCheck_NonComparableDataTypes_SameRecordSide(this.drug, this.profile, this.DoseRecord, max, low);
            }
            if (max.IsConvertibleResultingInClinicalValue(high.Unit) == false)
            {
                return MessageFactory.DoseThresholdMessages.UnableToCheck_NonComparableDataTypes_SameRecordSide(this.drug, this.profile, this.DoseRecord, high, max);
            }

            // Exceeding Max is checked first and wins whatever the order of the limits. Example:
            // with Low, High and Max of 10, 20 and 30 mg/day, an amount of 35 mg/day gives
            // ExceedsMax.
            if (this.effectiveDoseThresholdAmount.IsGreaterThan(max, CLINICAL_PRECISION))
            {
                return MessageFactory.DoseThresholdMessages.ExceedsMax(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, max, focusedrange);
            }
            else if ((low).IsGreaterThan(max, CLINICAL_PRECISION) && high.IsGreaterThan(max, CLINICAL_PRECISION))
            {
                // Here Low and High are both above Max, so Max is the only usable value. An amount
                // equal to Max is within, and a lower amount gets BelowTheOnlyValueForDosing.
                // Higher amounts were already caught above.
                if (this.effectiveDoseThresholdAmount.Equivalent(max, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.WithinClinical(this.drug, this.profile, this.DoseRecord);
                }
                else if (this.effectiveDoseThresholdAmount.IsLessThan(max, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.BelowTheOnlyValueForDosing(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, max);
                }
            }
            else if ((low).IsLessThanOrEqualTo(high, CLINICAL_PRECISION) && high.IsLessThanOrEqualTo(max, CLINICAL_PRECISION))
            {
                // Normal layout, Low ≤ High ≤ Max. With limits of 10, 20 and 30: an amount below
                // 10 is below low, 10 to 20 is within, and above 20 up to 30 exceeds high.
                // Anything above 30 was already handled.
                if (this.effectiveDoseThresholdAmount.IsLessThan(low, CLINICAL_PRECISION))
                {
                    // When Low, High and Max coincide and the range carries patient parameters,
                    // the single-value wording is used instead of the low/high range wording.
                    if (low.Equivalent(high, CLINICAL_PRECISION) && high.Equivalent(max, CLINICAL_PRECISION) && focusedrange.PatientParameters.Count<PatientParameterUnit>() > 0)
                    {
                        return MessageFactory.DoseThresholdMessages.BelowTheOnlyValueForDosing(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, low);
                    }
                    return MessageFactory.DoseThresholdMessages.BelowLowLowHighMax(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, low, high, focusedrange.Low, focusedrange.High);
                }
                else if (this.effectiveDoseThresholdAmount.IsGreaterThanOrEqualTo(low, CLINICAL_PRECISION) && this.effectiveDoseThresholdAmount.IsLessThanOrEqualTo(high, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.WithinClinical(this.drug, this.profile, this.DoseRecord);
                }
                else if (this.effectiveDoseThresholdAmount.IsGreaterThan(high, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.ExceedsHigh(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, focusedrange.High);
                }
            }
            else if (low.IsLessThanOrEqualTo(max, 28) && high.IsGreaterThan(max, 28))
            {
                // High above Max: Max takes High's place as the upper bound. With Low 10, High 50
                // and Max 30, amounts from 10 to 30 are within. The branch test itself compares at
                // 28 places rather than CLINICAL_PRECISION.
                if (this.effectiveDoseThresholdAmount.IsLessThan(low, CLINICAL_PRECISION) && low.Equivalent(max, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.BelowTheOnlyValueForDosing(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, low);
                }
                else if (this.effectiveDoseThresholdAmount.IsLessThan(low, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.BelowLowLowHighMax(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, low, max, focusedrange.Low, focusedrange.Max);
                }
                else if (this.effectiveDoseThresholdAmount.IsGreaterThanOrEqualTo(low, CLINICAL_PRECISION) && this.effectiveDoseThresholdAmount.IsLessThanOrEqualTo(max, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.WithinClinical(this.drug, this.profile, this.DoseRecord);
                }
            }
            else if (low.IsGreaterThan(high, CLINICAL_PRECISION) && high.IsLessThanOrEqualTo(max, CLINICAL_PRECISION))
            {
                // Low above High, for example 25, 20 and 30: High acts as the usual value. An
                // amount equal to High is within. Reaching Low is also within when only Low needs
                // a patient parameter.
                if ((this.effectiveDoseThresholdAmount.Equivalent(high, CLINICAL_PRECISION)) || 
                    (this.effectiveDoseThresholdAmount.IsGreaterThanOrEqualTo(low, CLINICAL_PRECISION) && focusedrange.Low.Unit.IsPatientParameterRequired && !focusedrange.High.Unit.IsPatientParameterRequired))
                {
                    return MessageFactory.DoseThresholdMessages.WithinClinical(this.drug, this.profile, this.DoseRecord);
                }
                else if (focusedrange.Low.Unit.IsPatientParameterRequired && (high.Equivalent(max, CLINICAL_PRECISION) && this.effectiveDoseThresholdAmount.IsLessThan(high, CLINICAL_PRECISION)))
                {
                    return MessageFactory.DoseThresholdMessages.BelowTheOnlyValueForDosing(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, high);
                }
                else if (focusedrange.Low.Unit.IsPatientParameterRequired == false && this.effectiveDoseThresholdAmount.IsLessThan(high, CLINICAL_PRECISION))
                {
                    // The remaining below-High cases choose their wording by whether Low needs a
                    // patient parameter. Without one, the usual-value message is used. With one,
                    // the single-value or range message is used depending on whether High equals
                    // Max.
                    return MessageFactory.DoseThresholdMessages.BelowLowUsualValue(this.drug, this.profile, this.DoseRecord, effectiveDoseThresholdAmount, high, focusedrange);
                }
                else if (focusedrange.Low.Unit.IsPatientParameterRequired && this.effectiveDoseThresholdAmount.IsLessThan(high, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.BelowLowLowHighMax(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, high, high, focusedrange.High, focusedrange.High);
                }
                else if (this.effectiveDoseThresholdAmount.IsGreaterThanOrEqualTo(high, CLINICAL_PRECISION) && this.effectiveDoseThresholdAmount.IsLessThanOrEqualTo(max, CLINICAL_PRECISION))
                {
                    // From High up to Max is reported as exceeding the high value only, with the
                    // record's High and Max shown.
                    return MessageFactory.DoseThresholdMessages.ExceedsHighOnlyHigh(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, high, focusedrange);
                }
            }

            // Any combination of limits and amount that no branch above matched ends as no data
            // available, not as within range.
            return MessageFactory.UnableToCheck_NoDataAvailable(this.drug);
        }

        private DoseScreenResultItem lowMaxNTEScreen(DoseThreshold focusedrange)
        {
            DoseScreenResultItem item = null;
            // Same order of resolution as lowHighMaxScreen, with NTE in place of High: Max, then
            // NTE, then Low. The first missing patient parameter ends the screen.
            DoseAmount max = applyPatientParameter(focusedrange.Max, ref item);
            if (item != null)
            {
                return item;
            }
            DoseAmount nte = applyPatientParameter(focusedrange.NTE, ref item);
            if (item != null)
            {
                return item;
            }
            DoseAmount low = applyPatientParameter(focusedrange.Low, ref item);
            if (item != null)
            {
                return item;
            }

            setEffectiveDoseThreshodValue();

            // Each of Low, Max and NTE must be comparable with the daily amount. The first that is
            // not is reported through the same-record-side builder.
            DoseAmount[] set = new DoseAmount[] { low, max, nte };
            foreach (DoseAmount amount in set)
            {
                if (amount.IsComparable(this.effectiveDoseThresholdAmount) == false)
                {
                    return MessageFactory.DoseThresholdMessages.UnableToCheck_NonComparableDataTypes_SameRecordSide(this.drug, this.profile, this.DoseRecord, amount, this.effectiveDoseThresholdAmount);
                }
            }

            // check if the low value is convertible to the high
            if (low.IsConvertibleResultingInClinicalValue(nte.Unit) == false)
            {
                return MessageFactory.DoseThresholdMessages.UnableToCheck_NonComparableDataTypes_SameRecordSide(this.drug, this.profile, this.DoseRecord, nte, low);
            }
            // The pairs Low/Max and Max/NTE must also convert to clinical values, so all three
            // limits can be ranked against each other.
            if (low.IsConvertibleResultingInClinicalValue(max.Unit) == false)
            {
                return MessageFactory.DoseThresholdMessages.UnableToCheck_NonComparableDataTypes_SameRecordSide(this.drug, this.profile, this.DoseRecord, max, low);
            }
            if (max.IsConvertibleResultingInClinicalValue(nte.Unit) == false)
            {
                return MessageFactory.DoseThresholdMessages.UnableToCheck_NonComparableDataTypes_SameRecordSide(this.drug, this.profile, this.DoseRecord, nte, max);
            }

            // Exceeding the daily not-to-exceed value is checked first, at 28 places. Example:
            // with Low, Max and NTE of 10, 20 and 25 mg/day, 26 mg/day gives ExceedsDailyNTE. The
            // message shows CalculatedDoseThresholdAmount.
            if (this.effectiveDoseThresholdAmount.IsGreaterThan(nte, 28))
            {
                return MessageFactory.DoseThresholdMessages.ExceedsDailyNTE(this.drug, this.profile, this.DoseRecord, this.CalculatedDoseThresholdAmount, nte, focusedrange);
            }
            else if (low.IsGreaterThan(nte, CLINICAL_PRECISION) && max.IsGreaterThan(nte, CLINICAL_PRECISION))
            {
                // Low and Max both above NTE: NTE is the only usable value. Equal to it is within,
                // and below it gives the single-value message.
                if (this.effectiveDoseThresholdAmount.Equivalent(nte, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.WithinClinical(this.drug, this.profile, this.DoseRecord);
                }
                else if (this.effectiveDoseThresholdAmount.IsLessThan(nte, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.BelowTheOnlyValueForDosing(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, nte);
                }
            }
            else if (low.IsGreaterThan(max, CLINICAL_PRECISION) && max.IsLessThanOrEqualTo(nte, CLINICAL_PRECISION))
            {
                // Low above Max, with Max at or under NTE: Max is the only target. Below Max is
                // below low, equal is within, and above Max up to NTE exceeds max.
                if (this.effectiveDoseThresholdAmount.IsLessThan(max, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.BelowLowLowMaxNTE(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, max, max, nte, focusedrange);
                }
                else if (this.effectiveDoseThresholdAmount.Equivalent(max, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.WithinClinical(this.drug, this.profile, this.DoseRecord);
                }
                else if (this.effectiveDoseThresholdAmount.IsGreaterThan(max, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.ExceedsMax(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, max, focusedrange);
                }
            }
            else if (low.IsLessThanOrEqualTo(max, CLINICAL_PRECISION) && max.IsLessThanOrEqualTo(nte, CLINICAL_PRECISION))
            {
                // Ordered layout Low ≤ Max ≤ NTE. With 10, 20 and 25: below 10 is below low, 10 to
                // 20 is within, and above 20 up to 25 exceeds max.
                if (this.effectiveDoseThresholdAmount.IsLessThan(low, CLINICAL_PRECISION))
                {
                    // When all three limits coincide, the single-value wording names Low instead
                    // of listing a range.
                    if (low.Equivalent(max, CLINICAL_PRECISION) && max.Equivalent(nte, CLINICAL_PRECISION))
                    {
                        return MessageFactory.DoseThresholdMessages.BelowTheOnlyValueForDosing(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, low);
                    }

                    return MessageFactory.DoseThresholdMessages.BelowLowLowMaxNTE(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, low, max, nte, focusedrange);
                }
                else if (this.effectiveDoseThresholdAmount.IsGreaterThanOrEqualTo(low, CLINICAL_PRECISION) && this.effectiveDoseThresholdAmount.IsLessThanOrEqualTo(max, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.WithinClinical(this.drug, this.profile, this.DoseRecord);
                }
                else if (this.effectiveDoseThresholdAmount.IsGreaterThan(max, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.ExceedsMax(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, max, focusedrange);
                }
            }
            else if (low.IsLessThanOrEqualTo(nte, 28) && max.IsGreaterThanOrEqualTo(nte, 28))
            {
                // Max at or above NTE, with Low at or under NTE: NTE bounds the range, so Low to
                // NTE is within and below Low is below low.
                if (this.effectiveDoseThresholdAmount.IsLessThan(low, CLINICAL_PRECISION))
                {
                    if (low.Equivalent(max, CLINICAL_PRECISION) && max.Equivalent(nte, CLINICAL_PRECISION))
                    {
                        return MessageFactory.DoseThresholdMessages.BelowTheOnlyValueForDosing(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, low);
                    }

                    return MessageFactory.DoseThresholdMessages.BelowLowLowMaxNTE(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, low, max, nte, focusedrange);
                }
                else if (this.effectiveDoseThresholdAmount.IsGreaterThanOrEqualTo(low, CLINICAL_PRECISION) && this.effectiveDoseThresholdAmount.IsLessThanOrEqualTo(nte, CLINICAL_PRECISION))
                {
                    return MessageFactory.DoseThresholdMessages.WithinClinical(this.drug, this.profile, this.DoseRecord);
                }
            }

            // Layouts and amounts not matched above fall back to no data available.
            return MessageFactory.UnableToCheck_NoDataAvailable(this.drug);
        }

        private void maxlifetimeScreenDriver()
        {
            // A record with no lifetime limits has nothing to exceed, so the order is reported as
            // within.
            if (this.DoseRecord.MaxLifetimeDoses == null)
            {
                this.maxlifetimeResult = MessageFactory.MaxLifeTimeDoseResults.WithinClinical(this.drug);
                return;
            }

            // The side matching the ordered unit family is screened first, and the other side is
            // kept so that maxlifetimescreen can report a unit-family mismatch.
            if (this.drug.Dosing.IsDoseFormUnit)
            {
                this.maxlifetimeResult = this.maxlifetimescreen(this.DoseRecord.MaxLifetimeDoses.Form, this.DoseRecord.MaxLifetimeDoses.Metric);
                return;
            }

            this.maxlifetimeResult = this.maxlifetimescreen(this.DoseRecord.MaxLifetimeDoses.Metric, this.DoseRecord.MaxLifetimeDoses.Form);
        }

        private DoseScreenResultItem maxlifetimescreenIntermittent(DoseAmount focusedamount, DoseAmount other)
        {
            DoseAmount singleAmountToHigherInterval = null;

            // With a positive previous amount, the amount compared is the previous amount plus the
            // order total. A previous amount whose unit cannot convert to the total's unit stops
            // the check with a dedicated message.
            if (this.OrderedDrug.Dosing.HasPreviouslyAdministeredAmount && this.OrderedDrug.Dosing.PreviouslyAdministeredAmount.Amount > .0M)
            {
                if (this.calculatedTotalOrderAmountNeverExpose.Unit.IsConvertible(this.drug.Dosing.PreviouslyAdministeredAmount.Unit) == false)
                {
                    return MessageFactory.MaxLifeTimeDoseResults.UnableToCheck_PreviouslyAdmininsteredAmountAndMaxLifetimeDoNotMatch(this.drug, this.profile, this.DoseRecord);
                }

                // Example: 200 mg previously given plus a 4500 mg total compares 4700 mg with the
                // lifetime limit. The previous amount is first converted into the single dose's
                // unit at 28 places.
                singleAmountToHigherInterval = new DoseAmount(this.drug.Dosing.PreviouslyAdministeredAmount.ConvertX(this.singleDoseAmount.Unit, 28).Amount + this.calculatedTotalOrderAmountNeverExpose.Amount, this.calculatedTotalOrderAmountNeverExpose.Unit);
            }
            else if (this.frequencyRangeResult.Status == DoseScreenResultStatus.UnableToCheck_ClinicianReviewRequired)
            {
                // When frequency screening needs clinician review, only one dose is compared.
                // Otherwise the full order total is compared.
                singleAmountToHigherInterval = this.SingleDoseAmount;
            }
            else
            {
                singleAmountToHigherInterval = this.calculatedTotalOrderAmountNeverExpose;
            }

            // The projected amount must be comparable with the resolved limit before it can be
            // ranked.
            if (singleAmountToHigherInterval.IsComparable(focusedamount) == false)
            {
                return MessageFactory.MaxLifeTimeDoseResults.UnableToCheck_NonComparableDataTypes(this.drug, this.profile, this.DoseRecord, focusedamount);
            }

            // Above the limit at CLINICAL_PRECISION is reported as ExceedsMax, with the limit and
            // the projected amount used for the variance.
            if (singleAmountToHigherInterval.IsGreaterThan(focusedamount, CLINICAL_PRECISION))
            {
                return MessageFactory.MaxLifeTimeDoseResults.ExceedsMax(this.drug, this.profile, this.DoseRecord, focusedamount, singleAmountToHigherInterval);
            }
            else if (this.OrderedDrug.Dosing.HasDuration && this.OrderedDrug.Dosing.HasFrequency && this.FrequencyRangeResult.Status != DoseScreenResultStatus.UnableToCheck_ClinicianReviewRequired && singleAmountToHigherInterval.IsLessThanOrEqualTo(focusedamount, CLINICAL_PRECISION))
            {
                // Within only when the order has both duration and frequency and frequency did not
                // need review. Everything else goes on to the estimate of remaining doses below.
                return MessageFactory.MaxLifeTimeDoseResults.WithinClinical(this.drug);
            }

            // when a pre exists amount exists, messages for Imd orders need correct dosing math
            DoseAmount converted = focusedamount.ConvertX(this.singleDoseAmount.Unit, CLINICAL_PRECISION);
            // The limit is put into the single dose's unit, and any previous amount is subtracted,
            // so that only the room still left counts.
            if (this.OrderedDrug.Dosing.HasPreviouslyAdministeredAmount)
            {
                converted = new DoseAmount(converted.Amount - this.OrderedDrug.Dosing.PreviouslyAdministeredAmount.ConvertX(converted.Unit, 28).Amount, converted.Unit);
            }

            // c is the number of doses of this size that still fit under the limit, plus one.
            // Example: limit 1000 mg, previous 200 mg and dose 100 mg give (1000 - 200) / 100 = 8,
            // so c = 9.
            decimal c = Decimal.Divide(converted.Amount, this.singleDoseAmount.Amount);
            c = Decimal.Add(Decimal.One, Math.Truncate(c));
            // A maintenance-as-single-dose order with both frequency and duration always gets the
            // soon-to-exceed review message, with a zero count shown as 1.
            if (this.isMaintenanceDoseAsSingleDose && this.OrderedDrug.HasDosing && this.OrderedDrug.Dosing.HasFrequency && this.OrderedDrug.Dosing.HasDuration)
            {
                return MessageFactory.MaxLifeTimeDoseResults.UnableToCheck_ClinicianReviewRequired_SoonToExceedIntermittentDosing(c == Decimal.Zero ? Decimal.One : c, this.drug, this.profile, this.DoseRecord, isMaintenanceDoseAsSingleDose);
            }

            // A count below the configured setting, 10 by default, warns that the limit will soon
            // be reached. c = 9 warns and c = 31 does not.
            if (Math.Round(c, CLINICAL_PRECISION) < thresholdForIntermittmentDosingMaxLifetimeWarning)
            {
                return MessageFactory.MaxLifeTimeDoseResults.UnableToCheck_ClinicianReviewRequired_SoonToExceedIntermittentDosing(c == Decimal.Zero ? Decimal.One : c, this.drug, this.profile, this.DoseRecord, isMaintenanceDoseAsSingleDose);
            }

            // A fully described order is within. A single or open-ended order is within for the
            // individual dose only, because its total length is not known.
            if (this.OrderedDrug.Dosing.HasDuration && this.OrderedDrug.Dosing.HasFrequency)
            {
                return MessageFactory.MaxLifeTimeDoseResults.WithinClinical(this.drug);
            }

            // Reached when the order lacks duration or frequency and the count did not trigger a
            // warning.
            return MessageFactory.MaxLifeTimeDoseResults.WithinClinical_IndividualDose(this.drug);
        }

        /// <summary>
        /// Screens a rate order against the maximum lifetime amount.
        /// </summary>
        /// <param name="focusedamount">The focusedamount.</param>
        /// <returns>A screen result.</returns>
        private DoseScreenResultItem maxlifetimescreenRate(DoseAmount focusedamount)
        {
            // Only a two-part rate, such as an amount per hour, can be projected. Its first part
            // must be a valid dose unit and its second part must convert to minutes. Any other
            // unit is reported as non-comparable against the limit.
            if (this.singleDoseAmount.Unit.Component1 != null && this.singleDoseAmount.Unit.Component2 != null && this.singleDoseAmount.Unit.Component3 == null &&
                DoseAmount.IsValidUnitOfMeasure(this.singleDoseAmount.Unit.Component1) && this.singleDoseAmount.Unit.Component2.IsConvertible(UnitOfMeasure.Minute))
            {
                // With a duration, the whole infusion total, plus any previous amount, is compared
                // directly with the limit.
                if (this.OrderedDrug.Dosing.HasDuration)
                {
                    if (this.OrderedDrug.Dosing.HasPreviouslyAdministeredAmount)
                    {
                        // A previous amount that cannot be converted to a clinical value in the
                        // total's unit stops the check. The message names the previous amount as
                        // the non-comparable side.
                        if (!this.calculatedTotalOrderAmountNeverExpose.IsConvertibleResultingInClinicalValue(this.OrderedDrug.Dosing.PreviouslyAdministeredAmount.Unit))
                        {
                            return MessageFactory.MaxLifeTimeDoseResults.UnableToCheck_NonComparableDataTypes(this.drug, this.profile, this.DoseRecord, this.OrderedDrug.Dosing.PreviouslyAdministeredAmount);
                        }

                        this.maxLifetimeOrderAmount = new DoseAmount(this.calculatedTotalOrderAmountNeverExpose.Amount + this.OrderedDrug.Dosing.PreviouslyAdministeredAmount.ConvertX(this.calculatedTotalOrderAmountNeverExpose.Unit, 28).Amount, this.calculatedTotalOrderAmountNeverExpose.Unit);
                    }
                    else
                    {
                        this.maxLifetimeOrderAmount = this.calculatedTotalOrderAmountNeverExpose;
                    }

                    // Above the limit gives ExceedsMax. Otherwise the infusion with its duration
                    // is within.
                    if (this.maxLifetimeOrderAmount.IsGreaterThan(focusedamount, CLINICAL_PRECISION))
                    {
                        return MessageFactory.MaxLifeTimeDoseResults.ExceedsMax(this.drug, this.profile, this.doseRecord, focusedamount, this.maxLifetimeOrderAmount);
                    }

                    return MessageFactory.MaxLifeTimeDoseResults.WithinClinical(this.drug);
                }

                // Without a duration, the limit and the previous amount are put into the rate's
                // amount unit, and the infusion time left before the limit is reached is worked
                // out.
                DoseAmount maxLifetimeConverted = focusedamount.ConvertX(this.singleDoseAmount.Unit.Component1, 28);
                DoseAmount previousAmountConverted = null;

                if (this.OrderedDrug.Dosing.HasPreviouslyAdministeredAmount)
                {
                    previousAmountConverted = this.OrderedDrug.Dosing.PreviouslyAdministeredAmount.ConvertX(this.singleDoseAmount.Unit.Component1, 28);
                }
                else
                {
                    previousAmountConverted = new DoseAmount(.0M, this.singleDoseAmount.Unit.Component1);
                }

                // Example: limit 500 mg, previous 20 mg and a rate of 10 mg/hour give (500 - 20) /
                // 10 = 48 hours, rounded to 2 places and held in the rate's time unit.
                MeasuredAmount durationOfRemainingInfusion = new MeasuredAmount(Math.Round(Decimal.Divide(maxLifetimeConverted.Amount - previousAmountConverted.Amount, this.singleDoseAmount.Amount), 2), this.singleDoseAmount.Unit.Component2);
                // More remaining time than the configured setting, 24 hours by default, counts as
                // within for a 24-hour administration. 48 hours passes, while 12 hours gets the
                // review message.
                if (durationOfRemainingInfusion.IsGreaterThan(thresholdForRateMaxLifetimeWarning, 4))
                {
                    return MessageFactory.MaxLifeTimeDoseResults.WithinClinical_24HourAdministration(this.drug);
                }

                // The message shows the limit from the side matching the ordered unit, formatted
                // in the ordered dose's unit with patient parameters applied.
                DoseAmount lifetime = (this.drug.Dosing.IsDoseFormUnit ? this.doseRecord.MaxLifetimeDoses.Form : this.doseRecord.MaxLifetimeDoses.Metric);
                IPatientParameter[] patientParameters = Utilities.GetPatientParameters(this.profile);
                string msg = string.Empty;
                // There are two wordings, with and without a previous amount. Both include the
                // remaining infusion time.
                if (this.OrderedDrug.Dosing.HasPreviouslyAdministeredAmount)
                {
                    msg = Utilities.FormatMessage("ScreenMessage_Dosing_MaxLifetime_WillExceed_Continuous",
                        this.singleDoseAmount, this.drug.Dosing.PreviouslyAdministeredAmount, lifetime.ToString(patientParameters, this.drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION).ToString(), durationOfRemainingInfusion);
                }
                else
                {
                    msg = Utilities.FormatMessage("ScreenMessage_Dosing_MaxLifetime_WillExceed_ContinuousNoPreviousAmount",
                        this.singleDoseAmount, lifetime.ToString(patientParameters, this.drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION).ToString(), maxLifetimeConverted, durationOfRemainingInfusion);
                }

                // Double spaces in the formatted text are collapsed. The result needs clinician
                // review and carries a fixed variance of 100.
                return new DoseScreenResultItem(msg.Replace("  ", " "), DoseScreenResultStatus.UnableToCheck_ClinicianReviewRequired, this.drug, new decimal(100));
            }
            return MessageFactory.MaxLifeTimeDoseResults.UnableToCheck_NonComparableDataTypes(this.drug, this.profile, this.DoseRecord, focusedamount);
        }

        /// <summary>
        /// Maxes the lifetime screen.
        /// </summary>
        /// <param name="focusedamount">The focusedamount.</param>
        /// <param name="other">The other.</param>
        /// <returns>The result of the screen</returns>
        private DoseScreenResultItem maxlifetimescreen(DoseAmount focusedamount, DoseAmount other)
        {
            // if the focused amount doesn't exist then run through the basic checks
            if ((focusedamount == null || focusedamount.IsNull) && (other == null || other.IsNull))
            {
                // When neither side has a lifetime limit, nothing constrains the order, so it is
                // within.
                return MessageFactory.MaxLifeTimeDoseResults.WithinClinical(this.drug);
            }
            // A limit only on the other side, with no previous amount to compare against it,
            // cannot be screened, so it is reported as non-comparable.
            if ((focusedamount == null || focusedamount.IsNull) && this.OrderedDrug.Dosing.HasPreviouslyAdministeredAmount == false && (other != null && other.IsNull == false) )
            {
                return MessageFactory.MaxLifeTimeDoseResults.UnableToCheck_NonComparableDataTypes(this.drug, this.profile, this.DoseRecord, other);
            }

            // When a positive dose is ordered, a previous amount that already reaches either
            // side's limit exceeds it outright, before any projection of the order.
            if (this.OrderedDrug.Dosing.HasPreviouslyAdministeredAmount && this.OrderedDrug.Dosing.DoseAmount.Amount > .0M)
            {
                if ((focusedamount != null && focusedamount.IsNull == false) && this.OrderedDrug.Dosing.PreviouslyAdministeredAmount.IsGreaterThanOrEqualTo(focusedamount, CLINICAL_PRECISION))
                {
                    return MessageFactory.MaxLifeTimeDoseResults.ExceedsMax(this.drug, this.profile, this.DoseRecord, focusedamount, this.OrderedDrug.Dosing.PreviouslyAdministeredAmount);
                }
                if ((other != null && other.IsNull == false) && this.OrderedDrug.Dosing.PreviouslyAdministeredAmount.IsGreaterThanOrEqualTo(other, CLINICAL_PRECISION))
                {
                   return MessageFactory.MaxLifeTimeDoseResults.ExceedsMax(this.drug, this.profile, this.DoseRecord, other, this.OrderedDrug.Dosing.PreviouslyAdministeredAmount);
                }
            }

            // From here on the focused side must exist. A null focused limit is reported against
            // the other side's unit.
            if (focusedamount == null)
            {
                return MessageFactory.MaxLifeTimeDoseResults.UnableToCheck_NonComparableDataTypes(this.drug, this.profile, this.DoseRecord, other);
            }


            // Fills singleDoseAmount for the projections. Only a missing patient parameter for the
            // ordered dose ends the screen here.
            DoseScreenResultItem item = null;
            if (this.setSingleDoseReturnFalseOnFailure(ref item))
            {
                return item;
            }

            // if the focused amount comes back as null then, the patient parameter may be missing
            if (focusedamount.Unit.IsPatientParameterRequired)
            {
                // The limit is resolved for this patient at 28 places. A missing parameter is
                // reported by name instead.
                if (PatientParameterUnit.HasRequiredField(focusedamount.Unit, profile))
                {
                    focusedamount = focusedamount.ApplyPatientParameter(Utilities.GetPatientParameters(this.profile), 28);
                }
                else
                {
                    return MessageFactory.MissingPatientParameter(this.drug, PatientParameterUnit.GetInstance(focusedamount.Unit));
                }
            }

            // A continuous order uses the infusion-time projection, and an intermittent order uses
            // the dose-count projection.
            DoseScreenResultItem rv = this.OrderedDrug.Dosing.IsContinuous(this.DoseRecord.DoseModule) ? this.maxlifetimescreenRate(focusedamount) : this.maxlifetimescreenIntermittent(focusedamount, other);
            // A within-type outcome is replaced by HasMaxLifetimeButNoDataSubmitted when
            // PreviouslyAdministeredAmount is null. Within is therefore reported only when a
            // previous amount was supplied.
            if (rv.Status == DoseScreenResultStatus.WithinClinical || rv.Status == DoseScreenResultStatus.WithinClinical_IndividualDose || rv.Status == DoseScreenResultStatus.WithinClinical_24HourAdministration)
            {
                if (this.OrderedDrug.Dosing.PreviouslyAdministeredAmount == null)
                {
                    return MessageFactory.MaxLifeTimeDoseResults.HasMaxLifetimeButNoDataSubmitted(this.drug, this.profile, this.doseRecord);
                }
            }

            return rv;
        }

        private bool isSingleAdministrationFrequency
        {
            get
            {
                // Without dosing or frequency, the order is not treated as a single
                // administration.
                if (this.OrderedDrug == null || this.OrderedDrug.HasDosing == false || this.OrderedDrug.Dosing.HasFrequency == false)
                {
                    return false;
                }

                if (this.OrderedDrug.Dosing.Frequency.Equals(FrequencyInterval.Once) && this.OrderedDrug.Dosing.HasDuration == false)
                {
                    // if the frequency isn't provided, then its assigned as once by the front end, handle that here.
                    return true;
                }
                else if (this.OrderedDrug.Dosing.Frequency.DoseScreeningDosesPerDay.Amount == 1.00M && this.OrderedDrug.Dosing.HasDuration && this.OrderedDrug.Dosing.Duration.ToMeasuredAmount().Equivalent(Duration.OneDay.ToMeasuredAmount(), 28))
                {
                    // One dose per day over a duration equivalent to one day also counts as a
                    // single administration.
                    return true;
                }

                return false;
            }
        }

        private void frequencyScreenDriver()
        {
            // An intermittent order without a frequency cannot be screened. A continuous order
            // continues even without one.
            if (this.OrderedDrug.Dosing.HasFrequency == false && this.OrderedDrug.Dosing.IsContinuous(this.DoseRecord.DoseModule) == false)
            {
                this.frequencyRangeResult = MessageFactory.FrequencyRangeMessage.UnableToCheck_NoDataProvided(this.drug, this.profile, this.DoseRecord);
                return;
            }
            else if (this.singleDoseResult.Status == DoseScreenResultStatus.UnableToCheck_NonComparableDataTypes)
            {
                // A single-dose limit in a non-comparable unit also makes frequency
                // non-comparable. singledoseScreenDriver must therefore have run first.
                this.frequencyRangeResult = MessageFactory.FrequencyRangeMessage.UnableToCheck_NonComparableDataTypes(this.drug, this.profile, this.DoseRecord, this.singleDoseResult);
                return;
            }

            // The side matching the ordered unit family is screened, with the other side kept to
            // report a unit-family mismatch.
            if (this.drug.Dosing.IsDoseFormUnit)
            {
                this.frequencyRangeResult = this.frequencyscreen(this.DoseRecord.FrequencyRanges.Form, this.DoseRecord.FrequencyRanges.Metric);
                return;
            }

            this.frequencyRangeResult = this.frequencyscreen(this.DoseRecord.FrequencyRanges.Metric, this.DoseRecord.FrequencyRanges.Form);
        }

        private DoseScreenResultItem frequencyscreen(FrequencyRange focusedrange, FrequencyRange otherrange)
        {
            // No frequency range on either side means no data. A range only on the other side is
            // reported through the single-dose non-comparable message.
            if (focusedrange == null && otherrange == null)
            {
                return MessageFactory.FrequencyRangeMessage.UnableToCheck_NoDataProvided(this.drug, this.profile, this.DoseRecord);
            }
            else if (focusedrange == null)
            {
                return MessageFactory.FrequencyRangeMessage.UnableToCheck_NonComparableDataTypes(this.drug, this.profile, this.DoseRecord, this.singleDoseResult);
            }

            // A continuous order has no administration count, so frequency is within for it.
            if (this.OrderedDrug.Dosing.IsContinuous(this.DoseRecord.DoseModule))
            {
                return MessageFactory.FrequencyRangeMessage.WithinClinical(this.drug, null, this.profile, this.DoseRecord);
            }

            // Maintenance-as-single-dose records accept only a single administration. Anything
            // else needs clinician review, and later checks read that outcome from
            // FrequencyRangeResult.
            if (this.isMaintenanceDoseAsSingleDose)
            {
                if (this.isSingleAdministrationFrequency)
                {
                    return MessageFactory.FrequencyRangeMessage.WithinClinical(this.OrderedDrug, focusedrange, this.profile, this.DoseRecord);
                }

                return MessageFactory.FrequencyRangeMessage.UnableToCheck_ClinicianReviewRequired_MaintenanceDoseAsSingleDose(this.OrderedDrug, this.profile, this.DoseRecord, focusedrange);
            }

            // Example with a range of 2 to 4 doses per day: 3 is within, 1 is below low and 6
            // exceeds high. The ordered doses per day are taken from DoseScreeningDosesPerDay.
            if (focusedrange.IsWithinRange(new FrequencyItem(this.drug.Dosing.Frequency.DoseScreeningDosesPerDay.Amount)))
            {
                return MessageFactory.FrequencyRangeMessage.WithinClinical(this.drug, focusedrange, this.profile, this.DoseRecord);
            }

            if (focusedrange.Low.DosesPerDay.Amount > this.drug.Dosing.Frequency.DoseScreeningDosesPerDay.Amount)
            {
                return MessageFactory.FrequencyRangeMessage.BelowLow(this.drug, this.profile, this.DoseRecord, focusedrange);
            }
            else if (focusedrange.High.DosesPerDay.Amount < this.drug.Dosing.Frequency.DoseScreeningDosesPerDay.Amount)
            {
                // A value outside the range but not below Low falls into this test. Anything left
                // over ends as no data available.
                return MessageFactory.FrequencyRangeMessage.ExceedsHigh(this.drug, this.profile, this.DoseRecord, focusedrange);
            }

            return MessageFactory.UnableToCheck_NoDataAvailable(this.drug);
        }

        private void durationScreenDriver()
        {
            // If the Maintenance Dose definition is used as a basis for screening against a Single Dose OR Intermittent Dose Range,
            // DIF should flag the detail such that clinician review is required and alerts are NOT triggered automatically.
            if (this.isMaintenanceDoseAsSingleDose && this.FrequencyRangeResult.Status == DoseScreenResultStatus.UnableToCheck_ClinicianReviewRequired)
            {
                // Duration is not judged for the maintenance-as-single-dose case once frequency
                // has flagged it for review. The chemotherapy wording is used when the record
                // carries that notification.
                this.durationRangeResult = MessageFactory.DurationMessages.UnableToCheck_ClinicianReviewRequired_MaintenanceDoseAsASingleDose(this.drug, this.DoseRecord);
                return;
            }

            // Duration can be judged only when the order states one and the record has a duration
            // range.
            if (this.drug.Dosing.HasDuration == false)
            {
                this.durationRangeResult = MessageFactory.DurationMessages.CouldNotCompare_NoDataProvided(this.drug);
                return;
            }

            if (DoseRecord.Durations == null)
            {
                this.durationRangeResult = MessageFactory.UnableToCheck_NoDataAvailable(this.drug);
                return;
            }

            MeasuredAmount drugDurtion = OrderedDrug.Dosing.Duration.ToMeasuredAmount();
            MeasuredAmount drLow = DoseRecord.Durations.Low.ToMeasuredAmount();
            // Unlimited High or Max bounds are represented as null and drop out of the comparisons
            // below.
            MeasuredAmount drHigh = DoseRecord.Durations.IsUnlimitedHigh ? null : DoseRecord.Durations.High.ToMeasuredAmount();
            MeasuredAmount drMax = DoseRecord.Durations.IsUnlimitedMax ? null : DoseRecord.Durations.Max.ToMeasuredAmount();

            MeasuredAmount dayMeasure = new MeasuredAmount(1.0M, UnitOfMeasure.Day);

            // The ordered duration is put into days with a floor of one day. For example, 12 hours
            // becomes 0.5 days and is raised to 1 day. A duration that cannot convert to days
            // cannot be screened.
            if (dayMeasure.IsComparable(drugDurtion))
            {
                drugDurtion = drugDurtion.Convert(dayMeasure.Unit, CLINICAL_PRECISION).Amount < 1.0M ? new MeasuredAmount(1.0M, UnitOfMeasure.Day) : drugDurtion.Convert(dayMeasure.Unit, CLINICAL_PRECISION);
            }
            else
            {
                this.durationRangeResult = MessageFactory.DurationMessages.UnableToCheck_NonComparableType(this.drug, this.profile, this.DoseRecord, dayMeasure);
                return;
            }

            // Each record bound is converted into the order's day unit. Any bound that cannot
            // convert stops the check, and the message names that bound.
            if (drLow.IsComparable(drugDurtion))
            {
                drLow = drLow.Convert(drugDurtion.Unit, 28);
            }
            else
            {
                this.durationRangeResult = MessageFactory.DurationMessages.UnableToCheck_NonComparableType(this.drug, this.profile, this.DoseRecord, drLow);
                return;
            }

            if (drHigh != null && drHigh.IsComparable(drugDurtion))
            {
                drHigh = drHigh.Convert(drugDurtion.Unit, 28);
            }
            else if (drHigh != null)
            {
                this.durationRangeResult = MessageFactory.DurationMessages.UnableToCheck_NonComparableType(this.drug, this.profile, this.DoseRecord, drHigh);
                return;
            }

            if (drMax != null && drMax.IsComparable(drugDurtion))
            {
                drMax = drMax.Convert(drugDurtion.Unit, 28);
            }
            else if (drMax != null)
            {
                this.durationRangeResult = MessageFactory.DurationMessages.UnableToCheck_NonComparableType(this.drug, this.profile, this.DoseRecord, drMax);
                return;
            }

            // With no upper bounds, any duration at or above Low is within. Example: Low 7 days
            // with an order of 10 days is within.
            if (drMax == null && drHigh == null && drugDurtion.IsGreaterThanOrEqualTo(drLow, CLINICAL_PRECISION))
            {
                this.durationRangeResult = MessageFactory.DurationMessages.WithinClinical(this.drug, this.profile, this.DoseRecord);
                return;
            }
            else if (drMax == null)
            {
                // Only High bounds the range. Low to High is within, above High exceeds high, and
                // below Low is below low.
                if (drugDurtion.IsLessThanOrEqualTo(drHigh, CLINICAL_PRECISION) && drugDurtion.IsGreaterThanOrEqualTo(drLow, 28))
                {
                    this.durationRangeResult = MessageFactory.DurationMessages.WithinClinical(this.drug, this.profile, this.doseRecord);
                    return;
                }
                else if (drugDurtion.IsGreaterThan(drHigh, CLINICAL_PRECISION))
                {
                    this.durationRangeResult = MessageFactory.DurationMessages.ExceedsHigh(this.drug, this.profile, this.DoseRecord, DoseRecord.Durations);
                    return;
                }
                else if (drugDurtion.IsLessThan(drLow, CLINICAL_PRECISION))
                {
                    this.durationRangeResult = MessageFactory.DurationMessages.BelowLow(this.drug, this.profile, this.DoseRecord, DoseRecord.Durations);
                    return; 
                }
            }
            else
            {
                // Both bounds are present. Example with Low, High and Max of 7, 14 and 28 days: 10
                // days is within, 30 days exceeds max, 20 days exceeds high and 5 days is below
                // low.
                if (drugDurtion.IsLessThanOrEqualTo(drHigh, 28) && drugDurtion.IsGreaterThanOrEqualTo(drLow, 28))
                {
                    this.durationRangeResult = MessageFactory.DurationMessages.WithinClinical(this.drug, this.profile, this.DoseRecord);
                    return; 
                }
                else if (drugDurtion.IsGreaterThan(drMax, CLINICAL_PRECISION))
                {
                    this.durationRangeResult = MessageFactory.DurationMessages.ExceedsMax(this.drug, this.profile, this.DoseRecord, DoseRecord.Durations);
                    return;
                }
                else if (drugDurtion.IsLessThan(drLow, CLINICAL_PRECISION))
                {
                    this.durationRangeResult = MessageFactory.DurationMessages.BelowLow(this.drug, this.profile, this.DoseRecord, DoseRecord.Durations);
                    return;
                }
                else if (drugDurtion.IsGreaterThan(drHigh, CLINICAL_PRECISION))
                {
                    this.durationRangeResult = MessageFactory.DurationMessages.ExceedsHigh(this.drug, this.profile, this.DoseRecord, DoseRecord.Durations);
                    return;
                }
            }

            // Combinations that no branch settled fall back to no data available.
            this.durationRangeResult = MessageFactory.UnableToCheck_NoDataAvailable(this.drug); 
        }

        private void singledoseScreenDriver()
        {
            // A record with no single-dose limits cannot be screened on single dose.
            if (this.DoseRecord.SingleDoses == null)
            {
                this.singleDoseResult = MessageFactory.UnableToCheck_NoDataAvailable(this.drug);
                return;
            }

            // The arguments are the focused maximum single dose and not-to-exceed values, followed
            // by the other side's pair. They feed singleDoseScreenRun's completeness checks.
            if (this.drug.Dosing.IsDoseFormUnit)
            {
                this.singleDoseResult = this.singleDoseScreenRun(this.DoseRecord.SingleDoses.MaxSingleDoses.Form, this.DoseRecord.SingleDoses.NotToExceeds.Form, this.DoseRecord.SingleDoses.MaxSingleDoses.Metric, this.DoseRecord.SingleDoses.NotToExceeds.Metric);
                return;
            }

            this.singleDoseResult = this.singleDoseScreenRun(this.DoseRecord.SingleDoses.MaxSingleDoses.Metric, this.DoseRecord.SingleDoses.NotToExceeds.Metric, this.DoseRecord.SingleDoses.MaxSingleDoses.Form, this.DoseRecord.SingleDoses.NotToExceeds.Form);
        }

        private DoseScreenResultItem singleDoseScreenRun(DoseAmount msd, DoseAmount nte, DoseAmount msd_other, DoseAmount nte_other)
        {
            // neither pair of these sets is complete
            if ((msd == null || nte == null) && (msd_other == null || nte_other == null))
            {
                // Neither side has a complete pair of maximum single dose and not-to-exceed
                // values, so there is nothing to screen.
                return MessageFactory.UnableToCheck_NoDataAvailable(this.drug);
            }
            else if ((msd == null || nte == null) && msd_other != null && nte_other != null)
            {
                // Only the other side has a complete pair, meaning the record's limits are in a
                // unit family the order does not use.
                return MessageFactory.SingleDoseMessage.CouldNotCompare_NonComparableDataTypes(this.OrderedDrug, this.profile, this.DoseRecord, msd_other != null ? msd_other : nte_other);
            }


            // The unresolved limits are kept for the message text, while msd and nte are replaced
            // below by values resolved for this patient.
            DoseAmount focusedthreshold_nte = nte;
            DoseAmount focusedthershold_msd = msd;

            DoseScreenResultItem item = null;
            // Refreshes singleDoseAmount. The same item variable is passed to
            // applyPatientParameter below, so a too-precise result set for a zero single dose is
            // returned by the first of those checks.
            if (this.setSingleDoseReturnFalseOnFailure(ref item))
            {
                return item;
            }

            msd = applyPatientParameter(msd, ref item);
            if (item != null)
            {
                return item;
            }
            nte = applyPatientParameter(nte, ref item);
            if (item != null)
            {
                return item;
            }

            // Both limits must be comparable with the single dose. A unit that cannot convert is
            // non-comparable, and a unit that converts but loses the value is too precise for
            // screening.
            DoseAmount[] set = new DoseAmount[] { nte, msd };
            foreach (DoseAmount amount in set)
            {
                if (amount.IsComparable(this.singleDoseAmount) == false)
                {
                    if(amount.Unit.IsConvertible(this.singleDoseAmount.Unit) == false)
                    {
                        return MessageFactory.SingleDoseMessage.CouldNotCompare_NonComparableDataTypes(this.drug, this.profile, this.DoseRecord, amount);
                    }

                    // else, it means the value comes back as a few when converted to the base of the recorded to converting the unit.
                    return MessageFactory.SingleDoseMessage.UnableToCheck_ClinicanReviewRequired_UnitsAreTooPrecise(this.drug, this.profile, this.doseRecord, this.singleDoseAmount);
                }
            }

            // A dose at or under both limits is within. Otherwise the lower limit is tested first.
            // With NTE 800, MSD 1000 and 1200 ordered, the NTE is reported. With NTE 1000, MSD 500
            // and 700 ordered, the MSD is reported.
            if (this.singleDoseAmount.IsLessThanOrEqualTo(nte, CLINICAL_PRECISION) && this.singleDoseAmount.IsLessThanOrEqualTo(msd, CLINICAL_PRECISION))
            {
                return MessageFactory.SingleDoseMessage.WithinClinical(this.drug, this.profile, this.DoseRecord);
            }
            else if (nte.IsLessThan(msd, CLINICAL_PRECISION))
            {
                if (this.singleDoseAmount.IsGreaterThan(nte, CLINICAL_PRECISION))
                {
                    return MessageFactory.SingleDoseMessage.ExceedsMax(this.drug, nte, focusedthreshold_nte, this.profile, this.DoseRecord);
                }
                else if (this.singleDoseAmount.IsGreaterThan(msd, CLINICAL_PRECISION))
                {
                    return MessageFactory.SingleDoseMessage.ExceedsMax(this.drug, msd, focusedthershold_msd, this.profile, this.DoseRecord);
                }
            }
            else
            {
                if (this.singleDoseAmount.IsGreaterThan(msd, CLINICAL_PRECISION))
                {
                    return MessageFactory.SingleDoseMessage.ExceedsMax(this.drug, msd, focusedthershold_msd, this.profile, this.DoseRecord);
                }
                else if (this.singleDoseAmount.IsGreaterThan(nte, CLINICAL_PRECISION))
                {
                    return MessageFactory.SingleDoseMessage.ExceedsMax(this.drug, nte, focusedthreshold_nte, this.profile, this.DoseRecord);
                }
            }

            // Reached only if no exceed test matched after the within test failed. The result is
            // no data available.
            return MessageFactory.UnableToCheck_NoDataAvailable(this.drug);
        }

        /// <summary>
        /// Does the min maximum logic.
        /// </summary>
        private void doMinMaxLogic()
        {
            // MinMax screens only the daily threshold, so the other four checks are marked not
            // applicable.
            this.frequencyRangeResult = MessageFactory.NotApplicable(this.drug);
            this.maxlifetimeResult = MessageFactory.NotApplicable(this.drug);
            this.singleDoseResult = MessageFactory.NotApplicable(this.drug);
            this.durationRangeResult = MessageFactory.NotApplicable(this.drug);

            // Input errors already recorded by the factory stop screening as an invalid order.
            DosingMessages inputchecks = new DosingMessages(this.messages.ToArray());
            if (inputchecks.FilterInclude(DosingMessageFamily.ScreeningInputErrorMessage).Count > 0)
            {
                this.doseThresholdResult = MessageFactory.UnableToCheck_InvalidOrder(this.drug);
                return;
            }

            // A missing or excluded record gives an excluded threshold result.
            if (this.doseRecord == null || this.doseRecord.IsExcluded)
            {
                this.doseThresholdResult = MessageFactory.Excluded(this.drug);
                return;
            }

            // The form side is tried first, whatever the ordered unit. If it has no data or cannot
            // be compared, the metric side is screened instead.
            this.doseThresholdResult = this.minMaxDoseThresholdScreen(this.DoseRecord.DoseThresholdRanges.Form, this.DoseRecord.DoseThresholdRanges.Metric);
            if (this.DoseThresholdResult.Status == DoseScreenResultStatus.UnableToCheck_NonComparableDataTypes || this.DoseThresholdResult.Status == DoseScreenResultStatus.UnableToCheck_NoDataAvailable)
            {
                this.doseThresholdResult = this.minMaxDoseThresholdScreen(this.DoseRecord.DoseThresholdRanges.Metric, this.DoseRecord.DoseThresholdRanges.Form);
            }
        }

        private DoseScreenResultItem minMaxDoseThresholdScreen(DoseThreshold focusedrange, DoseThreshold other)
        {
            // A missing focused threshold is no data when the other side is also missing.
            // Otherwise the other side's Low unit is named as non-comparable.
            if (this.dosethresholdIsNull(focusedrange))
            {
                if (this.dosethresholdIsNull(other))
                {
                    return MessageFactory.UnableToCheck_NoDataAvailable(this.drug);
                }

                return MessageFactory.MinMaxMessage.UnableToCheck_NonComparableDataTypes(this.drug, this.profile, this.DoseRecord, other.Low);
            }


            // Units that can be read as a rate need no frequency. Other units do, because the
            // daily amount is the dose times doses per day.
            if (this.isMinMaxRate(this.drug.Dosing.DoseAmount.Unit) == false && this.drug.Dosing.HasFrequency == false)
            {
                return MessageFactory.DoseThresholdMessages.UnableToCheck_NoDataProvidedFrequency(this.drug, this.profile, this.DoseRecord);
            }

            DoseScreenResultItem item = null;
            // Refreshes singleDoseAmount. The item passed here is reused by the
            // applyPatientParameter checks below.
            if (this.setSingleDoseReturnFalseOnFailure(ref item))
            {
                return item;
            }

            // NTE is optional in MinMax records. When it is absent, the Max-only branches further
            // down are used.
            DoseAmount nte = null;
            DoseAmount max = applyPatientParameter(focusedrange.Max, ref item);
            if (item != null)
            {
                return item;
            }
            if (focusedrange.NTE != null)
            {
                nte = applyPatientParameter(focusedrange.NTE, ref item);
                if (item != null)
                {
                    return item;
                }
            }
            DoseAmount low = applyPatientParameter(focusedrange.Low, ref item);
            if (item != null)
            {
                return item;
            }

            DoseAmount singleDoseAmountConvert = null;
            // Daily single amount: a rate is used as ordered; otherwise it is the dose times doses
            // per day, rounded to 5 places. Example: 250 mg at 4 per day gives 1000 mg. If this
            // throws, zero is used instead.
            try
            {
                singleDoseAmountConvert = this.SingleDoseAmount.Unit.IsRate ?
                    this.SingleDoseAmount : new DoseAmount(Math.Round(this.SingleDoseAmount.Amount * this.drug.Dosing.Frequency.DoseScreeningDosesPerDay.Amount, CLINICAL_PRECISION), this.SingleDoseAmount.Unit);
            }
            catch (Exception)
            {
                singleDoseAmountConvert = new DoseAmount(.0M, this.singleDoseAmount.Unit);
            }

            // check if the low value is convertible to the high
            if (low.IsConvertibleResultingInClinicalValue(max.Unit) == false)
            {
                // Low must convert to Max, and when NTE is present both must also convert to NTE.
                return MessageFactory.DoseThresholdMessages.UnableToCheck_NonComparableDataTypes_SameRecordSide(this.drug, this.profile, this.DoseRecord, max, low);
            }

            if (nte != null)
            {
                if (low.IsConvertibleResultingInClinicalValue(nte.Unit) == false)
                {
                    return MessageFactory.DoseThresholdMessages.UnableToCheck_NonComparableDataTypes_SameRecordSide(this.drug, this.profile, this.DoseRecord, nte, low);
                }
                if (max.IsConvertibleResultingInClinicalValue(nte.Unit) == false)
                {
                    return MessageFactory.DoseThresholdMessages.UnableToCheck_NonComparableDataTypes_SameRecordSide(this.drug, this.profile, this.DoseRecord, nte, max);
                }
            }

            // A limit counts as non-comparable only when neither the calculated threshold nor the
            // daily single amount can be compared with it.
            DoseAmount[] set = new DoseAmount[] { low, max, nte };
            foreach (DoseAmount amount in set)
            {
                // if they are not comparable with the "threshold message" nor the "single dose amount" then display a message other than Within Clincial regardless of the Status
                if (amount != null && amount.IsComparable(this.CalculatedDoseThresholdAmount) == false && amount.IsComparable(singleDoseAmountConvert) == false)
                {
                    return MessageFactory.MinMaxMessage.UnableToCheck_NonComparableTypes(this.drug, this.profile, this.DoseRecord, amount, this.CalculatedDoseThresholdAmount, singleDoseAmountConvert);
                }
            }

            // A calculated threshold that rounded to zero goes to clinician review as too precise.
            if (this.CalculatedDoseThresholdAmount.Amount.Equals(.0M))
            {
                return MessageFactory.DoseThresholdMessages.UnableToCheck_ClinicanReviewRequired_UnitsAreTooPrecise(this.drug, this.profile, this.doseRecord, low, this.CalculatedDoseThresholdAmount);
            }

            if (nte != null)
            {
                // With NTE, the same layouts as lowMaxNTEScreen are tested. Most tests succeed
                // when either the calculated threshold or the daily single amount satisfies them.
                // Going above NTE is checked first.
                if (this.CalculatedDoseThresholdAmount.IsGreaterThan(nte, CLINICAL_PRECISION) || singleDoseAmountConvert.IsGreaterThan(nte, CLINICAL_PRECISION))
                {
                    return MessageFactory.MinMaxMessage.ExceedsNTE(this.drug, this.profile, this.DoseRecord, getAppropriateMinMaxDailyAmount(nte, singleDoseAmountConvert), nte, focusedrange);
                }
                else if (low.IsGreaterThan(nte, CLINICAL_PRECISION) && max.IsGreaterThan(nte, CLINICAL_PRECISION))
                {
                    // Low and Max both above NTE: NTE is the only usable value. Below it gives the
                    // single-value message and equal to it is within.
                    if (this.CalculatedDoseThresholdAmount.IsLessThan(nte, CLINICAL_PRECISION) || singleDoseAmountConvert.IsLessThan(nte, CLINICAL_PRECISION))
                    {
                        return MessageFactory.DoseThresholdMessages.BelowTheOnlyValueForDosing(this.drug, this.profile, this.DoseRecord, getAppropriateMinMaxDailyAmount(nte, singleDoseAmountConvert), low);
                    }
                    else if (this.CalculatedDoseThresholdAmount.Equivalent(nte, CLINICAL_PRECISION) || singleDoseAmountConvert.Equivalent(nte, CLINICAL_PRECISION))
                    {
                        return MessageFactory.MinMaxMessage.WithinClinical(this.drug, this.profile, this.DoseRecord);
                    }
                }
                else if (low.IsGreaterThan(max, CLINICAL_PRECISION) && max.IsLessThanOrEqualTo(nte, CLINICAL_PRECISION))
                {
                    // Low above Max: Max is the target. Below Max uses single-value wording when
                    // Max equals NTE, and below-low wording otherwise.
                    if (this.effectiveDoseThresholdAmount.IsLessThan(max, CLINICAL_PRECISION) || singleDoseAmountConvert.IsLessThan(max, CLINICAL_PRECISION))
                    {
                        if (max.Equivalent(nte, CLINICAL_PRECISION))
                        {
                            return MessageFactory.DoseThresholdMessages.BelowTheOnlyValueForDosing(this.drug, this.profile, this.DoseRecord, getAppropriateMinMaxDailyAmount(nte, singleDoseAmountConvert), max);
                        }

                        return MessageFactory.DoseThresholdMessages.BelowLowLowMaxNTE(this.drug, this.profile, this.DoseRecord, effectiveDoseThresholdAmount, max, max, nte, focusedrange);
                    }
                    else if (this.effectiveDoseThresholdAmount.Equivalent(max, CLINICAL_PRECISION) || singleDoseAmountConvert.Equivalent(max, CLINICAL_PRECISION))
                    {
                        return MessageFactory.DoseThresholdMessages.WithinClinical(this.drug, this.profile, this.DoseRecord);
                    }
                    else if (this.effectiveDoseThresholdAmount.IsGreaterThan(max, CLINICAL_PRECISION) || singleDoseAmountConvert.IsGreaterThan(max, CLINICAL_PRECISION))
                    {
                        return MessageFactory.DoseThresholdMessages.ExceedsMax(this.drug, this.profile, this.DoseRecord, effectiveDoseThresholdAmount, max, focusedrange);
                    }
                }
                else if (low.IsLessThanOrEqualTo(max, CLINICAL_PRECISION) && max.IsLessThanOrEqualTo(nte, CLINICAL_PRECISION))
                {
                    // Ordered layout Low ≤ Max ≤ NTE. Example with 10, 20 and 25: below 10 is
                    // below low, and 10 to 20 from either amount is within.
                    if (this.effectiveDoseThresholdAmount.IsLessThan(low, CLINICAL_PRECISION) || singleDoseAmountConvert.IsLessThan(low, CLINICAL_PRECISION))
                    {
                        if (low.Equivalent(max, CLINICAL_PRECISION) && max.Equivalent(nte, CLINICAL_PRECISION))
                        {
                            return MessageFactory.DoseThresholdMessages.BelowTheOnlyValueForDosing(this.drug, this.profile, this.DoseRecord, getAppropriateMinMaxDailyAmount(nte, singleDoseAmountConvert), low);
                        }

                        return MessageFactory.DoseThresholdMessages.BelowLowLowMaxNTE(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, low, max, nte, focusedrange);
                    }
                    else if ((this.effectiveDoseThresholdAmount.IsGreaterThanOrEqualTo(low, CLINICAL_PRECISION) && this.effectiveDoseThresholdAmount.IsLessThanOrEqualTo(max, CLINICAL_PRECISION)) || (singleDoseAmountConvert.IsGreaterThanOrEqualTo(low, CLINICAL_PRECISION) && singleDoseAmountConvert.IsLessThanOrEqualTo(max, CLINICAL_PRECISION)))
                    {
                        return MessageFactory.DoseThresholdMessages.WithinClinical(this.drug, this.profile, this.DoseRecord);
                    }
                    else if (this.effectiveDoseThresholdAmount.IsGreaterThan(max, CLINICAL_PRECISION) || singleDoseAmountConvert.IsLessThanOrEqualTo(max, CLINICAL_PRECISION))
                    {
                        return MessageFactory.DoseThresholdMessages.ExceedsMax(this.drug, this.profile, this.DoseRecord, effectiveDoseThresholdAmount, max, focusedrange);
                    }
                }
                else if (low.IsLessThanOrEqualTo(nte, 28) && max.IsGreaterThan(nte, 28))
                {
                    // Max above NTE: NTE bounds the range, so Low to NTE is within. Below Low uses
                    // single-value wording when Low equals Max.
                    if (this.effectiveDoseThresholdAmount.IsLessThan(low, CLINICAL_PRECISION))
                    {
                        if (low.Equivalent(max, CLINICAL_PRECISION))
                        {
                            return MessageFactory.DoseThresholdMessages.BelowTheOnlyValueForDosing(this.drug, this.profile, this.DoseRecord, getAppropriateMinMaxDailyAmount(nte, singleDoseAmountConvert), low);
                        }

                        return MessageFactory.DoseThresholdMessages.BelowLowLowMaxNTE(this.drug, this.profile, this.DoseRecord, this.effectiveDoseThresholdAmount, low, max, nte, focusedrange);
                    }
                    else if (this.effectiveDoseThresholdAmount.IsGreaterThanOrEqualTo(low, CLINICAL_PRECISION) && this.effectiveDoseThresholdAmount.IsLessThanOrEqualTo(nte, CLINICAL_PRECISION))
                    {
                        return MessageFactory.DoseThresholdMessages.WithinClinical(this.drug, this.profile, this.DoseRecord);
                    }
                }
            }
            else
            {
                // Without NTE, Max is the ceiling. Example with Low 10 and Max 30: 35 exceeds max
                // and 5 is below low. The displayed amount comes from
                // getAppropriateMinMaxDailyAmount.
                if (this.CalculatedDoseThresholdAmount.IsGreaterThan(max, CLINICAL_PRECISION) || singleDoseAmountConvert.IsGreaterThan(max, CLINICAL_PRECISION))
                {
                    return MessageFactory.MinMaxMessage.ExceedsMax(this.drug, this.profile, this.DoseRecord, getAppropriateMinMaxDailyAmount(max, singleDoseAmountConvert), max, focusedrange);
                }
                else if (low.IsLessThanOrEqualTo(max, CLINICAL_PRECISION))
                {
                    // With Low at or under Max, below Low uses the single-value wording only when
                    // Low equals Max and the range carries patient parameters.
                    if (this.CalculatedDoseThresholdAmount.IsLessThan(low, CLINICAL_PRECISION) || singleDoseAmountConvert.IsLessThan(low, 28))
                    {
                        if (low.Equivalent(max, CLINICAL_PRECISION) && focusedrange.PatientParameters.Count<PatientParameterUnit>() > 0)
                        {
                            return MessageFactory.DoseThresholdMessages.BelowTheOnlyValueForDosing(this.drug, this.profile, this.DoseRecord, getAppropriateMinMaxDailyAmount(nte, singleDoseAmountConvert), low);
                        }

                        return MessageFactory.MinMaxMessage.BelowLow(this.drug, this.profile, this.DoseRecord, getAppropriateMinMaxDailyAmount(low, singleDoseAmountConvert), low, max, nte, focusedrange);
                    }
                    else if ((this.CalculatedDoseThresholdAmount.IsGreaterThanOrEqualTo(low, CLINICAL_PRECISION) || singleDoseAmountConvert.IsGreaterThanOrEqualTo(low, CLINICAL_PRECISION)) && (singleDoseAmountConvert.IsLessThanOrEqualTo(max, CLINICAL_PRECISION) || this.CalculatedDoseThresholdAmount.IsLessThanOrEqualTo(max, CLINICAL_PRECISION)))
                    {
                        // Within when either amount reaches Low and either amount stays at or
                        // under Max.
                        return MessageFactory.MinMaxMessage.WithinClinical(this.drug, this.profile, this.DoseRecord);
                    }
                }
                else
                {
                    // Low above Max: below Max is reported as below low. Equal to Max, or a daily
                    // single amount of at least Low, is within.
                    if (this.CalculatedDoseThresholdAmount.IsLessThan(max, CLINICAL_PRECISION) || singleDoseAmountConvert.IsLessThan(max, CLINICAL_PRECISION))
                    {
                        return MessageFactory.MinMaxMessage.BelowLow(this.drug, this.profile, this.DoseRecord, getAppropriateMinMaxDailyAmount(low, singleDoseAmountConvert), low, max, nte, focusedrange);
                    }
                    else if (this.CalculatedDoseThresholdAmount.Equivalent(max, CLINICAL_PRECISION) || singleDoseAmountConvert.IsGreaterThanOrEqualTo(low, CLINICAL_PRECISION))
                    {
                        return MessageFactory.MinMaxMessage.WithinClinical(this.drug, this.profile, this.DoseRecord);
                    }
                }
            }

            // Layouts not settled above end as no data available.
            return MessageFactory.UnableToCheck_NoDataAvailable(this.drug);
        }


        /// <summary>
        /// Gets the appropriate minimum maximum daily amount for display of a message. The dose threshold is attempted first, if that is not possible, then the single dose calculated amount is used.
        /// </summary>
        /// <param name="threshold">The threshold dose amount to show in the message</param>
        /// <param name="dailySingleDoseAmount">The amount that is used if the dose threshold display cannot be used.</param>
        /// <returns>The appropriate dose amount for display</returns>
        private DoseAmount getAppropriateMinMaxDailyAmount(DoseAmount threshold, DoseAmount dailySingleDoseAmount)
        {
            // The calculated threshold is shown when it is comparable with the limit named in the
            // message. Otherwise the daily single amount is shown.
            if (this.CalculatedDoseThresholdAmount.IsComparable(threshold) == false)
            {
                return dailySingleDoseAmount;
            }

            return this.CalculatedDoseThresholdAmount;
        }

        /// <summary>
        /// Does the dose record logic.
        /// </summary>
        private void doDRCLogic()
        {
            // Record messages are merged only when a record is present and has messages.
            if (this.DoseRecord != null && this.DoseRecord.Messages.Count > 0)
            {
                bool isConcomitantOrganFailure = false;

                // Concomitant organ failure depends on the record type. For a renally adjusted
                // record, it needs a hepatic warning together with a profile hepatic level marked
                // as failure. For any other record, it needs more than two hepatic warning
                // messages.
                if (this.DoseRecord.OrganAdjustmentType.Equals(DoseRecordOrganAdjustmentIndicator.RenalAdjustment))
                {
                    isConcomitantOrganFailure = this.DoseRecord.Messages.FilterInclude(DosingMessageType.WarningMessage_HepaticWarningMessage).Count > 0 && this.profile.HepaticLevel != null && this.profile.HepaticLevel.IsFailure;
                }
                else
                {
                    isConcomitantOrganFailure = this.DoseRecord.Messages.FilterInclude(DosingMessageType.WarningMessage_HepaticWarningMessage).Count > 2;
                }

                // On failure, the record is dropped and all five checks are marked excluded, with
                // an explanatory message added.
                if (isConcomitantOrganFailure)
                {
                    this.messages.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Exclusion_Concomitant_OrganFailure"), DosingMessageType.ExclusionMessage_ConcomitantOrganFailure));
                    this.doseRecord = null;
                    this.frequencyRangeResult = MessageFactory.Excluded(this.drug);
                    this.maxlifetimeResult = MessageFactory.Excluded(this.drug);
                    this.singleDoseResult = MessageFactory.Excluded(this.drug);
                    this.durationRangeResult = MessageFactory.Excluded(this.drug);
                    this.doseThresholdResult = MessageFactory.Excluded(this.drug);
                    return;
                }
                else
                {
                    // Hepatic and renal warnings are added before every other record message, so
                    // they lead the Messages list.
                    var moveTheseToAlwaysTop = new DosingMessageType[] { DosingMessageType.WarningMessage_HepaticWarningMessage, DosingMessageType.WarningMessage_RenalWarningMessage }; // order of display matters
                    foreach (DosingMessage message in this.doseRecord.Messages.FilterInclude(moveTheseToAlwaysTop))
                    {
                        if (message.Type.Equals(DosingMessageType.WarningMessage_HepaticWarningMessage))
                        {
                            // A hepatic warning is kept when the hepatic level is unknown or
                            // marked as failure.
                            if (this.profile.HepaticLevel == null || this.profile.HepaticLevel.IsFailure == true)
                            {
                                this.messages.Add(message);
                            }
                        }

                        if (message.Type.Equals(DosingMessageType.WarningMessage_RenalWarningMessage))
                        {
                            // A renal warning is kept only when no creatinine level was given.
                            if (this.profile.CreatinineLevel == null)
                            {
                                this.messages.Add(message);
                            }
                        }
                    }

                    // All other record messages follow, in the record's own order.
                    foreach (DosingMessage message in this.doseRecord.Messages.FilterExclude(moveTheseToAlwaysTop))
                    {
                        this.messages.Add(message);
                    }
                }
            }

            DosingMessages inputchecks = new DosingMessages(this.messages.ToArray());
            if (inputchecks.FilterInclude(DosingMessageFamily.ScreeningInputErrorMessage).Count > 0)
            {
                this.frequencyRangeResult = MessageFactory.UnableToCheck_InvalidOrder(this.drug);
                this.maxlifetimeResult = MessageFactory.UnableToCheck_InvalidOrder(this.drug);
                this.singleDoseResult = MessageFactory.UnableToCheck_InvalidOrder(this.drug);
                this.durationRangeResult = MessageFactory.UnableToCheck_InvalidOrder(this.drug);
                this.doseThresholdResult = MessageFactory.UnableToCheck_InvalidOrder(this.drug);
            }
            else if (this.doseRecord == null || this.doseRecord.IsExcluded)
            {
                // A missing or excluded record ends the logic with all five checks excluded.
                this.frequencyRangeResult = MessageFactory.Excluded(this.drug);
                this.maxlifetimeResult = MessageFactory.Excluded(this.drug);
                this.singleDoseResult = MessageFactory.Excluded(this.drug);
                this.durationRangeResult = MessageFactory.Excluded(this.drug);
                this.doseThresholdResult = MessageFactory.Excluded(this.drug);
                return;
            }

            // if a record was found, this drug is valid, the profile may be a "magic profile" that analytics was specified WITHOUT any data.
            if (this.doseRecord != null)
            {
                // Check the Creatinine Clearance Range from the set, but inclusive the Creatinine Clearance of the Record
                if (this.profile.CreatinineLevel != null && this.doseRecord.CreatinineClearanceRange != null && this.doseRecord.CreatinineClearanceRange.High != null && this.doseRecord.CreatinineClearanceRange.High.IsNull == false &&
                    this.profile.CreatinineLevel.ApplyPatientParameter(Utilities.GetPatientParameters(this.profile)).ToMeasuredAmount().IsGreaterThan(this.doseRecord.CreatinineClearanceRange.High.ApplyPatientParameter(Utilities.GetPatientParameters(this.profile)).ToMeasuredAmount(), 28))
                {
                    // A creatinine level above the record's high CrCl bound adds a high-output
                    // renal failure notification. Both values are resolved with patient parameters
                    // and compared at 28 places. When the level needed and had a patient
                    // parameter, the message shows the entered value and then the resolved value
                    // in parentheses.
                    if (this.profile.CreatinineLevel.Unit.IsPatientParameterRequired && PatientParameterUnit.HasRequiredField(this.profile.CreatinineLevel.Unit, Utilities.GetPatientParameters(this.profile)))
                    {
                        string recalcBSACreatinine = string.Format("{0} ({1})",
                            this.profile.CreatinineLevel.ToMeasuredAmount(),
                            this.profile.CreatinineLevel.ApplyPatientParameter(Utilities.GetPatientParameters(this.profile)).ToMeasuredAmount()); // show as is in front end with presumed rounding
                        object[] parameters = new object[] { recalcBSACreatinine, this.DoseRecord.CreatinineClearanceRange.High.ToMeasuredAmount() };
                        this.messages.Add(new DosingMessage(Utilities.FormatMessage("ScreenMessage_Dosing_HighOutputRenalFailure", parameters), DosingMessageType.Notification_HighOutputRenalFailure));
                    }
                    else
                    {
                        this.messages.Add(new DosingMessage(string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_HighOutputRenalFailure"), this.profile.CreatinineLevel.ToMeasuredAmount(), new CreatinineClearanceLevel(150M, CreatinineClearanceLevel.MilliliterPerMinute).ToMeasuredAmount()), DosingMessageType.Notification_HighOutputRenalFailure));
                    }
                }

                // The order is fixed. Frequency reads the single-dose result; duration and
                // threshold read the frequency result; the lifetime check reads the frequency
                // result and the single dose set earlier. Reordering these calls changes the
                // outcomes.
                this.singledoseScreenDriver();
                this.frequencyScreenDriver();
                this.durationScreenDriver();
                this.maxlifetimeScreenDriver();
                this.drcDoseThresholdScreenDriver();
            }
            else
            {
                this.frequencyRangeResult = MessageFactory.NotApplicable(this.drug);
                this.maxlifetimeResult = MessageFactory.NotApplicable(this.drug);
                this.singleDoseResult = MessageFactory.NotApplicable(this.drug);
                this.durationRangeResult = MessageFactory.NotApplicable(this.drug);
                this.doseThresholdResult = MessageFactory.NotApplicable(this.drug);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoseScreenResult"/> class for an order that could not be screened against a record.
        /// </summary>
        /// <param name="drug">The drug.</param>
        /// <param name="profile">The profile.</param>
        /// <param name="messages">The messages.</param>
        internal DoseScreenResult(ScreenDrug drug, IProfile profile, DosingMessage[] messages)
        {
            // Caller messages are copied into this instance's list, and the array itself is not
            // kept.
            foreach (DosingMessage message in messages)
            {
                this.messages.Add(message);
            }

            this.profile = profile;
            this.drug = drug;

            // Any message in the missing-order-information family sets every check to no data
            // provided, with an empty message. Other reasons set every check to invalid order.
            bool missingInformation = false;
            foreach (DosingMessage message in this.messages)
            {
                if (message.Type.Family.Equals(DosingMessageFamily.MissingOrderInformation))
                {
                    missingInformation = true;
                    break;
                }
            }

            if (missingInformation)
            {
                this.frequencyRangeResult = MessageFactory.UnableToCheck_NoDataProvidedNoMessage(drug);
                this.maxlifetimeResult = MessageFactory.UnableToCheck_NoDataProvidedNoMessage(drug);
                this.singleDoseResult = MessageFactory.UnableToCheck_NoDataProvidedNoMessage(drug);
                this.durationRangeResult = MessageFactory.UnableToCheck_NoDataProvidedNoMessage(drug);
                this.doseThresholdResult = MessageFactory.UnableToCheck_NoDataProvidedNoMessage(drug);
                return;
            }

            this.frequencyRangeResult = MessageFactory.UnableToCheck_InvalidOrder(drug);
            this.maxlifetimeResult = MessageFactory.UnableToCheck_InvalidOrder(drug);
            this.singleDoseResult = MessageFactory.UnableToCheck_InvalidOrder(drug);
            this.durationRangeResult = MessageFactory.UnableToCheck_InvalidOrder(drug);
            this.doseThresholdResult = MessageFactory.UnableToCheck_InvalidOrder(drug);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoseScreenResult"/> class and screens the order against the record.
        /// </summary>
        /// <param name="drug">The drug.</param>
        /// <param name="profile">The profile.</param>
        /// <param name="messages">The messages.</param>
        /// <param name="record">The dose record.</param>
        internal DoseScreenResult(ScreenDrug drug, IProfile profile, DosingMessage[] messages, DoseRecord record)
        {
            foreach (DosingMessage message in messages)
            {
                this.messages.Add(message);
            }

            this.profile = profile;
            this.drug = drug;

            // An excluded record is kept only when it carries an exclusion code. Otherwise only
            // its messages are kept and doseRecord stays null, which makes doDRCLogic or
            // doMinMaxLogic report exclusion.
            if (record.IsExcluded == false || (record.IsExcluded && record.ExclusionCode != null))
            {
                this.doseRecord = record;
            }
            else if (record != null)
            {
                foreach (DosingMessage message in record.Messages)
                {
                    this.messages.Add(message);
                }
            }

            // DRC records run the full five-check logic. Any other module runs the MinMax
            // threshold path.
            if (record.DoseModule == DoseModule.DRC)
            {
                // Under DRC, a continuous infusion whose duration is under one day, such as 0.5
                // days, is excluded: the record is dropped before screening.
                if (this.drug.Dosing.IsContinuous(record.DoseModule) && this.drug.Dosing.HasDuration && this.drug.Dosing.Duration.DurationInDays < 1.0M)
                {
                    this.messages.Add(new DosingMessage(Utilities.FormatMessage("ScreenMessage_Dosing_Exclusion_ContinuousInfusionLessThan24Hours", new object[] { drug.Dosing.Duration }), DosingMessageType.ExclusionMessage_ContinuousInfusionLessThan24hours));
                    this.doseRecord = null;
                }

                this.doDRCLogic();

                // After screening, a record whose renal adjustment code differs from the drug's
                // preferred code adds a substitution notice naming both codes.
                if (drug.HasPreferredRenalAdjustmentCode && this.doseRecord != null && this.doseRecord.RenalAdjustmentCode != null && this.doseRecord.RenalAdjustmentCode.Equals(drug.PreferredRenalDoseAdjustmentCode) == false)
                {
                    this.messages.Add(new DosingMessage(string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_NonDirectMatchRenalAdjustmentCodeIndicationMessage"), drug.PreferredRenalDoseAdjustmentCode, this.DoseRecord.RenalAdjustmentCode), DosingMessageType.Notification_RenalAdjustmentCodeSubstituion));
                }

                // When no preferred code was given and the record's code equals the fixed
                // RenalDosingAdjustmentCode instance requested here, a notice says the broadest
                // record was returned.
                if (this.doseRecord != null && drug.HasPreferredRenalAdjustmentCode == false && record.RenalAdjustmentCode != null && record.RenalAdjustmentCode.Equals(RenalDosingAdjustmentCode.GetInstanceX("10")))
                {
                    this.messages.Add(new DosingMessage("A preferred renal adjustment type was not indicated. The broadest dosage range record has been returned.", DosingMessageType.Notification_PreferredRenalAdjustmentCodeNotSelectedDefaultRecordSelected));
                }
            }
            else
            {
                // MinMax sets the four non-threshold checks to not applicable and screens only the
                // daily threshold.
                this.doMinMaxLogic();
            }
        }

        // patients per profile sets or the set passed as a parameter
        /// <summary>
        /// Gets the screen results.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="prospectiveOnly">if set to <c>true</c> [prospective only].</param>
        /// <param name="module">The module.</param>
        /// <returns>The results of the screen</returns>
        /// <exception cref="System.ArgumentException">Profile cannot be null!;profile</exception>
        public static DoseScreenResults[] GetScreenResults(IProfile profile, bool prospectiveOnly, DoseModule module)
        {
            // A null profile is rejected before any screening.
            if (profile == null)
            {
                throw new ArgumentException("Profile cannot be null!", "profile");
            }

            // Produces one DoseScreenResults per drug in profile.Drugs, in that order, each
            // holding one result per matched record or a single record-less result.
            DoseScreenResults[] rs = DoseScreenResultFactory.GetScreenResults(profile, prospectiveOnly, DataSourceCode.GALRITIXOnly, module);

            foreach (ScreenDrug drug in profile.Drugs)
            {
                // When any drug is not valid for dosing, every result in every set has its five
                // statuses set to excluded. Only the status is changed; messages and variances
                // stay as they were.
                if (drug.IsConceptValidForDosing.IsValidForDosing == false) // because, the order passed in, wanted to exclude dosing info, don't evaluate each concept, because the GetDrugs will devalidate it anyway.
                {
                     // because in this set of logic, one specific set is allowed to be good, yet not support other orders, if a concept is not valid dosing, exclude it but strip out the validity from each dose result hodler
                    foreach (DoseScreenResults results in rs)
                    {
                        foreach(DoseScreenResult result in results)
                        {
                            result.DoseThresholdResult.Status = MessageFactory.Excluded(drug).Status;
                            result.DurationRangeResult.Status = MessageFactory.Excluded(drug).Status;
                            result.FrequencyRangeResult.Status = MessageFactory.Excluded(drug).Status;
                            result.MaxLifeTimeResult.Status = MessageFactory.Excluded(drug).Status;
                            result.SingleDoseResult.Status = MessageFactory.Excluded(drug).Status;
                        }
                    }
                }
            }

            return rs;
        }

        // names of class not to change
        // ReSharper disable once InconsistentNaming
        private static readonly MeasuredAmount thresholdForRateMaxLifetimeWarning = new MeasuredAmount((Config.HasSetting("DRCDosingMaxLifetimeRateWarning") == true ? Convert.ToInt32(Config.GetSetting("DRCDosingMaxLifetimeRateWarning")) : 24), UnitOfMeasure.Hour);

        // names of class not to change
        // ReSharper disable once InconsistentNaming
        private static readonly int thresholdForIntermittmentDosingMaxLifetimeWarning = Config.HasSetting("DRCDosingMaxLifetimeIntermittentDosingWarning") == true ? Convert.ToInt32(Config.GetSetting("DRCDosingMaxLifetimeIntermittentDosingWarning")) : 10;

        /// <summary>
        /// Builds the DoseScreenResultItem for each outcome of this class: message text mostly from
        /// resources, a status, the drug and a variance. Unable-to-check and excluded outcomes
        /// mostly use decimal.MaxValue as variance. Most within outcomes use zero, and exceed or
        /// below outcomes compute a variance between the limit and the amount.
        /// </summary>
        internal class MessageFactory
        {
            /// <summary>
            /// Variance given to outcomes that have no meaningful distance from a limit, such as
            /// unable-to-check and excluded.
            /// </summary>
            private const decimal VARIANCE_COMPLETELY_DIFFERENT = decimal.MaxValue;
            private const decimal VARIANCE_WITHINCLINICAL_NODIFFERENCE = 0M;

            private static string formatSingleDoseAmountDoseThreshold(ScreenDrug drug, DoseAmount dailydoseamount, DoseRecord record)
            {
                // The ordered amount shown first is the raw dose for a rate, or for a single-type
                // record with no frequency. Otherwise it is the dose times doses per day with
                // "/day" appended, for example 5 with 3 per day giving 15 followed by "/day".
                string sd = (drug.Dosing.DoseAmount.Unit.IsRate || (drug.Dosing.HasFrequency == false && record.DoseType.Equals(APIShared.DoseType.Single))) ? drug.Dosing.DoseAmount.ToString() : string.Format("{0}/day", (new DoseAmount(drug.Dosing.DoseAmount.Amount * drug.Dosing.Frequency.DoseScreeningDosesPerDay.Amount, drug.Dosing.DoseAmount.Unit)).ToString());

                // A dose unit without patient parameters shows only the daily amount. A
                // parameter-based dose shows the ordered form followed by the daily amount in
                // parentheses.
                if (drug.Dosing.DoseAmount.Unit.IsPatientParameterRequired == false)
                {
                    return dailydoseamount.ToString();
                }
                else
                {
                    return string.Format("{0} ({1})", sd, dailydoseamount);
                }
            }

            /// <summary>
            /// Picks daily against average-daily wording. No frequency, or at least one dose a day
            /// (1.0 included), counts as daily. Frequencies below one a day, such as 0.5, get the
            /// average wording.
            /// </summary>
            private static bool isGreaterThanOneDosePerDay(ScreenDrug drug)
            {
                if (drug.Dosing.HasFrequency == false)
                {
                    return true;
                }

                return drug.Dosing.Frequency.DoseScreeningDosesPerDay.Amount >= 1.0M;
            }
            /// <summary>
            /// Unables to check invalid order.
            /// </summary>
            /// <returns>A result with the status of invalid order</returns>
            protected internal static DoseScreenResultItem UnableToCheck_InvalidOrder(ScreenDrug drug)
            {
                // Status-only results: the message is empty and the status carries the meaning.
                // These are used for constructor fallbacks and for marking checks not applicable
                // or excluded.
                return new DoseScreenResultItem(string.Empty, DoseScreenResultStatus.UnableToCheck_InvalidOrder, drug, VARIANCE_COMPLETELY_DIFFERENT);
            }

            protected internal static DoseScreenResultItem UnableToCheck_NoDataProvidedNoMessage(ScreenDrug drug)
            {
                return new DoseScreenResultItem(string.Empty, DoseScreenResultStatus.UnableToCheck_NoDataProvided, drug, VARIANCE_COMPLETELY_DIFFERENT);
            }

            protected internal static DoseScreenResultItem UnableToCheck_NoDataAvailable(ScreenDrug drug)
            {
                return new DoseScreenResultItem(string.Empty, DoseScreenResultStatus.UnableToCheck_NoDataAvailable, drug, VARIANCE_COMPLETELY_DIFFERENT);
            }

            protected internal static DoseScreenResultItem Excluded(ScreenDrug drug)
            {
                return new DoseScreenResultItem(string.Empty, DoseScreenResultStatus.UnableToCheck_Excluded, drug, VARIANCE_COMPLETELY_DIFFERENT);
            }

            protected internal static DoseScreenResultItem NotApplicable(ScreenDrug drug)
            {
                return new DoseScreenResultItem(string.Empty, DoseScreenResultStatus.NotApplicable, drug, VARIANCE_COMPLETELY_DIFFERENT);
            }

            /// <summary>
            /// Describes the ordered dose for a non-comparable message. It is the dose resolved for
            /// this patient when its unit converts to the other amount's unit; otherwise the
            /// parameter-incorporated unit; otherwise the raw unit.
            /// </summary>
            private static string getAppropriateNonComparableUnits(ScreenDrug drug, DoseAmount otheramount, IProfile profile)
            {
                DoseAmount da = drug.Dosing.DoseAmount.ApplyPatientParameter(Utilities.GetPatientParameters(profile), 28);
                if(da.Unit.IsConvertible(otheramount.Unit))
                {
                    return da.ToString();
                }
                else if (drug.Dosing.DoseAmount.Unit.ParameterIncorporatedUnit != null)
                {
                    return drug.Dosing.DoseAmount.Unit.ParameterIncorporatedUnit.ToString();
                }
                else
                {
                    return drug.Dosing.DoseAmount.Unit.ToString();
                }
            }

            protected internal static DoseScreenResultItem MissingPatientParameter(ScreenDrug drug, PatientParameterUnit patientparametercode)
            {
                // The text is the missing parameter's own string, and the status is no data
                // provided.
                return new DoseScreenResultItem(patientparametercode.ToString(), DoseScreenResultStatus.UnableToCheck_NoDataProvided, drug, VARIANCE_COMPLETELY_DIFFERENT);
            }


            // ReSharper disable once ClassNeverInstantiated.Local
            // ReSharper disable once InconsistentNaming
            protected internal class MinMaxMessage
            {
                /// <summary>
                /// The first parameter describes the ordered dose and the second names the record
                /// amount's message unit.
                /// </summary>
                protected internal static DoseScreenResultItem UnableToCheck_NonComparableDataTypes(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount otheramount)
                {
                    object[] parameters = new object[] { getAppropriateNonComparableUnits(drug, otheramount, profile), getMessageUnit(otheramount) };
                    return new DoseScreenResultItem(string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_UnableToCheck_NonComparableDataTypes"), parameters), DoseScreenResultStatus.UnableToCheck_NonComparableDataTypes, drug, MessageFactory.VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem BelowLow(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount dosethresholdamount, DoseAmount lowappliedamount, DoseAmount maxappliedamount, DoseAmount nteappliedamount, DoseThreshold focusedrange)
                {
                    // MinMax below-low, exceeds-max and exceeds-NTE outcomes reuse the DRC
                    // threshold wording and variances unchanged.
                    return MessageFactory.DoseThresholdMessages.BelowLowLowMaxNTE(drug, profile, record, dosethresholdamount, lowappliedamount, maxappliedamount, nteappliedamount, focusedrange);
                }

                protected internal static DoseScreenResultItem ExceedsMax(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount dailydoseamount, DoseAmount max, DoseThreshold focusedrange)
                {
                   return MessageFactory.DoseThresholdMessages.ExceedsMax(drug, profile, record, dailydoseamount, max, focusedrange);
                }

                protected internal static DoseScreenResultItem ExceedsNTE(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount dailydoseamount, DoseAmount focusedthresholdvalue, DoseThreshold focusedrange)
                {
                    return MessageFactory.DoseThresholdMessages.ExceedsDailyNTE(drug, profile, record, dailydoseamount, focusedthresholdvalue, focusedrange);
                }

                protected internal static DoseScreenResultItem WithinClinical(ScreenDrug drug, IProfile profile, DoseRecord record)
                {
                    // MinMax within uses the completely-different variance, unlike the other
                    // WithinClinical builders, which use zero.
                    return new DoseScreenResultItem(string.Empty, DoseScreenResultStatus.WithinClinical, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem UnableToCheck_NonComparableTypes(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount dbvalue, DoseAmount dailyThresholdAmount, DoseAmount dailySingleDoseAmount)
                {
                    string Message = string.Empty;

                    UnitOfMeasure compareTo = getMessageUnit(dbvalue);
                    // If the limit's unit converts to the threshold's unit, the threshold is
                    // named, or called too precise when the conversion loses the value. Otherwise
                    // the daily single amount is treated the same way.
                    if (compareTo.IsConvertible(dailyThresholdAmount.Unit)) // if the dailyThresholdAmount unit is convertible to the other unit
                    {
                        // does a conversion, check for precision
                        if (dailyThresholdAmount.IsConvertibleResultingInClinicalValue(compareTo))
                        {
                            Message = Utilities.FormatMessage("ScreenMessage_Dosing_UnableToCheck_NonComparableDataTypes", new object[] { dailyThresholdAmount, compareTo });
                        }
                        else
                        {
                            Message = Utilities.FormatMessage("ScreenMessage_Dosing_UnableToCheck_TooPrecise", new object[] { dailyThresholdAmount });
                        }
                    }
                    else
                    {
                        if (dailySingleDoseAmount.Unit.IsConvertible(compareTo) == false) // the daily single dose cannot be converted to the unit
                        {
                            Message = Utilities.FormatMessage("ScreenMessage_Dosing_UnableToCheck_NonComparableDataTypes", new object[] { getMessageUnit(dailySingleDoseAmount), getMessageUnit(compareTo) });
                        }
                        else
                        {
                            Message = Utilities.FormatMessage("ScreenMessage_Dosing_UnableToCheck_TooPrecise", new object[] { dailySingleDoseAmount });
                        }
                    }

                    return new DoseScreenResultItem(Message, DoseScreenResultStatus.UnableToCheck_NonComparableDataTypes, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }
            }

            // ReSharper disable once InconsistentNaming
            protected internal class FrequencyRangeMessage
            {
                protected internal static string format(FrequencyItem item, bool includedescription = true)
                {
                    return format(item.DosesPerDay.Amount, includedescription);
                }

                private static string format(decimal dosesperday, bool includedescription = true)
                {
                    // With the description, the result is the number and the singular or plural
                    // administration word; exactly 1.0 is singular. Without it, only the
                    // display-formatted number is returned.
                    if (includedescription)
                    {
                        return string.Format("{0} {1}", DecimalUtilities.FormatForUSISMP(dosesperday), dosesperday == 1.0M ? Utilities.GetResourceMessageString("ScreenMessage_Dosing_Admininstration_Singular") : Utilities.GetResourceMessageString("ScreenMessage_Dosing_Admininstration_Plural"));
                    }

                    return DecimalUtilities.FormatForDisplay(dosesperday);
                }

                private static string format(DosingFrequencyInterval item, bool includedescription = true)
                {
                    return format(item.DoseScreeningDosesPerDay.Amount, includedescription);
                }

                protected internal static DoseScreenResultItem UnableToCheck_ClinicianReviewRequired_MaintenanceDoseAsSingleDose(ScreenDrug drug, IProfile profile, DoseRecord record, FrequencyRange focusedrange)
                {
                    // Records carrying a chemotherapy notification get the chemotherapy wording
                    // instead of the maintenance-dose wording.
                    return new DoseScreenResultItem(record.Messages.FilterInclude(DosingMessageType.Notification_ChemoDosingNotificationMessage).Count > 0 ? Utilities.GetResourceMessageString("ScreenMessage_Dosing_Frequency_UnableToCheck_Chemo") : Utilities.GetResourceMessageString("ScreenMessage_Dosing_Frequency_UnableToCheck_ClinicianReviewRequiredMaintenanceDoseAsSingleDose"), DoseScreenResultStatus.UnableToCheck_ClinicianReviewRequired, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem ExceedsHigh(ScreenDrug drug, IProfile profile, DoseRecord record, FrequencyRange focusedrange)
                {
                    string msg;
                    // A single-frequency range names only its bound. A true range names Low as a
                    // bare number and High with its description.
                    if (focusedrange.IsSingleFrequencyRange)
                    {
                        string[] replacements = new string[] { format(drug.Dosing.Frequency), format(focusedrange.High) };
                        msg = string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Frequency_ExceedsHighSingleFrequency"), replacements);
                    }
                    else
                    {
                        string[] replacements = new string[] { format(drug.Dosing.Frequency), format(focusedrange.Low, false), format(focusedrange.High) };
                        msg = string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Frequency_ExceedsHigh"), replacements);
                    }

                    // The variance is measured between the range's High doses per day and the
                    // ordered doses per day, at 28 places.
                    return new DoseScreenResultItem(msg, DoseScreenResultStatus.ExceedsHigh, drug, focusedrange.High.DosesPerDay.Variance(drug.Dosing.Frequency.DoseScreeningDosesPerDay, 28));
                }

                protected internal static DoseScreenResultItem BelowLow(ScreenDrug drug, IProfile profile, DoseRecord record, FrequencyRange focusedrange)
                {
                    string msg;
                    if (focusedrange.IsSingleFrequencyRange)
                    {
                        string[] replacements = new string[] { format(drug.Dosing.Frequency), format(focusedrange.Low) };
                        msg = string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Frequency_BelowLowSingleFrequency"), replacements);
                    }
                    else
                    {
                        string[] replacements = new string[] { format(drug.Dosing.Frequency), format(focusedrange.Low, false), format(focusedrange.High) };
                        msg = string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Frequency_BelowLow"), replacements);
                    }

                    return new DoseScreenResultItem(msg, DoseScreenResultStatus.BelowLow, drug, focusedrange.Low.DosesPerDay.Variance(drug.Dosing.Frequency.DoseScreeningDosesPerDay, 28));
                }

                protected internal static DoseScreenResultItem UnableToCheck_NonComparableDataTypes(ScreenDrug drug, IProfile profile, DoseRecord record, DoseScreenResultItem singledoseresult)
                {
                    // Starts as "unknown" and becomes the unit of whichever side's maximum single
                    // dose cannot convert to the ordered unit. It checks the ordered side first
                    // and falls back to the other side.
                    string Message = "unknown";
                    UnitOfMeasure tocompare = getMessageUnit(drug.Dosing.DoseAmount);

                    if (drug.Dosing.IsDoseFormUnit)
                    {
                        if (record.SingleDoses.MaxSingleDoses.Form != null && getMessageUnit(record.SingleDoses.MaxSingleDoses.Form).IsConvertible(tocompare) == false)
                        {
                            Message = getMessageUnit(record.SingleDoses.MaxSingleDoses.Form).ToString();
                        }
                        else
                        {
                            Message = getMessageUnit(record.SingleDoses.MaxSingleDoses.Metric).ToString();
                        }
                    }
                    else
                    {
                        if (record.SingleDoses.MaxSingleDoses.Metric != null && getMessageUnit(record.SingleDoses.MaxSingleDoses.Metric).IsConvertible(tocompare) == false)
                        {
                            Message = getMessageUnit(record.SingleDoses.MaxSingleDoses.Metric).ToString();
                        }
                        else
                        {
                            Message = getMessageUnit(record.SingleDoses.MaxSingleDoses.Form).ToString();
                        }
                    }

                    // The frequency message embeds the single-dose result's message and keeps that
                    // result's status, so both checks report the same cause.
                    object[] parameters = new object[] { singledoseresult.ScreenMessage.ToString(), drug.Dosing.DoseAmount.ApplyPatientParameter(Utilities.GetPatientParameters(profile), CLINICAL_PRECISION), Message };
                    return new DoseScreenResultItem(Utilities.FormatMessage("ScreenMessage_Dosing_Frequency_UnableToCheck_NonComparableTypes", parameters), singledoseresult.Status, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem UnableToCheck_NoDataProvided(ScreenDrug drug, IProfile profile, DoseRecord record)
                {
                    return new DoseScreenResultItem(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Frequency_UnableToCheck_NoDataProvided"), DoseScreenResultStatus.UnableToCheck_NoDataProvided, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem WithinClinical(ScreenDrug drug, FrequencyRange focusedrange, IProfile profile, DoseRecord record)
                {
                    return new DoseScreenResultItem(string.Empty, DoseScreenResultStatus.WithinClinical, drug, VARIANCE_WITHINCLINICAL_NODIFFERENCE);
                }
            }

            // ReSharper disable once ClassNeverInstantiated.Global
            // ReSharper disable once InconsistentNaming
            protected internal class MaxLifeTimeDoseResults
            {
                protected internal static DoseScreenResultItem HasMaxLifetimeButNoDataSubmitted(ScreenDrug drug, IProfile profile, DoseRecord record)
                {
                    // Used by maxlifetimescreen when a within outcome cannot be confirmed because
                    // no previous amount was supplied.
                    return new DoseScreenResultItem(Utilities.GetResourceMessageString("ScreenMessage_Dosing_MaxLifetime_NoInformationProvided"), DoseScreenResultStatus.UnableToCheck_NoDataProvided, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem UnableToCheck_NonComparableDataTypes(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount otheramount)
                {
                    object[] parameters = new object[] { getAppropriateNonComparableUnits(drug, otheramount, profile), getMessageUnit(otheramount) };
                    return new DoseScreenResultItem(string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_UnableToCheck_NonComparableDataTypes"), parameters), DoseScreenResultStatus.UnableToCheck_NonComparableDataTypes, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                private static string formatAdministrations(decimal administrationstofailure)
                {
                    // Wraps the count in a MeasuredAmount with a fixed unit so that it prints with
                    // a unit label.
                    return (new MeasuredAmount(administrationstofailure, UnitOfMeasure.GetInstanceX(161))).ToString();
                }

                private static string formatDose(ScreenDrug drug)
                {
                    // Without a frequency only the dose is shown; otherwise the dose followed by
                    // the frequency.
                    if (drug.Dosing.HasFrequency == false)
                    {
                        return drug.Dosing.DoseAmount.ToString();
                    }

                    return string.Format("{0} {1}", drug.Dosing.DoseAmount, drug.Dosing.Frequency);
                }

                protected internal static DoseScreenResultItem UnableToCheck_ClinicianReviewRequired_SoonToExceedIntermittentDosing(decimal administrationstofailure, ScreenDrug drug, IProfile profile, DoseRecord record, bool ismaintenancedosecodedassingledose)
                {
                    // The limit is taken from the side matching the ordered unit family and
                    // formatted in the ordered dose's unit.
                    DoseAmount lifetime = (drug.Dosing.IsDoseFormUnit ? record.MaxLifetimeDoses.Form : record.MaxLifetimeDoses.Metric);
                    IPatientParameter[] patientParameters = Utilities.GetPatientParameters(profile);
                    string message = string.Empty;
                    // Four wordings. A daily-based form is used when there is a frequency and the
                    // record is not maintenance-as-single-dose; otherwise a single-dose form is
                    // used. Each comes with and without the previous amount.
                    if (drug.Dosing.HasFrequency && ismaintenancedosecodedassingledose == false)
                    {
                        if (drug.Dosing.HasPreviouslyAdministeredAmount)
                        {
                            object[] replacements = new object[] { formatDose(drug), drug.Dosing.PreviouslyAdministeredAmount, lifetime.ToString(patientParameters, drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION), formatAdministrations(administrationstofailure) };
                            message = Utilities.FormatMessage("ScreenMessage_Dosing_MaxLifetime_IMDosing_SoonToExceed_BasedOnDailyPreviousAmount", replacements);
                        }
                        else
                        {
                            object[] replacements = new object[] { formatDose(drug), lifetime.ToString(patientParameters, drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION), formatAdministrations(administrationstofailure) };
                            message = Utilities.FormatMessage("ScreenMessage_Dosing_MaxLifetime_IMDosing_SoonToExceed_BasedOnDailyNoPreviousAmount", replacements);
                        }
                    }
                    else if (drug.Dosing.HasPreviouslyAdministeredAmount)
                    {
                        object[] replacements = new object[] { drug.Dosing.DoseAmount.ToString(Utilities.GetPatientParameters(profile), CLINICAL_PRECISION), drug.Dosing.PreviouslyAdministeredAmount, lifetime.ToString(patientParameters, drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION), formatAdministrations(administrationstofailure) };
                        message = Utilities.FormatMessage("ScreenMessage_Dosing_MaxLifetime_IMDosing_SoonToExceed_BasedOnSinglePreviousAmount", replacements);
                    }
                    else
                    {
                        object[] replacements = new object[] { drug.Dosing.DoseAmount.ToString(Utilities.GetPatientParameters(profile), CLINICAL_PRECISION), lifetime.ToString(patientParameters, drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION), formatAdministrations(administrationstofailure) };
                        message = Utilities.FormatMessage("ScreenMessage_Dosing_MaxLifetime_IMDosing_SoonToExceed_BasedOnSingleNoPreviousAmount", replacements);
                    }

                    return new DoseScreenResultItem(message, DoseScreenResultStatus.UnableToCheck_ClinicianReviewRequired, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem WithinClinical_IndividualDose(ScreenDrug drug)
                {
                    return new DoseScreenResultItem(string.Empty, DoseScreenResultStatus.WithinClinical_IndividualDose, drug, VARIANCE_WITHINCLINICAL_NODIFFERENCE);
                }

                protected internal static DoseScreenResultItem WithinClinical_24HourAdministration(ScreenDrug drug)
                {
                    return new DoseScreenResultItem(string.Empty, DoseScreenResultStatus.WithinClinical_24HourAdministration, drug, VARIANCE_WITHINCLINICAL_NODIFFERENCE);
                }

                protected internal static DoseScreenResultItem UnableToCheck_PreviouslyAdmininsteredAmountAndMaxLifetimeDoNotMatch(ScreenDrug drug, IProfile profile, DoseRecord record)
                {
                    object[] parameters = new object[] { getMessageUnit(drug.Dosing.DoseAmount), getMessageUnit(drug.Dosing.PreviouslyAdministeredAmount) };
                    return new DoseScreenResultItem(string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_MaxLifeTime_PreviouslyAdmininsteredAmountIncompatibleTypes"), parameters), DoseScreenResultStatus.UnableToCheck_NonComparableDataTypes, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem ExceedsMax(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount focusedamount_fromdb, DoseAmount maxlifetimeorderedamount)
                {
                    IPatientParameter[] patientParameters = Utilities.GetPatientParameters(profile);

                    // Falls back to the other side's limit when the matching side is missing, so
                    // the message always names some limit.
                    DoseAmount lifetime = (drug.Dosing.IsDoseFormUnit ? record.MaxLifetimeDoses.Form : record.MaxLifetimeDoses.Metric);
                    if (lifetime == null || lifetime.IsNull)
                    {
                        lifetime = (drug.Dosing.IsDoseFormUnit ? record.MaxLifetimeDoses.Metric : record.MaxLifetimeDoses.Form);
                    }
                    string msg = string.Empty;
                    // The wording depends on how complete the order is: no frequency, frequency
                    // without duration, or full order. Each comes with and without a previous
                    // amount.
                    if (drug.Dosing.HasFrequency == false)
                    {
                        if (drug.Dosing.HasPreviouslyAdministeredAmount)
                        {
                            object[] replacements = new object[] { drug.Dosing.DoseAmount.ToString(patientParameters, CLINICAL_PRECISION), drug.Dosing.PreviouslyAdministeredAmount, lifetime.ToString(patientParameters, drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION) };
                            msg = Utilities.FormatMessage("ScreenMessage_Dosing_MaxLifetime_SingleDosePreviousAmount", replacements);
                        }
                        else
                        {
                            object[] replacements = new object[] { drug.Dosing.DoseAmount.ToString(patientParameters, CLINICAL_PRECISION), lifetime.ToString(patientParameters, drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION) };
                            msg = Utilities.FormatMessage("ScreenMessage_Dosing_MaxLifetime_SingleDoseNoPreviousAmount", replacements);
                        }
                    }
                    else if (drug.Dosing.HasFrequency && drug.Dosing.HasDuration == false)
                    {
                        if (drug.Dosing.HasPreviouslyAdministeredAmount)
                        {
                            object[] replacements = new object[] { string.Format("{0} {1}", drug.Dosing.DoseAmount.ToString(patientParameters, CLINICAL_PRECISION), drug.Dosing.Frequency.ToString()), drug.Dosing.PreviouslyAdministeredAmount, lifetime.ToString(patientParameters, drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION) };
                            msg = Utilities.FormatMessage("ScreenMessage_Dosing_MaxLifetime_DailyDosePreviousAmount", replacements);
                        }
                        else
                        {
                            object[] replacements = new object[] { string.Format("{0} {1}", drug.Dosing.DoseAmount.ToString(patientParameters, CLINICAL_PRECISION), drug.Dosing.Frequency.ToString()), lifetime.ToString(patientParameters, drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION) };
                            msg = Utilities.FormatMessage("ScreenMessage_Dosing_MaxLifetime_DailyDoseNoPreviousAmount", replacements);
                        }
                    }
                    else
                    {
                        if (drug.Dosing.HasPreviouslyAdministeredAmount)
                        {
                            object[] replacements = new object[] { drug.Dosing, drug.Dosing.PreviouslyAdministeredAmount, lifetime.ToString(patientParameters, drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION) };
                            msg = Utilities.FormatMessage("ScreenMessage_Dosing_MaxLifetime_OrderPreviousAmount", replacements);
                        }
                        else
                        {
                            object[] replacements = new object[] { drug.Dosing, lifetime.ToString(patientParameters, drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION) };
                            msg = Utilities.FormatMessage("ScreenMessage_Dosing_MaxLifetime_OrderNoPreviousAmount", replacements);
                        }
                    }

                    // The variance is measured between the limit and the projected lifetime amount
                    // at 28 places.
                    return new DoseScreenResultItem(msg, DoseScreenResultStatus.ExceedsMax, drug, focusedamount_fromdb.Variance(maxlifetimeorderedamount, 28));
                }

                protected internal static DoseScreenResultItem WithinClinical(ScreenDrug drug)
                {
                    // var is, the difference between these two is NON-EXISTENT
                    return new DoseScreenResultItem(string.Empty, DoseScreenResultStatus.WithinClinical, drug, VARIANCE_WITHINCLINICAL_NODIFFERENCE);
                }
            }

            // ReSharper disable once ClassNeverInstantiated.Global
            // ReSharper disable once InconsistentNaming
            protected internal class DoseThresholdMessages
            {
                protected internal static DoseScreenResultItem UnableToCheck_ClinicianReviewRequired_MaintenanceDoseAsASingelDose(ScreenDrug drug, IProfile profile, DoseRecord record)
                {
                    // Records carrying a chemotherapy notification get the chemotherapy wording.
                    return new DoseScreenResultItem(record.Messages.FilterInclude(DosingMessageType.Notification_ChemoDosingNotificationMessage).Count > 0 ? Utilities.GetResourceMessageString("ScreenMessage_Dosing_DoseThreshold_UnableToCheck_Chemo") : Utilities.GetResourceMessageString("ScreenMessage_Dosing_DoseThreshold_UnableToCheck_ClinicianReviewRequired_MaintenanceDoseAsASingleDose"), DoseScreenResultStatus.UnableToCheck_ClinicianReviewRequired, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem UnableToCheck_NonComparableDataTypes(ScreenDrug drug, IProfile profile, DoseRecord record)
                {
                    UnitOfMeasure a = null;

                    // Uses the threshold on the ordered unit's side, or the other side when that
                    // is null. Its Low unit names the record side of the mismatch.
                    UnitOfMeasure tocompare = (getCorrectUnits(drug, record) == null ? getOtherUnits(drug, record) : getCorrectUnits(drug, record)).Low.Unit;
                    // A rate dose is named by its own unit. Other doses are named by their per-day
                    // rate unit, or by their raw unit when the conversion throws.
                    if (drug.Dosing.DoseAmount.Unit.IsRate)
                    {
                        a = drug.Dosing.DoseAmount.Unit;
                    }
                    else
                    {
                        try
                        {
                            a = getMessageUnit(drug.Dosing.DoseAmount.ConvertToRate(UnitOfMeasure.Day, CLINICAL_PRECISION).Unit);
                        }
                        catch (Exception)
                        {
                            a = drug.Dosing.DoseAmount.Unit;
                        }
                    }

                    object[] parameters = new object[] { getMessageUnit(a), getMessageUnit(tocompare) };
                    return new DoseScreenResultItem(string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_UnableToCheck_NonComparableDataTypes"), parameters), DoseScreenResultStatus.UnableToCheck_NonComparableDataTypes, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem UnableToCheck_ClinicanReviewRequired_UnitsAreTooPrecise(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount focusedamount, DoseAmount effectivedosethresholdamount)
                {
                    string retstring = string.Empty;
                    // The amount shown is the dose resolved for this patient, turned into a
                    // per-day rate and multiplied by doses per day, with 1 used when there is no
                    // frequency. Example: a resolved 50 at 3 per day shows 150.
                    object[] replacements = new object[] { DoseScreenResult.multiplyDoseAmount(drug.Dosing.DoseAmount.ApplyPatientParameter(Utilities.GetPatientParameters(profile), 28).ConvertToRate(UnitOfMeasure.Day, 28), drug.Dosing.HasFrequency ? drug.Dosing.Frequency.DoseScreeningDosesPerDay.Amount : 1) };
                    // Wording is chosen as continuous, daily for at least one dose a day, or
                    // average daily otherwise. The same three-way choice recurs in the threshold
                    // builders below.
                    if (drug.Dosing.IsContinuous(record.DoseModule))
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_UnableToCheck_TooPrecise", replacements);
                    }
                    else if (isGreaterThanOneDosePerDay(drug))
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_UnableToCheck_TooPreciseDaily", replacements);
                    }
                    else
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_UnableToCheck_TooPreciseAverage", replacements);
                    }

                    return new DoseScreenResultItem(retstring, DoseScreenResultStatus.UnableToCheck_ClinicianReviewRequired, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem UnableToCheck_NonComparableDataTypes_SameRecordSide(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount focusedamount, DoseAmount effectivedosethresholdamount)
                {
                    // Convertible units mean the mismatch comes from precision, so a too-precise
                    // review result is returned. Otherwise both message units are named as
                    // non-comparable.
                    if (focusedamount.Unit.IsConvertible(effectivedosethresholdamount.Unit))
                    {
                        return UnableToCheck_ClinicanReviewRequired_UnitsAreTooPrecise(drug, profile, record, focusedamount, effectivedosethresholdamount);
                    }
                    else
                    {
                        object[] parameters = new object[] { getMessageUnit(effectivedosethresholdamount), getMessageUnit(focusedamount) };
                        return new DoseScreenResultItem(string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_UnableToCheck_NonComparableDataTypes"), parameters), DoseScreenResultStatus.UnableToCheck_NonComparableDataTypes, drug, VARIANCE_COMPLETELY_DIFFERENT);
                    }
                }

                protected internal static DoseScreenResultItem UnableToCheck_NoDataProvidedFrequency(ScreenDrug drug, IProfile profile, DoseRecord record)
                {
                    return new DoseScreenResultItem(Utilities.GetResourceMessageString("ScreenMessage_Dosing_DoseThreshold_FrequencyIsRequired"), DoseScreenResultStatus.UnableToCheck_NoDataProvided, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem BelowTheOnlyValueForDosing(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount dailydoseamount, DoseAmount appliedsingevalueamount)
                {
                    // ReSharper disable once UnusedVariable
                    DoseThreshold unused = getCorrectUnits(drug, record);
                    IPatientParameter[] patientparameters = Utilities.GetPatientParameters(profile);
                    // The message is a disclaimer naming the single record value, followed by the
                    // daily, average or continuous wording with the ordered amount.
                    string message = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowMax_SingleValue_Disclaimer", new object[] { appliedsingevalueamount.ToString(patientparameters, dailydoseamount.Unit, CLINICAL_PRECISION) });
                    object[] replacements = new object[] { dailydoseamount.ToString(patientparameters, drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION) };
                    if (drug.Dosing.IsContinuous(record.DoseModule))
                    {
                        message = string.Format("{0} {1}", message, Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowMax_SingleValue", replacements));
                    }
                    else if (isGreaterThanOneDosePerDay(drug))
                    {
                        message = string.Format("{0} {1}", message, Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowMax_SingleValue_Daily", replacements));
                    }
                    else
                    {
                        message = string.Format("{0} {1}", message, Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowMax_SingleValue_Average", replacements));
                    }

                    // Reported as BelowLow, with the variance measured between the single value
                    // and the ordered amount.
                    return new DoseScreenResultItem(message, DoseScreenResultStatus.BelowLow, drug, appliedsingevalueamount.Variance(dailydoseamount, 28));
                }

                protected internal static DoseScreenResultItem BelowLowLowMaxNTE(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount dosethresholdamount, DoseAmount lowappliedamount, DoseAmount maxappliedamount, DoseAmount nteappliedamount, DoseThreshold focusedrange)
                {
                    IPatientParameter[] patientparameters = Utilities.GetPatientParameters(profile);
                    string retstring = string.Empty;
                    // The NTE is added to the message when Low or Max reaches it. Otherwise only
                    // Low and Max are listed.
                    if (lowappliedamount.IsGreaterThanOrEqualTo(nteappliedamount, CLINICAL_PRECISION) || maxappliedamount.IsGreaterThanOrEqualTo(nteappliedamount, CLINICAL_PRECISION))
                    {
                        object[] replacements = new object[] { dosethresholdamount.ToString(patientparameters, drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION), focusedrange.Low.ToString(patientparameters, dosethresholdamount.Unit, CLINICAL_PRECISION), focusedrange.Max.ToString(patientparameters, dosethresholdamount.Unit, CLINICAL_PRECISION), focusedrange.NTE.ToString(patientparameters, dosethresholdamount.Unit, CLINICAL_PRECISION) };
                        if (drug.Dosing.IsContinuous(record.DoseModule))
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowLow_WithNTE_Continuous", replacements);
                        }
                        else if (isGreaterThanOneDosePerDay(drug))
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowLow_WithNTE_Daily", replacements);
                        }
                        else
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowLow_WithNTE_AverageDaily", replacements);
                        }
                    }
                    else
                    {
                        object[] replacements = new object[] { dosethresholdamount.ToString(patientparameters, drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION), focusedrange.Low.ToString(patientparameters, dosethresholdamount.Unit, CLINICAL_PRECISION), focusedrange.Max.ToString(patientparameters, dosethresholdamount.Unit, CLINICAL_PRECISION) };
                        if (drug.Dosing.IsContinuous(record.DoseModule))
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowLow_Continuous", replacements);
                        }
                        else if (isGreaterThanOneDosePerDay(drug))
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowLow_Daily", replacements);
                        }
                        else
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowLow_AverageDaily", replacements);
                        }
                    }

                    return new DoseScreenResultItem(retstring, DoseScreenResultStatus.BelowLow, drug, lowappliedamount.Variance(dosethresholdamount, 28));
                }

                protected internal static DoseScreenResultItem BelowLowLowHighMax(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount dailydoseamount, DoseAmount lowappliedvalue, DoseAmount highappliedvalue, DoseAmount dblow, DoseAmount dbhigh)
                {
                    DoseThreshold dbthreshold = getCorrectUnits(drug, record);
                    IPatientParameter[] patientparameters = Utilities.GetPatientParameters(profile);
                    // When Low and High resolve to the same value, same-value wording names just
                    // Low.
                    if (lowappliedvalue.Equivalent(highappliedvalue, 28))
                    {
                        string retstring = string.Empty;
                        object[] replacements = new object[] { DoseScreenResult.MessageFactory.formatSingleDoseAmountDoseThreshold(drug, dailydoseamount, record), dblow.ToString(patientparameters, dailydoseamount.Unit, CLINICAL_PRECISION) };
                        if (drug.Dosing.IsContinuous(record.DoseModule))
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowLow_SameValue_Continuous", replacements);
                        }
                        else if (isGreaterThanOneDosePerDay(drug))
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowLow_SameValue_Daily", replacements);
                        }
                        else
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowLow_SameValue_AverageDaily", replacements);
                        }

                        return new DoseScreenResultItem(string.Format(retstring, replacements), DoseScreenResultStatus.BelowLow, drug, lowappliedvalue.Variance(dailydoseamount, 28));
                    }

                    DoseAmount converted = dbthreshold.Max.ApplyPatientParameter(patientparameters, CLINICAL_PRECISION);
                    string maxstring = string.Empty;
                    // The upper value shown is the record Max when its resolved value is at or
                    // under High. Otherwise the passed High is shown.
                    if (converted.IsLessThanOrEqualTo(highappliedvalue, CLINICAL_PRECISION))
                    {
                        maxstring = dbthreshold.Max.ToString(patientparameters, dailydoseamount.Unit, CLINICAL_PRECISION);
                    }
                    else
                    {
                        maxstring = dbhigh.ToString(patientparameters, dailydoseamount.Unit, CLINICAL_PRECISION);
                    }

                    object[] parameter = new object[] { DoseScreenResult.MessageFactory.formatSingleDoseAmountDoseThreshold(drug, dailydoseamount, record), dblow.ToString(patientparameters, dailydoseamount.Unit, CLINICAL_PRECISION), maxstring };
                    string retstring1 = string.Empty;
                    if (drug.Dosing.IsContinuous(record.DoseModule))
                    {
                        retstring1 = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowLow_Continuous", parameter);
                    }
                    else if (isGreaterThanOneDosePerDay(drug))
                    {
                        retstring1 = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowLow_Daily", parameter);
                    }
                    else
                    {
                        retstring1 = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowLow_AverageDaily", parameter);
                    }

                    // The variance is measured between the resolved Low and the daily amount at 28
                    // places.
                    return new DoseScreenResultItem(retstring1, DoseScreenResultStatus.BelowLow, drug, lowappliedvalue.Variance(dailydoseamount, 28));
                }


                private static DoseThreshold getCorrectUnits(ScreenDrug drug, DoseRecord record)
                {
                    // Metric is used unless the dose is in a form unit; getOtherUnits returns the
                    // opposite side.
                    if (drug.Dosing.IsDoseFormUnit == false)
                    {
                        return record.DoseThresholdRanges.Metric;
                    }

                    return record.DoseThresholdRanges.Form;
                }

                private static DoseThreshold getOtherUnits(ScreenDrug drug, DoseRecord record)
                {
                    if (drug.Dosing.IsDoseFormUnit)
                    {
                        return record.DoseThresholdRanges.Metric;
                    }

                    return record.DoseThresholdRanges.Form;
                }

                protected internal static DoseScreenResultItem ExceedsDailyNTE(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount dailydoseamount, DoseAmount focusedamount_fromdb, DoseThreshold focusedrange)
                {
                    IPatientParameter[] patientparameters = Utilities.GetPatientParameters(profile);
                    // Lists the ordered amount, the record Max and the record NTE, each formatted
                    // in the daily amount's unit.
                    object[] replacements = new object[] { DoseScreenResult.MessageFactory.formatSingleDoseAmountDoseThreshold(drug, dailydoseamount, record), focusedrange.Max.ToString(patientparameters, dailydoseamount.Unit, CLINICAL_PRECISION), focusedrange.NTE.ToString(patientparameters, dailydoseamount.Unit, CLINICAL_PRECISION) };
                    string retstring = string.Empty;
                    if (drug.Dosing.IsContinuous(record.DoseModule))
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsDailyNTE_Continuous", replacements);
                    }
                    else if (isGreaterThanOneDosePerDay(drug))
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsDailyNTE_Daily", replacements);
                    }
                    else
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsDailyNTE_AverageDaily", replacements);
                    }

                    return new DoseScreenResultItem(retstring, DoseScreenResultStatus.ExceedsDailyNTE, drug, focusedamount_fromdb.Variance(dailydoseamount, 28));
                }

                protected internal static DoseScreenResultItem ExceedsHigh(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount dailydoseamount, DoseAmount focusedamount_fromdb)
                {
                    DoseThreshold dbthreshold = getCorrectUnits(drug, record);
                    IPatientParameter[] patientparameters = Utilities.GetPatientParameters(profile);
                    object[] replacements = new object[] { DoseScreenResult.MessageFactory.formatSingleDoseAmountDoseThreshold(drug, dailydoseamount, record), dbthreshold.Low.ToString(patientparameters, dailydoseamount.Unit, CLINICAL_PRECISION), dbthreshold.High.ToString(patientparameters, dailydoseamount.Unit, CLINICAL_PRECISION), dbthreshold.Max.ToString(patientparameters, dailydoseamount.Unit, CLINICAL_PRECISION) };
                    string retstring = string.Empty;
                    if (drug.Dosing.IsContinuous(record.DoseModule))
                    {
                        // When Low and High print identically, the no-range wording is used
                        // instead of a range.
                        if (((replacements[1] as string).Equals(replacements[2] as string)))
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsHigh_Continuous_NoRange", replacements);
                        }
                        else
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsHigh_Continuous", replacements);
                        }
                    }
                    else if (isGreaterThanOneDosePerDay(drug))
                    {
                        if (((replacements[1] as string).Equals(replacements[2] as string)))
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsHigh_Daily_NoRange", replacements);
                        }
                        else
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsHigh_Daily", replacements);
                        }
                    }
                    else
                    {
                        if (((replacements[1] as string).Equals(replacements[2] as string)))
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsHigh_AverageDaily_NoRange", replacements);
                        }
                        else
                        {
                            retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsHigh_AverageDaily", replacements);
                        }
                    }

                    return new DoseScreenResultItem(retstring, DoseScreenResultStatus.ExceedsHigh, drug, focusedamount_fromdb.Variance(dailydoseamount, 28));
                }

                protected internal static DoseScreenResultItem ExceedsMax(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount dailydoseamount, DoseAmount max, DoseThreshold focusedrange)
                {
                    IPatientParameter[] patientparameters = Utilities.GetPatientParameters(profile);
                    // Lists the ordered amount and the record Max. The variance is measured
                    // between the resolved Max and the daily amount.
                    object[] replacements = new object[] { DoseScreenResult.MessageFactory.formatSingleDoseAmountDoseThreshold(drug, dailydoseamount, record), focusedrange.Max.ToString(patientparameters, dailydoseamount.Unit, CLINICAL_PRECISION) };
                    string retstring = string.Empty;
                    if (drug.Dosing.IsContinuous(record.DoseModule))
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsMax_Continuous", replacements);
                    }
                    else if (isGreaterThanOneDosePerDay(drug))
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsMax_Daily", replacements);
                    }
                    else
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsMax_AverageDaily", replacements);
                    }

                    return new DoseScreenResultItem(retstring, DoseScreenResultStatus.ExceedsMax, drug, max.Variance(dailydoseamount, 28));
                }

                /// <summary>
                /// Builds the result for a dose that exceeds the high value where only the high value applies.
                /// </summary>
                /// <param name="drug">The drug.</param>
                /// <param name="profile">The profile.</param>
                /// <param name="record">The record.</param>
                /// <param name="dailydoseamount">The daily dose amount.</param>
                /// <param name="highdailyamount">The high daily amount.</param>
                /// <param name="focusedrange">The focused range.</param>
                /// <returns>The result of the screen.</returns>
                protected internal static DoseScreenResultItem ExceedsHighOnlyHigh(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount dailydoseamount, DoseAmount highdailyamount, DoseThreshold focusedrange)
                {
                    string retstring = string.Empty;
                    IPatientParameter[] patientparameters = Utilities.GetPatientParameters(profile);
                    object[] replacements = new object[] { DoseScreenResult.MessageFactory.formatSingleDoseAmountDoseThreshold(drug, dailydoseamount, record), focusedrange.High.ToString(patientparameters, dailydoseamount.Unit, CLINICAL_PRECISION), focusedrange.Max.ToString(patientparameters, dailydoseamount.Unit, CLINICAL_PRECISION) };
                    if (drug.Dosing.IsContinuous(record.DoseModule))
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsHighOnlyHighMessage_Continuous", replacements);
                    }
                    else if (isGreaterThanOneDosePerDay(drug))
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsHighOnlyHighMessage_Daily", replacements);
                    }
                    else
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_ExceedsHighOnlyHighMessage_AverageDaily", replacements);
                    }

                    // This variance uses CLINICAL_PRECISION rather than 28, and takes the daily
                    // amount as its base.
                    return new DoseScreenResultItem(retstring, DoseScreenResultStatus.ExceedsHigh, drug, dailydoseamount.Variance(highdailyamount, CLINICAL_PRECISION));
                }

                /// <summary>
                /// Where dblow is exclusively used, or high is exclusively used
                /// </summary>
                /// <param name="drug">The drug.</param>
                /// <param name="profile">The profile.</param>
                /// <param name="record">The record.</param>
                /// <param name="dailydoseamount">The daily dose amount.</param>
                /// <param name="usualvalue">The usual value.</param>
                /// <param name="focusedrange">The focused range.</param>
                /// <returns>The result of the screen.</returns>
                protected internal static DoseScreenResultItem BelowLowUsualValue(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount dailydoseamount, DoseAmount usualvalue, DoseThreshold focusedrange)
                {
                    string retstring = string.Empty;
                    IPatientParameter[] patientparameters = Utilities.GetPatientParameters(profile);
                    // Names the record High as the usual value. The variance is measured between
                    // the daily amount and that value at CLINICAL_PRECISION.
                    object[] replacements = new object[] { DoseScreenResult.MessageFactory.formatSingleDoseAmountDoseThreshold(drug, dailydoseamount, record), focusedrange.High.ToString(patientparameters, dailydoseamount.Unit, CLINICAL_PRECISION) };
                    if (drug.Dosing.IsContinuous(record.DoseModule))
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowUsual_Continuous", replacements);
                    }
                    else if (isGreaterThanOneDosePerDay(drug))
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowUsual_Daily", replacements);
                    }
                    else
                    {
                        retstring = Utilities.FormatMessage("ScreenMessage_Dosing_DoseThreshold_BelowUsual_AverageDaily", replacements);
                    }

                    return new DoseScreenResultItem(retstring, DoseScreenResultStatus.BelowLow, drug, dailydoseamount.Variance(usualvalue, CLINICAL_PRECISION));
                }

                protected internal static DoseScreenResultItem WithinClinical(ScreenDrug drug, IProfile profile, DoseRecord record)
                {
                    return new DoseScreenResultItem(string.Empty, DoseScreenResultStatus.WithinClinical, drug, VARIANCE_WITHINCLINICAL_NODIFFERENCE);
                }
            }

            // ReSharper disable once InconsistentNaming
            protected internal class DurationMessages
            {
                protected internal static DoseScreenResultItem UnableToCheck_NonComparableType(ScreenDrug drug, IProfile profile, DoseRecord record, MeasuredAmount focusedamount)
                {
                    object[] replacement = new object[] { drug.Dosing.Duration.ToMeasuredAmount(), focusedamount };
                    // A duration mismatch uses zero variance, unlike the other non-comparable
                    // builders.
                    return new DoseScreenResultItem(Utilities.FormatMessage("ScreenMessage_Dosing_UnableToCheck_NonComparableDataTypes", replacement), DoseScreenResultStatus.UnableToCheck_NonComparableDataTypes, drug, VARIANCE_WITHINCLINICAL_NODIFFERENCE);
                }

                private static MeasuredAmount convertDurationUnits(Duration from, UnitOfMeasure uom)
                {
                    // Record durations are shown in the ordered duration's unit, rounded to 5
                    // places; for example, 2 weeks next to a 10-day order appears in days.
                    return from.ToMeasuredAmount().Convert(uom, CLINICAL_PRECISION);
                }

                protected internal static DoseScreenResultItem ScreenMessage_Dosing_Duration_ExceedsHigh_MaxUnlimited(ScreenDrug drug, IProfile profile, DoseRecord record)
                {
                   
                    // Lists the ordered duration with Low and High only, because Max is unlimited.
                    object[] replacement = new object[] { drug.Dosing.Duration.ToMeasuredAmount(), convertDurationUnits(record.Durations.Low, drug.Dosing.Duration.Unit), convertDurationUnits(record.Durations.High, drug.Dosing.Duration.Unit) };
                    string msg = string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Duration_ExceedsHigh_MaxUnlimited"), replacement);
                    return new DoseScreenResultItem(msg, DoseScreenResultStatus.ExceedsHigh, drug, record.Durations.High.ToMeasuredAmount().Variance(drug.Dosing.Duration.ToMeasuredAmount(), 28));
                }

                protected internal static DoseScreenResultItem WithinClinical(ScreenDrug drug, IProfile profile, DoseRecord record)
                {
                    return new DoseScreenResultItem(string.Empty, DoseScreenResultStatus.WithinClinical, drug, VARIANCE_WITHINCLINICAL_NODIFFERENCE);
                }

                protected internal static DoseScreenResultItem BelowLow(ScreenDrug drug, IProfile profile, DoseRecord record, DurationRange focusedrange)
                {
                    object[] replacement = new object[] { drug.Dosing.Duration.ToMeasuredAmount(), convertDurationUnits(focusedrange.Low, drug.Dosing.Duration.Unit) };
                    string msg = string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Duration_BelowLow"), replacement);
                    return new DoseScreenResultItem(msg, DoseScreenResultStatus.BelowLow, drug, record.Durations.Low.ToMeasuredAmount().Variance(drug.Dosing.Duration.ToMeasuredAmount(), 28));
                }

                protected internal static DoseScreenResultItem ExceedsHigh(ScreenDrug drug, IProfile profile, DoseRecord record, DurationRange focusedrange)
                {
                    string msg = string.Empty;
                    // An unlimited Max drops Max from the message. Otherwise Low, High and Max are
                    // all listed.
                    if (record.Durations.IsUnlimitedMax)
                    {
                        object[] replacement = new object[] { drug.Dosing.Duration.ToMeasuredAmount(), convertDurationUnits(focusedrange.Low, drug.Dosing.Duration.Unit), convertDurationUnits(focusedrange.High, drug.Dosing.Duration.Unit) };
                        msg = string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Duration_ExceedsHigh_MaxUnlimited"), replacement);
                    }
                    else
                    {
                        object[] replacement = new object[] { drug.Dosing.Duration.ToMeasuredAmount(), convertDurationUnits(focusedrange.Low, drug.Dosing.Duration.Unit), convertDurationUnits(focusedrange.High, drug.Dosing.Duration.Unit), convertDurationUnits(focusedrange.Max, drug.Dosing.Duration.Unit) };
                        msg = string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Duration_ExceedsHigh"), replacement);
                    }

                    // The variance is measured between the record High and the ordered duration at
                    // 28 places.
                    return new DoseScreenResultItem(msg, DoseScreenResultStatus.ExceedsHigh, drug, record.Durations.High.ToMeasuredAmount().Variance(drug.Dosing.Duration.ToMeasuredAmount(), 28));
                }

                protected internal static DoseScreenResultItem ExceedsMax(ScreenDrug drug, IProfile profile, DoseRecord record, DurationRange focusedrange)
                {
                    object[] replacement = new object[] { drug.Dosing.Duration.ToMeasuredAmount(), convertDurationUnits(focusedrange.Max, drug.Dosing.Duration.Unit) };
                    string msg = string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Duration_ExceedsMax"), replacement);
                    return new DoseScreenResultItem(msg, DoseScreenResultStatus.ExceedsMax, drug, record.Durations.Max.ToMeasuredAmount().Variance(drug.Dosing.Duration.ToMeasuredAmount(), 28));
                }

                protected internal static DoseScreenResultItem CouldNotCompare_NoDataProvided(ScreenDrug drug)
                {
                    return new DoseScreenResultItem(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Duration_UnableToCheck_NoDataProvided"), DoseScreenResultStatus.UnableToCheck_NoDataProvided, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem UnableToCheck_ClinicianReviewRequired_MaintenanceDoseAsASingleDose(ScreenDrug drug, DoseRecord record)
                {
                    string msg = string.Empty;
                    // Records carrying a chemotherapy notification get the chemotherapy wording.
                    if (record.Messages.FilterInclude(DosingMessageType.Notification_ChemoDosingNotificationMessage).Count > 0)
                    {
                        msg = Utilities.GetResourceMessageString("ScreenMessage_Dosing_Duration_UnableToCheckChemo");
                    }
                    else
                    {
                        msg = Utilities.GetResourceMessageString("ScreenMessage_Duration_DoseThreshold_UnableToCheck_ClinicianReviewRequired_MaintenanceDoseAsASingleDose");
                    }

                    return new DoseScreenResultItem(msg, DoseScreenResultStatus.UnableToCheck_ClinicianReviewRequired, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }
            }

            // ReSharper disable once ClassNeverInstantiated.Global
            // ReSharper disable once InconsistentNaming
            protected internal class SingleDoseMessage
            {
                protected internal static DoseScreenResultItem CouldNotCompare_NonComparableDataTypes(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount otheramount)
                {
                    // Names the ordered dose and the limit's unit, preferring its
                    // parameter-incorporated unit.
                    object[] parameters = new object[] { getAppropriateNonComparableUnits(drug, otheramount, profile), otheramount.Unit.ParameterIncorporatedUnit != null ? otheramount.Unit.ParameterIncorporatedUnit : otheramount.Unit };
                    return new DoseScreenResultItem(string.Format(Utilities.GetResourceMessageString("ScreenMessage_Dosing_UnableToCheck_NonComparableDataTypes"), parameters), DoseScreenResultStatus.UnableToCheck_NonComparableDataTypes, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem UnableToCheck_ClinicanReviewRequired_UnitsAreTooPrecise(ScreenDrug drug, IProfile profile, DoseRecord record, DoseAmount singleDoseCalculatedAmount)
                {
                    return new DoseScreenResultItem(Utilities.FormatMessage("ScreenMessage_Dosing_UnableToCheck_TooPrecise", new object[] { singleDoseCalculatedAmount }), DoseScreenResultStatus.UnableToCheck_ClinicianReviewRequired, drug, VARIANCE_COMPLETELY_DIFFERENT);
                }

                protected internal static DoseScreenResultItem ExceedsMax(ScreenDrug drug, DoseAmount appliedthreshold_amount, DoseAmount raw_thresholdamount, IProfile profile, DoseRecord record)
                {
                    IPatientParameter[] patientparameters = Utilities.GetPatientParameters(profile);
                    // Continuous orders get their own exceeds wording. Both forms show the ordered
                    // dose and the unresolved record limit.
                    string format = drug.Dosing.IsContinuous(record.DoseModule) ? Utilities.GetResourceMessageString("ScreenMessage_Dosing_SingleDoseExceedsMax_Continuous") : Utilities.GetResourceMessageString("ScreenMessage_Dosing_SingleDoseExceedsMax");
                    object[] replacements = new object[] { drug.Dosing.DoseAmount.ToString(patientparameters, CLINICAL_PRECISION), raw_thresholdamount.ToString(patientparameters, drug.Dosing.DoseAmount.Unit, CLINICAL_PRECISION) };
                    // The variance is measured between the resolved limit and the ordered dose at
                    // 28 places.
                    return new DoseScreenResultItem(string.Format(format, replacements), DoseScreenResultStatus.ExceedsMax, drug, appliedthreshold_amount.Variance(drug.Dosing.DoseAmount, 28));
                }

                protected internal static DoseScreenResultItem WithinClinical(ScreenDrug drug, IProfile profile, DoseRecord record)
                {
                    // leave the message string empty here, because it will break the build of the larger more complex message that somewhere else.
                    return new DoseScreenResultItem(string.Empty, DoseScreenResultStatus.WithinClinical, drug, VARIANCE_WITHINCLINICAL_NODIFFERENCE);
                }
            }
        }

        // Factory builds up the result set.
        internal static class DoseScreenResultFactory
        {
            internal static DoseScreenResults[] GetScreenResults(IProfile profile, bool prospectiveOnly, DataSourceCode datasource, DoseModule module)
            {
                // Exactly one set is added for every drug in the profile, including drugs skipped
                // by prospectiveOnly, so the result sets stay aligned with profile.Drugs.
                List<DoseScreenResults> resultSets = new List<DoseScreenResults>(); // screen each drug, per code issues a seperate set for each drug

                foreach (ScreenDrug drug in profile.Drugs)
                {
                    List<DoseScreenResult> returnvalue = new List<DoseScreenResult>();

                    // With prospectiveOnly, only prospective drugs are screened. A non-prospective
                    // drug then gets an empty set.
                    if (prospectiveOnly && drug.Prospective)
                    {
                        returnvalue.AddRange(screenOrder(profile, datasource, module, drug));
                    }
                    else if (prospectiveOnly == false) // passed on what was included in the search
                    {
                        returnvalue.AddRange(screenOrder(profile, datasource, module, drug));
                    }

                    resultSets.Add(new DoseScreenResults(returnvalue.ToArray()));
                }

                return resultSets.ToArray();
            }

            private static List<DoseScreenResult> screenOrder(IProfile profile, DataSourceCode datasource, DoseModule module, ScreenDrug drug)
            {
                List<DoseScreenResult> returnvalue = new List<DoseScreenResult>();

                // input validation, profile / drug
                List<DosingMessage> messages = new List<DosingMessage>();

                // Missing or invalid dosing for the module is an input error that blocks
                // screening.
                if (drug.HasDosing == false || drug.Dosing.IsValid(module) == false)
                {
                    messages.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_NoDoseInformationFromUser"), DosingMessageType.ScreeningInputError_DosingObjectRequired));
                }

                // A missing patient age is recorded as missing order information, which leads to
                // no-data-provided statuses instead of invalid order.
                if (profile.Age == null)
                {
                    messages.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_PatientAgeIsRequired"), DosingMessageType.MissingOrderInformation_PatientAgeRequired));
                }

                // Validation errors from the dosing object are added alongside the checks above.
                if (drug.HasDosing)
                {
                    foreach (DosingMessage validation in drug.Dosing.GetValidationErrors(module)) 
                    {
                        messages.Add(validation);
                    }
                }

                // Input error checking
                if (messages.Count > 0)
                {
                    // Any message means the drug is not screened against records. A single
                    // record-less result carries all the messages.
                    returnvalue.Add(new DoseScreenResult(drug, profile, messages.ToArray()));
                }
                else if (module == DoseModule.MinMax)
                {
                    // Each module has its own record selection. A module other than MinMax or DRC
                    // yields an empty list.
                    returnvalue.AddRange(MinMaxScreen(profile, drug, datasource));
                }
                else if (module == DoseModule.DRC)
                {
                    returnvalue.AddRange(DRCScreen(profile, drug, datasource));
                }

                return returnvalue;
            }

            private static List<DoseScreenResult> MinMaxScreen(IProfile profile, ScreenDrug drug, DataSourceCode datasource)
            {
                List<DoseScreenResult> returnvalue = new List<DoseScreenResult>();
                List<DosingMessage> messages = new List<DosingMessage>();


                // retrieve the dose records
                DoseRecords fromdb = DoseRecords.getDosingForDrug(drug.ID, DoseModule.MinMax);
                // A drug with no MinMax records gets one excluded result explaining that no dosing
                // exists.
                if (fromdb.Count == 0)
                {
                    // its possible that this message does not exist in the database, because it doesn't even have data in the database.
                    messages.Add(new DosingMessage(string.Format("Dosing information is not available for this drug."), DosingMessageType.ExclusionMessage_NoDosingInformationForDrug_MinMax));
                    returnvalue.Add(new DoseScreenResult(drug, profile, messages.ToArray()));
                    return returnvalue;
                }

                // filter records on the patient age first, in Min/Max because its pediatric minimum wins
                fromdb = fromdb.FilterInclude(new DoseRecordFilter { profile.Age });
                // No record for the patient's age gives one result naming the age.
                if (fromdb.Count == 0)
                {
                    messages.Add(new DosingMessage(string.Format("Dosing information is not available for the patient age of {0}.", profile.Age), DosingMessageType.ExclusionMessage_NoDosingInformationForAge_MinMax));
                    returnvalue.Add(new DoseScreenResult(drug, profile, messages.ToArray()));
                    return returnvalue;
                }

                // exclude records that don't have the patient age (some mix and match records may have a past gestational age record, (see record logic 1.3, number 2).
                foreach (DoseRecord record in fromdb.FilterInclude(new DoseRecordFilter { profile.Age }))
                {
                    // Every record that passes the age filter gets its own result.
                    returnvalue.Add(new DoseScreenResult(drug, profile, messages.ToArray(), record));
                }

                return returnvalue;
            }

            private static List<DoseScreenResult> DRCScreen(IProfile profile, ScreenDrug drug, DataSourceCode datasource)
            {
                List<DoseScreenResult> returnvalue = new List<DoseScreenResult>();
                List<DosingMessage> messages = new List<DosingMessage>();
                bool addNonIndicationSpecificNotice = false;

                // Collects the deterministic filters applied to every candidate record. Medical
                // condition is handled later because it can be replaced by AllCommonIndications.
                DoseRecordFilter all = new DoseRecordFilter(); // the substitution logic requires a medical condition at the end

                // at the start of the logic, this only adds filters that are deterministic. For example, the Medical Condition filter is best done at the very end
                // because it can be substituted for an AllCommon based upon the drugs medical condition & medical condition information

                all.Add(profile.Age);
                // Age, clinical route and dose type must all match exactly.
                all.Add(drug.Dosing.ClinicalRoute);
                all.Add(drug.Dosing.DoseType);
                // Without a creatinine level, only records with no organ adjustment can match.
                if (profile.CreatinineLevel == null)
                {
                    all.Add(DoseRecordOrganAdjustmentIndicator.NoAdjustment);
                }

                DoseRecords fromdb = DoseRecords.getDosingForDrug(drug.ID, DoseModule.DRC);

                // exclusion handling ...
                if (fromdb.Count == 0)
                {
                    // A drug with no DRC records at all gets one result saying no dosing exists
                    // for the drug.
                    messages.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Filter_NoDosingForDrug"), DosingMessageType.ExclusionMessage_NoDosingForDrug));
                    returnvalue.Add(new DoseScreenResult(drug, profile, messages.ToArray()));
                    return returnvalue;
                }

                // retrieve the dose records filtering based upon an exact match against a set of restrictions, some may be nullible
                fromdb = fromdb.FilterInclude(all);
                // When no record matches the deterministic filters, the result explains that the
                // drug is supported but this patient and order combination is not.
                if (fromdb.Count == 0)
                {
                    messages.Add(new DosingMessage("Screening supports the ordered drug. However, the combination of patient and order information does not result in a match.", DosingMessageType.ExclusionMessage_NoDosingForOrderandProfileInformation));
                    returnvalue.Add(new DoseScreenResult(drug, profile, messages.ToArray()));
                    return returnvalue;
                }

                // if creatinine level has a value, check to see what type it is and a range check upon that (example- 1.8 for adult is 1.8, for pediatric its 0.45 (calculated off the bsa)
                if (profile.CreatinineLevel != null)
                {
                    // a filter for returning all pertinent records
                    DoseRecordFilter forcebounds = new DoseRecordFilter();

                    // if out of range, force the high range.
                    CreatinineClearanceLevelRange valid = BrimeDex.DIF4.Core.Dosing.CreatinineClearanceLevel.GetValidDosingRange(profile.CreatinineLevel.Unit);

                    // if the cr cl is higher than then the range, force the value to the upper bound.
                    if (profile.CreatinineLevel.ToMeasuredAmount().IsGreaterThan(valid.High.ToMeasuredAmount(), CLINICAL_PRECISION))
                    {
                        // A level above the valid range for its unit is screened as the range's
                        // high bound. Example: a level above the valid high is filtered as if it
                        // were that high value. BSA is passed along when the profile has it.
                        forcebounds.Add(new CreatinineClearanceFilterItem(valid.High, (profile.BSA == null ? null : profile.BSA)));
                    }
                    else
                    {
                        forcebounds.Add(new CreatinineClearanceFilterItem(profile.CreatinineLevel, (profile.BSA == null ? null : profile.BSA)));
                    }

                    // retrieve a range / actual from the filtered drugs
                    DoseRecords matched = fromdb.FilterInclude(forcebounds);


                    // At least one record covering this creatinine level narrows the candidates to
                    // those records.
                    if (matched.Count > 0) // normal path, a filter item sees at least one match.
                    {
                        fromdb = matched;
                    }
                    else if (PatientParameterUnit.HasRequiredField(profile.CreatinineLevel.Unit, Utilities.GetPatientParameters(profile))) // user entered this
                    {
                        // When nothing matched but the profile has the parameters the level needs,
                        // and the level's unit needs none itself, each parameter-based CrCl range
                        // among the records whose parameters the profile supplies is listed once
                        // as an exclusion reason. A level unit that does need parameters adds
                        // nothing here.
                        if (profile.CreatinineLevel.Unit.IsPatientParameterRequired == false)
                        {
                            List<PatientParameterUnit> crClearanceMsgs = new List<PatientParameterUnit>();

                            // this only shows up in a fluke situation when more than one parameter was used and none of the returned creatinine clearances could be matched
                            foreach (DoseRecord record in fromdb)
                            {
                                if (record.CreatinineClearanceRange != null && record.CreatinineClearanceRange.Unlimited == false && record.CreatinineClearanceRange.Low.Unit.IsPatientParameterRequired == true)
                                {
                                    PatientParameterUnit msg = PatientParameterUnit.GetInstanceX(record.CreatinineClearanceRange.Low.Unit);
                                    if (msg.HasRequiredField(Utilities.GetPatientParameters(profile)) && crClearanceMsgs.Contains(msg) == false)
                                    {
                                        crClearanceMsgs.Add(msg);
                                    }
                                }
                            }

                            foreach (PatientParameterUnit msg in crClearanceMsgs)
                            {
                                messages.Add(new DosingMessage(msg.ToString(), DosingMessageType.ExclusionMessage_NoRecordForThisLevelOfCrCl));
                            }

                            returnvalue.Add(new DoseScreenResult(drug, profile, messages.ToArray()));
                            return returnvalue;
                        }
                    }
                    else if (profile.CreatinineLevel.Unit.IsPatientParameterRequired) // our system requires it
                    {
                        // The level's unit needs a patient parameter the profile lacks, so the
                        // parameter is recorded as missing order information.
                        messages.Add(new DosingMessage(PatientParameterUnit.GetInstanceX(profile.CreatinineLevel.Unit).ToString(), DosingMessageType.MissingOrderInformation_PatientBodySurfaceAreaRequired));
                    }
                    else
                    {
                        // Otherwise no record covers this level, which is recorded as an exclusion
                        // naming the level.
                        messages.Add(new DosingMessage(string.Format("A adjustment is not available for the Creatinine Clearance Level of {0}.", profile.CreatinineLevel.ToMeasuredAmount()), DosingMessageType.ExclusionMessage_NoRecordForThisLevelOfCrCl));
                    }

                    // Input error checking
                    if (messages.Count > 0)
                    {
                        // Any creatinine message ends screening with a single record-less result.
                        returnvalue.Add(new DoseScreenResult(drug, profile, messages.ToArray()));
                        return returnvalue;
                    }
                }

                // exact matching for the record
                fromdb = fromdb.FilterInclude(all);
                // The deterministic filter is applied again to the set narrowed by creatinine
                // clearance.
                if (fromdb.Count == 0)
                {
                    messages.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Filter_NoDosingForOrder"), DosingMessageType.MissingOrderInformation_PatientAgeRequired));
                    returnvalue.Add(new DoseScreenResult(drug, profile, messages.ToArray()));
                    return returnvalue;
                }

                // An order for all common indications uses those records directly. The
                // non-indication notice is raised only when the condition is not identified by
                // DXID.
                if (drug.Dosing.MedicalCondition.Equals(MedicalCondition.AllCommonIndications)) // if the medical condition, is all common indications, then always run with it.
                {
                    DoseRecordFilter filter = new DoseRecordFilter();
                    filter.Add(MedicalCondition.AllCommonIndications);
                    fromdb = fromdb.FilterInclude(filter); // substituting right away purges this value out.
                    addNonIndicationSpecificNotice = drug.Dosing.MedicalCondition.MedicalConditionIDType.Equals(MedicalConditionIDType.DXID) == false;
                }
                else if (drug.Dosing.MedicalCondition.MedicalConditionIDType.Equals(MedicalConditionIDType.DXID) == false) // same logic.
                {
                    // A condition not identified by DXID always falls back to
                    // all-common-indication records, with the notice.
                    DoseRecordFilter filter = new DoseRecordFilter();
                    filter.Add(MedicalCondition.AllCommonIndications);
                    fromdb = fromdb.FilterInclude(filter); // substituting right away purges this value out.
                    addNonIndicationSpecificNotice = true;
                }
                else
                {
                    DoseRecordFilter filter = new DoseRecordFilter();
                    filter.Add(drug.Dosing.MedicalCondition);
                    DoseRecords matched = fromdb.FilterInclude(filter);
                    // A DXID condition is matched exactly first. Only when no record matches does
                    // it fall back to all common indications, with the notice.
                    if (matched.Count == 0)
                    {
                        DoseRecordFilter a1 = new DoseRecordFilter();
                        a1.Add(MedicalCondition.AllCommonIndications);
                        fromdb = fromdb.FilterInclude(a1);
                        addNonIndicationSpecificNotice = true;
                    }
                    else
                    {
                        fromdb = matched;
                    }
                }

                // patient logic
                if (profile.GestationalAge != null && ((profile.GestationalAge.IsNull == false) || ((profile.GestationalAge.IsNull == true && profile.GestationalAge.Amount.Equals(.0M) == true)))) // profile values exist
                {
                    // do nothing
                }
                else // profile values do not exist.
                {
                    // check the probable result set for null gestational age
                    foreach (PatientGestationalAgeRange match in fromdb.GetPatientGestationalAges())
                    {
                        // Gestational age counts as given when it is present and not null-marked,
                        // or null-marked with a zero amount. Otherwise any bounded gestational
                        // range among the candidates makes gestational age required.
                        if (match.UnBounded == false)
                        {
                            messages.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Filter_PatientGestationalAgeRequired"), DosingMessageType.MissingOrderInformation_PatientGestationalRequired));
                            break;
                        }
                    }
                }

                if (profile.Weight == null || profile.Weight.IsNull)
                {
                    // check the probable result set for null patient weight
                    foreach (PatientWeightRange match in fromdb.GetPatientWeightRanges())
                    {
                        // Without a weight, any candidate weight range with a non-zero low or high
                        // bound makes weight required.
                        if (match.LowWeight.PatientWeightinGrams != .0M || match.HighWeight.PatientWeightinGrams != .0M)
                        {
                            messages.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Filter_PatientWeightRequired"), DosingMessageType.MissingOrderInformation_PatientWeightRequired));
                            break;
                        }
                    }
                }

                // Input error checking
                if (messages.Count > 0)
                {
                    // Missing patient data ends screening with a single record-less result.
                    returnvalue.Add(new DoseScreenResult(drug, profile, messages.ToArray()));
                    return returnvalue;
                }

                // non indication specific dosing was substituted for the ordered medical condition
                if (addNonIndicationSpecificNotice)
                {
                    // The non-indication notice has separate wording for DXID and non-DXID
                    // conditions.
                    if (drug.Dosing.MedicalCondition.MedicalConditionIDType == MedicalConditionIDType.DXID)
                    {
                        messages.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_MedicalConditionNonIdication"), DosingMessageType.Notification_NonIndicationSpecificDosing));
                    }
                    else
                    {
                        messages.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_MedicalConditionNonIdication_NonDxID"), DosingMessageType.Notification_NonIndicationSpecificDosing));
                    }
                }

                // if there are two types of dose adjustments present in the same medical condition record set, prefer the creaitine clearance against the no adjustment specification.
                if (fromdb.FilterInclude(new DoseRecordFilter { DoseRecordOrganAdjustmentIndicator.NoAdjustment }).Count > 0)
                {
                    // When both unadjusted and renally adjusted records remain, only the renally
                    // adjusted ones are kept.
                    if (fromdb.FilterInclude(new DoseRecordFilter {DoseRecordOrganAdjustmentIndicator.RenalAdjustment}).Count > 0)
                    {
                        fromdb = fromdb.FilterInclude(new DoseRecordFilter { DoseRecordOrganAdjustmentIndicator.RenalAdjustment});
                    }
                }

                // filter the matching records
                fromdb = fromdb.FilterInclude(new DoseRecordFilter { profile.GestationalAge, profile.Weight });

                // Gestational age and weight filter the candidates. With several left and a
                // preferred renal code, the records matching that code are used if any exist;
                // otherwise all candidates are used.
                if ((fromdb.Count > 1) && (drug.HasPreferredRenalAdjustmentCode))
                {
                    DoseRecordFilter forrenal = new DoseRecordFilter();
                    forrenal.Add(drug.PreferredRenalDoseAdjustmentCode);
                    DoseRecords matched = fromdb.FilterInclude(forrenal);
                    if (matched.Count >= 1)
                    {
                        foreach (DoseRecord record in matched)
                        {
                            returnvalue.Add(new DoseScreenResult(drug, profile, messages.ToArray(), record));
                        }
                        // Results for the matching renal records are returned at once. The
                        // empty-set handling below is not needed because at least one result was
                        // added.
                        return returnvalue;
                    }
                    else
                    {
                        foreach (DoseRecord record in fromdb)
                        {
                            returnvalue.Add(new DoseScreenResult(drug, profile, messages.ToArray(), record));
                        }
                    }
                }
               
                else
                {
                    // Each remaining record gets its own result, built from the same shared
                    // messages.
                    foreach (DoseRecord record in fromdb)
                    {
                        returnvalue.Add(new DoseScreenResult(drug, profile, messages.ToArray(), record));
                    }
                }

                // if there are no record selected, have a special message generated for it
                if (returnvalue.Count == 0)
                {
                    // No records survived, so the message depends on the concept. A valid concept
                    // linked to one clinical form gets the no-match wording, other valid concepts
                    // get the too-complex exclusion, and concepts not valid at concept level get
                    // the not-supported exclusion.
                    if (drug.IsConceptValidForDosing.IsValidConceptLevel)
                    {
                        if (drug.IsConceptValidForDosing.IsLinkedToOnlyOneClinForm)
                        {
                            messages.Add(new DosingMessage("Screening supports the ordered drug. However, the combination of patient and order information does not result in a match.", DosingMessageType.ExclusionMessage_NoDosingForOrderandProfileInformation));
                        }
                        else
                        {
                            messages.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Exclusion_TooComplexDrugConceptExclusion"), DosingMessageType.ExclusionMessage_DosingNotSupported));
                        }

                        returnvalue.Add(new DoseScreenResult(drug, profile, messages.ToArray())); // logically impossible to have dose records being returned as empty sets
                    }
                    else
                    {
                        messages.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_DosingNotSupportAtThisGALRITIXConceptLevel"), DosingMessageType.ExclusionMessage_DosingNotSupported));

                        DoseScreenResult rc = new DoseScreenResult(drug, profile, messages.ToArray());
                        returnvalue.Add(rc);
                    }
                }

                // The list holds one result per selected record, or exactly one record-less result
                // explaining why none applied.
                return returnvalue;
            }
        }
    }
}
