/*
 * Computes a patient's total daily milligram amount of morphine equivalent or acetaminophen across
 * a profile's drugs, compares it with an optional threshold, and returns it as one of two result
 * subclasses. The static screen method narrows the profile in stages: packaged drugs, then drugs
 * with dosing, then drugs with a dose amount, then drugs with a usable frequency. If a stage
 * leaves nothing, it returns at once with an input-error result of zero milligrams; if a stage
 * drops only some drugs, it raises a flag and continues. Each remaining drug becomes a daily
 * amount from its dose, doses per day and per-unit potency; these are summed, rounded and tested
 * against the threshold. The flags then become secondary messages after a base message, and all
 * message texts are joined into the single screen message.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Core.MedicarePartD;

namespace BrimeDex.DIF4.Screening.MedicarePartD
{
    /// <summary>
    /// The base result class for a Medicare Part D morphine equivalent or acetaminophen daily maximum screen.
    /// </summary>
    [Serializable()]
    public abstract class MedicareScreenResult : IScreenResult
    {
        /// <summary>
        /// In a full screen, holds only the drugs that produced a daily amount; in an early
        /// input-error result, it is the empty list from the stage that removed everything.
        /// </summary>
        private readonly List<ScreenDrug> drugs;

        ///<summary>
        ///Gets the total sum of the given screen result profile drugs administered according to the dose, dose unit, 
        /// and frequency of administration presented in the profile.
        /// 
        /// This amount will reflect the measure (in mg in the case of morphine and acetaminophen) of the active ingredient
        /// in the screen profile drugs after applying any required patient parameters (i.e. BSA or Weight to mg/m2 or 
        /// mg/kg values).
        ///</summary>
        public MeasuredAmount CalculatedDailyAmount { get; private set; }

        ///<summary>
        ///Gets the threshold amount used in this screen.
        ///<para />
        ///Note that this amount can also be <code>null</code> in cases where the 
        ///screen is run simply for informational purposes to gather the 
        /// total current accumulation of a patient and a threshold amount is not needed. In this case,
        /// <see cref="IsThresholdExceeded"/> will always be <code>false</code> and the screen message should include informational
        /// verbiage around this scenario.
        ///</summary>
        public MeasuredAmount ThresholdAmount { get; private set; }

        ///<summary>
        /// Flag indicating whether the screen criteria has been exceeded.
        ///</summary>
        public bool IsThresholdExceeded { get; private set; }

        ///<summary>
        /// The result message to indicate whether the current input information has exceeded the 
        /// Medicare Part D threshold (or reports the calculated amount if no threshold is provided)
        ///</summary>
        public Multistring ScreenMessage { get; internal set; }

        ///<summary>
        /// The collection of associated messages for the screen result including
        /// primary result messages and messages pertaining to unmet screen criteria.
        ///</summary>
        public MedicareMessages Messages { get; protected internal set; }

        /// <summary>
        /// Stores every value as given; nothing is validated or recomputed here, so the screen
        /// method must pass a consistent total, threshold and flag.
        /// </summary>
        internal MedicareScreenResult(List<ScreenDrug> drugs, Multistring screenMessage, MedicareMessages messages, MeasuredAmount calculatedAmount,
            MeasuredAmount threshold, bool thresholdExceeded)
        {
            this.drugs = drugs;
            ScreenMessage = screenMessage;
            Messages = messages;
            CalculatedDailyAmount = calculatedAmount;
            ThresholdAmount = threshold;
            IsThresholdExceeded = thresholdExceeded;
        }

        /// <summary>
        /// The list of drugs calculated/screened by this result.
        ///
        ///  Note that some drugs may be removed from the original list of profile drugs due to different reasons such as 
        ///  data not available, multiple active ingredient, mixed drug concepts, or missing dose, etc.
        /// </summary>
        public ScreenDrug[] GetDrugs()
        {
            // ToArray gives callers a new array, so changing it does not change the list this
            // result holds.
            return this.drugs.ToArray();
        }

        /// <summary>
        /// Returns <see cref="ScreenMessage"/> as a <see cref="string"></see>.
        /// </summary>
        public override string ToString()
        {
            return ScreenMessage.ToString();
        }

        #region Screen Methods

        /// <summary>
        /// Stages run in a fixed order and each filters the previous stage's output, so a dropped
        /// drug raises only that stage's flag. For example, in a profile of three drugs where one
        /// is not a packaged drug and another has no frequency, both hasUsupports and
        /// hasMissingFrequencies are set and one drug is screened. Any type other than
        /// acetaminophen daily max takes the morphine equivalent dose texts, strength data and
        /// result subclass.
        /// </summary>
        internal static MedicareScreenResult screen(IProfile profile, MeasuredAmount thresholdAmount, ScreenType type)
        {
            // Each flag records that some drugs were dropped or skipped for one reason and later
            // adds one secondary message; none of them stops the screen.
            bool hasMissingFrequencies = false;
            bool exceededThreshold = false;
            bool hasMultiIngredient = false;
            bool hasUnconversion = false;
            bool hasUsupports = false;
            bool missingWeight = false;
            bool missingBsa = false;
            bool hasUnavailableMorphineData = false;
            bool hasMissingDosing = false;
            bool hasMissingDoseAmount = false;

            // Running daily total in milligrams; drugs skipped inside the loop below add zero to
            // it.
            decimal accumulator = 0;

            // Converting first means a threshold whose unit cannot become milligrams throws before
            // any drug is examined, and every later comparison is milligram to milligram.
            thresholdAmount = validateAndConvertThreshold(thresholdAmount);

            List<ScreenDrug> screenDrug0 = filterPackagedDrugsOnly(profile);
            // No packaged drugs at all ends the screen with a zero-milligram result that carries
            // only the unsupported-concepts message, with IsThresholdExceeded false.
            if (screenDrug0.Count == 0)
            {
                if (ScreenType.AcetaminophenDailyMax.Equals(type))
                {
                    var message = new Multistring(PRILAVELMessages.ScreenMessage_MedicarePartD_Acetaminophen_UnsupportedDrugConcepts);
                    var msgs = new List<MedicareMessage>(1);
                    msgs.Add(new MedicareMessage(message, MedicareMessageType.InputError_UnsupportedDrugConcepts));
                    return new AcetaminophenDailyMaxResult(screenDrug0, message, new MedicareMessages(msgs), new MeasuredAmount(accumulator, UnitOfMeasure.Milligram), thresholdAmount, exceededThreshold);
                }
                else
                {
                    var message = new Multistring(PRILAVELMessages.ScreenMessage_MedicarePartD_Morphine_UnsupportedDrugConcepts);
                    var msgs = new List<MedicareMessage>(1);
                    msgs.Add(new MedicareMessage(message, MedicareMessageType.InputError_UnsupportedDrugConcepts));
                    return new MorphineEquivalentDoseResult(screenDrug0, message, new MedicareMessages(msgs), new MeasuredAmount(accumulator, UnitOfMeasure.Milligram), thresholdAmount, exceededThreshold);
                }
            }
            else if (screenDrug0.Count != profile.Drugs.Length)
            {
                // Partial removal is detected by comparing the filtered count with
                // profile.Drugs.Length, not with an earlier list.
                hasUsupports = true;
            } // can continue, but the user can see that SOME of the drugs have been excluded from the screen

            // The helper returns the drugs that do have dosing, which the dose-amount and
            // frequency stages rely on before they read Dosing.
            List<ScreenDrug> screenDrug1 = filterDrugsWithoutDosing(screenDrug0);
            if (screenDrug1.Count==0)
            {
                // Unlike the other early exits, this missing-dose message uses one text for both
                // screen types.
                var message = new Multistring(PRILAVELMessages.ScreenMessage_MedicarePartD_MissingDose);
                var msgs = new List<MedicareMessage>(1);
                msgs.Add(new MedicareMessage(message, MedicareMessageType.InputError_MissingDosing));
                if (ScreenType.AcetaminophenDailyMax.Equals(type))
                {
                    return new AcetaminophenDailyMaxResult(screenDrug1, message, new MedicareMessages(msgs), new MeasuredAmount(accumulator, UnitOfMeasure.Milligram), thresholdAmount, exceededThreshold);
                }
                else
                {
                    return new MorphineEquivalentDoseResult(screenDrug1, message, new MedicareMessages(msgs), new MeasuredAmount(accumulator, UnitOfMeasure.Milligram), thresholdAmount, exceededThreshold);
                }
            }
            else if (screenDrug1.Count != screenDrug0.Count)
            {
                hasMissingDosing = true;
            }
            
             // Drops drugs whose dosing has no dose amount, so the later ToMeasuredAmount call on
             // DoseAmount always has a value to work from.
             List<ScreenDrug> screenDrug1b = filterDrugsWithoutDoseAmount(screenDrug1);
            if (screenDrug1b.Count == 0)
            {
                // Uses the single-dose-required text for both screen types, tagged as a missing
                // dose amount.
                var message = new Multistring(PRILAVELMessages.ScreenMessage_Dosing_SingleDoseRequired);
                var msgs = new List<MedicareMessage>(1);
                msgs.Add(new MedicareMessage(message, MedicareMessageType.InputError_MissingDoseAmount));
                if (ScreenType.AcetaminophenDailyMax.Equals(type))
                {
                    return new AcetaminophenDailyMaxResult(screenDrug1b, message, new MedicareMessages(msgs), new MeasuredAmount(accumulator, UnitOfMeasure.Milligram), thresholdAmount, exceededThreshold);
                }
                else
                {
                    return new MorphineEquivalentDoseResult(screenDrug1b, message, new MedicareMessages(msgs), new MeasuredAmount(accumulator, UnitOfMeasure.Milligram), thresholdAmount, exceededThreshold);
                }
            }
            else if (screenDrug1b.Count != screenDrug1.Count)
            {
                hasMissingDoseAmount = true;
            }

            // Keeps drugs that have a frequency other than the two intervals the helper rejects;
            // DosesPerDay from these frequencies drives every daily amount below.
            List<ScreenDrug> screenDrug2 = filterDrugsWithoutFrequencies(screenDrug1b);
            if (screenDrug2.Count == 0)
            {
                if (ScreenType.AcetaminophenDailyMax.Equals(type))
                {
                    var message = new Multistring(PRILAVELMessages.ScreenMessage_MedicarePartD_Acetaminophen_MissingFrequencies);
                    var msgs = new List<MedicareMessage>(1);
                    msgs.Add(new MedicareMessage(message, MedicareMessageType.InputError_MissingDoseFrequencies));
                    return new AcetaminophenDailyMaxResult(screenDrug2, message, new MedicareMessages(msgs), new MeasuredAmount(accumulator, UnitOfMeasure.Milligram), thresholdAmount, exceededThreshold);
                }
                else
                {
                    var message = new Multistring(PRILAVELMessages.ScreenMessage_MedicarePartD_Morphine_MissingFrequencies);
                    var msgs = new List<MedicareMessage>(1);
                    msgs.Add(new MedicareMessage(message, MedicareMessageType.InputError_MissingDoseFrequencies));
                    return new MorphineEquivalentDoseResult(screenDrug2, message, new MedicareMessages(msgs), new MeasuredAmount(accumulator, UnitOfMeasure.Milligram), thresholdAmount, exceededThreshold);
                }
            }
            else if (screenDrug2.Count != screenDrug1b.Count)
            {
                hasMissingFrequencies = true;
            } //can continue, but the user can see that SOME of the drugs have been removed from the screen

            // Collects only drugs that actually produced a daily amount; drugs skipped inside the
            // loop still pass the accumulator as zero but are not listed in the result.
            var screenDrug3 = new List<ScreenDrug>(); // actual drugs to calculate/screen

            foreach (ScreenDrug screenDrug in screenDrug2)
            {
                // The cast holds because the first stage kept only drugs whose ID type equals the
                // packaged-drug type.
                var packDrug = (PackagedDrug)screenDrug.GetUnivIDObject();
                MedicareDoseStrength medicareDoseStrength;
                MeasuredAmount potency;
                // Potency is the per-unit amount of morphine equivalent or acetaminophen; with no
                // strength data the drug contributes nothing and, for morphine, may raise the
                // data-gap flag.
                if (ScreenType.AcetaminophenDailyMax.Equals(type))
                {
                    medicareDoseStrength = packDrug.GetAcetaminophenDosing();
                    potency = (medicareDoseStrength != null) ? ((AcetaminophenDoseStrength)medicareDoseStrength).AcetaminophenDoseAmount : null;
                }
                else
                {
                    medicareDoseStrength = packDrug.GetMorphineEquivalentDosing();
                    potency = (medicareDoseStrength != null) ? ((MorphineEquivalentDoseStrength)medicareDoseStrength).MorphineEquivalentDoseAmount : null;
                }
                // Stays zero unless one of the conversion branches below succeeds.
                decimal dosingQuantity = 0;
                if (null != medicareDoseStrength)
                {
                    DosingFrequencyInterval freq = screenDrug.Dosing.Frequency;
                    // Weight- or BSA-based dose units are turned into plain amounts first, so the
                    // unit tests below see the converted unit.
                    MeasuredAmount doseAmount = validateAndApplyPatientParameter(profile, screenDrug.Dosing.DoseAmount.ToMeasuredAmount(),
                        ref missingWeight, ref missingBsa);

                    // Dose-form or quantity units are counted as units of Each times potency, but
                    // only for packages whose size units code equals the (66, "1") code. For
                    // example, 2 per dose, 4 doses per day and potency 7.5 give 4 × 2 × 7.5 = 60
                    // mg.
                    if (doseAmount.Unit.IsDoseForm || UnitOfMeasureTypeCode.Quantity.Equals(doseAmount.Unit.UnitType))
                    {
                        if (GALRITIXCode.GetInstance(66, "1").Equals(packDrug.PackageSizeUnitsCode) &&
                            doseAmount.IsConvertibleResultingInClinicalValue(UnitOfMeasure.Each))
                        {
                            doseAmount = doseAmount.Convert(UnitOfMeasure.Each, GALRITIXConstants.CLINCALSIG);
                            dosingQuantity = freq.DosesPerDay.Amount*doseAmount.Amount*potency.Amount;
                            screenDrug3.Add(screenDrug);
                        }
                        else
                        {
                            // Any other package, or a unit that cannot convert to Each, leaves the
                            // drug out and later adds the unconvertible-units message.
                            hasUnconversion = true;
                        }
                    }
                    else if (doseAmount.Unit.IsDose)
                    {
                        // A dose in a measured unit is divided by the ingredient strength to get
                        // dosage units, which needs exactly one ingredient; multi-ingredient drugs
                        // can only be counted by volume below.
                        if (packDrug.IsSingleIngredient)
                        {
                            MeasuredAmount ingredientAmount = packDrug.Strength;
                            if (doseAmount.IsConvertibleResultingInClinicalValue(ingredientAmount.Unit))
                            {
                                doseAmount = doseAmount.Convert(ingredientAmount.Unit, GALRITIXConstants.CLINCALSIG);
                                // For example, a 20 mg dose and a 10 mg strength give 2 units;
                                // this value is replaced when ingredient strengths are available.
                                decimal convertedDoseAmount = decimal.Divide(doseAmount.Amount, ingredientAmount.Amount);

                                // factor in the 'Per' denominator (five tablets) in the ingredient strengths
                                IngredientStrength[] ndfIngredientStrength = packDrug.GetNDDFIngredientStrength();
                                if (ndfIngredientStrength != null)
                                {
                                    // Only the first ingredient strength is read, matching the
                                    // single-ingredient branch this code sits in.
                                    IngredientStrength ingStrength = ndfIngredientStrength[0];
                                    convertedDoseAmount = decimal.Divide(doseAmount.Amount, ingStrength.Strength.Amount);
                                    // The per-volume denominator is applied when the package size
                                    // units code is not the (66, "1") code, or when the strength's
                                    // volume cannot convert to milliliters.
                                    if (!GALRITIXCode.GetInstance(66, "1").Equals(packDrug.PackageSizeUnitsCode) ||
                                        (ingStrength.Volume != null && !UnitOfMeasure.Milliliter.IsConvertible(ingStrength.Volume.Unit)))
                                    {
                                        decimal denominatorAmount = decimal.One;
                                        if (ingStrength.Volume != null)
                                        {
                                            // A zero volume is taken as one so the dose is not
                                            // multiplied to zero. For example, a 20 mg dose with a
                                            // strength of 10 mg per 5 gives 20 / 10 × 5 = 10.
                                            denominatorAmount = (ingStrength.Volume.Amount == decimal.Zero) ? decimal.One : ingStrength.Volume.Amount;
                                        }
                                        convertedDoseAmount = decimal.Multiply(convertedDoseAmount, denominatorAmount);
                                    }
                                }

                                // Continuing that example, 3 doses per day and potency 1 give 3 ×
                                // 10 × 1 = 30 mg.
                                dosingQuantity = freq.DosesPerDay.Amount * convertedDoseAmount * potency.Amount;
                                screenDrug3.Add(screenDrug);
                            }
                            else if (UnitOfMeasureTypeCode.Volume.Equals(doseAmount.Unit.UnitType) && GALRITIXCode.GetInstance(66, "2").Equals(packDrug.PackageSizeUnitsCode))
                            {
                                // A volume dose that cannot convert to the strength unit is still
                                // counted in milliliters for packages whose size units code is the
                                // (66, "2") code. Potency is multiplied by the milliliter amount:
                                // 5 mL, 4 doses per day and potency 2 give 40 mg.
                                doseAmount = doseAmount.Convert(UnitOfMeasure.Milliliter, GALRITIXConstants.CLINCALSIG);
                                dosingQuantity = freq.DosesPerDay.Amount * doseAmount.Amount * potency.Amount;
                                screenDrug3.Add(screenDrug);
                            }
                            else
                            {
                                // The drug is left out, and the unconvertible-units message is
                                // added once no matter how many drugs land here.
                                hasUnconversion = true;
                            }
                        }
                        else if (UnitOfMeasureTypeCode.Volume.Equals(doseAmount.Unit.UnitType) && GALRITIXCode.GetInstance(66, "2").Equals(packDrug.PackageSizeUnitsCode))
                        {
                            // Uses the same milliliter calculation as the single-ingredient volume
                            // case; this is the only path by which a multi-ingredient drug is
                            // counted.
                            doseAmount = doseAmount.Convert(UnitOfMeasure.Milliliter, GALRITIXConstants.CLINCALSIG);
                            dosingQuantity = freq.DosesPerDay.Amount * doseAmount.Amount * potency.Amount;
                            screenDrug3.Add(screenDrug);
                        }
                        else
                        {
                            // A multi-ingredient drug dosed in a non-volume unit, or in a package
                            // without the (66, "2") code, cannot be split per ingredient, so it is
                            // left out with the multiple-ingredient message.
                            hasMultiIngredient = true;
                        }
                    }
                }
                else if (ScreenType.MorphineEquivalentDose.Equals(type)
                         && MorphineEquivalenceCode.MorphineEquivalentDoseNotAvailable.Equals(packDrug.MorphineEquivalenceCode))
                {
                    // Only morphine screens report this gap; a drug without strength data whose
                    // code is anything else is skipped with no message.
                    hasUnavailableMorphineData = true;
                }

                // Every drug passes here, including skipped ones, which add their initial zero.
                accumulator += dosingQuantity;
            }

            var zeroMilligrams = new MeasuredAmount(decimal.Zero, UnitOfMeasure.Milligram);
            // Math.Round on a decimal with five digits rounds exact halves to even; for example,
            // 12.3456789 becomes 12.34568.
            var totalAccumulation = new MeasuredAmount(Math.Round(accumulator, 5), UnitOfMeasure.Milligram);
            // Only a threshold above zero milligrams is tested; a zero threshold leaves the flag
            // false rather than flagging every nonzero total.
            if (zeroMilligrams.IsLessThan(thresholdAmount, GALRITIXConstants.CLINCALSIG))
            {
                exceededThreshold = totalAccumulation.IsGreaterThan(thresholdAmount, GALRITIXConstants.CLINCALSIG);
            }

            // The base message is built from the final flag and the rounded total, so it must come
            // after the comparison.
            MedicareMessage screenMessage = buildBaseMedicarePartDScreenMessage(type, exceededThreshold, totalAccumulation, thresholdAmount);

            MedicareMessages screenMessages = buildSecondaryScreenMessages(type, screenMessage, hasMissingFreqs: hasMissingFrequencies, containsMultiIng: hasMultiIngredient,
                hasUnconvUnits: hasUnconversion, hasMixedDrugConcepts: hasUsupports, isWeightMissing: missingWeight,
                isBsaMissing: missingBsa, containsGap: hasUnavailableMorphineData, hasMissingDosing: hasMissingDosing,
                hasMissingDoseAmount: hasMissingDoseAmount);

            if (ScreenType.AcetaminophenDailyMax.Equals(type))
            {
                // The screen message is the joined text of every message, while Messages keeps
                // them separate with their types for callers that need each reason.
                return new AcetaminophenDailyMaxResult(screenDrug3, buildConcatenatedScreenMessage(screenMessages), screenMessages, totalAccumulation, thresholdAmount, exceededThreshold);
            }
            else
            {
                return new MorphineEquivalentDoseResult(screenDrug3, buildConcatenatedScreenMessage(screenMessages), screenMessages, totalAccumulation, thresholdAmount, exceededThreshold);
            }
        }

        private static MedicareMessage buildBaseMedicarePartDScreenMessage(ScreenType screenType, bool isThresholdExceeded,
          MeasuredAmount totalAccumulation, MeasuredAmount threshold)
        {
            var sb = new StringBuilder(100);
            MedicareMessageType msgType;
            // A null threshold takes precedence over the exceeded flag and gives a total-only
            // informational message with one formatted amount; the other two formats take the
            // total and then the threshold.
            if (threshold == null)
            {
                string baseMessage = screenType.Equals(ScreenType.AcetaminophenDailyMax)
                    ? PRILAVELMessages.ScreenMessage_MedicarePartD_Acetaminophen_TotalAccumulation
                    : PRILAVELMessages.ScreenMessage_MedicarePartD_Morphine_TotalAccumulation;
                sb.Append(string.Format(baseMessage, DecimalUtilities.FormatForDisplay(totalAccumulation.Amount)));
                msgType = MedicareMessageType.Message_NoThreshold;
            }
            else if (isThresholdExceeded)
            {
                string baseMessage = screenType.Equals(ScreenType.AcetaminophenDailyMax)
                    ? PRILAVELMessages.ScreenMessage_MedicarePartD_Acetaminophen_ExceededThreshold
                    : PRILAVELMessages.ScreenMessage_MedicarePartD_Morphine_ExceededThreshold;
                sb.Append(string.Format(baseMessage, DecimalUtilities.FormatForDisplay(totalAccumulation.Amount),
                    DecimalUtilities.FormatForDisplay(threshold.Amount)));
                msgType = MedicareMessageType.Message_ThresholdExceeded;
            }
            else
            {
                string baseMessage = screenType.Equals(ScreenType.AcetaminophenDailyMax)
                    ? PRILAVELMessages.ScreenMessage_MedicarePartD_Acetaminophen_NotExceededThreshold
                    : PRILAVELMessages.ScreenMessage_MedicarePartD_Morphine_NotExceededThreshold;
                sb.Append(string.Format(baseMessage, DecimalUtilities.FormatForDisplay(totalAccumulation.Amount),
                    DecimalUtilities.FormatForDisplay(threshold.Amount)));
                msgType = MedicareMessageType.Message_ThresholdNotExceeded;
            }
            
            return new MedicareMessage(new Multistring(sb.ToString()), msgType);
        }

        /// <summary>
        /// The passed message is always first, and each true flag appends one message in the order
        /// below. For example, with missing frequencies and missing weight, the list is base,
        /// frequencies, weight.
        /// </summary>
        private static MedicareMessages buildSecondaryScreenMessages(ScreenType type, MedicareMessage message, bool hasMissingFreqs, bool containsMultiIng,
            bool hasUnconvUnits, bool hasMixedDrugConcepts, bool isWeightMissing, bool isBsaMissing, bool containsGap,
            bool hasMissingDosing = false, bool hasMissingDoseAmount = false)
        {
            var screenMessages = new List<MedicareMessage>();
            screenMessages.Add(message);

            if (hasMissingFreqs)
            {
                var msg = new MedicareMessage(new Multistring(type.Equals(ScreenType.AcetaminophenDailyMax) ? PRILAVELMessages.ScreenMessage_MedicarePartD_Acetaminophen_SomeFrequencies : PRILAVELMessages.ScreenMessage_MedicarePartD_Morphine_SomeFrequencies), MedicareMessageType.InputError_MissingDoseFrequencies);
                screenMessages.Add(msg);
            }
            if (containsMultiIng)
            {
                var msg = new MedicareMessage(new Multistring(type.Equals(ScreenType.AcetaminophenDailyMax) ? PRILAVELMessages.ScreenMessage_MedicarePartD_Acetaminophen_MultipleIngredientDosageUnit : PRILAVELMessages.ScreenMessage_MedicarePartD_Morphine_MultipleIngredientDosageUnit), MedicareMessageType.InputError_MultipleIngredientNoDosageForm);
                screenMessages.Add(msg);
            }
            if (hasUnconvUnits)
            {
                // The unconvertible-units, weight and BSA messages use one text for both screen
                // types.
                var msg = new MedicareMessage(new Multistring(PRILAVELMessages.ScreenMessage_MedicarePartD_UnconvertibleUnits), MedicareMessageType.InputError_UnconvertibleDoseUnits);
                screenMessages.Add(msg);
            }
            if (hasMixedDrugConcepts)
            {
                var msg = new MedicareMessage(new Multistring(type.Equals(ScreenType.AcetaminophenDailyMax) ? PRILAVELMessages.ScreenMessage_MedicarePartD_Acetaminophen_MixedConceptsOnProfile : PRILAVELMessages.ScreenMessage_MedicarePartD_Morphine_MixedConceptsOnProfile), MedicareMessageType.InputError_UnsupportedDrugConcepts);
                screenMessages.Add(msg);
            }
            if (isWeightMissing)
            {
                var msg = new MedicareMessage(new Multistring(PRILAVELMessages.ScreenMessage_MedicarePartD_MissingPatientParameter_Weight), MedicareMessageType.InputError_MissingPatientParameter);
                screenMessages.Add(msg);
            }
            if (isBsaMissing)
            {
                var msg = new MedicareMessage(new Multistring(PRILAVELMessages.ScreenMessage_MedicarePartD_MissingPatientParameter_BSA), MedicareMessageType.InputError_MissingPatientParameter);
                screenMessages.Add(msg);
            }
            if (containsGap)
            {
                // The data-gap text is the morphine one regardless of type, since only morphine
                // screens set this flag.
                var msg = new MedicareMessage(new Multistring(PRILAVELMessages.ScreenMessage_MedicarePartD_Morphine_DataGap), MedicareMessageType.DataUnavailable_Morphine);
                screenMessages.Add(msg);
            }
            if(hasMissingDosing)
            {
                var msg = new MedicareMessage(new Multistring(type.Equals(ScreenType.AcetaminophenDailyMax) ? PRILAVELMessages.ScreenMessage_MedicarePartD_Acetaminophen_SomeDose : PRILAVELMessages.ScreenMessage_MedicarePartD_Morphine_SomeDose), MedicareMessageType.InputError_MissingDosing);
                screenMessages.Add(msg);
            }
            if(hasMissingDoseAmount)
            {
                var msg = new MedicareMessage(new Multistring(type.Equals(ScreenType.AcetaminophenDailyMax) ? PRILAVELMessages.ScreenMessage_MedicarePartD_Acetaminophen_SomeDoseAmount : PRILAVELMessages.ScreenMessage_MedicarePartD_Morphine_SomeDoseAmount), MedicareMessageType.InputError_MissingDoseAmount);
                screenMessages.Add(msg);
            }

            return new MedicareMessages(screenMessages);
        }

        /// <summary>
        /// Joins message texts with single spaces and trims the trailing space; for example, texts
        /// "A" and "B" give "A B".
        /// </summary>
        private static Multistring buildConcatenatedScreenMessage(MedicareMessages messages)
        {
            var sb = new StringBuilder();
            foreach(MedicareMessage message in messages)
            {
                sb.Append(message.Message.ToString());
                sb.Append(" ");
            }

            return new Multistring(sb.ToString().Trim());
        }

        #endregion Screen Methods

        #region Internal Helper Methods

        /// <summary>
        /// Validate and convert the MeasuredAmount
        /// </summary>
        /// <param name="threshold">the MeasuredAmount threshold</param>
        /// <returns>MeasuredAmount</returns>
        private static MeasuredAmount validateAndConvertThreshold(MeasuredAmount threshold)
        {
            // A null threshold passes through unchanged and leads to the informational total-only
            // message later.
            if (threshold == null)
            {
                return threshold;
            }

            // The exception text is formatted with the unit's description so the caller can see
            // which unit was refused.
            if ((!threshold.Unit.IsConvertible(UnitOfMeasure.Milligram)))
            {
                throw new ArgumentException(String.Format(PRILAVELMessages.Screening_MedicarePartD_ThresholdUnconvertible, threshold.Unit.Description));
            }

            return threshold.Convert(UnitOfMeasure.Milligram, GALRITIXConstants.CLINCALSIG);
        }

        /// <summary>
        /// Validate and apply (convert) the patient parameter from the
        ///the patient profile
        /// </summary>
        /// <param name="profile">the IProfile</param>
        /// <param name="amount">the MeasuredAmount</param>
        /// <param name="missingWeight">the missing weight</param>
        /// <param name="missingBsa">the missing BSA</param>
        /// <returns>MeasuredAmount</returns>
        private static MeasuredAmount validateAndApplyPatientParameter(IProfile profile, MeasuredAmount amount, ref bool missingWeight, ref bool missingBsa)
        {
            // Units needing a patient parameter are scaled by weight for code 1 and by BSA for
            // code 2; any other code, or a unit that needs none, returns the amount unchanged.
            if (amount.Unit.IsPatientParameterRequired)
            {
                if (amount.Unit.RequiredPatientParameterCode == 1)
                {
                    // A missing weight only sets the caller's ref flag, which later adds the
                    // weight message; the screen itself continues.
                    if (profile.Weight == null)
                    {
                        missingWeight = true;
                    }
                    return amount.ApplyPatientParameter(profile.Weight, GALRITIXConstants.CLINCALSIG);
                }
                else if (amount.Unit.RequiredPatientParameterCode == 2)
                {
                    // A missing BSA sets the caller's BSA flag in the same way, adding the BSA
                    // message after the screen.
                    if (profile.BSA == null)
                    {
                        missingBsa = true;
                    }
                    return amount.ApplyPatientParameter(profile.BSA, GALRITIXConstants.CLINCALSIG);
                }
            }

            return amount;
        }

        /// <summary>
        /// Filter drugs with only PackagedDrug
        /// </summary>
        /// <param name="profile">the IProfile</param>
        /// <returns>List of ScreenDrug</returns>
        private static List<ScreenDrug> filterPackagedDrugsOnly(IProfile profile)
        {
            // Capacity is set to the profile size, and the profile's drug order is kept through
            // every later stage.
            var filterDrug = new List<ScreenDrug>(profile.Drugs.Length);
            foreach (ScreenDrug drug in profile.Drugs)
            {
                if (drug.ID.UnivIDType.Equals(PackagedDrug.UnividType))
                {
                    filterDrug.Add(drug);
                }
            }

            return filterDrug;
        }

        /// <summary>
        /// Filter drugs with Dosing information
        /// </summary>
        /// <param name="drugs">list of drugs</param>
        /// <returns>List of ScreenDrug</returns>
        private static List<ScreenDrug> filterDrugsWithoutDosing(List<ScreenDrug> drugs)
        {
            var filterDrug = new List<ScreenDrug>(drugs.Count);
            foreach (ScreenDrug drug in drugs)
            {
                if (drug.HasDosing)
                {
                    filterDrug.Add(drug);
                }
            }

            return filterDrug;
        }

        private static List<ScreenDrug> filterDrugsWithoutDoseAmount(List<ScreenDrug> drugs)
        {
            var filterDrug = new List<ScreenDrug>(drugs.Count);
            foreach (ScreenDrug drug in drugs)
            {
                // HasDosing is checked again before reading Dosing, so this helper also works on a
                // list that was not filtered first.
                if (drug.HasDosing)
                {
                    if (drug.Dosing.DoseAmount != null)
                    {
                        filterDrug.Add(drug);
                    }
                }
            }

            return filterDrug;
        }

        /// <summary>
        /// Filter drugs with Dosing Frequency information
        /// </summary>
        /// <param name="drugs">list of drugs</param>
        /// <returns>List of ScreenDrug</returns>
        private static List<ScreenDrug> filterDrugsWithoutFrequencies(List<ScreenDrug> drugs)
        {
            var filterDrug = new List<ScreenDrug>(drugs.Count);
            foreach (ScreenDrug drug in drugs)
            {
                // The && chain reads Dosing.Frequency only after HasDosing and HasFrequency are
                // true; the two intervals built from FrequencyInterval codes 191 and 97 are
                // rejected as well.
                if (drug.HasDosing &&
                    drug.Dosing.HasFrequency &&
                    !DosingFrequencyInterval.GetInstanceX(FrequencyInterval.GetInstance(191))
                        .Equals(drug.Dosing.Frequency) &&
                !DosingFrequencyInterval.GetInstanceX(FrequencyInterval.GetInstance(97))
                        .Equals(drug.Dosing.Frequency))
                {
                    filterDrug.Add(drug);
                }
            }

            return filterDrug;
        }

        #endregion Internal Helper Methods
    }
}
