using System;
using System.Collections.Generic;
using System.Linq;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Represents a Lactation Screen Result Entity
    /// </summary>
    [Serializable()]
    public sealed class LactationScreenResult : IScreenResult, IComparable<LactationScreenResult>
    {
        private List<ScreenDrug> drugs;
        private LactationRecord lactRecord;
        private Multistring screenMessage;

        internal LactationScreenResult(List<ScreenDrug> drugs, LactationRecord lactRecord)
        {
            this.drugs = drugs;
            this.lactRecord = lactRecord;
            screenMessage = buildScreeningMessage();
        }

        /// <summary>
        /// Uses the single-ingredient message unless a drug is a combination product. In that case
        /// the message also names the precaution from lactRecord.ToString().
        /// </summary>
        private Multistring buildScreeningMessage()
        {
            string resourceID = @"ScreeningMessage_LactationSingle";

            string drugString = Utilities.buildScreenDrugSortedCommaString(GetDrugs(), "and");

            string c = lactRecord.ToString();

            string severityMessage = lactRecord.SeverityLevelCode.GetScreenMessage();

            string formattedMessage = Utilities.FormatMessage(resourceID, drugString, severityMessage);

            // The first multi-ingredient drug decides the result, and the loop stops there.
            foreach (ScreenDrug d in drugs)
            {
                if (!d.IsSingleIngredient)
                {
                    resourceID = @"ScreeningMessage_LactationMulti";
                    formattedMessage = Utilities.FormatMessage(resourceID, drugString, c, severityMessage);
                    break;
                }
            }

            return new Multistring(formattedMessage);
        }

        /// <summary>
        /// Only the drug list changes; the screen message built in the constructor is not rebuilt.
        /// </summary>
        internal void SetScreenDrugs(List<ScreenDrug> drugs)
        {
            this.drugs = drugs;
        }
        
        /// <summary>
        /// Array of Drugs involved in Lactation Precaution
        /// </summary>
        /// <returns>Array of ScreenDrugs</returns>
        public ScreenDrug[] GetDrugs()
        {
            return drugs.ToArray();
        }

        /// <summary>
        /// Returns the Lactation Record for this result
        /// </summary>
        /// <returns></returns>
        public LactationRecord GetLactationPrecaution()
        {
            return lactRecord;
        }

        /// <summary>
        /// Returns the Screening Message for this result
        /// </summary>
        public Multistring ScreenMessage
        {
            get { return screenMessage; }
        }

        /// <summary>
        /// True if the drugs supplied in a profile contain duplicates based on drug ID
        /// </summary>
        public bool ContainsDuplicateDrugs { get; internal set; }

        /// <summary>
        /// Screening Message in this result
        /// </summary>
        /// <returns>Multistring value containing text of the screening message</returns>
        public override string ToString()
        {
            return ScreenMessage.ToString();
        }

        /// <summary>
        /// Comparer for screen result objects
        /// </summary>
        /// <param name="other">Screen result to compare (Lactation Screen Result)</param>
        /// <returns>int value that indicates less than 0, 0, if greater than 0 is in relation to the compared screen result</returns>
        public int CompareTo(LactationScreenResult other)
        {
            if (other == null) return 1;

            return ScreenMessage.CompareTo(other.ScreenMessage);
        }
    }
}
