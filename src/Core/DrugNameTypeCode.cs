/*
 * Wraps the generic code lookup for code type 20 as a typed drug-name-type code, with named
 * instances for four code values. Each factory gets the type 20 entry from the base class for a
 * given value and wraps it in a new instance.
 */
using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
	public sealed class DrugNameTypeCode : GALRITIXCode
	{
		private const int GALRITIX_CODETYPE_ID = 20;
		private const string GALRITIX_CODEVALUE_BRANDNAME = "1";
		private const string GALRITIX_CODEVALUE_GENERICNAME = "2";
		private const string GALRITIX_CODEVALUE_BRANDEDGENERIC = "99";
		private const string GALRITIX_CODEVALUE_SYNONYM = "S";

		/// <summary>
		/// These four fields are built during type initialization through GetInstance, so any of
		/// them is null when the lookup finds no code for its value.
		/// </summary>
		public static readonly DrugNameTypeCode BrandName = DrugNameTypeCode.GetInstance(GALRITIX_CODEVALUE_BRANDNAME);
		public static readonly DrugNameTypeCode GenericName = DrugNameTypeCode.GetInstance(GALRITIX_CODEVALUE_GENERICNAME);
		public static readonly DrugNameTypeCode Both = DrugNameTypeCode.GetInstance(GALRITIX_CODEVALUE_BRANDEDGENERIC);
		public static readonly DrugNameTypeCode Synonym = DrugNameTypeCode.GetInstance(GALRITIX_CODEVALUE_SYNONYM);

		private DrugNameTypeCode(GALRITIXCode code) : base(code)
		{
		}

		public static DrugNameTypeCode GetInstance(string codeValue)
		{
			// A null from the base lookup is returned as null rather than wrapped.
			GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
			if (code != null)
			{
				return new DrugNameTypeCode(code);
			}
		
			return null;
		}
	
		public static DrugNameTypeCode GetInstanceX(string codeValue)
		{
			// Unlike GetInstance, this makes no null check and passes the base GetInstanceX result
			// straight to the constructor.
			return new DrugNameTypeCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
		}
		
		public static DrugNameTypeCode[] GetAll()
		{
			List<DrugNameTypeCode> list = new List<DrugNameTypeCode>();
			// Each entry of code type 20 becomes a new wrapper, and an empty type gives an empty
			// array rather than null.
			foreach(GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
			{
				list.Add(new DrugNameTypeCode(code));
			}
			return list.ToArray();
		}
	}
}
