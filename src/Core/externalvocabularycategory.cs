using System;
using System.Text;
using System.Data;
using BrimeDex.APIShared;
using System.Collections.Generic;
using System.Resources;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Represents an external vocabulary category which is a defined set of terminology in which codes
	/// reside.  For example:  NLM-RXNORM external vocabulary category to which RxNorm terminologies belong.
	/// You can retrieve instances of this record either by a known Universal ID or by searching. 
	/// This class is immutable.
	/// 
	/// There is a One-to-Many relationship between an ExternalVocabularyCategory and an ExternalVocabularyTypeCode.
	/// Therefore to acquire a list of applicable codes for this external vocabulary category, you can query the ExternalVocabularyTypeCode class for this category
	/// To ensure the correct member functions are being used within this class, you can
	/// also query this class through the GALRITIX Search facilities.
	/// </summary>
	public sealed class ExternalVocabularyCategory : GALRITIXCode
	{
		/// <summary>
		/// This cache name is keyed by category code and maps each category to its array of type
		/// codes.
		/// </summary>
		private const string CACHE_NAME = "ExternalVocabularyCategoryTypeCodesForCategory";

		// Constants pertaining to codes defined in Code Type 156 - Official Standards for Vocabularies and Code Sets
		// Items left as string constants restricts the need for cultural sensitivity lookups
		private const string RxNorm_OID = "2.16.840.1.113883.6.88";
		private const string MVX_OID = "2.16.840.1.113883.6.60";
		private const string CVX_OID = "2.16.840.1.113883.12.292";
		private const string VA_NDFRT_OID = "2.16.840.1.113883.3.26.1.5";
		private const string FDA_UNII_OID = "2.16.840.1.113883.4.9";
		private const string SNOMED_CT_OID = "2.16.840.1.113883.6.96";
		/// <summary>
		/// This value is shared by NCPDP_SCRIPT_STANDARD and NCPDP, so both properties return the
		/// same category.
		/// </summary>
		private const string NCPDP_OID = "9000";
		private const string CPT_OID = "2.16.840.1.113883.6.12";

		/// <summary>
		/// Represents the code type to search within the GALRITIXCode table
		/// </summary>
		private const int EX_VOCAB_CODE_TYPE_ID = 175;

		object locker = new object();

		private static ICache cache
		{
			get { return Cache.GetCache(CACHE_NAME); }
		}

		/// <summary>
		/// The static constructor registers the cache before any instance or static member can use
		/// it, so the first read of the cache never finds it missing.
		/// </summary>
		static ExternalVocabularyCategory()
		{
			Cache.Register(CACHE_NAME, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));
		}

		private ExternalVocabularyCategory(GALRITIXCode code)
			: base(code)
		{
		}

		/// <summary>
		/// Returns null when code type 175 has no entry for the given value, unlike GetInstanceX.
		/// </summary>
		public static ExternalVocabularyCategory GetInstance(string codeValue)
		{
			GALRITIXCode galritixCode = GALRITIXCode.GetInstance(EX_VOCAB_CODE_TYPE_ID, codeValue);
			if (galritixCode != null)
			{
				return new ExternalVocabularyCategory(galritixCode);
			}
			return null;
		}

		/// <summary>
		/// Wraps whatever GALRITIXCode.GetInstanceX returns for code type 175, without the null
		/// check that GetInstance performs.
		/// </summary>
		public static ExternalVocabularyCategory GetInstanceX(string codeValue)
		{
			return new ExternalVocabularyCategory(GALRITIXCode.GetInstanceX(EX_VOCAB_CODE_TYPE_ID, codeValue));
		}

		/// <summary>
		/// A new wrapper is built for each code on every call, so the returned array belongs to the
		/// caller.
		/// </summary>
		public static ExternalVocabularyCategory[] GetAll()
		{
			List<ExternalVocabularyCategory> list = new List<ExternalVocabularyCategory>();

			foreach (GALRITIXCode code in GALRITIXCode.GetItems(EX_VOCAB_CODE_TYPE_ID))
			{
				list.Add(new ExternalVocabularyCategory(code));
			}
			return list.ToArray();
		}

		/// <summary>
		/// Gets the ID_CODE, Category ID or External Vocabulary Category, .
		/// </summary>

		public string CategoryID
		{
			get { return this.CodeValue; }
		}


		private ExternalVocabularyTypeCode[] getExternalVocabularyTypesFromCache()
		{
			return (ExternalVocabularyTypeCode[])(Cache.GetCache(CACHE_NAME).GetItem(CodeValue));
		}

		/// <summary>
		/// Retrieves the collection of ExternalVocabularyTypeCode instances, associated with
		/// this category.
		/// </summary>
		public ExternalVocabularyTypeCode[] ExternalVocabularyTypes
		{
			get
			{
				// The cache is read without a lock, so two threads may both miss and both run the
				// query; the check after loading keeps the first stored array.
				ExternalVocabularyTypeCode[] evtypes = getExternalVocabularyTypesFromCache();
				if (evtypes == null)
				{
					List<ExternalVocabularyTypeCode> li = new List<ExternalVocabularyTypeCode>();
					DataConnectionSQLParameter parameter = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.CodeValue);
					using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("ExternalVocabulary_LoadTypesForCategory", parameter, null))
					{
						// When the query returns no rows, an empty array is cached, so later reads
						// do not query again.
						if (dt.Rows.Count > 0)
						{
							ExternalVocabularyTypeCode evtype;
							foreach (DataRow row in dt.Rows)
							{
								evtype = ExternalVocabularyTypeCode.GetInstance(Utils.GetString(row, 0));
								// Type codes that do not resolve under code type 170 are skipped
								// rather than stored as null entries.
								if (evtype != null)
								{
									li.Add(evtype);
								}
							}
						}
					}

					// The cache is checked again after the query; if another thread has stored a
					// result by then, that array is returned and this thread's list is dropped.
					evtypes = getExternalVocabularyTypesFromCache();
					if (evtypes == null)  // no other thread filled the cache while we were computing li...
					{
						cache.Put(CodeValue, evtypes = li.ToArray());
					}
					else  // or the cache was linked, and another thread did the work and the cache is non-empty now.
					{
						return evtypes;
					}

				}
				return evtypes;
			}
		}

		#region Database-related members
		/// <summary>
		/// Gets an instance of the External Vocabulary Category "NLM_RXNORM".
		/// </summary>
		public static ExternalVocabularyCategory NLM_RXNORM
		{
			get
			{
				// Each read performs a fresh GetInstanceX lookup; the result is not kept in a
				// static field.
				return ExternalVocabularyCategory.GetInstanceX(ExternalVocabularyCategory.RxNorm_OID);
			}
		}

		/// <summary>
		/// Gets an instance of the External Vocabulary Category "CDC_MVX".
		/// </summary>
		public static ExternalVocabularyCategory CDC_MVX
		{
			get
			{
				return ExternalVocabularyCategory.GetInstanceX(ExternalVocabularyCategory.MVX_OID);
			}
		}

		/// <summary>
		/// Gets an instance of the External Vocabulary Category "CDC_HL7_CVX".
		/// </summary>
		public static ExternalVocabularyCategory CDC_HL7_CVX
		{
			get
			{
				return ExternalVocabularyCategory.GetInstanceX(ExternalVocabularyCategory.CVX_OID);
			}
		}

		/// <summary>
		/// Gets an instance of the External Vocabulary Category "NCPDP_SCRIPT_STANDARD".
		/// </summary>
		public static ExternalVocabularyCategory NCPDP_SCRIPT_STANDARD
		{
			get
			{
				return ExternalVocabularyCategory.GetInstanceX(ExternalVocabularyCategory.NCPDP_OID);
			}
		}

		/// <summary>
		/// Gets an instance of the External Vocabulary Category "VA_NDF-RT".
		/// </summary>
		public static ExternalVocabularyCategory VA_NDFRT
		{
			get
			{
				return ExternalVocabularyCategory.GetInstanceX(ExternalVocabularyCategory.VA_NDFRT_OID);
			}
		}

		/// <summary>
		/// Gets an instance of the External Vocabulary Category "FDA_UNII".
		/// </summary>
		public static ExternalVocabularyCategory FDA_UNII
		{
			get
			{
				return ExternalVocabularyCategory.GetInstanceX(ExternalVocabularyCategory.FDA_UNII_OID);
			}
		}

		/// <summary>
		/// Gets an instance of the External Vocabulary Category "SNOMED_CT".
		/// </summary>
		public static ExternalVocabularyCategory SNOMED_CT
		{
			get
			{
				return ExternalVocabularyCategory.GetInstanceX(ExternalVocabularyCategory.SNOMED_CT_OID);
			}
		}

		/// <summary>
		/// Gets an instance of the External Vocabulary Category "NCPDP".
		/// </summary>
		public static ExternalVocabularyCategory NCPDP
		{
			get
			{
				return ExternalVocabularyCategory.GetInstanceX(ExternalVocabularyCategory.NCPDP_OID);
			}
		}
		/// <summary>
		/// Gets an instance of the External Vocabulary Category "CPT".
		/// </summary>
		public static ExternalVocabularyCategory CPT
		{
			get
			{
				return ExternalVocabularyCategory.GetInstanceX(ExternalVocabularyCategory.CPT_OID);

			}
		}
		#endregion
	}
}
