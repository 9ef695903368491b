using System;
using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Encapsulates information about the GALRITIX Code Type for Package Drug Dispensing Drug Move Type (codetype = 176).
	/// </summary>
    public sealed class PkgDrugDispDrugMoveTypeCode : GALRITIXCode
	{
		// GALRITIX Code Type for PkgDrugDispDrugMoveType
		private const Int32 GALRITIX_CODETYPE_ID = 176;

		// GALRITIX Codes for PkgDrugDispDrugMoveType
		/// <summary>1 - N1 NDC Used on MED_ID Move</summary>
		private const String GALRITIX_CODEVALUE_NDC_MED_ID_MOVE							= "1";
		/// <summary>2 - G1 NDC Used on GEN_MED_ID Move</summary>
		private const String GALRITIX_CODEVALUE_NDC_GEN_MED_ID_MOVE						= "2";

		/// <summary>
		/// Wraps an already resolved base code; kept private so instances come only from the lookup
		/// methods below, which fix the code type to 176.
		/// </summary>
		private PkgDrugDispDrugMoveTypeCode(GALRITIXCode code)
			: base(code)
		{
		}

		/// <summary>
		/// Gets the instance of the Code Type for Package Drug Dispensing Drug Move Type for the inputed code value.
		/// </summary>
		/// <param name="codeValue">The code value.</param>
		/// <returns>
		/// The code instance which represents the GALRITIX Code for Package Drug Dispensing Drug Move Type with the passed in value, 
		/// null otherwise.
		/// </returns>
		public static PkgDrugDispDrugMoveTypeCode GetInstance(String codeValue)
		{
			// The code type is always 176 here, so a value defined only under another code type is
			// not found.
			GALRITIXCode galritixCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
			
			// An unknown value gives null rather than an exception; GetInstanceX is the variant
			// that asserts the value exists.
			if (galritixCode != null)
				return new PkgDrugDispDrugMoveTypeCode(galritixCode);
			else
				return null;
		}

		/// <summary>
		/// Gets an instance of the code for the specified code value, asserting the value is one of the defined code values.
		/// </summary>
		/// <param name="codeValue">The code value for which to obtain an instance.</param>
		public static PkgDrugDispDrugMoveTypeCode GetInstanceX(String codeValue)
		{
			// Unlike GetInstance, the result of the base lookup is wrapped without a null check.
			return new PkgDrugDispDrugMoveTypeCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
		}

		/// <summary>
		/// Gets an array of instances of the Code Type for Package Drug Dispensing Drug Move Type.
		/// </summary>
		/// <returns>
		/// An array of code instances representing the GALRITIX Codes for Package Drug Dispensing Drug Move Type.
		/// This method will not return null; if no Package Drug Dispensing Drug Move Type codes are defined then 
		/// the method will return an array of length zero.
		/// </returns>
		/// <remarks>
		/// The returned array is a copy of the internal list.  Any changes made to the contents of the array will not be
		/// reflected in the internal list of Package Drug Dispensing Drug Move Type codes.
		/// </remarks>
		public static PkgDrugDispDrugMoveTypeCode[] GetAll()
		{
			// Each base item is wrapped in a new instance, so the array holds fresh objects on
			// every call.
			List<PkgDrugDispDrugMoveTypeCode> list = new List<PkgDrugDispDrugMoveTypeCode>();
			GALRITIXCode[] items = GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID);

			// When GetItems returns an empty array the loop does nothing and an array of length
			// zero is returned.
			foreach (GALRITIXCode code in items)
				list.Add(new PkgDrugDispDrugMoveTypeCode(code));

			return list.ToArray();
		}

		/// <summary>
		/// Gets an instance of the Code Type for Package Drug Dispensing Drug Move Type representing the NDC Used on MED_ID Move GALRITIX Code.
		/// </summary>
		public static readonly PkgDrugDispDrugMoveTypeCode NDCMedIDMove			
															= GetInstance(GALRITIX_CODEVALUE_NDC_MED_ID_MOVE					);

		/// <summary>
		/// Gets an instance of the Code Type for Package Drug Dispensing Drug Move Type representing the NDC Used on GEN_MED_ID Move GALRITIX Code.
		/// </summary>
		public static readonly PkgDrugDispDrugMoveTypeCode NDCGenMedIDMove		
															= GetInstance(GALRITIX_CODEVALUE_NDC_GEN_MED_ID_MOVE				);
	}
}
