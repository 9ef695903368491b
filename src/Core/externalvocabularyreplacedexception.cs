using System;
using System.Resources;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using System.Security.Permissions;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
    /// Represents an exception thrown when an external vocabulary code has been inactivated and replaced by one or more new codes.
    /// </summary>
    /// <remarks>Use the ExternalVocabularyReplacedException.Message property to obtain a user friendly description.
    /// You can also query the OldTypeCode, OldID, NewTypeCode, and NewID properties to obtain additional information.
    /// </remarks>
    /// <example>
    /// ExternalVocabularyCategory externalVocabularyCategory = ExternalVocabularyCategory.GetInstanceX("CDC_MVX");
    /// ExternalVocabularyTypeCode externalVocabularyTypeCode =   ExternalVocabularyTypeCode.MVX_ManufacturersOfVaccines;
    /// object obj;
    /// 
    /// try
    /// {
    ///     TranslatedLinkLoader.GetInstance(externalVocabularyCategory, externalVocabularyTypeCode, "MIS", out obj);
    /// }
    /// catch (ExternalVocabularyReplacedException e)
    /// {
    ///     MessageBox.Show(String.Format("{0}\n" + 
    ///                                   "Old Type Code Descriptor: {1}\n" + 
    ///                                   "Old ID: {2}\n" +
    ///                                   "New Type Code Descriptor: {3}\n" +
    ///                                   "New ID: {4}\n", 
    ///                                   e.Message, 
    ///                                   e.OldTypeCode.Definition, 
    ///                                   e.OldID,
    ///                                   e.NewTypeCode.Definition, 
    ///                                   e.NewID), "Inactivated Code Exception Thrown");
    /// }
    /// 
    /// // In the above code, TranslatedLinkLoader.GetInstance() was passed a code of "MIS" for ExternalVocabularyTypeCode.MVX_ManufacturersOfVaccines.  
    /// // This code has been replaced by code S with the description "Sanofi Pasteur, S.A."
    /// </example>   
    [Serializable]
	public sealed class ExternalVocabularyReplacedException : Exception
	{
		private ExternalVocabularyTypeCode oldCode;
		private ExternalVocabularyTypeCode newCode;
        /// <summary>
        /// The string fields default to empty so that Message formats without nulls even before the
        /// constructor assigns them.
        /// </summary>
        private string oldID = "";
        private string newID = "";
        private string exvocabTypeCodeOld = "";
        private string exvocabTypeCodeNew = "";
        
        /// <summary>
        /// Constructs an instance of this class
        /// </summary>       
        /// <param name="exvocabTypeCodeOld">ExternalVocabularyTypeCode for this code</param>
        /// <param name="exvocabTypeCodeNew">ExternalVocabularyTypeCode for this replaced code</param>
        /// <param name="oldID">ID of this code</param>
        /// <param name="newID">ID of replaced code</param>
        internal ExternalVocabularyReplacedException(GALRITIXCode exvocabTypeCodeOld, string oldID, GALRITIXCode exvocabTypeCodeNew, string newID)
            : base()
		{
            this.oldID = oldID;
            this.newID = newID;
            // ToString is called on both codes here, so passing a null code throws
            // NullReferenceException while the exception itself is being built.
            this.exvocabTypeCodeOld = exvocabTypeCodeOld.ToString();
            this.exvocabTypeCodeNew = exvocabTypeCodeNew.ToString();
			// OldTypeCode and NewTypeCode are looked up by code value under code type 170 and may
			// be null if that value has no entry, even though the descriptor strings above are
			// set.
			oldCode = ExternalVocabularyTypeCode.GetInstance(exvocabTypeCodeOld.CodeValue);
			newCode = ExternalVocabularyTypeCode.GetInstance(exvocabTypeCodeNew.CodeValue);
        }

		/// <summary>
        /// Gets a values indicating the reason for the exception
        /// </summary>
        public override string Message
        {
			// The message is rebuilt from a resource format string on each read, with four
			// arguments in this order: old type, old ID, new type, new ID.
			get { return String.Format(Utilities.GetResourceMessageString("ExternalVocabularyReplacedMessage"), exvocabTypeCodeOld, oldID, exvocabTypeCodeNew, newID); }
        }

        /// <summary>
        /// Gets the value for the external vocabulary code
        /// </summary>
        public string OldID
        {
            get { return oldID; }
        }

        /// <summary>
        /// Gets the TypeCode value for the external vocabulary code
        /// </summary>
		public ExternalVocabularyTypeCode OldTypeCode
		{
            get { return oldCode; }
        }

		/// <summary>
		/// Gets the replace codes.
		/// </summary>
		public String NewID
        {
            // Returns the replacement ID string as it was passed to the constructor.
            get { return newID; }
        }

        /// <summary>
        /// Gets the TypeCode value for the replaced external vocabulary code
        /// </summary>
		public ExternalVocabularyTypeCode NewTypeCode
		{
            get { return newCode; }
        }
   }
}
