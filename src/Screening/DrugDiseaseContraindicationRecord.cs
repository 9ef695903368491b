using System;
using System.Collections.Generic;
using System.Data;

using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
	/// <summary>
	/// Represents a record returned from the GALRITIX data containing 
	/// information about a medical condition that contraindicates
	/// a certain drug.
	/// </summary>
	[Serializable]
	public sealed class DrugDiseaseContraindicationRecord : MedicalConditionDrugLink
	{	// diff between clhedx and cledx
		/// <summary>
		/// Column positions follow the contraindication procedures' result set; index 4 is not
		/// read.
		/// </summary>
		private const Int32 FLD_DDXCN = 0;
		private const Int32 FLD_SEQ_NUM = 1;
		private const Int32 FLD_HITDRUGDESC = 2;
		private const Int32 FLD_SEVERITY_CODE = 3;
		/// <summary>
		/// The numeric representation of the medical condition id
		/// </summary>
		private const Int32 FLD_DXID = 5;
		private const Int32 FLD_HIT_COND_DESC = 6;
		private const Int32 FLD_NAVCODE = 7;
		private const Int32 FLD_CONDITIONID = 8;
		private const Int32 FLD_CONDITIONTYPE = 9;
		private const Int32 FLD_CONDITIONDESC = 10;
		private const Int32 FLD_DRUG_ID = 11;
		private const Int32 FLD_DRUG_DESC = 12;
		private const Int32 FLD_DRUG_DESC_TM = 13;

		/// <summary>
		/// Index where drug columns start, equal to FLD_DRUG_ID.
		/// </summary>
		private const Int32 OFFSET = 11;

		#region data
		/// <summary>
		/// Numeric suffix on the key to return this record from clhedx
		/// </summary>
		private Int32 ddxcn;
		/// <summary>
		/// The severity of the contradications
		/// </summary>
		private string severityLevelCode;
		#endregion
		#region Constructors & methods (Serialization)
		/// <summary>
		/// for our own use; does not create a filled object.
		/// </summary>
		public DrugDiseaseContraindicationRecord()
		{ }

		internal DrugDiseaseContraindicationRecord(DataRow row)
		{
			this.init(row);
		}

		internal override void init(DataRow row)
		{
			this.ddxcn = Utils.GetInt32(row, FLD_DDXCN);
			this.sequenceNum = Utils.GetInt32(row, FLD_SEQ_NUM);
			this.severityLevelCode = Utils.GetString(row, FLD_SEVERITY_CODE);
			this.drugDescription = Utils.GetString(row, FLD_DRUG_DESC);
			this.dxid = Utils.GetInt32(row, FLD_DXID);
			this.setDrugId(Utils.GetString(row, FLD_DRUG_ID));
			this.hitDrugDescription = Utils.GetString(row, FLD_HITDRUGDESC);
			this.hitConditionDescription = Utils.GetString(row, FLD_HIT_COND_DESC);
			this.conditionId = Utils.GetString(row, FLD_CONDITIONID);
			this.conditionType = Utils.GetString(row, FLD_CONDITIONTYPE);
			this.conditiondescription = Utils.GetString(row, FLD_CONDITIONDESC);
			this.navigationCode = Utils.GetString(row, FLD_NAVCODE);
		}
		#endregion
		#region Public Properties

		/// <summary>
		/// The severity of the contraindication
		/// </summary>
		public DrugDiseaseSeverityCode SeverityLevelCode
		{
			// The code string drives message selection by its values 1, 2 and 3 in the screen
			// result.
			get { return this.severityLevelCode == null ? null : DrugDiseaseSeverityCode.GetInstance(this.severityLevelCode); }
		}
		#endregion
		#region Implementation of abstract methods
		protected override Int32 getDrugOffSet()
		{
			return OFFSET;
		}

		protected override string getDrugsThatCauseDxidSql()
		{
			return "DrugDiseaseContraindication_GetFromDxid";
		}

		protected override string getDrugsThatCauseExtSql()
		{
			return "DrugDiseaseContraindication_GetFromExt";
		}

		protected override string getByDrugSql(MedicalConditionIDType MedTypeId)
		{
			// Any other id type throws rather than falling back.
			if (MedTypeId == MedicalConditionIDType.DXID)
			{
				return "DrugDiseaseContraindication_GetByDrug";
			}
			throw new NotSupportedException("Drug Disease only supports returning conditions by DXID.");
		}
		#endregion
		#region Internal Usage (For filtering records when combined with indications)

		/// <summary>
		/// Given a list of DrugDiseaseContraindication records and a severity 
        /// filter code (which may be a "single" code or a "composite" code), 
        /// create a new list containing all of the records from the first list
        /// which match the filter.
		/// </summary>
		internal static List<DrugDiseaseContraindicationRecord> FilterByCodes(List<DrugDiseaseContraindicationRecord> contraindications, DrugDiseaseSeverityCode severityFilter)
		{
			// A null filter returns the same list instance, not a copy, so callers modifying it
			// alter the input.
			if (severityFilter == null)
            {
				return contraindications;
            }
			List<DrugDiseaseContraindicationRecord> filteredContraindications = new List<DrugDiseaseContraindicationRecord>();
			// A composite filter code is expanded into its single codes, and a record passes if
			// its severity matches any of them.
			List<DrugDiseaseSeverityCode> singleFilter = DrugDiseaseSeverityCode.getFilterBySingleCode(severityFilter);
			foreach (DrugDiseaseContraindicationRecord record in contraindications)
			{
				if (singleFilter.Count > 0 && singleFilter.Contains(record.SeverityLevelCode))
				{
					filteredContraindications.Add(record);
				}
			}
			return filteredContraindications;
		}

		#endregion
	}
}
