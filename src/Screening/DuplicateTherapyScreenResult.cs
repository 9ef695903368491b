using System;
using System.Collections.Generic;

using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Represents a Duplicate Therapy Screen Result Entity
    /// </summary>
    [Serializable()]
    public sealed class DuplicateTherapyScreenResult : IScreenResult, IComparable<DuplicateTherapyScreenResult>
    {
        private string customCategory;
        private List<ScreenDrug> drugs;
        private List<DuplicateTherapyClass> dtClasses;
        private Multistring screenMessage;


        private bool isNonActionable;
        private bool noInclusion;

        // List of DuplicateTherapyScreenResult objects to combine
        internal DuplicateTherapyScreenResult(List<DuplicateTherapyScreenResult> results)
        {
            List<DuplicateTherapyClass> tempDTClasses = new List<DuplicateTherapyClass>();
            foreach (DuplicateTherapyScreenResult dtsr in results)
            {
                tempDTClasses.AddRange(dtsr.GetDuplicateTherapyClasses());
            }
            dtClasses = tempDTClasses;

            drugs = new List<ScreenDrug>();
            drugs.AddRange(results[0].GetDrugs());
            customCategory = results[0].CustomCategory;
            ContainsDuplicateDrugs = results[0].ContainsDuplicateDrugs;
            isNonActionable = false;
            noInclusion = false;
            // The message is built after dtClasses and drugs are set, because it reads both.
            screenMessage = buildScreeningMessage();
        }

        internal DuplicateTherapyScreenResult(string category, List<ScreenDrug> drugs, DuplicateTherapyClass dtClass, bool doesNotMeetInclusion = false)
        {
            customCategory = category;
            this.drugs = drugs;
            this.dtClasses = new List<DuplicateTherapyClass>();
            // A null class leaves the list empty. buildScreeningMessage then
            // uses the non-actionable wording.
            if (dtClass != null) dtClasses.Add(dtClass);
            isNonActionable = false;
            noInclusion = doesNotMeetInclusion;
            screenMessage = buildScreeningMessage();
        }

        /// <summary>
        /// As a side effect this sets isNonActionable when the not-applicable message is chosen.
        /// For that reason constructors must set isNonActionable to false before they call it.
        /// </summary>
        private Multistring buildScreeningMessage()
        {
            string clsMessage = GetDuplicateTherapyClasses().Length > 1 ? "classes" : "class";
            string resourceID = @"ScreeningMessage_DuplicateTherapy";

            string itOrTheyIs = "is", itOrThey = "it", doesOrDont = "does not";
            DuplicateTherapyClass[] tempDTClasses = GetDuplicateTherapyClasses();
            string message = string.Empty;

            ScreenDrug[] tempDrugs = GetDrugs();
            string drugString = Utilities.buildScreenDrugSortedCommaString(tempDrugs, "and");

            // The normal message is used only when inclusion is met and the first class is not
            // NotApplicableClass. Everything else gets the non-actionable wording.
            if (tempDTClasses.Length > 0 && !noInclusion && !tempDTClasses[0].Equals(DuplicateTherapyClass.NotApplicableClass))
            {
                string s = Utilities.buildSortedCommaString(tempDTClasses, "and");
                message = Utilities.FormatMessage(resourceID, drugString, clsMessage, s);
            }
            else
            {
                // Picks the verb forms to match the drug count. For example, one drug gives "it is
                // ... does not", and two drugs give "they are ... do not".
                if (tempDrugs.Length > 1)
                {
                    itOrTheyIs = "are";
                    itOrThey = "they";
                    doesOrDont = "do not";
                }

                isNonActionable = true;
                message = Utilities.FormatMessage("ScreeningMessage_DuplicateTherapy_NotApplicable", drugString, itOrTheyIs, itOrThey, doesOrDont);
            }

            return new Multistring(message);
        }

        /// <summary>
        /// True if the drugs supplied in a profile contain duplicates based on drug ID
        /// </summary>
        public bool ContainsDuplicateDrugs { get; internal set; }

        /// <summary>
        /// String value containing Custom Category
        /// </summary>
        public string CustomCategory { get { return customCategory; } }

        /// <summary>
        /// Array of Drugs involved in duplicate therapy
        /// </summary>
        /// <returns>Array of ScreenDrugs</returns>
        public ScreenDrug[] GetDrugs()
        {
            return drugs.ToArray();
        }

        /// <summary>
        /// Returns the Duplicate Therapy Class for this result
        /// </summary>
        /// <returns></returns>
        public DuplicateTherapyClass[] GetDuplicateTherapyClasses()
        {
            return dtClasses.ToArray();
        }

        /// <summary>
        /// Returns the Screening Message for this result
        /// </summary>
        public Multistring ScreenMessage
        {
            get { return screenMessage; }
        }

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
        /// <param name="other">Screen result to compare (Duplicate Therapy Screen Result)</param>
        /// <returns>int value that indicates less than 0, 0, if greater than 0 is in relation to the compared screen result</returns>
        public int CompareTo(DuplicateTherapyScreenResult other)
        {
            if (other == null) return 1;

            // Results are ordered by their message text.
            return ScreenMessage.CompareTo(other.ScreenMessage);
        }

        /// <summary>
        /// True if result represents a non-actionable duplicate therapy, false otherwise
        /// </summary>
        public bool IsNonActionable
        {
            get { return isNonActionable; }
        }

        internal string Tag { get; set; }
    }
}
