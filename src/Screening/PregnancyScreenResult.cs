/*
 * Holds one pregnancy screening hit: the matched drugs, the PregnancyRecord they matched, and a
 * message built once in the constructor. It chooses the multi-ingredient template when any drug is
 * not single-ingredient, and that template also names the record's description. Unlike the
 * pediatric result, the message carries no age range, only the sorted drug list and the severity
 * screen message. Results order by message text, with null sorting first.
 */
using System;
using System.Collections.Generic;

using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    [Serializable]
    public sealed class PregnancyScreenResult : IScreenResult, IComparable<PregnancyScreenResult>
    {
        List<ScreenDrug> drugs;
        PregnancyRecord pregRecord;
        Multistring screenMessage;

        internal PregnancyScreenResult(List<ScreenDrug> drugs, PregnancyRecord pregRecord)
        {
            this.drugs = drugs;
            this.pregRecord = pregRecord;
            // Must run after both fields are set, because the message reads the drugs through
            // GetDrugs and the severity through pregRecord.
            screenMessage = buildScreeningMessage();
        }
        internal void SetScreenDrugs(List<ScreenDrug> drugs)
        {
            // Changes only the drug list; ScreenMessage keeps the text built from the
            // constructor's drugs.
            this.drugs = drugs;
        }

        private Multistring buildScreeningMessage()
        {

            ScreenDrug[] drugs = GetDrugs();
            bool multiIngredient = false;

            // A single multi-ingredient drug switches the whole message to the multi-ingredient
            // template, so the loop stops at the first one.
            foreach (ScreenDrug sd in drugs)
            {
                if (!sd.IsSingleIngredient)
                {
                    multiIngredient = true;
                    break;
                }
            }

            String drugList = Utilities.buildScreenDrugSortedCommaString(drugs, "and");
            String severity = pregRecord.SeverityLevelCode.GetScreenMessage();
            String screenString;
            if (multiIngredient)
            {
                String covArea = pregRecord.ToString();
                screenString = Utilities.FormatMessage("ScreeningMessage_Pregnancy_MultiIngredient", drugList, covArea, severity);
            }
            else
            {
                screenString = Utilities.FormatMessage("ScreeningMessage_Pregnancy_SingleIngredient", drugList, severity);
            }
            return new Multistring(screenString);

        }
        #region IScreenResult Members

        public ScreenDrug[] GetDrugs()
        {
            // Returns a new array, so callers cannot change the internal list through it.
            return drugs.ToArray();
        }

        #endregion

        public PregnancyRecord GetPregnancyPrecaution()
        {
            return pregRecord;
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

        public int CompareTo(PregnancyScreenResult other)
        {
            // Non-null results compare by message text alone, so equal messages give 0; a null
            // other gives 1.
            int diff = 0;
            if (other == null)
            {
                diff = 1;
            }
            else
            {
                diff = this.ScreenMessage.CompareTo(other.ScreenMessage);
            }
            return diff;
        }
    }
}
