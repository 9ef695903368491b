/*
 * Builds routed generic drug concepts from database rows, keeps them in a cache for the RTGEN
 * universal ID type, and exposes related concepts and screening lookups for each one. The nested
 * factory is registered in the static constructor. It resolves an ID by checking the cache and
 * then the RoutedGeneric_Load query, and it runs the plain-text and phonetic searches. Every
 * search passes its result table to SearchCombine, which walks rows grouped by routed generic ID
 * and reuses or builds the cached instance for each group. In search mode SearchCombine returns
 * copies that carry the matched GenericDrugConceptSearchTerm, so the cached instance itself never
 * holds a term. Most related collections are filled on first call under a lock and a loaded flag,
 * then served from memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using System.Linq;
using BrimeDex.DIF4.Screening;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// A RoutedGeneric is based first on a Generic. It's the combination of a clinical route (e.g. Oral or Intravenous)
    /// and a GenericDrug. The intent of RoutedGeneric is to allow for searching by brand name with known route of
    /// administration.
    /// </summary>
    [Serializable]
    public sealed class RoutedGeneric : GALRITIXDrugConceptBase, IStatusCode, 
    IComparable<RoutedGeneric>, IScreenableAllergen, IUnivIDObject, IComparable,
    IScreenableDrug,IFDBDrugConcept, IExtendedProperties,IMedicalDevice,ISingleIngredient,IHasPackagedDrug, IHasIngredients, INameTypeCode
    {

        /// <summary>
        /// The RTGEN universal identifier type.
        /// </summary>
        public static readonly UnivIDTypeSearchable UnividType;

        /// <summary>
        /// Ordinal positions of columns in a routed generic result row. The row constructor reads
        /// the indicators, route, status code and generic key by these positions, and SearchCombine
        /// reads the routed generic ID by position. Other columns, such as gen_mnid, descdisplay
        /// and consumeravailabilitycode, are read by name.
        /// </summary>
        private const int FLD_RTGENID = 0;
        private const int FLD_DESCRIPTION = 1;
        private const int FLD_SINGLEINGREDIENTIND = 2;
        private const int FLD_MEDICALDEVICEIND = 3;
        private const int FLD_RTID = 4;
        private const int FLD_STATUSCODE = 5;
        private const int FLD_HICLSEQNO = 6;
        private const int FLD_HASPACKAGEDDRUGS = 7;
        private const int FLD_SEARCHTEXT = 8;
        private const int FLD_NAMETYPECODE = 9;
        private const int FLD_REGIONCODE = 10;
        private const int FLD_SEARCHTEXT_SEQNUMBER = 11;

        /// <summary>
        /// Key handed to GenericDrug.GetInstance on every read of the GenericDrug property. Only
        /// the number is stored here, not the generic drug object.
        /// </summary>
        private int hiclseqno;
        /// <summary>
        /// Route key, resolved through ClinicalRoute.GetInstance each time Route is read.
        /// </summary>
        private int clinicalRoute;
        /// <summary>
        /// Null on instances built from a database row, which are the instances placed in the
        /// cache. Only the private copy constructor sets it, so a non-null value marks a
        /// search-result copy. It changes what NameTypeCode, ToString, CompareTo, Equals and
        /// GetHashCode return.
        /// </summary>
        private volatile GenericDrugConceptSearchTerm searchTerm;

        /// <summary>
        /// Registers the RTGEN type with its factory, then registers a cache for that type. The
        /// cache registration needs the UnividType produced by the first statement, so the two
        /// statements must stay in this order. As a static constructor it runs before the class is
        /// first used, so getCache, GetInstance and the factory can rely on both registrations.
        /// </summary>
        static RoutedGeneric()
        {
            UnividType =
                (UnivIDTypeSearchable)UnivIDTypeSearchable.Register("RTGEN", "Routed Generic", true, false, new Factory());

            Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
        }

        /// <summary>
        /// These collections start out empty rather than null. The lazy loaders below lock on the
        /// collection object and add to it, and C# throws when asked to lock on a null reference.
        /// </summary>
        private volatile List<GenericDrugConceptSearchTerm> searchTerms = new List<GenericDrugConceptSearchTerm>();
        private volatile List<ExternalVocabularyGALRITIXAssociated> externalVocabularyGALRITIXAssociated = new List<ExternalVocabularyGALRITIXAssociated>();
        private volatile List<Classification> classifications = new List<Classification>();
        private volatile UnivIDSet dosageForms = new UnivIDSet();
        /// <summary>
        /// GetDrugDrugLinks treats an empty list as not yet loaded. It replaces this field with the
        /// list returned by ClinicalIDLoader instead of adding to it.
        /// </summary>
        private volatile List<DrugAllergyLink> drugAllergyLinks = new List<DrugAllergyLink>();
        private volatile List<DrugDrugLink> drugDrugLinks = new List<DrugDrugLink>();
        private volatile List<DrugDrugLink> inactiveDrugDrugLinks = new List<DrugDrugLink>();

        ///<summary>
        ///Service method for creating an instance from a database row
        ///</summary>
        internal RoutedGeneric(DataRow row, Dictionary<string, string> generics)
            : base(UnividType, row, UnividType)
        {
            // The scalar columns come from one row: the first row of the routed generic's group,
            // as chosen by SearchCombine or the factory. The generics dictionary carries the
            // gen_mnid and gen_mndescription pairs that the caller gathered across every row of
            // that group, because one row holds only one generic pair.
            singleIngredientInd = Utils.GetIndicator(row, FLD_SINGLEINGREDIENTIND);
            medicalDeviceInd = Utils.GetIndicator(row, FLD_MEDICALDEVICEIND);
            statusCodeValue = Utils.GetString(row, FLD_STATUSCODE);
            hiclseqno = Utils.GetInt32(row, FLD_HICLSEQNO);
            clinicalRoute = Utils.GetInt32(row, FLD_RTID);
            hasPackagedDrugsInd = Utils.GetIndicator(row, FLD_HASPACKAGEDDRUGS);
            // ConsumerAvailabilityCode must be set before addFlattenedExtProps runs, because that
            // method reads it to decide whether to add the extended property. With the two steps
            // swapped, the property would never be added.
            ConsumerAvailabilityCode = GALRITIXCode.GetInstance(101,
                Utils.GetString(row, "consumeravailabilitycode"));

            addFlattenedExtProps();
            // Name of the SQL used later to fetch this instance's extended properties. The copy
            // constructor sets the same name, so search copies load extended properties the same
            // way.
            ExtendedPropertiesSQL = "RoutedGeneric_GetExtendedProperties";

            // The dictionary the callers build has no duplicate gen_mnid keys, because they check
            // ContainsKey before each Add.
            loadGenericDrugIDandDescription(generics);
        }

        // Constructor used only to process query results into objects for 
        // customers using search API
        private RoutedGeneric(RoutedGeneric item, GenericDrugConceptSearchTerm term)
            : base(item.ID, item.Description, UnividType)
        {
            // Builds a search-result copy of an existing instance. The scalar state is copied
            // field by field, and the given term is attached, which the row constructor never
            // does. The generic ID and description entries are passed as a new List built from the
            // source's entries rather than the source's own list object.
            singleIngredientInd = item.IsSingleIngredient;
            medicalDeviceInd = item.IsMedicalDevice;
            statusCodeValue = item.statusCodeValue;
            clinicalRoute = item.clinicalRoute;
            searchTerm = term;
            hiclseqno = item.hiclseqno;
            hasPackagedDrugsInd = item.hasPackagedDrugsInd;
            ConsumerAvailabilityCode = item.ConsumerAvailabilityCode;
            SetGenericDrugIDAndDescription(new List<ConceptIDAndDescription>(item.GetGenericDrugIDAndDescription()));
            ExtendedPropertiesSQL = "RoutedGeneric_GetExtendedProperties";

        }


        /// <summary>
        /// Exposes the consumer availability code value as an extended property of this ID, so
        /// callers can read it through ExtendedProperties like any other property. When no code
        /// object was produced from the row, nothing is added.
        /// </summary>
        private void addFlattenedExtProps()
        {
            if(ConsumerAvailabilityCode != null)
            {
                ExtendedProperties.Add(new ExtendedProperty(ID,
                        9000,
                        1,
                        new Multistring(ConsumerAvailabilityCode.CodeValue)));
            }
        }


        internal static List<RoutedGeneric> toTypedList(List<IUnivIDObject> items)
        {
            // A null input gives an empty list. Any element that is not a RoutedGeneric makes the
            // cast throw InvalidCastException.
            List<RoutedGeneric> x = new List<RoutedGeneric>();
            if (items != null)
            {
                foreach (IUnivIDObject f in items)
                {
                    x.Add((RoutedGeneric)f);
                }
            }
            return x;
        }

        internal static IUnivIDObject[] SearchCombine(DataTable dt, List<IUnivIDObject> rvs, Boolean isForSearch = false)
        {
            // Turns a result table into RoutedGeneric objects, appends them to rvs, and returns
            // rvs as an array, so items the caller already put in rvs come back too. Rows must
            // arrive grouped by RTGENID, because a group ends as soon as a row's ID differs from
            // the previous row's. Without isForSearch, each group yields its cached instance, or a
            // new one built from the group's first row and cached. With isForSearch, each run of
            // rows sharing ID, descdisplay and nameTypeCode yields a copy carrying a search term.
            UnivID id;
            RoutedGeneric item = null;
            // The previous row's RTGENID as text. The empty string means no row has been read yet,
            // which sends the first row into the first branch of the loop.
            string previous = "";
            // The gen_mnid to gen_mndescription pairs of the group or run now being read. It is
            // replaced with a new dictionary whenever a new group or run starts, so pairs never
            // carry over into another instance.
            Dictionary<string, string> generics = new Dictionary<string, string>();
            // First row of the current group or run. Both the new instance and the search term's
            // name type, region and sequence number are taken from it.
            DataRow firstRow = null;

            // RoutedGeneric
            List<UnivID> routedGenericList = new List<UnivID>();

            // prevDescDisplay and nameTypeCode always hold the values from the previous row. A
            // term is built from them after the loop has moved past the rows they describe.
            string prevDescDisplay = "";
            string nameTypeCode = "";
            string currNameType = "";
            RoutedGeneric searchRoutedGeneric = null;
            GenericDrugConceptSearchTerm term = null;
            // Counts the rows read so far, so the last row can be detected. The last group has no
            // following row with a different ID, so it would otherwise never be emitted.
            int rCount = 0;

            // Worked example for a non-search table with RTGENIDs 5, 5, 7. Row one starts group 5.
            // Row two has the same ID, so it only adds a new gen_mnid pair, and only when 5 was
            // not cached. Row three differs, so group 5 is emitted and group 7 starts. Row three
            // is also the last row, so group 7 is emitted at once. rvs gains two items, 5 then 7.
            foreach (DataRow row in dt.Rows)
            {
                rCount++;
                if (previous == "")
                {
                    id = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, FLD_RTGENID));
                    item = (RoutedGeneric)getCache().GetItem(id);
                    // When the instance is already cached and this is not a search, firstRow and
                    // generics are left as they are, because no new instance will be built for
                    // this group.
                    if (item == null || isForSearch == true)
                    {
                        firstRow = row;

                        if (Utils.GetString(row, "gen_mnid") != null && !generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
                        {
                            generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                        }

                    }
                }
                else if (previous != Utils.GetInt32(row, FLD_RTGENID).ToString())
                {
                    // A new instance is built and stored with PutLazy only when the cache lookup
                    // missed for the group just finished.
                    if (item == null)
                    {
                        item = new RoutedGeneric(firstRow, generics);

                        getCache().PutLazy(item);
                    }

                    // Perform add
                    if (isForSearch == true)
                    {
                        if (item != null)
                        {
                            // The term text is prevDescDisplay, the descdisplay of the last row of
                            // the finished run. The region code and sequence number come from the
                            // run's first row. genericSearchGetNameTypeCode chooses the name type
                            // from the ID, the first row's nametypecode and that text.
                            currNameType = Utilities.genericSearchGetNameTypeCode(item.ID, Convert.ToString(firstRow["nametypecode"]), prevDescDisplay);
                            term = new GenericDrugConceptSearchTerm(prevDescDisplay, currNameType, Convert.ToString(firstRow["regioncode"]), Convert.ToInt32(firstRow["sequencenumber"]));
                        }

                        // A new copy is made for each emitted search result, so the cached
                        // instance stays without a search term.
                        searchRoutedGeneric = new RoutedGeneric(item, term);


                        // genericSearchKeepThisItem decides, using the IDs recorded so far,
                        // whether this copy is returned. Only a kept copy whose NameTypeCode is
                        // Both adds its ID to the list that later copies are checked against.
                        if (Utilities.genericSearchKeepThisItem(searchRoutedGeneric, routedGenericList))
                        {
                            rvs.Add(searchRoutedGeneric);

                            if (searchRoutedGeneric.NameTypeCode.Equals(DrugNameTypeCode.Both))
                            {
                                routedGenericList.Add(searchRoutedGeneric.ID);
                            }
                        }
                    }
                    else
                    {
                        // Outside search mode the instance itself is added, once for each group of
                        // rows.
                        rvs.Add(item);
                    }

                    // Starts the new group from the current row, with the same cache lookup and
                    // pair gathering as the first-row branch.
                    id = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, FLD_RTGENID));
                    item = (RoutedGeneric)getCache().GetItem(id);
                    if (item == null || isForSearch == true)
                    {
                        generics = new Dictionary<string, string>();
                        firstRow = row;

                        if (Utils.GetString(row, "gen_mnid") != null && !generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
                        {
                            generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                        }
                    }
                }
                else
                {
                    // Perform add
                    if (isForSearch == true)
                    {
                        // In search mode, a change of descdisplay or nameTypeCode within one ID
                        // closes the current run. Example: rows for ID 5 with descdisplay A, A, B.
                        // At the B row prevDescDisplay is A, so a copy with term A is emitted and
                        // a new run starts at the B row. The B run is emitted later, at the next
                        // ID change or at the last row.
                        if ((prevDescDisplay != Convert.ToString(row["descdisplay"])) ||
                            (nameTypeCode != Convert.ToString(row["nameTypeCode"])))
                        {
                            // The instance is built here as well, because a run can close before
                            // any ID change has built the group's instance.
                            if (item == null)
                            {
                                item = new RoutedGeneric(firstRow, generics);

                                getCache().PutLazy(item);
                            }

                            if (item != null)
                            {
                                currNameType = Utilities.genericSearchGetNameTypeCode(item.ID, Convert.ToString(firstRow["nametypecode"]), prevDescDisplay);
                                term = new GenericDrugConceptSearchTerm(prevDescDisplay, currNameType,
                                    Convert.ToString(firstRow["regioncode"]), Convert.ToInt32(firstRow["sequencenumber"]));
                            }

                            searchRoutedGeneric = new RoutedGeneric(item, term);


                            if (Utilities.genericSearchKeepThisItem(searchRoutedGeneric, routedGenericList))
                            {
                                rvs.Add(searchRoutedGeneric);

                                if (searchRoutedGeneric.NameTypeCode.Equals(DrugNameTypeCode.Both))
                                {
                                    routedGenericList.Add(searchRoutedGeneric.ID);
                                }
                            }

                            // The new run reads the instance from the cache again and restarts
                            // firstRow and generics at the current row, so its term and region are
                            // taken from this row.
                            id = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, FLD_RTGENID));
                            item = (RoutedGeneric)getCache().GetItem(id);
                            generics = new Dictionary<string, string>();
                            firstRow = row;

                            if (Utils.GetString(row, "gen_mnid") != null && !generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
                            {
                                generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                            }

                        }
                    }

                    // Apart from a run restart, generic pairs are gathered on same-ID rows only
                    // while no instance exists, because the pairs are used only to build a new
                    // instance.
                    if (item == null && Utils.GetString(row, "gen_mnid") != null && !generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
                    {
                        generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                    }
                }

                // These values are updated after the branches above and before the last-row check.
                // The branches need the previous row's values, while the last-row emit needs the
                // current row's descdisplay, because the current row ends the final run. Example:
                // a one-row search table emits one copy whose term text is that row's descdisplay.
                previous = Utils.GetInt32(row, FLD_RTGENID).ToString();
                if (isForSearch == true)
                {
                    prevDescDisplay = Convert.ToString(row["descdisplay"]);
                    nameTypeCode = Convert.ToString(row["nameTypeCode"]);
                }

                // Check if Last Record - THEN PERFORM ADD
                if (rCount == dt.Rows.Count)
                {
                    // Emits whatever group or run is still open. An empty table never enters the
                    // loop, so the method then returns only the items rvs already held.
                    if (item == null)
                    {
                        item = new RoutedGeneric(firstRow, generics);

                        getCache().PutLazy(item);
                    }

                    // Perform Add
                    if (isForSearch == true)
                    {
                        if (item != null)
                        {
                            currNameType = Utilities.genericSearchGetNameTypeCode(item.ID, Convert.ToString(firstRow["nametypecode"]), prevDescDisplay);
                            term = new GenericDrugConceptSearchTerm(prevDescDisplay, currNameType,
                                Convert.ToString(firstRow["regioncode"]), Convert.ToInt32(firstRow["sequencenumber"]));
                        }

                        searchRoutedGeneric = new RoutedGeneric(item, term);

                        if (Utilities.genericSearchKeepThisItem(searchRoutedGeneric, routedGenericList))
                        {
                            rvs.Add(searchRoutedGeneric);

                            if (searchRoutedGeneric.NameTypeCode.Equals(DrugNameTypeCode.Both))
                            {
                                routedGenericList.Add(searchRoutedGeneric.ID);
                            }
                        }
                    }
                    else
                    {
                        rvs.Add(item);
                    }
                }
            }

            return rvs.ToArray();
        }

        private static ICache getCache()
        {
            // Returns the cache registered for this type in the static constructor. SearchCombine,
            // the factory and the row-building code all share this one cache.
            return Cache.GetCache(UnividType);
        }

        /// <summary>
        /// Gets the RoutedGeneric instance with the specified id.
        /// </summary>
        /// <returns>The RoutedGeneric instance, or null if not found.</returns>
        /// <param name="id">The database IDAsInt of the routed generic.</param>
        public static RoutedGeneric GetInstance(int id)
        {
            return (RoutedGeneric)CodeDescription.GetInstance(UnividType, id);
        }

        /// <summary>
        /// Gets the RoutedGeneric instance with the specified id. If an RoutedGeneric instance does not exist
        /// with the specified id, a clone is returned that behaves like an RoutedGeneric but isn't one.
        /// </summary>
        /// <returns>The RoutedGeneric or clone.</returns>
        /// <param name="id">The database IDAsInt of the RoutedGeneric or clone.</param>
        public static RoutedGeneric GetInstanceX(int id)
        {
            // Delegates to CodeDescription.GetInstanceX with this type, and casts the returned
            // object to RoutedGeneric.
            return (RoutedGeneric)CodeDescription.GetInstanceX(UnividType, id);
        }

        /// <summary>
        /// The Generic Drug for this routed generic.
        /// </summary>
        public GenericDrug GenericDrug
        {
            // Resolved on every read from the stored key, so nothing about the generic drug is
            // held on this instance.
            get { return DIF4.Core.GenericDrug.GetInstance(hiclseqno); }
        }

        /// <summary>
        /// Returns the type of the name with respect the the name of the generic this drug represents.
        /// </summary>
        public override DrugNameTypeCode NameTypeCode
        {
            get
            {
                // A search-result copy reports its term's name type. Otherwise
                // IsBrandedGenericNameTypeCodeLoader is asked about this ID and description: a
                // true answer gives Both, and anything else gives GenericName.
                if (SearchTerm != null)
                    return SearchTerm.NameTypeCode;
                if(IsBrandedGenericNameTypeCodeLoader.isBrandedGenericDrug(ID, Description.ToString()))
                {
                    return DrugNameTypeCode.Both;
                }
                return DrugNameTypeCode.GenericName;
            }
        }

        /// <summary>
        /// The route of administration.
        /// </summary>
        public ClinicalRoute Route
        {
            // Looked up from the stored route key on every read.
            get { return ClinicalRoute.GetInstance(clinicalRoute); }
        }

        /// <summary>
        /// The search term matching or null.
        /// </summary>
        public GenericDrugConceptSearchTerm SearchTerm
        {
            get { return searchTerm; }
        }

        /// <summary>
        /// The consumer availability code.
        /// </summary>
        public GALRITIXCode ConsumerAvailabilityCode { get; private set; }

        #region Overrides
        /// <summary>
        /// Returns a string representing the RoutedGeneric. This indicates what
        /// was searched by if the RoutedGeneric was returned from a routed generic
        /// search method.
        /// </summary>
        /// <returns>The string representation of the RoutedGeneric.</returns>
        /// <value>The description of the RoutedGeneric and search term where applicable.</value>
        public override string ToString()
        {
            // Shows the term followed by the generic drug's description in parentheses, but only
            // when the term text differs from this description, ignoring case. No term, or a term
            // equal to the description, gives the description alone. Example: term "Abc" with
            // description "Xyz" gives "Abc (" + the generic's description + ")".
            if (SearchTerm != null && String.Compare(SearchTerm.ToString(), Description.ToString(), true) != 0)
                return SearchTerm.ToString() + " (" + GenericDrug.Description.ToString() + ")";
            return Description.ToString();
        }
        /// <summary>
        /// Compares the specified object to this RoutedGeneric
        /// </summary>
        /// <param name="obj">the object to compare to this RoutedGeneric</param>
        /// <returns>zero if equals this RoutedGeneric</returns>
        public int CompareTo(RoutedGeneric obj)
        {
            // Orders by the base comparison first. Ties are broken by search term: the same
            // reference, including both being null, counts as equal, and a missing term sorts
            // before a present one.
            int d = base.CompareTo(obj);
            if (d != 0)
                return d;
            if (ReferenceEquals(SearchTerm, obj.SearchTerm))
                return 0;
            if (SearchTerm == null && obj.SearchTerm != null)
                return -1;
            return SearchTerm.CompareTo(obj.SearchTerm);
        }
        /// <summary>
        /// Determines if the specified object is equal to this RoutedGeneric.
        /// </summary>
        /// <param name="obj">the object to compare</param>
        /// <returns>true if the objects are equal</returns>
        public override Boolean  Equals(object obj)
        {
            RoutedGeneric item = obj as RoutedGeneric;
            // A null argument returns false without calling the typed overload.
            return obj == null ? false : this.Equals(item);
        }
        /// <summary>
        /// Determines if the specified RoutedGeneric is equal to this RoutedGeneric.
        /// </summary>
        /// <param name="obj">the object to compare</param>
        /// <returns>true if the objects are equal</returns>
        public Boolean Equals(RoutedGeneric obj)
        {
            // Two instances are equal only when the base check passes and their terms match. So a
            // cached instance without a term is not equal to a search copy with the same ID that
            // carries one.
            if (!base.Equals(obj))
                return false;
            if (ReferenceEquals(this.SearchTerm, obj.SearchTerm))
                return true;
            if (SearchTerm == null && obj.SearchTerm != null)
                return false;
            return SearchTerm.Equals(obj.SearchTerm);
        }

        /// <summary>
        /// Gets the hash code for this RoutedGeneric.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Combines the ID hash and the term hash with XOR. A null term contributes 0, so an
            // instance without a term hashes as its ID alone.
            int i1 = ID.GetHashCode();
            int i2 = this.SearchTerm == null ? 0 : this.SearchTerm.GetHashCode();
            return i1 ^ i2;
        }
        #endregion


        #region Various Objects Returned

        /// <summary>
        /// Gets the instances of the brand name drug concepts.
        /// </summary>
        /// <returns>BrandNameDrugConcept[] The brand name drug concepts.</returns>
        /// <param name="searchTermFilter">The search term to filter the brand name drug concepts on.</param>

        public IUnivIDObject[] GetBrandNameDrugConcepts(GenericDrugConceptSearchTerm searchTermFilter = null)
        {
            // Double-checked loading. The flag is tested outside the lock to avoid locking once
            // the data is loaded, and tested again inside so that two racing first calls run the
            // query only once. Each row gives an int in column 0 and a string in column 1.
            // GetDrugInstances applies the filter on every call, so the rows are loaded once
            // whatever filter is passed.
            if (!areBrandNameDrugConceptsLoaded)
            {
                lock (brandNameDrugConcepts)
                {
                    if (!areBrandNameDrugConceptsLoaded)
                    {

                        DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(
                            DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(
                            "RoutedGeneric_GetBrandNameConcepts", par1))
                        {

                            foreach (DataRow row in dt.Rows)
                            {
                                brandNameDrugConcepts.Add(new BrandNameDrugLink(
                                                           Utils.GetInt32(row, 0), Utils.GetString(row, 1)));
                            }

                            // The flag is set only after every row has been added, so a later call
                            // that sees it as true finds the list already filled.
                            areBrandNameDrugConceptsLoaded = true;
                        }
                    }
                }
            }

            return BrandNameDrugLink.GetDrugInstances(brandNameDrugConcepts, searchTermFilter);
        }




        /// <summary>
        /// Returns the dispensable generics that this generic has.
        /// </summary>
        /// <returns>The dispensable generics or an empty array.</returns>
        public override DispensableGeneric[] GetDispensableGenerics()
        {
            // Same double-checked loading. Each row's univid is looked up in the
            // DispensableGeneric cache first, and only a miss builds a new object from the row and
            // caches it. Objects are therefore shared with other lookups of the same ID.
            if (!areDispensableGenericsLoaded)
            {
                lock (dispensableGenerics)
                {
                    if (!areDispensableGenericsLoaded)
                    {

                        DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(
                            DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(
                            "RoutedGeneric_GetDispensableGenerics", par1))
                        {

                            foreach (DataRow row in dt.Rows)
                            {
                                UnivID id = new UnivID(Convert.ToString(row["univid"]));
                                DispensableGeneric dg = (DispensableGeneric)Cache.GetCache(DispensableGeneric.UnividType).GetItem(id);
                                if (dg == null)
                                {
                                    dg = new DispensableGeneric(row);
                                    Cache.GetCache(DispensableGeneric.UnividType).Put(dg);
                                }
                                dispensableGenerics.Add(dg);
                            }

                            areDispensableGenericsLoaded = true;
                        }
                    }
                }
            }

            return dispensableGenerics.ToArray();
        }

        /// <summary>
        /// Returns the dose forms that this generic has.
        /// </summary>
        /// <returns>The dose forms or an empty array.</returns>
        public DosageForm[] GetDoseForms()
        {
            // Only dose form IDs are stored, in a UnivIDSet. The instances are resolved from those
            // IDs at each call, after the IDs have been loaded once.
            if (!areDoseFormsLoaded)
            {
                lock (dosageForms)
                {
                    if (!areDoseFormsLoaded)
                    {

                        DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(
                            DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(
                            "RoutedGeneric_GetDoseForms", par1))
                        {

                            foreach (DataRow row in dt.Rows)
                            {
                                dosageForms.Add(new UnivID(UnivIDDomain.GALRITIX,
                                                           DosageForm.UnividType, Utils.GetInt32(row, 0)));
                            }

                            areDoseFormsLoaded = true;
                        }
                    }
                }
            }
            // The array is sized from the set's Count, and then the resolved instances are copied
            // in from index 0.
            DosageForm[] o = new DosageForm[dosageForms.Count];
            dosageForms.GetInstances().CopyTo(o, 0);
            return o;
        }

        /// <summary>
        /// Returns the ingredients that this generic has.
        /// </summary>
        /// <returns>The ingredients or empty array.</returns>
        public override Ingredient[] GetIngredients()
        {
            // Same double-checked loading as the other collections. The ingredient cache is
            // checked before a new Ingredient is built from the row and cached.
            if (!areIngredientsLoaded)
            {
                lock (ings)
                {
                    if (!areIngredientsLoaded)
                    {

                        DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(
                            DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(
                            "RoutedGeneric_GetIngredients", par1))
                        {

                            foreach (DataRow row in dt.Rows)
                            {
                                UnivID id = new UnivID(Convert.ToString(row["univid"]));
                                Ingredient ing = (Ingredient)Cache.GetCache(Ingredient.UnividType).GetItem(id);
                                if (ing == null)
                                {
                                    ing = new Ingredient(row);
                                    Cache.GetCache(Ingredient.UnividType).Put(ing);
                                }
                                ings.Add(ing);
                            }

                            areIngredientsLoaded = true;
                        }
                    }
                }
            }

            return ings.ToArray();
        }



        /// <summary>
        /// Returns the routed does form generics that this RoutedGeneric has.
        /// </summary>
        /// <returns>The RoutedDoseFormGenerics or an empty array.</returns>
        public RoutedDoseFormGeneric[] GetRoutedDoseFormGenerics()
        {
            // Grouping the rows into objects is left to RoutedDoseFormGeneric.SearchCombine in
            // non-search mode. The field is replaced with a new list rather than added to.
            if (!areRoutedDoseFormGenericsLoaded)
            {
                lock (routedDoseFormGenerics)
                {
                    if (!areRoutedDoseFormGenericsLoaded)
                    {
                        List<IUnivIDObject> rvs = new List<IUnivIDObject>();

                        DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(
                            DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(
                            "RoutedGeneric_GetRoutedDoseFormGenerics", par1))
                        {
                            routedDoseFormGenerics = new List<RoutedDoseFormGeneric>(RoutedDoseFormGeneric.SearchCombine(dt, rvs, false).Cast<RoutedDoseFormGeneric>());
                            areRoutedDoseFormGenericsLoaded = true;
                        }
                    }
                }
            }

            return routedDoseFormGenerics.ToArray();
        }

        /// <summary>
        /// Lists the trademark names.
        /// </summary>
        /// <returns>The trademark names or an empty array.</returns>
        public GenericDrugConceptSearchTerm[] GetBrandNames()
        {
            // Each row supplies the term text, name type, region code and sequence number in
            // columns 0 to 3, the same argument order SearchCombine uses when it builds a term.
            if (!areBrandNamesLoaded)
            {
                lock (brandNames)
                {
                    if (!areBrandNamesLoaded)
                    {
                        DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(
                            DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(
                            "RoutedGeneric_GetBrandSearchTerms", par1))
                        {

                            foreach (DataRow row in dt.Rows)
                            {
                                brandNames.Add(new GenericDrugConceptSearchTerm(Utils.GetString(row, 0), Utils.GetString(row, 1), Utils.GetString(row, 2), Utils.GetInt32(row, 3)));
                            }

                        }
                        areBrandNamesLoaded = true;
                    }
                }
            }
            return brandNames.ToArray();
        }

        /// <summary>
        /// Returns the routed drugs this Routed Generic has.
        /// </summary>
        /// <returns>The RoutedDrug or an empty array.</returns>
        public RoutedDrug[] GetRoutedDrugs()
        {
            // Grouping is left to RoutedDrug.SearchCombine, called without a search flag. The
            // field is replaced with the resulting list.
            if (!areRoutedDrugsLoaded)
            {
                lock (routedDrugs)
                {
                    if (!areRoutedDrugsLoaded)
                    {
                        List<IUnivIDObject> rvs = new List<IUnivIDObject>();
                        DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(
                            DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(
                            "RoutedGeneric_GetRoutedDrugs", par1))
                        {
                            routedDrugs = new List<RoutedDrug>(RoutedDrug.SearchCombine(dt, rvs).Cast<RoutedDrug>());

                            areRoutedDrugsLoaded = true;
                        }
                    }
                }
            }
            return routedDrugs.ToArray();
        }
        #endregion

        #region IScreenableRoutedGeneric

        /// <summary>
        /// Returns the duplicate therapy classes that this RoutedGeneric.
        /// </summary>
        /// <returns>The DuplicateTherapyClasses or an empty array.</returns>
        public DuplicateTherapyClass[] GetDuplicateTherapyClasses()
        {
            // Derived from this instance's clinical IDs through ClinicalIDLoader on every call,
            // with nothing stored on the instance.
            return ClinicalIDLoader.getDTClasses(GetClinicalIds());
        }

        /// <summary>
        /// Returns the drug food interactions that this RoutedGeneric has.
        /// </summary>
        /// <param name="significanceFilter">The significance code to return results for or null for all.</param>
        /// <returns>The DrugFoodRecords or an empty array.</returns>
        public DrugFoodRecord[] GetDrugFoodInteractions(DrugFoodSignificanceCode significanceFilter = null)
        {
            // The filter holds the given code plus the codes this switch ranks above it, matched
            // on the code's text. "Significant" gives Significant, MoreSignificant and
            // MostSignificant. "More significant" gives itself and MostSignificant. "Most
            // significant", or any text not listed, gives the given code only. A null filter
            // returns every record.
            List<DrugFoodSignificanceCode> significanceCodesFilter = new List<DrugFoodSignificanceCode>();
            if (significanceFilter != null)
            {
                significanceCodesFilter.Add(significanceFilter);
                switch (significanceFilter.ToString())
                {
                    case "Significant":
                        significanceCodesFilter.Add(DrugFoodSignificanceCode.MoreSignificant);
                        significanceCodesFilter.Add(DrugFoodSignificanceCode.MostSignificant);
                        break;
                    case "Most significant":
                        //do nothing
                        break;
                    case "More significant":
                        significanceCodesFilter.Add(DrugFoodSignificanceCode.MostSignificant);
                        break;
                }
            }

            List<DrugFoodRecord> rvs = new List<DrugFoodRecord>();
            foreach (DrugFoodRecord i in ClinicalIDLoader.getDFRecords(GetClinicalIds()))
            {

                if (significanceFilter == null || significanceCodesFilter.Contains(i.SignificanceCode))
                    rvs.Add(i);
            }
            return rvs.ToArray();
        }

        /// <summary>
        /// Returns the geriatric precautions that this RoutedGeneric has.
        /// </summary>
        /// <param name="severityFilter">The severity code to return result for or null for all.</param>
        /// <returns>The GeriatricRecords or an empty array.</returns>
        public GeriatricRecord[] GetPrecautionsGeriatric(GeriatricSeverityCode severityFilter = null)
        {
            List<GeriatricSeverityCode> severityCodesFilter = new List<GeriatricSeverityCode>();
            if (severityFilter != null)
            {
                severityCodesFilter.Add(severityFilter);
                // Matched on the code value. "2" also admits Contraindication, while "1" and any
                // other value admit only the given code.
                switch (severityFilter.CodeValue.ToString())
                {
                    case "2":
                        severityCodesFilter.Add(GeriatricSeverityCode.Contraindication);
                        break;
                    case "1":
                        break;
                    default:
                        break;
                }
            }

            List<GeriatricRecord> rvs = new List<GeriatricRecord>();
            foreach (GeriatricRecord i in ClinicalIDLoader.getGeriatricRecords(GetClinicalIds()))
            {
                if (severityFilter == null || severityCodesFilter.Contains(i.SeverityLevelCode))
                    rvs.Add(i);
            }
            return rvs.ToArray();
        }

        /// <summary>
        /// Returns the lactation precautions that this RoutedGeneric has.
        /// </summary>
        /// <param name="severityFilter">The severity code to return result for or null for all.</param>
        /// <returns>The LactationRecords or an empty array.</returns>
        public LactationRecord[] GetPrecautionsLactation(LactationSeverityCode severityFilter = null)
        {
            List<LactationSeverityCode> severityCodesFilter = new List<LactationSeverityCode>();
            if (severityFilter != null)
            {
                severityCodesFilter.Add(severityFilter);
                // Matched on the code value. "2" adds AbsoluteContraindication, "3" adds
                // Precaution and AbsoluteContraindication, and "1" or any other value admits only
                // the given code.
                switch (severityFilter.CodeValue.ToString())
                {
                    case "1":
                        break;
                    case "2":
                        severityCodesFilter.Add(LactationSeverityCode.AbsoluteContraindication);
                        break;
                    case "3":
                        severityCodesFilter.Add(LactationSeverityCode.Precaution);
                        severityCodesFilter.Add(LactationSeverityCode.AbsoluteContraindication);
                        break;
                }
            }

            List<LactationRecord> rvs = new List<LactationRecord>();
            foreach (LactationRecord i in ClinicalIDLoader.getLactationRecords(GetClinicalIds()))
            {
                if (severityFilter == null || severityCodesFilter.Contains(i.SeverityLevelCode))
                    rvs.Add(i);
            }
            return rvs.ToArray();
        }

        /// <summary>
        /// Returns the pediatric precautions that this RoutedGeneric has.
        /// </summary>
        /// <param name="severityFilter">The severity code to return result for or null for all.</param>
        /// <returns>The PediatricRecords or an empty array</returns>
        public PediatricRecord[] GetPrecautionsPediatric(PediatricSeverityCode severityFilter = null)
        {
            List<PediatricSeverityCode> severityCodesFilter = new List<PediatricSeverityCode>();
            if (severityFilter != null)
            {
                severityCodesFilter.Add(severityFilter);
                // Matched on the code value. "2" adds Contraindication, "3" adds SeverePrecaution
                // and Contraindication, and "1" or any other value admits only the given code.
                switch (severityFilter.CodeValue.ToString())
                {
                    case "1":
                        break;
                    case "2":
                        severityCodesFilter.Add(PediatricSeverityCode.Contraindication);
                        break;
                    case "3":
                        severityCodesFilter.Add(PediatricSeverityCode.SeverePrecaution);
                        severityCodesFilter.Add(PediatricSeverityCode.Contraindication);
                        break;
                }
            }

            List<PediatricRecord> rvs = new List<PediatricRecord>();
            foreach (PediatricRecord i in ClinicalIDLoader.getPediatricRecords(GetClinicalIds()))
            {
                if (severityFilter == null || severityCodesFilter.Contains(i.SeverityLevelCode))
                    rvs.Add(i);
            }
            return rvs.ToArray();
        }

        /// <summary>
        /// Returns the pregnancy precautions that this RoutedGeneric has.
        /// </summary>
        /// <param name="severityFilter">The severity code to return result for or null for all.</param>
        /// <returns>The PregnancyRecords or an empty array.</returns>
        public PregnancyRecord[] GetPrecautionsPregnancy(PregnancySeverityCode severityFilter = null)
        {
            List<PregnancySeverityCode> severityCodesFilter = new List<PregnancySeverityCode>();
            if (severityFilter != null)
            {
                // The set of admitted codes comes from PregnancySeverityCode.getFilterBySingleCode
                // instead of a local switch. A null filter skips it, and every record is returned.
                severityCodesFilter = PregnancySeverityCode.getFilterBySingleCode(severityFilter);
            }

            List<PregnancyRecord> rvs = new List<PregnancyRecord>();
            foreach (PregnancyRecord i in ClinicalIDLoader.getPregnancyRecords(GetClinicalIds()))
            {
                if (severityFilter == null || severityCodesFilter.Contains(i.SeverityLevelCode))
                    rvs.Add(i);
            }
            return rvs.ToArray();
        }

        #endregion

        #region IPackagedDrug, IHasPackagedDrug


        /// <summary>
        /// The packaged drugs this RoutedGeneric has.
        /// </summary>
        /// <returns>The PackagedDrugs or empty array.</returns>
        public PackagedDrug[] GetPackagedDrugs()
        {
            // Same double-checked loading. The PackagedDrug cache is consulted for each univid,
            // and only misses are built from the row and cached.
            if (!arePackagedDrugsLoaded)
            {
                lock (packagedDrugs)
                {
                    if (!arePackagedDrugsLoaded)
                    {
                        DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(
                            DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(
                            "RoutedGeneric_GetPackagedDrugs", par1))
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                UnivID id = new UnivID(Convert.ToString(row["univid"]));
                                PackagedDrug pd = (PackagedDrug)Cache.GetCache(PackagedDrug.UnividType).GetItem(id);
                                if (pd == null)
                                {
                                    pd = new PackagedDrug(row);
                                    Cache.GetCache(PackagedDrug.UnividType).Put(pd);
                                }
                                packagedDrugs.Add(pd);
                            }

                            arePackagedDrugsLoaded = true;
                        }
                    }

                }

            }
            return packagedDrugs.ToArray();
        }

        #endregion

        #region IScreenableDrug


        /// <summary>
        /// Returns the DrugDrug Significant links for this RoutedGeneric.
        /// </summary>
        /// <returns>The links or an empty array.</returns>
        public DrugDrugLink[] GetDrugDrugLinks()
        {
            // No loaded flag is used here; an empty list is the test for loading. The lock is
            // taken on the current list object, and the field is then replaced with the list
            // returned by ClinicalIDLoader.
            if (drugDrugLinks.Count == 0)
            {
                lock (drugDrugLinks)
                {
                    if (drugDrugLinks.Count == 0)
                    {
                        drugDrugLinks = ClinicalIDLoader.loadDrugDrugLinks(ID);
                    }
                }
            }
            return drugDrugLinks.ToArray();
        }

        /// <summary>
        /// Returns the DrugDrug Significant Inactive links for this RoutedGeneric.
        /// </summary>
        /// <returns>The inactive links or an empty array.</returns>
        public DrugDrugLink[] GetDrugDrugInactiveLinks()
        {
            // Same emptiness test and field replacement as GetDrugDrugLinks, for inactive links.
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
        /// Returns the indications that this RoutedGeneric has.
        /// </summary>
        /// <param name="category">The category to return results for or null for all.</param>
        /// <returns>The CustomIndicationRecords or an empty array.</returns>
        public CustomIndicationRecord[] GetCustomIndications(String category = null)
        {
            // Delegates to the overload that takes the integer ID, passing the category through
            // unchanged.
            return GetCustomIndications(ID.IDAsInt, category);
        }
        #endregion

        #region HL7 Support

        /// <summary>
        /// This type reports no HL7 object identifier type.
        /// </summary>
        public override Core.Interoperability.FDBHL7ObjectIdentifierType HL7ObjectIdentifierType
        {
            get
            {
                return null;
            }
        }
        
        #endregion

        #region Factory
        /// <summary>
        /// Method for enabling the Core API to retrieve an instance of this implemented class.
        /// </summary>
        private sealed class Factory : UnivIDObjectFactorySearchable
        {

            /// <summary>
            /// Serves lookups and searches for the RTGEN type; the static constructor registers it.
            /// Every search path turns its rows into results through SearchCombine in search mode.
            /// </summary>
            public override UnivIDDomain UnivIDDomain
            {
                get { return UnivIDDomain.GALRITIX; }
            }

            public override IUnivIDObject GetInstance(UnivID univID)
            {
                // Only GALRITIX-domain IDs belong to this factory. Any other domain returns null
                // without touching the database.
                if (!univID.Domain.Equals(UnivIDDomain))
                    return null;

                // The cache is checked first. On a miss, the RoutedGeneric_Load rows are read:
                // generic pairs are gathered from all rows, and scalar values come from the first
                // row. When there are no rows, the method returns null and nothing is cached.
                RoutedGeneric item = (RoutedGeneric)getCache().GetItem(univID);
                if (item == null)
                {
                    DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(
                        DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, univID.IDAsInt);
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(
                        "RoutedGeneric_Load", par1))
                    {
                        if (dt.Rows.Count > 0)
                        {
                            Dictionary<string, string> mnids = new Dictionary<string, string>();
                            foreach (DataRow row in dt.Rows)
                            {
                                if (Utils.GetString(row, "gen_mnid") != null && !mnids.ContainsKey(Utils.GetString(row, "gen_mnid")))
                                {
                                    mnids.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                                }
                            }
                            // The new instance is stored with Put and assigned to item in the same
                            // expression, so it is both cached and returned.
                            getCache().Put(item = new RoutedGeneric(dt.Rows[0], mnids));
                        }
                    }
                }
                return item;
            }

            protected override IUnivIDObject[] SearchEquals(SearchableText text)
            {
                // The text is passed whole and matched with the = operator.
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(
                    "par1", DbType.String, text.ToString());

                RoutedGeneric[] rvs = processSearchResults(par1, "=");
                return rvs;
            }

            protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
            {
                // StartsWithSql turns the text into a pattern with the % wildcard, which is
                // matched with like.
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(
                        "par1", DbType.String, text.StartsWithSql('%'));

                RoutedGeneric[] rvs = processSearchResults(par1, "like");

                return rvs;
            }

            protected override IUnivIDObject[] SearchContains(SearchableText text)
            {
                // ContainsSql builds a like pattern with the % wildcard, for matches anywhere in
                // the text.
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(
                    "par1", DbType.String, text.ContainsSql('%'));

                RoutedGeneric[] rvs = processSearchResults(par1, "like");

                return rvs;
            }

            protected override IUnivIDObject[] SearchExhaustive(SearchableText text)
            {
                // The SQL template is formatted with the condition that ExhaustiveSql builds
                // against the b.descsearch column. The rows then go through SearchCombine in
                // search mode.
                List<IUnivIDObject> rvs = new List<IUnivIDObject>();
                string sql = Utilities.GetSQLText("RoutedGeneric_Search_Exhaustive");
                sql = string.Format(sql, text.ExhaustiveSql('%', "b.descsearch"));
                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedGeneric_Search_Exhaustive", sql))
                {
                    return RoutedGeneric.SearchCombine(dt, rvs, true);
                }
            }

            private RoutedGeneric[] processSearchResults(DataConnectionSQLParameter parm1, string searchOperator)
            {
                // Runs RoutedGeneric_Search with the parameter and the operator string, then casts
                // what SearchCombine returns. rvs starts empty, so the result holds only this
                // search's rows.
                List<RoutedGeneric> results = new List<RoutedGeneric>();
                List<IUnivIDObject> rvs = new List<IUnivIDObject>();

                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedGeneric_Search", parm1,
                    searchOperator))
                {
                    results = new List<RoutedGeneric>(RoutedGeneric.SearchCombine(dt, rvs, true).Cast<RoutedGeneric>());
                }
                return results.ToArray();
            }

            protected override IUnivIDObject[] SearchStartsWithMetaphone(Metaphone metaphone)
            {
                // Starts-with phonetic search; the shared helper builds the condition.
                IUnivIDObject[] rvs = searchMetaphone(metaphone, SearchMethod.StartsWith);
                return rvs;
            }

            protected override IUnivIDObject[] SearchContainsMetaphone(Metaphone metaphone)
            {
                IUnivIDObject[] rvs = searchMetaphone(metaphone, SearchMethod.Contains);
                return rvs;
            }

            protected override IUnivIDObject[] SearchEqualsMetaphone(Metaphone metaphone)
            {
                IUnivIDObject[] rvs = searchMetaphone(metaphone, SearchMethod.TextEquals);
                return rvs;
            }

            protected override IUnivIDObject[] SearchExhaustiveMetaphone(Metaphone metaphone)
            {
                IUnivIDObject[] rvs = searchMetaphone(metaphone, SearchMethod.Exhaustive);
                return rvs;
            }

            /// <summary>
            /// Builds one condition on the altdescsearch column for the chosen method and formats
            /// it into the RoutedGenericPhonetic_Search SQL template. Single quotes are doubled
            /// before the text goes inside the quoted literal, so O'x becomes O''x. A metaphone
            /// that is not meaningful returns an empty array without running any query.
            /// </summary>
            private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
            {
                List<IUnivIDObject> rvs = new List<IUnivIDObject>();
                string temp;
                if (metaphone.IsMeaningful)
                {
                    temp = "";
                    if (searchMethod.Equals(SearchMethod.TextEquals))
                    {
                        temp = string.Format("altdescsearch = '{0}'", metaphone.ToString().Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.StartsWith))
                    {
                        temp = string.Format("altdescsearch like '{0}'", metaphone.StartsWithSql('%').Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.Contains))
                    {
                        temp = string.Format("altdescsearch like '{0}'", metaphone.ContainsSql('%').Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.Exhaustive))
                    {
                        // For the exhaustive method, the fragment is used just as ExhaustiveSql
                        // returns it, with altdescsearch passed in as the column name.
                        temp = metaphone.ExhaustiveSql('%', "altdescsearch");
                    }

                    string sql = Utilities.GetSQLText("RoutedGenericPhonetic_Search");
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedGenericPhonetic_Search", string.Format(sql, temp)))
                    {
                        return RoutedGeneric.SearchCombine(dt, rvs, true);
                    }

                }
                else
                {
                    return rvs.ToArray();
                }
            }
        }

        #endregion


    }
}
