/*
 * Pairs a MedicalCondition built from a row with the first and last active dates of its link, read
 * from columns 16 and 17 of that same row.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using BrimeDex.APIShared;
using System.Data;

namespace BrimeDex.DIF4.Core
{
    [Serializable]
    public class MedicalConditionBestFitExternalVocabulary
    {
        private MedicalCondition _condition;
        private string _linkFirstActiveDate;
        private string _linkLastActiveDate;
        
        internal MedicalConditionBestFitExternalVocabulary(DataRow row)
        {
            // The whole row goes to MedicalCondition; this class reads only the two link columns
            // itself.
            this._condition = new MedicalCondition(row);
            this._linkFirstActiveDate = Utils.GetString(row, 16);
            this._linkLastActiveDate = Utils.GetString(row, 17);
        }

        public MedicalCondition BestFitExternalMedicalCondition
        {
            get
            {
                return _condition;
            }
        }
        public string LinkFirstActiveDate
        {
            get
            {
                return this._linkFirstActiveDate;
            }
        }
        public string LinkLastActiveDate
        {
            get
            {
                return this._linkLastActiveDate;

            }
        }
        /// <summary>
        /// True while no last active date is recorded, so a null or empty string counts as still
        /// active.
        /// </summary>
        public bool IsCurrentlyActive
        {
            get
            {
                return String.IsNullOrEmpty(this.LinkLastActiveDate);
            }
        }
    }
}
