/*
 * Represents a drug concept tied to a clinical route. Objects are built from database rows and
 * kept in a per-type cache keyed by UnivID. They come from two places: the nested Factory, which
 * loads one record or runs text and phonetic searches, and SearchCombine, which merges adjacent
 * rows sharing one drug id into one object while collecting generic id/description pairs. Related
 * data such as dispensable and packaged drugs, generics, dose forms, equivalents, replacements and
 * drug-drug links is loaded on first request under a lock on the backing collection, and each call
 * gets a fresh array. Screening records are fetched on every call from the drug's clinical ids and
 * narrowed by an optional severity or significance filter that can also admit related codes.
 */
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Screening;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Sealed, serializable concept screenable both as a drug and as an allergen; its type
    /// registration and cache are set up once, when the type is first used.
    /// </summary>
    [Serializable()]
    public sealed class RoutedDrug : GALRITIXDrugConceptBase, IScreenableAllergen, IScreenableDrug, IHasEquivalentPackageDrug
    {
        private volatile DoseRecords doseRecords = new DoseRecords();
        private volatile UnivIDSet replacementItems = new UnivIDSet();              // List of BrimeDex.DIF4.Core.RoutedDrug objects
        private volatile UnivIDSet routes = new UnivIDSet();
        private volatile List<ExternalVocabularyGALRITIXAssociated> externalVocabularyGALRITIXAssociated = new List<ExternalVocabularyGALRITIXAssociated>();
        private volatile List<ExternalVocabularyGALRITIXAssociated> ExternalVocabularyGALRITIXAssociateds = new List<ExternalVocabularyGALRITIXAssociated>();
        private volatile List<Classification> classifications = new List<Classification>();
        /// <summary>
        /// GetEquivalentItems replaces this list with a new one on load rather than adding to it.
        /// </summary>
        private volatile List<RoutedDrug> equivalentItems = new List<RoutedDrug>();
        /// <summary>
        /// Replaced wholesale by the set the DrugName loader returns on the first
        /// GetGenericDrugNames call.
        /// </summary>
        private volatile UnivIDSet genericDrugNames = new UnivIDSet();
        /// <summary>
        /// Holds only dose form ids; GetDoseForms resolves them to DosageForm objects on every
        /// call.
        /// </summary>
        private volatile UnivIDSet dosageForms = new UnivIDSet();

        /// <summary>
        /// Builds the drug from one result row, reading columns by the FLD_* ordinals. The generics
        /// map holds generic drug id strings against their descriptions, gathered from every row of
        /// this drug. UnividType is passed for both type arguments of the base call.
        /// </summary>
        internal RoutedDrug(System.Data.DataRow row, Dictionary<string, string> generics) : base(UnividType, row, UnividType)
        {
            // Add the un-searchable product-specific (long) description data to the searchable multistring.
            string desc = Utils.GetString(row, FLD_DESCRIPTION_TM);
            // A null or empty long description is skipped, so Description never gets a blank
            // Tallman entry.
            if (!string.IsNullOrEmpty(desc))
            {
                Description.AddEntry(desc, Utilities.APILocale, false, MultistringType.LongDescription, MultistringStandard.Tallman, null, null);
            }

            // Scalar state read by column ordinal: indicators go through Utils.GetIndicator and
            // ids through Utils.GetInt32.
            nameTypeCodeID = Utils.GetString(row, FLD_NAMETYPECODE);
            singleIngredientInd = Utils.GetIndicator(row, FLD_SINGLEINGREDIENTIND);
            medicalDeviceInd = Utils.GetIndicator(row, FLD_MEDICALDEVICEIND);
            statusCodeValue = Utils.GetString(row, FLD_STATUSCODE);
            clinicalRoute = Utils.GetInt32(row, FLD_RTID);
            drugName = Utils.GetInt32(row, FLD_MNID);
            hasPackagedDrugsInd = Utils.GetIndicator(row, FLD_HASPACKAGEDDRUGS);
            hasEquivPackagedDrugsInd = Utils.GetIndicator(row, FLD_HASEQUIVPACKAGEDDRUGS);


            // These three properties must be set before addFlattenedExtProps runs, since that
            // method copies them into ExtendedProperties; calling it earlier would find them null
            // and add nothing.
            FederalLegendCode = GALRITIXCode.GetInstance(23, Utils.GetString(row, "reffederallegendcode"));
            ObsoleteDate = Utils.GetString(row, "obsoletedate");
            TallManSourceCode = GALRITIXCode.GetInstance(120, Utils.GetString(row, "tm_sourcecode"));
            addFlattenedExtProps();
            // Only records the name of the stored query tied to extended properties; nothing is
            // run here.
            ExtendedPropertiesSQL = "RoutedDrug_GetExtendedProperties";

            // Get the generic drug IDs and descriptions if provided (typically when there is one generic NDC).
            loadGenericDrugIDandDescription(generics);
        }

        /// <summary>
        /// Flattens Routed Drug extension properties.
        /// </summary>
        private void addFlattenedExtProps()
        {
            // FederalLegendCode
            if (FederalLegendCode != null)
            {
                // Each entry is added only when its source value is non-null, so a drug with none
                // of the three values gets no flattened entries.
                ExtendedProperties.Add(new ExtendedProperty(ID, 9002, 1, new Multistring(FederalLegendCode.CodeValue)));
            }

            // ObsoleteDate
            if (ObsoleteDate != null)
            {
                ExtendedProperties.Add(new ExtendedProperty(ID, 9003, 1, new Multistring(ObsoleteDate)));
            }

            // TallManSourceCode
            if (TallManSourceCode != null)
            {
                ExtendedProperties.Add(new ExtendedProperty(ID, 9004, 1, new Multistring(TallManSourceCode.CodeValue)));
            }
        }

        /// <summary>
        /// Registered as RTDRUG, a searchable type served by Factory. This field initializer runs
        /// before the static constructor body, which needs the value to register the cache.
        /// </summary>
        public static readonly UnivIDTypeSearchable UnividType = UnivIDTypeSearchable.Register("RTDRUG", "Routed Drug", true, false, new Factory());

        #region Cache
        /// <summary>
        /// Registers the GALRITIX-domain cache that getCache, SearchCombine and Factory.GetInstance
        /// all read and write.
        /// </summary>
        static RoutedDrug()
        {
            BrimeDex.APIShared.Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
        }

        /// <summary>
        /// Casts each element to RoutedDrug, so any other object type in the list throws
        /// InvalidCastException; a null list yields an empty list, not null.
        /// </summary>
        internal static List<RoutedDrug> toTypedList(List<IUnivIDObject> items)
        {
            List<RoutedDrug> rds = new List<RoutedDrug>();
            if (items != null)
            {
                foreach (IUnivIDObject o in items)
                {
                    rds.Add((RoutedDrug)o);
                }
            }
            return rds;
        }
        #endregion Cache

        #region SearchableObject interface methods, static and local

        /// <summary>
        /// Turns a result table into one RoutedDrug per run of adjacent rows with the same
        /// FLD_RMID, appends each to rvs, and returns everything in rvs as an array. key holds the
        /// previous row's id; when it changes, the pending drug is finished, taken from the cache
        /// or built from the run's first row plus the generics collected along the run. Rows for
        /// one id must be adjacent to merge. Example: ids 5,5,7 yield two objects, drug 5 built
        /// from row one with generics from rows one and two.
        /// </summary>
        internal static IUnivIDObject[] SearchCombine(System.Data.DataTable dt, List<IUnivIDObject> rvs)
        {
            UnivID univID;
            RoutedDrug item = null;
            string key = "";
            Dictionary<string, string> generics = new Dictionary<string, string>();
            System.Data.DataRow firstRow = null;

            // An empty table skips both the loop and the final block, so rvs comes back unchanged.
            foreach (System.Data.DataRow row in dt.Rows)
            {
                // Watch for new instance
                if (key == "")
                {
                    // First row only: check the cache; firstRow and generics are recorded only
                    // when a new object must be built.
                    univID = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, FLD_RMID));
                    item = (RoutedDrug)getCache().GetItem(univID);
                    if (item == null)
                    {
                        firstRow = row;

                        // Get generic drug ID and generic drug description if drug has equivalent generic NDCs
                        if (Utils.GetString(row, "gen_mnid") != null && !generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
                        {
                            generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                        }
                    }
                }

                // See if this is a new drug name
                else if (key != Utils.GetInt32(row, FLD_RMID).ToString())
                {
                    // Id changed, so finish the previous run: an uncached drug is built now and
                    // stored with PutLazy before it is added to the results.
                    if (item == null)
                    {
                        item = new RoutedDrug(firstRow, generics);
                        getCache().PutLazy(item);
                    }
                    rvs.Add(item);

                    univID = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, FLD_RMID));
                    // Start the next run; if this drug is already cached, its rows contribute no
                    // generics.
                    item = (RoutedDrug)getCache().GetItem(univID);
                    if (item == null)
                    {
                        // So it doesn't roll over to the next drug unnecessarily
                        generics = new Dictionary<string, string>();
                        firstRow = row;

                        // Get generic drug ID and generic drug description if drug has equivalent generic NDCs
                        if (Utils.GetString(row, "gen_mnid") != null && !generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
                        {
                            generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                        }
                    }
                }

                // Add generics if the drug is the same and combining multiple records
                else
                {
                    // Same id as the previous row: collect its generic only while the drug still
                    // needs building; a cached drug ignores the extra rows.
                    if (item == null && Utils.GetString(row, "gen_mnid") != null && !generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
                    {
                        generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                    }
                }

                // Ids are compared as strings, and the initial empty string marks that no row has
                // been seen yet.
                key = Utils.GetInt32(row, FLD_RMID).ToString();
            }

            // Process last item
            if (dt.Rows.Count > 0)
            {
                // The loop finishes a run only when the id changes, so the last run is completed
                // here.
                if (item == null)
                {
                    item = new RoutedDrug(firstRow, generics);
                    getCache().PutLazy(item);
                }
                rvs.Add(item);
            }

            return rvs.ToArray();
        }

        /// <summary>
        /// Returns the cache registered by the static constructor.
        /// </summary>
        private static ICache getCache()
        {
            return BrimeDex.APIShared.Cache.GetCache((UnivIDType)UnividType);
        }

        /// <summary>
        /// Resolves a drug by integer id through the shared CodeDescription lookup keyed on this
        /// type.
        /// </summary>
        public static RoutedDrug GetInstance(int id)
        {
            return (RoutedDrug)BrimeDex.APIShared.CodeDescription.GetInstance(UnividType, id);
        }

        // Same as above, but does not throw an exception if:
        // - Drug does not exist.
        public static RoutedDrug GetInstanceX(int id)
        {
            return (RoutedDrug)BrimeDex.APIShared.CodeDescription.GetInstanceX(UnividType, id);
        }
        #endregion

        #region Members
        /// <summary>
        /// Kept as raw ids; Route and DrugName resolve them on each access.
        /// </summary>
        private int clinicalRoute;
        private int drugName;
        private volatile bool hasEquivPackagedDrugsInd;
        /// <summary>
        /// Column ordinals of the row layout read by the constructor and SearchCombine; they must
        /// match the column order of the queries that feed those rows.
        /// </summary>
        private const int FLD_RMID = 0;
        private const int FLD_DESCRIPTION = 1;
        private const int FLD_DESCRIPTION_TM = 2;
        private const int FLD_NAMETYPECODE = 3;
        private const int FLD_SINGLEINGREDIENTIND = 4;
        private const int FLD_MEDICALDEVICEIND = 5;
        private const int FLD_STATUSCODE = 6;
        private const int FLD_RTID = 7;
        private const int FLD_MNID = 8;
        private const int FLD_HASPACKAGEDDRUGS = 9;
        private const int FLD_HASEQUIVPACKAGEDDRUGS = 10;
        #endregion

        #region Properties

        /// <summary>
        /// Looks up the ClinicalRoute on every get; this object caches nothing for it.
        /// </summary>
        public ClinicalRoute Route
        {
            get
            {
                return ClinicalRoute.GetInstance(clinicalRoute);
            }
        }

        public DrugName DrugName
        {
            get
            {
                return DrugName.GetInstance(drugName);
            }
        }

        public GALRITIXCode FederalLegendCode
        {
            get;
            private set;
        }

        public string ObsoleteDate
        {
            get;
            private set;
        }

        public GALRITIXCode TallManSourceCode
        {
            get;
            private set;
        }
        #endregion

        #region Methods
        #region DispensableDrug methods

        /// <summary>
        /// Loads once using double-checked locking: the flag is tested without the lock for speed,
        /// then again under it, so only one thread runs the query. Each row's univid is looked up
        /// in the DispensableDrug cache, and an object is built and cached only on a miss, so
        /// shared objects are reused. Every call returns a new array copied from the list.
        /// </summary>
        public DispensableDrug[] GetDispensableDrugs()
        {
            if (!areDispensableDrugsLoaded)
            {
                lock (dispensableDrugs)
                {
                    if (!areDispensableDrugsLoaded)
                    {
                        // The parameter name joins the connection's placeholder symbol with par1
                        // and binds this drug's integer id.
                        DataConnectionSQLParameter[] parms = { new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, ID.IDAsInt) };
                        using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDrug_GetDispensableDrugs", parms[0], null))
                        {
                            foreach (System.Data.DataRow row in dt.Rows)
                            {
                                // Each row carries its full univid as text, which identifies the
                                // cached object.
                                UnivID univID = new UnivID(System.Convert.ToString(row["univid"]));
                                DispensableDrug obj = (DispensableDrug)BrimeDex.APIShared.Cache.GetCache(DispensableDrug.UnividType).GetItem(univID);
                                if (obj == null)
                                {
                                    obj = new DispensableDrug(row);
                                    BrimeDex.APIShared.Cache.GetCache(DispensableDrug.UnividType).Put(obj);
                                }
                                dispensableDrugs.Add(obj);
                            }
                            // Set only after every row is added, so if the query or a row throws,
                            // the flag stays false and a later call queries again.
                            areDispensableDrugsLoaded = true;
                        }
                    }
                }
            }
            return dispensableDrugs.ToArray();
        }

        /// <summary>
        /// Same once-only load as GetDispensableDrugs, against the DispensableGeneric cache and the
        /// RoutedDrug_GetDispensableGenerics query.
        /// </summary>
        public override DispensableGeneric[] GetDispensableGenerics()
        {
            if (!areDispensableGenericsLoaded)
            {
                lock (dispensableGenerics)
                {
                    if (!areDispensableGenericsLoaded)
                    {
                        DataConnectionSQLParameter[] parms = { new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, ID.IDAsInt) };
                        using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDrug_GetDispensableGenerics", parms[0], null))
                        {
                            foreach (System.Data.DataRow row in dt.Rows)
                            {
                                UnivID univID = new UnivID(System.Convert.ToString(row["univid"]));
                                DispensableGeneric gen = (DispensableGeneric)BrimeDex.APIShared.Cache.GetCache(DispensableGeneric.UnividType).GetItem(univID);
                                if (gen == null)
                                {
                                    gen = new DispensableGeneric(row);
                                    BrimeDex.APIShared.Cache.GetCache(DispensableGeneric.UnividType).Put(gen);
                                }
                                dispensableGenerics.Add(gen);
                            }
                            areDispensableGenericsLoaded = true;
                        }
                    }
                }
            }

            return dispensableGenerics.ToArray();
        }
        #endregion DispensableDrug methods

        /// <summary>
        /// Loads dose form ids once, then resolves them through GetInstances on every call; the
        /// array is sized from Count so CopyTo fills it exactly.
        /// </summary>
        public DosageForm[] GetDoseForms()
        {
            DosageForm[] dfs;
            if (!areDoseFormsLoaded)
            {
                lock (dosageForms)
                {
                    if (!areDoseFormsLoaded)
                    {
                        DataConnectionSQLParameter[] parms = { new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, ID.IDAsInt) };
                        using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDrug_GetDoseForms", parms[0], null))
                        {
                            foreach (System.Data.DataRow row in dt.Rows)
                            {
                                // Column 0 of each row is the dose form's integer id.
                                dosageForms.Add(new UnivID(UnivIDDomain.GALRITIX, DosageForm.UnividType, Utils.GetInt32(row, 0)));
                            }
                            areDoseFormsLoaded = true;
                        }
                    }
                }
            }

            dfs = new DosageForm[dosageForms.Count];
            dosageForms.GetInstances().CopyTo(dfs, 0);
            return dfs;
        }


        /// <summary>
        /// Runs the equivalent-items query with this drug's id bound to both par1 and par2. The
        /// rows are then grouped through SearchCombine, so equivalents share the cache and row
        /// layout of search results.
        /// </summary>
        public RoutedDrug[] GetEquivalentItems()
        {
            if (!areEquivalentItemsLoaded)
            {
                lock (equivalentItems)
                {
                    if (!areEquivalentItemsLoaded)
                    {
                        List<IUnivIDObject> rvs = new List<IUnivIDObject>();

                        List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
                        parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, this.ID.IDAsInt));
                        parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", System.Data.DbType.Int32, this.ID.IDAsInt));

                        using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDrug_GetEquivalentItems", parms, null))
                        {
                            // This member variable is initialized to an empty List<RoutedDrug> when it is declared. GetInstances()
                            // returns the underlying list rather than a copy of it. If I maintain the underlying member variable as
                            // a List<BrimeDex.APIShared.IUnivIDObject>, then I can simply cast it to the desired return type. But doing
                            // the cast in C# for each element of the collection is a significant performance hit, so it makes sense to
                            // keep it as a List<RoutedDrug>. That requires this funky workaround to move all of the underlying list
                            // contents to a new List.
                            equivalentItems = new List<RoutedDrug>(SearchCombine(dt, rvs).Cast<RoutedDrug>());

                            areEquivalentItemsLoaded = true;
                        }
                    }
                }
            }

            // Returns a copy, so callers cannot change the cached list.
            return equivalentItems.ToArray();
        }

        /// <summary>
        /// Same once-only load, reusing cached PackagedDrug objects by univid.
        /// </summary>
        public PackagedDrug[] GetEquivalentPackagedDrugs()
        {
            if (!areEquivalentPackagedDrugsLoaded)
            {
                lock (equivalentPackagedDrugs)
                {
                    if (!areEquivalentPackagedDrugsLoaded)
                    {
                        DataConnectionSQLParameter[] parms = { new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, ID.IDAsInt) };
                        using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDrug_GetEquivalentPackagedDrugs", parms[0], null))
                        {
                            foreach (System.Data.DataRow row in dt.Rows)
                            {
                                UnivID univID = new UnivID(System.Convert.ToString(row["univid"]));
                                PackagedDrug item = (PackagedDrug)BrimeDex.APIShared.Cache.GetCache(PackagedDrug.UnividType).GetItem(univID);
                                if (item == null)
                                {
                                    item = new PackagedDrug(row);
                                    BrimeDex.APIShared.Cache.GetCache(PackagedDrug.UnividType).Put(item);
                                }
                                equivalentPackagedDrugs.Add(item);
                            }
                            areEquivalentPackagedDrugsLoaded = true;
                        }
                    }
                }
            }

            return equivalentPackagedDrugs.ToArray();
        }

        /// <summary>
        /// Groups rows through RoutedGeneric.SearchCombine with its third argument false, and
        /// replaces the routedGenerics list rather than filling it.
        /// </summary>
        public RoutedGeneric[] GetRoutedGenerics()
        {
            if (!areRoutedGenericsLoaded)
            {
                lock (routedGenerics)
                {
                    if (!areRoutedGenericsLoaded)
                    {
                        List<IUnivIDObject> rvs = new List<IUnivIDObject>();
                        DataConnectionSQLParameter[] parms = { new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, ID.IDAsInt) };
                        using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDrug_GetRoutedGenerics", parms[0], null))
                        {
                            // This member variable is initialized to an empty List<RoutedGeneric> when it is declared. GetInstances()
                            // returns the underlying list rather than a copy of it. If I maintain the underlying member variable as
                            // a List<BrimeDex.APIShared.IUnivIDObject>, then I can simply cast it to the desired return type. But doing
                            // the cast in C# for each element of the collection is a significant performance hit, so it makes sense to
                            // keep it as a List<RoutedGeneric>. That requires this funky workaround to move all of the underlying list
                            // contents to a new List.
                            routedGenerics = new List<RoutedGeneric>(RoutedGeneric.SearchCombine(dt, rvs, false).Cast<RoutedGeneric>());

                            areRoutedGenericsLoaded = true;
                        }
                    }
                }
            }

            return routedGenerics.ToArray();
        }

        /// <summary>
        /// The DrugName loader returns a whole id set, which replaces the field; after that, the
        /// set is resolved into DrugName objects on every call.
        /// </summary>
        public DrugName[] GetGenericDrugNames()
        {
            if (!areDrugNamesLoaded)
            {
                lock (genericDrugNames)
                {
                    if (!areDrugNamesLoaded)
                    {
                        genericDrugNames = DrugName.getGenericDrugNames(this.ID);
                        areDrugNamesLoaded = true;
                    }
                }
            }

            DrugName[] dns = new DrugName[genericDrugNames.Count];
            genericDrugNames.GetInstances().CopyTo(dns, 0);
            return dns;
        }

        /// <summary>
        /// Adds the loader's ids to the existing set instead of replacing it, so the lock object
        /// stays the same instance.
        /// </summary>
        public RoutedDrug[] GetReplacementDrugs()
        {
            if (!areReplacementDrugsLoaded)
            {
                lock (replacementItems)
                {
                    if (!areReplacementDrugsLoaded)
                    {
                        replacementItems.AddAll(ReplacementItemLoader.getReplacementItems(ID));
                        areReplacementDrugsLoaded = true;
                    }
                }
            }

            RoutedDrug[] rds = new RoutedDrug[replacementItems.Count];
            replacementItems.GetInstances().CopyTo(rds, 0);
            return rds;
        }


        /// <summary>
        /// routedDoseFormDrugs is replaced with the rows grouped by
        /// RoutedDoseFormDrug.SearchCombine, and the flag is set once the using block has closed.
        /// </summary>
        public RoutedDoseFormDrug[] GetRoutedDoseFormDrugs()
        {
            if (!areRoutedDoseFormDrugsLoaded)
            {
                lock (routedDoseFormDrugs)
                {
                    if (!areRoutedDoseFormDrugsLoaded)
                    {
                        List<IUnivIDObject> rvs = new List<IUnivIDObject>();
                        DataConnectionSQLParameter[] parms = { new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, ID.IDAsInt) };
                        using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDrug_GetRoutedDoseFormDrugs", parms[0], null))
                        {
                            // This member variable is initialized to an empty List<RoutedDoseFormDrug> when it is declared. GetInstances()
                            // returns the underlying list rather than a copy of it. If I maintain the underlying member variable as
                            // a List<BrimeDex.APIShared.IUnivIDObject>, then I can simply cast it to the desired return type. But doing
                            // the cast in C# for each element of the collection is a significant performance hit, so it makes sense to
                            // keep it as a List<RoutedDoseFormDrug>. That requires this funky workaround to move all of the underlying list
                            // contents to a new List.
                            routedDoseFormDrugs = new List<RoutedDoseFormDrug>(RoutedDoseFormDrug.SearchCombine(dt, rvs).Cast<RoutedDoseFormDrug>());
                        }
                        areRoutedDoseFormDrugsLoaded = true;
                    }
                }
            }

            return routedDoseFormDrugs.ToArray();
        }

        /// <summary>
        /// Not cached: every call asks ClinicalIDLoader again for the classes of this drug's
        /// clinical ids.
        /// </summary>
        public DuplicateTherapyClass[] GetDuplicateTherapyClasses()
        {
            return ClinicalIDLoader.getDTClasses(GetClinicalIds());
        }

        /// <summary>
        /// Loads all drug-food records for the clinical ids on each call and keeps those whose
        /// significance code is in sigs. The switch matches the filter's string form. Significant
        /// also admits MoreSignificant and MostSignificant. More significant also admits
        /// MostSignificant. Most significant, or any unmatched text, admits only the filter itself.
        /// </summary>
        public DrugFoodRecord[] GetDrugFoodInteractions(DrugFoodSignificanceCode significanceFilter = null)
        {
            List<DrugFoodSignificanceCode> sigs = new List<DrugFoodSignificanceCode>();
            if (significanceFilter != null)
            {
                sigs.Add(significanceFilter);
                switch (significanceFilter.ToString())
                {
                    case "Most significant":
                        break;
                    case "Significant":
                        sigs.Add(DrugFoodSignificanceCode.MoreSignificant);
                        sigs.Add(DrugFoodSignificanceCode.MostSignificant);
                        break;
                    case "More significant":
                        sigs.Add(DrugFoodSignificanceCode.MostSignificant);
                        break;
                    default:
                        break;
                }
            }
            List<DrugFoodRecord> result = new List<DrugFoodRecord>();
            foreach (var record in ClinicalIDLoader.getDFRecords(GetClinicalIds()))
            {
                // A null filter short-circuits the test, so the empty sigs list never excludes
                // anything and every record is returned.
                if (significanceFilter == null || sigs.Contains(record.SignificanceCode))
                {
                    result.Add(record);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Same once-only cached load as GetEquivalentPackagedDrugs, but from the
        /// RoutedDrug_GetPackagedDrugs query into the separate packagedDrugs list.
        /// </summary>
        public PackagedDrug[] GetPackagedDrugs()
        {
            if (!arePackagedDrugsLoaded)
            {
                lock (packagedDrugs)
                {
                    if (!arePackagedDrugsLoaded)
                    {
                        DataConnectionSQLParameter[] parms = { new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, ID.IDAsInt) };
                        using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDrug_GetPackagedDrugs", parms[0], null))
                        {
                            foreach (System.Data.DataRow row in dt.Rows)
                            {
                                UnivID univID = new UnivID(System.Convert.ToString(row["univid"]));
                                PackagedDrug pd = (PackagedDrug)BrimeDex.APIShared.Cache.GetCache(PackagedDrug.UnividType).GetItem(univID);
                                if (pd == null)
                                {
                                    pd = new PackagedDrug(row);
                                    BrimeDex.APIShared.Cache.GetCache(PackagedDrug.UnividType).Put(pd);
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

        /// <summary>
        /// Keeps records whose severity level equals the filter; a filter whose code value is 2
        /// also admits Contraindication records. A null filter returns every geriatric record for
        /// the clinical ids.
        /// </summary>
        public GeriatricRecord[] GetPrecautionsGeriatric(GeriatricSeverityCode severityFilter = null)
        {
            List<GeriatricSeverityCode> sevs = new List<GeriatricSeverityCode>();
            if (severityFilter != null)
            {
                sevs.Add(severityFilter);
                switch (severityFilter.CodeValue.ToString())
                {
                    case "2":
                        sevs.Add(GeriatricSeverityCode.Contraindication);
                        break;
                    default:
                        break;
                }
            }
            List<GeriatricRecord> result = new List<GeriatricRecord>();
            foreach (var record in ClinicalIDLoader.getGeriatricRecords(GetClinicalIds()))
            {
                if (severityFilter == null || sevs.Contains(record.SeverityLevelCode))
                {
                    result.Add(record);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Code value 3 admits the filter plus Precaution and AbsoluteContraindication, and 2
        /// admits the filter plus AbsoluteContraindication. Code 1, or any other value, admits only
        /// the filter. A null filter keeps every record.
        /// </summary>
        public LactationRecord[] GetPrecautionsLactation(LactationSeverityCode severityFilter = null)
        {
            List<LactationSeverityCode> sevs = new List<LactationSeverityCode>();
            if (severityFilter != null)
            {
                sevs.Add(severityFilter);
                switch (severityFilter.CodeValue.ToString())
                {
                    case "1":
                        break;
                    case "3":
                        sevs.Add(LactationSeverityCode.Precaution);
                        sevs.Add(LactationSeverityCode.AbsoluteContraindication);
                        break;
                    case "2":
                        sevs.Add(LactationSeverityCode.AbsoluteContraindication);
                        break;
                    default:
                        break;
                }
            }
            List<LactationRecord> result = new List<LactationRecord>();
            foreach (var record in ClinicalIDLoader.getLactationRecords(GetClinicalIds()))
            {
                if (severityFilter == null || sevs.Contains(record.SeverityLevelCode))
                {
                    result.Add(record);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Same pattern as lactation: 3 adds SeverePrecaution and Contraindication, 2 adds
        /// Contraindication, and 1 or any other value matches only the filter itself.
        /// </summary>
        public PediatricRecord[] GetPrecautionsPediatric(PediatricSeverityCode severityFilter = null)
        {
            List<PediatricSeverityCode> sevs = new List<PediatricSeverityCode>();
            if (severityFilter != null)
            {
                sevs.Add(severityFilter);
                switch (severityFilter.CodeValue.ToString())
                {
                    case "1":
                        break;
                    case "3":
                        sevs.Add(PediatricSeverityCode.SeverePrecaution);
                        sevs.Add(PediatricSeverityCode.Contraindication);
                        break;
                    case "2":
                        sevs.Add(PediatricSeverityCode.Contraindication);
                        break;
                    default:
                        break;
                }
            }
            List<PediatricRecord> result = new List<PediatricRecord>();
            foreach (var record in ClinicalIDLoader.getPediatricRecords(GetClinicalIds()))
            {
                if (severityFilter == null || sevs.Contains(record.SeverityLevelCode))
                {
                    result.Add(record);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Unlike the other precaution methods, which build the list inline, this one takes its
        /// accepted codes wholly from PregnancySeverityCode.getFilterBySingleCode.
        /// </summary>
        public PregnancyRecord[] GetPrecautionsPregnancy(PregnancySeverityCode severityFilter = null)
        {
            List<PregnancySeverityCode> sevs = new List<PregnancySeverityCode>();
            if (severityFilter != null)
            {
                sevs = PregnancySeverityCode.getFilterBySingleCode(severityFilter);
            }
            List<PregnancyRecord> result = new List<PregnancyRecord>();
            foreach (var record in ClinicalIDLoader.getPregnancyRecords(GetClinicalIds()))
            {
                if (severityFilter == null || sevs.Contains(record.SeverityLevelCode))
                {
                    result.Add(record);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Uses Count == 0 as the loaded marker instead of a flag, so a drug whose loader returns
        /// an empty list queries again on each call; the loaded list replaces the field.
        /// </summary>
        private volatile List<DrugDrugLink> drugDrugLinks = new List<DrugDrugLink>();
        public DrugDrugLink[] GetDrugDrugLinks()
        {
            if (drugDrugLinks.Count == 0)
            {
                lock (drugDrugLinks)
                {
                    if (drugDrugLinks.Count == 0)
                    {
                        drugDrugLinks = ClinicalIDLoader.loadDrugDrugLinks(this.ID);
                    }
                }
            }
            return drugDrugLinks.ToArray();
        }

        /// <summary>
        /// Same count-based lazy load as drugDrugLinks, for the inactive links.
        /// </summary>
        private volatile List<DrugDrugLink> inactiveDrugDrugLinks = new List<DrugDrugLink>();
        public DrugDrugLink[] GetDrugDrugInactiveLinks()
        {
            if (inactiveDrugDrugLinks.Count == 0)
            {
                lock (inactiveDrugDrugLinks)
                {
                    if (inactiveDrugDrugLinks.Count == 0)
                    {
                        inactiveDrugDrugLinks = ClinicalIDLoader.loadDrugDrugInactiveLinks(this.ID);
                    }
                }
            }
            return inactiveDrugDrugLinks.ToArray();
        }

        /// <summary>
        /// Comes straight from the row column read at construction; no query is run.
        /// </summary>
        public bool HasEquivalentPackagedDrugs
        {
            get { return hasEquivPackagedDrugsInd; }
        }

        #region CustomIndications
        /// <summary>
        /// Loads the routed generics if needed, collects their integer ids, and passes them with
        /// the optional category to the overload that takes an id list.
        /// </summary>
        public BrimeDex.DIF4.Screening.CustomIndicationRecord[] GetCustomIndications(string category = null)
        {
            List<int> genericIdList = new List<int>();
            foreach (RoutedGeneric rg in this.GetRoutedGenerics())
            {
                genericIdList.Add(rg.ID.IDAsInt);
            }
            return GetCustomIndications(genericIdList, category);
        }
        #endregion CustomIndications

        #endregion Methods

        public override Interoperability.FDBHL7ObjectIdentifierType HL7ObjectIdentifierType
        {
            get
            {
                //Routed drugs aren't meant to be communicated.
                return null;
            }
        }
        #region Factory
        /// <summary>
        /// Creates RoutedDrug objects for the registered type: single loads by UnivID, plain text
        /// searches and phonetic searches, with every multi-row search result passed through
        /// RoutedDrug.SearchCombine.
        /// </summary>
        private sealed class Factory : UnivIDObjectFactorySearchable
        {
            #region UnivIDObjectFactory members
            public override UnivIDDomain UnivIDDomain { get { return UnivIDDomain.GALRITIX; } }

            /// <summary>
            /// Returns null for an id from another domain, or when the load query finds no rows. On
            /// a cache miss, every row is scanned for distinct generic pairs, while the object
            /// itself is built from the first row.
            /// </summary>
            public override IUnivIDObject GetInstance(UnivID univID)
            {
                if (!univID.Domain.Equals(this.UnivIDDomain))
                {
                    return null;
                }

                RoutedDrug drug = (RoutedDrug)RoutedDrug.getCache().GetItem(univID);
                if (drug == null)
                {
                    DataConnectionSQLParameter[] parms = { new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, univID.IDAsInt) };
                    using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDrug_Load", parms[0], null))
                    {
                        if (dt.Rows.Count > 0)
                        {
                            // Get generic drug IDs and generic drug descriptions if drug has equivalent generic NDCs
                            Dictionary<string, string> generics = new Dictionary<string, string>();

                            foreach (System.Data.DataRow row in dt.Rows)
                            {
                                if (Utils.GetString(row, "gen_mnid") != null && !generics.ContainsKey(Utils.GetString(row, "gen_mnid")))
                                {
                                    generics.Add(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));
                                }
                            }

                            // Uses Put rather than the PutLazy of SearchCombine; the assignment
                            // inside the call also sets the drug that is returned.
                            RoutedDrug.getCache().Put(drug = new RoutedDrug(dt.Rows[0], generics));
                        }
                    }
                }
                return drug;
            }

            protected override IUnivIDObject[] SearchEquals(SearchableText text)
            {
                // Exact match: the text is bound as par1, and = is passed as the operator for the
                // shared RoutedDrug_Search query.
                var parm1 = new DataConnectionSQLParameter("par1", System.Data.DbType.String, text.ToString());
                IUnivIDObject[] rds = processSearchResults(parm1, "=");
                return rds;
            }

            protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
            {
                // Prefix match: StartsWithSql builds the pattern with % as the wildcard, and the
                // operator becomes like.
                var parm1 = new DataConnectionSQLParameter("par1", System.Data.DbType.String, text.StartsWithSql('%'));
                IUnivIDObject[] rds = processSearchResults(parm1, "like");
                return rds;
            }

            protected override IUnivIDObject[] SearchContains(SearchableText text)
            {
                // Substring match: ContainsSql wraps the text with % wildcards for a like
                // comparison.
                var parm1 = new DataConnectionSQLParameter("par1", System.Data.DbType.String, text.ContainsSql('%'));
                IUnivIDObject[] rds = processSearchResults(parm1, "like");
                return rds;
            }

            /// <summary>
            /// Reads the stored SQL text and formats the exhaustive clause over b.descsearch into
            /// its placeholder before running it.
            /// </summary>
            protected override IUnivIDObject[] SearchExhaustive(SearchableText text)
            {
                List<IUnivIDObject> rvs = new List<IUnivIDObject>();
                string sql = Utilities.GetSQLText("RoutedDrug_Search_Exhaustive");
                sql = string.Format(sql, text.ExhaustiveSql('%', "b.descsearch"));
                using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDrug_Search_Exhaustive", sql))
                {
                    return RoutedDrug.SearchCombine(dt, rvs);
                }
            }

            /// <summary>
            /// Shared by the equals, starts-with and contains searches: the operator text goes to
            /// ExecuteSQL with the parameter, and the grouped results are narrowed to a RoutedDrug
            /// array.
            /// </summary>
            private RoutedDrug[] processSearchResults(DataConnectionSQLParameter parm1, string searchOperator)
            {
                List<IUnivIDObject> rvs = new List<IUnivIDObject>();
                using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDrug_Search", parm1, searchOperator))
                {
                    return new List<RoutedDrug>(RoutedDrug.SearchCombine(dt, rvs).Cast<RoutedDrug>()).ToArray();
                }
            }


            /// <summary>
            /// The four metaphone overrides differ only in the SearchMethod they pass to
            /// searchMetaphone.
            /// </summary>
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
            /// Builds a where clause over altdescsearch for the chosen method and formats it into
            /// the RoutedDrugPhonetic_Search SQL text. A metaphone that is not meaningful runs no
            /// query and yields an empty array. A method matching none of the four branches leaves
            /// the clause empty.
            /// </summary>
            private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
            {
                List<IUnivIDObject> rvs = new List<IUnivIDObject>();
                if (metaphone.IsMeaningful)
                {
                    // Create where-clause based on search method
                    string where = "";
                    if (searchMethod.Equals(SearchMethod.TextEquals))
                    {
                        where = string.Format("altdescsearch = '{0}'", metaphone.ToString());
                    }
                    else if (searchMethod.Equals(SearchMethod.StartsWith))
                    {
                        where = string.Format("altdescsearch like '{0}'", metaphone.StartsWithSql('%'));
                    }
                    else if (searchMethod.Equals(SearchMethod.Contains))
                    {
                        where = string.Format("altdescsearch like '{0}'", metaphone.ContainsSql('%'));
                    }
                    else if (searchMethod.Equals(SearchMethod.Exhaustive))
                    {
                        where = metaphone.ExhaustiveSql('%', "altdescsearch");
                    }

                    string sql = Utilities.GetSQLText("RoutedDrugPhonetic_Search");
                    // The stored SQL text's placeholder receives the where clause before
                    // execution, and the rows are grouped by SearchCombine.
                    using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("RoutedDrugPhonetic_Search", string.Format(sql, where)))
                    {
                        return RoutedDrug.SearchCombine(dt, rvs);
                    }
                }
                return rvs.ToArray();
            }
            #endregion
        }
        #endregion Factory
    }
}
