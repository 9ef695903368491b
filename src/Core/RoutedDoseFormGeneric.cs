/*
 * Represents a drug concept that pairs a routed generic with a dose form. Instances are built from
 * database rows and held in a per-type cache that the static constructor registers. Row loads,
 * searches and the nested Factory all go through SearchCombine or the row constructor, which merge
 * the several rows returned for one concept into a single object. In search mode, each distinct
 * display text and name type instead yields a separate copy carrying its own search term. Most
 * related lists are fetched on first request under a lock and then served from memory, while
 * clinical warnings are filtered on each call from records found through the concept's clinical
 * IDs.
 */
using System.Collections.Generic;
using System.Data;
using System;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core.Interoperability;
using BrimeDex.DIF4.Screening;
using System.Linq;
using Linq = System.Linq.Enumerable;


namespace BrimeDex.DIF4.Core {
  /// <summary>
  /// Equality, ordering and hashing use both the base identity and the optional search term, so two
  /// search copies of one concept with different terms are distinct items.
  /// </summary>
  [Serializable]
  public sealed class RoutedDoseFormGeneric : GALRITIXDrugConceptBase, IComparable<RoutedDoseFormGeneric>, IScreenableDrug, IScreenableAllergen {

    /// <summary>
    /// Zero-based column positions that the Utils getters read from load and search rows; in search
    /// mode SearchCombine reads the display text, name type, region and sequence values by column
    /// name instead.
    /// </summary>
    private const int FLD_RTDFGENID = 0;
    private const int FLD_DESCRIPTION = 1;
    private const int FLD_RTID = 2;
    private const int FLD_DFID = 3;
    private const int FLD_RTGENID = 4;
    private const int FLD_SINGLEINGREDIENTIND = 6;
    private const int FLD_MEDICALDEVICEIND = 7;
    private const int FLD_STATUSCODE = 8;
    private const int FLD_HASPACKAGEDDRUGS = 9;
    private const int FLD_SEARCHTEXT = 10;
    private const int FLD_NAMETYPECODE = 11;
    private const int FLD_REGIONCODE = 12;
    private const int FLD_SEARCHTEXT_SEQNUMBER = 13;
    /// <summary>
    /// Registered identifier type for this concept, carrying the Factory that resolves IDs and runs
    /// text searches; as a static field initializer it is set before the static constructor body
    /// registers the cache with it.
    /// </summary>
    public static readonly UnivIDTypeSearchable UnividType = UnivIDTypeSearchable.Register("RTDFGEN", "Routed Dose Form Generic", true, false, new Factory());

    // local fields
    private int routeID;
    /// <summary>
    /// Only IDs are stored here and in routeID above; the RoutedGeneric, DoseForm and Route
    /// properties resolve objects from them on every access.
    /// </summary>
    private int routedGeneric;
    private int doseFormID;
    /// <summary>
    /// Set only by the search-copy constructor and null for directly loaded instances, which is
    /// what SearchTerm, ToString, NameTypeCode and the comparison methods test.
    /// </summary>
    private volatile GenericDrugConceptSearchTerm searchTerm = null;
    /// <summary>
    /// Filled by GetBrandNames, which also uses this list as its lock object.
    /// </summary>
    private volatile List<GenericDrugConceptSearchTerm> searchTerms = new List<GenericDrugConceptSearchTerm>();
    private volatile List<ExternalVocabularyGALRITIXAssociated> externalVocabularyGALRITIXAssociated = new List<ExternalVocabularyGALRITIXAssociated>();
    private volatile List<Classification> classifications = new List<Classification>();
    private volatile List<RoutedDoseFormDrug> routedDoseFormDrugs2 = new List<RoutedDoseFormDrug>();
    private volatile List<DrugAllergyLink> drugAllergyLinks = new List<DrugAllergyLink>();
    private volatile List<DrugDrugLink> drugDrugLinks = new List<DrugDrugLink>();
    private volatile List<DrugDrugLink> inactiveDrugDrugLinks = new List<DrugDrugLink>();

    /// <summary>
    /// Builds a concept from one representative row plus the generic names gathered from all of
    /// that concept's rows, keyed by gen_mnid with gen_mndescription as the value; the generic
    /// names are attached as the last step.
    /// </summary>
    internal RoutedDoseFormGeneric(System.Data.DataRow row, Dictionary<string, string> generics)
      : base(UnividType, row, UnividType) {
      routedGeneric = Utils.GetInt32(row, FLD_RTGENID);
      singleIngredientInd = Utils.GetIndicator(row, FLD_SINGLEINGREDIENTIND);
      medicalDeviceInd = Utils.GetIndicator(row, FLD_MEDICALDEVICEIND);
      statusCodeValue = Utils.GetString(row, FLD_STATUSCODE);
      routeID = Utils.GetInt32(row, FLD_RTID);
      doseFormID = Utils.GetInt32(row, FLD_DFID);
      hasPackagedDrugsInd = Utils.GetIndicator(row, FLD_HASPACKAGEDDRUGS);
      // addFlattenedExtProps adds its property only when this call returns a non-null code.
      ConsumerAvailabilityCode = GALRITIXCode.GetInstance(101, Utils.GetString(row, "consumeravailabilitycode"));
      addFlattenedExtProps(); // after ConsumerAvailabilityCode is set
      ExtendedPropertiesSQL = "RoutedDoseFormGeneric_GetExtendedProperties";
      loadGenericDrugIDandDescription(generics);
    }
    /// <summary>
    /// Makes a search copy in which every identifying field and the generic name list come from an
    /// existing instance and only the search term differs, so several copies of one cached concept
    /// can appear in one result list; the name list is wrapped in a new List, so the copy does not
    /// hold the source's list object.
    /// </summary>
    private RoutedDoseFormGeneric(RoutedDoseFormGeneric item, GenericDrugConceptSearchTerm term)
      : base(item.ID, item.Description, UnividType) {
      routedGeneric = item.routedGeneric;
      singleIngredientInd = item.IsSingleIngredient;
      medicalDeviceInd = item.IsMedicalDevice;
      statusCodeValue = item.statusCodeValue;
      routeID = item.routeID;
      doseFormID = item.doseFormID;
      hasPackagedDrugsInd = item.hasPackagedDrugsInd;
      searchTerm = term;
      ConsumerAvailabilityCode = item.ConsumerAvailabilityCode;
      SetGenericDrugIDAndDescription(new List<ConceptIDAndDescription>(item.GetGenericDrugIDAndDescription()));
      ExtendedPropertiesSQL = "RoutedDoseFormGeneric_GetExtendedProperties";
    }


    /// <summary>
    /// Adds the consumer availability code value to ExtendedProperties and does nothing when the
    /// code is null.
    /// </summary>
    private void addFlattenedExtProps() {
      if (ConsumerAvailabilityCode != null) {
        ExtendedProperties.Add(new ExtendedProperty(ID, 9000, 1, new Multistring(ConsumerAvailabilityCode.CodeValue)));
      }
    }

    /// <summary>
    /// Registers this type's cache before any member can call getCache, since SearchCombine, the
    /// Factory and GetInstance all look items up there.
    /// </summary>
    static RoutedDoseFormGeneric() {
      Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
    }

    /// <summary>
    /// Casts each object in order, so an element of any other type throws InvalidCastException; a
    /// null list yields an empty list rather than null.
    /// </summary>
    internal static List<RoutedDoseFormGeneric> toTypedList(List<IUnivIDObject> items) {
      List<RoutedDoseFormGeneric> list = new List<RoutedDoseFormGeneric>();
      if (items != null) { foreach (IUnivIDObject item in items) { list.Add((RoutedDoseFormGeneric)item); } }
      return list;
    }

    /// <summary>
    /// Merges rows into concepts and assumes each concept's rows are consecutive, so a change of ID
    /// closes the previous group. Each group reuses the cached instance or is built from its first
    /// row (cloneRow) and the gen_mnid names collected across the group. With isForSearch, a group
    /// is also split whenever descdisplay or nametypecode changes, and each part becomes a search
    /// copy. Example in plain mode with IDs 5,5,7: row 3 closes 5, which is built from row 1 with
    /// both rows' names, and the last-row block builds 7 from row 3.
    /// </summary>
    internal static IUnivIDObject[] SearchCombine(System.Data.DataTable dt, List<IUnivIDObject> rvs, bool isForSearch = false) {
      UnivID univID;
      RoutedDoseFormGeneric item = null;
      string prevIDAsStr = "";
      // Generic names for the current group, keyed by gen_mnid so a name repeated across rows is
      // stored once; a fresh dictionary replaces it whenever a new group starts.
      Dictionary<string, string> genericNames = new Dictionary<string, string>();
      // First row of the current group; the constructor takes its values from this row, and so do
      // the search term's region code and sequence number, rather than from later rows.
      System.Data.DataRow cloneRow = null;
      //For searching only
      List<UnivID> finalSearchList = new List<UnivID>();
      // Values from the previous row: when a group is closed they describe the rows being closed,
      // and the last-row block sees the current row's values because they are reassigned just
      // before it runs.
      string prevDescDisplay = "";
      string prevNameType = "";
      RoutedDoseFormGeneric searchRDF = null;
      GenericDrugConceptSearchTerm stGenericSearch = null;
      //end for searching only
      int rowCnt = 0;
      string currNameType = ""; //for search only

      foreach (System.Data.DataRow row in dt.Rows) {
        rowCnt++;
        // Only the first row reaches this branch, because prevIDAsStr is set at the end of every
        // iteration to an integer's string, which is never empty.
        if (prevIDAsStr == "") { // first iteration almost always
          univID = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, FLD_RTDFGENID));
          item = (RoutedDoseFormGeneric)getCache().GetItem(univID);
          // Names are collected only when the group must be built or in search mode; in plain mode
          // a cached item is used unchanged.
          if ((item == null) || isForSearch) {
            cloneRow = row;
            if (Utils.GetString(row, "gen_mnid") != null && !genericNames.ContainsKey(Utils.GetString(row, "gen_mnid"))) {
              genericNames.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
            }
          }
        }
        else if (prevIDAsStr != Utils.GetInt32(row, FLD_RTDFGENID).ToString()) {// is this a new id?
                                                                                //This is a new id
                                                                                //Save the last
          if (item == null) {
            //Create the item
            item = new RoutedDoseFormGeneric(cloneRow, genericNames);
            //Need this here for when the search results in only 1 item - it wont be put otherwise - this should be harmless
            getCache().PutLazy(item);
          }

          // The name type comes from the group's first-row nametypecode and the closed group's
          // display text, and the copy is kept only if genericSearchKeepThisItem accepts it given
          // the IDs already recorded in finalSearchList.
          if (isForSearch) {
            if (item != null) {
              //Here we can determine NameTypeNode
              currNameType = Utilities.genericSearchGetNameTypeCode(item.ID, Convert.ToString(cloneRow["nametypecode"]), prevDescDisplay);
              stGenericSearch = new GenericDrugConceptSearchTerm(prevDescDisplay, currNameType, Convert.ToString(cloneRow["regioncode"]), Convert.ToInt32(cloneRow["sequencenumber"]));
            }
            //Create a copy of item with the one search term
            searchRDF = new RoutedDoseFormGeneric(item, stGenericSearch);
            if (Utilities.genericSearchKeepThisItem(searchRDF, finalSearchList)) {
              rvs.Add(searchRDF);
              // Only copies whose name type is Both record their ID in finalSearchList, which is
              // passed to every later genericSearchKeepThisItem call.
              if (searchRDF.NameTypeCode.Equals(DrugNameTypeCode.Both)) {
                finalSearchList.Add(searchRDF.ID);
              }
            }
          }
          else {
            // Plain mode adds the shared instance itself, not a copy.
            rvs.Add(item);
          }
          //New instance
          univID = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, FLD_RTDFGENID));
          // Starts the new group from the current row and again reuses a cached item when one
          // exists.
          item = (RoutedDoseFormGeneric)getCache().GetItem(univID);
          if ((item == null) || isForSearch) {
            genericNames = new Dictionary<string, string>();
            cloneRow = row;
            if (Utils.GetString(row, "gen_mnid") != null && !genericNames.ContainsKey(Utils.GetString(row, "gen_mnid"))) {
              genericNames.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
            }
          }
        }
        //The else is a redundant instance of the drug with new search information - the row
        else {
          // In search mode, a row with the same ID but a different display text or name type
          // closes the current sub-group as its own search copy and starts another one for the
          // same concept; rows that match the previous text and type fall through to the
          // name-append step.
          if (isForSearch) {
            if ((prevDescDisplay != Convert.ToString(row["descdisplay"])) || (prevNameType != Convert.ToString(row["nametypecode"]))) {
              // The item is built from the sub-group's first row and names, and lazily cached,
              // before the copy is made from it.
              if (item == null) {
                //Create the item
                item = new RoutedDoseFormGeneric(cloneRow, genericNames);
                getCache().PutLazy(item);
              }
              if (item != null) {
                //Here we can determine NameTypeNode
                currNameType = Utilities.genericSearchGetNameTypeCode(item.ID, Convert.ToString(cloneRow["nametypecode"]), prevDescDisplay);
                stGenericSearch = new GenericDrugConceptSearchTerm(prevDescDisplay, currNameType, Convert.ToString(cloneRow["regioncode"]), Convert.ToInt32(cloneRow["sequencenumber"]));
              }
              searchRDF = new RoutedDoseFormGeneric(item, stGenericSearch);
              if (Utilities.genericSearchKeepThisItem(searchRDF, finalSearchList)) {
                rvs.Add(searchRDF);
                if (searchRDF.NameTypeCode.Equals(DrugNameTypeCode.Both)) {
                  finalSearchList.Add(searchRDF.ID);
                }
              }

              //New instance
              univID = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, FLD_RTDFGENID));
              // The next sub-group looks the concept up again, and genericNames and cloneRow
              // restart so that its term takes region and sequence from this row.
              item = (RoutedDoseFormGeneric)getCache().GetItem(univID);
              genericNames = new Dictionary<string, string>();
              cloneRow = row;
              if (Utils.GetString(row, "gen_mnid") != null && !genericNames.ContainsKey(Utils.GetString(row, "gen_mnid"))) {
                genericNames.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
              }
            }
            //Else continue, same search term
          }

          //Append generic name
          if ((item == null) && (Utils.GetString(row, "gen_mnid") != null) && !genericNames.ContainsKey(Utils.GetString(row, "gen_mnid"))) {
            // Adds another generic name for a group that still has to be built; when a cached item
            // exists the names are not needed and are skipped.
            genericNames.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
          }
        }
        //Assign the iteration(s) following the first iteration
        prevIDAsStr = Utils.GetInt32(row, FLD_RTDFGENID).ToString();
        if (isForSearch) {
          prevDescDisplay = Convert.ToString(row["descdisplay"]);
          prevNameType = Convert.ToString(row["nameTypeCode"]);
        }
        //This was the last row - need to save it
        if (rowCnt == dt.Rows.Count) {
          // The final row closes the open group in the same way as an ID change, so a single-row
          // table still yields one item; when an item has to be built, this row is passed instead
          // of cloneRow, together with the group's accumulated names.
          if (item == null) {
            item = new RoutedDoseFormGeneric(row, genericNames);
            getCache().PutLazy(item);
          }
          if (isForSearch) {
            if (item != null) {
              //Here we can determine NameTypeNode
              currNameType = Utilities.genericSearchGetNameTypeCode(item.ID, Convert.ToString(cloneRow["nametypecode"]), prevDescDisplay);
              stGenericSearch = new GenericDrugConceptSearchTerm(prevDescDisplay, currNameType, Convert.ToString(cloneRow["regioncode"]), Convert.ToInt32(cloneRow["sequencenumber"]));
            }
            searchRDF = new RoutedDoseFormGeneric(item, stGenericSearch);
            if (Utilities.genericSearchKeepThisItem(searchRDF, finalSearchList)) {
              rvs.Add(searchRDF);
              if (searchRDF.NameTypeCode.Equals(DrugNameTypeCode.Both)) {
                finalSearchList.Add(searchRDF.ID);
              }
            }
          }
          else {
            rvs.Add(item);
          }
        }
      }
      // An empty table skips the loop and returns only what rvs already held.
      return rvs.ToArray();
    }

    /// <summary>
    /// Looked up on each call from the registry filled by the static constructor.
    /// </summary>
    private static ICache getCache() {
      return Cache.GetCache(UnividType);
    }
    public static RoutedDoseFormGeneric GetInstance(int id) {
      return (RoutedDoseFormGeneric)CodeDescription.GetInstance(UnividType, id);
    }
    public static RoutedDoseFormGeneric GetInstanceX(int id) {
      return (RoutedDoseFormGeneric)CodeDescription.GetInstanceX(UnividType, id);
    }

    // returns the Dose Form for this RoutedDoseFormGeneric
    public DosageForm DoseForm {
      // Resolved on each access from the stored ID; the resolved object is not kept on the
      // instance.
      get { return DosageForm.GetInstanceX(doseFormID); }
    }
    // returns the RoutedGeneric for this RoutedDoseFormGeneric
    public RoutedGeneric RoutedGeneric {
      get { return BrimeDex.DIF4.Core.RoutedGeneric.GetInstanceX(routedGeneric); }
    }
    // returns the Clinical Route for this RoutedDoseFormGeneric
    public BrimeDex.APIShared.Content.ClinicalRoute Route {
      get { return BrimeDex.APIShared.Content.ClinicalRoute.GetInstance(routeID); }
    }

    /// <summary>
    /// If this RoutedDoseFormGeneric was returned from a Search, then returns the SearchTerm
    /// returns null otherwise
    /// </summary>
    public GenericDrugConceptSearchTerm SearchTerm {
      get { return searchTerm; }
    }

    public override string ToString() {
      // The search term is shown only when it differs from the description ignoring case, and then
      // the generic drug's description follows in parentheses; for example, a term "Abc" on a
      // concept described "xyz" renders as "Abc (" plus the generic description plus ")".
      if ((SearchTerm != null) && (String.Compare(SearchTerm.ToString(), Description.ToString(), true) != 0)) {
        return SearchTerm.ToString() + " (" + RoutedGeneric.GenericDrug.Description.ToString() + ")";
      }
      else {
        return Description.ToString();
      }
    }

    /// <summary>
    /// Consumer Availability Code for this RoutedDoseFormGeneric
    /// </summary>
    public GALRITIXCode ConsumerAvailabilityCode {
      get;
      private set;
    }

    /// <summary>
    /// Compares this RoutedDoseFormGeneric to obj - can be used for sorting
    /// </summary>
    /// <param name="obj">the RoutedDoseFormGeneric to compare with</param>
    /// <returns>the comparison result</returns>
    public int CompareTo(RoutedDoseFormGeneric obj) {
      // Orders by the base comparison first and uses the search term only to break ties: the same
      // reference, including both null, counts as equal, and a null term sorts before a non-null
      // one.
      int rv = base.CompareTo((CodeDescription)obj);
      if (rv != 0) {
        return rv;
      }
      if (SearchTerm == obj.SearchTerm) {
        return 0;
      }
      if ((SearchTerm == null) && (obj.SearchTerm != null)) {
        return -1;
      }
      return SearchTerm.CompareTo(obj.SearchTerm);
    }

    /// <summary>
    /// Tests for equality of this object to another
    /// </summary>
    /// <param name="obj">the object to test with</param>
    /// <returns>true if the objects are equal, false if not</returns>
    public override bool Equals(object obj) {
      RoutedDoseFormGeneric objAsType = obj as RoutedDoseFormGeneric;
      if (obj == null) {
        return false;
      }
      return this.Equals(objAsType);
    }

    /// <summary>
    /// Tests for equality of this object to another
    /// </summary>
    /// <param name="obj">the object to test with</param>
    /// <returns>true if the objects are equal, false if not</returns>
    public bool Equals(RoutedDoseFormGeneric obj) {
      // Requires the base comparison to agree and the search terms to match: the same reference or
      // both null counts as equal, a null term never equals a non-null one, and otherwise the
      // terms' own Equals decides.
      if (!base.Equals((CodeDescription)obj)) {
        return false;
      }
      if (SearchTerm == obj.SearchTerm) {
        return true;
      }
      if ((SearchTerm == null) && (obj.SearchTerm != null)) {
        return false;
      }
      return SearchTerm.Equals(obj.SearchTerm);
    }

    #region IComparable<CodeDescription> Members

    /// <summary>
    /// Get a hash code for this object - used internally by framework to perform optimally
    /// </summary>
    /// <returns>a hash code for this object</returns>
    public override int GetHashCode() {
      // Combines the ID's hash with the search term's hash, using 0 when there is no term, so
      // search copies of one concept usually hash differently.
      int val1 = ID.GetHashCode();
      int val2 = (SearchTerm == null) ? 0 : SearchTerm.GetHashCode();
      return val1 ^ val2;
    }
    #endregion



    /// <summary>
    /// Returns any brand name concepts for this routed dose form generic
    /// </summary>
    /// <returns></returns>
    public IUnivIDObject[] GetBrandNameDrugConcepts(GenericDrugConceptSearchTerm searchTermFilter = null) {
      // Double-checked load: the flag is tested again inside the lock so a thread that waited
      // while another was loading does not add the rows twice, and the flag is set only after the
      // list is filled. The search-term filter is applied to the full loaded list on every call,
      // so a filtered call does not narrow later calls.
      if (!areBrandNameDrugConceptsLoaded) {
        lock (brandNameDrugConcepts) {
          if (!areBrandNameDrugConceptsLoaded) {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
            using (System.Data.DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormGeneric_GetBrandNameConcepts", parm1, null)) {
              foreach (System.Data.DataRow row in t.Rows) {
                brandNameDrugConcepts.Add(new BrandNameDrugLink(Utils.GetInt32(row, 0), Utils.GetString(row, 1)));
              }
            }
          areBrandNameDrugConceptsLoaded = true;
          }
        }
      }
      return BrandNameDrugLink.GetDrugInstances(brandNameDrugConcepts, searchTermFilter);
    }

    /// <summary>
    /// Gets the Dispensable Generics that are linked to this RoutedDoseFormGeneric. This will always
    /// return an addressable item, regardless of whether it is "programmed" in a particular database.
    /// </summary>
    /// <returns></returns>
    public override DispensableGeneric[] GetDispensableGenerics() {
      // Uses the same double-checked pattern; each row's univid is looked up in the
      // DispensableGeneric cache first, and only misses are built from the row and stored, so
      // instances are shared with other lookups. The returned array is a fresh copy of the loaded
      // list.
      if (!areDispensableGenericsLoaded) {
        lock (dispensableGenerics) {
          if (!areDispensableGenericsLoaded) {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
            using (System.Data.DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormGeneric_GetDispensableGenerics", parm1, null)) {
              foreach (System.Data.DataRow row in t.Rows) {
                UnivID key = new UnivID(Convert.ToString(row["univid"]));
                DispensableGeneric item = (DispensableGeneric)Cache.GetCache(DispensableGeneric.UnividType).GetItem(key);
                if (item == null) {
                  item = new DispensableGeneric(row);
                  Cache.GetCache(DispensableGeneric.UnividType).Put(item);
                }
                this.dispensableGenerics.Add(item);
              }
            }
          areDispensableGenericsLoaded = true;
          }
        }
      }
      return dispensableGenerics.ToArray();
    }

    /// <summary>
    /// Loaded list for GetIngredients, which also uses it as its lock object.
    /// </summary>
    private List<Ingredient> ingredients = new List<Ingredient>();
    /// <summary>
    /// Gets the Ingredients that are linked to this RoutedDoseFormGeneric
    /// </summary>
    /// <returns></returns>
    public override Ingredient[] GetIngredients() {
      // Loads once under the ingredients lock and shares cached Ingredient instances by univid, in
      // the same way as GetDispensableGenerics.
      if (!areIngredientsLoaded) {
        lock (ingredients) {
          if (!areIngredientsLoaded) {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
            using (System.Data.DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormGeneric_GetIngredients", parm1, null)) {
              foreach (System.Data.DataRow row in t.Rows) {
                UnivID key = new UnivID(Convert.ToString(row["univid"]));
                Ingredient item = (Ingredient)Cache.GetCache(Ingredient.UnividType).GetItem(key);
                if (item == null) {
                  item = new Ingredient(row);
                  Cache.GetCache(Ingredient.UnividType).Put(item);
                }
                this.ingredients.Add(item);
              }              
            }
          areIngredientsLoaded = true;
          }
        }
      }
      return ingredients.ToArray();
    }

    /// <summary>
    /// Gets all the GenericDrugConceptSearchTerms that are brand names that are linked to this RoutedDoseFormGeneric
    /// </summary>
    /// <returns></returns>
    public GenericDrugConceptSearchTerm[] GetBrandNames() {
      // Loads once into searchTerms under that list's lock; row columns 0 to 3 are passed in the
      // same order as the search terms built in SearchCombine: text, name type, region code,
      // sequence number.
      if (!areBrandNamesLoaded) {
        lock (searchTerms) {
          if (!areBrandNamesLoaded) {
            //processing GetBrandNames
            //Assign the brand names to searchTerms
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
            using (System.Data.DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormGeneric_GetBrandSearchTerms", parm1, null)) {
              foreach (System.Data.DataRow row in t.Rows) {
                searchTerms.Add(new GenericDrugConceptSearchTerm(Utils.GetString(row, 0), Utils.GetString(row, 1), Utils.GetString(row, 2), Utils.GetInt32(row, 3)));
              }
            areBrandNamesLoaded = true;
            }
          }
        }
      }
      GenericDrugConceptSearchTerm[] retArray = searchTerms.ToArray();
      return retArray;
    }

    /// <summary>
    /// Gets an array of RoutedDoseFormDrug objects for the corresponding RoutedDoseFormGeneric.
    /// </summary>
    /// <returns>returns a RoutedDoseFormDrug array</returns>
    public RoutedDoseFormDrug[] GetRoutedDoseFormDrugs() {
      // Hands row grouping to RoutedDoseFormDrug.SearchCombine without search mode and replaces
      // routedDoseFormDrugs with the cast result; any element of another type throws
      // InvalidCastException while the new list is filled.
      if (!areRoutedDoseFormDrugsLoaded) {
        lock (routedDoseFormDrugs) {
          //If this data member has not been filled, process the list
          if (!areRoutedDoseFormDrugsLoaded) {
            List<IUnivIDObject> rdFormDrugs = new List<IUnivIDObject>();
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
            using (System.Data.DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormGeneric_GetRoutedDoseFormDrugs", parm1, null)) {
              routedDoseFormDrugs = new List<RoutedDoseFormDrug>(Linq.Cast<RoutedDoseFormDrug>(RoutedDoseFormDrug.SearchCombine(t, rdFormDrugs)));           
            areRoutedDoseFormDrugsLoaded = true;
            }
          }
        }
      }
      return routedDoseFormDrugs.ToArray();
    }

    /// <summary>
    /// Gets the Duplicate Therapy classes for this RoutedDoseFormGeneric
    /// </summary>
    /// <returns></returns>
    public DuplicateTherapyClass[] GetDuplicateTherapyClasses() {
      // Duplicate therapy classes are not stored on the concept; they are looked up from the
      // clinical IDs on each call.
      return ClinicalIDLoader.getDTClasses(GetClinicalIds());
    }

    /// <summary>
    /// Gets the DrugFoodRecords for this RoutedDoseFormGeneric
    /// </summary>
    /// <returns></returns>
    public DrugFoodRecord[] GetDrugFoodInteractions(DrugFoodSignificanceCode significanceFilter = null) {
      // A filter admits its own level plus the levels above it, chosen by display text:
      // "Significant" adds MoreSignificant and MostSignificant, "More significant" adds
      // MostSignificant, and "Most significant" or any other text admits only the given code. A
      // null filter returns every record.
      List<DrugFoodSignificanceCode> significanceFilterList = new List<DrugFoodSignificanceCode>();
      if (significanceFilter != null) {
        significanceFilterList.Add(significanceFilter);
        switch (significanceFilter.ToString()) {
          case "Most significant":
            break;
          case "Significant":
            significanceFilterList.Add(DrugFoodSignificanceCode.MoreSignificant);
            significanceFilterList.Add(DrugFoodSignificanceCode.MostSignificant);
            break;
          case "More significant":
            significanceFilterList.Add(DrugFoodSignificanceCode.MostSignificant);
            break;
        }
      }

      List<DrugFoodRecord> retVal = new List<DrugFoodRecord>();
      foreach (DrugFoodRecord record in ClinicalIDLoader.getDFRecords(GetClinicalIds())) {
        if ((significanceFilter == null) || significanceFilterList.Contains(record.SignificanceCode)) {
          retVal.Add(record);
        }
      }
      return retVal.ToArray();
    }
    /// <summary>
    /// Gets Geriatric Warnings for this RoutedDoseFormGeneric
    /// </summary>
    /// <param name="severityFilter">if not null, indicates the severity code(s) to filter the results by</param>
    /// <returns></returns>
    public GeriatricRecord[] GetPrecautionsGeriatric(GeriatricSeverityCode severityFilter = null) {

      // The filter's code value selects extra levels: "2" also admits Contraindication, while "1"
      // or any other value admits only the given code; with no filter, all records are returned.
      List<GeriatricSeverityCode> severityFilterList = new List<GeriatricSeverityCode>();
      if (severityFilter != null) {
        severityFilterList.Add(severityFilter);
        switch (severityFilter.CodeValue.ToString()) {
          case "2":
            severityFilterList.Add(GeriatricSeverityCode.Contraindication);
            break;
          case "1":
            break;
          default: break;
        }
      }
      List<GeriatricRecord> retVal = new List<GeriatricRecord>();
      foreach (GeriatricRecord record in ClinicalIDLoader.getGeriatricRecords(GetClinicalIds())) {
        if ((severityFilter == null) || severityFilterList.Contains(record.SeverityLevelCode)) {
          retVal.Add(record);
        }
      }
      return retVal.ToArray();
    }


    /// <summary>
    /// Gets Lactation Warnings for this RoutedDoseFormGeneric
    /// </summary>
    /// <param name="severityFilter">if not null, indicates the severity code(s) to filter the results by</param>
    /// <returns></returns>
    public LactationRecord[] GetPrecautionsLactation(LactationSeverityCode severityFilter = null) {
      // A code value of "3" also admits Precaution and AbsoluteContraindication, "2" also admits
      // AbsoluteContraindication, and "1" or any other value admits only the given code.
      List<LactationSeverityCode> severityFilterList = new List<LactationSeverityCode>();
      if (severityFilter != null) {
        severityFilterList.Add(severityFilter);
        switch (severityFilter.CodeValue.ToString()) {
          case "1":
            break;
          case "2":
            severityFilterList.Add(LactationSeverityCode.AbsoluteContraindication);
            break;
          case "3":
            severityFilterList.Add(LactationSeverityCode.Precaution);
            severityFilterList.Add(LactationSeverityCode.AbsoluteContraindication);
            break;
          default: break;
        }
      }

      List<LactationRecord> retVal = new List<LactationRecord>();
      foreach (LactationRecord record in ClinicalIDLoader.getLactationRecords(GetClinicalIds())) {
        if ((severityFilter == null) || severityFilterList.Contains(record.SeverityLevelCode)) {
          retVal.Add(record);
        }
      }
      return retVal.ToArray();
    }

    /// <summary>
    /// Gets Pediatric Warnings for this RoutedDoseFormGeneric
    /// </summary>
    /// <param name="severityFilter">if not null, indicates the severity code(s) to filter the results by</param>
    /// <returns></returns>
    public PediatricRecord[] GetPrecautionsPediatric(PediatricSeverityCode severityFilter = null) {
      // A code value of "3" also admits SeverePrecaution and Contraindication, "2" also admits
      // Contraindication, and "1" or any other value admits only the given code.
      List<PediatricSeverityCode> severityFilterList = new List<PediatricSeverityCode>();
      if (severityFilter != null) {
        severityFilterList.Add(severityFilter);
        switch (severityFilter.CodeValue.ToString()) {
          case "1":
            break;
          case "2":
            severityFilterList.Add(PediatricSeverityCode.Contraindication);
            break;
          case "3":
            severityFilterList.Add(PediatricSeverityCode.SeverePrecaution);
            severityFilterList.Add(PediatricSeverityCode.Contraindication);
            break;
          default: break;
        }
      }

      List<PediatricRecord> retVal = new List<PediatricRecord>();
      foreach (PediatricRecord record in ClinicalIDLoader.getPediatricRecords(GetClinicalIds())) {
        if ((severityFilter == null) || severityFilterList.Contains(record.SeverityLevelCode)) {
          retVal.Add(record);
        }
      }
      return retVal.ToArray();
    }

    /// <summary>
    /// Gets Pregnancy Warnings for this RoutedDoseFormGeneric
    /// </summary>
    /// <param name="severityFilter">if not null, indicates the severity code(s) to filter the results by</param>
    /// <returns></returns>
    public PregnancyRecord[] GetPrecautionsPregnancy(PregnancySeverityCode severityFilter = null) {
      // The admitted codes come from PregnancySeverityCode.getFilterBySingleCode rather than a
      // local switch; a null filter skips filtering.
      List<PregnancySeverityCode> severityFilterList = new List<PregnancySeverityCode>();
      if (severityFilter != null) {
        severityFilterList = PregnancySeverityCode.getFilterBySingleCode(severityFilter);
      }

      List<PregnancyRecord> retVal = new List<PregnancyRecord>();
      foreach (PregnancyRecord record in ClinicalIDLoader.getPregnancyRecords(GetClinicalIds())) {
        if ((severityFilter == null) || severityFilterList.Contains(record.SeverityLevelCode)) {
          retVal.Add(record);
        }
      }
      return retVal.ToArray();
    }

    /// <summary>
    /// Gets the name type code for this RoutedDoseFormGeneric, taken from the SearchTerm if it was returned from a Search
    /// </summary>
    /// <returns></returns>
    public override DrugNameTypeCode NameTypeCode {
      // Search copies report their term's name type; otherwise the concept is Both when the
      // branded-generic loader matches its ID and description, and GenericName in every other
      // case. SearchCombine reads this property when it checks copies for Both.
      get {
        if (SearchTerm != null) {
          return SearchTerm.NameTypeCode;
        }
        else if (IsBrandedGenericNameTypeCodeLoader.isBrandedGenericDrug(ID, Description.ToString())) {
          return DrugNameTypeCode.Both;
        }
        else {
          return DrugNameTypeCode.GenericName;
        }
      }
    }

    public PackagedDrug[] GetPackagedDrugs() {
      // Loads once under the packagedDrugs lock, reusing cached PackagedDrug instances by univid
      // and caching newly built ones.
      if (!arePackagedDrugsLoaded) {
        lock (packagedDrugs) {
          if (!arePackagedDrugsLoaded) {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
            using (System.Data.DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormGeneric_GetPackagedDrugs", parm1, null)) {
              foreach (System.Data.DataRow row in t.Rows) {
                UnivID key = new UnivID(Convert.ToString(row["univid"]));
                PackagedDrug item = (PackagedDrug)Cache.GetCache(PackagedDrug.UnividType).GetItem(key);
                if (item == null) {
                  item = new PackagedDrug(row);
                  Cache.GetCache(PackagedDrug.UnividType).Put(item);
                }
                packagedDrugs.Add(item);
              }              
            }
          arePackagedDrugsLoaded = true;
          }
        }
      }
      return packagedDrugs.ToArray();
    }

    public DrugDrugLink[] GetDrugDrugLinks() {
      // An empty list is the only sign that the links are not yet loaded, so the loader's result
      // replaces the list; if the loader returns no links, the next call queries again.
      if (drugDrugLinks.Count == 0) {
        lock (drugDrugLinks) {
          if (drugDrugLinks.Count == 0) {
            drugDrugLinks = ClinicalIDLoader.loadDrugDrugLinks(this.ID);
          }
        }
      }
      return drugDrugLinks.ToArray();
    }

    public DrugDrugLink[] GetDrugDrugInactiveLinks() {
      // Follows the same rule as GetDrugDrugLinks: an empty list triggers a load, and the loader's
      // result replaces it.
      if (this.inactiveDrugDrugLinks.Count == 0) {
        lock (this.inactiveDrugDrugLinks) {
          if (inactiveDrugDrugLinks.Count == 0) {
            inactiveDrugDrugLinks = ClinicalIDLoader.loadDrugDrugInactiveLinks(ID);
          }
        }
      }
      return this.inactiveDrugDrugLinks.ToArray();
    }

    public CustomIndicationRecord[] GetCustomIndications(string category = null) {
      // Custom indications are looked up by the ID of the routed generic, resolved through
      // RoutedGeneric, not by this concept's own ID.
      return GetCustomIndications(RoutedGeneric.ID.IDAsInt, category);
    }

    public override FDBHL7ObjectIdentifierType HL7ObjectIdentifierType {
      get {
        return null; // no support for HL7 mapping this particular concept
      }
    }

    /// <summary>
    /// Resolves IDs of this type and runs the text and phonetic searches; every search path ends in
    /// SearchCombine with isForSearch set, so results are search copies that carry terms.
    /// </summary>
    private sealed class Factory : UnivIDObjectFactorySearchable {

      /// <summary>
      /// Gets the domain for this class
      /// </summary>
      public override UnivIDDomain UnivIDDomain {
        get { return UnivIDDomain.GALRITIX; }
      }


      /// <summary>
      /// Load from database on UnivID object
      /// </summary>
      /// <param name="univID">UnivID object with type E and trusted values</param>
      /// <returns>a IUnivIDObject</returns>
      public override IUnivIDObject GetInstance(UnivID univID) {
        // Returns null for an ID from another domain, and also when a database load after a cache
        // miss returns no rows. One concept can come back as several rows, one per generic name,
        // so names are gathered from all rows while the object is built from the first row and
        // stored with Put.
        if (!univID.Domain.Equals(UnivIDDomain)) { return null; }
        RoutedDoseFormGeneric cd = (RoutedDoseFormGeneric)RoutedDoseFormGeneric.getCache().GetItem(univID);
        if (cd == null) {
          DataConnectionSQLParameter firstParm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, univID.IDAsInt);
          using (System.Data.DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormGeneric_Load", firstParm, null)) {
            if (t.Rows.Count > 0) {
              Dictionary<string, string> genericNames = new Dictionary<string, string>();
              foreach (System.Data.DataRow row in t.Rows) {
                if (Utils.GetString(row, "gen_mnid") != null && !genericNames.ContainsKey(Utils.GetString(row, "gen_mnid"))) {
                  genericNames.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                }
              }
              getCache().Put(cd = new RoutedDoseFormGeneric(t.Rows[0], genericNames));
            }
          }
        }
        return cd;
      }

      /// <summary>
      /// Passes the raw text with the "=" operator; StartsWith and Contains instead pass a '%'
      /// pattern with "like", and all three go through processSearchResults.
      /// </summary>
      protected override IUnivIDObject[] SearchEquals(SearchableText text) {
        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ToString());
        IUnivIDObject[] rvs = processSearchResults(parm1, "=");
        return rvs;
      }

      protected override IUnivIDObject[] SearchStartsWith(SearchableText text) {
        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%'));
        IUnivIDObject[] rvs = processSearchResults(parm1, "like");
        return rvs;
      }

      protected override IUnivIDObject[] SearchContains(SearchableText text) {
        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%'));
        IUnivIDObject[] rvs = processSearchResults(parm1, "like");
        return rvs;
      }

      protected override IUnivIDObject[] SearchExhaustive(SearchableText text) {
        List<IUnivIDObject> rvs = new List<IUnivIDObject>();
        const string SQL_EXHAUSTIVE = "RoutedDoseFormGeneric_Search_Exhaustive";
        string sql = Utilities.GetSQLText(SQL_EXHAUSTIVE);
        // The exhaustive condition built over b.descsearch fills the placeholder in the stored SQL
        // text, so the query runs as formatted text rather than with a parameter.
        sql = string.Format(sql, text.ExhaustiveSql('%', "b.descsearch"));
        using (System.Data.DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL(SQL_EXHAUSTIVE, sql)) {
          return SearchCombine(t, rvs, true);
        }
      }
      /// <summary>
      /// Runs the shared search query with the given operator and groups the rows in search mode;
      /// the typed array is returned as IUnivIDObject[] through array covariance.
      /// </summary>
      RoutedDoseFormGeneric[] processSearchResults(DataConnectionSQLParameter parm1, string searchOperator) {
        List<RoutedDoseFormGeneric> rcds = new List<RoutedDoseFormGeneric>();
        List<IUnivIDObject> rvs = new List<IUnivIDObject>();
        using (System.Data.DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormGeneric_Search", parm1, searchOperator)) {
          rcds = new List<RoutedDoseFormGeneric>(Linq.Cast<RoutedDoseFormGeneric>(RoutedDoseFormGeneric.SearchCombine(t, rvs, true)));          
        }
        return rcds.ToArray();
      }

      protected override IUnivIDObject[] SearchStartsWithMetaphone(BrimeDex.APIShared.Metaphone metaphone) {
        return this.searchMetaphone(metaphone, SearchMethod.StartsWith);
      }

      protected override IUnivIDObject[] SearchContainsMetaphone(BrimeDex.APIShared.Metaphone metaphone) {
        return this.searchMetaphone(metaphone, SearchMethod.Contains);
      }

      protected override IUnivIDObject[] SearchEqualsMetaphone(BrimeDex.APIShared.Metaphone metaphone) {
        return this.searchMetaphone(metaphone, SearchMethod.TextEquals);
      }

      protected override IUnivIDObject[] SearchExhaustiveMetaphone(BrimeDex.APIShared.Metaphone metaphone) {
        return this.searchMetaphone(metaphone, SearchMethod.Exhaustive);
      }

      private IUnivIDObject[] searchMetaphone(BrimeDex.APIShared.Metaphone metaphone, SearchMethod searchMethod) {
        List<RoutedDoseFormGeneric> rcds = new List<RoutedDoseFormGeneric>();
        List<IUnivIDObject> rvs = new List<IUnivIDObject>();
        // avoid crash if metaphone is empty
        if (metaphone.IsMeaningful) {
          string formattedMetaphone = "";
          // Builds a condition over altdescsearch for the chosen method; single quotes are doubled
          // because the value is embedded as a SQL literal, while the exhaustive form is used
          // exactly as ExhaustiveSql returns it. Any other method leaves the condition empty.
          if (searchMethod.Equals(SearchMethod.TextEquals)) {
            formattedMetaphone = string.Format("altdescsearch = '{0}'", metaphone.ToString().Replace("'", "''"));
          }
          else if (searchMethod.Equals(SearchMethod.StartsWith)) {
            formattedMetaphone = string.Format("altdescsearch like '{0}'", metaphone.StartsWithSql('%').Replace("'", "''"));
          }
          else if (searchMethod.Equals(SearchMethod.Contains)) {
            formattedMetaphone = string.Format("altdescsearch like '{0}'", metaphone.ContainsSql('%').Replace("'", "''"));
          }
          else if (searchMethod.Equals(SearchMethod.Exhaustive)) {
            formattedMetaphone = metaphone.ExhaustiveSql('%', "altdescsearch");
          }

          string sql = Utilities.GetSQLText("RoutedDoseFormGenericPhonetic_Search");

          // The condition fills the placeholder in the stored phonetic query, and the rows are
          // grouped in search mode as in the text searches.
          using (System.Data.DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDoseFormGenericPhonetic_Search", string.Format(sql, formattedMetaphone))) {
            rcds = new List<RoutedDoseFormGeneric>(Linq.Cast<RoutedDoseFormGeneric>(RoutedDoseFormGeneric.SearchCombine(t, rvs, true)));            
          }
        }
        return rcds.ToArray();
      }
    }
  }
}
