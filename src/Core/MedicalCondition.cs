/*
 * Represents one medical condition built from a database row, either an internal condition keyed
 * by DXID or a code from an external vocabulary, and exposes its lazily loaded relations: drugs
 * that cause, treat or should be avoided, hierarchy, synonyms, replacements, extended properties,
 * billable history and best-fit mappings. Callers get instances through the static GetInstance
 * methods, which build a univID string of the form MEDCON+type-id and resolve it. The nested
 * Factory resolves such a univID by checking the shared cache, running the stored procedure that
 * fits the type and building the object from the first row. The Factory also runs text and
 * phonetic searches, mapping result rows to cached or new instances. Most relation getters query
 * outside any lock and then fill a list under a lock on that list, so later calls return the
 * stored copy. The static constructor registers the univID type and its cache before any instance
 * is loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Screening;

namespace BrimeDex.DIF4.Core
{
	///<summary>
	/// This object holds all the data pertaining to a medical condition from: GALRITIX, ICD 9 CM, or ICD 10 CM.
	///  Instantiate instances using the <see cref="GetInstance">Get</see> static method.  Do not build or get instances using the
	/// constructor (it is internal).
	///</summary>
	[Serializable()]
	public sealed class MedicalCondition : CodeDescription,
		System.IComparable<MedicalCondition>,
		IExtendedProperties,
		IScreenableCondition,
		System.IEquatable<MedicalCondition>
	{
		#region private constants

		/// <summary>
		/// Column positions for a row that describes an internal condition; column 0 is the
		/// indicator that chooses between this layout and the external one below. The constructor
		/// does not read indexes 7 to 10.
		/// </summary>
		private const int FLD_ISEXTERNALVOCABULARY				=  0;
		private const int FLD_DXID								=  1;
		private const int FLD_DESCRIPTIONSHORT					=  2;
		private const int FLD_DESCRIPTIONLONG					=  3;
		private const int FLD_STATUSCODE						=  4;
		private const int FLD_FDBDX								=  5;
		private const int FLD_DISEASEDURATIONCODE				=  6;
		private const int FLD_HASCHILDREN						= 11;
		private const int FLD_TOPLEVELINDICATOR					= 12;
		private const int FLD_HASDRUGSTHATCAUSEINDICATOR		= 13;
		private const int FLD_HASDRUGSTHATTREATINDICATOR		= 14;
		private const int FLD_HASDRUGSTHATTOAVOIDINDICATOR		= 15;
		/// <summary>
		/// Columns 16 and 17 are declared in this block, but the constructor reads them only in its
		/// external vocabulary branch.
		/// </summary>
		private const int FLD_ICDFIRSTDATE						= 16;
		private const int FLD_ICDLASTDATE						= 17;


		/// <summary>
		/// Column positions for an external vocabulary row. They overlap the internal indexes
		/// (index 1 holds the vocabulary id here but the DXID there), so a row must be read with
		/// the set that matches its column 0 indicator. processSearchResults picks FLD_DXID or
		/// FLD_VOCABULARYID by the filter's id type.
		/// </summary>
		private const int FLD_VOCABULARYID						=  1;
		private const int FLD_VOCABULARYTYPEID					=  2;
		private const int FLD_EXTVOCAB_DESCRIPTIONSHORT			=  3;
		private const int FLD_EXTVOCAB_DESCRIPTIONLONG			=  4;
		private const int FLD_EXTVOCABL_CLINICALLINKIND			=  9;
		private const int FLD_EXTVOCAB_HASDRUGSTHATCAUSEINDICATOR	= 10;
		private const int FLD_EXTVOCAB_HASDRUGSTHATTREATINDICATOR	= 11;
		private const int FLD_EXTVOCAB_HASDRUGSTHATTOAVOIDINDICATOR	= 12;
		private const int FLD_EXTVOCAB_HASCHILDIND					= 13;
		private const int FLD_EXTVOCAB_TOPLEVELINDICATOR			= 14;
		private const int FLD_EXTVOCAB_STATUSCODE					= 15;

		#endregion

		#region public static data members
		/// <summary>
		/// Provides the univID type associated with medical conditions.
		/// </summary>
		public static readonly UnivIDTypeSearchable UnividType;
		/// <summary>
		/// Provides the extended univID type associated with medical conditions.
		/// </summary>
		public static readonly UnivIDObjectFactorySearchableExtended UnividTypeExtended = new Factory();
		/// <summary>
		/// Provides the medical condition that stands for all common indications.
		/// </summary>
		public static readonly MedicalCondition AllCommonIndications;

		#endregion

		#region private static data members

		/// <summary>
		/// Passed as the first argument to GALRITIXCode.GetInstance when Factory.GetInstance turns
		/// the type segment of a univID string into a code.
		/// </summary>
		private const int MEDICAL_CONDITION_ID_TYPE = 500; // constant value as determined by BrimeDex
		// A value of true means the dx id is derived from the FDBDX code. If false, then the value was directly supplied
		// by the caller.
		private bool isFDBDXDerived = false;

		#endregion

		#region private instance data members

		/// <summary>
		/// Set only by the constructor and returned by ID. Equals, CompareTo and the cache all key
		/// on it, and its text after the first hyphen is the id that most queries pass.
		/// </summary>
		private volatile UnivID univID;
		/// <summary>
		/// Filled only for internal rows. GetBestFitExtMedicalCondition converts it to an int for
		/// its query.
		/// </summary>
		private volatile string dxID;
		private volatile string galritixDX;
		/// <summary>
		/// Each description stays null when its source column is empty.
		/// </summary>
		private volatile Multistring abbreviatedDescription;
		private volatile Multistring primaryDescription;

		/// <summary>
		/// Indicator flags read from the row. For internal rows isClinicallyLinked is the OR of the
		/// three drug flags; for external rows it comes from its own column. hasChildren,
		/// isTopLevelCondition and isReplaced decide whether GetChildren, GetParents,
		/// GetTopLevelMedicalConditions and GetReplacementMedicalConditions query at all.
		/// </summary>
		private volatile bool isClinicallyLinked;
		private volatile bool hasChildren;
		private volatile bool hasDrugsThatCause;
		private volatile bool hasDrugsToAvoid;
		private volatile bool hasDrugsToTreat;
		private volatile bool isReplaced;
		private volatile bool isTopLevelCondition;

		/// <summary>
		/// Status and duration keep their default when the column is empty or holds a number
		/// outside the mapped set.
		/// </summary>
		private volatile MedicalConditionStatusCode medicalConditionStatusCode;
		private volatile MedicalConditionDurationCode medicalConditionDurationCode;
		/// <summary>
		/// DXID for every internal row; for external rows, the type named by the vocabulary type
		/// column. Nearly every query method branches on it.
		/// </summary>
		private volatile MedicalConditionIDType medicalConditionIDType;
		/// <summary>
		/// Lists that the relation getters fill on first use. An empty list is what triggers a
		/// load, so a relation whose query returns no rows is queried again on the next call. The
		/// getters lock on the list object itself while filling it.
		/// </summary>
		private volatile List<MedicalConditionSynonym> medicalConditionSynonyms = new List<MedicalConditionSynonym>();
		private volatile List<SideEffectRecord> sideEffects = new List<SideEffectRecord>();
		private volatile List<DrugDiseaseContraindicationRecord> drugsToAvoid = new List<DrugDiseaseContraindicationRecord>();
		private volatile List<MedicalCondition> childrenMedicalConditions = new List<MedicalCondition>();
		private volatile List<MedicalCondition> parentMedicalConditions = new List<MedicalCondition>();
		private volatile List<MedicalCondition> topMedicalConditions = new List<MedicalCondition>();
		private volatile List<MedicalCondition> replacementMedicalConditions = new List<MedicalCondition>();
		private volatile List<ExtendedProperty> extendedProperties = new List<ExtendedProperty>();
		private volatile List<MedicalConditionBillableHistory> medicalconditionBillableHistory =
			new List<MedicalConditionBillableHistory>();
		private static readonly object lockit_getDrugsThatCause = new object();
		private static readonly object lockit_getDrugsToAvoid = new object();

		#endregion

		#region internal constructor

		/// <summary>
		/// Builds an instance from one data row in either layout. Column 0 picks the branch, and
		/// the univID, id type, descriptions, flags and status are read from that layout's
		/// positions. Int32.Parse throws FormatException if a status or duration column holds
		/// non-numeric text.
		/// </summary>
		internal MedicalCondition(DataRow row)
			: base(UnividType, row)
		{

			bool isExternalVocabulary = Utils.GetIndicator(row, FLD_ISEXTERNALVOCABULARY);

			// An internal row always gets type DXID and a univID built from the DXID column, even
			// when it was loaded by its FDBDX code. Such an instance therefore equals and sorts
			// with the one loaded by DXID.
			if (false == isExternalVocabulary)
			{
				dxID = Utils.GetString(row, FLD_DXID);
				medicalConditionIDType = MedicalConditionIDType.DXID;
				univID = buildUnivID(medicalConditionIDType.CodeValue.ToString(), dxID);

				string ss = Utils.GetString(row, FLD_DESCRIPTIONLONG);
				if (false == String.IsNullOrEmpty(ss))
				{
					primaryDescription = new Multistring(ss);
				}

				ss = Utils.GetString(row, FLD_DESCRIPTIONSHORT);
				if (false == String.IsNullOrEmpty(ss))
				{
					abbreviatedDescription = new Multistring(ss);
				}

				ss = Utils.GetString(row, FLD_STATUSCODE);
				if (false == String.IsNullOrEmpty(ss))
				{
					// Status mapping: 0 is Live, 1 is Replaced, 2 is Retired; any other number
					// leaves the status at its default.
					int statusCodeValueAsInt = Int32.Parse(ss);
					if (0 == statusCodeValueAsInt)
						medicalConditionStatusCode = MedicalConditionStatusCode.Live;
					else if (1 == statusCodeValueAsInt)
						medicalConditionStatusCode = MedicalConditionStatusCode.Replaced;
					else if (2 == statusCodeValueAsInt)
						medicalConditionStatusCode = MedicalConditionStatusCode.Retired;
				}
				// isReplaced is derived from the status, so GetReplacementMedicalConditions can
				// skip its query for conditions that were never replaced.
				if (medicalConditionStatusCode == MedicalConditionStatusCode.Replaced)
					isReplaced = true;

				galritixDX = Utils.GetString(row, FLD_FDBDX);

				ss = Utils.GetString(row, FLD_DISEASEDURATIONCODE);
				if (false == String.IsNullOrEmpty(ss))
				{
					// Duration mapping: 1 is Acute, 2 is Chronic, 3 is Both, and any other number
					// is NotApplicable. An empty column leaves the duration at its default, unlike
					// external rows, which always get NotApplicable.
					int medicalConditionDurationCodeValueAsInt = Int32.Parse(ss);

					if (1 == medicalConditionDurationCodeValueAsInt)
						medicalConditionDurationCode = MedicalConditionDurationCode.Acute;
					else if (3 == medicalConditionDurationCodeValueAsInt)
						medicalConditionDurationCode = MedicalConditionDurationCode.Both;
					else if (2 == medicalConditionDurationCodeValueAsInt)
						medicalConditionDurationCode = MedicalConditionDurationCode.Chronic;
					else
						medicalConditionDurationCode = MedicalConditionDurationCode.NotApplicable;
				}

				hasChildren = Utils.GetIndicator(row, FLD_HASCHILDREN);
				isTopLevelCondition = Utils.GetIndicator(row, FLD_TOPLEVELINDICATOR);
				hasDrugsThatCause = Utils.GetIndicator(row, FLD_HASDRUGSTHATCAUSEINDICATOR);
				hasDrugsToTreat = Utils.GetIndicator(row, FLD_HASDRUGSTHATTREATINDICATOR);
				hasDrugsToAvoid = Utils.GetIndicator(row, FLD_HASDRUGSTHATTOAVOIDINDICATOR);

				// An internal condition counts as clinically linked when at least one of the
				// cause, treat or avoid flags is set. For example, cause=false, treat=true,
				// avoid=false gives true.
				if (hasDrugsThatCause || hasDrugsToAvoid || hasDrugsToTreat)
					isClinicallyLinked = true;
			}
			else
			{
				// For external rows the vocabulary type column selects the id type, and the univID
				// is built from that type's code and the vocabulary id. For example, type code T
				// and id A1 give MEDCON+T-A1.
				string medicalConditionIDTypeAsString = Utils.GetString(row, FLD_VOCABULARYTYPEID);
				if (false == String.IsNullOrEmpty(medicalConditionIDTypeAsString)) 
					medicalConditionIDType = MedicalConditionIDType.GetInstance(medicalConditionIDTypeAsString);

				string vocabularyID = Utils.GetString(row, FLD_VOCABULARYID);
				if (false == String.IsNullOrEmpty(vocabularyID)) 
					univID = buildUnivID(medicalConditionIDType.CodeValue.ToString(), vocabularyID);

				string primaryDescriptionAsString = Utils.GetString(row, FLD_EXTVOCAB_DESCRIPTIONLONG);
				if (false == String.IsNullOrEmpty(primaryDescriptionAsString)) 
					primaryDescription = new Multistring(primaryDescriptionAsString);

				string abbreviatedDescriptionAsString = Utils.GetString(row, FLD_EXTVOCAB_DESCRIPTIONSHORT);
				if (false == String.IsNullOrEmpty(abbreviatedDescriptionAsString)) 
					abbreviatedDescription = new Multistring(abbreviatedDescriptionAsString);

				// For external rows the clinical link flag is read directly rather than derived
				// from the three drug flags.
				isClinicallyLinked = Utils.GetIndicator(row, FLD_EXTVOCABL_CLINICALLINKIND);

				hasDrugsThatCause = Utils.GetIndicator(row, FLD_EXTVOCAB_HASDRUGSTHATCAUSEINDICATOR);
				hasDrugsToTreat = Utils.GetIndicator(row, FLD_EXTVOCAB_HASDRUGSTHATTREATINDICATOR);
				hasDrugsToAvoid = Utils.GetIndicator(row, FLD_EXTVOCAB_HASDRUGSTHATTOAVOIDINDICATOR);
				isTopLevelCondition = Utils.GetIndicator(row, FLD_EXTVOCAB_TOPLEVELINDICATOR);
				hasChildren = Utils.GetIndicator(row, FLD_EXTVOCAB_HASCHILDIND);

				// External vocabulary rows carry no duration column, so their duration is always
				// NotApplicable.
				medicalConditionDurationCode = MedicalConditionDurationCode.NotApplicable;

				string medicalConditionStatusCodeAsString = Utils.GetString(row, FLD_EXTVOCAB_STATUSCODE);
				if (false == String.IsNullOrEmpty(medicalConditionStatusCodeAsString))
				{
					// Same 0/1/2 status mapping as the internal branch, read from the external
					// status column.
					int medicalConditionStatusCodeValueAsInt = Int32.Parse(medicalConditionStatusCodeAsString);
					if (0 == medicalConditionStatusCodeValueAsInt)
						medicalConditionStatusCode = MedicalConditionStatusCode.Live;
					else if (1 == medicalConditionStatusCodeValueAsInt)
						medicalConditionStatusCode = MedicalConditionStatusCode.Replaced;
					else if (2 == medicalConditionStatusCodeValueAsInt)
						medicalConditionStatusCode = MedicalConditionStatusCode.Retired;					
				}
				if (medicalConditionStatusCode == MedicalConditionStatusCode.Replaced)
					isReplaced = true;

				// The ICD dates are kept as the raw strings from the row; internal rows never
				// assign these properties.
				ICDFirstDate = Utils.GetString(row, FLD_ICDFIRSTDATE);
				ICDLastDate = Utils.GetString(row, FLD_ICDLASTDATE);
			}
		}
		#endregion

		#region private static members

		/// <summary>
		/// Builds the univID text MEDCON+{type}-{id}; for example, type code T and id 42 give
		/// MEDCON+T-42. Factory.GetInstance and getVocabularyId split this text on the first + and
		/// the first hyphen, so this layout must stay in step with them.
		/// </summary>
		private static UnivID buildUnivID(string medicalConditionIDType, string id)
		{
			return new UnivID("MEDCON+" + medicalConditionIDType + "-" + id);
		}

		/// <summary>
		/// Returns everything after the first hyphen of the univID text. MEDCON+T-42 gives 42, and
		/// MEDCON+T-A-1 gives A-1 because only the first hyphen splits. With no hyphen, IndexOf
		/// returns -1 and the whole text comes back.
		/// </summary>
		private static string getVocabularyId(UnivID univID)
		{
			return univID.ToString().
				Substring(univID.ToString().IndexOf("-") + 1);
		}
		#endregion

		#region construction
		/// <summary>
		/// Runs once, before any static member is used. The univID type is registered with a
		/// Factory first, and then its cache is registered under that type, because getCache (used
		/// by Factory.GetInstance and the search helpers) looks the cache up by UnividType.
		/// AllCommonIndications is loaded last, after both registrations. Because it uses
		/// GetInstanceX, an exception from that lookup leaves the static constructor and surfaces
		/// as a TypeInitializationException on first use of the class.
		/// </summary>
		static MedicalCondition()
		{
			UnividType = (UnivIDTypeSearchable)UnivIDTypeSearchable.Register("MEDCON", "Medical Condition", true, false, new Factory());
			Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));

			AllCommonIndications =
				GetInstanceX("4892", MedicalConditionIDType.DXID);
				
		}

		/// <summary>
		/// Looks up the cache registered in the static constructor. The result is fetched on every
		/// factory lookup and search rather than stored.
		/// </summary>
		private static BrimeDex.APIShared.ICache getCache()
		{
			return Cache.GetCache(UnividType);
		}

		///<summary>
		/// Gets the instance of type <see cref="MedicalCondition"/>.
		///</summary>
		///<param name="medicalConditionId"></param>
		///<param name="medicalConditionIDType"></param>
		///<returns></returns>
		public static MedicalCondition GetInstance(string medicalConditionId, MedicalConditionIDType medicalConditionIDType)
		{
			// Builds the univID text from the type's code value and the id, resolves it with
			// UnivID.GetInstance and casts the result to MedicalCondition. The children, parents,
			// top-level and replacement loaders call this with the current instance's id type.
			return (MedicalCondition)buildUnivID(medicalConditionIDType.CodeValue.ToString(), medicalConditionId).GetInstance();
		}

		/// <summary>
		/// Gets the instance of type <see cref="MedicalCondition"/>.
		/// </summary>
		/// <param name="medicalConditionId"></param>
		/// <param name="medicalConditionIDType"></param>
		/// <returns></returns>
		/// <exception cref="IDNotFoundException">Extends without conversion.</exception>
		public static MedicalCondition GetInstanceX(string medicalConditionId, MedicalConditionIDType medicalConditionIDType)
		{
			// Same as GetInstance but resolves with GetInstanceX; the static constructor uses this
			// form to load AllCommonIndications.
			return (MedicalCondition)buildUnivID(medicalConditionIDType.CodeValue.ToString(), medicalConditionId).GetInstanceX();
		}

		///<summary>
		/// Gets the instance of type <see cref="MedicalCondition"/>, or null if it can't be loaded.
		///</summary>
		///<param name="univID"></param>
		///<returns></returns>
		public static MedicalCondition GetInstance(UnivID univID)
		{
			// Any exception from GetInstanceX is caught and turned into a null result, not only a
			// missing id, so callers must check for null.
			MedicalCondition obj = null;
			try
			{
				obj = (MedicalCondition)univID.GetInstanceX();

			}
			catch (Exception)
			{
			}
			return obj;
		}

		///<summary>
		/// Gets the instance of type <see cref="MedicalCondition"/>.
		///</summary>
		///<param name="univID"></param>
		///<returns></returns>
		public static MedicalCondition GetInstanceX(UnivID univID)
		{
			// IDNotFoundException is rethrown unchanged and other exceptions are not caught, so
			// this behaves like calling univID.GetInstanceX directly and casting the result.
			MedicalCondition obj = null;
			try
			{
				obj = (MedicalCondition)univID.GetInstanceX();
			}
			catch (IDNotFoundException)
			{
				throw;
			}

			return obj;
		}
		#endregion

		#region private methods

		/// <summary>
		/// Shared loader for the three drug-link getters. It picks the id and id-type reference to
		/// query with, lets a new T fill both a list of links and the list of drugs they refer to,
		/// and filters the drugs. It then returns what filterDrugConditionsByDrugs yields for the
		/// links, the filtered drugs and the filter. Nothing is cached, so every call queries
		/// again.
		/// </summary>
		List<T> GetDrugsThatX<T>(DispensableDrugFilter drugFilter) where T : MedicalConditionDrugLink, new()
		{
			string medicalConditionId = null;
			MedicalConditionIDTypeReference medicalConditionIDTypeReference = MedicalConditionIDTypeReference.DXID;

			// DXID and FDBDX conditions are queried by the univID's numeric id under the DXID
			// reference. Other vocabularies pass the text after the hyphen, with a reference built
			// from the type's code value.
			if (this.MedicalConditionIDType == MedicalConditionIDType.FDBDX || this.MedicalConditionIDType == MedicalConditionIDType.DXID)
			{
				medicalConditionId = univID.IDAsInt.ToString();
				medicalConditionIDTypeReference = MedicalConditionIDTypeReference.DXID;
			}
			else
			{
				medicalConditionId = getVocabularyId(univID);
				medicalConditionIDTypeReference = MedicalConditionIDTypeReference.GetInstance(this.MedicalConditionIDType.CodeValue);
			}

			List<T> _drugConditions = new List<T>();
			List<DispensableDrug> _dispensableDrugs = new List<DispensableDrug>();
			// new T() is only a way to reach the instance method getDrugsConditions, which fills
			// both lists passed in. The new() constraint on this method allows the call.
			new T().getDrugsConditions<T>(_drugConditions, _dispensableDrugs, medicalConditionId, medicalConditionIDTypeReference);

			// With no filter given, the global dispensable drug filter takes its place.
			if (drugFilter == null)
			{
				drugFilter = DispensableDrugFilter.GlobalDispensableDrugFilter;
				drugFilter.StatusCodes.Add(StatusCodeDrug.Active);
				drugFilter.StatusCodes.Add(StatusCodeDrug.Inactive);
			}
			
			DispensableDrug[] dispensableDrugsFiltered =  drugFilter.Filter(_dispensableDrugs.ToArray());

			return MedicalConditionDrugLink.filterDrugConditionsByDrugs<T>(_drugConditions, dispensableDrugsFiltered, drugFilter);
		}

		#endregion

		#region public methods


		///<summary>
		/// Gets the side effect records of the drugs that can cause this medical condition.
		///</summary>
		///<param name="severityFilter"></param>
		///<param name="frequencyFilter"></param>
		///<param name="drugFilter"></param>
		///<returns></returns>
		public SideEffectRecord[] GetDrugsThatCause(SideEffectSeverityCode severityFilter = null, SideEffectFrequencyCode frequencyFilter = null, DispensableDrugFilter drugFilter = null)
		{
			// Loads the cause links through GetDrugsThatX, which applies drugFilter. It then
			// passes them with the severity and frequency codes to SideEffectRecord.FilterByCodes
			// and copies the result to an array.
			return SideEffectRecord.FilterByCodes(GetDrugsThatX<SideEffectRecord>(drugFilter), severityFilter, frequencyFilter).ToArray();
		}


		///<summary>
		/// Gets the contraindication records of the drugs to avoid with this medical condition.
		///</summary>
		///<param name="severityFilter"></param>
		///<param name="drugFilter"></param>
		///<returns></returns>
		public DrugDiseaseContraindicationRecord[] GetDrugsToAvoid(DrugDiseaseSeverityCode severityFilter = null, DispensableDrugFilter drugFilter = null)
		{
			// Loads the contraindication links through GetDrugsThatX, which applies drugFilter,
			// then narrows them with DrugDiseaseContraindicationRecord.FilterByCodes and the
			// severity code.
			return DrugDiseaseContraindicationRecord.FilterByCodes(GetDrugsThatX<DrugDiseaseContraindicationRecord>(drugFilter), severityFilter).ToArray();
		}

		/// <summary>
		/// Gets the indication records of the drugs that treat this medical condition.
		/// </summary>
		/// <param name="labeledCodeFilter"></param>
		/// <param name="drugFilter"></param>
		/// <returns></returns>
		public IndicationRecord[] GetDrugsToTreat(List<IndicationLabeledCode> labeledCodeFilter = null, DispensableDrugFilter drugFilter = null)
		{
			// Loads the indication links through GetDrugsThatX, which applies drugFilter, then
			// passes them with the labeled code list to IndicationRecord.FilterByCodes.
			return IndicationRecord.FilterByCodes(GetDrugsThatX<IndicationRecord>(drugFilter), labeledCodeFilter).ToArray();
		}

		/// <summary>
		/// Gets the routed dose form drugs that treat this medical condition.
		/// </summary>
		/// <returns></returns>
		public RoutedDoseFormDrug[] GetRoutedDoseFormDrugsToTreat(List<IndicationLabeledCode> labeledCodeFilter = null, RoutedDoseFormDrugFilter drugFilter = null)
		{
			// Resolves the condition's id and runs the matching stored procedure. It drops rows
			// whose labeled code is not in labeledCodeFilter, turns the remaining rows into drugs
			// with RoutedDoseFormDrug.SearchCombine and returns them through the drug filter.
			// Nothing is cached.
			string medicalConditionId = null;
			MedicalConditionIDType medicalConditionIDType = this.MedicalConditionIDType;
			List<RoutedDoseFormDrug> toReturn = new List<RoutedDoseFormDrug>() ;

			// FDBDX is folded into DXID here so one procedure serves both. The int form of the
			// univID id is later parsed back with Int32.Parse for the Int32 parameter.
			if (this.MedicalConditionIDType == MedicalConditionIDType.FDBDX || this.MedicalConditionIDType == MedicalConditionIDType.DXID)
			{
				medicalConditionId = univID.IDAsInt.ToString();
				medicalConditionIDType = MedicalConditionIDType.DXID;
			}
			else
			{
				medicalConditionId = getVocabularyId(univID);
			}

			System.Data.DataTable dataTable = null;

			if (medicalConditionIDType.Equals(MedicalConditionIDType.DXID))
			{
				int mcid = Int32.Parse(medicalConditionId);
				DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, mcid);
				string storedProcedureName1 = "IndicationsGetRoutedDoseFormDrugsToTreat_dxid";
				dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName1, dcsqlParameter1);
			}
			else
			{
				// External vocabularies pass the id and the type code as two string parameters, in
				// that order, to the _ext procedure.
				string medicalConditionIDTypeAsString = medicalConditionIDType.CodeValue;
				DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, medicalConditionId);
				DataConnectionSQLParameter dcsqlParameter2 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, medicalConditionIDTypeAsString);
				List<DataConnectionSQLParameter> dcsqlParams = new List<DataConnectionSQLParameter>();
				dcsqlParams.Add(dcsqlParameter1);
				dcsqlParams.Add(dcsqlParameter2);
				string storedProcedureName2 = "IndicationsGetRoutedDoseFormDrugsToTreat_ext";
				dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName2, dcsqlParams);
			}

			using (dataTable)
			{
				// Walks backward so that removing a row does not shift the rows still to be
				// visited; walking forward would skip the row after each removal.
				for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
				{
					DataRow row = dataTable.Rows[i];

					// A null or empty filter keeps every row. For this procedure's result, the
					// labeled code is read from column 13; RoutedDrug rows use column 11. With
					// filter [A] and rows coded A, B, A, only the B row is removed.
					if (null != labeledCodeFilter && labeledCodeFilter.Count != 0)
					{
						IndicationLabeledCode nextLabeledCode = IndicationLabeledCode.GetInstanceX(row[13].ToString());
						if (!labeledCodeFilter.Contains(nextLabeledCode))
						{
							dataTable.Rows.Remove(row) ;
						}
					}
				}

				// SearchCombine builds the drugs from the remaining rows. childObjs is passed as a
				// new empty list and is not read afterwards.
				List<IUnivIDObject> childObjs = new List<IUnivIDObject>();
				toReturn = new List<RoutedDoseFormDrug>(RoutedDoseFormDrug.SearchCombine(dataTable, childObjs).Cast<RoutedDoseFormDrug>());
				// With no filter given, the global routed dose form drug filter takes its place.
				if(drugFilter == null) 
				{
					drugFilter = RoutedDoseFormDrugFilter.GlobalRoutedDoseFormDrugFilter;
					drugFilter.StatusCodes.Add(StatusCodeDrug.Active);
					drugFilter.StatusCodes.Add(StatusCodeDrug.Inactive);
				}
				// The array is returned from inside the using block, so the table is disposed only
				// after the filter has run.
				return drugFilter.Filter(toReturn.ToArray());
			}
		} // GetRoutedDoseFormDrugsToTreat

		/// <summary>
		/// Gets the routed drugs that treat this medical condition.
		/// </summary>
		/// <returns></returns>
		public RoutedDrug[] GetRoutedDrugsToTreat(List<IndicationLabeledCode> labeledCodeFilter = null, RoutedDrugFilter drugFilter = null)
		{
			// Same flow as GetRoutedDoseFormDrugsToTreat, using the RoutedDrug procedures and
			// reading the labeled code from column 11.
			string medicalConditionId = null;
			MedicalConditionIDType medicalConditionIDType = this.MedicalConditionIDType;
			List<RoutedDrug> toReturn = new List<RoutedDrug>();

			if (this.MedicalConditionIDType == MedicalConditionIDType.FDBDX || this.MedicalConditionIDType == MedicalConditionIDType.DXID)
			{
				medicalConditionId = univID.IDAsInt.ToString();
				medicalConditionIDType = MedicalConditionIDType.DXID;
			}
			else
			{
				medicalConditionId = getVocabularyId(univID);
			}

			System.Data.DataTable dataTable = null;

			if (medicalConditionIDType.Equals(MedicalConditionIDType.DXID))
			{
				int mcid = Int32.Parse(medicalConditionId);
				DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, mcid);
				string storedProcedureName1 = "IndicationsGetRoutedDrugsToTreat_dxid";
				dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName1, dcsqlParameter1);
			}
			else
			{
				string medicalConditionIDTypeAsString = medicalConditionIDType.CodeValue;
				DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, medicalConditionId);
				DataConnectionSQLParameter dcsqlParameter2 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, medicalConditionIDTypeAsString);
				List<DataConnectionSQLParameter> dcsqlParams = new List<DataConnectionSQLParameter>();
				dcsqlParams.Add(dcsqlParameter1);
				dcsqlParams.Add(dcsqlParameter2);
				string storedProcedureName2 = "IndicationsGetRoutedDrugsToTreat_ext";
				dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName2, dcsqlParams);
			}

			using (dataTable)
			{
				//removing drugs
				for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
				{
					DataRow row = dataTable.Rows[i];
					// Same backward removal as the dose form version: with filter [A] and rows
					// coded A, B, A, the B row is removed and two rows remain.
					if (null != labeledCodeFilter && labeledCodeFilter.Count != 0)
					{
						IndicationLabeledCode nextLabeledCode = IndicationLabeledCode.GetInstanceX(row[11].ToString());
						if (!labeledCodeFilter.Contains(nextLabeledCode))
						{
							dataTable.Rows.Remove(row);
						}
					}
				}

				List<IUnivIDObject> childObjs = new List<IUnivIDObject>();
				// RoutedDrug.SearchCombine turns the remaining rows into routed drugs, cast from
				// the IUnivIDObject results.
				toReturn = new List<RoutedDrug>(RoutedDrug.SearchCombine(dataTable, childObjs).Cast<RoutedDrug>());

				if (drugFilter == null)
				{
					drugFilter = RoutedDrugFilter.GlobalRoutedDrugFilter;
					drugFilter.StatusCodes.Add(StatusCodeDrug.Active);
					drugFilter.StatusCodes.Add(StatusCodeDrug.Inactive);
				}

				return drugFilter.Filter(toReturn.ToArray());
			}
		} // GetRoutedDrugsToTreat

		/// <summary>
		/// Gets the custom indication records for this medical condition, optionally limited to a category.
		/// </summary>
		/// <returns></returns>
		public CustomIndicationRecord[] GetDrugsToTreatCustom(string category = null)
		{
			// Loads custom indication records from the database on every call, and optionally
			// keeps only those whose category matches. DXID conditions pass just the id as a
			// string to CustomIndications_GetFromDxid. Every other type, FDBDX included, goes to
			// the _ext procedure with the id and the type code.
			string medicalConditionId = null;
			MedicalConditionIDType medicalConditionIDType = this.MedicalConditionIDType;
			List<DataConnectionSQLParameter> dcsqlParams = new List<DataConnectionSQLParameter>();
			string storedProcedureName = "";

			if (this.MedicalConditionIDType == MedicalConditionIDType.DXID)
			{
				// For a DXID condition the id is taken as the text after the univID's hyphen
				// rather than from IDAsInt, so it is passed as a string.
				medicalConditionId = getVocabularyId(univID);
				medicalConditionIDType = MedicalConditionIDType.DXID;
				DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, medicalConditionId);
				dcsqlParams.Add(dcsqlParameter1);
				storedProcedureName = "CustomIndications_GetFromDxid";
			}
			else
			{
				medicalConditionId = getVocabularyId(univID);
				storedProcedureName = "CustomIndications_GetFromExt";
				string medicalConditionIDTypeAsString = medicalConditionIDType.CodeValue;
				DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, medicalConditionId);
				DataConnectionSQLParameter dcsqlParameter2 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, medicalConditionIDTypeAsString);
				dcsqlParams.Add(dcsqlParameter1);
				dcsqlParams.Add(dcsqlParameter2);
			}

			List<CustomIndicationRecord> customIndicationRecords = new List<CustomIndicationRecord>();

			using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName, dcsqlParams))
			{
				foreach (DataRow row in dt.Rows) 
				{
					// Each row becomes a new record through Init, and records keep the query's
					// order.
					CustomIndicationRecord rec = new CustomIndicationRecord();
					rec.Init(row);
					customIndicationRecords.Add(rec);
				}
			}

			// filter by category, ignoring case
			if (!string.IsNullOrWhiteSpace(category))
			{
				// Case is ignored by upper-casing both sides with the invariant culture: category
				// Pain keeps records with PAIN or pain and drops one with Pains. A null, empty or
				// whitespace category skips filtering entirely. When filtering, records with a
				// blank category are always dropped.
				string upper = category.ToUpperInvariant();
				// Backward loop so that RemoveAt does not shift indexes not yet visited.
				for (int i = customIndicationRecords.Count - 1; i >= 0; i--)
				{
					string crCategory = customIndicationRecords[i].Category;
					if (string.IsNullOrWhiteSpace(crCategory))
					{ customIndicationRecords.RemoveAt(i); continue; }
					if (crCategory.ToUpperInvariant() != upper)
					{ customIndicationRecords.RemoveAt(i); continue; }
				}
			}

			return customIndicationRecords.ToArray();
		}

		/// <summary>
		///  Gets the child (or children) for the <see cref="MedicalCondition">MedicalCondition</see> instance.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		///  Populates a list of type <see cref="MedicalCondition">MedicalCondition</see>.
		/// </remarks>
		public MedicalCondition[] GetChildren()
		{
			// Loads only when no children are stored yet and the row said there are children; a
			// leaf returns an empty array without any query.
			if (childrenMedicalConditions.Count == 0 && hasChildren)
			{
				System.Data.DataTable dataTable = null;
				// DXID and FDBDX use the numeric id with MedicalCondition_GetChildren. Other
				// vocabularies pass the vocabulary id and then the type code to the external
				// procedure.
				if (medicalConditionIDType.Equals(MedicalConditionIDType.DXID) || medicalConditionIDType.Equals(MedicalConditionIDType.FDBDX))
				{
					DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
						DbType.Int32, univID.IDAsInt);

					String storedProcedureName = "MedicalCondition_GetChildren";
					dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName, dcsqlParameter1);
				}
				else
				{
					DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
						DbType.String, getVocabularyId(univID));
					DataConnectionSQLParameter dcsqlParameter2 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2",
						DbType.String, medicalConditionIDType.CodeValue);
					List<DataConnectionSQLParameter> dcsqlParams = new List<DataConnectionSQLParameter>();
					dcsqlParams.Add(dcsqlParameter1);
					dcsqlParams.Add(dcsqlParameter2);

					string storedProcedureName = "MedicalCondtionExternalVocabulary_GetChildren";
					dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName, dcsqlParams);
				}
				
				using (dataTable)
				{
					// The query ran outside the lock, so two callers can both query. The count is
					// checked again under the lock, so only the first caller fills the list and
					// the second caller's rows are dropped.
					lock (childrenMedicalConditions)
					{
						if (childrenMedicalConditions.Count == 0)
						{
							foreach (DataRow row in dataTable.Rows)
							{
								// Column 0 of each row is a child id, resolved through GetInstance
								// with this condition's id type.
								childrenMedicalConditions.Add(
									GetInstance(Utils.GetString(row, 0), this.medicalConditionIDType)
								);
							}
						}
					}
				}
			}
			return childrenMedicalConditions.ToArray();
		}


		/// <summary>
		/// Gets the parent (or parents) for the <see cref="MedicalCondition">MedicalCondition</see> instance.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Populates a list of type <see cref="MedicalCondition">MedicalCondition</see>.
		/// </remarks>
		public MedicalCondition[] GetParents()
		{
			// Top-level conditions skip the query because they have no parents. Otherwise this
			// follows the same query-then-lock pattern as GetChildren.
			if (parentMedicalConditions.Count == 0 && !isTopLevelCondition)
			{
				System.Data.DataTable dataTable = null;
				if (medicalConditionIDType.Equals(MedicalConditionIDType.DXID) || medicalConditionIDType.Equals(MedicalConditionIDType.FDBDX))
				{
					DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
						DbType.Int32, univID.IDAsInt);

					String storedProcedureName = "MedicalCondition_GetParents";
					dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName, dcsqlParameter1);
				}
				else
				{
					DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
						DbType.String, getVocabularyId(univID));
					DataConnectionSQLParameter dcsqlParameter2 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2",
						DbType.String, medicalConditionIDType.CodeValue);
					List<DataConnectionSQLParameter> dcsqlParams = new List<DataConnectionSQLParameter>();
					dcsqlParams.Add(dcsqlParameter1);
					dcsqlParams.Add(dcsqlParameter2);

					String storedProcedureName = "MedicalConditionExternalVocabulary_GetParents";
					dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName, dcsqlParams);
				}
				using (dataTable)
				{
					lock (parentMedicalConditions)
					{
						if (parentMedicalConditions.Count == 0)
						{
							foreach (DataRow row in dataTable.Rows)
							{
								parentMedicalConditions.Add(
									GetInstance(Utils.GetString(row, 0), this.medicalConditionIDType)
								);
							}
						}
					}
				}
			}
			return parentMedicalConditions.ToArray();
		}


		// This method gets the replacement codes for this instance of type MedicalConditon. 
		public MedicalCondition[] GetReplacementMedicalConditions()
		{

			// Only replaced conditions are queried, and only DXID or FDBDX ones. An external
			// vocabulary condition marked replaced returns an empty array.
			if (replacementMedicalConditions.Count == 0 && isReplaced)
			{
				System.Data.DataTable dataTable = null;
				if (medicalConditionIDType.Equals(MedicalConditionIDType.DXID) || medicalConditionIDType.Equals(MedicalConditionIDType.FDBDX))
				{
					DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
						DbType.Int32, univID.IDAsInt);

					String storedProcedureName = "MedicalCondition_GetReplacements";
					dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName, dcsqlParameter1);
					using (dataTable)
					{
						// Lock and recount as in GetChildren, so concurrent loads do not add the
						// rows twice.
						lock (replacementMedicalConditions)
						{
							if (replacementMedicalConditions.Count == 0)
							{
								foreach (DataRow row in dataTable.Rows)
								{
									replacementMedicalConditions.Add(
										GetInstance(Utils.GetString(row, 0), this.medicalConditionIDType)
									);
								}
							}
						}
					}
				}
			}

			return replacementMedicalConditions.ToArray();
		}

		/// <summary>
		/// Gets the synonym(s) for a given <see cref="MedicalCondition">MedicalCondition</see>.
		/// </summary>
		/// <param name="synonyms"></param>
		/// <returns></returns>
		public MedicalConditionSynonym[] GetSynonyms(MedicalConditionSynonymType[] synonyms = null)
		{
			// Synonyms are loaded only for DXID and FDBDX conditions. For other vocabularies the
			// list stays empty, so every call returns an empty array.
			if (medicalConditionIDType.Equals(MedicalConditionIDType.DXID) || medicalConditionIDType.Equals(MedicalConditionIDType.FDBDX))
			{
				if (medicalConditionSynonyms.Count == 0)
				{

					DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
						DbType.Int32, univID.IDAsInt);

					String storedProcedureName = "MedicalConditionSynonymsByDxID_Load";
					using (System.Data.DataTable dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName, dcsqlParameter1))
					{
						lock (medicalConditionSynonyms)
						{
							if (medicalConditionSynonyms.Count == 0)
							{
								foreach (DataRow row in dataTable.Rows)
								{
									// Column 0 is a synonym id, resolved through
									// MedicalConditionSynonym.GetInstance.
									medicalConditionSynonyms.Add(MedicalConditionSynonym.GetInstance(Utils.GetInt32(row, 0)));
								}
							}
						}
					}
				}
			}
			// The stored list is filtered on each call. A null synonyms argument returns every
			// synonym, while an empty array returns none because Contains never matches.
			return medicalConditionSynonyms.Where(mcs => null == synonyms || synonyms.Contains(mcs.MedicalConditionSynonymType)).ToArray();
		}

		/// <summary>
		/// Get the top level <see cref="MedicalCondition">MedicalCondition</see>.
		/// </summary>
		/// <returns></returns>
		public MedicalCondition[] GetTopLevelMedicalConditions()
		{
			// Top-level conditions skip the query and return an empty array. Others load their
			// top-level conditions with the same query-then-lock pattern as GetChildren.
			if (topMedicalConditions.Count == 0 && !isTopLevelCondition)
			{
				System.Data.DataTable dataTable = null;
				if (medicalConditionIDType.Equals(MedicalConditionIDType.DXID) || medicalConditionIDType.Equals(MedicalConditionIDType.FDBDX))
				{
					DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
						DbType.Int32, univID.IDAsInt);

					String storedProcedureName = "MedicalCondition_GetTopLevel";
					dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName, dcsqlParameter1);
				}
				else
				{
					DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
						DbType.String, getVocabularyId(univID));
					DataConnectionSQLParameter dcsqlParameter2 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2",
						DbType.String, medicalConditionIDType.CodeValue);
					List<DataConnectionSQLParameter> dcsqlParams = new List<DataConnectionSQLParameter>();
					dcsqlParams.Add(dcsqlParameter1);
					dcsqlParams.Add(dcsqlParameter2);

					String storedProcedureName = "MedicalConditionExternvalVocabulary_GetTopLevel";
					dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName, dcsqlParams);
				}
				using (dataTable)
				{
					lock (topMedicalConditions)
					{
						if (topMedicalConditions.Count == 0)
						{
							foreach (DataRow row in dataTable.Rows)
							{
								topMedicalConditions.Add(
									GetInstance(Utils.GetString(row, 0), medicalConditionIDType)
								);
							}
						}
					}
				}
			}
			return topMedicalConditions.ToArray();
		}

		/// <summary>
		/// Gets the extended properties of this medical condition.
		/// </summary>
		/// <returns>array of <see cref="ExtendedProperty">ExtendedProperty</see>OBJECT.</returns>
		public ExtendedProperty[] GetExtendedProperties()
		{
			// Loads only while the list is empty. Unlike the other loaders there is no recount
			// under the lock; instead, the Contains check before each add skips duplicates, which
			// relies on ExtendedProperty equality.
			if (extendedProperties.Count == 0)
			{
				System.Data.DataTable dataTable = null;
				if (medicalConditionIDType.Equals(MedicalConditionIDType.DXID) || medicalConditionIDType.Equals(MedicalConditionIDType.FDBDX))
				{
					DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
						DbType.Int32, univID.IDAsInt);
					String storedProcedureName = "MedicalCondition_GetExtendedProperties";
					dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName, dcsqlParameter1);
				}
				else
				{
					// The external procedure takes the type code first and the vocabulary id
					// second, the reverse of the hierarchy procedures.
					DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
						DbType.String, medicalConditionIDType.CodeValue);
					DataConnectionSQLParameter dcsqlParameter2 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2",
						DbType.String, getVocabularyId(univID));
					List<DataConnectionSQLParameter> dcsqlParams = new List<DataConnectionSQLParameter>();
					dcsqlParams.Add(dcsqlParameter1);
					dcsqlParams.Add(dcsqlParameter2);
					String storedProcedureName = "MedicalConditionExternal_GetExtendedProperties";
					dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName, dcsqlParams);
				}
				// Accumulator for properties whose text spans several rows. txt collects the text,
				// and extendedPropertyID and extendedPropertyDescriptionTypeCode hold the property
				// it belongs to. currentXPID and previousXPID track the column 0 id of consecutive
				// multi-row entries, so a change of id can flush the finished property.
				string txt = string.Empty;
				int extendedPropertyID = 0;
				int extendedPropertyDescriptionTypeCode = 0;
				int currentXPID = 0;
				int previousXPID = 0;
				bool firstPass = true;
				DataRow previousRow = null;
				using (dataTable)
				{
					lock (extendedProperties)
					{
						foreach (DataRow row in dataTable.Rows)
						{
							// A positive column 4 marks a row that belongs to a multi-row
							// property. Any other row is a complete property, built directly from
							// the row.
							if (Utils.GetInt32(row, 4) > 0)
							{

								if (firstPass)
								{
									previousXPID = Utils.GetInt32(row, 0);
									currentXPID = Utils.GetInt32(row, 0);
									firstPass = false;
								}
								else
								{
									previousXPID = currentXPID;
									currentXPID = Utils.GetInt32(row, 0);
								}

								// When the id changes, the text gathered for the previous id is
								// emitted before this row is handled. For rows (7,1,A), (7,2,B),
								// (9,1,C), each with a positive column 4, txt becomes A and then A
								// B. The third row sees 7 change to 9, emits property 7 with A B,
								// and starts C for id 9, which the flush after the loop emits.
								if (previousXPID != currentXPID)
								{
									ExtendedProperty xp2 = new ExtendedProperty(ID, extendedPropertyID, extendedPropertyDescriptionTypeCode, new Multistring(txt));
									if (!extendedProperties.Contains(xp2))
									{
										extendedProperties.Add(xp2);
									}
								}

								// Column 1 equal to 1 starts a new property's text; any other
								// value appends to the current text after a single space. The
								// stored description type code is therefore always 1.
								if (Utils.GetInt32(row, 1) == 1)
								{
									previousRow = row;
									txt = Utils.GetString(row, 2);
									extendedPropertyID = Utils.GetInt32(row, 0);
									extendedPropertyDescriptionTypeCode = Utils.GetInt32(row, 1);
								}
								else
								{
									txt += " " + Utils.GetString(row, 2);
								}
							}
							else
							{
								// A complete row first flushes any multi-row property still being
								// gathered and resets the accumulator, so that text is not joined
								// to later rows.
								if (previousRow != null)
								{
									ExtendedProperty xp1 = new ExtendedProperty(ID, extendedPropertyID, extendedPropertyDescriptionTypeCode, new Multistring(txt));
									previousRow = null;
									txt = ""; extendedPropertyID = 0; extendedPropertyDescriptionTypeCode = 0;
									if (!extendedProperties.Contains(xp1))
									{
										extendedProperties.Add(xp1);
									}
								}

								// The row-based ExtendedProperty constructor builds a complete
								// row's property.
								ExtendedProperty xp = new ExtendedProperty(ID, row);
								if (!extendedProperties.Contains(xp))
								{
									extendedProperties.Add(xp);
								}
							}
						}
						// Emits the last multi-row property, which no later row flushed.
						if (txt.Length > 0)
						{
							ExtendedProperty xp = new ExtendedProperty(ID, extendedPropertyID, extendedPropertyDescriptionTypeCode, new Multistring(txt));
							if (!extendedProperties.Contains(xp))
							{
								extendedProperties.Add(xp);
							}
							txt = string.Empty; extendedPropertyID = 0; extendedPropertyDescriptionTypeCode = 0;
						}
					}
				}
			}

			return extendedProperties.ToArray();
		}

		/// <summary>
		/// Gets the billable history of an external vocabulary medical condition.
		/// </summary>
		public MedicalConditionBillableHistory[] GetMedicalConditionBillableHistory()
		{
			// DXID and FDBDX conditions have no billable history; they get a new empty array
			// without touching the stored list.
			if (medicalConditionIDType.Equals(MedicalConditionIDType.DXID) || medicalConditionIDType.Equals(MedicalConditionIDType.FDBDX))
			{
				return new MedicalConditionBillableHistory[0];
			}

			if (medicalconditionBillableHistory.Count == 0)
			{
				System.Data.DataTable dataTable = null;
				// Type code first and vocabulary id second, as in the external extended properties
				// query.
				DataConnectionSQLParameter dcsqlParameter1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
					DbType.String, medicalConditionIDType.CodeValue);
				DataConnectionSQLParameter dcsqlParameter2 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2",
					DbType.String, getVocabularyId(univID));
				List<DataConnectionSQLParameter> dcsqlParams = new List<DataConnectionSQLParameter>();
				dcsqlParams.Add(dcsqlParameter1);
				dcsqlParams.Add(dcsqlParameter2);
				string storedProcedureName = "MedicalConditionExternal_GetBillableHistory";
				dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName, dcsqlParams);


				using (dataTable)
				{
					lock (medicalconditionBillableHistory)
					{
						if (medicalconditionBillableHistory.Count == 0)
						{
							foreach (DataRow row in dataTable.Rows)
							{
								// Each row becomes one history entry, kept in query order.
								MedicalConditionBillableHistory mcbh = new MedicalConditionBillableHistory(row);
								medicalconditionBillableHistory.Add(mcbh);
							}
						}
					}
				}
			}
			return medicalconditionBillableHistory.ToArray();
		}

		/// <summary>
		/// Best-fit mapping caches, with and without history. Each has its own loaded flag, so an
		/// empty result is remembered and not queried again.
		/// </summary>
		private List<MedicalConditionBestFitExternalVocabulary> _bestFitExtMedCond = new List<MedicalConditionBestFitExternalVocabulary>();
		private List<MedicalConditionBestFitExternalVocabulary> _bestFitExtMedCondWithHistory = new List<MedicalConditionBestFitExternalVocabulary>();
		private bool _extBestFitMedCondLoaded = false;
		private bool _extBestFitMedCondWithHistoryLoaded = false;
		/// <summary>
		/// Static, so best-fit loads for every MedicalCondition instance, with or without history,
		/// share one lock and run one at a time.
		/// </summary>
		private static readonly object generalPurposeLock = new object();

		/// <summary>
		///  Maps a DXID medical condition to its best-fit external vocabulary conditions.
		/// </summary>
		public MedicalConditionBestFitExternalVocabulary[] GetBestFitExtMedicalCondition(bool includeHistory = false)
		{

			//cannot process dx or fdbdx
			if(this.medicalConditionIDType != MedicalConditionIDType.DXID || isFDBDXDerived == true)
			{
				// Only DXID conditions not loaded by FDBDX code have a best-fit mapping; all
				// others get an empty array.
				return new List<MedicalConditionBestFitExternalVocabulary>().ToArray();
			}

			// includeHistory hands off to the separate with-history cache, which has its own flag
			// and procedure.
			if (includeHistory) { return getBestFitExtMedicalConditionWithHistory(); }

			// Checked once without the lock for the fast path and again inside it, so only one
			// caller runs the query. The flag is set only after the rows are added.
			if (!_extBestFitMedCondLoaded)
			{
				lock (generalPurposeLock)
				{
					if(!_extBestFitMedCondLoaded)
					{
						// The query is keyed by the dxID field converted to Int32.
						DataConnectionSQLParameter Par = new DataConnectionSQLParameter("par1", System.Data.DbType.Int32, Convert.ToInt32(this.dxID));
						using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("MedicalConditionExternalVocabulary_LoadBestFit", Par))
						{
							foreach (System.Data.DataRow row in dt.Rows)
							{
								_bestFitExtMedCond.Add(new MedicalConditionBestFitExternalVocabulary(row));
							}
						}
						_extBestFitMedCondLoaded = true;
					}
				}
			}
			return _bestFitExtMedCond.ToArray();
		}

		/// <summary>
		///  Maps a DXID medical condition to its best-fit external vocabulary conditions, including history.
		/// </summary>
		MedicalConditionBestFitExternalVocabulary[] getBestFitExtMedicalConditionWithHistory()
		{
			// Same double-checked load as the plain best-fit list, against the _WithHistory
			// procedure and list and under the same static lock. It is reached only through
			// GetBestFitExtMedicalCondition, after that method's DXID check.
			if (!_extBestFitMedCondWithHistoryLoaded)
			{
				lock (generalPurposeLock)
				{
					if (!_extBestFitMedCondWithHistoryLoaded)
					{
						DataConnectionSQLParameter Par = new DataConnectionSQLParameter("par1", System.Data.DbType.Int32, Convert.ToInt32(this.dxID));
						using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("MedicalConditionExternalVocabulary_LoadBestFit_WithHistory", Par))
						{
							foreach (System.Data.DataRow row in dt.Rows)
							{
								_bestFitExtMedCondWithHistory.Add(new MedicalConditionBestFitExternalVocabulary(row));
							}
						}
						_extBestFitMedCondWithHistoryLoaded = true;
					}
				}
			}
			return _bestFitExtMedCondWithHistory.ToArray();
		}
		#endregion

		#region "traditional" methods

		#region public methods

		/// <summary>
		/// Returns a value indicating whether the current instance is equal
		///  to the other instance.
		/// </summary>
		/// <param name="other">The instance to test for equality.</param>
		/// <returns>True if the instances are equal; otherwise, false.</returns>
		public bool Equals(MedicalCondition other)
		{
			// Equality is by univID alone, so two instances of the same condition are equal, for
			// example a cached one and an FDBDX-loaded copy.
			if (((object)other) == null)
			{
				return false;
			}
			return ID.Equals(other.ID);
		}


		/// <summary>
		/// Returns a value indicating whether the current instance is equivalent to the other instance.
		/// </summary>
		/// <param name="other">The instance to compare to this instance</param>
		/// <returns>True if the instances are equivalent; otherwise, false</returns>
		public new bool Equivalent(MedicalCondition other)
		{
			// Returns true when this instance is AllCommonIndications, without looking at other,
			// or when the two conditions have equal univIDs.
			return ((AllCommonIndications.Equals(this)) || ((other.Equals(this))) || (this.Equals(other)));
		}

		/// <summary>
		/// Wraps this condition as a screening condition through ScreenCondition.GetInstanceX,
		/// passing prospective through.
		/// </summary>
		public ScreenCondition ToScreenCondition(bool prospective = false)
		{
			return ScreenCondition.GetInstanceX(this, prospective);
		}

		#endregion
		#endregion

		#region public properties

		///<summary>
		/// Gets the univID associated with this <see cref="MedicalCondition"/> instance.
		///</summary>
		override public UnivID ID
		{
			get
			{
				return univID;
			}
		} // ID read-only property


		///<summary>
		/// Gets the primary description associated with this instance of type <see cref="MedicalCondition"/>.
		///</summary>
		public override Multistring Description
		{
			get
			{
				return primaryDescription;
			} // get
		} // Description read-only property


		///<summary>
		/// Returns a value indicating whether the current instance is clinically linked.
		///</summary>
		public bool IsClinicallyLinked
		{
			get
			{
				return isClinicallyLinked;
			} // get
		} // IsClinicallyLinked read-only property


		/// <summary>
		/// Gets the abbreviated description associated with this instance of type <see cref="MedicalCondition"/>,
		/// </summary>
		public Multistring AbbreviatedDescription
		{
			get
			{
				return abbreviatedDescription;
			} // get
		} // AbbreviatedDescription read-only property


		/// <summary>
		/// Returns a value indicating whether the instance contains children.
		/// </summary>
		public bool HasChildren
		{
			get
			{
				return hasChildren;
			} // get
		}

		/// <summary>
		/// Returns a value indicating whether the instance has drugs attached that have the potential to
		/// cause the medical condition.
		/// This does not necessarily mean that the instance has drugs attached, but that is has the
		/// potential to have drugs attached.
		/// </summary>
		public bool HasDrugsThatCause
		{
			get
			{
				return hasDrugsThatCause;
			}
		}


		/// <summary>
		///  Returns a value indicating whether the instance has drugs attached that have the
		///  potential to prevent it from being treated (indirectly).
		/// 
		/// This does not necessarily mean that the instance has drugs attached, but that is has the
		/// potential to have drugs attached.
		/// </summary>
		public bool HasDrugsToAvoid
		{
			get
			{
				return hasDrugsToAvoid;
			}
		}

		/// <summary>
		///  Returns a value indicating whether the instance has drugs attached that treat the condition.
		/// 
		///  This does not necessarily mean that the instance has drugs attached, but that is has the
		///  potential to have drugs attached.
		/// </summary>
		public bool HasDrugsToTreat
		{
			get
			{
				return hasDrugsToTreat;
			}
		}


		/// <summary>
		/// Returns a value indicating whether the instance represents a condition that has been replaced.
		/// </summary>
		public bool IsReplaced
		{
			get
			{
				return isReplaced;
			}
		}


		/// <summary>
		/// Returns a value indicating whether the condition is considered a top-level condition.
		/// </summary>
		public bool IsTopLevelCondition
		{
			get
			{
				return isTopLevelCondition;
			}
		}

		/// <summary>
		/// Gets the code value that represents the condition's status.
		/// </summary>
		public MedicalConditionStatusCode StatusCode
		{
			get
			{
				return medicalConditionStatusCode;
			}
		}
		/// <summary>
		/// Gets the code value associated with the medical condition's duration.
		/// </summary>
		public MedicalConditionDurationCode MedicalConditionDurationCode
		{
			get
			{
				return medicalConditionDurationCode;
			}
		}


		///<summary>
		/// Gets the code value that represents the condition's medical condition type.
		///</summary>
		public MedicalConditionIDType MedicalConditionIDType
		{
			get
			{
				return medicalConditionIDType;
			}
		}

		/// <summary>
		/// Set only from external vocabulary rows; internal rows leave both unassigned.
		/// </summary>
		public string ICDFirstDate { get; private set; }
		public string ICDLastDate { get; private set; }
		#endregion

		#region public operators
		/// <summary>
		/// Returns a string representation of the current instance.
		/// </summary>
		/// <returns>Returns a string representation of the current instance.</returns>
		public override string ToString()
		{
			return primaryDescription.ToString();
		}
		#endregion

		#region operators
		/// <summary>
		/// Compares the two instances.
		/// </summary>
		/// <param name="obj">The instance to compare to this instance - can be null.</param>
		/// <returns>0 if the two instances are equal; 1 if obj is null;</returns>
		public int CompareTo(MedicalCondition obj)
		{
			// Orders by univID only. Null sorts before any instance (the result is 1), equal ids
			// give 0, and otherwise the result of ID.CompareTo is returned unchanged.
			int toReturn = 0;

			if (((object)obj) == null)
			{
				return 1;
			}

			if (!ID.Equals(obj.ID))
			{ toReturn += ID.CompareTo(obj.ID); }

			return toReturn;
		}


		#endregion

		#region internal Methods

		/// <summary>
		/// Casts each item to MedicalCondition in order. A null list gives an empty list, and an
		/// item of any other type throws InvalidCastException.
		/// </summary>
		internal static List<MedicalCondition> toTypedList(List<IUnivIDObject> items)
		{
			List<MedicalCondition> toReturn = new List<MedicalCondition>();
			if (null != items)
			{
				foreach (IUnivIDObject mc in items)
				{
					toReturn.Add((MedicalCondition)mc);
				}
			}
			return toReturn;
		}
		

		#endregion

		#region Factory Class - internal class

		/// <summary>
		/// Factory registered for the MEDCON univID type. GetInstance resolves a univID to an
		/// instance through the cache or the database, and Search, SearchPhonetic and
		/// doExhaustiveSearch turn search text into instances.
		/// </summary>
		private sealed class Factory : UnivIDObjectFactorySearchableExtended
		{

			public override UnivIDDomain UnivIDDomain
			{
				get { return UnivIDDomain.GALRITIX; }
			}

			#region IUnivIDObjectFactorySearchable Members

			/// <summary>
			/// Returns the cached instance when there is one. Otherwise it splits the univID text
			/// into type and id, chooses a load procedure by type, builds the condition from the
			/// first row and caches it unless it was loaded by FDBDX code. Returns null when no row
			/// is found, when an external lookup has an empty id, or when an ICD-10 match is
			/// rejected.
			/// </summary>
			public override IUnivIDObject GetInstance(UnivID univID)
			{
				MedicalCondition obj = (MedicalCondition)getCache().GetItem(univID);
				if (null == obj)
				{
					string medicalConditionIDAsString = getVocabularyId(univID);

					// The type text lies between the first + and the first hyphen. For
					// MEDCON+T-42, + is at 6 and the hyphen at 8, so Substring(7, 8 - 1 - 6) gives
					// T.
					GALRITIXCode medicalConditionIDType = GALRITIXCode.GetInstance(MEDICAL_CONDITION_ID_TYPE, ((object)univID).ToString().
						Substring(((object)univID).ToString().IndexOf("+") + 1,
						((object)univID).ToString().IndexOf("-") - 1 - ((object)univID).ToString().IndexOf("+")));
					System.Data.DataTable dataTable = null;


					// DXID ids are converted with Convert.ToInt32, which throws FormatException
					// for non-numeric text; FDBDX ids are passed as strings.
					if (medicalConditionIDType.CodeValue == MedicalConditionIDType.DXID.CodeValue)
					{
						DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
							DbType.Int32, Convert.ToInt32(medicalConditionIDAsString));
						string storedProcedureName = "MedicalConditionByDXID_Load";
						dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName, par1);
					}
					else if (medicalConditionIDType.CodeValue == MedicalConditionIDType.FDBDX.CodeValue)
					{
						DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
							DbType.String, medicalConditionIDAsString);
						string storedProcedureName = "MedicalConditionByFDDX_Load";
						dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL(storedProcedureName, par1);

					}
					else
					{
						// For external vocabularies an empty id returns null before any query.
						// Otherwise the id is passed through SearchableText's ToString, together
						// with the type code.
						if (String.IsNullOrEmpty(medicalConditionIDAsString))
						{
							return obj;
						}
						else
						{
							List<DataConnectionSQLParameter> parameters = new List<DataConnectionSQLParameter>();
							parameters.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
								DbType.String, ((object)new SearchableText(medicalConditionIDAsString)).ToString()));
							parameters.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2",
								DbType.String, medicalConditionIDType.CodeValue));

							dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL("MedicalConditionExternalVocabulary_Load", parameters);
						}
					}

					using (System.Data.DataTable dt = dataTable)
					{
						// Zero rows leave obj null, and only the first row is used even when the
						// procedure returns more.
						if (dt.Rows.Count > 0)
						{
							MedicalCondition mc = new MedicalCondition(dt.Rows[0]);
							// A loaded row is accepted when its id matches the requested id
							// ignoring case, or when the type is neither ICD10CM nor ICD10PCS. For
							// example, an ICD10CM request for a10 accepts a row whose id is A10
							// but rejects a row with a different id, leaving null.
							if ((mc.ID.ID.ToUpper().Equals(medicalConditionIDAsString.ToUpper()) || !(medicalConditionIDType.Equals(MedicalConditionIDTypeReference.ICD10CM)
								|| medicalConditionIDType.Equals(MedicalConditionIDTypeReference.ICD10PCS))))
							{
								// A condition looked up by its FDBDX code is kept out of the cache, which is keyed by its DXID.
								obj = new MedicalCondition(dt.Rows[0]);
								obj.isFDBDXDerived = medicalConditionIDType.CodeValue == MedicalConditionIDType.FDBDX.CodeValue;
								if (!obj.isFDBDXDerived)
									getCache().Put(obj);
							}
						}

					}
				}
				return obj;
			}


			/// <summary>
			/// Builds two parameters, par1 and par2, holding the same value chosen by the search
			/// method: the text as is for TextEquals, or a starts-with or contains pattern using %
			/// for the other methods. Exhaustive searches leave early through doExhaustiveSearch.
			/// The filter's id type then selects the internal search, optionally followed by a
			/// synonym search, or the external one.
			/// </summary>
			protected internal override IUnivIDObject[] Search(SearchableText text, SearchFilter searchFilter,
				ConceptFilterBase conceptFilterBase)
			{
				MedicalConditionFilter medicalConditionFilter = (MedicalConditionFilter)conceptFilterBase;
				DataTable dt = null;
				DataConnectionSQLParameter par1 = null;
				List<DataConnectionSQLParameter> sqlParameters = new List<DataConnectionSQLParameter>();
				List<MedicalCondition> medicalConditions = new List<MedicalCondition>();

				if (searchFilter.SearchMethod.Equals(SearchMethod.TextEquals))
				{
					par1 = new DataConnectionSQLParameter("par1", System.Data.DbType.String, ((Object)text).ToString());
					sqlParameters.Add(par1);
					sqlParameters.Add(new DataConnectionSQLParameter("par2", System.Data.DbType.String, ((Object)text).ToString()));
				}
				else if (searchFilter.SearchMethod.Equals(SearchMethod.StartsWith))
				{
					par1 = new DataConnectionSQLParameter("par1", System.Data.DbType.String, text.StartsWithSql('%'));
					sqlParameters.Add(par1);
					sqlParameters.Add(new DataConnectionSQLParameter("par2", System.Data.DbType.String, text.StartsWithSql('%')));
				}
				else if (searchFilter.SearchMethod.Equals(SearchMethod.Contains))
				{
					par1 = new DataConnectionSQLParameter("par1", System.Data.DbType.String, text.ContainsSql('%'));
					sqlParameters.Add(par1);
					sqlParameters.Add(new DataConnectionSQLParameter("par2", System.Data.DbType.String, text.ContainsSql('%')));
				}
				else if (searchFilter.SearchMethod.Equals(SearchMethod.Exhaustive))
				{
					return doExhaustiveSearch(text, medicalConditionFilter);
				}

				// A null id type, DXID or FDBDX searches the internal tables. Any other type
				// searches the external vocabulary, with a third parameter holding the type code.
				if (medicalConditionFilter.MedicalConditionIDType == null ||
					medicalConditionFilter.MedicalConditionIDType.Equals(MedicalConditionIDType.DXID) ||
					medicalConditionFilter.MedicalConditionIDType.Equals(MedicalConditionIDType.FDBDX))
				{
					dt = DataConnectionDIF4.GetInstance().ExecuteSQL("MedicalConditionGALRITIX_Search", sqlParameters);
					processSearchResults(dt, medicalConditionFilter, medicalConditions);

					if (medicalConditionFilter.IncludeSynonymSearch)
					{
						// Single quotes in the pattern are doubled so it can sit inside the quoted
						// literals of the SQL text built below.
						string likeValue = par1.ParameterValue.ToString().Replace("'", "''");
						string sql = "select 0 as isexternalvocabulary, dxid " + 
						"from galritix_medcond_synonym where " +
							"statuscode = '0' and (descsearchlong like '" + likeValue + "' or descsearchshort like '" + likeValue + "')";

						// When the filter names a synonym type, only synonyms with that name type
						// code are matched.
						if (medicalConditionFilter.MedicalConditionSynonymType != null)
						{
							sql += " and nametypecode = '" + medicalConditionFilter.MedicalConditionSynonymType.CodeValue + "'";
						}



						dt = DataConnectionDIF4.GetInstance().ExecuteSQL("MedicalConditionSynonym_Search", sql);
						// Synonym hits are merged into the same list, skipping conditions the main
						// search already found.
						processSynonymSearchResults(dt, medicalConditions);
					} // include syn
				}
				else
				{
					List<DataConnectionSQLParameter> dcspParams = new List<DataConnectionSQLParameter>();
					// par2 copies par1's type and value under a new name, so the external
					// procedure receives the same pattern twice plus the type code as par3.
					DataConnectionSQLParameter par2 = new DataConnectionSQLParameter("par2", par1.ParameterType, par1.ParameterValue);
					DataConnectionSQLParameter par3 = new DataConnectionSQLParameter("par3", System.Data.DbType.String, medicalConditionFilter.MedicalConditionIDType.CodeValue);
					dcspParams.Add(par1);
					dcspParams.Add(par2);
					dcspParams.Add(par3);
					dt = DataConnectionDIF4.GetInstance().ExecuteSQL("MedicalConditionExternalVocabulary_Search", dcspParams);
					processSearchResults(dt, medicalConditionFilter, medicalConditions);
				}
				IUnivIDObject[] toReturn = medicalConditions.ToArray();
				return toReturn;
			} // Search


			/// <summary>
			/// Phonetic version of Search. Its patterns come from the metaphone, its synonym query
			/// matches the alternate search columns, and it treats Exhaustive like Contains rather
			/// than sending it to doExhaustiveSearch.
			/// </summary>
			protected internal override IUnivIDObject[] SearchPhonetic(Metaphone metaphone, SearchFilter searchFilter,
				ConceptFilterBase conceptFilterBase)
			{
				MedicalConditionFilter medicalConditionFilter = (MedicalConditionFilter)conceptFilterBase;
				DataTable dt = null;
				DataConnectionSQLParameter par = null;
				List<DataConnectionSQLParameter> sqlParameters = new List<DataConnectionSQLParameter>();
				List<MedicalCondition> medicalConditions = new List<MedicalCondition>();

				if (searchFilter.SearchMethod.Equals(SearchMethod.TextEquals))
				{
					par = new DataConnectionSQLParameter("par1", System.Data.DbType.String, ((Object)metaphone).ToString());
					sqlParameters.Add(par);
					sqlParameters.Add(new DataConnectionSQLParameter("par2", System.Data.DbType.String, ((Object)metaphone).ToString()));
				}
				else if (searchFilter.SearchMethod.Equals(SearchMethod.StartsWith))
				{
					par = new DataConnectionSQLParameter("par1", System.Data.DbType.String, metaphone.StartsWithSql('%'));
					sqlParameters.Add(par);
					sqlParameters.Add(new DataConnectionSQLParameter("par2", System.Data.DbType.String, metaphone.StartsWithSql('%')));
				}
				else if (searchFilter.SearchMethod.Equals(SearchMethod.Contains))
				{
					par = new DataConnectionSQLParameter("par1", System.Data.DbType.String, metaphone.ContainsSql('%'));
					sqlParameters.Add(par);
					sqlParameters.Add(new DataConnectionSQLParameter("par2", System.Data.DbType.String, metaphone.ContainsSql('%')));
				}
				else if (searchFilter.SearchMethod.Equals(SearchMethod.Exhaustive))
				{
					// Exhaustive falls back to a contains pattern here.
					par = new DataConnectionSQLParameter("par1", System.Data.DbType.String, metaphone.ContainsSql('%'));
					sqlParameters.Add(par);
					sqlParameters.Add(new DataConnectionSQLParameter("par2", System.Data.DbType.String, metaphone.ContainsSql('%')));
				}

				if (medicalConditionFilter.MedicalConditionIDType == null ||
					medicalConditionFilter.MedicalConditionIDType.Equals(MedicalConditionIDType.DXID) ||
					medicalConditionFilter.MedicalConditionIDType.Equals(MedicalConditionIDType.FDBDX))
				{
					dt = DataConnectionDIF4.GetInstance().ExecuteSQL("MedicalConditionPhoneticGALRITIX_Search", sqlParameters);
					processSearchResults(dt, medicalConditionFilter, medicalConditions);

					if (medicalConditionFilter.IncludeSynonymSearch)
					{
						// Same quote doubling as in Search, applied to the metaphone pattern.
						string likeValue = par.ParameterValue.ToString().Replace("'", "''");
						string sql = "select 0 as isexternalvocabulary, dxid " +
						"from galritix_medcond_synonym where " +
							"statuscode = '0' and (altdescsearchlong like '" + likeValue + "' or altdescsearchshort like '" + likeValue + "')";

						if (medicalConditionFilter.MedicalConditionSynonymType != null)
						{
							sql += " and nametypecode = '" + medicalConditionFilter.MedicalConditionSynonymType.CodeValue + "'";
						}

						dt = DataConnectionDIF4.GetInstance().ExecuteSQL("MedicalConditionSynonym_Search", sql);
						processSynonymSearchResults(dt, medicalConditions);
					} // include syn

				}
				else
				{
					List<DataConnectionSQLParameter> dcspParams = new List<DataConnectionSQLParameter>();
					DataConnectionSQLParameter par2 = new DataConnectionSQLParameter("par2", par.ParameterType, par.ParameterValue);
					DataConnectionSQLParameter par3 = new DataConnectionSQLParameter("par3", System.Data.DbType.String, medicalConditionFilter.MedicalConditionIDType.CodeValue);
					dcspParams.Add(par);
					dcspParams.Add(par2);
					dcspParams.Add(par3);
					dt = DataConnectionDIF4.GetInstance().ExecuteSQL("MedicalConditionPhoneticExternalVocabulary_Search", dcspParams);
					processSearchResults(dt, medicalConditionFilter, medicalConditions);
				}
				IUnivIDObject[] toReturn = medicalConditions.ToArray();
				return toReturn;
			} // SearchPhonetic


			// the dt passed in here is the result of running the search sql and we are building this method
			// based on the user supplied filters
			private void processSearchResults(DataTable dt, MedicalConditionFilter medicalConditionFilter,
				List<MedicalCondition> medicalConditions)
			{
				// For each row, the filter's id type picks the id column: FLD_DXID for DXID and
				// FDBDX, FLD_VOCABULARYID otherwise. The univID is rebuilt from the filter's type
				// code, and a cached instance is reused when present. Otherwise an instance is
				// built from the row itself, with no further query, and added to the cache with
				// PutLazy. Duplicate rows give duplicate entries.
				foreach (DataRow row in dt.Rows)
				{
					string vocabId = null;
					if (medicalConditionFilter.MedicalConditionIDType.Equals(MedicalConditionIDType.DXID) ||
						medicalConditionFilter.MedicalConditionIDType.Equals(MedicalConditionIDType.FDBDX))
					{
						vocabId = Utils.GetString(row, FLD_DXID);
					}
					else
					{
						vocabId = Utils.GetString(row, FLD_VOCABULARYID);
					}
					UnivID univID = buildUnivID(medicalConditionFilter.MedicalConditionIDType.CodeValue, vocabId);
					MedicalCondition mc = (MedicalCondition)getCache().GetItem(univID);
					if (null == mc)
					{
						mc = new MedicalCondition(row);
						getCache().PutLazy(mc);
					}
					medicalConditions.Add(mc);
				} // foreach(DataRow row in dt.Rows)
			} // ProcessSearchResults


			/// <summary>
			/// Synonym rows carry only a DXID in column 1, so each row is resolved as a DXID
			/// condition: from the cache first, otherwise through a full GetInstance load. A
			/// condition already in the list is not added again.
			/// </summary>
			private void processSynonymSearchResults(DataTable dt, List<MedicalCondition> medicalConditions)
			{
				foreach (DataRow row in dt.Rows)
				{
					string vocabId = Utils.GetString(row, FLD_DXID);
					UnivID univID = buildUnivID(MedicalConditionIDType.DXID.CodeValue, vocabId);
					MedicalCondition mc = (MedicalCondition)getCache().GetItem(univID);
					if (null == mc)
					{
						mc = MedicalCondition.GetInstance(univID);
						getCache().PutLazy(mc);
					}
					if (!medicalConditions.Contains(mc))
					{
						medicalConditions.Add(mc);
					}
				} // foreach(DataRow row in dt.Rows)
			}


			/// <summary>
			/// Exhaustive search. It fills a named SQL template from Utilities.GetSQLText with the
			/// clause that text.ExhaustiveSql builds over descsearchlong and runs it as text. It
			/// then optionally appends synonym matches, as Search does.
			/// </summary>
			private IUnivIDObject[] doExhaustiveSearch(SearchableText text,
				MedicalConditionFilter medicalConditionFilter)
			{
				List<MedicalCondition> medicalConditions = new List<MedicalCondition>();
				DataTable dt;
				string sqlStatement = "";

				if (medicalConditionFilter.MedicalConditionIDType == null ||
					medicalConditionFilter.MedicalConditionIDType.Equals(MedicalConditionIDType.DXID) ||
					medicalConditionFilter.MedicalConditionIDType.Equals(MedicalConditionIDType.FDBDX))
				{
					sqlStatement = Utilities.GetSQLText("MedicalConditionGALRITIX_Search_Exhaustive");
					sqlStatement = string.Format(sqlStatement, text.ExhaustiveSql('%', "descsearchlong"));

					dt = DataConnectionDIF4.GetInstance().ExecuteSQL("MedicalConditionGALRITIX_Search", sqlStatement);
					processSearchResults(dt, medicalConditionFilter, medicalConditions);

					// is syn search component there
					if (medicalConditionFilter.IncludeSynonymSearch)
					{
						// The synonym query reuses the same exhaustive clause against the synonym
						// table's descsearchlong column, limited to rows with statuscode 0.
						sqlStatement = "select 0 as isexternalvocabulary, dxid " +
								"from galritix_medcond_synonym where " + 
									"statuscode = '0' and " + text.ExhaustiveSql('%', "descsearchlong");

						if (medicalConditionFilter.MedicalConditionSynonymType != null)
						{
							sqlStatement += " and nametypecode = '" + medicalConditionFilter.MedicalConditionSynonymType.CodeValue + "'";
						}

						dt = DataConnectionDIF4.GetInstance().ExecuteSQL("MedicalConditionSynonym_Search_Exhaustive", sqlStatement);
						processSynonymSearchResults(dt, medicalConditions);
					} // syn search
				}
				else
				{
					sqlStatement = Utilities.GetSQLText("MedicalConditionExternalVocabulary_Search_Exhaustive");
					sqlStatement = string.Format(sqlStatement, text.ExhaustiveSql('%', "descsearchlong"),
						"'" + medicalConditionFilter.MedicalConditionIDType.CodeValue) + "'";

					// External results go through processSearchResults like the other paths, so
					// their ids are read from FLD_VOCABULARYID.
					dt = DataConnectionDIF4.GetInstance().ExecuteSQL("MedicalConditionExternalVocabulary_Search_Exhaustive", sqlStatement);
					processSearchResults(dt, medicalConditionFilter, medicalConditions);
				}
				IUnivIDObject[] toReturn = medicalConditions.ToArray();
				return toReturn;
			} // doExhaustiveSearch

			#endregion
		}
		#endregion
	}// class MedicalCondition
}// namespace BrimeDex.DIF4.Core
