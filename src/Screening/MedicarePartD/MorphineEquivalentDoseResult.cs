using System;
using System.Collections.Generic;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Screening.MedicarePartD
{
    /// <summary>
    /// Medicare Part D Short Acting Opioid Morphine Equivalent Dose(MED) 
    /// screen result object
    /// <para />
    /// Result object for a Medicare Part D morphine equivalent dose screen invocations.  Provides
    /// the total MED calculated amount for a profile of packaged drugs along with any actionable 
    /// result messages describing scenarios that need to be resolved to make a final 
    /// determination if the patients accumulation exceeds the defined Medicare Part D
    /// opioid medication threshold.  This object will also compile a list of the original
    /// drugs uses in the screen as a aggregate total morphine equivalent amount is calculated
    /// for a profile. 
    /// </summary>
    [Serializable()]
    public class MorphineEquivalentDoseResult : MedicareScreenResult
    {
        /// <summary>
        /// Built only by the shared screen method or the early returns within it; the fields are
        /// set once here.
        /// </summary>
        internal MorphineEquivalentDoseResult(List<ScreenDrug> drugs, Multistring message, MedicareMessages messages, MeasuredAmount calcuatedAmount, MeasuredAmount threshold, bool thresholdExceeded)
            : base(drugs, message, messages, calcuatedAmount, threshold, thresholdExceeded) { }

        #region Screen Methods

        /// <summary>
        /// Processes a Medicare Part D Short Acting Opioid morphine equivalent dose screen of the 
        /// given profile drugs with an optional threshold and returns the result(s).
        /// <para />
        /// The result(s) can include:
        /// <para />
        /// - Messages pertaining to whether the given combination of drugs exceed the given threshold in 
        /// milligrams in a 24 hour period. This result includes the calculated MED for the given 
        /// profile/combination of drugs. The exceention is where an empty threshold is provided and the
        /// culumative of the active ingredient in mg of the drugs is desired and the method returns an 
        /// informational message.
        /// <para />
        /// - Messages associated with unmet screen criteria such as patient weight or body surface area being
        /// required for a set of drugs, missing MED data for one or more drugs in the given profile, or drugs 
        /// without a valid dose amount/frequency to calculate an MED
        /// </summary>
        /// <param name = "profile">The profile of drugs being screened for a Medicare Part D threshold being reached.</param>
        /// <param name = "threshold">The optional milligram (mg) threshold value for opioid drugs.</param>                
        /// <returns>MorphineEquivalentDoseResult containing total MED calculated and result messages.</returns>

        internal static MorphineEquivalentDoseResult morphineScreen(IProfile profile, MeasuredAmount threshold)
        {
            // An ArgumentException from a threshold that cannot be converted to mg passes straight
            // to the caller.
            return (MorphineEquivalentDoseResult)MedicareScreenResult.screen(profile, threshold, ScreenType.MorphineEquivalentDose);
        }

        #endregion
    }
}
