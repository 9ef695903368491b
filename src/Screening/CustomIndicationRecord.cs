using System;
using System.Data;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Class for holding information about a Custom NOC Indication
    /// </summary>
    public sealed class CustomIndicationRecord
    {
        #region defines
        
        // Do not change, internal constants
        private const Int32 FLD_CATEGORY = 0;
        /// <summary>
        /// Column positions in the result row; Init reads by position, so they must follow the
        /// column order of the query.
        /// </summary>
        private const Int32 FLD_DRUG_ID = 1;
        private const Int32 FLD_DRUG_DESC = 2;
        private const Int32 FLD_COND_ID = 3;
        private const Int32 FLD_COND_TYPE = 4;
        private const Int32 FLD_COND_DESC = 5;
        private const Int32 FLD_COMMENT = 6;

        #endregion defines

        #region fields
        string _category;
        string _comment;
        string _conditiondescription;
        string _conditionId;
        string _conditionType;
        string _drugDescription;

        string _drugUnivId;
        string _drugId;
        #endregion fields

        #region methods

        /// <summary>
        /// Initilize a record read from a database
        /// </summary>
        /// <param name="aRow">The <see cref="DataRow"/> from the result set </param>
        internal void Init(DataRow aRow)
        {
            _category = aRow[FLD_CATEGORY].ToString();
            _drugId = aRow[FLD_DRUG_ID].ToString();
            // A drug id that is empty leaves the UnivID string null, so DrugId returns null for
            // such a row.
            _drugUnivId = String.IsNullOrWhiteSpace(_drugId) ? null : "GALRITIX.RTGEN+" + _drugId;
            _drugDescription = aRow[FLD_DRUG_DESC].ToString();
            _conditionId = aRow[FLD_COND_ID].ToString();
            // Kept as raw text; ConditionType looks it up on each read.
            _conditionType = aRow[FLD_COND_TYPE].ToString();
            _conditiondescription = aRow[FLD_COND_DESC].ToString();
            _comment = aRow[FLD_COMMENT].ToString();
        }
        #endregion methods

        #region publicproperties

        /// <summary>
        /// Gets the category of customized NOC interaction 
        /// </summary>
        public string Category
        {
            get { return _category; }
        }

        /// <summary>
        /// Gets the comment entered with the customized NOC interaction
        /// </summary>
        public string Comment
        {
            get { return _comment; }
        }

        /// <summary>
        /// Gets the condition description of the customized NOC interaction
        /// </summary>
        public string ConditionDescription
        {
            get { return _conditiondescription; }
        }

        /// <summary>
        /// Gets the condition ID of the customized indication
        /// </summary>
        public string ConditionId
        {
            get { return _conditionId; }
        }

        /// <summary>
        /// Gets the <see cref="MedicalConditionIDType"/> of the customized indication
        /// </summary>
        public MedicalConditionIDType ConditionType
        {
            // Each read builds a new instance from the stored text.
            get { return MedicalConditionIDType.GetInstance(_conditionType); }
        }

        /// <summary>
        /// Gets the <see cref="UnivID"/> of the drug for the custom indication
        /// </summary>
        /// <remarks>
        /// If the drug was not found when retrieving the custom indication, this value will be NULL<para/>
        /// If the drug from the profile was used, this will be the univID passed via the SetProfile
        /// </remarks>
        public UnivID DrugId
        {
            get
            {
                // Only a blank value gives null; any other text is wrapped in a new UnivID on each
                // read.
                if (!String.IsNullOrWhiteSpace(_drugUnivId))
                {
                    return new UnivID(_drugUnivId);
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the description of the drug for the custom indication
        /// </summary>
        /// <remarks>
        /// If the drug was not found when retrieving the custom indication, this value will be NULL<para/>
        /// If the drug from the profile was used, this will be the description passed via the SetProfile
        /// </remarks>
        public string DrugDescription
        {
            get { return _drugDescription; }
        }
        #endregion publicproperties

        #region internalmethods
        internal void SetCallingDrug(UnivID ID, Multistring Description)
        {
            // Replaces both the id and the description read from the row with those of the calling
            // drug.
            this._drugUnivId = ID.ToString();
            this._drugDescription = Description.ToString();
        }
        #endregion internalmethods
    }
}
