/*
 * Maps one indication row, read by column position, onto the shared drug-condition link fields
 * plus labeled, proxy and predictor codes. The base class uses the overridden offset and procedure
 * names to fetch records. FilterByCodes keeps only the records whose labeled code is in a
 * requested set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
	/// <summary>
	/// The column constants below are positions in the result row, and init depends on that order.
	/// </summary>
	[Serializable]
	public class IndicationRecord : MedicalConditionDrugLink
	{
		// diff between clheus and clhcom
		private const Int32 FLD_INDCTS = 0;
		private const Int32 FLD_SEQ_NUM = 1;
		private const Int32 FLD_HITDRUGDESC = 2;
		private const Int32 FLD_LABELED_CODE = 3;
		private const Int32 FLD_PROXY_IND = 4;
		private const Int32 FLD_PREDICTOR_CODE = 5;
		private const Int32 FLD_DXID = 6;
		private const Int32 FLD_HIT_COND_DESC = 7;
		private const Int32 FLD_NAVCODE = 8;
		private const Int32 FLD_CONDITIONID = 9;
		private const Int32 FLD_CONDITIONTYPE = 10;
		private const Int32 FLD_CONDITIONDESC = 11;
		private const Int32 FLD_DRUG_ID = 12;
		private const Int32 FLD_DRUG_DESC = 13;
		private const Int32 FLD_DRUG_DESC_TM = 14;

		/// <summary>
		/// Same position as FLD_DRUG_ID; handed to the base class by getDrugOffSet.
		/// </summary>
		private const Int32 OFFSET = 12;
		private const Int32 GALRITIX_PREDICTOR_CODE_ID = 115;
		#region data
		private Int32 indcts;
		private string labeledCode;
		private string proxyIndicator;
		private string predictorLevelCode;
		#endregion
		#region Constructors & methods (Serialization)
		public IndicationRecord()
		{ }

		internal IndicationRecord(DataRow row)
		{
			this.init(row);
		}

		internal override void init(DataRow row)
		{
			// Reads each column by position; FLD_DRUG_DESC_TM is not read here.
			this.indcts = Utils.GetInt32(row, FLD_INDCTS);
			this.sequenceNum = Utils.GetInt32(row, FLD_SEQ_NUM);
			this.drugDescription = Utils.GetString(row, FLD_DRUG_DESC);
			this.dxid = Utils.GetInt32(row, FLD_DXID);
			this.setDrugId(Utils.GetString(row, FLD_DRUG_ID));
			this.proxyIndicator = Utils.GetString(row, FLD_PROXY_IND);
			this.predictorLevelCode = Utils.GetString(row, FLD_PREDICTOR_CODE);
			this.labeledCode = Utils.GetString(row, FLD_LABELED_CODE);
			this.hitDrugDescription = Utils.GetString(row, FLD_HITDRUGDESC);
			this.hitConditionDescription = Utils.GetString(row, FLD_HIT_COND_DESC);
			this.conditionId = Utils.GetString(row, FLD_CONDITIONID);
			this.conditionType = Utils.GetString(row, FLD_CONDITIONTYPE);
			this.conditiondescription = Utils.GetString(row, FLD_CONDITIONDESC);
			this.navigationCode = Utils.GetString(row, FLD_NAVCODE);
		}
		#endregion
		#region Public Properties (for retrieving typesafe enumerations)
		public IndicationLabeledCode LabeledCode
		{
			get { return IndicationLabeledCode.GetInstance(this.labeledCode.ToString()); }
		}

		public IndicationProxyPredictorCode PredictorCode
		{
			get { return IndicationProxyPredictorCode.GetInstance(this.predictorLevelCode); }
		}

		internal Boolean ProxyIndicator
		{
			get
			{
				// Any non-empty text, whatever its value, counts as a proxy indication.
				if (String.IsNullOrEmpty(this.proxyIndicator))
				{
					return false;
				}
				return true;
			}
		}
		#endregion
		#region Implementation of abstract classes
		protected override Int32 getDrugOffSet()
		{
			return OFFSET;
		}

		protected override string getDrugsThatCauseDxidSql()
		{
			return "Indications_GetFromDxid";
		}

		protected override string getDrugsThatCauseExtSql()
		{
			return "Indications_GetFromExt";
		}

		protected override string getByDrugSql(MedicalConditionIDType MedTypeId)
		{
			// FDBDX is rejected, DXID uses the Dxid procedure, and every other id type falls
			// through to the Ext procedure.
			if (MedTypeId == MedicalConditionIDType.FDBDX)
			{
				throw new NotSupportedException("Returning by FDBDX is no longer supported.");
			}
			else if (MedTypeId == MedicalConditionIDType.DXID)
			{
				return "Indications_GetByDrug_Dxid";
			}
			return "Indications_GetByDrug_Ext";
		}

		#endregion

		#region Internal Usage Methods

		internal static List<IndicationRecord> FilterByCodes(List<IndicationRecord> indications, List<IndicationLabeledCode> labledCodeFilter)
		{
			// A null filter means both NonFDAApproved and ApprovedByFDA. A non-null empty list, by
			// contrast, keeps no records.
			if (labledCodeFilter == null)
			{
				labledCodeFilter = new List<IndicationLabeledCode>();
				labledCodeFilter.Add(IndicationLabeledCode.NonFDAApproved);
				labledCodeFilter.Add(IndicationLabeledCode.ApprovedByFDA);
			}

			List<IndicationRecord> filteredIndications = new List<IndicationRecord>();
			foreach (IndicationRecord record in indications)
			{
				// A record matches only when the code from LabeledCode compares equal to one in
				// the filter.
				if (labledCodeFilter.Count > 0 && labledCodeFilter.Contains(record.LabeledCode))
				{
					filteredIndications.Add(record);
				}
			}
			// The result is always a new list, even when every record passes.
			return filteredIndications;
		}
		#endregion
	}
}
