using System.Data;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Package Drug or Dispensable Drug Move Reason class. Note that this class has no univID.
	/// It is a "sub" record of PkgDrugDispDrugMoveHist and the univKey is PDID, MoveTypeCode,
	/// and ProductionDate.
	/// Instances of this object are immutable.
	/// </summary>
	public sealed class PkgDrugDispDrugMoveReason
	{
		/// <summary>
		/// FLD_PDID is not read; this row belongs to a parent history record that supplies the key.
		/// </summary>
		private const int FLD_PDID = 0;
		private const int FLD_MOVE_TYPE_CODE = 1;
		private const int FLD_PRODUCTION_DATE = 2;
		private const int FLD_MOVE_REASON_CODE = 3;

	    private string moveTypeCode;
		private string productionDate;
		private string moveReasonCode;

		internal PkgDrugDispDrugMoveReason(DataRow row)
		{
			moveTypeCode = Utils.GetString(row, FLD_MOVE_TYPE_CODE);
			productionDate = Utils.GetString(row, FLD_PRODUCTION_DATE);
			moveReasonCode = Utils.GetString(row, FLD_MOVE_REASON_CODE);
		}
        
		/// <summary>
		/// The MoveTypeCode the MoveReasonCode pertains to.
		/// <seealso cref="PkgDrugDispDrugMoveTypeCode">list of possible move type codes</seealso>
		/// </summary>
		public PkgDrugDispDrugMoveTypeCode MoveTypeCode
		{
			get
			{
				// Decoded on each read; an unknown code yields null.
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
		/// The reason the package/drug/medid was moved to another medid.
		/// <seealso cref="PkgDrugDispDrugMoveReasonCode">list of possible move reason codes</seealso>
		/// </summary>
		public PkgDrugDispDrugMoveReasonCode MoveReasonCode
		{
			get
			{
				return PkgDrugDispDrugMoveReasonCode.GetInstance(moveReasonCode);
			}
		}
	}
}
