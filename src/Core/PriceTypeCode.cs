using System;
using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Encapsulates information about the GALRITIX Code Type for Price Type (codetype = 74).
	/// </summary>
	public sealed class PriceTypeCode : GALRITIXCode
	{
		// GALRITIX Code Type for PriceType
		private const Int32	GALRITIX_CODETYPE_ID														= 74;

		// GALRITIX Codes for PriceType
		/// <summary>05 - Direct Unit Price </summary>
		private const String GALRITIX_CODEVALUE_DIRECT_UNIT_PRICE								= "05";
		/// <summary>06 - Direct Package Price</summary>
		private const String GALRITIX_CODEVALUE_DIRECT_PACKAGE_PRICE							= "06";
		/// <summary>07 - Suggested Wholesale Unit Price</summary>
		private const String GALRITIX_CODEVALUE_SUGGESTED_WHOLESALE_UNIT_PRICE				= "07";
		/// <summary>08 - Suggested Wholesale Package Price</summary>
		private const String GALRITIX_CODEVALUE_SUGGESTED_WHOLESALE_PACKAGE_PRICE			= "08";
		/// <summary>09 - Wholesale Acquisistion Cost Unit Price</summary>
		private const String GALRITIX_CODEVALUE_WHOLESALE_ACQUISITION_COST_UNIT_PRICE		= "09";
		/// <summary>10 - Wholesale Acquisistion Cost Package Price</summary>
		private const String GALRITIX_CODEVALUE_WHOLESALE_ACQUISITION_COST_PACKAGE_PRICE		= "10";
		/// <summary>11 - Federal Upper Limit Price </summary>
		private const String GALRITIX_CODEVALUE_FEDERAL_UPPER_LIMIT_PRICE					= "11";
		/// <summary>14 - No Pricing</summary>
		private const String GALRITIX_CODEVALUE_NO_PRICING									= "14";
		/// <summary>15 - Consolidated Price 1 - WSD Unit Price</summary>
		private const String GALRITIX_CODEVALUE_CONSOLIDATED_PRICE_1_WSD_UNIT_PRICE			= "15";
		/// <summary>16 - Consolidated Price 1 - WSD Package Price</summary>
		private const String GALRITIX_CODEVALUE_CONSOLIDATED_PRICE_1_WSD_PACKAGE_PRICE		= "16";
		/// <summary>17 - Consolidated Price 2 - SWD Unit Price</summary>
		private const String GALRITIX_CODEVALUE_CONSOLIDATED_PRICE_2_SWD_UNIT_PRICE			= "17";
		/// <summary>18 - Consolidated Price 2 - SWD Package Price</summary>
		private const String GALRITIX_CODEVALUE_CONSOLIDATED_PRICE_2_SWD_PACKAGE_PRICE		= "18";
		/// <summary>20 - New York Average Adquisition Cost (NYAAC)</summary>
		private const String GALRITIX_CODEVALUE_NEW_YORK_AVERAGE_ACQUISITION_COST_UNIT_PRICE	= "20";
		/// <summary>24 - US Deptartment of HHS CMS NADAC Price - Brand </summary>
		private const String GALRITIX_CODEVALUE_NADAC_BRAND									= "24";
		/// <summary>25 - US Deptartment of HHS CMS NADAC Price - Generic </summary>
		private const String GALRITIX_CODEVALUE_NADAC_GENERIC								= "25";

		/// <summary>
		/// Private so that every PriceTypeCode passes through a lookup fixed to code type 74.
		/// </summary>
		private PriceTypeCode(GALRITIXCode code)
			: base(code)
		{
		}

		/// <summary>
		/// Gets the instance of the Code Type for Price Type for the inputed code value.
		/// </summary>
		/// <param name="codeValue">The code value.</param>
		/// <returns>
		/// The code instance which represents the GALRITIX Code for Price Type with the passed in value, 
		/// null otherwise.
		/// </returns>
		public static PriceTypeCode GetInstance(String codeValue)
		{
			// Values are two-character strings such as "05"; the leading zero matters when looking
			// a value up.
			GALRITIXCode galritixCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
			
			// An unknown value gives null; the PriceType property of PackagedDrugPrice passes such
			// a null straight on.
			if (galritixCode != null)
				return new PriceTypeCode(galritixCode);
			else
				return null;
		}

		/// <summary>
		/// Gets an instance of the code for the specified code value, asserting the value is one of the defined code values.
		/// </summary>
		/// <param name="codeValue">The code value for which to obtain an instance.</param>
		public static PriceTypeCode GetInstanceX(String codeValue)
		{
			// Unlike GetInstance, no null check is made before the base lookup result is wrapped.
			return new PriceTypeCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
		}

		/// <summary>
		/// Gets an array of instances of the Code Type for Price Type.
		/// </summary>
		/// <returns>
		/// An array of code instances representing the GALRITIX Codes for Price Type.
		/// This method will not return null; if no Price Type codes are defined then 
		/// the method will return an array of length zero.
		/// </returns>
		/// <remarks>
		/// The returned array is a copy of the internal list.  Any changes made to the contents of the array will not be
		/// reflected in the internal list of Price Type codes.
		/// </remarks>
		public static PriceTypeCode[] GetAll()
		{
			// A new list and new wrappers are built on every call, so changing the array does not
			// affect later calls.
			List<PriceTypeCode> list = new List<PriceTypeCode>();
			GALRITIXCode[] items = GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID);

			// An empty item array leaves the list empty and an array of length zero is returned.
			foreach (GALRITIXCode code in items)
				list.Add(new PriceTypeCode(code));

			return list.ToArray();
		}
		
		/// <summary>
		/// Direct Unit Price
		/// </summary>
		public static PriceTypeCode Direct_UnitPrice
			{ get { return GetInstanceX(GALRITIX_CODEVALUE_DIRECT_UNIT_PRICE); } }

		/// <summary>
		/// Direct Package Price
		/// </summary>
		public static PriceTypeCode Direct_PackagePrice
			{ get { return GetInstanceX(GALRITIX_CODEVALUE_DIRECT_PACKAGE_PRICE); } }

		/// <summary>
		/// Suggested Wholesale Unit Price
		/// </summary>
		public static PriceTypeCode SuggestedWholesale_UnitPrice
			{ get { return GetInstanceX(GALRITIX_CODEVALUE_SUGGESTED_WHOLESALE_UNIT_PRICE); } }

		/// <summary>
		/// Suggested Wholesale Package Price
		/// </summary>
		public static PriceTypeCode SuggestedWholesale_PackagePrice
			{ get { return GetInstanceX(GALRITIX_CODEVALUE_SUGGESTED_WHOLESALE_PACKAGE_PRICE); } }

		/// <summary>
		/// Wholesale Acquisistion Cost Unit Price
		/// </summary>
		public static PriceTypeCode WholesaleAcquisitionCost_UnitPrice
			{ get { return GetInstanceX(GALRITIX_CODEVALUE_WHOLESALE_ACQUISITION_COST_UNIT_PRICE); } }

		/// <summary>
		/// Wholesale Acquisistion Cost Package Price
		/// </summary>
		public static PriceTypeCode WholesaleAcquisitionCost_PackagePrice
			{ get { return GetInstanceX(GALRITIX_CODEVALUE_WHOLESALE_ACQUISITION_COST_PACKAGE_PRICE); } }

		/// <summary>
		/// Federal Upper Limit Price 
		/// </summary>
		public static PriceTypeCode FederalUpperLimitPrice
			{ get { return GetInstanceX(GALRITIX_CODEVALUE_FEDERAL_UPPER_LIMIT_PRICE); } }

		/// <summary>
		/// No Pricing
		/// </summary>
		public static PriceTypeCode NoPricing
			{ get { return GetInstanceX(GALRITIX_CODEVALUE_NO_PRICING); } }

		/// <summary>
		/// Consolidated Price 1 - WSD Unit Price
		/// </summary>
		public static PriceTypeCode ConsolidatedPrice1_WSD_UnitPrice
			{ get { return GetInstanceX(GALRITIX_CODEVALUE_CONSOLIDATED_PRICE_1_WSD_UNIT_PRICE); } }

		/// <summary>
		/// Consolidated Price 1 - WSD Package Price
		/// </summary>
		public static PriceTypeCode ConsolidatedPrice1_WSD_PackagePrice
			{ get { return GetInstanceX(GALRITIX_CODEVALUE_CONSOLIDATED_PRICE_1_WSD_PACKAGE_PRICE); } }

		/// <summary>
		/// Consolidated Price 2 - SWD Unit Price
		/// </summary>
		public static PriceTypeCode ConsolidatedPrice2_SWD_UnitPrice
			{ get { return GetInstanceX(GALRITIX_CODEVALUE_CONSOLIDATED_PRICE_2_SWD_UNIT_PRICE); } }

		/// <summary>
		/// Consolidated Price 2 - SWD Package Price
		/// </summary>
		public static PriceTypeCode ConsolidatedPrice2_SWD_PackagePrice
			{ get { return GetInstanceX(GALRITIX_CODEVALUE_CONSOLIDATED_PRICE_2_SWD_PACKAGE_PRICE); } }
		
		/// <summary>
		/// US Deptartment of HHS CMS NADAC Price - Brand 
		/// </summary>
		public static PriceTypeCode NADAC_Brand
			{ get { return GetInstanceX(GALRITIX_CODEVALUE_NADAC_BRAND); } }
		
		/// <summary>
		/// US Deptartment of HHS CMS NADAC Price - Generic 
		/// </summary>
		public static PriceTypeCode NADAC_Generic
			{ get { return GetInstanceX(GALRITIX_CODEVALUE_NADAC_GENERIC); } }
	}
}
