/*
 * Holds one pediatric screening hit: the matched drugs, the PediatricRecord they matched, and a
 * message text built once at construction. The message uses the multi-ingredient template when any
 * drug is not single-ingredient, otherwise the single-ingredient one. It fills in the sorted drug
 * list, the severity's screen message and the record's age range. Results sort by message text.
 */
using System;
using System.Collections.Generic;

using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    [Serializable]
    public sealed class PediatricScreenResult : IScreenResult, IComparable<PediatricScreenResult>
    {
        List<ScreenDrug> drugs;
        PediatricRecord pediRecord;
        Multistring screenMessage;

        internal PediatricScreenResult(List<ScreenDrug> drugs, PediatricRecord pediRecord)
        {
            this.drugs = drugs;
            this.pediRecord = pediRecord;
            // Must run after both fields are assigned, because buildScreeningMessage reads the
            // drugs through GetDrugs and the severity and age range through pediRecord.
            screenMessage = buildScreeningMessage();
        }

        private Multistring buildScreeningMessage()
        {
            ScreenDrug[] drugs = GetDrugs();
            bool multiIngredient = false;
            
            // One multi-ingredient drug is enough to switch the whole message to the template that
            // also names the record's description (covArea), so the loop stops at the first one.
            foreach (ScreenDrug sd in drugs)
            {
                if (!sd.IsSingleIngredient)
                {
                    multiIngredient=true;
                    break;
                }
            }
            String drugList = Utilities.buildScreenDrugSortedCommaString(drugs, "and");
            String severity = pediRecord.SeverityLevelCode.GetScreenMessage();
            String screenString;
            if (multiIngredient)
            {
                String covArea = pediRecord.ToString();
                screenString = Utilities.FormatMessage("ScreeningMessage_Pediatric_MultiIngredient", drugList, covArea, severity, pediRecord.AgeRange.ToString());
            }
            else
            {
                screenString = Utilities.FormatMessage("ScreeningMessage_Pediatric_SingleIngredient", drugList, severity, pediRecord.AgeRange.ToString()); 
            }
            return new Multistring(screenString);
        }
        /// <summary>
        /// Replaces only the drug list; ScreenMessage keeps the text built from the constructor's
        /// list.
        /// </summary>
        internal void SetScreenDrugs(List<ScreenDrug> drugs)
        {
            this.drugs = drugs;
        }
        #region IScreenResult Members

        public ScreenDrug[] GetDrugs()
        {
            // Returns a new array, so callers cannot change the internal list through it.
            return drugs.ToArray();
        }

        #endregion

        public PediatricRecord GetPediatricPrecaution()
        {
            return pediRecord;
        }

       
        public Multistring ScreenMessage
        {
            get
            {
                return screenMessage;
            }
        }

        public bool ContainsDuplicateDrugs
        {
            get;
            internal set;
        }
        public override string ToString()
        {
            return ScreenMessage.ToString();
        }

        public int CompareTo(PediatricScreenResult other)
        {
            // A null other sorts before this result; otherwise order follows the message text
            // alone, so two results with equal messages compare as 0.
            if (other == null)
            {
                return 1;
            }
            return this.ScreenMessage.CompareTo(other.ScreenMessage);
        }
    }
}
