using System;
using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Represents the StatusCode for a Drug.
	/// </summary>
	public sealed class StatusCodeDrug : GALRITIXCode
	{
		/// <summary>
		/// Code type ID that selects drug status codes in the shared GALRITIX code tables.
		/// RegionCode uses a different ID against the same tables.
		/// </summary>
		private const int GALRITIX_CODETYPE_ID = 118;
		private const string GALRITIX_CODEVALUE_ACTIVE = "0";
		private const string GALRITIX_CODEVALUE_REPLACED = "1";
		private const string GALRITIX_CODEVALUE_RETIRED = "2";
		private const string GALRITIX_CODEVALUE_INACTIVE = "3";
		private const string GALRITIX_CODEVALUE_UNASSOCIATED = "9";

		/// <summary>
		/// Wraps a base code that has already been looked up. The wrapper does no lookup of its
		/// own.
		/// </summary>
		private StatusCodeDrug(GALRITIXCode code)
			: base(code)
		{
		}



		/// <summary>
		/// Gets a specific Code by Code Value.
		/// </summary>
		/// <param name="codeValue">The Code Value of an instance that is to be returned.</param>
		/// <returns>An instance of this class.</returns>
		public static StatusCodeDrug GetInstance(string codeValue)
		{
			// Returns null when the lookup finds no item instead of wrapping a missing one, so
			// callers must check for null.
			GALRITIXCode item = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
			return item != null ? new StatusCodeDrug(item) : null;
		}

		/// <summary>
		/// Gets a specific Code by Code Value.
		/// </summary>
		/// <param name="codeValue">The Code Value of an instance that is to be returned.</param>
		/// <returns>An instance of this class.</returns>
		public static StatusCodeDrug GetInstanceX(string codeValue)
		{
			// Passes the lookup result straight to the constructor without a null check. What
			// happens for an unknown value depends on GALRITIXCode.GetInstanceX.
			return new StatusCodeDrug(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
		}

		/// <summary>
		/// Returns all of the items of this Code Type.
		/// </summary>
		/// <returns>An array of instances of this class covering all items in this code type.</returns>
		public static StatusCodeDrug[] GetAll()
		{
			// Builds a new wrapper for each code, so these objects are not reference-equal to the
			// static fields below. Compare them by code, not by reference.
			List<StatusCodeDrug> items = new List<StatusCodeDrug>();
			
			foreach(GALRITIXCode cd in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
			{
				items.Add(new StatusCodeDrug(cd));
			}
			
			return items.ToArray();
		}

		/// <summary>
		/// Represents Active StatusCode of a <see cref="DrugConcept">Drug</see>.
		/// </summary>
		public static readonly StatusCodeDrug Active = GetInstance(GALRITIX_CODEVALUE_ACTIVE);
		/// <summary>
		/// Represents Replaced StatusCode of a <see cref="DrugConcept">Drug</see>.
		/// </summary>
		public static readonly StatusCodeDrug Replaced = GetInstance(GALRITIX_CODEVALUE_REPLACED);
		/// <summary>
		/// Represents Retired StatusCode of a <see cref="DrugConcept">Drug</see>.
		/// </summary>
		public static readonly StatusCodeDrug Retired = GetInstance(GALRITIX_CODEVALUE_RETIRED);
		/// <summary>
		/// Represents Inactive StatusCode of a <see cref="DrugConcept">Drug</see>.
		/// </summary>
		public static readonly StatusCodeDrug Inactive = GetInstance(GALRITIX_CODEVALUE_INACTIVE);
		/// <summary>
		/// Represents Unassociated StatusCode of a <see cref="DrugConcept">Drug</see>.
		/// </summary>
		public static readonly StatusCodeDrug Unassociated = GetInstance(GALRITIX_CODEVALUE_UNASSOCIATED);

	}
}
