using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Text;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Screening;
using BrimeDex.DIF4.Core.Interoperability;

namespace BrimeDex.DIF4.Core
{
  /// <summary>
  /// A DrugName has one or more generics.  It is a concept where the "genericity" of the drug name has been abstracted away
  /// without loss of context.
  /// <remarks>
  /// Formerly known as: Product
  /// </remarks>
  /// </summary>
  [Serializable]
  public sealed class DrugName : GALRITIXDrugConceptBase, IScreenableAllergen, IUnivIDObject, IComparable, IHasEquivalentPackageDrug,
    IExtendedProperties, IMedicalDevice, ISingleIngredient, IHasPackagedDrug, IHasIngredients, INameTypeCode, IStatusCode
  {

    #region Static Declarations
    /// <summary>
    /// The DrugName uniType
    /// </summary>
        public static readonly UnivIDTypeSearchable UnividType = UnivIDTypeSearchable.Register("DRUGNAME", "Drug Name", true, false, new Factory());

    private const int FLD_MNID = 0;
    private const int FLD_DESCRIPTION = 1;
    private const int FLD_DESCRIPTION_TM = 2;
    private const int FLD_NAMETYPECODE = 3;
    private const int FLD_SINGLEINGREDIENTIND = 4;
    private const int FLD_MEDICALDEVICEIND = 5;
    private const int FLD_STATUSCODE = 6;
    private const int FLD_HASPACKAGEDDRUGS = 7;
    private const int FLD_HASEQUIVPACKAGEDDRUGS = 8;

    private static readonly object lockit = new object();

    static DrugName()
    {
      Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
    }

    #endregion
    #region Fields
    private volatile UnivIDSet replacementItems = new UnivIDSet();
    private volatile UnivIDSet routes = new UnivIDSet();
    private volatile List<ExternalVocabularyGALRITIXAssociated> externalVocabularyGALRITIXAssociated = new List<ExternalVocabularyGALRITIXAssociated>();
    private volatile List<Classification> classifications = new List<Classification>();
    private volatile List<DrugName> equivalentItems = new List<DrugName>();
    private volatile UnivIDSet genericDrugNames = new UnivIDSet();
    private volatile UnivIDSet dosageForms = new UnivIDSet();
    private volatile List<DrugAllergyLink> drugAllergyLinks = new List<DrugAllergyLink>();
    #endregion
    #region Constructor
    /// <summary>
    /// Constructor from a row of the DrugName stored procedure.  The Generic MNID and description are passed in as the last parameter
    /// </summary>
    /// <param name="row">DataRow containing the ID, description, SQL types and multiplicative factors for this DrugName</param>
    /// <param name="generics">List of the Generic MNIDs and descriptions associated with this DrugName</param>
    internal DrugName(DataRow row, Dictionary<String, String> generics)
      : base(UnividType, row, UnividType)
    {
      // The Tallman spelling is added as an extra long description only when the row has one.
      // Otherwise only the base description remains.
      String description_tm = Utils.GetString(row, FLD_DESCRIPTION_TM);
      if (!string.IsNullOrEmpty(description_tm)) Description.AddEntry(description_tm, Utilities.APILocale, false, MultistringType.LongDescription,
        MultistringStandard.Tallman);
      nameTypeCodeID = Utils.GetString(row, FLD_NAMETYPECODE);
      singleIngredientInd = Utils.GetIndicator(row, FLD_SINGLEINGREDIENTIND);
      medicalDeviceInd = Utils.GetIndicator(row, FLD_MEDICALDEVICEIND);
      statusCodeValue = Utils.GetString(row, FLD_STATUSCODE);
      hasPackagedDrugsInd = Utils.GetIndicator(row, FLD_HASPACKAGEDDRUGS);
      hasEquivPackagedDrugsInd = Utils.GetIndicator(row, FLD_HASEQUIVPACKAGEDDRUGS);
      // Codes 23 and 120 select the code families used to look up these values.
      FederalLegendCode = GALRITIXCode.GetInstance(23, Utils.GetString(row, "reffederallegendcode"));
      ObsoleteDate = Utils.GetString(row, "obsoletedate");
      TallManSourceCode = GALRITIXCode.GetInstance(120, Utils.GetString(row, "tm_sourcecode"));

      // The flattened properties need FederalLegendCode, ObsoleteDate and TallManSourceCode, so
      // the call must come after those are set.
      addFlattenedExtProps();

      ExtendedPropertiesSQL = "DrugName_GetExtendedProperties";
      loadGenericDrugIDandDescription(generics);
    }
    private void addFlattenedExtProps()
    {
      // Each value is exposed again as an extended property with sequence 1, but only when the
      // column had a value.
      if (FederalLegendCode != null) ExtendedProperties.Add(new ExtendedProperty(ID, (int)ExtendedPropertyType.FederalLegendCode, 1,
        new Multistring(FederalLegendCode.CodeValue)));
      if (ObsoleteDate != null) ExtendedProperties.Add(new ExtendedProperty(ID, (int)ExtendedPropertyType.ObsoleteDate, 1, new Multistring(ObsoleteDate)));
      if (TallManSourceCode != null) ExtendedProperties.Add(new ExtendedProperty(ID, (int)ExtendedPropertyType.TallManSourceCode, 1,
        new Multistring(TallManSourceCode.CodeValue)));
    }
    #endregion

    #region Conversion and mass processing methods
    internal static List<DrugName> toTypedList(List<IUnivIDObject> items)
    {
      List<DrugName> rvs = new List<DrugName>();
      // Every item must be a DrugName, or the cast throws InvalidCastException. A null list gives
      // an empty result.
      if (items != null) foreach (IUnivIDObject item in items) rvs.Add((DrugName)item);
      return rvs;
    }

    internal static UnivIDSet getGenericDrugNames(UnivID univID)
    {
      UnivIDSet uids = new UnivIDSet();
      // The id is passed as a string, unlike most loaders in this class, which bind ID.IDAsInt as
      // Int32.
      DataConnectionSQLParameter sqlParam = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, univID.ToString());
      using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GetGenericDrugNames", sqlParam))
      {
        foreach(DataRow dr in dt.Rows) uids.Add(new UnivID(Utils.GetString(dr,0)));
      }
      return uids;
    }

    /// <summary>
    /// Merges a result set sorted by drug-name id into one DrugName per id and appends each to rvs.
    /// A drug with several generics spans consecutive rows, so rows must arrive grouped by column
    /// 0, or the same id will be built more than once. An empty table leaves rvs unchanged and
    /// returns its contents as an array.
    /// </summary>
    internal static IUnivIDObject[] SearchCombine(DataTable dt, List<IUnivIDObject> rvs)
    {
      UnivID univID;
      DrugName rv = null;
      String lastid = "";
      Dictionary<String, String> generics = new Dictionary<string, string>();
      DataRow currentRow = null;

      foreach (DataRow row in dt.Rows)
      {
        // The first row starts the first group. If the id is already cached, the cached object is
        // reused and its generic rows are ignored.
        if (lastid == "")
        {
          univID = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, 0));
          rv = (DrugName)getCache().GetItem(univID);
          if (rv == null)
          {
            currentRow = row;
            if (Utils.GetString(row, "gen_mnid") != null && !generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
              generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
          }
        }
        else if (lastid != Utils.GetInt32(row, 0).ToString())
        {
          // The id changed, so the previous group is complete. It is built from its first row plus
          // the generics gathered so far, unless the cache already held it.
          if (rv == null)
          {
            rv = new DrugName(currentRow, generics);
            // The object is put into the cache with PutLazy, while the Factory load path uses Put.
            getCache().PutLazy(rv);
          }
          rvs.Add(rv);
          univID = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, 0));
          rv = (DrugName)getCache().GetItem(univID);
          if (rv == null)
          {
            // A fresh dictionary is needed because the finished DrugName keeps the one it was
            // given. Clearing it instead would empty that drug's generics.
            generics = new Dictionary<string, string>();
            currentRow = row;
            if (Utils.GetString(row, "gen_mnid") != null && !generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
              generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
          }
        }
        else
        {
          // This is another row of the same id, and it adds only its generic. Duplicate or null
          // gen_mnid values are skipped, so three rows for one id with generics 10, 10 and 11
          // yield two entries.
          if (rv == null && Utils.GetString(row, "gen_mnid") != null && !generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
            generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
        }
        lastid = Utils.GetInt32(row, 0).ToString();
      }
      // The loop only flushes a group when the next id appears, so the last group is flushed here.
      // Without this step the final drug name would be dropped.
      if (dt.Rows.Count > 0)
      {
        if (rv == null)
        {
          rv = new DrugName(currentRow, generics);
          getCache().PutLazy(rv);
        }
        rvs.Add(rv);
      }
      return rvs.ToArray();
    }

    private static ICache getCache()
    {
      return Cache.GetCache(UnividType);
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Given a DrugName univid, returns the corresponding instance of the DrugName unividdomain for that univid
    /// </summary>
    /// <param name="id">the univid of the DrugName to be fetched</param>
    /// <returns>the instance of the DrugName corresponding to the univid given</returns>
    public static DrugName GetInstance(int id)
    {
      // GetInstance and GetInstanceX both delegate to CodeDescription with this type. Per its own
      // documentation, GetInstanceX returns null for an invalid id.
      return (DrugName)CodeDescription.GetInstance(UnividType, id);
    }

    /// <summary>
    /// Given a DrugName univID, return the corresponding DrugName unividobject
    /// </summary>
    /// <param name="id">The DrugName univid</param>
    /// <returns>Instance of the DrugName, if the id is valid, or null</returns>
    public static DrugName GetInstanceX(int id)
    {
      return (DrugName)CodeDescription.GetInstanceX(UnividType, id);
    }

    #region MPWR reference properties loaded as flattened extended properties

    /// <summary>
    /// True if the drug name has equivalent package drugs, Y in the database
    /// </summary>
    public bool HasEquivalentPackagedDrugs
    {
      get { return hasEquivPackagedDrugsInd; }
    }

    private volatile bool hasEquivPackagedDrugsInd;

    /// <summary>
    /// The GALRITIXCode for drugs that are controlled substances, 
    /// if no code is available here, please refer to the ND.REFDRUGSCHEDULE
    /// reference to determine substance status
    /// </summary>
    public GALRITIXCode FederalLegendCode { get; private set; }

    /// <summary>
    /// If available, the date that this drug name was obsoleted, in YYYYMMDD format
    /// </summary>
    public string ObsoleteDate { get; private set; }

    /// <summary>
    /// The GALRITIXCode for the origin of the tallman source.  References ND.FDBCODE, SOURCECODE column.
    /// </summary>
    public GALRITIXCode TallManSourceCode { get; private set; }

    #endregion
    /// <summary>
    ///  A DripName is composed of many dispensable drugs.  This returns the inclusive DispensableDrug array
    /// </summary>
    /// <returns>the DispensableDrug array associated with this DrugName</returns>
    public DispensableDrug[] GetDispensableDrugs()
    {
      // Double-checked lazy load. The flag is tested again under the lock so that two threads
      // cannot both run the query and add the same rows twice.
      if (!areDispensableDrugsLoaded)
      {
        // The lock is taken on the list the loader fills. This list is never replaced here, so
        // every caller locks the same object.
        lock (dispensableDrugs)
        {
          if (!areDispensableDrugsLoaded)
          {
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(
              DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
            using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugName_GetDispensableDrugs", param))
            {
              foreach (DataRow row in table.Rows)
              {
                UnivID univId = new UnivID(Convert.ToString(row["univid"]));
                // Each row is resolved through the shared cache first, so identical dispensable
                // drugs from different drug names share one instance.
                DispensableDrug dispensableDrug = (DispensableDrug)Cache.GetCache(DispensableDrug.UnividType).GetItem(univId);
                if (dispensableDrug == null)
                {
                  dispensableDrug = new DispensableDrug(row);
                  Cache.GetCache(DispensableDrug.UnividType).Put(dispensableDrug);
                }
                dispensableDrugs.Add(dispensableDrug);
              }
              // The flag is set only after every row is added. If the query throws, it stays false
              // and the next call tries again.
              areDispensableDrugsLoaded = true;
            }
          }
        }
      }
      return dispensableDrugs.ToArray();
    }

    /// <summary>
    /// DrugName many doseforms, and this reports on all of them
    /// </summary>
    /// <returns>DosageForm[] for this instance of DrugName</returns>
    public BrimeDex.APIShared.Content.DosageForm[] GetDoseForms()
    {
      if (!areDoseFormsLoaded)
      {
        lock (dosageForms)
        {
          if (!areDoseFormsLoaded)
          {
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(
              DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
            using (DataTable table =
              DataConnectionDIF4.GetInstance().ExecuteSQL("DrugName_GetDoseForms", param))
            {
              foreach (DataRow row in table.Rows)
              {
                // Only ids are stored here. Instances are resolved on each call through
                // GetInstances.
                dosageForms.Add(new UnivID(UnivIDDomain.GALRITIX, BrimeDex.APIShared.Content.DosageForm.UnividType, Utils.GetInt32(row, 0)));
              }
              areDoseFormsLoaded = true;
            }
          }
        }
      }
      // The array is sized from the set's count, and CopyTo relies on GetInstances returning
      // exactly that many items.
      BrimeDex.APIShared.Content.DosageForm[] rvs = new BrimeDex.APIShared.Content.DosageForm[dosageForms.Count];
      dosageForms.GetInstances().CopyTo(rvs, 0);
      return rvs;
    }

    /// <summary>
    /// DrugName's can be equivalents to other DrugNames.  In fact, equivalency (along with product replacement) make this 
    /// abstraction very powerful.
    /// </summary>
    /// <returns>DrugName[] of all DrugNames equivalent to this instance of a DrugName</returns>
    public DrugName[] GetEquivalentItems()
    {
      if (!areEquivalentItemsLoaded)
      {
        lock (equivalentItems)
        {
          if (!areEquivalentItemsLoaded)
          {
            // The same id is bound to both par1 and par2.
            List<DataConnectionSQLParameter> sqlParam = new List<DataConnectionSQLParameter>();
            sqlParam.Add(new DataConnectionSQLParameter(
              DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString()));
            sqlParam.Add(new DataConnectionSQLParameter(
              DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, ID.ToString()));
            List<IUnivIDObject> rvs = new List<IUnivIDObject>();
            using (DataTable dt =
              DataConnectionDIF4.GetInstance().ExecuteSQL("DrugName_GetEquivalentItems", sqlParam))
            {
              // The list is replaced rather than filled, so readers outside the lock see either
              // the old list or the complete new one.
              equivalentItems = new List<DrugName>(DrugName.SearchCombine(dt, rvs).Cast<DrugName>());
              areEquivalentItemsLoaded = true;
            }
          }
        }
      }
      return equivalentItems.ToArray();
    }

    /// <summary>
    /// Given a DrugName, returns all the PackagedDrugs that are equivalent to it
    /// </summary>
    /// <returns>PackagedDrug[] of all PackagedDrugs equivalent to this DrugName</returns>
    public PackagedDrug[] GetEquivalentPackagedDrugs()
    {
      if (!areEquivalentPackagedDrugsLoaded)
      {
        lock (equivalentPackagedDrugs)
        {
          if (!areEquivalentPackagedDrugsLoaded)
          {
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(
              DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
            using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugName_GetEquivalentPackagedDrugs", param))
            {
              foreach (DataRow row in table.Rows)
              {
                UnivID univId = new UnivID(Convert.ToString(row["univid"]));
                PackagedDrug packagedDrug = (PackagedDrug)Cache.GetCache(PackagedDrug.UnividType).GetItem(univId);
                if (packagedDrug == null)
                {
                  packagedDrug = new PackagedDrug(row);
                  Cache.GetCache(PackagedDrug.UnividType).Put(packagedDrug);
                }
                equivalentPackagedDrugs.Add(packagedDrug);
              }
              areEquivalentPackagedDrugsLoaded = true;
            }
          }
        }
      }
      return equivalentPackagedDrugs.ToArray();
    }

    /// <summary>
    /// Gets the generic ids and descriptions attached to this DrugName
    /// </summary>
    /// <returns>The generic DrugNames attached to this DrugName</returns>
    public DrugName[] GetGenericDrugNames()
    {
      // An empty set doubles as "not loaded". A drug name with no generics therefore queries the
      // database again on every call.
      if (genericDrugNames.Count == 0)
      {
        lock (genericDrugNames)
        {
          if (genericDrugNames.Count == 0)
          {
            // The set is replaced, not filled, so this lock object changes after the first load.
            genericDrugNames = getGenericDrugNames(ID);
          }
        }
      }

      DrugName[] rvs = new DrugName[genericDrugNames.Count];
      genericDrugNames.GetInstances().CopyTo(rvs, 0);
      return rvs;
    }

    /// <summary>
    /// Each DrugName can list many corresponding GenericDrugs, and this reports that as an array
    /// </summary>
    /// <returns>The array of GenericDrugs</returns>

    public GenericDrug[] GetGenericDrugs()
    {
      if (!areGenericDrugsLoaded)
      {
        lock (genericDrugs)
        {
          if (!areGenericDrugsLoaded)
          {
            List<IUnivIDObject> rvs = new List<IUnivIDObject>();
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(
  DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString());
            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugName_GetGenericDrugs", param))
            {
              // GenericDrug.SearchCombine is called with false as its third argument.
              genericDrugs = new List<GenericDrug>(GenericDrug.SearchCombine(dt, rvs, false).Cast<GenericDrug>());
              areGenericDrugsLoaded = true;
            }
          }
        }
      }
      return genericDrugs.ToArray();
    }

    /// <summary>
    /// DrugName's are packaged in many ways to support drug products coming in many diffenrent inslinuations
    /// </summary>
    /// <returns>Array of PackagedDrugs that contain all of the possible packages of this drug name.</returns>
    public PackagedDrug[] GetPackagedDrugs()
    {
      if (!arePackagedDrugsLoaded)
      {
        lock (packagedDrugs)
        {
          if (!arePackagedDrugsLoaded)
          {
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(
              DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
            using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugName_GetPackagedDrugs", param))
            {
              foreach (DataRow row in table.Rows)
              {
                UnivID univId = new UnivID(Convert.ToString(row["univid"]));
                PackagedDrug packagedDrug = (PackagedDrug)Cache.GetCache(PackagedDrug.UnividType).GetItem(univId);
                if (packagedDrug == null)
                {
                  packagedDrug = new PackagedDrug(row);
                  Cache.GetCache(PackagedDrug.UnividType).Put(packagedDrug);
                }
                packagedDrugs.Add(packagedDrug);
              }
              arePackagedDrugsLoaded = true;
            }
          }
        }
      }
      return packagedDrugs.ToArray();
    }

    /// <summary>
    /// Given a DrugName, returns all the DrugNames that are replacements to it
    /// </summary>
    /// <returns>DrugName[] of all DrugNames replacing this DrugName</returns>
    public DrugName[] GetReplacementDrugs()
    {
      if (!areReplacementDrugsLoaded)
      {
        lock (replacementItems)
        {
          if (!areReplacementDrugsLoaded)
          {
            // The set is filled in place, so the lock object stays the same for later callers.
            replacementItems.AddAll(ReplacementItemLoader.getReplacementItems(ID));
            areReplacementDrugsLoaded = true;
          }
        }
      }
      DrugName[] rv = new DrugName[replacementItems.Count];
      replacementItems.GetInstances().CopyTo(rv, 0);
      return rv;
    }

    /// <summary>
    /// For every dose form this DrugName can come in, there are many possible transports.
    /// e.g. a given DrugName can have a tablet dose form, and a tablet dose form can come in the oral,
    /// rectal and sublingual routes.  All of the possible DoseFormRoutes are returned from this method.
    /// </summary>
    /// <returns><see cref="RoutedDoseFormDrug"/>[] of all dose forms for this DrugName</returns>
    public RoutedDoseFormDrug[] GetRoutedDoseFormDrugs()
    {
      if (!areRoutedDoseFormDrugsLoaded)
      {
        lock (routedDoseFormDrugs)
        {
          if (!areRoutedDoseFormDrugsLoaded)
          {
            List<IUnivIDObject> rvs = new List<IUnivIDObject>();
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(
              DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
            using (DataTable dt =
              DataConnectionDIF4.GetInstance().ExecuteSQL("DrugName_GetRoutedDoseFormDrugs", param))
            {
              routedDoseFormDrugs = new List<RoutedDoseFormDrug>(RoutedDoseFormDrug.SearchCombine(dt, rvs).Cast<RoutedDoseFormDrug>());
              areRoutedDoseFormDrugsLoaded = true;
            }
          }
        }
      }
      return routedDoseFormDrugs.ToArray();
    }

    /// <summary>
    /// DrugNames provide a description meaningful to the health industry, RoutedDrugs are meaningful to drug manufacturers
    /// who must report regulatory data on a given drug product based upon its route of administration.  Please note
    /// that RoutedDrugs do not include strengths, nor dosage information.  Those are detailed one more layer of abstraction 
    /// down into GenericDrugs.
    /// </summary>
    /// <returns>RoutedDrug[] of all dose form routes for this DrugName</returns>
    public RoutedDrug[] GetRoutedDrugs()
    {
      if (!areRoutedDrugsLoaded)
      {
        lock (routedDrugs)
        {
          if (!areRoutedDrugsLoaded)
          {
            List<IUnivIDObject> rvs = new List<IUnivIDObject>();
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(
              DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
            using (DataTable dt =
              DataConnectionDIF4.GetInstance().ExecuteSQL("DrugName_GetRoutedDrugs", param))
            {
              routedDrugs = new List<RoutedDrug>(RoutedDrug.SearchCombine(dt, rvs).Cast<RoutedDrug>());
              areRoutedDrugsLoaded = true;
            }
          }
        }
      }
      return routedDrugs.ToArray();
    }

    /// <summary>
    /// Each DrugName observed in the database has an associated set of routes.  This method
    /// returns all routes given this subject drug.  DrugNames can have many routes (oral, intravenous, topical), 
    /// and that is what this method is designed to report.
    /// </summary>
    /// <returns>ClinicalRoute[] The set of all routes for the subject DrugName</returns>
    public BrimeDex.APIShared.Content.ClinicalRoute[] GetRoutes()
    {
      if (!areRoutesLoaded)
      {
        lock (routes)
        {
          if (!areRoutesLoaded)
          {
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(
              DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
            using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugName_GetRoutes", param))
            {
              foreach (DataRow row in table.Rows)
              {
                routes.Add(new UnivID(UnivIDDomain.GALRITIX, BrimeDex.APIShared.Content.ClinicalRoute.UnividType, Utils.GetInt32(row, 0)));
              }
              areRoutesLoaded = true;
            }
          }
        }
      }
      BrimeDex.APIShared.Content.ClinicalRoute[] rvs = new BrimeDex.APIShared.Content.ClinicalRoute[routes.Count];
      routes.GetInstances().CopyTo(rvs, 0);
      return rvs;
    }

    /// <summary>
    /// AHFS Class searching for a Drug can provide a general monograph because of the hierarchical
    /// nature of AHFS classes.  This method can return all AHFSMonographs for a given DrugName univid.
    /// The method returns a single instance of each AHFSMonograph from the DrugName DosageForms.
    /// </summary>
    /// <param name="includeGeneralStatements">Include general statements</param>
    /// <returns>AHFSMonograph[] An array of all AHFS Monographs for a DrugName Object</returns>
    public override AHFSMonograph[] GetAHFSMonographs(bool includeGeneralStatements = true)
    {
      // Monographs are reloaded when none are cached, or when the caller asks for a different
      // includeGeneralStatements setting than the last load used. A drug with no monographs
      // reloads on every call.
      if (ahfsMonographs.Count == 0 || includeGeneralStatements != this.includeGeneralStatements)
      {
        lock (ahfsMonographs)
        {
          if (ahfsMonographs.Count == 0 || includeGeneralStatements != this.includeGeneralStatements)
          {
            this.includeGeneralStatements = includeGeneralStatements;
            List<DispensableGeneric> generics = new List<DispensableGeneric>();
            string sql = Utilities.GetSQLText("GALRITIXDrugConcept_GetAHFSMonographsBaseSQL");
            // Find the MNIDs
            foreach (DispensableDrug disDrug in GetDispensableDrugs())
              foreach (DispensableGeneric disGen in disDrug.GetDispensableGenerics())
                if (!generics.Contains(disGen)) generics.Add(disGen);
            // Without generics the query is skipped. The IN list would be empty and the previous
            // monograph list is left as it was.
            if (generics.Count > 0)
            {
              string univIds = String.Empty;
              foreach (DispensableGeneric disGen in generics)
              {
                // Each id is quoted and its single quotes are doubled because it is concatenated
                // into the SQL text. Two ids A and B become 'A', 'B'.
                if (univIds.Length > 0) univIds += ", '" + disGen.ID.ToString().Replace("'", "''") + "'";
                else univIds = "'" + disGen.ID.ToString().Replace("'", "''") + "'";
              }
            // Build the SQL get the monographs for these MNIDs
              string strSQL = sql + $"where drugunivid IN ({univIds}) ORDER BY ahfspna";
            // Fetch the monographs
              using (DataTable dtMonogs = DataConnectionDIF4.GetInstance().ExecuteSQL("GetAHFSMonographsBaseSQL", strSQL))
              {
                // The list is cleared only after the query returns, so a failed query keeps the
                // old monographs.
                ahfsMonographs.Clear();
                foreach (DataRow dr in dtMonogs.Rows)
                {
                  AHFSMonograph ahfs = AHFSMonograph.GetInstance(Utils.GetInt32(dr, 0));
                  // Ids that do not resolve to a monograph are dropped.
                  if (ahfs != null) ahfsMonographs.Add(ahfs);
                }
              }
            }
          }
          // General statements are appended after the specific monographs, sorted by id.
          // Monographs already in the list are not added twice.
          if (includeGeneralStatements)
          {
            this.includeGeneralStatements = includeGeneralStatements;
            // add all general statements
            List<AHFSMonograph> fullList = new List<AHFSMonograph>();
            foreach (AHFSMonograph ahfsMonog in ahfsMonographs)
            {
              AHFSMonograph monogGen = ahfsMonog.GetGeneralStatement();
              // Two monographs can share one general statement: it is gathered once.
              if (monogGen != null && !ahfsMonographs.Contains(monogGen) && !fullList.Contains(monogGen)) fullList.Add(monogGen);
            }
            if (fullList.Count > 0) ahfsMonographs.AddRange(fullList.OrderBy(x => x.ID).ToList());
          }
        }
      }
      return ahfsMonographs.ToArray();
    }

    /// <summary>
    /// Each DrugName can include many GenericCodes, and that list can provide a list of DispensableGeneric's
    /// that are constituent to the source DrugName.
    /// </summary>
    /// <returns>DispensableGeneric[] An array of all Dispensable Generic objects related to the subject DrugName</returns>
    public override DispensableGeneric[] GetDispensableGenerics()
    {
      // This returns the inherited collection as it is, and this class never loads it.
      return dispensableGenerics.ToArray();
    }

    #endregion
    #region HL7 Object Identifier Type

    /// <summary>
    /// Returns MED_NAME_ID
    /// </summary>
    public override FDBHL7ObjectIdentifierType HL7ObjectIdentifierType => FDBHL7ObjectIdentifierType.MED_NAME_ID;

    #endregion

    #region External Allergen

    private volatile ExternalAllergenTarget externalallergentarget = null;
    private bool isexternalallergentargetloaded = false;

    /// <summary>
    /// Retrieve the External Allergen Target.  External Allergen Targets group Allergy Targets according to the NCI Enterprise Vocabulary Services Thesaurus.
    /// </summary>
    /// <returns>If available, the External Allergen Target for this Drug</returns>
    public ExternalAllergenTarget GetExternalAllergenTarget()
    {
      // This uses the static lockit, so loads serialize across all DrugName instances, not just
      // this one.
      if (!isexternalallergentargetloaded)
      {
        lock (lockit)
        {
          if (!isexternalallergentargetloaded)
          {
            externalallergentarget = ExternalAllergenTarget.GetExternalAllergenTarget(this);
            // The flag is set even when the target is null, so a missing target is not looked up
            // again.
            isexternalallergentargetloaded = true;
          }
        }
      }
      return externalallergentarget;
    }
    #endregion
    #region Factory
    /// <summary>
    /// The univid Factory for this class.
    /// </summary>
    private sealed class Factory : UnivIDObjectFactorySearchable
    {
      #region UnivIDObjectFactorySearchable overridden methods
      public override UnivIDDomain UnivIDDomain
      {
        get { return UnivIDDomain.GALRITIX; }
      }

      public override IUnivIDObject GetInstance(UnivID univID)
      {
        // Ids from other domains are not DrugNames and yield null instead of a query.
        if (!univID.Domain.Equals(UnivIDDomain)) return null;
        DrugName rv = (DrugName)getCache().GetItem(univID);
        if (rv == null)
        {
          DataConnectionSQLParameter param = new DataConnectionSQLParameter(
            DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, univID.IDAsInt);
          using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugName_Load", param))
          {
            if (dt.Rows.Count > 0)
            {
              Dictionary<String, String> generics = new Dictionary<string, string>();
              foreach (DataRow row in dt.Rows)
              {
                if (Utils.GetString(row, "gen_mnid") != null && !generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
                  generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
              }
              // The drug is built from the first row alone. The other rows add only their
              // generics, gathered above.
              getCache().Put(rv = new DrugName(dt.Rows[0], generics));
            }
          }
        }
        return rv;
      }

      /// <summary>
      /// Listing every drug name is not supported.
      /// </summary>
      protected override IUnivIDObject[] SearchAll() { throw new NotSupportedException(); }

      protected override IUnivIDObject[] SearchEquals(SearchableText text)
      {
        // This parameter name has no PSParameterSymbol prefix, unlike the loaders above.
        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ToString());
        IUnivIDObject[] rvs = processSearchResults(parm1, "=");
        return rvs;
      }
      protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
      {
        // The search operator passed with the text decides between exact match and pattern match
        // in DrugName_Search.
        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%'));
        IUnivIDObject[] rvs = processSearchResults(parm1, "like");
        return rvs;
      }
      protected override IUnivIDObject[] SearchContains(SearchableText text)
      {
        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%'));
        IUnivIDObject[] rvs = processSearchResults(parm1, "like");
        return rvs;
      }
      protected override IUnivIDObject[] SearchExhaustive( SearchableText text)
      {
        List<IUnivIDObject> rvs = new List<IUnivIDObject>();
        string sqlText = Utilities.GetSQLText("DrugName_Search_Exhaustive");
        // The SQL template receives the exhaustive predicate built over b.descsearch through
        // string.Format.
        sqlText = string.Format(sqlText, (object)text.ExhaustiveSql('%', "b.descsearch"));
        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugName_Search_Exhaustive", sqlText))
        {
          return SearchCombine(dt, rvs);
        }
      }

      private DrugName[] processSearchResults(DataConnectionSQLParameter parm1, string searchOperator)
      {
        List<DrugName> rvs = new List<DrugName>();
        List<IUnivIDObject> coll = new List<IUnivIDObject>();
        using (DataTable dt2 = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugName_Search", parm1, searchOperator))
        {
          rvs = new List<DrugName>(SearchCombine(dt2, coll).Cast<DrugName>());
        }
        return (rvs.ToArray());
      }
      #endregion

      #region "Phonetic Search overrides"
      //Override functions to enable phonetic searching for DrugName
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
      /// Search the database for phonetic matches to the supplied metaphone and return a filtered array of drug names.
      /// </summary>
      /// <param name="metaphone">The metaphone of the terms to search.</param>
      /// <param name="searchMethod">The search method to be used in searching the terms.</param>
      /// <returns>A filtered array of DrugName objects</returns>
      private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
      {

        List<IUnivIDObject> coll = new List<IUnivIDObject>();

        // A metaphone that is not meaningful returns an empty array and never reaches the
        // database.
        if (metaphone.IsMeaningful)
        {
          // Any other search method leaves the where clause empty before it is formatted into the
          // template.
          string whereClause = "";
          if (searchMethod.Equals(SearchMethod.TextEquals))
          {
            // The phonetic text is put into the SQL literal, so single quotes are doubled.
            whereClause = $"altdescsearch = '{metaphone.ToString().Replace("'", "''")}'";
          }
          else if (searchMethod.Equals(SearchMethod.StartsWith))
          {
            whereClause = $"altdescsearch like '{metaphone.StartsWithSql('%').Replace("'", "''")}'";
          }
          else if (searchMethod.Equals(SearchMethod.Contains))
          {
            whereClause = $"altdescsearch like '{metaphone.ContainsSql('%').Replace("'", "''")}'";
          }
          else if (searchMethod.Equals(SearchMethod.Exhaustive))
          {
            // For the exhaustive method, the predicate comes whole from ExhaustiveSql, and no
            // extra quoting is done here.
            whereClause = metaphone.ExhaustiveSql('%', "altdescsearch");
          }
          string sqlText = Utilities.GetSQLText("DrugNamePhonetic_Search");
          using (DataTable dt2 = DataConnectionDIF4.GetInstance().ExecuteSQL("DrugNamePhonetic_Search", $"{string.Format(sqlText, whereClause)}"))
          {
            return SearchCombine(dt2, coll);
          }
        }
        else
        {
          return coll.ToArray();
        }
      }
      #endregion
    }
    #endregion
  } // End BrimeDex.DIF4.DrugName class
} // End BrimeDex.DIF4 namespace
