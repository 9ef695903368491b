using System;
using System.Data;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Package Drug or Dispensable Drug Move History class. Note that this class has no univID.
	/// The univKey is PDID, MoveTypeCode, and ProductionDate.
	/// Instances of this object are immutable.
	/// </summary>
	public sealed class PkgDrugDispDrugMoveHistory
	{
		private const int FLD_PDID = 0;
		private const int FLD_MOVE_TYPE_CODE = 1;
		private const int FLD_PRODUCTION_DATE = 2;
		private const int FLD_PREV_MED_ID = 3;
		private const int FLD_PREV_MED_ID_NAME_SOURCE_CODE = 4;
		private const int FLD_PREV_MED_ID_OLD_STATUS_CODE = 5;
		private const int FLD_PREV_MED_ID_NEW_STATUS_CODE = 6;
		private const int FLD_PREV_MED_ID_DESCRIPTION = 7;
		private const int FLD_CURR_MED_ID = 8;
		private const int FLD_CURR_MED_ID_NAME_SOURCE_CODE = 9;
		private const int FLD_CURR_MED_ID_OLD_STATUS_CODE = 10;
		private const int FLD_CURR_MED_ID_NEW_STATUS_CODE = 11;
		private const int FLD_CURR_MED_ID_DESCRIPTION = 12;

	    private string pdid;
	    private string moveTypeCode;
		private string productionDate;
		private int previousMedID;
		private string prevMedIDNameSourceCode;
		private string prevMedIDOldStatusCode;
		private string prevMedIDNewStatusCode;
		private string prevMedIDDesc;
		private int currMedID;
		private string currMedIDNameSourceCode;
		private string currMedIDOldStatusCode;
		private string currMedIDNewStatusCode;
		private string currMedIDDesc;
		private PkgDrugDispDrugMoveReason[] reasons;

		/// <summary>
		/// Loads reasons by the composite key (pdid, move type, production date), since these
		/// records have no universal ID of their own.
		/// </summary>
		private void loadMoveReasons()
		{
			var mrList = new System.Collections.Generic.List<PkgDrugDispDrugMoveReason>();
			PkgDrugDispDrugMoveReason mr = null;
            var parms = new System.Collections.Generic.List<DataConnectionSQLParameter>();
			parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, pdid));
			parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, moveTypeCode));
			parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par3", DbType.String, productionDate));

			using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("PkgDrugDispDrugMoveHistory_LoadReason", parms))
			{
				foreach (DataRow row in dt.Rows)
				{
					mr = new PkgDrugDispDrugMoveReason(row);
					mrList.Add(mr);
				}
			}
			// An empty result gives an empty array, never null.
			reasons = mrList.ToArray();
		}

		internal PkgDrugDispDrugMoveHistory(DataRow row)
		{
			pdid = Utils.GetString(row, FLD_PDID);
			moveTypeCode = Utils.GetString(row, FLD_MOVE_TYPE_CODE);
			productionDate = Utils.GetString(row, FLD_PRODUCTION_DATE);
			previousMedID = Utils.GetInt32(row, FLD_PREV_MED_ID);
			prevMedIDNameSourceCode = Utils.GetString(row, FLD_PREV_MED_ID_NAME_SOURCE_CODE);
			prevMedIDOldStatusCode = Utils.GetString(row, FLD_PREV_MED_ID_OLD_STATUS_CODE);
			prevMedIDNewStatusCode = Utils.GetString(row, FLD_PREV_MED_ID_NEW_STATUS_CODE);
			prevMedIDDesc = Utils.GetString(row, FLD_PREV_MED_ID_DESCRIPTION);
			currMedID = Utils.GetInt32(row, FLD_CURR_MED_ID);
			currMedIDNameSourceCode = Utils.GetString(row, FLD_CURR_MED_ID_NAME_SOURCE_CODE);
			currMedIDOldStatusCode = Utils.GetString(row, FLD_CURR_MED_ID_OLD_STATUS_CODE);
			currMedIDNewStatusCode = Utils.GetString(row, FLD_CURR_MED_ID_NEW_STATUS_CODE);
			currMedIDDesc = Utils.GetString(row, FLD_CURR_MED_ID_DESCRIPTION);
			// Runs one query per history row from the constructor, so all fields used as keys must
			// be read before this call.
			loadMoveReasons();
		}
        
		/// <summary>
		/// <seealso cref="PkgDrugDispDrugMoveTypeCode">list of possible move type codes</seealso>
		/// </summary>
		public PkgDrugDispDrugMoveTypeCode MoveTypeCode
		{
			get
			{
				return PkgDrugDispDrugMoveTypeCode.GetInstance(moveTypeCode);
			}
		}
        
		/// <summary>
		/// The UK production date of the package/drug/medid that were moved to another medId.
		/// </summary>
		public string ProductionDate
		{
			get
			{
				return productionDate;
			}
		}

		/// <summary>
		/// Old MedID that the packages were moved from to another MedID.
		/// </summary>
		public int PreviousMedID
		{
			get
			{
				return previousMedID;
			}
		}

		/// <summary>
		/// The name source code of the previous MedID the packages were moved from to another MedID.
		/// <seealso cref="MedIDNameSourceCode">list of possible name source codes</seealso>
		/// </summary>
		public string PrevMedIDNameSourceCode
		{
			get
			{
				return prevMedIDNameSourceCode;
			}
		}

		/// <summary>
		/// The reason the previous MedID the packages were moved from to another MedID was retired (moved in).
		/// <seealso cref="PkgDrugDispDrugMoveOldStatusCode">list of possible history move old status codes</seealso>
		/// </summary>
		public string PrevMedIDOldStatusCode
		{
			get
			{
				return prevMedIDOldStatusCode;
			}
		}

		/// <summary>
		/// The reason why the previous MedID the packages were moved from to another MedID was created (moved out).
		/// <seealso cref="PkgDrugDispDrugMoveNewStatusCode">list of possible history move new status codes</seealso>
		/// </summary>
		public string PrevMedIDNewStatusCode
		{
			get
			{
				return prevMedIDNewStatusCode;
			}
		}

		/// <summary>
		/// The description of the previous MedID the packages were moved from to another MedID.
		/// </summary>
		public string PrevMedIDDesc
		{
			get
			{
				return prevMedIDDesc;
			}
		}

		/// <summary>
		/// MedID that the packages were moved to from another MedID.
		/// </summary>
		public int CurrMedID
		{
			get
			{
				return currMedID;
			}
		}

		/// <summary>
		/// The name source code of the current MedID the packages were moved to from another MedID.
		/// <seealso cref="MedIDNameSourceCode">list of possible name source codes</seealso>
		/// </summary>
		public string CurrMedIDNameSourceCode
		{
			get
			{
				return currMedIDNameSourceCode;
			}
		}

		/// <summary>
		/// The reason the current MedID the packages were moved to from another MedID was retired (moved out).
		/// <seealso cref="PkgDrugDispDrugMoveOldStatusCode">list of possible history move old status codes</seealso>
		/// </summary>
		public string CurrMedIDOldStatusCode
		{
			get
			{
				return currMedIDOldStatusCode;
			}
		}

		/// <summary>
		/// The reason why the current MedID the packages were moved to from another MedID was created (moved in).
		/// <seealso cref="PkgDrugDispDrugMoveNewStatusCode">list of possible history move new status codes</seealso>
		/// </summary>
		public string CurrMedIDNewStatusCode
		{
			get
			{
				return currMedIDNewStatusCode;
			}
		}

		/// <summary>
		/// The description of the current MedID the packages were moved to from another MedID.
		/// </summary>
		public string CurrMedIDDesc
		{
			get
			{
				return currMedIDDesc;
			}
		}
        
		/// <summary>
		/// List of reasons regarding the package/drug/medid move.
		/// <seealso cref="PkgDrugDispDrugMoveReason">sub-class of this class</seealso>
		/// </summary>
		public PkgDrugDispDrugMoveReason[] Reasons
		{
			get
			{
				return reasons;
			}
		}
	}
}
