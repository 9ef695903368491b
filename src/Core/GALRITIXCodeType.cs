using System;
using System.Data;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
/// <summary>
/// Represents a large general classification of GALRITIXCode instances.  CodeTypes provide a 
/// way to organize and access GALRITIXCodes
/// You can retrieve instances of this record either by a known Universal ID or by 
/// searching.  This class is immutable.
/// NOTE:	Code types included in the Common Database Architecture have negative numbers
///			associated with them; those not associated with CDA have positive numbers.
///</summary>
	public class GALRITIXCodeType : CodeDescription
	{
		/// <summary>
		/// Codes from GALRITIX's lookup database use this type
		/// </summary>
		public static readonly UnivIDType UnividType = UnivIDType.Register("FDBCODETYPE",
																			"Code Type Description",
																			new Factory(),
																			true);
		/// <summary>
		/// Code type ids of the reference federal legend and tall-man data source codes
		/// </summary>
		internal const int ReferenceFederalLegend = 23;
		internal const int TallManDataSource = 120;
		/// <summary>
		/// CodeType database field index
		/// </summary>
		private const int FLD_CODE_TYPE = 0;

		/// <summary>
		/// CodeTypeDescription database field index
		/// </summary>
		private const int FLD_CODE_TYPE_DESCRIPTION = 1;

		/// <summary>
		/// CodeSingleLineIndicator database field index
		/// </summary>
		private const int FLD_CODE_SINGLE_LINE_INDICATOR = 2;

		/// <summary>
		/// CodeMultipleLineIndicator database field index
		/// </summary>
		private const int FLD_CODE_MULTIPLE_LINE_INDICATOR = 3;

		/// <summary>
		/// The cache is registered against the UnivIDType when the type is first used, before any
		/// lookup can reach it.
		/// </summary>
		static GALRITIXCodeType()
		{
			Cache.Register(UnividType, new MyCache());
		}

		/**************************************
		 * BEGIN PRIVATE MEMBERS
		 * ***********************************/

		/// <summary>
		/// Code Type #, as integer
		/// </summary>
		private int codeTypeID;

		/// <summary>
		/// Code Description (expanded form of code abbreviation)
		/// </summary>
		private string description;

		/// <summary>
		/// True if the code has short descriptions
		/// </summary>
		private Boolean hasShortDescriptions;

		/// <summary>
		/// True if the code has long descriptions
		/// </summary>
		private Boolean hasLongDescriptions;

		/// <summary>
		/// Constructs an instance of this class from a database result row.
		/// In practice, this constructor should only be called from internal methods in this
		/// class and the DICast library, and you shouldn't call it in any 
		/// client code unless you know what you're doing.
		/// </summary>
		/// <param name="row">A single row from a query's result.</param>
		private GALRITIXCodeType(DataRow row)
			: base(new UnivID(UnivIDDomain.GALRITIX, UnividType, row[FLD_CODE_TYPE].ToString()),
						new Multistring(row[FLD_CODE_TYPE_DESCRIPTION].ToString(),
									new System.Globalization.CultureInfo("en-US"),
									false,
									MultistringType.LongDescription))
		{
			// This uses the same column as the UnivID passed to the base constructor, so the
			// integer ID and the UnivID stay in step.
			codeTypeID = Utils.GetInt32(row, FLD_CODE_TYPE);
			description = Utils.GetString(row, FLD_CODE_TYPE_DESCRIPTION);
			// The multiple-line indicator maps to long descriptions and the single-line indicator
			// to short descriptions.
			hasLongDescriptions = Utils.GetIndicator(row, FLD_CODE_MULTIPLE_LINE_INDICATOR);
			hasShortDescriptions = Utils.GetIndicator(row, FLD_CODE_SINGLE_LINE_INDICATOR);
		}

		/// <summary>
		/// Gets an instance of this class by getting the Universal ID for a specific 
		/// Code Type id value   
		/// </summary>
		/// <param name="codeTypeId">Name to search</param>
		/// <returns>Instance of the Code Type ID</returns>
		public static GALRITIXCodeType GetInstance(int codeTypeId)
		{
			UnivID instanceID = new UnivID(UnivIDDomain.GALRITIX, UnividType, codeTypeId);  
			return (GALRITIXCodeType)instanceID.GetInstance();
		}


		/// <summary>
		/// Gets an instance of this class from a Code Type ID value 
		/// NOTE: This will return a value even if the Code Type ID is not on file.   
		/// </summary>
		/// <param name="codeTypeId">Code Type ID to search</param>
		/// <returns>Instance of the Code Type ID</returns>
		public static GALRITIXCodeType GetInstanceX(int codeTypeId)
		{
			// The documentation says this returns an object even when the ID is not on file,
			// whereas GetInstance returns whatever the ID lookup yields.
			return (GALRITIXCodeType)(new UnivID(UnivIDDomain.GALRITIX, UnividType, codeTypeId).GetInstanceX());
		}

		/// <summary>
		/// Gets all code types from the code type cache
		/// </summary>
		/// <returns>Complete set of code types</returns>
		public static GALRITIXCodeType[] GetAll()
		{
    ICache cache = getCache();

			// The array size comes from a second getCache call; if the cache size changes between
			// the two calls, ToArray is given an array of a different size.
			IUnivIDObject[] initializer = new GALRITIXCodeType[getCache().CurrentSize];
			return (GALRITIXCodeType[])(cache.ToArray(initializer));
		}

		/// <summary>
		/// Fetches the GALRITIXCodeType cache
		/// </summary>
		/// <returns>The cache</returns>
		private static ICache getCache()
		{
			// The cast assumes the factory registered for this UnivIDType is an AllOrNoneFactory,
			// which is what the nested Factory class provides.
			return ((AllOrNoneFactory)UnivIDObjectFactory.GetFactory(GALRITIXCodeType.UnividType)).GetCache();
		}

		/// <summary>
		/// Gets an array of all the codes for this code type.
		/// </summary>
		/// <returns>An array of GALRITIXCode objects of this code type.</returns>
		public GALRITIXCode[] GetCodes()
		{
			return GALRITIXCode.GetItems(this.codeTypeID);
		}

		/// <summary>
		/// Returns the Code Type (All values stored in the Code Type database
		/// are positive values).
		/// </summary>
		public int CodeTypeId
		{
			get
			{
				return this.codeTypeID;
			}
		}

		/// <summary>
		/// Returns the expanded description of the code type
		/// </summary>
		public string CodeTypeDescription
		{
			get
			{
				return this.description;
			}
		}

		/// <summary>
		/// Returns true if there is a nonempty value for the "Short Description" of at least one of
		/// the codes of this code type.
		/// </summary>
		public bool HasShortDescriptions
		{
			get { return this.hasShortDescriptions; }
		}

		/// <summary>
		/// Returns true if there is a nonempty value for the "Long Description" of at least one of
		/// the codes of this code type.
		/// </summary>
		public bool HasLongDescriptions
		{
			get { return this.hasLongDescriptions; }
		}

		/// <summary>
		/// A custom cache that handles normal regular pre-fetched/lazy loading.  
		/// A factory is also provided that loads all non-RxCode instances.
		/// </summary>
		private sealed class MyCache : AllOrNoneUnivIDCache
		{
			internal MyCache()
				: base(UnivIDDomain.GALRITIX, GALRITIXCodeType.UnividType)
			{
			}
		}

		/// <summary>
		/// All-or-none loading fills the whole cache with a single LoadAll query rather than
		/// loading codes one at a time.
		/// </summary>
		private sealed class Factory : AllOrNoneFactory
		{
			protected override IUnivIDObject GetInstance(DataRow row)
			{
				return new GALRITIXCodeType(row);
			}

			protected override String GetLoadAllSQL()
			{
				return "GALRITIXCodeType_LoadAll";
			}

			protected override UnivIDType GetUnivIDType()
			{
				return GALRITIXCodeType.UnividType;
			}
            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }
	}
}
