using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Core.Interoperability;
using BrimeDex.DIF4.Screening;
using BrimeDex.DIF4.Screening.Dosing;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace BrimeDex.DIF4.Core {
  /// <summary>
  /// Provides access to all information pertaining to a dispensable
  /// </summary>
  [Serializable()]
  public sealed class DispensableDrug : GALRITIXDrugConceptBase, APIShared.IDispensable, Screening.IScreenableDrug, Screening.IScreenableAllergen {

    #region Constants and Fields

    /// <summary>
    /// Provides information about this object type in the UnivID system
    /// </summary>
    public static readonly UnivIDTypeSearchable UnividType = UnivIDTypeSearchable.Register("DISPDRUG", "Dispensable Drug", true, false, new Factory());
    /// <summary>
    /// This is a separate Factory instance from the one passed to Register above. Both read the
    /// same static cache.
    /// </summary>
    public static readonly UnivIDObjectFactorySearchableExtended UnividTypeExtended = new Factory();

    internal static readonly decimal GALRITIXDispensingCostItem;
    internal static readonly decimal GALRITIXDispensingCostAccessing;
    internal static readonly decimal GALRITIXDispensingCostSplit;

    private const int FLD_MEDID = 0;
    private const int FLD_DESCRIPTION = 1;
    private const int FLD_DESCRIPTION_TM = 2;
    private const int FLD_MNID = 3;
    private const int FLD_RTID = 4;
    private const int FLD_DFID = 5;
    private const int FLD_STRENGTH = 6;
    private const int FLD_STRENGTH_UOM = 7;
    private const int FLD_RMID = 8;
    private const int FLD_RDFMID = 9;
    private const int FLD_GCNSEQNO = 10;
    private const int FLD_GCNSEQNO_ASSIGNCODE = 11;
    private const int FLD_NAMETYPECODE = 12;
    private const int FLD_SINGLEINGREDIENTIND = 13;
    private const int FLD_MEDICALDEVICEIND = 14;
    private const int FLD_PIECECOUNT = 15;
    private const int FLD_PIECECOUNTSOURCECODE = 16;
    private const int FLD_STATUSCODE = 17;
    private const int FLD_HASPACKAGEDDRUGS = 18;
    private const int FLD_HASEQUIVPACKEDDRUGS = 19;
    private volatile List<ExternalVocabularyGALRITIXAssociated> externalVocabularyGALRITIXAssociated = new List<ExternalVocabularyGALRITIXAssociated>();
    private volatile List<Classification> classifications = new List<Classification>();
    private int drugNameID, routeID, doseFormID;
    private Multistring medStrength, medStrengthUOM;
    private int routedDrugID, routedDoseFormDrugID, gcnseqno;
    private string gcnseqnoAssignCode;
    private volatile List<IngredientStrength> ingredientStrengths = new List<IngredientStrength>();
    private volatile List<DispensableLabeler> dispensableLabelers = new List<DispensableLabeler>();
    private int pieceCount;
    private string pieceCountSourceCode;
    private volatile MeasuredAmount strength;
    private volatile IngredientStrengthTypeCode strengthTypeCode;
    private volatile IHICSeqNo strengthIngredient;
    private volatile bool hasEquivPackagedDrugsInd = false;
    private volatile List<DispensableDrug> equivalentItems = new List<DispensableDrug>();
    private volatile Dictionary<LanguageTypeCode, List<PatientCounselingMessage>> patientCounselingMessages = new Dictionary<LanguageTypeCode, List<PatientCounselingMessage>>();
    private volatile Dictionary<string, List<LabelWarning>> labelWarnings = new Dictionary<string, List<LabelWarning>>();
    private static object cqUomLock = new object();
    private volatile UnivIDSet genericDrugNames = new UnivIDSet();
    private volatile UnivIDSet replacementItems = new UnivIDSet();
    private volatile List<Screening.DrugDrugLink> drugDrugLinks = new List<Screening.DrugDrugLink>();
    private volatile List<Screening.DrugDrugLink> inactiveDrugDrugLinks = new List<Screening.DrugDrugLink>();
    private volatile bool areDispensableLabelersLoaded = false;
    private bool _cmmLoaded = false;
    //used for lblwnloading
    private object lblWnLock2 = new object();
    private object searchTermLock = new object();

    #endregion Constants and Fields

    #region Constructors & Factory

    static DispensableDrug() {
      // The cache is registered in the static constructor, so it exists before any GetInstance or
      // Factory call looks it up.
      Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
      // A missing or unparsable setting falls back to a fixed default: item 1, accessing 2, split
      // 3. TryParse leaves the field at zero on failure, so the fallback assignment is what sets
      // the default.
      if (!decimal.TryParse(Config.GetSetting("GALRITIX_DISPENSING_COST_ITEM"), out GALRITIXDispensingCostItem)) {
        GALRITIXDispensingCostItem = 1;
      }
      if (!decimal.TryParse(Config.GetSetting("GALRITIX_DISPENSING_COST_ACCESSING"), out GALRITIXDispensingCostAccessing)) {
        GALRITIXDispensingCostAccessing = 2;
      }
      if (!decimal.TryParse(Config.GetSetting("GALRITIX_DISPENSING_COST_SPLIT"), out GALRITIXDispensingCostSplit)) {
        GALRITIXDispensingCostSplit = 3;
      }
    }

    /// <summary>
    /// Constructor to create a dispensable from a data row using a UnivID based caching scheme
    /// </summary>
    /// <param name="row">an ADO.NET data row containing expected columns</param>
    /// <param name="offset">the index offset in the data row where we can find the expected columns</param>
    private DispensableDrug(DataRow row, int offset) : base(new UnivID("GALRITIX.DISPDRUG+" + Utils.GetString(row, offset)), new Multistring(Utils.GetString(row, offset + 1)), UnividType) {
      buildDispensableFromRow(row, offset);
    }

    /// <summary>
    /// Constructor to create a dispensable from a data row using a regular caching scheme
    /// </summary>
    /// <remarks>
    /// ASSUMES PROPER COLUMNS ARE PRESENT IN INSTANCE RETRIEVAL
    /// </remarks>
    /// <param name="row">an ADO.NET data row containing expected columns</param>
    internal DispensableDrug(DataRow row) : base(UnividType, row, UnividType) {
      buildDispensableFromRow(row, 0);
    }

    private void buildDispensableFromRow(DataRow row, int offset) {
      // NOTE: row ordering is important!
      string medDescTM = Utils.GetString(row, FLD_DESCRIPTION_TM + offset);
      if (!string.IsNullOrEmpty(medDescTM)) {
        this.Description.AddEntry(medDescTM, Utilities.APILocale, false, MultistringType.LongDescription, MultistringStandard.Tallman);
      }
      this.drugNameID = Utils.GetInt32(row, FLD_MNID + offset);
      this.routeID = Utils.GetInt32(row, FLD_RTID + offset);
      this.doseFormID = Utils.GetInt32(row, FLD_DFID + offset);
      this.routedDrugID = Utils.GetInt32(row, FLD_RMID + offset);
      this.routedDoseFormDrugID = Utils.GetInt32(row, FLD_RDFMID + offset);
      this.gcnseqno = Utils.GetInt32(row, FLD_GCNSEQNO + offset);
      this.gcnseqnoAssignCode = Utils.GetString(row, FLD_GCNSEQNO_ASSIGNCODE + offset);
      this.nameTypeCodeID = Utils.GetString(row, FLD_NAMETYPECODE + offset);
      this.singleIngredientInd = Utils.GetIndicator(row, FLD_SINGLEINGREDIENTIND + offset);
      this.medicalDeviceInd = Utils.GetIndicator(row, FLD_MEDICALDEVICEIND + offset);
      this.pieceCount = Utils.GetInt32(row, FLD_PIECECOUNT + offset);
      this.pieceCountSourceCode = Utils.GetString(row, FLD_PIECECOUNTSOURCECODE + offset);
      this.statusCodeValue = Utils.GetString(row, FLD_STATUSCODE + offset);
      this.hasPackagedDrugsInd = Utils.GetIndicator(row, FLD_HASPACKAGEDDRUGS + offset);
      this.hasEquivPackagedDrugsInd = Utils.GetIndicator(row, FLD_HASEQUIVPACKEDDRUGS + offset);
      string str = Utils.GetString(row, FLD_STRENGTH + offset);
      if (!string.IsNullOrEmpty(str)) {
        this.medStrength = new Multistring(str);
      }
      str = Utils.GetString(row, FLD_STRENGTH_UOM + offset);
      if (!string.IsNullOrEmpty(str)) {
        this.medStrengthUOM = new Multistring(str);
      }
      ExtendedPropertiesSQL = "DispensableDrug_GetExtendedProperties";
      DrugNameSourceCode = GALRITIXCode.GetInstance(21, Utils.GetString(row, "namesourcecode"));
      FederalDEAClassCode = GALRITIXCode.GetInstance(25, Utils.GetString(row, "reffederaldeaclasscode"));
      FederalLegendCode = GALRITIXCode.GetInstance(23, Utils.GetString(row, "reffederallegendcode"));
      GenericDrugNameCode = GALRITIXCode.GetInstance(26, Utils.GetString(row, "refgenericdrugnamecode"));
      GenericTherapeuticEquivalenceCode = GALRITIXCode.GetInstance(30, Utils.GetString(row, "refgenerictheraequivcode"));
      HasImagesIndicator = Utils.GetIndicator(row, "hasimagesind");
      InnovatorCode = GALRITIXCode.GetInstance(29, Utils.GetString(row, "refinnovatorcode"));
      MultipleSourceCode = GALRITIXCode.GetInstance(24, Utils.GetString(row, "refmultisourcecode"));
      ObsoleteDate = Utils.GetString(row, "obsoletedate");
      PrivateLabeledProductCode = GALRITIXCode.GetInstance(109, Utils.GetString(row, "refprivlabeledprodcode"));
      RepackagerCode = GALRITIXCode.GetInstance(84, Utils.GetString(row, "refrepackagercode"));
      TallManSourceCode = GALRITIXCode.GetInstance(120, Utils.GetString(row, "tm_sourcecode"));
      // This must run after the coded properties above are assigned, because it reads them to
      // build the flattened extended properties. If it ran earlier, every null check would skip
      // and only the images entry would be added.
      addFlattenedExtProps();
      // load gen names, we have gen ids here so we dont have to
      loadGenericDrugIDandDescription(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
    }

    private void addFlattenedExtProps() {
      // Each non-null code becomes one extended property holding its CodeValue. A null code,
      // meaning the column was empty or unmatched, adds nothing.
      if (DrugNameSourceCode != null) { ExtendedProperty ep = new ExtendedProperty(this.ID, 9013, 1, new Multistring(DrugNameSourceCode.CodeValue)); ExtendedProperties.Add(ep); }
      if (FederalDEAClassCode != null) { ExtendedProperty ep = new ExtendedProperty(this.ID, 9007, 1, new Multistring(FederalDEAClassCode.CodeValue)); ExtendedProperties.Add(ep); }
      if (FederalLegendCode != null) { ExtendedProperty ep = new ExtendedProperty(this.ID, 9002, 1, new Multistring(FederalLegendCode.CodeValue)); ExtendedProperties.Add(ep); }
      if (GenericDrugNameCode != null) { ExtendedProperty ep = new ExtendedProperty(this.ID, 9008, 1, new Multistring(GenericDrugNameCode.CodeValue)); ExtendedProperties.Add(ep); }
      if (GenericTherapeuticEquivalenceCode != null) { ExtendedProperty ep = new ExtendedProperty(this.ID, 9009, 1, new Multistring(GenericTherapeuticEquivalenceCode.CodeValue)); ExtendedProperties.Add(ep); }
      { ExtendedProperty ep = new ExtendedProperty(this.ID, 9010, 1, new Multistring(HasImagesIndicator ? "1" : "0")); ExtendedProperties.Add(ep); }
      if (InnovatorCode != null) { ExtendedProperty ep = new ExtendedProperty(this.ID, 9011, 1, new Multistring(InnovatorCode.CodeValue)); ExtendedProperties.Add(ep); }
      if (MultipleSourceCode != null) { ExtendedProperty ep = new ExtendedProperty(this.ID, 9012, 1, new Multistring(MultipleSourceCode.CodeValue)); ExtendedProperties.Add(ep); }
      if (ObsoleteDate != null) { ExtendedProperty ep = new ExtendedProperty(this.ID, 9003, 1, new Multistring(ObsoleteDate)); ExtendedProperties.Add(ep); }
      if (PrivateLabeledProductCode != null) { ExtendedProperty ep = new ExtendedProperty(this.ID, 9014, 1, new Multistring(PrivateLabeledProductCode.CodeValue)); ExtendedProperties.Add(ep); }
      if (RepackagerCode != null) { ExtendedProperty ep = new ExtendedProperty(this.ID, 9015, 1, new Multistring(RepackagerCode.CodeValue)); ExtendedProperties.Add(ep); }
      if (TallManSourceCode != null) { ExtendedProperty ep = new ExtendedProperty(this.ID, 9004, 1, new Multistring(TallManSourceCode.CodeValue)); ExtendedProperties.Add(ep); }
    }

    #endregion Constructors & Factory

    #region Utilities

    internal static List<DispensableDrug> toTypedList(List<IUnivIDObject> items) {
      List<DispensableDrug> dispensables = new List<DispensableDrug>();
      if (items != null) {
        foreach (IUnivIDObject item in items) {
          dispensables.Add((DispensableDrug)item);
        }
      }
      return dispensables;
    }

    private static ICache getCache() {
      return Cache.GetCache(UnividType);
    }

    #endregion Utilities

    #region GetInstance Methods

    /// <summary>
    /// Gets an instance of this object given an identifier
    /// </summary>
    public static DispensableDrug GetInstance(int id) {
      return (DispensableDrug)CodeDescription.GetInstance(UnividType, id);
    }

    public static DispensableDrug GetInstanceX(int id) {
      return (DispensableDrug)CodeDescription.GetInstanceX(UnividType, id);
    }

    /// <summary>
    /// Gets an instance of this object given an ADO.NET data row and an offset
    /// </summary>
    internal static DispensableDrug GetInstance(DataRow row, int offset) {
      // The lookup uses the integer id at offset. A new object is built from the row only on a
      // cache miss, so a cached instance wins even if the row holds newer values.
      DispensableDrug rv = (DispensableDrug)getCache().GetItem(new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, offset)));
      if (rv == null) {
        // Put stores the instance fully, unlike the PutLazy used for search results.
        getCache().Put(rv = new DispensableDrug(row, offset));
      }
      return rv;
    }

    private sealed class Factory : UnivIDObjectFactorySearchableExtended {
      public override UnivIDDomain UnivIDDomain { get { return UnivIDDomain.GALRITIX; } }

      public override IUnivIDObject GetInstance(UnivID univID) {
        // A UnivID from another domain yields null without touching the cache or the database.
        if (!univID.Domain.Equals(UnivIDDomain)) return null;
        DispensableDrug instance = (DispensableDrug)getCache().GetItem(univID);
        if (instance == null) {
          DataConnectionSQLParameter parm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, univID.IDAsInt);
          using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableDrug_Load", parm)) {
            // Only the first row is used. An empty result leaves instance null, and the caller
            // receives null.
            if (results.Rows.Count > 0) getCache().Put(instance = new DispensableDrug(results.Rows[0]));
          }
        }
        return instance;
      }

      private DispensableDrug[] processSearchResults(SearchableText text, SearchMethod searchMethod) {
        List<DispensableDrug> rvs = new List<DispensableDrug>();
        if (text.IsMeaningful) {
          string whereClause = "";
          if (searchMethod.Equals(SearchMethod.TextEquals)) {
            // Doubling single quotes keeps the text inside the SQL literal. For example, ab'c
            // becomes ab''c.
            whereClause = string.Format("descsearch = '{0}'", text.ToString().Replace("'", "''"));
          } else if (searchMethod.Equals(SearchMethod.StartsWith)) {
            whereClause = string.Format("descsearch like '{0}'", text.StartsWithSql('%'));
          } else if (searchMethod.Equals(SearchMethod.Contains)) {
            whereClause = string.Format("descsearch like '{0}'", text.ContainsSql('%'));
          } else if (searchMethod.Equals(SearchMethod.Exhaustive)) {
            whereClause = text.ExhaustiveSql('%', "descsearch");
          }
          string sql = Utilities.GetSQLText("DispensableDrug_Search");
          // The SQL template's {0} receives the where clause. A search method outside the four
          // handled leaves the clause empty, and the template then gets an empty string.
          using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableDrug_Search", string.Format(sql, whereClause))) {
            foreach (DataRow row in results.Rows) {
              UnivID univid = new UnivID(Utils.GetString(row, "univid"));
              DispensableDrug instance = (DispensableDrug)getCache().GetItem(univid);
              if (instance == null) {
                // Search can return many rows. PutLazy stores the instance without loading its
                // full data at once.
                getCache().PutLazy(instance = new DispensableDrug(row));
              } //needed to load many diffs during search
              rvs.Add(instance);
            }
          }
        }
        return rvs.ToArray();

      }

      private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod) {
        List<DispensableDrug> rvs = new List<DispensableDrug>();
        if (metaphone.IsMeaningful) {
          string whereClause = "";
          if (searchMethod.Equals(SearchMethod.TextEquals)) {
            // Same flow as the text search, but it matches the phonetic column altdescsearch
            // against the metaphone form.
            whereClause = string.Format("altdescsearch = '{0}'", metaphone.ToString().Replace("'", "''"));
          } else if (searchMethod.Equals(SearchMethod.StartsWith)) {
            whereClause = string.Format("altdescsearch like '{0}'", metaphone.StartsWithSql('%'));
          } else if (searchMethod.Equals(SearchMethod.Contains)) {
            whereClause = string.Format("altdescsearch like '{0}'", metaphone.ContainsSql('%'));
          } else if (searchMethod.Equals(SearchMethod.Exhaustive)) {
            whereClause = metaphone.ExhaustiveSql('%', "altdescsearch");
          }
          string sql = Utilities.GetSQLText("DispensableDrugPhonetic_Search");
          using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableDrugPhonetic_Search", string.Format(sql, whereClause))) {
            foreach (DataRow row in results.Rows) {
              UnivID univid = new UnivID(Utils.GetString(row, "univid"));
              DispensableDrug instance = (DispensableDrug)getCache().GetItem(univid);
              if (instance == null) {
                getCache().PutLazy(instance = new DispensableDrug(row));
              } //needed to load many diffs during search
              rvs.Add(instance);
            }
          }
        }
        return rvs.ToArray();

      }

      #region New Search
      protected internal override IUnivIDObject[] Search(SearchableText text, SearchFilter searchFilter, ConceptFilterBase conceptFilterBase) {
        List<DispensableDrug> rvs = new List<DispensableDrug>();
        DispensableDrugFilter filter = (DispensableDrugFilter)conceptFilterBase;
        if (text.IsMeaningful) {
          // Description matches come first. Search-term matches are appended afterwards, and only
          // those not already present, so the order stays description results, then new term
          // results.
          rvs.AddRange(processSearchResults(text, searchFilter.SearchMethod));
          if (filter.IncludeSearchTerms) {
            StringBuilder sql = new StringBuilder();
            string whereClause = "";
            if (searchFilter.SearchMethod.Equals(SearchMethod.TextEquals)) {
              // Search terms are matched on textsearch, a different column from the descsearch
              // used for descriptions.
              whereClause = string.Format("textsearch = '{0}'", text.ToString().Replace("'", "''"));
            } else if (searchFilter.SearchMethod.Equals(SearchMethod.StartsWith)) {
              whereClause = string.Format("textsearch like '{0}'", text.StartsWithSql('%'));
            } else if (searchFilter.SearchMethod.Equals(SearchMethod.Contains)) {
              whereClause = string.Format("textsearch like '{0}'", text.ContainsSql('%'));
            } else if (searchFilter.SearchMethod.Equals(SearchMethod.Exhaustive)) {
              whereClause = text.ExhaustiveSql('%', "textsearch");
            }
            sql.AppendFormat(Utilities.GetSQLText("DispensableDrug_SearchTerm_Search"), whereClause);
            processSearchTermResults(ref rvs, filter, sql);
          }

        }
        return rvs.ToArray();
      }

      protected internal override IUnivIDObject[] SearchPhonetic(Metaphone metaphone, SearchFilter searchFilter, ConceptFilterBase conceptFilterBase) {
        List<DispensableDrug> rvs = new List<DispensableDrug>();
        DispensableDrugFilter filter = (DispensableDrugFilter)conceptFilterBase;
        if (metaphone.IsMeaningful) {
          // The cast succeeds because searchMetaphone builds its array from a
          // List<DispensableDrug>.
          rvs.AddRange((DispensableDrug[])searchMetaphone(metaphone, searchFilter.SearchMethod));
          if (filter.IncludeSearchTerms) {
            StringBuilder sql = new StringBuilder();
            string whereClause = "";
            if (searchFilter.SearchMethod.Equals(SearchMethod.TextEquals)) {
              // The phonetic search-term column is alttextsearch, matching the metaphone form
              // rather than the text.
              whereClause = string.Format("alttextsearch = '{0}'", metaphone.ToString().Replace("'", "''"));
            } else if (searchFilter.SearchMethod.Equals(SearchMethod.StartsWith)) {
              whereClause = string.Format("alttextsearch like '{0}'", metaphone.StartsWithSql('%'));
            } else if (searchFilter.SearchMethod.Equals(SearchMethod.Contains)) {
              whereClause = string.Format("alttextsearch like '{0}'", metaphone.ContainsSql('%'));
            } else if (searchFilter.SearchMethod.Equals(SearchMethod.Exhaustive)) {
              whereClause = metaphone.ExhaustiveSql('%', "alttextsearch");
            }
            sql.AppendFormat(Utilities.GetSQLText("DispensableDrug_SearchTerm_Search"), whereClause);
            processSearchTermResults(ref rvs, filter, sql);
          }

        }
        return rvs.ToArray();

      }

      /// <summary>
      /// The filters are appended with AND after the formatted template, so the template must end
      /// where extra AND conditions can follow.
      /// </summary>
      private void processSearchTermResults(ref List<DispensableDrug> rvs, DispensableDrugFilter filter, StringBuilder sql) {
        #region Non Medical Supplies Filter
        if (!filter.IncludeMedicalSupplies) {
          // When supplies are excluded, only rows with medicalsupplyind = 0 remain.
          sql.AppendLine(" AND medicalsupplyind = 0 ");
        }
        #endregion Non Medical Supplies Filter
        #region Search Term Filter
        // The Count check keeps the comma trim below from cutting into the SQL when the list is
        // empty. For example, type codes 7 and 8 produce " AND searchtermtypecd IN (7,8)".
        if (filter.DispensableDrugSearchTermTypes.Count > 0) {
          sql.AppendLine(" AND searchtermtypecd IN (");
          foreach (DispensableDrugSearchTermType searchTermType in filter.DispensableDrugSearchTermTypes) {
            // CodeValue is written into the IN list unquoted, so each code value must be a numeric
            // literal.
            sql.Append(searchTermType.CodeValue);
            sql.Append(",");
          }
          sql.Remove(sql.Length - 1, 1); //remove last ,
          sql.Append(")");
        }
        #endregion Search Term Filter
        using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableDrug_SearchTerm", sql.ToString())) {
          foreach (DataRow row in results.Rows) {
            UnivID univid = new UnivID(Utils.GetString(row, "univid"));
            DispensableDrug instance = (DispensableDrug)getCache().GetItem(univid);
            if (instance == null) {
              getCache().PutLazy(instance = new DispensableDrug(row));
            } //needed to load many diffs during search
            // Contains uses instance equality. Cached instances are shared, so a drug already
            // found by description is not added twice.
            if (!rvs.Contains(instance)) {
              rvs.Add(instance);
            }
          }
        }
      }
      #endregion New Search
    }

    #endregion GetInstance Methods

    #region Properties

    public BrimeDex.APIShared.Content.DosageForm DoseForm => BrimeDex.APIShared.Content.DosageForm.GetInstance(doseFormID);

    /// <summary>
    /// Gets the concept representation for the drug name information for this drug in the form of a DrugName object
    /// </summary>
    public DrugName DrugName => DIF4.Core.DrugName.GetInstance(drugNameID);

    /// <summary>
    /// Gets the DrugName + ClinicalRoute data in the form of a RoutedDrug object
    /// </summary>
    public RoutedDrug RoutedDrug => DIF4.Core.RoutedDrug.GetInstance(routedDrugID);

    /// <summary>
    /// Gets the DrugName + ClinicalRoute + DosageForm relationship in the form of a RoutedDoseFormDrug object
    /// </summary>
    public RoutedDoseFormDrug RoutedDoseFormDrug => DIF4.Core.RoutedDoseFormDrug.GetInstance(routedDoseFormDrugID);

    /// <summary>
    /// Gets a DispensableGeneric object representing the logical dispensable generic to which this DispensableDrug belongs
    /// </summary>
    public DispensableGeneric DispensableGeneric => DIF4.Core.DispensableGeneric.GetInstance(gcnseqno);

    /// <summary>
    /// Gets an object representing the DispensableGeneric logic that was used to create this DispensableDrug's grouping
    /// </summary>
    public GALRITIXCode DispensableGenericAssignmentCode => GALRITIXCode.GetInstance(143, gcnseqnoAssignCode);

    /// <summary>
    /// Gets as much of a description of a drug's strength as is available.
    /// </summary>
    /// <remarks>When available, this contains the strength from the label of a drug as well as its unit, which is also from the label of the drug.
    /// This is not sufficient alone for computational manipulations but is provided for display purposes without relying on any GALRITIX codes.</remarks>
    public Multistring MedStrength => medStrength;

    /// <summary>
    /// Gets as much of a description of the unit of measure of a drug's strength as is available.
    /// </summary>
    /// <remarks>When available, this contains the unit from the label of a drug's strength.
    /// This is not sufficient alone for computational manipulations but is provided for display purposes without relying on any GALRITIX codes.</remarks>
    public Multistring MedStrengthUnit => medStrengthUOM;

    /// <summary>
    /// Gets the clinical route for this drug. Possible values and meanings can be determined by the GetAllClinicalRoutes method on the ClinicalRoute class for all values in the source data. This specific drug's value can differ.
    /// </summary>
    /// <remarks>NOTE: NDDF PLUS FILE SPECIAL: This value will not be populated if this object is from an NDDF PLUS medical device, it will be populated from this property though.</remarks>
    public ClinicalRoute Route => ClinicalRoute.GetInstance(routeID);

    /// <summary>
    /// Gets the access cost for this Item
    /// </summary>
    public decimal AccessCost => GALRITIXDispensingCostAccessing;

    /// <summary>
    /// Gets the code for the name source associated with this dispensable
    /// </summary>
    public GALRITIXCode DrugNameSourceCode { get; private set; }

    /// <summary>
    /// Gets the DEA class for this dispensable
    /// </summary>
    public GALRITIXCode FederalDEAClassCode { get; private set; }

    /// <summary>
    /// Gets the federal legend code representing the legal status of the drug described by this dispensable concept
    /// </summary>
    public GALRITIXCode FederalLegendCode { get; private set; }

    /// <summary>
    /// Gets the overall generic drug name code
    /// </summary>
    public GALRITIXCode GenericDrugNameCode { get; private set; }

    /// <summary>
    /// Gets the overall generic therapeutic equivalence code
    /// </summary>
    public GALRITIXCode GenericTherapeuticEquivalenceCode { get; private set; }

    /// <summary>
    /// Gets the code indicating if images are available for viewing/downloading
    /// </summary>
    public bool HasImagesIndicator { get; private set; }

    /// <summary>
    /// Gets the non-generic indicator for the manufacturer of the product
    /// </summary>
    public GALRITIXCode InnovatorCode { get; private set; }

    /// <summary>
    /// Gets the aggregate multiple source code for the dispensable
    /// </summary>
    public GALRITIXCode MultipleSourceCode { get; private set; }

    /// <summary>
    /// Currently unused
    /// </summary>
    public string ObsoleteDate { get; private set; }

    /// <summary>
    /// Gets the private label code for the product
    /// </summary>
    public GALRITIXCode PrivateLabeledProductCode { get; private set; }

    /// <summary>
    /// Gets the repackager code for the product
    /// </summary>
    public GALRITIXCode RepackagerCode { get; private set; }

    /// <summary>
    /// Gets the Tall Man source code for the product
    /// </summary>
    public GALRITIXCode TallManSourceCode { get; private set; }

    #endregion Properties

    #region Methods
    /// <summary>
    /// Gets an NDDF+ specific ingredient strength descriptor for the given ingredient
    /// </summary>
    /// <remarks>If the NDDF+ product data is not available in this GALRITIX data file receipt, this method will always return a null result.</remarks>
    /// <param name="ingredient">an ingredient of the dispensable drug of interest</param>
    /// <returns>a non-null instance of the description with more information regarding the strength of the given ingredient</returns>
    public IngredientStrength GetNDDFIngredientStrength(IHICSeqNo ingredient) {
      // With a null ingredient, the single strength is returned only when exactly one exists. With
      // several strengths, or none, null is returned.
      IngredientStrength[] ingredientStrengths = GetNDDFIngredientStrength();
      if (ingredient == null && ingredientStrengths.Length == 1) { return ingredientStrengths[0]; }
      if (ingredient == null) {
        return null;
      }
      for (int indx = 0; indx < ingredientStrengths.Length; indx++) {
        // Strengths that have no NDDFHICSeqNo are skipped rather than compared.
        if (ingredientStrengths[indx].NDDFHICSeqNo != null && ingredient.Equals(ingredientStrengths[indx].NDDFHICSeqNo)) {
          return ingredientStrengths[indx];
        }
      }
      return null;
    }
    /// <summary>
    /// Gets NDDF specific ingredient strength descriptors for this dispensable drug
    /// </summary>
    /// <remarks>If the NDDF+ product data is not available in this GALRITIX data file receipt, this method will always return a zero length array.</remarks>
    /// <returns>an array of strength description strucutres that contain tagged information of value for the strength of the drug.</returns>
    public IngredientStrength[] GetNDDFIngredientStrength() {
      // Emptiness stands for "not loaded". If the query returns no rows, the list stays empty and
      // the query runs again on the next call.
      if (ingredientStrengths.Count == 0) {
        DataConnectionSQLParameter parm = new DataConnectionSQLParameter("par1", DbType.Int32, gcnseqno);
        using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableGeneric_GetIngredientStrengths", parm)) {
          lock (ingredientStrengths) {
            // The list is replaced, not filled in place. Threads that captured the old list as
            // their lock object may still be inside it.
            if (ingredientStrengths.Count == 0) ingredientStrengths = Utilities.GetIngredientStrengthFromDataRow(results.Rows);
          }
        }
      }
      return ingredientStrengths.ToArray();
    }

    public object GroupBy() { return RoutedDoseFormDrug; }

    public bool HasEquivalentPackagedDrugs { get { return hasEquivPackagedDrugsInd; } }

    /// <summary>
    /// The cost to label/package the item.
    /// </summary>
    public decimal ItemCost => GALRITIXDispensingCostItem;

    /// <summary>
    /// The number of pieces inside the package.
    /// </summary>
    public int PieceCount => pieceCount;

    /// <summary>
    ///The code reflecting the source of piece count.
    /// </summary>
    public CodeDescription PieceCountSourceCode => GALRITIXCode.GetInstance(142, pieceCountSourceCode);

    /// <summary>
    /// Gets the split cost
    /// </summary>
    public decimal SplitCost => GALRITIXDispensingCostSplit;

    /// <summary>
    /// Gets a numersic strength value and associated unit of measure where possible. This value being unavailable does not indicate that the drug is not a medicinal.
    /// </summary>
    /// <remarks>
    /// When provided, this description is NDDF computable and can be used for calculations and strength range comparison.
    /// </remarks>
    public MeasuredAmount Strength {
      get {
        // Reading StrengthTypeCode triggers the lazy strength load that also sets strength.
        IngredientStrengthTypeCode code = StrengthTypeCode; //making sure its loaded
        return strength;
      }
    }
    /// <summary>
    /// Gets a numeric range of strength values and associated unit of measure where possible. These values being unavailable does not indicate that the drug 
    /// is not a medicinal or that a numeric strength is not defined. See the notes for <see cref="BrimeDex.APIShared.MeasuredAmountColumn"/> for more information.
    /// </summary>
    /// <remarks>
    /// When provided, this description is NDDF computable and can be used for calculations and strength range comparison.
    /// </remarks>
    /// <value>This property returns a non-null object if a minimum range for this drug's strength is available, or null otherwise.</value>
    [Obsolete("This property is not recommended for use.")]
    public MeasuredAmount StrengthRangeMin { get; private set; }
    /// <summary>
    /// Gets a numeric range of strength values and associated unit of measure where possible. These values being unavailable does not indicate that the drug 
    /// is not a medicinal or that a numeric strength is not defined. See the notes for <see cref="BrimeDex.APIShared.MeasuredAmountColumn"/> for more information.
    /// </summary>
    /// <value>This property returns a non-null  object if a maximum range for this drug's strength is available, or null otherwise.</value>
    [Obsolete("This property is not recommended for use.")]
    public MeasuredAmount StrengthRangeMax { get; private set; }

    /// <summary>
    /// Gets the type code describing the type of strength that was found for the dispensable.
    /// </summary>
    /// <remarks>
    /// Possible values are (0) No Strength, (1) Single Strength, (2) Maximum Strength Up To, (3) Range Of Strength.
    /// This depends entirely on the availability of strength information in NDDF Plus and cannot be accurately derived from NDDF Basic
    /// </remarks>
    public IngredientStrengthTypeCode StrengthTypeCode {
      get {
        // A null code means not yet resolved. The resolve passes no ingredient and the still-null
        // code.
        if (strengthTypeCode == null) { SetStrengthFromIngredientStrength(null, strengthTypeCode); }
        return strengthTypeCode;
      }
    }

    /// <summary>
    /// Gets the ingredient that has an associated strength that was found.
    /// </summary>
    /// <remarks>
    /// Possible values are (0) No Strength, or HICSEQNO if a strength was found.
    /// </remarks>
    public IHICSeqNo StrengthIngredient {
      get {
        IngredientStrengthTypeCode code = StrengthTypeCode; //making sure its loaded
        return strengthIngredient;
      }
    }

    internal void SetStrengthFromIngredientStrength(IHICSeqNo ingredient, IngredientStrengthTypeCode typeCodeToFind) {
      // The returned array is positional: 0 is strength, 1 is type code, 2 is ingredient, 3 is
      // range min, 4 is range max. Slots 0 and 2–4 may be null. Slot 1 is cast without a null
      // check.
      object[] objs = Utilities.GetMostAppropiateNDDFIngredientStrength(this, typeCodeToFind, ingredient);
      this.strength = objs[0] != null ? (MeasuredAmount)objs[0] : null;
      this.strengthTypeCode = (IngredientStrengthTypeCode)objs[1];
      this.strengthIngredient = objs[2] != null ? (Ingredient)objs[2] : null;
      this.StrengthRangeMin = objs[3] != null ? (MeasuredAmount)objs[3] : null;
      this.StrengthRangeMax = objs[4] != null ? (MeasuredAmount)objs[4] : null;
    }

    /// <summary>
    /// Gets a listing of branded packaged drugs associated with this dispensable
    /// </summary>
    /// <returns></returns>
    public PackagedDrug[] GetPackagedDrugs() {
      // This is a double-checked load. The flag is checked outside the lock for speed and again
      // inside, so only one thread runs the query.
      if (!arePackagedDrugsLoaded) {
        lock (packagedDrugs) {
          if (!arePackagedDrugsLoaded) {
            DataConnectionSQLParameter parm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
            using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableDrug_GetPackagedDrugs", parm)) {
              foreach (DataRow row in results.Rows) {
                PackagedDrug pd = null;
                UnivID univid = new UnivID(UnivIDDomain.GALRITIX, PackagedDrug.UnividType, Utils.GetString(row, 0));
                pd = (PackagedDrug)PackagedDrug.getCache().GetItem(univid);
                if (pd == null) {
                  pd = new PackagedDrug(row);
                  // Packaged drugs are cached lazily because callers seldom need their full data.
                  PackagedDrug.getCache().PutLazy(pd); //dont want to have to load immediately as it is not often needed
                }
                packagedDrugs.Add(pd);
              }
              arePackagedDrugsLoaded = true;
            }
          }
          // The prefetch sits inside the outer flag check, so it runs only for callers that found
          // the list unloaded, not on later calls.
          List<IUnivIDObject> uniObjs = new List<IUnivIDObject>();
          uniObjs.AddRange(packagedDrugs);
          PreFetchExtendedPropertyLoader.PreFetchExtendedProperties(uniObjs, "PackagedDrug_PreFetchExtendedProperties", 5, false);
        }
      }
      return packagedDrugs.ToArray();
    }

    /// <summary>
    /// Gets all available patient counseling message text for this drug
    /// </summary>
    /// <param name="languagePreference"></param>
    /// <returns></returns>
    public PatientCounselingMessage[] GetPatientCounselingMessages(LanguageTypeCode languagePreference) {
      List<PatientCounselingMessage> values = new List<PatientCounselingMessage>();
      // The flag is set after the assignment inside the lock, so a second thread waiting on the
      // lock skips the reload.
      if (!_cmmLoaded) {
        lock (patientCounselingMessages) {
          if (!_cmmLoaded) {
            patientCounselingMessages = PatientCounselingMessageLoader.getPatientCounselingMessages(ID);
          }
          _cmmLoaded = true;
        }
      }
      // A null preference defaults to US English. A language with no messages yields an empty
      // array, not null.
      if (languagePreference == null) { languagePreference = LanguageTypeCode.US_English; }
      if (patientCounselingMessages.ContainsKey(languagePreference)) { values = patientCounselingMessages[languagePreference]; }
      return values.ToArray();
    }

    /// <summary>
    /// Gets all available label warning message text for this drug
    /// </summary>
    /// <param name="languagePreference"></param>
    /// <returns></returns>
    public LabelWarning[] GetLabelWarnings(LanguageTypeCode languagePreference) {
      // The default is applied before the cache key is built, so a null preference and explicit US
      // English share one cache entry.
      if (languagePreference == null) { languagePreference = LanguageTypeCode.US_English; }
      LabelWarning[] lblWarnings = null;
      lock (lblWnLock2) {
        // The key is the ID text, then "-LBLWN", then the language code value. Each
        // drug-and-language pair is cached separately.
        string cacheKey = ID.ToString() + "-LBLWN" + languagePreference.CodeValue;
        lblWarnings = (LabelWarning[])Cache.GetCache(LabelWarning.CACHE_TYPE).GetItem(cacheKey);
        if (lblWarnings == null) {
          List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>(2);
          parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.String, ID.ToString()));
          // The language CodeValue must parse as an integer, or Convert.ToInt32 throws.
          parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", System.Data.DbType.Int32, Convert.ToInt32(languagePreference.CodeValue)));
          using (DataTable lblWnIDs = DataConnectionDIF4.GetInstance().ExecuteSQL("LabelWarning_LoadFromDrug", parms)) {
            List<LabelWarning> lblWarningsList = new List<LabelWarning>(lblWnIDs.Rows.Count);
            foreach (DataRow row in lblWnIDs.Rows) {
              lblWarningsList.Add(LabelWarning.GetInstance(Utils.GetString(row, "lblwid"), ID, languagePreference));
            }
            lblWarnings = lblWarningsList.ToArray();
            // An empty result is cached as a zero-length array, which is not null, so the query
            // does not repeat for that key.
            Cache.GetCache(LabelWarning.CACHE_TYPE).Put(cacheKey, lblWarnings);
          }
        }
        return lblWarnings;
      }

    }

    /// <summary>
    /// Gets a list of similar DispensableItems
    /// </summary>
    /// <returns></returns>
    public DispensableDrug[] GetEquivalentItems() {
      // The whole method runs under the lock, including the prefetch and the copy, so every call
      // serializes on this list.
      lock (equivalentItems) {
        if (!areEquivalentItemsLoaded) {
          List<DataConnectionSQLParameter> parm = new List<DataConnectionSQLParameter>();
          parm.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt));
          // The same id is bound to two parameters because the query refers to it twice.
          parm.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.Int32, this.ID.IDAsInt));
          using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableDrug_GetEquivalentItems", parm)) {
            foreach (DataRow row in results.Rows) {
              DispensableDrug dis = null;
              // The id is read as an integer from column 0, while packaged drug ids are read as
              // strings.
              UnivID univid = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, 0));
              dis = (DispensableDrug)getCache().GetItem(univid);
              if (dis == null) {
                dis = new DispensableDrug(row);
                getCache().PutLazy(dis);
              } //needed to load many diffs during search
              equivalentItems.Add(dis);
            }
            areEquivalentItemsLoaded = true;
          }
        }
        List<IUnivIDObject> uniObjs = new List<IUnivIDObject>();
        uniObjs.AddRange(equivalentItems);
        // The prefetch runs on every call, not only after the first load.
        PreFetchExtendedPropertyLoader.PreFetchExtendedProperties(uniObjs, "DispensableDrug_PreFetchExtendedProperties", 5, true);
        return equivalentItems.ToArray();
      }
    }

    /// <summary>
    /// Returns a listing of the packages that could represent these dispensable items
    /// </summary>
    /// <returns></returns>
    public PackagedDrug[] GetEquivalentPackagedDrugs() {
      lock (equivalentPackagedDrugs) {
        if (!areEquivalentPackagedDrugsLoaded) {
          DataConnectionSQLParameter parm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
          using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableDrug_GetEquivalentPackagedDrugs", parm)) {
            foreach (DataRow row in results.Rows) {
              PackagedDrug pd = null;
              UnivID univid = new UnivID(UnivIDDomain.GALRITIX, PackagedDrug.UnividType, Utils.GetString(row, 0));
              pd = (PackagedDrug)PackagedDrug.getCache().GetItem(univid);
              if (pd == null) {
                pd = new PackagedDrug(row);
                PackagedDrug.getCache().PutLazy(pd); //dont want to have to load immediately as it is not often needed
              }
              equivalentPackagedDrugs.Add(pd);
            }
            areEquivalentPackagedDrugsLoaded = true;
          }
        }
        List<IUnivIDObject> uniObjs = new List<IUnivIDObject>();
        uniObjs.AddRange(equivalentPackagedDrugs);
        PreFetchExtendedPropertyLoader.PreFetchExtendedProperties(uniObjs, "PackagedDrug_PreFetchExtendedProperties", 5, false);
        // The returned array is a copy, so callers cannot change the cached list.
        return equivalentPackagedDrugs.ToArray();
      }
    }

    /// <summary>
    /// Returns the generic drug names associated with this drug
    /// </summary>
    /// <returns></returns>
    public DrugName[] GetGenericDrugNames() {
      if (!areDrugNamesLoaded) {
        lock (genericDrugNames) {
          if (!areDrugNamesLoaded) {
            // The set is replaced by the loader's result, so names seeded from the constructor row
            // are not merged in.
            genericDrugNames = DrugName.getGenericDrugNames(this.ID);
            areDrugNamesLoaded = true;
          }
        }
      }
      DrugName[] rvs = new DrugName[genericDrugNames.Count];
      genericDrugNames.GetInstances().CopyTo(rvs, 0);
      return rvs;
    }

    /// <summary>
    /// Returns a list of other drugs that are viable replacements for this one
    /// </summary>
    /// <returns></returns>
    public DispensableDrug[] GetReplacementDrugs() {
      DispensableDrug[] rvs = null;
      lock (replacementItems) {
        if (!areReplacementDrugsLoaded) {
          // AddAll merges into the existing set, so items already present stay.
          replacementItems.AddAll(ReplacementItemLoader.getReplacementItems(this.ID));
          areReplacementDrugsLoaded = true;
        }
        rvs = new DispensableDrug[replacementItems.Count];
        // The copy happens under the lock, so Count and the copy see the same set.
        replacementItems.GetInstances().CopyTo(rvs, 0);
        return rvs;
      }
    }

    /// <summary>
    /// Gets the dispensable generics associated with this dispensable
    /// </summary>
    /// <returns></returns>
    public override DispensableGeneric[] GetDispensableGenerics() {
      if (!areDispensableGenericsLoaded) {
        lock (dispensableGenerics) {
          if (!areDispensableGenericsLoaded) {
            DataConnectionSQLParameter parm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
            using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableDrug_GetDispensableGenerics", parm)) {
              foreach (DataRow row in results.Rows) {
                UnivID univid = new UnivID(Convert.ToString(row["univid"]));
                // Generics go into their own type's cache with Put, not PutLazy, so they are
                // stored as fully loaded.
                DispensableGeneric dispGn = (DispensableGeneric)BrimeDex.APIShared.Cache.GetCache(DispensableGeneric.UnividType).GetItem(univid);
                if (dispGn == null) {
                  dispGn = new DispensableGeneric(row);
                  BrimeDex.APIShared.Cache.GetCache(DispensableGeneric.UnividType).Put(dispGn);
                }
                dispensableGenerics.Add(dispGn);
              }
              areDispensableGenericsLoaded = true;
            }
          }
        }
      }
      return dispensableGenerics.ToArray();
    }

    /// <summary>
    /// Gets the list of dispensable labeler codes, corporate names and divisions.
    /// </summary>
    /// <remarks>
    /// This data is not GALRITIX api standard format due to the requirements of this property.
    /// </remarks>
    /// <returns></returns>
    public DispensableLabeler[] GetLabelers() {
      if (!areDispensableLabelersLoaded) {
        lock (dispensableLabelers) {
          if (!areDispensableLabelersLoaded) {
            DataConnectionSQLParameter parm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
            using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableDrug_GetDispensableLabelers", parm)) {
              foreach (DataRow row in results.Rows) {
                // Labelers are built per row with this drug's ID and are not cached outside this
                // list.
                dispensableLabelers.Add(new DispensableLabeler(this.ID, row));
              }
              areDispensableLabelersLoaded = true;
            }
          }
        }
      }
      return dispensableLabelers.ToArray();
    }

    ///<summary>
    ///Gets the list of duplication therapy classes associated with this Dispensable
    ///</summary>
    public DuplicateTherapyClass[] GetDuplicateTherapyClasses() { return ClinicalIDLoader.getDTClasses(GetClinicalIds()); }

    /// <summary>
    /// Gets the list of drug food records related to the controlled substance drug food text
    /// </summary>
    /// <returns></returns>
    public DrugFoodRecord[] GetDrugFoodInteractions(DrugFoodSignificanceCode significanceFilter = null) {
      // add matching significant codes
      List<DrugFoodSignificanceCode> significantMatches = new List<DrugFoodSignificanceCode>();
      if (significanceFilter != null) {
        significantMatches.Add(significanceFilter);
        // The filter is inclusive upward. "Significant" also matches more and most significant,
        // "More significant" also matches most, and "Most significant" matches only itself. Any
        // other text matches only the filter's own value.
        switch (significanceFilter.ToString()) {
          case "Significant":
            significantMatches.Add(DrugFoodSignificanceCode.MoreSignificant);
            significantMatches.Add(DrugFoodSignificanceCode.MostSignificant);
            break;
          case "More significant":
            significantMatches.Add(DrugFoodSignificanceCode.MostSignificant);
            break;
          case "Most significant":
            break;
        }
      }
      // end add matching significant codes
      List<DrugFoodRecord> matches = new List<DrugFoodRecord>();
      // With no filter, every record is returned.
      foreach (DrugFoodRecord rv in ClinicalIDLoader.getDFRecords(GetClinicalIds())) {
        //see if we need to filter first
        if (significanceFilter == null || significantMatches.Contains(rv.SignificanceCode)) {
          matches.Add(rv);
        }
      }
      return matches.ToArray();
    }
    ///<summary> Gets the list of geriatric precaution records related to this active ingredient</summary>
    public GeriatricRecord[] GetPrecautionsGeriatric(GeriatricSeverityCode severityFilter = null) {
      // add matching codes
      List<GeriatricSeverityCode> matches = new List<GeriatricSeverityCode>();
      if (severityFilter != null) {
        matches.Add(severityFilter);
        // Code "2" also matches Contraindication. Code "1" and any other value match only
        // themselves.
        switch (severityFilter.CodeValue) {
          case "1":
            break;
          case "2":
            matches.Add(GeriatricSeverityCode.Contraindication);
            break;
        }
      }
      // end add matching significant codes
      List<GeriatricRecord> records = new List<GeriatricRecord>();
      foreach (GeriatricRecord rv in ClinicalIDLoader.getGeriatricRecords(GetClinicalIds())) {
        if (severityFilter == null || matches.Contains(rv.SeverityLevelCode)) {
          records.Add(rv);
        }
      }
      return records.ToArray();
    }
    /// <summary> Gets the list of lactation precaution records related to this active ingredient</summary>
    public LactationRecord[] GetPrecautionsLactation(LactationSeverityCode severityFilter = null) {
      // add matching codes
      List<LactationSeverityCode> matches = new List<LactationSeverityCode>();
      if (severityFilter != null) {
        matches.Add(severityFilter);
        // Code "2" adds AbsoluteContraindication, and code "3" adds Precaution and
        // AbsoluteContraindication. Other values match only themselves.
        switch (severityFilter.CodeValue) {
          case "1":
            break;
          case "2":
            matches.Add(LactationSeverityCode.AbsoluteContraindication);
            break;
          case "3":
            matches.Add(LactationSeverityCode.Precaution);
            matches.Add(LactationSeverityCode.AbsoluteContraindication);
            break;
        }
      }
      // end add matching significant codes
      List<LactationRecord> records = new List<LactationRecord>();
      foreach (LactationRecord rv in ClinicalIDLoader.getLactationRecords(GetClinicalIds())) {
        if (severityFilter == null || matches.Contains(rv.SeverityLevelCode)) {
          records.Add(rv);
        }
      }
      return records.ToArray();
    }
    ///<summary> Gets the list of pediatric precaution records related to this active ingredient</summary>
    public PediatricRecord[] GetPrecautionsPediatric(PediatricSeverityCode severityFilter = null) {
      // add matching codes
      List<PediatricSeverityCode> matches = new List<PediatricSeverityCode>();
      if (severityFilter != null) {
        matches.Add(severityFilter);
        // Code "2" adds Contraindication, and code "3" adds SeverePrecaution and Contraindication.
        // Other values match only themselves.
        switch (severityFilter.CodeValue) {
          case "1":
            break;
          case "2":
            matches.Add(PediatricSeverityCode.Contraindication);
            break;
          case "3":
            matches.Add(PediatricSeverityCode.SeverePrecaution);
            matches.Add(PediatricSeverityCode.Contraindication);
            break;
        }
      }
      // end add matching significant codes
      List<PediatricRecord> records = new List<PediatricRecord>();
      foreach (PediatricRecord rv in ClinicalIDLoader.getPediatricRecords(GetClinicalIds())) {
        if (severityFilter == null || matches.Contains(rv.SeverityLevelCode)) {
          records.Add(rv);
        }
      }
      return records.ToArray();
    }
    ///<summary> Gets the list of Pregnancy precaution records related to this active ingredient</summary>
    public PregnancyRecord[] GetPrecautionsPregnancy(PregnancySeverityCode severityFilter = null) {
      // add matching codes
      List<PregnancySeverityCode> matches = new List<PregnancySeverityCode>();
      if (severityFilter != null) {
        // The set of pregnancy codes that match is decided by PregnancySeverityCode, not here.
        matches = PregnancySeverityCode.getFilterBySingleCode(severityFilter);
      }
      // end add matching significant codes
      List<PregnancyRecord> records = new List<PregnancyRecord>();
      foreach (PregnancyRecord rv in ClinicalIDLoader.getPregnancyRecords(GetClinicalIds())) {
        if (severityFilter == null || matches.Contains(rv.SeverityLevelCode)) {
          records.Add(rv);
        }
      }
      return records.ToArray();
    }
    /// <summary>
    /// Returns a List of all ingredient to ingredient interactions the Clinic File contains for the commodity
    /// </summary>
    /// <returns></returns>
    public Screening.DrugDrugLink[] GetDrugDrugLinks() {
      // An empty list means not loaded. A drug with no links is queried again on every call.
      if (drugDrugLinks.Count == 0) {
        lock (drugDrugLinks) {
          if (drugDrugLinks.Count == 0) {
            drugDrugLinks = ClinicalIDLoader.loadDrugDrugLinks(ID);
          }
        }
      }
      return drugDrugLinks.ToArray();
    }
    /// <summary>
    /// Returns a List of all ingredient to ingredient inactive interactions the Clinic File contains for the commodity. 
    /// These are combinations that have approval numbers on them.
    /// </summary>
    /// <returns></returns>
    public Screening.DrugDrugLink[] GetDrugDrugInactiveLinks() {
      // Same rule as the active links: an empty result is reloaded on each call.
      if (inactiveDrugDrugLinks.Count == 0) {
        lock (inactiveDrugDrugLinks) {
          if (inactiveDrugDrugLinks.Count == 0) {
            inactiveDrugDrugLinks = ClinicalIDLoader.loadDrugDrugInactiveLinks(ID);
          }
        }
      }
      return inactiveDrugDrugLinks.ToArray();
    }

    /// <summary>
    ///Gets Dispensable Drug Search Term information
    ///7 - Synonym Search Term
    ///8 - Abbreviated Description 
    ///</summary>
    public DispensableDrugSearchTerm[] GetSearchTerms() {
      lock (searchTermLock) {
        // The key joins a fixed prefix to this drug's ID, so search terms live in the dispensable
        // drug cache under string keys.
        string cacheKey = "DISPDRUGSEARCHTERM+" + this.ID.ID;
        DispensableDrugSearchTerm[] cacheObjects = Cache.GetCache(UnividType).GetItem(cacheKey) as DispensableDrugSearchTerm[];
        if (cacheObjects == null) {
          DataConnectionSQLParameter parm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
          using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableDrug_GetSearchTerms", parm)) {
            List<DispensableDrugSearchTerm> rvs = new List<DispensableDrugSearchTerm>(results.Rows.Count);
            foreach (DataRow row in results.Rows) {
              rvs.Add(new DispensableDrugSearchTerm(row));
            }
            cacheObjects = rvs.ToArray();
          }
        }
        return cacheObjects;
      }
    }
    #region DataList Methods
    //Derived from GALRITIXDrugConceptBase
    /// <summary>
    /// Gets all indications for this drug
    /// </summary>
    /// <returns>Indication Records</returns>
    public new IndicationRecord[] GetIndications() { return base.GetIndications(); }
    /// <summary>
    /// Gets Indications filtered by code
    /// </summary>
    /// <param name="labeledCodeFilter">filter</param>
    /// <returns>Indication Records</returns>
    public new IndicationRecord[] GetIndications(List<IndicationLabeledCode> labeledCodeFilter) { return base.GetIndications(labeledCodeFilter); }

    /// <summary>
    /// Gets all indications for this drug for the listed medical condition types
    /// </summary>
    /// <param name="medicalConditionType">medical condition type filter</param>
    /// <returns>Indication Records</returns>
    public new IndicationRecord[] GetIndications(MedicalConditionIDTypeReference medicalConditionType) {
      return base.GetIndications(medicalConditionType);
    }

    /// <summary>
    /// Gets the indications for this drug for the specified medical condition types and with the defined labeled codes 
    /// </summary>
    /// <param name="labeledCodeFilter"></param>
    /// <param name="medicalConditionType"></param>
    /// <returns></returns>
    public new IndicationRecord[] GetIndications(List<IndicationLabeledCode> labeledCodeFilter, MedicalConditionIDTypeReference medicalConditionType) {
      return base.GetIndications(labeledCodeFilter, medicalConditionType);
    }

    /// <summary>
    /// Gets all indications for this drug for the provided list of medical condition types
    /// </summary>
    /// <param name="medicalConditionTypes">medical condition type list filter</param>
    /// <returns>Indication Records</returns>
    public new IndicationRecord[] GetIndications(List<MedicalConditionIDTypeReference> medicalConditionTypes) {
      return base.GetIndications(medicalConditionTypes);
    }

    /// <summary>
    /// Gets the indications for this drug for the listed medical condition types and the defined list of labeled codes
    /// </summary>
    /// <param name="labeledCodeFilter"></param>
    /// <param name="medicalConditionTypes"></param>
    /// <returns></returns>
    public new IndicationRecord[] GetIndications(List<IndicationLabeledCode> labeledCodeFilter, List<MedicalConditionIDTypeReference> medicalConditionTypes) {
      return base.GetIndications(labeledCodeFilter, medicalConditionTypes);
    }

    ///<summary>
    ///Non-Coded indications / contraindications are found at the drug level.  
    ///</summary>
    public CustomIndicationRecord[] GetCustomIndications(string category = null) {
      // Custom indications are stored at the routed drug level. Each record is stamped with this
      // drug's ID and description before it is returned.
      CustomIndicationRecord[] arr = this.RoutedDrug.GetCustomIndications(category);
      foreach (CustomIndicationRecord child in arr) {
        child.SetCallingDrug(ID, Description);
      }
      return arr;
    }

    public override FDBHL7ObjectIdentifierType HL7ObjectIdentifierType {
      get { return FDBHL7ObjectIdentifierType.MEDID; }
    }

    /// <summary>
    /// Gets custom quantity units of measure. This method internalizes the management of two distinct problematic data cleanliness issues and resolves them both into the
    /// same object. In cases of medical devices, NDDF Plus has specific units of measure listed as strengths. GALRITIX strongly doesn't recommend but allows these to be used
    /// and thus this is the object that will be returned from this source data file. If the drug is a multi-ingredient drug that doe not have a single strength, the API
    /// can still identify (and is highly encouraged to differentiate) drug oriented units of measure in the form of 'per x' and this data is also included in this method.
    /// Note that these are generally only of real value to medical device and other supply items where the data entry process has created multiple ingredient strengths
    /// where the previous style was to leave the unit data in the database for two-step multiplication and allow software to derive the correct unit of measure from the
    /// two pieces. 
    /// </summary>
    public ClinicalQuantityUnitOfMeasure[] GetClinicalQuantityUnitsOfMeasure() {
      // The lock is static, so unit lookups for all drugs run one at a time.
      lock (cqUomLock) {
        // The key prefix keeps dispensable drug entries apart from other owners in the shared
        // unit-of-measure cache.
        string cacheKey = "DISPDRUG+" + this.ID.ID;
        ClinicalQuantityUnitOfMeasure[] cacheObjects = Cache.GetCache(ClinicalQuantityUnitOfMeasure.CACHE_TYPE).GetItem(cacheKey) as ClinicalQuantityUnitOfMeasure[];
        if (cacheObjects == null) {
          DataConnectionSQLParameter parm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
          using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableDrug_ClinicalQuantityUOM", parm)) {
            List<ClinicalQuantityUnitOfMeasure> cqlist = new List<ClinicalQuantityUnitOfMeasure>();
            foreach (DataRow row in results.Rows) {
              cqlist.Add(new ClinicalQuantityUnitOfMeasure(this, row));
            }
            cacheObjects = cqlist.ToArray();
            Cache.GetCache(ClinicalQuantityUnitOfMeasure.CACHE_TYPE).Put(cacheKey, cacheObjects);
          }
        }
        return cacheObjects;
      }
    }
    #region Dosing
    /// <summary>
    ///Gets a listing of the Dosing records for the drug
    ///NOTE: excessive code / memory usage
    ///assumes pharmacologicclasses, standasio/onroutes and dosing classes loaded
    ///also assumes dosing records loaded
    /// </summary>
    /// <param name="module">Specific dosing report being requested. NOTE: Currently, only DRC support is provided.</param>
    /// <returns></returns>
    public DoseRecords GetDosing(DoseModule module) {
      // This passes a null filter, unlike the filter-taking overloads, which substitute a default
      // filter.
      return DoseRecords.GetDosingForDrug(this, module, null);
    }
    /// <summary>
    /// Gets a listing of the Dosing records for the drug
    ///NOTE: excessive code / memory usage
    ///assumes pharmacologicclasses, standasio/onroutes and dosing classes loaded
    ///also assumes dosing records loaded
    /// </summary>
    /// <param name="module"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    [Obsolete("Use of DoseRecordFilter in a refence context is deprecated, use GetDosing(DoseModule) instead")]
    public DoseRecords GetDosing(DoseModule module, DoseRecordFilter filter = null) {
      return DoseRecords.GetDosingForDrug(this, module, filter);
    }
    /// <summary>
    /// Checks to see if a dosing record has a valid dosing record, truth table applied
    /// </summary>
    /// <param name="module">module to run the check against</param>
    /// <returns>true if a good dosing record exists. False if none exist or if exlcusion code indicates that a dosing record is inappropiate</returns>
    public bool HasDosing(DoseModule module) {
      DoseRecords records = GetDosing(module);
      // A single record that carries a no-dosing or not-supported exclusion message means no
      // dosing.
      if (records.Count == 1 && records.IndexOf(0).Messages.FilterInclude(new[] { DosingMessageType.ExclusionMessage_NoDosingForDrug, DosingMessageType.ExclusionMessage_DosingNotSupported }).Count > 0) {
        return false;
      } else if (records.Count == 0) {
        return false;
      } else if (records.Count > 0) {
        // Records whose exclusion code is one of these five type-507 codes do not count as dosing.
        // A record with no exclusion code, or with any other code, does count.
        GALRITIXCode[] validExlusionCodes = { GALRITIXCode.GetInstanceX(507, "1"), GALRITIXCode.GetInstanceX(507, "2"), GALRITIXCode.GetInstanceX(507, "3"), GALRITIXCode.GetInstanceX(507, "4"), GALRITIXCode.GetInstanceX(507, "5") };
        bool hasMatch = false;
        foreach (DoseRecord dos in records) {
          if (dos.ExclusionCode != null) {
            if (!validExlusionCodes.Contains(dos.ExclusionCode)) {
              hasMatch = true;
            }
          } else {//if no exclusion code, it is valid
            hasMatch = true;
          }
        }
        // The result is true if at least one record counts. For example, records with codes "2"
        // and "3" alone give false.
        return hasMatch;
      } else {
        return true;
      }
    }

    /// <summary>
    /// Used only if dosing data is available. Returns a drug level exclusion code indicating if drug is to contraindicated for direct clinical use.
    /// Null is returned if this value doesn't exist
    /// </summary>
    public GALRITIXCode DrugExclusionCode {
      get {
        DoseRecords records = GetDosing(DoseModule.DRC);
        // Only a single DRC record can supply a drug-level exclusion. With zero or several
        // records, the result is null.
        if (records.Count == 1) {
          DoseRecord doseRecord = records.IndexOf(0);
          if (doseRecord.IsExcluded) {
            return doseRecord.ExclusionCode;
          } else {
            return null;
          }
        } else if (records.Count == 1 && records.IndexOf(0).IsExcluded) {
          if (records.IndexOf(0).ExclusionCode != null) {
            return records.IndexOf(0).ExclusionCode;
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Used to check if DrugExclusionCode contains values
    /// </summary>
    public bool HasDrugExclusionCode { get { return DrugExclusionCode != null; } }

    /// <summary>
    /// Gets a string array of the valid ClinicalRoutes from the Dosing records. Dosing records are filtered to DoseRecordsIncludePositiveUses to remove
    /// records that are clinically inappropiate. 
    /// </summary>
    public ClinicalRoute[] GetClinicalRoutes() {
      return GetClinicalRoutes(null);
    }

    /// <summary>
    /// Gets a string array of the valid ClinicalRoutes from a filtered list of Dosing records
    /// </summary>
    /// <param name="filter">filter to apply to the dosing records</param>
    [Obsolete("The FilterInclude method is deprecated, The full set of results should be evaluated as a whole, filtering by individual properties may exclude records that are valid for use")]
    public ClinicalRoute[] GetClinicalRoutes(DoseRecordFilter filter = null) {
      // A null filter is replaced by a default DoseRecordFilter, so the filtered dosing path is
      // always taken.
      return GetDosing(DoseModule.DRC, filter == null ? new DoseRecordFilter() : filter).GetClinicalRoutes();
    }

    /// <summary>
    /// Gets a array of the valid DoseTypes from the Dosing records. Dosing records are filtered to DoseRecordsIncludePositiveUses to remove
    /// records that are clinically inappropiate. If a record has an unknown dosetype, this method sets the dose type to Multitype
    /// </summary>
    public DoseType[] GetDoseTypes() {
      return GetDoseTypes(null);
    }

    /// <summary>
    /// Gets a array of the valid DoseTypes from a filtered list of Dosing records. If a record has an unknown dosetype, this method sets the dose type to Multitype
    /// </summary>
    /// <param name="filter">filter to apply to the dose records</param>
    [Obsolete("The FilterInclude method is deprecated, The full set of results should be evaluated as a whole, filtering by individual properties may exclude records that are valid for use")]
    public DoseType[] GetDoseTypes(DoseRecordFilter filter = null) {
      // A null filter is replaced by a default filter before dose types are collected.
      return GetDosing(DoseModule.DRC, filter == null ? new DoseRecordFilter() : filter).GetDoseTypes();
    }

    #endregion Dosing
    #endregion DataList Methods
    #endregion Methods
  }
}
