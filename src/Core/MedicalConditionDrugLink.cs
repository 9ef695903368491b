using System;
using System.Collections.Generic;
using System.Data;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Base class for linkage between a drug and a medical condition.
	/// This link either describes the drug or medical condition
	/// that is being queried (description, ID, type, etc.) or
	/// the condition that has caused a medical problem in the parent class.
    /// This information represents the existing relationship between 
    /// a drug and medical condition in DIF4 database.
    /// </summary>
    [Serializable]
    public abstract class MedicalConditionDrugLink
    {
        /// <summary>
        /// drugId keeps the raw value passed to setDrugId; drugUnivId is the form DrugId parses,
        /// and SetCallingDrug can overwrite it without touching drugId.
        /// </summary>
        protected string drugId;
        protected string drugUnivId;
        protected string drugDescription;
        protected int sequenceNum;
        protected int dxid;
        protected string hitConditionDescription;
        protected string conditionId;
        protected string conditiondescription;
        protected string conditionType;
        protected string hitDrugDescription;
        protected string navigationCode;

        /// <summary>
        /// Column index in a result row where the causing drug's fields begin; getDrugsConditions
        /// passes it to DispensableDrug.GetInstance for every row.
        /// </summary>
        protected abstract int getDrugOffSet();
        protected abstract string getDrugsThatCauseDxidSql();
        protected abstract string getDrugsThatCauseExtSql();
        protected abstract string getByDrugSql(MedicalConditionIDType MedTypeId);
        
        internal abstract void init(DataRow row);

        /// <summary>
		/// ID for drug  it causes this 
		/// medical condition.
		/// </summary>
        public UnivID DrugId
        {
            get
            {
                // Whitespace-only counts as absent here, while the description properties below
                // test only for null or empty.
                if (!String.IsNullOrWhiteSpace(drugUnivId))
                {
                    return new UnivID(drugUnivId);
                }
                return null;
            }
        }

        /// <summary>
        /// Expects a non-null id; a null id throws on StartsWith. An id that already starts with
        /// "GALRITIX" is kept as is, anything else gets the dispensable-drug prefix, so "123"
        /// becomes "GALRITIX.DISPDRUG+123".
        /// </summary>
        protected void setDrugId(string id)
        {
            drugId = id;
            if (id.StartsWith("GALRITIX"))
            {
                drugUnivId = drugId;
            }
            else
            {
                drugUnivId = "GALRITIX.DISPDRUG+" + drugId;
            }
        }
		/// <summary>
        /// Drug description  it causes this
		/// medical condition.
		/// </summary>
		public Multistring DrugDescription
        {
            get
            {
                if (String.IsNullOrEmpty(drugDescription))
                    return null;
                else
                    return new Multistring(drugDescription);
            }
        }

		/// <summary>
		/// Drug description that is hit by either a 
		/// medical condition or another drug
		/// </summary>
		public Multistring HitDrugDescription
        {
            get
            {
                if (String.IsNullOrEmpty(hitDrugDescription))
                    return null;
                else
                    return new Multistring(hitDrugDescription);
            }
        }

		/// <summary>
		/// Medical description hit by the medical
		/// condition
		/// </summary>
		public Multistring HitConditionDescription
        {
            get
            {
                if (String.IsNullOrEmpty(hitConditionDescription))
                    return null;
                else
                    return new Multistring(hitConditionDescription);
            }
        }

		/// <summary>
		/// Medical navigation code that is hit by either by a
		/// medical condition or another medical navigation code.
		/// </summary>
		public MedicalConditionNavigationCode HitConditionNavigationCode
        {
            get
            {
                // navigationCode must be set by init; a null field throws here rather than
                // returning null.
                return MedicalConditionNavigationCode.GetInstance(navigationCode.ToString());
            }
        }

        /// <summary>
		/// Medical condition type with a value of one of the following:
		///  FDBDX - GALRITIX medical indications
		///  DXID  - GALRITIX medical condition 
		///  etc.
		/// <seealso cref="MedicalConditionIDType">list
		/// of possible medical condition ID types.</seealso>
		/// </summary>
		public MedicalConditionIDType ConditionType
        {
            get
            {
                // Returns null when conditionType is not a valid type-500 code, so callers
                // comparing against a type must allow for null.
                return MedicalConditionIDType.GetInstance(conditionType);

            }
        }


        /// <summary>
		/// Id of medical condition that is either hit by a 
		/// medical condition or causes a drug 
		/// </summary>
        public int HitConditionId
        {
            get
            {

                return dxid;
            }
            
        }

		/// <summary>
		/// Id of medical condition that is hit by the medication in
		/// question.  This description will change depending on the type
		/// of medical condition requested with year, version, country
		/// as well as the method that is called.
		/// </summary>
		public Multistring ConditionDescription
        {
            get
            {
                if (String.IsNullOrEmpty(conditiondescription))
                    return null;
                else
                    return new Multistring(conditiondescription); 
            }
        }
				
		/// <summary>
        /// ID of the medical condition based on what authority
        /// you are looking for, e.g ME TYPE MC CODE or ICD9.  These
        /// values can be one of the following: 01-08, 10 and can be determined
        /// via MedicalConditionIDType.
		/// </summary>
        public string ConditionId
        {
            get
            {
                if (String.IsNullOrEmpty(conditionId))
                {
                    return null;
                }
                else
                {
                    return conditionId;
                }
            }
        }

        /// <summary>
        /// Both arguments must be non-null because ToString is called on each; this replaces
        /// whatever init read for the calling drug.
        /// </summary>
        internal void SetCallingDrug(UnivID id, Multistring Description)
        {
            drugUnivId = id.ToString();
            drugDescription = Description.ToString();
        }

		/// <summary>
		/// ID of the medical condition in connection to the usage
		/// of this drug.  NOTE: this ID is NOT the same as ConditionId.
		/// </summary>
		public int DXID
        {
            get
            {
                return dxid;
            }
        }

        /// <summary>
        /// Fills two parallel lists, adding one link and one DispensableDrug per row, so index i in
        /// each list describes the same row. Neither list is cleared first.
        /// </summary>
        internal void getDrugsConditions<T>(List<T> medicalConditionDrugLinks, 
            List<DispensableDrug> dispensableDrugs, string conditionId, MedicalConditionIDTypeReference medicalConditionIDType)
            where T : MedicalConditionDrugLink, new()
        {

            DataTable dataTable = null;

            if (medicalConditionIDType.Equals(MedicalConditionIDType.DXID))
            {
                // For DXID the condition ID must be numeric; Convert.ToInt32 throws
                // FormatException otherwise and returns 0 for null.
                int conditionIdInt = Convert.ToInt32(conditionId);
                string DrugsThatCauseCondtionDxidQuery = getDrugsThatCauseDxidSql();
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, conditionIdInt);
                dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(DrugsThatCauseCondtionDxidQuery, par1);

            }
            else
            {
                // Every other ID type is matched by the ID text together with its type code, so
                // the same code string under different authorities stays distinct.
                string DrugsThatCauseCondtionExtQuery = getDrugsThatCauseExtSql();
                string conditionCode = medicalConditionIDType.CodeValue;
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, conditionId);
                DataConnectionSQLParameter par2 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, conditionCode);
                List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
                parms.Add(par1);
                parms.Add(par2);
                dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(DrugsThatCauseCondtionExtQuery, parms);
            }

            // The table is disposed once its rows are copied into objects; nothing keeps a
            // reference to it.
            using (dataTable)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    T medicalConditionDrugLink = new T();

                    medicalConditionDrugLink.init(row);

                    medicalConditionDrugLinks.Add(medicalConditionDrugLink);

                    // Get the drug that is causing the condition
                    int fldOffset = getDrugOffSet();
                    DispensableDrug disDrug = DispensableDrug.GetInstance(row, fldOffset);
                    dispensableDrugs.Add(disDrug);
                }
            }
        }

        /// <summary>
        /// Keeps only the links whose drug ID is one of the given drugs, preserving their order.
        /// drugFilter is not read. A link with no drug ID throws because DrugId is null.
        /// </summary>
        internal static List<T> filterDrugConditionsByDrugs<T>(List<T> drugConditions, DispensableDrug[] drugs, DrugFilter drugFilter)
            where T : MedicalConditionDrugLink, new()
        {
            // Assemble extensions used by drugs.
            DispensableDrug[] ddrugs = drugs;
            Dictionary<int, IUnivIDObject> dispExtensions = new Dictionary<int, IUnivIDObject>();
            // Duplicate drug IDs are skipped so Add does not throw; only membership matters.
            foreach (DispensableDrug dispDrug in ddrugs)
            {
                if (!dispExtensions.ContainsKey(dispDrug.ID.IDAsInt))
                {
                    dispExtensions.Add(dispDrug.ID.IDAsInt, dispDrug);
                }
            }

            // Build list of drugs
            List<T> theList = new List<T>();
            foreach (T mcdl in drugConditions)
            {
                if (dispExtensions.ContainsKey(mcdl.DrugId.IDAsInt))
                {
                    theList.Add(mcdl);
                }
            }
            return theList;
        }

        /// <summary>
        /// The query can return rows of several condition types, so rows are filtered again here
        /// and only those whose ConditionType equals MedTypeId are kept.
        /// </summary>
        internal List<T> getByDrug<T>(UnivID ID, MedicalConditionIDType MedTypeId)
            where T : MedicalConditionDrugLink, new()
        {
			List<T> toReturn = new List<T>();

			string query = getByDrugSql(MedTypeId); 

			DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString());

			using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(query, par1))
			{
				foreach (DataRow row in dt.Rows)
				{
					T drugLink = new T();

					drugLink.init(row);

					// This uses reference equality unless the == operator is overloaded, and
					// ConditionType builds a new instance on each call.
					if (drugLink.ConditionType == MedTypeId)
					{
						toReturn.Add(drugLink);
					}

				}
			}
			return toReturn;
        }

		protected MedicalConditionDrugLink()
        {
        }
    }
}
