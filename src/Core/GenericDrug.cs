/*
 * Models a single-ingredient drug concept built from database rows and shared through a cache that
 * the static constructor registers for this type. SearchCombine walks a result table whose rows
 * are grouped by ID. It folds each group's gen_mnid pairs into one instance built from the group's
 * first row. In search mode it also emits one copy per run of display text, each carrying a
 * GenericDrugConceptSearchTerm. The nested Factory serves lookups by ID through the cache or the
 * load query, and sends text and phonetic searches into SearchCombine. Related concepts are
 * fetched on first request with a check, lock, recheck pattern and then kept on the instance.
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
    /// Represents any valid doseform-route formulation of a drug product that contains only one ingredient. 
    /// </summary>
    [Serializable]
    public sealed class GenericDrug : GALRITIXDrugConceptBase, IScreenableAllergen, IUnivIDObject, IComparable<GenericDrug>
    {
        #region Constants and Fields

        /// <summary>
        /// Set once by the static constructor, which registers the type together with its Factory
        /// and its cache; every constructor and cache lookup in this class passes it, cast to
        /// UnivIDType, as the type of an ID.
        /// </summary>
        public static readonly UnivIDTypeSearchable UnividType;

        /// <summary>
        /// Column positions read from each result row by the row constructor and SearchCombine;
        /// position 4 is not read here, and values such as consumeravailabilitycode, gen_mnid,
        /// descdisplay and nametypecode are read by column name instead.
        /// </summary>
        private const int FLD_HICLSEQNO = 0;
        private const int FLD_DESCRIPTION = 1;
        private const int FLD_SINGLEINGREDIENTIND = 2;
        private const int FLD_MEDICALDEVICEIND = 3;
        private const int FLD_STATUSCODE = 5;
        private const int FLD_HASPACKAGEDDRUGS = 6;
        private const int FLD_SEARCHTEXT = 7;
        private const int FLD_NAMETYPECODE = 8;
        private const int FLD_REGIONCODE = 9;
        private const int FLD_SEARCHTEXT_SEQNUMBER = 10;

        private volatile List<ExternalVocabularyGALRITIXAssociated> externalVocabularyGALRITIXAssociated = new List<ExternalVocabularyGALRITIXAssociated>();

        private volatile List<Classification> classifications = new List<Classification>();

        /// <summary>
        /// Stays null on instances built from rows, which are the ones put in the cache; only the
        /// private copy constructor sets it, and a non-null value changes what ToString,
        /// NameTypeCode, CompareTo, Equals and GetHashCode return.
        /// </summary>
        private volatile GenericDrugConceptSearchTerm searchTerm;
        /// <summary>
        /// Hold only the IDs of routes and dose forms; GetRoutes and GetDoseForms fill them once
        /// and turn them into instances on every call.
        /// </summary>
        private volatile UnivIDSet routes = new UnivIDSet();
        private volatile UnivIDSet dosageForms = new UnivIDSet();
        private volatile List<DrugAllergyLink> drugAllergyLinks = new List<DrugAllergyLink>();

        #endregion

        #region Constructors

        /// <summary>
        /// Builds a cacheable instance from the first row of a drug's group; generics holds the
        /// gen_mnid to gen_mndescription pairs gathered from every row of that group, because each
        /// row carries at most one pair.
        /// </summary>
        internal GenericDrug(DataRow row, Dictionary<string, string> generics)
            : base((UnivIDType)UnividType, row, UnividType)
        {
            singleIngredientInd = Utils.GetIndicator(row, FLD_SINGLEINGREDIENTIND);
            medicalDeviceInd = Utils.GetIndicator(row, FLD_MEDICALDEVICEIND);
            statusCodeValue = Utils.GetString(row, FLD_STATUSCODE);
            hasPackagedDrugsInd = Utils.GetIndicator(row, FLD_HASPACKAGEDDRUGS);
            // Must stay before addFlattenedExtProps, which reads this property: if the call moved
            // above this line the property would still be null there and no extended property
            // would be added.
            ConsumerAvailabilityCode = GALRITIXCode.GetInstance(GALRITIXCodeDomain.GenericDrugConsumerAvailabilityCode, Utils.GetString(row, "consumeravailabilitycode"));

            // flatten out these extended properties for consistency:
            addFlattenedExtProps();

            // Names the query used for this drug's extended properties; the copy constructor sets
            // the same name, so copies load them the same way.
            this.ExtendedPropertiesSQL = "GenericDrug_GetExtendedProperties";
            
            // Hands over the pairs collected across all rows, so the instance gets every generic
            // ID and description and not only those of the first row.
            loadGenericDrugIDandDescription(generics);
        }

        /// <summary>
        /// Makes a per-search copy of an existing drug: same ID, description, flags and
        /// availability code, plus the given term. SearchCombine never puts these copies in the
        /// cache, so the cached instance keeps its null search term while each search returns fresh
        /// copies.
        /// </summary>
        private GenericDrug(GenericDrug item, GenericDrugConceptSearchTerm term)
            : base(item.ID, item.Description, UnividType)
        {
            singleIngredientInd = item.IsSingleIngredient;
            medicalDeviceInd = item.IsMedicalDevice;
            statusCodeValue = item.statusCodeValue;
            searchTerm = term;
            this.hasPackagedDrugsInd = item.hasPackagedDrugsInd;
            ConsumerAvailabilityCode = item.ConsumerAvailabilityCode;

            this.ExtendedPropertiesSQL = "GenericDrug_GetExtendedProperties";

            // The pairs are passed as a new list rather than the list object returned by item.
            SetGenericDrugIDAndDescription(new List<ConceptIDAndDescription>(item.GetGenericDrugIDAndDescription()));
        }

        private void addFlattenedExtProps()
        {
            //Convert the ConsumerAvailabilityCode into a matching ExtendedProperty
            if (ConsumerAvailabilityCode != null)
            {
                // Mirrors the availability code as an extended property so it can be read
                // alongside the other extended properties; the null check skips this when no code
                // object was produced.
                ExtendedProperties.Add(new ExtendedProperty(this.ID, 9000, 1, new Multistring(ConsumerAvailabilityCode.CodeValue)));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Turns a table with consecutive rows per ID into drugs, appends them to rvs and returns
        /// all of rvs as an array, including items it held on entry. A group ends when the ID
        /// changes or at the last row, so rows of one ID that are not adjacent produce separate
        /// outputs; an empty table adds nothing. Without isForSearch each group yields its cached
        /// instance, built and cached when missing. With it, each run of rows sharing descdisplay
        /// and nametypecode yields a copy carrying a search term.
        /// </summary>
        internal static IUnivIDObject[] SearchCombine(DataTable dt, List<IUnivIDObject> rvs, bool isForSearch = false)
        {
            UnivID univid;
            GenericDrug gd = null;
            // Holds the previous row's ID as text; the empty string marks the first row, and group
            // boundaries are found by comparing it with the current ID converted to text.
            string prevUnivid = "";
            Dictionary<string, string> generics = new Dictionary<string, string>();
            // firstRow and generics describe the group in progress; they feed the row constructor
            // when the cache had no instance, and firstRow also supplies the search term fields.
            DataRow firstRow = null;
            // IDs whose kept copy had NameTypeCode Both; genericSearchKeepThisItem receives this
            // list when it decides whether each later copy is kept.
            List<UnivID> onlyNameDrugs = new List<UnivID>();
            string prevDescriptionDisplay="";
            string prevNameTypeCode="";

            string nameTypeCode = "";
            GenericDrug searchDrg = null;
            GenericDrugConceptSearchTerm searchTerm=null;
            // Counts processed rows so the last row can be detected; the final group has no
            // boundary row after it and is emitted there instead.
            int cnt = 0;
            foreach (DataRow row in dt.Rows)
            {
                cnt++;
                if (prevUnivid == "")
                {
                    // First row: a cache hit means the row data is only needed in search mode,
                    // where firstRow feeds the search term.
                    univid = new UnivID(UnivIDDomain.GALRITIX, (UnivIDType)UnividType, Utils.GetInt32(row, FLD_HICLSEQNO));
                    gd = (GenericDrug)getCache().GetItem(univid);
                    if (gd == null || isForSearch)
                    {
                        // A gen_mnid is added only when present and not yet collected, so a pair
                        // repeated across rows is kept once.
                        firstRow = row;
                        if(Utils.GetString(row,"gen_mnid")!=null)
                            if (!generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
                                generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                    }
                }
                //we're into second or greater row for this generic.  add previous concept to output if brand conceptd, otherwise add generics
                else if (prevUnivid != Utils.GetInt32(row, FLD_HICLSEQNO).ToString())
                {
                    //create the instance for the generic
                    if (gd == null)
                    {
                        // firstRow and generics still hold the previous drug's first row and gen_mnid
                        // pairs at this point, so the drug is built before they are reset below
                        // for the new ID.
                        gd = new GenericDrug(firstRow, generics);
                        
                        // Offers the new instance to the cache, so a later lookup of this ID can
                        // return it instead of building it again.
                        getCache().PutLazy(gd);
                    }
                    if (isForSearch)
                    {
                        if (gd != null)
                        {
                            // The term for the run that just ended takes the previous row's
                            // descdisplay together with the nametypecode, regioncode and
                            // sequencenumber of firstRow; genericSearchGetNameTypeCode derives the
                            // code stored in the term.
                            nameTypeCode = Utilities.genericSearchGetNameTypeCode(gd.ID, Convert.ToString(firstRow["nametypecode"]), prevDescriptionDisplay);

                            searchTerm = new GenericDrugConceptSearchTerm(prevDescriptionDisplay, nameTypeCode, Convert.ToString(firstRow["regioncode"]), Convert.ToInt32(firstRow["sequencenumber"]));
                        }
                        GenericDrug mergedGd = new GenericDrug(gd, searchTerm);
                        // A kept copy whose NameTypeCode is Both is recorded in onlyNameDrugs, so
                        // the keep check sees it for every later copy in this call.
                        if (Utilities.genericSearchKeepThisItem(mergedGd, onlyNameDrugs))
                        {
                            rvs.Add(mergedGd);
                            // Because the copy has a search term, NameTypeCode returns the term's
                            // code here.
                            if (mergedGd.NameTypeCode.Equals(DrugNameTypeCode.Both))
                            {
                                onlyNameDrugs.Add(mergedGd.ID);
                            }
                        }
                    }
                    else
                    {
                        // Outside search mode the cached or newly built instance itself is
                        // returned, once per group.
                        rvs.Add(gd);
                    }
                    // From here on the current row starts the next drug. gd is re-read from the
                    // cache, so a null gd always means the drug still has to be built from
                    // firstRow and generics.
                    univid = new UnivID(UnivIDDomain.GALRITIX, (UnivIDType)UnividType, Utils.GetInt32(row, FLD_HICLSEQNO));
                    gd = (GenericDrug)getCache().GetItem(univid);
                    if (gd == null || isForSearch) //only if not in cache + for search so can get nametypecode info
                    {
                        // generics and firstRow are reset only when the drug must be built or a search
                        // term is needed. Otherwise they still hold the previous drug's values,
                        // but they are not used because gd is not null.
                        generics= new Dictionary<string, string>();
                        firstRow = row;
                        //lists of generic id and descriptions (on the same row for each Generic Drug ID) 
                        if(Utils.GetString(row,"gen_mnid")!=null)
                            if (!generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
                                generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                    }
                }
                else  //same univid id as previous one, no need to process yet. just need for search to see if we should add the row
                {
                     if (isForSearch)
                    {
                        // Within one ID, a change in display text or name type closes the current
                        // run. For rows (5,'A'), (5,'A'), (5,'B') in search mode, the third row
                        // emits a copy of drug 5 with term 'A' and starts a new run; the last-row
                        // step then emits a second copy with term 'B'.
                        if (prevDescriptionDisplay!=Convert.ToString(row["descdisplay"])
                            ||  prevNameTypeCode!=Convert.ToString(row["nametypecode"]) ) 
                        {
                            //create the instance for the generic
                            if (gd == null)
                            {
                                gd = new GenericDrug(firstRow, generics);

                                getCache().PutLazy(gd);
                            }

                            if (gd != null)
                            {
                                nameTypeCode = Utilities.genericSearchGetNameTypeCode(gd.ID, Convert.ToString(firstRow["nametypecode"]), prevDescriptionDisplay);

                                searchTerm = new GenericDrugConceptSearchTerm(prevDescriptionDisplay, nameTypeCode, Convert.ToString(firstRow["regioncode"]), Convert.ToInt32(firstRow["sequencenumber"]));
                            }
                            // The copy is built from the cached or just-built instance and carries
                            // the term of the run that ended on the previous row.
                            GenericDrug mergedGd = new GenericDrug(gd, searchTerm);
                            if (Utilities.genericSearchKeepThisItem(mergedGd, onlyNameDrugs))
                            {
                                rvs.Add(mergedGd);
                                if (mergedGd.NameTypeCode.Equals(DrugNameTypeCode.Both))
                                {
                                    onlyNameDrugs.Add(mergedGd.ID);
                                }
                            }
                            // After emitting, state is reset as if a new drug began on this row.
                            // generics is rebuilt from this row alone, and gd is re-read from the
                            // cache, where the instance built just above is found if PutLazy
                            // stored it.
                            univid = new UnivID(UnivIDDomain.GALRITIX, (UnivIDType)UnividType, Utils.GetInt32(row, FLD_HICLSEQNO));
                            gd = (GenericDrug)getCache().GetItem(univid);
                            generics = new Dictionary<string, string>();
                            firstRow = row;
                            //lists of generic id and descriptions (on the same row for each Generic Drug ID) 
                            if (Utils.GetString(row, "gen_mnid") != null)
                                if (!generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
                                    generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                        }
                    }
                    // When the text did not change, or outside a search, a same-ID row only adds
                    // its gen_mnid pair while the instance still has to be built; a cached
                    // instance needs nothing from it.
                    if (gd == null)
                        {
                        //see if the lgos differ, and if so, add the new one
                        if(Utils.GetString(row,"gen_mnid")!=null)
                            if (!generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
                                generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                    }
                }
                //regardless of whether we processed the current row or not, copy it to prevrow - there might be more generic ids and/or text
                //items to check
                prevUnivid = Utils.GetInt32(row, FLD_HICLSEQNO).ToString();
                // descdisplay and nametypecode are tracked only in search mode; the run-change
                // test compares the next row against these values.
                if (isForSearch)
                {
                    prevDescriptionDisplay = Convert.ToString(row["descdisplay"]);
                    prevNameTypeCode = Convert.ToString(row["nametypecode"]);
                }
            
                //see if we're out of processing rows.  if so, take care of the prior id and/or text
                if (cnt == dt.Rows.Count)
                {
                    // The group or run still open at the last row is finished here exactly as at a
                    // boundary; a one-row table reaches this step right after its first-row setup.
                    if (gd == null)
                    {
                        gd = new GenericDrug(firstRow, generics);

                        getCache().PutLazy(gd);
                    }
                    if (isForSearch)
                    {
                        if (gd != null)
                        {
                            nameTypeCode = Utilities.genericSearchGetNameTypeCode(gd.ID, Convert.ToString(firstRow["nametypecode"]), prevDescriptionDisplay);

                            searchTerm = new GenericDrugConceptSearchTerm(prevDescriptionDisplay, nameTypeCode, Convert.ToString(firstRow["regioncode"]), Convert.ToInt32(firstRow["sequencenumber"]));
                        }
                        GenericDrug mergedGd = new GenericDrug(gd, searchTerm);
                        if (Utilities.genericSearchKeepThisItem(mergedGd, onlyNameDrugs))
                        {
                            rvs.Add(mergedGd);
                            if (mergedGd.NameTypeCode.Equals(DrugNameTypeCode.Both))
                            {
                                onlyNameDrugs.Add(mergedGd.ID);
                            }
                        }
                    }
                    else
                    {
                        rvs.Add(gd);
                    }
                }
            }
            return rvs.ToArray();
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Runs before any instance is created or any static member is used, so UnividType and its
        /// cache exist before any constructor, lookup or search needs them; the Factory registered
        /// here serves lookups and searches for this type.
        /// </summary>
        static GenericDrug()
        {
            UnividType = UnivIDTypeSearchable.Register("GENDRUG", "Generic Drug", true, false, new Factory());
            Cache.Register((UnivIDType)UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, (UnivIDType)UnividType));
            
            return;
        }

        /// <summary>
        /// Casts every item to GenericDrug, so a list holding any other type throws
        /// InvalidCastException; a null list gives an empty result.
        /// </summary>
        internal static List<GenericDrug> toTypedList(List<IUnivIDObject> items) 
        {
            List<GenericDrug> rv = new List<GenericDrug>();
            if (items != null)
            {
                foreach (IUnivIDObject item in items)
                {
                    rv.Add((GenericDrug)item);
                }
            }
            return rv;
        }

        /// <summary>
        /// Returns the cache registered for this type in the static constructor; SearchCombine and
        /// Factory both go through it, so they see the same instances.
        /// </summary>
        private static ICache getCache()
        {
            return Cache.GetCache((UnivIDType)UnividType);
        }

        /// <summary>
        /// Delegates to CodeDescription with this type; the cast requires that call to produce a
        /// GenericDrug or null.
        /// </summary>
        public static GenericDrug GetInstance(int id)
        {
            return (GenericDrug)CodeDescription.GetInstance((UnivIDType)UnividType, id);
        }

        public static GenericDrug GetInstanceX(int id)
        {
            return (GenericDrug)CodeDescription.GetInstanceX((UnivIDType)UnividType, id);
        }

        /// <summary>
        /// A per-search copy reports its term's code. Otherwise the drug counts as Both when
        /// IsBrandedGenericNameTypeCodeLoader reports a branded generic for its ID and description,
        /// and as GenericName in every other case.
        /// </summary>
        public override DrugNameTypeCode NameTypeCode
        {
            get
            {
                //leave groper name type naming if using search for Generic names
                if (this.SearchTerm != null)
                {
                    return this.SearchTerm.NameTypeCode;
                }
                
                //if a drug concept has a brandside and generic name that are the same when merged on cleanid, then the drug concept should be both
                if (IsBrandedGenericNameTypeCodeLoader.isBrandedGenericDrug(this.ID, this.Description.ToString()))
                {
                    return DrugNameTypeCode.Both;
                }
                
                //if the above wasn't found, return a generic
                return DrugNameTypeCode.GenericName;
                           
            }
        }

        public GenericDrugConceptSearchTerm SearchTerm
        {
            get
            {
                return searchTerm;
            }
        }

        public GALRITIXCode ConsumerAvailabilityCode
        {
            get;
            private set;
        }

        /// <summary>
        /// Shows the matched text with the description in parentheses when they differ ignoring
        /// case: term 'Foo' with description 'bar' gives 'Foo (bar)', while 'BAR' with 'bar' gives
        /// just 'bar'.
        /// </summary>
        public override string ToString()
        {
            if (SearchTerm != null && string.Compare(this.SearchTerm.ToString(), this.Description.ToString(), true) != 0)
            {
                return SearchTerm.ToString() + " (" + this.Description.ToString() + ")";
            }
            return Description.ToString();
        }

        /// <summary>
        /// Orders by the base comparison first; ties are broken by search term, where the same
        /// reference or two nulls compare equal and a null term sorts before a non-null one.
        /// </summary>
        public int CompareTo(GenericDrug obj)
        {
            int rv = base.CompareTo(obj);
            if (rv != 0)
            {
                return rv;
            }
            if (this.SearchTerm == obj.SearchTerm)
            {
                return 0;
            }
            if (this.SearchTerm == null && obj.SearchTerm != null)
            {
                return -1;
            }
            return this.SearchTerm.CompareTo(obj.SearchTerm);
        }

        /// <summary>
        /// Converts to GenericDrug with as and defers to the typed overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            GenericDrug genDrug = obj as GenericDrug;
            if (obj == null)
            {
                return false;
            }
            return Equals(genDrug);
        }

        /// <summary>
        /// Requires the base comparison to hold and the search terms to match, so copies of one
        /// drug that carry different terms are not equal.
        /// </summary>
        public bool Equals(GenericDrug obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }
            if (this.SearchTerm == obj.SearchTerm)
            {
                return true;
            }
            if (this.SearchTerm == null && obj.SearchTerm != null)
            {
                return false;
            }
            return this.SearchTerm.Equals(obj.SearchTerm);
        }

        /// <summary>
        /// Combines the ID hash with the term hash by XOR, so a drug without a term hashes like its
        /// ID alone, matching Equals which also looks at both.
        /// </summary>
        public override int GetHashCode()
        {
            int h1 = this.ID.GetHashCode();
            int h2 = this.SearchTerm == null ? 0 : this.SearchTerm.GetHashCode();
            return h1 ^ h2;
        }

        /// <summary>
        /// Gets the brand names.
        /// </summary>
        /// <returns></returns>
        public GenericDrugConceptSearchTerm[] GetBrandNames()
        {
            // Runs GenericDrug_GetBrandSearchTerms for this ID once. The second check inside the
            // lock stops a caller that waited on it from loading again, and the flag is set only
            // after every row is added. Each row gives the four term values by position 0 to 3,
            // and callers get a new array on each call.
            if (!areBrandNamesLoaded)
            {
                lock (brandNames)
                {
                    if (!areBrandNamesLoaded)
                    {
                        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GenericDrug_GetBrandSearchTerms", parm1))
                        {
                            new List<GenericDrugConceptSearchTerm>(dt.Rows.Count);
                            foreach (DataRow row in dt.Rows)
                            {
                                brandNames.Add(new GenericDrugConceptSearchTerm(Utils.GetString(row, 0), Utils.GetString(row, 1), Utils.GetString(row, 2), Utils.GetInt32(row, 3)));
                            }
                            areBrandNamesLoaded = true;
                        }
                    }
                }
            }
            return brandNames.ToArray();
        }

        /// <summary>
        /// Get brand name drug concepts associated with this generic drug, on request
        /// </summary>
        /// <param name="searchTermFilter">Optional parameter. If provided, search terms will be narrowed to only those that match a
        /// brand name drug concept.</param>
        /// <returns></returns>
        public IUnivIDObject[] GetBrandNameDrugConcepts(GenericDrugConceptSearchTerm searchTermFilter = null)
        {
            // Loads the brand concept links for this ID once in the same check, lock, recheck way;
            // the optional filter is applied on every call by BrandNameDrugLink.GetDrugInstances,
            // so one loaded list serves every filter.
            if (!areBrandNameDrugConceptsLoaded)
            {
                lock (brandNameDrugConcepts)
                {
                    if (!areBrandNameDrugConceptsLoaded)
                    {
                        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);

                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GenericDrug_GetBrandNameConcepts", parm1))
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                brandNameDrugConcepts.Add(new BrandNameDrugLink(Utils.GetInt32(row, 0), Utils.GetString(row, 1)));
                            }
                            areBrandNameDrugConceptsLoaded = true;
                        }
                    }
                }
            }

            return BrandNameDrugLink.GetDrugInstances(brandNameDrugConcepts, searchTermFilter);
        }

        public override DispensableGeneric[] GetDispensableGenerics()
        {
            // Each row's univid is looked up in the DispensableGeneric cache; a hit is reused and
            // a miss is built from the row and put there, so drugs that share a dispensable
            // generic share the instance.
            if (!areDispensableGenericsLoaded)
            {
                lock (dispensableGenerics)
                {
                    if (!areDispensableGenericsLoaded)
                    {
                        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GenericDrug_GetDispensableGenerics", parm1))
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                UnivID univid = new UnivID(Convert.ToString(row["univid"]));
                                DispensableGeneric dispensableGeneric = (DispensableGeneric)Cache.GetCache(DispensableGeneric.UnividType).GetItem(univid);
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

        public DrugName[] GetDrugNames()
        {
            // Names are combined by DrugName.SearchCombine from the GenericDrug_GetDrugNames rows
            // with an empty onlyNameDrugs list, and the resulting list replaces drugNames before
            // the flag is set.
            if (!areDrugNamesLoaded)
            {
                lock (drugNames)
                {
                    if (!areDrugNamesLoaded)
                    {
                        List<IUnivIDObject> onlyNameDrugs = new List<IUnivIDObject>();
                        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GenericDrug_GetDrugNames", parm1))
                        {
                            drugNames = new List<DrugName>(DrugName.SearchCombine(dt, onlyNameDrugs).Cast<DrugName>());
                            areDrugNamesLoaded = true;
                        }
                    }
                }
            }
            return drugNames.ToArray();
        }

        public DosageForm[] GetDoseForms()
        {
            // Only dose form IDs from the first column are stored; they are resolved into
            // DosageForm instances each time the method is called, into an array sized from the
            // set's count.
            if (!areDoseFormsLoaded)
            {
                lock (dosageForms)
                {
                    if (!areDoseFormsLoaded)
                    {
                        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GenericDrug_GetDoseForms", parm1))
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                this.dosageForms.Add(new UnivID(UnivIDDomain.GALRITIX, DosageForm.UnividType, Utils.GetInt32(row, 0)));
                            }
                            areDoseFormsLoaded = true;
                        }
                    }
                }
            }

            DosageForm[] rv = new DosageForm[dosageForms.Count];
            dosageForms.GetInstances().CopyTo(rv, 0);
            return rv;
        }

        public override Ingredient[] GetIngredients()
        {
            // Uses the same cache-or-build step as dispensable generics, keyed by each row's
            // univid in the Ingredient cache.
            if (!areIngredientsLoaded)
            {
                lock (this.ings)
                {
                    if (!areIngredientsLoaded)
                    {
                        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GenericDrug_GetIngredients", parm1))
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                UnivID univid = new UnivID(Convert.ToString(row["univid"]));
                                Ingredient ing = (Ingredient)Cache.GetCache(Ingredient.UnividType).GetItem(univid);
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

        public PackagedDrug[] GetPackagedDrugs()
        {
            // Packaged drugs are shared through the PackagedDrug cache in the same cache-or-build
            // way and appended in row order.
            if (!arePackagedDrugsLoaded)
            {
                lock (packagedDrugs)
                {
                    if (!arePackagedDrugsLoaded)
                    {
                        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GenericDrug_GetPackagedDrugs", parm1))
                        {
                            new List<PackagedDrug>(dt.Rows.Count);
                            foreach (DataRow row in dt.Rows)
                            {
                                UnivID univid = new UnivID(Convert.ToString(row["univid"]));
                                PackagedDrug pd = (PackagedDrug)Cache.GetCache(PackagedDrug.UnividType).GetItem(univid);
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

        public RoutedDoseFormGeneric[] GetRoutedDoseFormGenerics()
        {
            // Combined by RoutedDoseFormGeneric.SearchCombine with false, the value this class's
            // own SearchCombine uses outside searches; the new list replaces the field before the
            // flag is set.
            if (!areRoutedDoseFormGenericsLoaded)
            {
                lock (this.routedDoseFormGenerics)
                {
                    if (!areRoutedDoseFormGenericsLoaded)
                    {
                        List<IUnivIDObject> onlyNameDrugs = new List<IUnivIDObject>();
                        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GenericDrug_GetRoutedDoseFormGenericDrugs", parm1))
                        {
                            routedDoseFormGenerics = new List<RoutedDoseFormGeneric>(RoutedDoseFormGeneric.SearchCombine(dt, onlyNameDrugs, false).Cast<RoutedDoseFormGeneric>());
                            areRoutedDoseFormGenericsLoaded = true;
                           
                        }
                    }
                }
            }
            return routedDoseFormGenerics.ToArray();
        }

        public RoutedGeneric[] GetRoutedGenerics()
        {
            // Loaded like routed dose form generics, from GenericDrug_GetRoutedGenericDrugs
            // through RoutedGeneric.SearchCombine.
            if (!areRoutedGenericsLoaded)
            {
                lock (routedGenerics)
                {
                    if (!areRoutedGenericsLoaded)
                    {
                        List<IUnivIDObject> onlyNameDrugs = new List<IUnivIDObject>();
                        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GenericDrug_GetRoutedGenericDrugs", parm1))
                        {
                            routedGenerics = new List<RoutedGeneric>(RoutedGeneric.SearchCombine(dt, onlyNameDrugs, false).Cast<RoutedGeneric>());
                            areRoutedGenericsLoaded = true;
                        }
                    }
                }
            }
            return routedGenerics.ToArray();
        }

        public ClinicalRoute[] GetRoutes()
        {
            // As with dose forms, only route IDs from the first column are kept, and they are
            // turned into ClinicalRoute instances on every call.
            if (!areRoutesLoaded)
            {
                lock (routes)
                {
                    if (!areRoutesLoaded)
                    {
                        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GenericDrug_GetRoutes", parm1))
                        {
                            new List<ClinicalRoute>(dt.Rows.Count);
                            foreach (DataRow row in dt.Rows)
                            {
                                this.routes.Add(new UnivID(UnivIDDomain.GALRITIX, ClinicalRoute.UnividType, Utils.GetInt32(row, 0)));
                            }
                            areRoutesLoaded = true;
                        }
                    }
                }
            }

            ClinicalRoute[] rvArray = new ClinicalRoute[routes.Count];
            routes.GetInstances().CopyTo(rvArray, 0);
            return rvArray;
        }

        //Force GenericDrug to return null for HL7 coding system when proof data is not available
        public override FDBHL7ObjectIdentifierType HL7ObjectIdentifierType
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region Singletons

        /// <summary>
        /// Serves this type's lookups and searches; it is registered with the type in the static
        /// constructor.
        /// </summary>
        sealed class Factory : UnivIDObjectFactorySearchable
        {
            public override UnivIDDomain UnivIDDomain
            {
                get { return UnivIDDomain.GALRITIX; }
            }

            /// <summary>
            /// IDs from another domain give null. A cache hit is returned directly; otherwise
            /// GenericDrug_Load runs for the ID, and when it returns rows one instance is built
            /// from the first row with the gen_mnid pairs of all rows and put in the cache. No rows
            /// gives null.
            /// </summary>
            public override IUnivIDObject GetInstance(UnivID univID)
            {
                if (!univID.Domain.Equals(this.UnivIDDomain))
                {
                    return null;
                }

                GenericDrug instance = (GenericDrug)GenericDrug.getCache().GetItem(univID);
                if (instance == null)
                {
                    DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, univID.IDAsInt);
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GenericDrug_Load", parm1))
                    {
                        Dictionary<string, string> generics = new Dictionary<string, string>();

                        if (dt.Rows.Count > 0)
                        {
                            foreach (DataRow row in dt.Rows)
                            {

                                // Every row adds its gen_mnid pair to generics, but only the first row
                                // supplies the drug's own fields.
                                if (Utils.GetString(row, "gen_mnid") != null)
                                    if (!generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
                                        generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                            }
                            
                            GenericDrug.getCache().Put(instance = new GenericDrug(dt.Rows[0], generics));
                        }
                    }
                }

                return instance;
            }

            protected override IUnivIDObject[] SearchAll()
            {
                // Listing every generic drug is not offered through this factory; this search
                // always throws.
                throw new NotSupportedException();
            }

            /// <summary>
            /// The text is compared with the = operator; StartsWith and Contains below pass a '%'
            /// pattern with like. All three go through processSearchResults, which combines the
            /// rows in search mode.
            /// </summary>
            protected override IUnivIDObject[] SearchEquals(SearchableText text)
            {
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, ((object)text).ToString());
                IUnivIDObject[] rv = this.processSearchResults(parm1, "=");
                return rv;
            }

            protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
            {
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%'));
                IUnivIDObject[] rv = processSearchResults(parm1, "like");
                return rv;
            }

            protected override IUnivIDObject[] SearchContains(SearchableText text)
            {
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%'));
                IUnivIDObject[] rv = processSearchResults(parm1, "like");
                return rv;
            }

            protected override IUnivIDObject[] SearchExhaustive(SearchableText text)
            {
                List<IUnivIDObject> onlyNameDrugs = new List<IUnivIDObject>();

                string exhaustiveTextSQL = Utilities.GetSQLText("GenericDrug_Search_Exhaustive");
                // The exhaustive clause over b.descsearch is formatted into the
                // GenericDrug_Search_Exhaustive text before it runs, and the rows are combined in
                // search mode like the other searches.
                exhaustiveTextSQL = string.Format(exhaustiveTextSQL, text.ExhaustiveSql('%', "b.descsearch"));
                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GenericDrug_Search_Exhaustive", exhaustiveTextSQL))
                {
                    return GenericDrug.SearchCombine(dt, onlyNameDrugs, true);
                }
            }

        
            /// <summary>
            /// Runs GenericDrug_Search with the given parameter and operator and returns the
            /// search-mode copies from SearchCombine as a typed array.
            /// </summary>
            private GenericDrug[] processSearchResults(DataConnectionSQLParameter parm1, string searchOperator) 
            {
                List<IUnivIDObject> onlyNameDrugs = new List<IUnivIDObject>();
                List<GenericDrug> rv = new List<GenericDrug>();
                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GenericDrug_Search", parm1, searchOperator))
                {
                    rv = new List<GenericDrug>(GenericDrug.SearchCombine(dt, onlyNameDrugs, true).Cast<GenericDrug>());
                }
                return rv.ToArray();
            }

            protected override IUnivIDObject[] SearchStartsWithMetaphone(Metaphone metaphone)
            {
                // All four phonetic searches share searchMetaphone and differ only in the
                // SearchMethod they pass.
                return this.searchMetaphone(metaphone, SearchMethod.StartsWith);
            }

            protected override IUnivIDObject[] SearchContainsMetaphone(Metaphone metaphone)
            {
                return this.searchMetaphone(metaphone, SearchMethod.Contains);
            }

            protected override IUnivIDObject[] SearchEqualsMetaphone(Metaphone metaphone)
            {
                return this.searchMetaphone(metaphone, SearchMethod.TextEquals);
            }

            protected override IUnivIDObject[] SearchExhaustiveMetaphone(Metaphone metaphone)
            {
                return this.searchMetaphone(metaphone, SearchMethod.Exhaustive);
            }

            /// <summary>
            /// A metaphone that is not meaningful returns an empty array without a query. Otherwise
            /// a condition on altdescsearch is chosen by method: equality with the metaphone text,
            /// like with a start or contains pattern, or the exhaustive clause; the first three
            /// double single quotes inside the literal. The condition is formatted into the
            /// GenericDrugPhonetic_Search text and the rows are combined in search mode.
            /// </summary>
            private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
            {
                List<IUnivIDObject> onlyNameDrugs = new List<IUnivIDObject>();
                List<GenericDrug> rv = new List<GenericDrug>();
                if (metaphone.IsMeaningful)
                {
                    string sql = "";
                    if (searchMethod.Equals(SearchMethod.TextEquals))
                        sql = string.Format("altdescsearch = '{0}'", ((object)metaphone).ToString().Replace("'", "''"));
                    else if (searchMethod.Equals(SearchMethod.StartsWith))
                        sql = string.Format("altdescsearch like '{0}'", metaphone.StartsWithSql('%').Replace("'", "''"));
                    else if (searchMethod.Equals(SearchMethod.Contains))
                        sql = string.Format("altdescsearch like '{0}'", metaphone.ContainsSql('%').Replace("'", "''"));
                    else if (searchMethod.Equals(SearchMethod.Exhaustive))
                        sql = metaphone.ExhaustiveSql('%', "altdescsearch");

                    string text = Utilities.GetSQLText("GenericDrugPhonetic_Search");
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GenericDrugPhonetic_Search", string.Format(text, sql)))
                    {
                        rv = new List<GenericDrug>(GenericDrug.SearchCombine(dt, onlyNameDrugs, true).Cast<GenericDrug>());
                    }
                }
                return rv.ToArray();
            }
        }

        #endregion
    }
}
