using System;
using System.Data;
using System.Collections.Generic;
using System.Resources;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using System.Security.Permissions;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Represents an external vocabulary type code of when a code is applied from official standards for vocabularies and code sets.
	/// These codes by FDA and ONC are required for transmission across the EMR as part of the new 2014 DIF.
	/// You can retrieve instances of this record either by a known Universal ID or by searching. 
	/// This class is immutable.
	/// 
	/// This class inherits from GALRITIXCode with additions a a lookup to specific codes required by Meaningful Use.
	/// </summary>
	[Serializable()]
	public sealed class ExternalVocabularyTypeCode : GALRITIXCode
	{
		/// <summary>
		/// One cache holds a single entry, stored under the cache name itself as its key.
		/// </summary>
		private const string CACHE_NAME = "RxNormConcepts";

		/// <summary>
		/// SDC field indexes
		/// </summary>
		private const int FLD_EXTVOCABTYPECODE = 0;

		/// <summary>
		/// Represents the code type to search within the GALRITIXCode table
		/// </summary>
		private const int EX_VOCAB_CODE_TYPE = 170;

		static ExternalVocabularyTypeCode()
		{
			Cache.Register(CACHE_NAME, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));
		}

		/// <summary>
		/// Gets an instance of "Ingredient" classification for RxNorm.
		/// </summary>
		public static ExternalVocabularyTypeCode RxNorm_Ingredient
		{
			get
			{
				// These magic-number getters perform a fresh GetInstanceX lookup under code type
				// 170 on every read.
				return ExternalVocabularyTypeCode.GetInstanceX("500");
			}
		}

		/// <summary>
		/// Gets an instance of a "Semantic Clinical Drug" term for RxNorm.
		/// </summary>
		public static ExternalVocabularyTypeCode RxNorm_SemanticClinicalDrug
		{
			get
			{
				return ExternalVocabularyTypeCode.GetInstanceX("501");
			}
		}

		/// <summary>
		/// Gets an instance of a "Semantic Branded Drug" term for RxNorm.
		/// </summary>
		public static ExternalVocabularyTypeCode RxNorm_SemanticBrandedDrug
		{
			get
			{
				return ExternalVocabularyTypeCode.GetInstanceX("502");
			}
		}

		/// <summary>
		/// Gets an instance of a "Generic Pack" term for RxNorm.
		/// </summary>
		public static ExternalVocabularyTypeCode RxNorm_GenericPack
		{
			get
			{
				return ExternalVocabularyTypeCode.GetInstanceX("503");
			}
		}

		/// <summary>
		/// Gets an instance of a "Branded Pack" term for RxNorm.
		/// </summary>
		public static ExternalVocabularyTypeCode RxNorm_BrandedPack
		{
			get
			{
				return ExternalVocabularyTypeCode.GetInstanceX("504");
			}
		}

		/// <summary>
		/// Gets an instance of a "Brand Name" term for RxNorm.
		/// </summary>
		public static ExternalVocabularyTypeCode RxNorm_BrandName
		{
			get
			{
				return ExternalVocabularyTypeCode.GetInstanceX("505");
			}
		}

		/// <summary>
		/// Gets an instance of a "Precise Ingredient" term for RxNorm.
		/// </summary>
		public static ExternalVocabularyTypeCode RxNorm_PreciseIngredient
		{
			get
			{
				return ExternalVocabularyTypeCode.GetInstanceX("506");
			}
		}

		/// <summary>
		/// Gets an instance of a "Semantic Clinical Drug Form" term for RxNorm.
		/// </summary>
		public static ExternalVocabularyTypeCode RxNorm_SemanticClinicalDrugForm
		{
			get
			{
				return ExternalVocabularyTypeCode.GetInstanceX("507");
			}
		}

		/// <summary>
		/// Gets an instance of a "UNII Code" specified by NLM for RxNorm.
		/// </summary>
		public static ExternalVocabularyTypeCode RxNorm_UNIICode_NLMSpecified
		{
			get
			{
				return ExternalVocabularyTypeCode.GetInstanceX("508");
			}
		}

		/// <summary>
		/// Gets an instance of a "UNII Code" MTH.
		/// </summary>
		public static ExternalVocabularyTypeCode MTHSPL_UNIICode
		{
			get
			{
				return ExternalVocabularyTypeCode.GetInstanceX("550");
			}
		}

		/// <summary>
		/// Gets an instance of a "Vaccines Administered code" for the CVX portion of NLM_CDC_HL7_CVX in the external vocabulary category.
		/// </summary>
		public static ExternalVocabularyTypeCode CVX_VaccinesAdministered
		{
			get
			{
				return ExternalVocabularyTypeCode.GetInstanceX("701");
			}
		}

		/// <summary>
		/// Gets an instance of a "Manufacturers of Vaccines code" for the CVX portion of NLM_CDC_HL7_CVX in the external vocabulary category.
		/// </summary>
		public static ExternalVocabularyTypeCode MVX_ManufacturersOfVaccines
		{
			get
			{
				return ExternalVocabularyTypeCode.GetInstanceX("702");
			}
		}

		/// <summary>
		/// Gets an instance of a "CPT (Current Procedure Terminology) code" for the CPT category.
		/// </summary>
		public static ExternalVocabularyTypeCode CPT_CurrentProcedureTerminology
		{
			get
			{
				return ExternalVocabularyTypeCode.GetInstanceX("703");
			}
		}

		/// <summary>
		/// Gets an instance of a "NCPDP QuantityQualifier code" for the NCPDP category.
		/// </summary>
		public static ExternalVocabularyTypeCode NCPDP_QuantityQualifier
		{
			get
			{
				return ExternalVocabularyTypeCode.GetInstanceX("9000");
			}
		}

		public static ExternalVocabularyTypeCode[] RxNormConcepts
		{
			get
			{
				// No lock is held, so parallel first reads may each run the query; only the first
				// result stored is kept.
				ExternalVocabularyTypeCode[] cached = (ExternalVocabularyTypeCode[])Cache.GetCache(CACHE_NAME).GetItem(CACHE_NAME);
				if (cached == null)
				{
					using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("ExternalVocabulary_LoadAllRxNormCodes"))
					{
						// The list is sized to the row count, which is its upper bound because
						// rows that do not resolve are skipped.
						List<ExternalVocabularyTypeCode> li = new List<ExternalVocabularyTypeCode>(dt.Rows.Count);
						foreach (DataRow row in dt.Rows)
						{
							ExternalVocabularyTypeCode evtype = ExternalVocabularyTypeCode.GetInstance(Convert.ToString(row[0]));
							if (evtype != null)
							{
								li.Add(evtype);
							}
						}
						// The cache is checked again before storing, so a result another thread
						// already stored is the one returned.
						cached = (ExternalVocabularyTypeCode[])Cache.GetCache(CACHE_NAME).GetItem(CACHE_NAME);
						if (cached == null)  // no other thread has put them in the cache---ok, put it in the cache...
						{
							Cache.GetCache(CACHE_NAME).Put(CACHE_NAME, cached = li.ToArray());
						}
					}
				}
				return cached;
			}
		}

		private ExternalVocabularyTypeCode(GALRITIXCode code)
			: base(code)
		{
		}

		/// <summary>
		/// Gets the single instance of this class by Classifications code.
		/// </summary>
		/// <param name="codevalue">Code to search</param>
		/// <returns>Instance of the code type</returns>
		public static ExternalVocabularyTypeCode GetInstance(string codevalue)
		{
			// Returns null when the value does not exist under code type 170.
			GALRITIXCode galritixCode = GALRITIXCode.GetInstance(EX_VOCAB_CODE_TYPE, codevalue);
			if (galritixCode != null)
			{
				return new ExternalVocabularyTypeCode(galritixCode);
			}
			return null;
		}

		/// <summary>
		/// Gets an instance of this class by search RcCode
		/// </summary>
		/// <param name="codevalue">Code to search</param>
		/// <returns>Instance of the code type</returns>
		public static ExternalVocabularyTypeCode GetInstanceX(string codevalue)
		{
			// No null check is made; the result depends entirely on what GALRITIXCode.GetInstanceX
			// returns.
			return new ExternalVocabularyTypeCode(GALRITIXCode.GetInstanceX(EX_VOCAB_CODE_TYPE, codevalue));
		}

		/// <summary>
		/// Get an array containing all of the defined ExternalVocabularyTypeCodes
		/// </summary>
		/// <returns></returns>
		public static ExternalVocabularyTypeCode[] GetAll()
		{
			List<ExternalVocabularyTypeCode> list = new List<ExternalVocabularyTypeCode>();

			foreach (GALRITIXCode code in GALRITIXCode.GetItems(EX_VOCAB_CODE_TYPE))
			{
				list.Add(new ExternalVocabularyTypeCode(code));
			}
			return list.ToArray();
		}
	}
}
