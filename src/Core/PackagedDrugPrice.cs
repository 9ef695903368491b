using System;
using System.Data;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Encapsulates the data contained in the PackagedDrugPrice database table.
	/// </summary>
	public sealed class PackagedDrugPrice
	{
		// PackagedDrugPrice fields
		private const Int32 FLD_PDID					= 0;	// PDID, PK, FK to PackagedDrug
		/// <summary>
		/// The PDID column at ordinal 0 is not read; the price keeps only type, date, amount and
		/// indicator.
		/// </summary>
		private const Int32 FLD_PRICETYPECODE			= 1;	// PriceTypeCode, PK 
		private const Int32 FLD_EFFECTIVEDATE			= 2;	// EffectiveDate, PK (YYYYMMDD) 
		private const Int32 FLD_PRICE					= 3;	// Price 
		private const Int32 FLD_CURRENTPRICEIND			= 4;	// CurrentPriceIndicator 

		// Local field values
		private String priceTypeCode					= null;	// price type code
		/// <summary>
		/// Kept as a YYYYMMDD string, so date order matches string order only while every value has
		/// eight digits.
		/// </summary>
		private String effectiveDate					= null;	// effective date (the date on which the next changes went into effect (i.e. all the prices for that date are in this table)
		private Decimal price							= 0m;	// actual price
		/// <summary>
		/// Comes from the indicator column via Utils.GetIndicator.
		/// </summary>
		private Boolean isCurrent						= false;// does this particular row represent the current price according to GALRITIX?

		/// <summary>
		/// Constructs an object of type <see cref="PackagedDrugPrice"/>.  This is a utility
		/// class used internally to support the DIF4 AL.  This class is not intended to
		/// be used by clients of DIF4.
		/// </summary>
		public PackagedDrugPrice(DataRow row)
		{
			priceTypeCode = Utils.GetString(row, FLD_PRICETYPECODE);
			effectiveDate = Utils.GetString(row, FLD_EFFECTIVEDATE);
			// Ordinals are positional, so the row must have the PackagedDrugPrice column order.
			price = Utils.GetDecimal(row, FLD_PRICE);
			isCurrent = Utils.GetIndicator(row, FLD_CURRENTPRICEIND);
		}

		/// <summary>
		/// Gets the price type for this price.
		/// </summary>
		public PriceTypeCode PriceType								{ get { return PriceTypeCode.GetInstance(priceTypeCode); } }

		/// <summary>
		/// Gets the effective date (YYYYMMDD) for this price.
		/// </summary>
		public String EffectiveDate									{ get { return effectiveDate; } }

		/// <summary>
		/// Gets the dollar value of the actual price.
		/// </summary>
		public Decimal Price										{ get { return price; } }

		/// <summary>
		/// If true, this price is the one currently used by GALRITIX at the next higher level (PackageDescription or
		/// PackagedDrug).
		/// </summary>
		public Boolean IsCurrent									{ get { return isCurrent; } }
	}
}
