/*
 * Represents one routed dose form drug record: it is built from database rows, cached under its
 * registered universal ID type, and found through text and phonetic searches. The nested factory
 * loads a single drug by ID, and the search methods feed their result tables into SearchCombine,
 * which folds several rows per drug into one cached instance with its generic names. Related
 * collections such as dispensable drugs, packaged drugs, equivalents, replacements and generics
 * load lazily on their first request, each under its own lock, and then stay held by the instance.
 * The clinical precaution and interaction getters go through the clinical IDs from the base class
 * and can filter by a severity or significance code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core.Interoperability;
using BrimeDex.DIF4.Screening;

namespace BrimeDex.DIF4.Core
{
  /// <summary>
  /// Finished dosage forms that are routed.
  /// </summary>
  [Serializable]
  public sealed class RoutedDoseFormDrug : GALRITIXDrugConceptBase, IScreenableAllergen, IScreenableDrug
  {
    /// <summary>
    /// Column ordinals in the rows returned by the load, search and equivalents queries; all of
    /// those queries must return the columns in this order. SearchCombine groups rows by the ID in
    /// column 0.
    /// </summary>
    private const int FLD_RDFMID = 0;
    private const int FLD_DESCRIPTION = 1;
    private const int FLD_DESCRIPTION_TM = 2;
    private const int FLD_MNID = 3;
    private const int FLD_RTID = 4;
    private const int FLD_DFID = 5;
    private const int FLD_RMID = 6;
    private const int FLD_NAMETYPECODE = 7;
    private const int FLD_SINGLEINGREDIENTIND = 8;
    private const int FLD_MEDICALDEVICEIND = 9;
    private const int FLD_STATUSCODE = 10 ;
    private const int FLD_HASPACKAGEDDRUGS = 11;
    private const int FLD_HASEQUIVPACKAGEDDRUGS = 12;


    // these are intended to be private
    int drugNameID, routeID, routedDrug, doseFormID;
    /// <summary>
    /// Set once from the row at construction and returned by HasEquivalentPackagedDrugs without any
    /// query, so it can be true before GetEquivalentPackagedDrugs has loaded anything.
    /// </summary>
    volatile bool hasEquivPackagedDrugsInd;

    /// <summary>
    /// Provides access to the underlying type of this object.
    /// </summary>
    public static readonly UnivIDTypeSearchable UnividType;

    // nullables
    /// <summary>
    /// Reference federal legend code
    /// </summary>
    public GALRITIXCode FederalLegendCode { get; private set; }
    /// <summary>
    /// Obsolete Date
    /// </summary>
    public string ObsoleteDate { get; private set; }
    /// <summary>
    /// Tall Man Source Code
    /// </summary>
    public GALRITIXCode TallManSourceCode { get; private set; }

    // for external vocabularies
    volatile List<ExternalVocabularyGALRITIXAssociated> externalVocabularyGALRITIXAssociated = new List<ExternalVocabularyGALRITIXAssociated>();
    /// <summary>
    /// Marked volatile, like the lazy collections below, so a thread reading the reference outside
    /// a lock sees the latest list assigned under the lock.
    /// </summary>
    volatile List<Classification> classifications = new List<Classification>();


    // lazy-loaded fields
    volatile UnivIDSet genericDrugNames = new UnivIDSet();
    /// <summary>
    /// Each lazy collection doubles as the lock object for its own loader, so loading one
    /// collection does not block loading another.
    /// </summary>
    volatile UnivIDSet replacementItems = new UnivIDSet();
    volatile UnivIDSet equivPackagedDrugs = new UnivIDSet();

    // new screening related hashes
    volatile List<DrugAllergyLink> drugAllergyLinks = new List<DrugAllergyLink>();
    /// <summary>
    /// These two lists are loaded in GetDrugDrugLinks and GetDrugDrugInactiveLinks, where an empty
    /// list, not a flag, marks them as not yet loaded.
    /// </summary>
    volatile List<DrugDrugLink> drugDrugLinks = new List<DrugDrugLink>();
    volatile List<DrugDrugLink> inactiveDrugDrugLinks = new List<DrugDrugLink>();

    /// <summary>
    /// Replaced as a whole in GetEquivalentItems, not filled item by item.
    /// </summary>
    volatile List<RoutedDoseFormDrug> equivalentItems = new List<RoutedDoseFormDrug>();

    /// <summary>
    /// Builds a drug from one row. Generics maps generic drug name IDs to their descriptions,
    /// gathered by the caller from every row for this drug, because the row alone carries only one
    /// generic.
    /// </summary>
    internal RoutedDoseFormDrug(DataRow row, Dictionary<String, String> generics)
      : base(UnividType, row, UnividType)
    {
      // initialize the description with tallman data
      string detmp = Utils.GetString(row, FLD_DESCRIPTION_TM);
      // The Tallman description is added as an extra long-description entry only when the column
      // holds text, so rows without it keep only the base description.
      if (!String.IsNullOrEmpty(detmp))
      {
        Description.AddEntry(detmp, Utilities.APILocale, false, MultistringType.LongDescription, MultistringStandard.Tallman, null, null);
      }

      // The related concept IDs are kept as plain integers here and resolved to objects only when
      // the matching property is read.
      drugNameID = Utils.GetInt32(row, FLD_MNID);
      routedDrug = Utils.GetInt32(row, FLD_RMID);
      singleIngredientInd = Utils.GetIndicator(row, FLD_SINGLEINGREDIENTIND);
      medicalDeviceInd = Utils.GetIndicator(row, FLD_MEDICALDEVICEIND);
      statusCodeValue = Utils.GetString(row, FLD_STATUSCODE);
      routeID = Utils.GetInt32(row, FLD_RTID);
      doseFormID = Utils.GetInt32(row, FLD_DFID);
      nameTypeCodeID = Utils.GetString(row, FLD_NAMETYPECODE);
      hasPackagedDrugsInd = Utils.GetIndicator(row, FLD_HASPACKAGEDDRUGS);
      hasEquivPackagedDrugsInd = Utils.GetIndicator(row, FLD_HASEQUIVPACKAGEDDRUGS);

      // These three optional values are read by column name rather than by ordinal and must be set
      // before addFlattenedExtProps runs, because that method reads them.
      FederalLegendCode = GALRITIXCode.GetInstance(GALRITIXCodeType.ReferenceFederalLegend, Utils.GetString(row, "reffederallegendcode"));
      ObsoleteDate = Utils.GetString(row, "obsoletedate");
      TallManSourceCode = GALRITIXCode.GetInstance(GALRITIXCodeType.TallManDataSource, Utils.GetString(row, "tm_sourcecode"));

      // populate flattened Extended Properties
      addFlattenedExtProps();

      // Names the query that the base class uses to fetch the remaining extended properties for
      // this drug.
      ExtendedPropertiesSQL = "RoutedDoseFormDrug_GetExtendedProperties";

      // handle generic drug names
      loadGenericDrugIDandDescription(generics);
    }

    /// <summary>
    /// Copies each non-null optional value into ExtendedProperties as a single entry with sequence
    /// 1, so callers find these values alongside the properties loaded from the database.
    /// </summary>
    private void addFlattenedExtProps()
    {
      // populate flattened Extended Properties
      if (FederalLegendCode != null)
      {
        // Only the code value is stored, not the code object.
        ExtendedProperties.Add(new ExtendedProperty(ID, (int)ExtendedPropertyType.ReferenceFederalLegend, 1, new Multistring(FederalLegendCode.CodeValue)));
      }
      if (ObsoleteDate != null)
      {
        ExtendedProperties.Add(new ExtendedProperty(ID, (int)ExtendedPropertyType.ObsoleteDate, 1, new Multistring(ObsoleteDate)));
      }
      if (TallManSourceCode != null)
      {
        ExtendedProperties.Add(new ExtendedProperty(ID, (int)ExtendedPropertyType.TallmanSource, 1, new Multistring(TallManSourceCode.CodeValue)));
      }
    }

    /// <summary>
    /// Runs before any static member is used or any instance is built, so UnividType is already set
    /// when the instance constructor passes it to the base class. Registering the factory and a
    /// cache here is what lets universal ID lookups and searches reach this class.
    /// </summary>
    static RoutedDoseFormDrug()
    {
      UnividType = UnivIDTypeSearchable.Register("RTDFDRUG", "Routed Dose Form Drug", true, false, new Factory());
      Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
    }

    /// <summary>
    /// Supplies lookup and search for this type. Every result goes through the type's cache, so
    /// repeated lookups of one ID share an instance.
    /// </summary>
    private sealed class Factory : UnivIDObjectFactorySearchable
    {
      public override UnivIDDomain UnivIDDomain
      {
        get { return UnivIDDomain.GALRITIX; }
      }

      /// <summary>
      /// Returns null for an ID from another domain or for an ID the load query does not find. On a
      /// cache miss, the generic names from all returned rows are merged, with the first
      /// description kept for each duplicate generic ID, and the drug is built from the first row
      /// and put in the cache.
      /// </summary>
      public override IUnivIDObject GetInstance(UnivID univID)
      {
        if (!univID.Domain.Equals(UnivIDDomain))
          return null;

        RoutedDoseFormDrug drug = (RoutedDoseFormDrug)getCache().GetItem(univID);
        if (drug == null)
        {
          // this isn't really a search ...
          DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, univID.IDAsInt);

          using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormDrug_Load", parm1))
          {
            if (dt.Rows.Count > 0)
            {
              Dictionary<String, String> generics = new Dictionary<String, String>();
              foreach (DataRow row in dt.Rows)
              {
                // Rows without a generic name ID add nothing. For example, rows with IDs 12, 12
                // and a null ID give a map with the single key 12.
                if ((Utils.GetString(row, "gen_mnid") != null) && (!generics.ContainsKey(Utils.GetString(row, "gen_mnid"))))
                {
                  generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                }
              }
              getCache().Put(drug = new RoutedDoseFormDrug(dt.Rows[0], generics));
            }
          }
        }
        return drug;
      }

      /// <summary>
      /// An unfiltered search is not offered for this type, so callers must always supply search
      /// text.
      /// </summary>
      protected override IUnivIDObject[] SearchAll()
      {
        throw new NotSupportedException();
      }

      /// <summary>
      /// Equals, starts-with and contains all run the same SQL and differ only in the parameter
      /// text and the comparison operator passed with it.
      /// </summary>
      protected override IUnivIDObject[] SearchEquals(SearchableText text)
      {
        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ToString());
        IUnivIDObject[] ret = processSearchResults(parm1, "=");
        return ret;
      }

      protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
      {
        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql());
        IUnivIDObject[] ret = processSearchResults(parm1, "like");
        return ret;
      }

      protected override IUnivIDObject[] SearchContains(SearchableText text)
      {
        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql());
        IUnivIDObject[] ret = processSearchResults(parm1, "like");
        return ret;
      }

      protected override IUnivIDObject[] SearchExhaustive(SearchableText text)
      {
        List<IUnivIDObject> rvs = new List<IUnivIDObject>();
        String sqltext = Utilities.GetSQLText("RoutedDoseFormDrug_Search_Exhaustive");
        // The stored SQL text is a format template, and the exhaustive condition built against the
        // b.descsearch column is placed into its first slot.
        sqltext = String.Format(sqltext, text.ExhaustiveSql('%', " b.descsearch"));
        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormDrug_Search_Exhaustive", sqltext))
        {
          return SearchCombine(dt, rvs);
        }
      }

      /// <summary>
      /// The result array is typed as drugs, and array covariance lets the search overrides return
      /// it as IUnivIDObject[].
      /// </summary>
      private RoutedDoseFormDrug[] processSearchResults(DataConnectionSQLParameter parm1, string searchOperator)
      {
        List<IUnivIDObject> rvs = new List<IUnivIDObject>();

        // call the common sql with the two different parameter objects
        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormDrug_Search", parm1, searchOperator))
        {
          var filteredResults = SearchCombine(dt, rvs).Cast<RoutedDoseFormDrug>();
          return new List<RoutedDoseFormDrug>(filteredResults).ToArray();
        }
      }

      protected override IUnivIDObject[] SearchStartsWithMetaphone(Metaphone metaphone)
      {
        return searchMetaphone(metaphone, SearchMethod.StartsWith);
      }

      protected override IUnivIDObject[] SearchContainsMetaphone(Metaphone metaphone)
      {
        return searchMetaphone(metaphone, SearchMethod.Contains);
      }

      protected override IUnivIDObject[] SearchEqualsMetaphone(Metaphone metaphone)
      {
        return searchMetaphone(metaphone, SearchMethod.TextEquals);
      }

      protected override IUnivIDObject[] SearchExhaustiveMetaphone(Metaphone metaphone)
      {
        return searchMetaphone(metaphone, SearchMethod.Exhaustive);
      }

      /// <summary>
      /// Builds a condition on the altdescsearch column for the chosen method and puts it into the
      /// phonetic search template. A metaphone that is not meaningful returns an empty array
      /// without running any query.
      /// </summary>
      private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
      {
        List<IUnivIDObject> rvs = new List<IUnivIDObject>();
        if (metaphone.IsMeaningful)
        {
          string metaphoneSearchString = "";
          if (searchMethod.Equals(SearchMethod.TextEquals))
          {
            // Single quotes are doubled because the value is placed inside a quoted SQL literal.
            // The exhaustive branch uses the text from ExhaustiveSql as it is.
            metaphoneSearchString = String.Format("altdescsearch = '{0}'", metaphone.ToString().Replace("'", "''"));
          }
          else if (searchMethod.Equals(SearchMethod.StartsWith))
          {
            metaphoneSearchString = String.Format("altdescsearch like '{0}'", metaphone.StartsWithSql().Replace("'", "''"));
          }
          else if (searchMethod.Equals(SearchMethod.Contains))
          {
            metaphoneSearchString = String.Format("altdescsearch like '{0}'", metaphone.ContainsSql().Replace("'", "''"));
          }
          else if (searchMethod.Equals(SearchMethod.Exhaustive))
          {
            metaphoneSearchString = metaphone.ExhaustiveSql('%', "altdescsearch");
          }

          string sql = Utilities.GetSQLText("RoutedDoseFormDrugPhonetic_Search");
          using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormDrugPhonetic_Search", string.Format(sql, metaphoneSearchString)))
          {
            return SearchCombine(dt, rvs);
          }
        }
        else
        {
          return rvs.ToArray();
        }
      }
    }

    /// <summary>
    /// A null list gives an empty list. Any item that is not a RoutedDoseFormDrug makes the cast
    /// throw InvalidCastException.
    /// </summary>
    internal static List<RoutedDoseFormDrug> toTypedList(List<IUnivIDObject> items)
    {
      List<RoutedDoseFormDrug> rlist = new List<RoutedDoseFormDrug>();
      if (items != null)
      {
        foreach (IUnivIDObject dp in items)
        {
          rlist.Add((RoutedDoseFormDrug)dp);
        }
      }
      return rlist;
    }

    /// <summary>
    /// Turns a result table into one drug per distinct ID in column 0 and appends them to rvs in
    /// row order. All rows for one ID must be next to each other, because a new drug starts only
    /// when the ID differs from the previous row's. Cached drugs are reused as they are, and
    /// uncached ones are built from the first row of their group with that group's generic names,
    /// then stored with PutLazy.
    /// </summary>
    internal static IUnivIDObject[] SearchCombine(DataTable dt, List<IUnivIDObject> rvs)
    {
      UnivID univ;
      RoutedDoseFormDrug drug = null;
      string id_old = "";
      Dictionary<string, string> generics = new Dictionary<string, string>();
      DataRow row = null;
      foreach (DataRow row1 in dt.Rows)
      {
        // The empty-string marker is true only for the first row, since every later pass sets
        // id_old to a numeric ID string.
        if (id_old == "")
        {
          univ = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row1, FLD_RDFMID));
          drug = (RoutedDoseFormDrug)getCache().GetItem(univ);
          if (drug == null)
          {
            row = row1;
            if ((Utils.GetString(row1, "gen_mnid") != null) && (!generics.ContainsKey(Utils.GetString(row1, "gen_mnid"))))
            {
              generics.Add(Utils.GetString(row1, "gen_mnid"), Utils.GetString(row1, "gen_mndescription"));
            }
          }
        }
        else if (id_old != Utils.GetInt32(row1, FLD_RDFMID).ToString())
        {
          // An ID change closes the previous group: a drug not found in the cache is built now,
          // once its group's generic names have all been gathered.
          if (drug == null)
          {
            drug = new RoutedDoseFormDrug(row, generics);
            getCache().PutLazy(drug);
          }

          rvs.Add(drug);
          univ = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row1, FLD_RDFMID));
          drug = (RoutedDoseFormDrug)getCache().GetItem(univ);
          if (drug == null)
          {
            // A fresh map per group keeps one drug's generic names from leaking into the next.
            generics = new Dictionary<string, string>();
            row = row1;
            if ((Utils.GetString(row1, "gen_mnid") != null) && (!generics.ContainsKey(Utils.GetString(row1, "gen_mnid"))))
            {
              generics.Add(Utils.GetString(row1, "gen_mnid"), Utils.GetString(row1, "gen_mndescription"));
            }
          }
        }
        else if (drug == null && (Utils.GetString(row1, "gen_mnid") != null) && (!generics.ContainsKey(Utils.GetString(row1, "gen_mnid"))))
        {
          generics.Add(Utils.GetString(row1, "gen_mnid"), Utils.GetString(row1, "gen_mndescription"));
        }
        id_old = Utils.GetInt32(row1, FLD_RDFMID).ToString();
      }

      // The loop closes a group only when the next ID appears, so the last group is closed here.
      // An empty table adds nothing.
      if (dt.Rows.Count > 0)
      {
        if (drug == null)
        {
          drug = new RoutedDoseFormDrug(row, generics);
          getCache().PutLazy(drug);
        }

        rvs.Add(drug);
      }
      return rvs.ToArray();
    }

    private static ICache getCache()
    {
      return Cache.GetCache(UnividType);
    }

    /// <summary>
    /// Gets the appropriate typed instance.
    /// </summary>
    public static RoutedDoseFormDrug GetInstance(int id)
    {
      // Both lookups go through CodeDescription with this type's registered UnividType and cast
      // the result to this class.
      return (RoutedDoseFormDrug)CodeDescription.GetInstance(UnividType, id);
    }

    /// <summary>
    /// Gets the appropriate typed instance.
    /// </summary>
    public static RoutedDoseFormDrug GetInstanceX(int id)
    {
      return (RoutedDoseFormDrug)CodeDescription.GetInstanceX(UnividType, id);
    }

    /// <summary>
    /// DosageForm
    /// </summary>
    public DosageForm DoseForm
    {
      // Each of these properties resolves its stored ID through the target type's own GetInstance
      // on every read, and this class keeps no reference to the result.
      get { return DosageForm.GetInstance(doseFormID); }
    }

    /// <summary>
    /// DrugName
    /// </summary>
    public DrugName DrugName
    {
      get { return DIF4.Core.DrugName.GetInstance(drugNameID); }
    }

    /// <summary>
    /// RoutedDrug
    /// </summary>
    public RoutedDrug RoutedDrug
    {
      get { return DIF4.Core.RoutedDrug.GetInstance(routedDrug); }
    }

    /// <summary>
    /// ClinicalRoute
    /// </summary>
    public ClinicalRoute Route
    {
      get { return ClinicalRoute.GetInstance(routeID); }
    }

    /// <summary>
    /// Gets items that are dispensable for this routed dose form drug item.
    /// </summary>
    public DispensableDrug[] GetDispensableDrugs()
    {
      // Double-checked loading: the first check skips the lock once loading is done, and the
      // second check inside the lock keeps two threads that both saw false from querying and
      // adding every item twice. The flag is set only after all rows are added.
      if (!areDispensableDrugsLoaded)
      {
        lock (dispensableDrugs)
        {
          if (!areDispensableDrugsLoaded)
          {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormDrug_GetDispensableDrugs", parm1))
            {
              foreach (DataRow row in dt.Rows)
              {
                UnivID univID = new UnivID(Convert.ToString(row["univid"]));
                // An instance already in the dispensable drug cache is reused. Otherwise one is
                // built from the row and cached, so other lookups of that ID share it.
                DispensableDrug drug = (DispensableDrug)Cache.GetCache(DispensableDrug.UnividType).GetItem(univID);
                if (drug == null)
                {
                  drug = new DispensableDrug(row);
                  Cache.GetCache(DispensableDrug.UnividType).Put(drug);
                }
                dispensableDrugs.Add(drug);
              }
              areDispensableDrugsLoaded = true;
            }
          }
        }
      }
      // The caller gets a new array, so changing it does not change the loaded list.
      return dispensableDrugs.ToArray();
    }

    /// <summary>
    /// Gets generic items that are dispensable for this routed dose form drug item.
    /// </summary>
    public override DispensableGeneric[] GetDispensableGenerics()
    {
      // Same double-checked pattern as GetDispensableDrugs, using the dispensable generic cache
      // and query.
      if (!areDispensableGenericsLoaded)
      {
        lock (dispensableGenerics)
        {
          if (!areDispensableGenericsLoaded)
          {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormDrug_GetDispensableGenerics", parm1))
            {
              foreach (DataRow row in dt.Rows)
              {
                UnivID univID = new UnivID(Convert.ToString(row["univid"]));
                DispensableGeneric dispensableGeneric = (DispensableGeneric)Cache.GetCache(DispensableGeneric.UnividType).GetItem(univID);
                if (dispensableGeneric == null)
                {
                  dispensableGeneric = new DispensableGeneric(row);
                  Cache.GetCache(DispensableGeneric.UnividType).Put(dispensableGeneric);
                }
                dispensableGenerics.Add(dispensableGeneric);
              }
              areDispensableGenericsLoaded = true;
            }
          }
        }
      }
      return dispensableGenerics.ToArray();
    }

    /// <summary>
    /// Gets items that are equivalent to this routed dose form drug item.
    /// </summary>
    /// <returns></returns>
    public RoutedDoseFormDrug[] GetEquivalentItems()
    {
      if (!areEquivalentItemsLoaded)
      {
        lock (equivalentItems)
        {
          if (!areEquivalentItemsLoaded)
          {
            List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
            parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt));
            // The query takes this drug's ID twice, as both its first and second parameter.
            parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.Int32, ID.IDAsInt));

            List<IUnivIDObject> rvs = new List<IUnivIDObject>();
            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormDrug_GetEquivalentItems", parms))
            {
              // The rows go through SearchCombine, so equivalent drugs are grouped and cached
              // exactly like search results.
              equivalentItems = new List<RoutedDoseFormDrug>(SearchCombine(dt, rvs).Cast<RoutedDoseFormDrug>());
              areEquivalentItemsLoaded = true;
            }
          }
        }
      }
      return equivalentItems.ToArray();
    }

    /// <summary>
    /// Gets items that are equivalent to this routed dose form drug concept.
    /// </summary>
    public PackagedDrug[] GetEquivalentPackagedDrugs()
    {
      // Loads the packaged drugs through the same cache-or-build steps used for dispensable drugs,
      // but this loaded list is separate from the one GetPackagedDrugs fills.
      if (!areEquivalentPackagedDrugsLoaded)
      {
        lock (equivalentPackagedDrugs)
        {
          if (!areEquivalentPackagedDrugsLoaded)
          {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormDrug_GetEquivalentPackagedDrugs", parm1))
            {
              foreach (DataRow row in dt.Rows)
              {
                UnivID univID = new UnivID(Convert.ToString(row["univid"]));
                PackagedDrug drug = (PackagedDrug)Cache.GetCache(PackagedDrug.UnividType).GetItem(univID);
                if (drug == null)
                {
                  drug = new PackagedDrug(row);
                  Cache.GetCache(PackagedDrug.UnividType).Put(drug);
                }
                equivalentPackagedDrugs.Add(drug);
              }
              areEquivalentPackagedDrugsLoaded = true;
            }
          }
        }
      }
      return equivalentPackagedDrugs.ToArray();
    }

    /// <summary>
    /// Gets generic drug names that are equivalent to this routed dose form drug item.
    /// </summary>
    public DrugName[] GetGenericDrugNames()
    {
      if (!areDrugNamesLoaded)
      {
        lock (genericDrugNames)
        {
          if (!areDrugNamesLoaded)
          {
            // The loaded set replaces the initial empty set rather than being merged into it.
            genericDrugNames = DrugName.getGenericDrugNames(ID);
            areDrugNamesLoaded = true;
          }
        }
      }
      // The array is sized from the set's count and filled by copying its instances.
      DrugName[] rvs = new DrugName[genericDrugNames.Count];
      genericDrugNames.GetInstances().CopyTo(rvs, 0);
      return rvs;
    }
    
    /// <summary>
    /// Gets items that are replacements for this routed dose form drug item.
    /// </summary>
    public RoutedDoseFormDrug[] GetReplacementDrugs()
    {
      if (!areReplacementDrugsLoaded)
      {
        lock (replacementItems)
        {
          if (!areReplacementDrugsLoaded)
          {
            // Unlike the generic names, replacements are added into the existing set.
            replacementItems.AddAll(ReplacementItemLoader.getReplacementItems(ID));
            areReplacementDrugsLoaded = true;
          }
        }
      }
      RoutedDoseFormDrug[] rvs = new RoutedDoseFormDrug[replacementItems.Count];
      replacementItems.GetInstances().CopyTo(rvs, 0);
      return rvs;
    }

    /// <summary>
    /// Gets routed dose form generics for this routed dose form drug concept id thru its routed drug
    /// </summary>
    public RoutedDoseFormGeneric[] GetRoutedDoseFormGenerics()
    {
      if (!areRoutedDoseFormGenericsLoaded)
      {
        lock (routedDoseFormGenerics)
        {
          if (!areRoutedDoseFormGenericsLoaded)
          {
            var rfgFound = new List<IUnivIDObject>();
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormDrug_GetRoutedDoseFormGenerics", parm1))
            {
              // The routed dose form generic rows are folded by that type's own SearchCombine,
              // with false passed as its third argument.
              routedDoseFormGenerics = new List<RoutedDoseFormGeneric>(RoutedDoseFormGeneric.SearchCombine(dt, rfgFound, false).Cast<RoutedDoseFormGeneric>());
              areRoutedDoseFormGenericsLoaded = true;
            }
          }
        }
      }
      return routedDoseFormGenerics.ToArray();
    }
    
    /// <summary>
    /// Gets duplicate therapy classes for this routed dose form drug
    /// </summary>
    public DuplicateTherapyClass[] GetDuplicateTherapyClasses()
    {
      // Like the precaution and interaction getters below, this starts from the clinical IDs given
      // by GetClinicalIds.
      return ClinicalIDLoader.getDTClasses(GetClinicalIds());
    }

    /// <summary>
    /// Gets drug food records for this routed dose form drug
    /// </summary>
    public DrugFoodRecord[] GetDrugFoodInteractions(DrugFoodSignificanceCode significanceFilter = null)
    {
      // Filter
      List<DrugFoodSignificanceCode> dfs = new List<DrugFoodSignificanceCode>();
      // The filter works as a minimum level: "Significant" also matches MoreSignificant and
      // MostSignificant, and "More significant" also matches MostSignificant. Any other code
      // matches only itself.
      if (significanceFilter != null)
      {
        dfs.Add(significanceFilter);

        switch (significanceFilter.ToString())
        {
          case "Significant":
            dfs.Add(DrugFoodSignificanceCode.MoreSignificant);
            dfs.Add(DrugFoodSignificanceCode.MostSignificant);
            break;
          case "More significant":
            dfs.Add(DrugFoodSignificanceCode.MostSignificant);
            break;
        }
      }

      var rvs = new List<DrugFoodRecord>();
      foreach (var rec in ClinicalIDLoader.getDFRecords(GetClinicalIds()))
      {
        // With no filter, every record from the loader is returned.
        if (significanceFilter == null || dfs.Contains(rec.SignificanceCode))
        {
          rvs.Add(rec);
        }
      }

      return rvs.ToArray();
    }

    /// <summary>
    /// Gets geriatric precaution records for this routed dose form drug
    /// </summary>
    public GeriatricRecord[] GetPrecautionsGeriatric(GeriatricSeverityCode severityFilter = null)
    {
      // Filter
      List<GeriatricSeverityCode> gsc = new List<GeriatricSeverityCode>();
      if (severityFilter != null)
      {
        gsc.Add(severityFilter);

        // Code "2" also matches Contraindication records. Code "1" or any other code matches only
        // records with exactly that code.
        switch (severityFilter.CodeValue)
        {
          case "2":
            gsc.Add(GeriatricSeverityCode.Contraindication);
            break;
          case "1":
          default:
            break;
        }
      }

      var rvs = new List<GeriatricRecord>();
      foreach (var rec in ClinicalIDLoader.getGeriatricRecords(GetClinicalIds()))
      {
        if (severityFilter == null || gsc.Contains(rec.SeverityLevelCode))
        {
          rvs.Add(rec);
        }
      }

      return rvs.ToArray();
    }

    /// <summary>
    /// Gets lactation precaution records for this routed dose form drug
    /// </summary>
    public LactationRecord[] GetPrecautionsLactation(LactationSeverityCode severityFilter = null)
    {
      // Filter
      List<LactationSeverityCode> lsc = new List<LactationSeverityCode>();
      if (severityFilter != null)
      {
        lsc.Add(severityFilter);

        // Code "2" adds AbsoluteContraindication, and code "3" adds both Precaution and
        // AbsoluteContraindication. Any other code matches only itself.
        switch (severityFilter.CodeValue)
        {
          case "2":
            lsc.Add(LactationSeverityCode.AbsoluteContraindication);
            break;
          case "3":
            lsc.Add(LactationSeverityCode.Precaution);
            lsc.Add(LactationSeverityCode.AbsoluteContraindication);
            break;
          case "1":
          default:
            break;
        }
      }

      var rvs = new List<LactationRecord>();
      foreach (LactationRecord rec in ClinicalIDLoader.getLactationRecords(GetClinicalIds()))
      {
        if (severityFilter == null || lsc.Contains(rec.SeverityLevelCode))
        {
          rvs.Add(rec);
        }
      }
      return rvs.ToArray();
    }

    /// <summary>
    /// Gets pediatric precaution records for this routed dose form drug
    /// </summary>
    public PediatricRecord[] GetPrecautionsPediatric(PediatricSeverityCode severityFilter = null)
    {
      // Filter
      List<PediatricSeverityCode> psc = new List<PediatricSeverityCode>();
      if (severityFilter != null)
      {
        psc.Add(severityFilter);

        // Code "2" adds Contraindication, and code "3" adds SeverePrecaution and Contraindication.
        // Any other code matches only itself.
        switch (severityFilter.CodeValue)
        {
          case "2":
            psc.Add(PediatricSeverityCode.Contraindication);
            break;
          case "3":
            psc.Add(PediatricSeverityCode.SeverePrecaution);
            psc.Add(PediatricSeverityCode.Contraindication);
            break;
          case "1":
          default:
            break;
        }
      }

      var rvs = new List<PediatricRecord>();
      foreach (var rec in ClinicalIDLoader.getPediatricRecords(GetClinicalIds()))
      {
        if (severityFilter == null || psc.Contains(rec.SeverityLevelCode))
        {
          rvs.Add(rec);
        }
      }

      return rvs.ToArray();
    }

    /// <summary>
    /// Gets pregnancy precaution records for this routed dose form drug
    /// </summary>
    public PregnancyRecord[] GetPrecautionsPregnancy(PregnancySeverityCode severityFilter = null)
    {
      // Filter
      List<PregnancySeverityCode> psc = new List<PregnancySeverityCode>();
      if (severityFilter != null)
      {
        // The set of codes that match is built by PregnancySeverityCode instead of a local switch.
        psc = PregnancySeverityCode.getFilterBySingleCode(severityFilter);
      }

      var rvs = new List<PregnancyRecord>();
      foreach (var rec in ClinicalIDLoader.getPregnancyRecords( GetClinicalIds()))
      {
        if ((severityFilter == null) || psc.Contains(rec.SeverityLevelCode))
        {
          rvs.Add(rec);
        }
      }

      return rvs.ToArray();
    }

    /// <summary>
    /// Gets packaged drugs that are matching this routed dose form drug concept
    /// </summary>
    public PackagedDrug[] GetPackagedDrugs()
    {
      // Double-checked load of packaged drugs, with each one taken from the packaged drug cache or
      // built and cached from its row.
      if (!arePackagedDrugsLoaded)
      {
        lock (packagedDrugs)
        {
          if (!arePackagedDrugsLoaded)
          {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormDrug_GetPackagedDrugs", parm1))
            {
              foreach (DataRow row in dt.Rows)
              {
                UnivID univID = new UnivID(Convert.ToString(row["univid"]));
                PackagedDrug drug = (PackagedDrug)Cache.GetCache(PackagedDrug.UnividType).GetItem(univID);
                if (drug == null)
                {
                  drug = new PackagedDrug(row);
                  Cache.GetCache(PackagedDrug.UnividType).Put(drug);
                }
                packagedDrugs.Add(drug);
              }
              arePackagedDrugsLoaded = true;
            }
          }
        }
      }
      return packagedDrugs.ToArray();
    }

    /// <summary>
    /// Gets the drug drug links for this routed dose form drug
    /// </summary>
    public DrugDrugLink[] GetDrugDrugLinks()
    {
      // An empty list marks the links as not yet loaded, so a drug whose loader returns no links
      // queries the loader again on each call.
      if (drugDrugLinks.Count == 0)
      {
        lock (drugDrugLinks)
        {
          if (drugDrugLinks.Count == 0)
          {
            // The loader's list replaces the field, and the volatile field lets readers outside
            // the lock see the new reference.
            drugDrugLinks = ClinicalIDLoader.loadDrugDrugLinks(ID);
          }
        }
      }

      return drugDrugLinks.ToArray();
    }
     /// <summary>
     /// Gets drug drug inactive links for this routed dose form drug
     /// </summary>
     public DrugDrugLink[] GetDrugDrugInactiveLinks()
    {
      // Same empty-means-unloaded rule as GetDrugDrugLinks, applied to the inactive links.
      if (inactiveDrugDrugLinks.Count == 0)
      {
        lock (inactiveDrugDrugLinks)
        {
          if (inactiveDrugDrugLinks.Count == 0)
          {
            inactiveDrugDrugLinks = ClinicalIDLoader.loadDrugDrugInactiveLinks(ID);
          }
        }
      }

      return inactiveDrugDrugLinks.ToArray();
    }

    /// <summary>
    /// Are their any equivalent packaged drugs for this routed dose form drug concept
    /// </summary>
    public bool HasEquivalentPackagedDrugs
    {
      // Comes from the row indicator read at construction, not from counting loaded items.
      get { return hasEquivPackagedDrugsInd; }
    }

    /// <summary>
    /// Retrieves the custom indications matching the generic items attached to this drug
    /// </summary>
    public CustomIndicationRecord[] GetCustomIndications(string category = null)
    {
      // Gathers the routed generic ID of each routed dose form generic, loading those generics on
      // first use, and passes the IDs with the optional category to the overload that takes a list
      // of IDs.
      List<int> ids = new List<int>();
      foreach (RoutedDoseFormGeneric RDFG in GetRoutedDoseFormGenerics())
      {
        ids.Add(RDFG.RoutedGeneric.ID.IDAsInt);
      }
      return GetCustomIndications(ids, category);
    }

    /// <summary>
    /// Always returns null, so this type supplies no identifier type.
    /// </summary>
    public override FDBHL7ObjectIdentifierType HL7ObjectIdentifierType => null;
  }
}
