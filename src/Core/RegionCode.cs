using System;
using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Represents the RegionCode for a Country.
	/// </summary>
	public sealed class RegionCode : GALRITIXCode
	{
		/// <summary>
		/// Code type ID that selects country region codes in the GALRITIX tables.
		/// </summary>
		private const int GALRITIX_CODETYPE_ID = 123;
		private const string GALRITIX_CODEVALUE_US = "1";
        private const string GALRITIX_CODEVALUE_AUSTRALIA = "2";
		private const string GALRITIX_CODEVALUE_CANADA = "3";
        private const string GALRITIX_CODEVALUE_HONGKONG = "4";
        private const string GALRITIX_CODEVALUE_UNITEDKINGDOM = "5";


		private RegionCode(GALRITIXCode code)
			: base(code)
		{
		}

		/// <summary>
		/// Gets a specific Code by Code Value.
		/// </summary>
		/// <param name="codeValue">The Code Value of an instance that is to be returned.</param>
		/// <returns>An instance of this class.</returns>
		public static RegionCode GetInstance(string codeValue)
		{
			GALRITIXCode item = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
			// Returns null for an unknown code value, unlike GetInstanceX, which wraps the lookup
			// result without a check.
			return item != null ? new RegionCode(item) : null;
		}

		/// <summary>
		/// Gets a specific Code by Code Value.
		/// </summary>
		/// <param name="codeValue">The Code Value of an instance that is to be returned.</param>
		/// <returns>An instance of this class.</returns>
		public static RegionCode GetInstanceX(string codeValue)
		{
			return new RegionCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
		}

		/// <summary>
		/// Returns all of the items of this Code Type.
		/// </summary>
		/// <returns>An array of instances of this class covering all items in this code type.</returns>
		public static RegionCode[] GetAll()
		{
			// Each item is a new wrapper, so it is not reference-equal to the static fields below.
			List<RegionCode> items = new List<RegionCode>();
			
			foreach(GALRITIXCode cd in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
			{
				items.Add(new RegionCode(cd));
			}
			
			return items.ToArray();
		}

		/// <summary>
		/// Represents USA RegionCode.
		/// </summary>
		public static readonly RegionCode UnitedStates = GetInstanceX(GALRITIX_CODEVALUE_US);
        /// <summary>
        /// Represents Australia RegionCode.
        /// </summary>
        public static readonly RegionCode Australia = GetInstanceX(GALRITIX_CODEVALUE_AUSTRALIA);
		/// <summary>
		/// Represents Canada RegionCode.
		/// </summary>
		public static readonly RegionCode Canada = GetInstanceX(GALRITIX_CODEVALUE_CANADA);
        /// <summary>
        /// Represents Hong Kong RegionCode.
        /// </summary>
        public static readonly RegionCode HongKong = GetInstanceX(GALRITIX_CODEVALUE_HONGKONG);
        /// <summary>
        /// Represents United Kingdom RegionCode.
        /// </summary>
        public static readonly RegionCode UnitedKingdom = GetInstanceX(GALRITIX_CODEVALUE_UNITEDKINGDOM);
	}
}
