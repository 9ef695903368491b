/*
 * Models one dispensable generic drug concept: a database row becomes an object that keeps its
 * scalar columns and loads related data only when first asked for. Related data includes
 * ingredients, packaged drugs, dispensable drugs, brand names, counseling messages, label
 * warnings, drug-drug links and clinical-quantity units, mostly guarded by a lock and a second
 * check of a loaded flag or empty list. The nested Factory returns cached instances or runs the
 * load query and caches the result. Its search methods wrap each matching row in a per-row copy
 * that carries the matched search term. Equality, hashing and ordering include that term, so one
 * concept found under two names gives two distinct objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core.Interoperability;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Screening;
using BrimeDex.DIF4.Screening.Dosing;


namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Dosing, screening and precaution lookups are passed on to the dosing module or to loaders
    /// keyed by this concept's clinical IDs. The three dispensing costs are read from configuration
    /// once, in the static constructor, and are shared by every instance.
    /// </summary>
    [Serializable]
    public sealed class DispensableGeneric : GALRITIXDrugConceptBase, IComparable, IComparable<DispensableGeneric>, IHasPackagedDrug, IHasIngredients, INameTypeCode, BrimeDex.DIF4.Screening.IScreenableAllergen, IScreenableDrug, IDispensable
    {
        /// <summary>
        /// Column positions in rows from the load and search queries. The row constructor reads
        /// some columns through these constants and others through the same numbers written as
        /// literals (2, 3, 4, 5, 6, 9). Changing a constant here does not move those literal reads.
        /// </summary>
        private const int FLD_GCNSEQNO = 0;
        private const int FLD_DESCRIPTION = 1;
        private const int FLD_RTID = 2;
        private const int FLD_DFID = 3;
        private const int FLD_STRENGTHDESC = 4;
        private const int FLD_STRENGTHABBREV = 5;
        private const int FLD_RTDFGENID = 6;
        private const int FLD_RTGENID = 7;
        private const int FLD_HICLSEQNO = 8;
        private const int FLD_GENSPECDRUGCODE = 9;
        private const int FLD_GENERICMEDID = 10;
        private const int FLD_SINGLEINGREDIENTIND = 11;
        private const int FLD_MEDICALDEVICEIND = 12;
        private const int FLD_PIECECOUNT = 13;
        private const int FLD_PIECECOUNTSOURCECODE = 14;
        private const int FLD_STATUSCODE = 15;
        private const int FLD_HASPACKAGEDDRUGS = 16;
        private const int FLD_SEARCHTEXT = 17;

        /// <summary>
        /// Columns 18 to 20 are read only by the Factory's ordinal-based search methods, to build
        /// the GenericDrugConceptSearchTerm attached to each result copy.
        /// </summary>
        private const int FLD_NAMETYPECODE = 18;
        private const int FLD_REGIONCODE = 19;
        private const int FLD_SEARCHTEXT_SEQNUMBER = 20;

        /// <summary>
        /// A static field initializer runs before the static constructor body, so UnividType is
        /// already set when that body registers the cache for it. The Factory passed here is what
        /// turns a UnivID into an instance.
        /// </summary>
        public static readonly UnivIDTypeSearchable UnividType = UnivIDTypeSearchable.Register("DISPGEN", "Dispensable Generic", true, false, new Factory());

        /// <summary>
        /// Holds only the ID from column 6; the RoutedDoseFormGeneric property resolves it on every
        /// access, so no object reference is kept.
        /// </summary>
        private int routedDoseFormGenericID = new int();

        // These are here for caching purposes to avoid lookup with each query execution
        private int pieceCount = new int();
        /// <summary>
        /// Starts as an empty string. Both constructors overwrite it, as they do the other cached
        /// scalars below.
        /// </summary>
        private string pieceCountSourceCode = new string(new char[0]);
        private int clinicalRoute = new int();
        private int doseForm = new int();
        private string genderSpecDrugCode = new string(new char[0]);
        /// <summary>
        /// Stays null when both strength columns (4 and 5) are empty. Otherwise it holds whichever
        /// of them is present, with column 4 taking the long-description slot.
        /// </summary>
        private Multistring strengthDescription ;
        private int genericMedID = new int();

        // lazy loaded (via property)
        private volatile MeasuredAmount strength;
        // lazy loaded (via property)
        private volatile IngredientStrengthTypeCode strengthTypeCode;
        /// <summary>
        /// Filled together with strength and strengthTypeCode by SetStrengthFromIngredientStrength.
        /// A null strengthTypeCode is what marks all three as not yet loaded.
        /// </summary>
        private volatile IHICSeqNo strengthIngredient;

        /// <summary>
        /// Null for instances built from a load row. Only the private copy constructor, used by the
        /// search methods, sets it, and it then takes part in Equals, CompareTo, GetHashCode,
        /// ToString and NameTypeCode.
        /// </summary>
        private volatile GenericDrugConceptSearchTerm searchTerm = null;

        /// <summary>
        /// Static, so one lock serializes GetClinicalQuantityUnitsOfMeasure across every instance,
        /// not just calls on the same object.
        /// </summary>
        private static object cqUomLock = new object();

        private volatile List<ExternalVocabularyGALRITIXAssociated> externalVocabularyGALRITIXAssociated = new List<ExternalVocabularyGALRITIXAssociated>();
        private volatile List<Classification> classifications = new List<Classification>();
        private volatile Dictionary<string, List<LabelWarning>> labelWarnings = new Dictionary<string, List<LabelWarning>>();
        private volatile List<DrugAllergyLink> drugAllergyLinks = new List<DrugAllergyLink>();


        /// <summary>
        /// If a setting is missing or fails to parse, TryParse returns false and that cost falls
        /// back to its default: 1.00 for item, 2.00 for accessing, 3.00 for split. For example, an
        /// unreadable split setting gives SplitCost 3.00 for every instance.
        /// </summary>
        static DispensableGeneric()
        {
            // Add to the DispCache
            Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));

            if (!decimal.TryParse(Config.GetSetting("GALRITIX_DISPENSING_COST_ITEM"), out GALRITIXDispensingCostItem))
                GALRITIXDispensingCostItem = 1.00m;
            if (!decimal.TryParse(Config.GetSetting("GALRITIX_DISPENSING_COST_ACCESSING"), out GALRITIXDispensingCostAccessing))
                GALRITIXDispensingCostAccessing = 2.00m;
            if (!decimal.TryParse(Config.GetSetting("GALRITIX_DISPENSING_COST_SPLIT"), out GALRITIXDispensingCostSplit))
                GALRITIXDispensingCostSplit= 3.00m;
        }
        
        /// <summary>
        /// Builds the object from one row of the load or search query. Indicators, status and IDs
        /// are copied into fields here, so later property reads need no database access. Lookups by
        /// ID, such as route or dose form, happen on each property read instead.
        /// </summary>
        internal DispensableGeneric(DataRow row)
            : base(UnividType, row, UnividType)
        {
            singleIngredientInd = Utils.GetIndicator(row, FLD_SINGLEINGREDIENTIND);
            medicalDeviceInd = Utils.GetIndicator(row, FLD_MEDICALDEVICEIND);
            statusCodeValue = Utils.GetString(row, FLD_STATUSCODE);
            routedDoseFormGenericID = Utils.GetInt32(row, 6);
            clinicalRoute = Utils.GetInt32(row, 2);
            doseForm = Utils.GetInt32(row, 3);
            genderSpecDrugCode = Utils.GetString(row, 9);
            genericMedID = Utils.GetInt32(row, FLD_GENERICMEDID);

            // The two strength columns merge into one Multistring. With column 4 "500 MG" and
            // column 5 "500MG", the first becomes the long entry and the second is added as a
            // short entry. With column 4 empty, "500MG" becomes the long entry instead.
            string strDescInsert;
            strDescInsert = Utils.GetString(row, 4);
            if (!string.IsNullOrEmpty(strDescInsert))
                strengthDescription = new Multistring(strDescInsert, Utilities.APILocale, false, MultistringType.LongDescription);
            strDescInsert = Utils.GetString(row, 5);
            if (!string.IsNullOrEmpty(strDescInsert))
            {
                if (strengthDescription == null)
                    strengthDescription = new Multistring(strDescInsert, Utilities.APILocale, false, MultistringType.LongDescription);
                else
                    strengthDescription.AddEntry(strDescInsert, Utilities.APILocale, false, MultistringType.ShortDescription);
            }

            // Piece count source code is kept as a raw string and turned into a code object by the
            // PieceCountSourceCode property.
            pieceCount = Utils.GetInt32(row, FLD_PIECECOUNT);
            pieceCountSourceCode = Utils.GetString(row, FLD_PIECECOUNTSOURCECODE);
            hasPackagedDrugsInd = Utils.GetIndicator(row, FLD_HASPACKAGEDDRUGS);
            // Must be assigned before addFlattenedExtProps on the next line, which reads it to
            // decide whether to add an extended property.
            ConsumerAvailabilityCode = GALRITIXCode.GetInstance(101, Utils.GetString(row, "consumeravailabilitycode"));
            addFlattenedExtProps();
            ExtendedPropertiesSQL = "DispensableGeneric_GetExtendedProperties";
            // Reads named columns gen_mnid and gen_mndescription, so any query feeding this
            // constructor must return them alongside the ordinal columns.
            loadGenericDrugIDandDescription(Utils.GetString(row, "gen_mnid"), Utils.GetString(row,"gen_mndescription"));
        }

        /// <summary>
        /// Copies a cached instance and attaches the search term that matched. Strength,
        /// description and clinical IDs are shared by reference. The brand-name list is shared only
        /// if it is already loaded; otherwise the copy gets its own empty list and loads
        /// separately. Fields not set here, such as ingredientStrengths, drugDrugLinks and the
        /// counseling messages, start empty, so the copy queries them itself. addFlattenedExtProps
        /// is not called here.
        /// </summary>
        private DispensableGeneric(DispensableGeneric item, GenericDrugConceptSearchTerm term)
            : base(item.ID, item.Description, UnividType)
        {
            this.singleIngredientInd = item.IsSingleIngredient;
            this.medicalDeviceInd = item.IsMedicalDevice;
            this.statusCodeValue = item.statusCodeValue;
            this.clinicalIDs = item.clinicalIDs;
            this.clinicalRoute = item.clinicalRoute;
            this.doseForm = item.doseForm;
            this.genderSpecDrugCode = item.genderSpecDrugCode;
            this.genericMedID = item.genericMedID;
            this.pieceCount = item.pieceCount;
            this.pieceCountSourceCode = item.pieceCountSourceCode;
            this.routedDoseFormGenericID = item.routedDoseFormGenericID;
            this.searchTerm = term;
            this.areBrandNamesLoaded = item.areBrandNamesLoaded;
            this.searchTerms = this.areBrandNamesLoaded ? item.searchTerms : new List<GenericDrugConceptSearchTerm>();
            this.strength = item.strength;
            this.strengthDescription = item.strengthDescription;
            this.strengthIngredient = item.strengthIngredient;
            this.strengthTypeCode = item.strengthTypeCode;
            this.hasPackagedDrugsInd = item.hasPackagedDrugsInd;
            this.ConsumerAvailabilityCode = item.ConsumerAvailabilityCode;
            // Wraps the source's generic drug IDs in a new list, so adding to the copy's list does
            // not change the original's.
            SetGenericDrugIDAndDescription(new List<ConceptIDAndDescription>(item.GetGenericDrugIDAndDescription()));
            ExtendedPropertiesSQL = "DispensableGeneric_GetExtendedProperties";
        }
        /// <summary>
        /// Exposes the consumer availability code value as an extended property with the fixed
        /// numbers 9000 and 1. Nothing is added when the code is null.
        /// </summary>
        private void addFlattenedExtProps()
        {
            if (this.ConsumerAvailabilityCode != null) ExtendedProperties.Add(new ExtendedProperty(this.ID, 9000, 1,
                new BrimeDex.APIShared.Multistring(this.ConsumerAvailabilityCode.CodeValue)));

        }
        /// <summary>
        /// A null input gives an empty list. Any element that is not a DispensableGeneric throws
        /// InvalidCastException at the cast.
        /// </summary>
        internal static List<DispensableGeneric> toTypedList(List<IUnivIDObject> items)
        {
            List<DispensableGeneric> l = new List<DispensableGeneric>();
            if (items != null)
                foreach (IUnivIDObject u in items)
                    l.Add((DispensableGeneric)u);
            return l;
        }

        internal static ICache getCache()
        {
            return Cache.GetCache(UnividType);
        }

        /// <summary>
        /// Results are cached under "DISPGEN+&lt;id&gt;" in the clinical-quantity cache. The static
        /// lock lets only one caller run the query. Rows are grouped by consecutive (medid,
        /// medidsn) pairs, and each group becomes one unit carrying all its packaged drugs. Rows
        /// (10,1,pA), (10,1,pB), (11,1,pC) give two units: medid 10 with [pA, pB] and medid 11 with
        /// [pC]. Equal pairs must arrive adjacent; a pair split by another pair gives a separate
        /// unit for each run.
        /// </summary>
        public ClinicalQuantityUnitOfMeasure[] GetClinicalQuantityUnitsOfMeasure()
        {
            lock (cqUomLock)
            {
                string key = "DISPGEN" + "+" + this.ID.ID;
                ClinicalQuantityUnitOfMeasure[] item = Cache.GetCache(ClinicalQuantityUnitOfMeasure.CACHE_TYPE).GetItem(key) as ClinicalQuantityUnitOfMeasure[];
                if (item == null)
                {
                    // Load the data from the DB
                    DataConnectionSQLParameter param1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                    using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableGeneric_ClinicalQuantityUOM", param1))
                    {
                        List<ClinicalQuantityUnitOfMeasure> q = new List<ClinicalQuantityUnitOfMeasure>();


                        // A MEDID of 0 means no group has been started yet. These locals hold the
                        // current group's values until a key change or the end of the rows flushes
                        // them.
                        int MEDID = 0;
                        int MEDIDSN = 0;
                        Decimal CLNQTYSUBUNITQTY = 0.0m;
                        String CLNQTYSUBUOMDESC = "";
                        string CLNQTYPKGDESC = "";
                        string CLNQTYDESC = "";
                        decimal ERXQTY = 0.0m;
                        string ERXSCRIPTUOMDESC = "";
                        string ERXSCRIPTPOTUNITCD = "";
                        List<PackagedDrug> pList = new List<PackagedDrug>();

                        foreach (DataRow r in table.Rows)
                        {

                            // First row: start the first group from its columns.
                            if (MEDID == 0)
                            {
                                MEDID = Utils.GetInt32(r,"medid");
                                MEDIDSN = Utils.GetInt32(r, "medidsn");
                                CLNQTYSUBUNITQTY = Utils.GetDecimal(r, "clnqtysubunitqty");
                                CLNQTYSUBUOMDESC = Utils.GetString(r, "clnqtysubuomdesc");
                                CLNQTYPKGDESC = Utils.GetString(r, "clnqtypkgdesc");
                                CLNQTYDESC = Utils.GetString(r, "clnqtydesc");
                                ERXQTY = Utils.GetDecimal(r, "erxqty");
                                ERXSCRIPTUOMDESC = Utils.GetString(r, "erxscriptuomdesc");
                                ERXSCRIPTPOTUNITCD = Utils.GetString(r, "erxscriptpotunitcd");
                                pList.Add(PackagedDrug.GetInstance(Utils.GetString(r, "pdid")));
                            }
                            else if (MEDID != Utils.GetInt32(r, "medid") || MEDIDSN != Utils.GetInt32(r, "medidsn"))
                            {

                                q.Add(new ClinicalQuantityUnitOfMeasure(DispensableDrug.GetInstance(MEDID), CLNQTYSUBUNITQTY, CLNQTYSUBUOMDESC, CLNQTYPKGDESC, CLNQTYDESC, ERXQTY, ERXSCRIPTUOMDESC, ERXSCRIPTPOTUNITCD, pList));
                                MEDID = Utils.GetInt32(r, "medid");
                                MEDIDSN = Utils.GetInt32(r, "medidsn");
                                CLNQTYSUBUNITQTY = Utils.GetDecimal(r, "clnqtysubunitqty");
                                CLNQTYSUBUOMDESC = Utils.GetString(r, "clnqtysubuomdesc");
                                CLNQTYPKGDESC = Utils.GetString(r, "clnqtypkgdesc");
                                CLNQTYDESC = Utils.GetString(r, "clnqtydesc");
                                ERXQTY = Utils.GetDecimal(r, "erxqty");
                                ERXSCRIPTUOMDESC = Utils.GetString(r, "erxscriptuomdesc");
                                ERXSCRIPTPOTUNITCD = Utils.GetString(r, "erxscriptpotunitcd");
                                pList = new List<PackagedDrug>();
                                pList.Add(PackagedDrug.GetInstance(Utils.GetString(r, "pdid")));

                            }
                            else
                            {
                                
                                // Same key as the current group: only the packaged drug is added;
                                // the other columns are taken from the group's first row.
                                pList.Add(PackagedDrug.GetInstance(Utils.GetString(r, "pdid")));

                            }

                        }
                        // Emits the last group, which the loop never flushes. With no rows MEDID
                        // stays 0 and nothing is added.
                        if (MEDID != 0) q.Add(new ClinicalQuantityUnitOfMeasure(DispensableDrug.GetInstance(MEDID), CLNQTYSUBUNITQTY, CLNQTYSUBUOMDESC, CLNQTYPKGDESC, CLNQTYDESC, ERXQTY, ERXSCRIPTUOMDESC, ERXSCRIPTPOTUNITCD, pList));
                        // An empty result is stored as a zero-length array. Because that is
                        // non-null, a later cache hit is not mistaken for a miss.
                        item = q.ToArray();
                        Cache.GetCache(ClinicalQuantityUnitOfMeasure.CACHE_TYPE).Put(key, item);
                    }
                }
                return item;
            }
        }

        /// <summary>
        /// Looks the instance up through the base CodeDescription registry for this type. The cast
        /// throws if that returns an object of another type.
        /// </summary>
        public static DispensableGeneric GetInstance(int id)
        {
            return (DispensableGeneric)CodeDescription.GetInstance(UnividType, id);
        }

        /// <summary>
        /// Same lookup as GetInstance, but through CodeDescription.GetInstanceX.
        /// </summary>
        public static DispensableGeneric GetInstanceX(int id)
        {
            return (DispensableGeneric)CodeDescription.GetInstanceX(UnividType, id);
        }


        /// <summary>
        /// Resolves the stored generic MEDID to a DispensableDrug on every access; nothing is
        /// cached in this object.
        /// </summary>
        public DispensableDrug GenericDispensableDrug
        {
            get {
                return DispensableDrug.GetInstance(genericMedID);
            }
        }

        /// <summary>
        /// This concept is its own only dispensable generic, so the result is a one-element array
        /// holding this instance.
        /// </summary>
        public override DispensableGeneric[] GetDispensableGenerics()
        {
            return new List<DispensableGeneric> { this }.ToArray();
        }

        public int PieceCount
        {
            get { return pieceCount; }
        }

        public CodeDescription PieceCountSourceCode
        {
            get
            {
                // Resolves the raw source code string against code table 142 on each read.
                return GALRITIXCode.GetInstance(142, pieceCountSourceCode);
            }
        }

        public Multistring StrengthDescription
        {
            get { return strengthDescription; }
        }

        /// <summary>
        /// A search copy reports its matched term's name type. Otherwise the branded-generic loader
        /// decides between Both and GenericName, using the ID and description. The search methods
        /// check this value for Both when filling their collapse list.
        /// </summary>
        public override DrugNameTypeCode NameTypeCode
        {
            get
            {
                if (SearchTerm != null)
                {
                    return SearchTerm.NameTypeCode;
                }
                else
                {
                    if (IsBrandedGenericNameTypeCodeLoader.isBrandedGenericDrug(this.ID, this.Description.ToString()))
                    {
                        return DrugNameTypeCode.Both;
                    }
                    return DrugNameTypeCode.GenericName;
                }
            }
        }

        /// <summary>
        /// These three costs are assigned only in the static constructor. ItemCost, AccessCost and
        /// SplitCost therefore return the same values for every instance.
        /// </summary>
        static internal readonly decimal GALRITIXDispensingCostItem;

        public decimal ItemCost
        {
           get { return GALRITIXDispensingCostItem; }
        }

        static internal readonly decimal GALRITIXDispensingCostAccessing;

        public decimal AccessCost
        {
            get { return GALRITIXDispensingCostAccessing; }
        }

        static internal readonly decimal GALRITIXDispensingCostSplit;

        public decimal SplitCost
        {
            get { return GALRITIXDispensingCostSplit; }
        }

        public GALRITIXCode ConsumerAvailabilityCode {get; private set; }

        /// <summary>
        /// With no ingredient given, the single strength is returned only when exactly one exists;
        /// zero or several give null. With an ingredient, the first strength whose NDDFHICSeqNo
        /// equals it is returned, else null. For strengths A (HIC 1) and B (HIC 2): ingredient HIC
        /// 2 gives B, and null gives null because there are two.
        /// </summary>
        public IngredientStrength GetNDDFIngredientStrength(IHICSeqNo ingredient)
        {
                IngredientStrength[] strengths = GetNDDFIngredientStrength();

                if (ingredient == null && strengths.Length == 1)
                {
                    return strengths[0];
                }
                else if (ingredient == null)  // if source.Length > 0 return null. Indeterminant case.
                {
                    return null;
                }
                else  // loop through options and assign source.
                {
                    for (int x = 0; x < strengths.Length; x++)
                    {
                        if (strengths[x].NDDFHICSeqNo != null && ingredient.Equals(strengths[x].NDDFHICSeqNo))
                        {
                            return strengths[x];
                        }
                    }
                }

            return null;
        }

        /// <summary>
        /// An empty list means not loaded. A concept with no strength rows therefore runs the query
        /// again on every call.
        /// </summary>
        private volatile List<IngredientStrength> ingredientStrengths = new List<IngredientStrength>();
        /// <summary>
        /// The query runs before the lock is taken; inside the lock a second count check keeps
        /// whichever list was stored first. Callers get a new array, so they cannot change the
        /// cached list.
        /// </summary>
        public IngredientStrength[] GetNDDFIngredientStrength()
        {
            if (ingredientStrengths.Count == 0)
                {                    
                    DataConnectionSQLParameter param1 = new DataConnectionSQLParameter("par1", DbType.Int32, this.ID.IDAsInt);
                    using(DataTable table=DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableGeneric_GetIngredientStrengths", param1))
                    lock(ingredientStrengths)
                    if (ingredientStrengths.Count == 0)
                        ingredientStrengths = Utilities.GetIngredientStrengthFromDataRow(table.Rows);
                }
            return ingredientStrengths.ToArray();
        }

        /// <summary>
        /// Reading StrengthTypeCode is done only for its side effect: it runs the lazy load that
        /// fills strength.
        /// </summary>
        public MeasuredAmount Strength
        {
            get
            {
                if (StrengthTypeCode == null) { }   // lazy loads
                return strength;
            }
        }

        /// <summary>
        /// Set from element 3 of the helper's result in SetStrengthFromIngredientStrength; null
        /// when the helper gives none.
        /// </summary>
        [Obsolete("This property is not recommended for use.")]
        public MeasuredAmount StrengthRangeMin { get; private set;}

        [Obsolete("This property is not recommended for use.")]
        public MeasuredAmount StrengthRangeMax { get; private set; }

        /// <summary>
        /// On first read this calls the loader with no ingredient. The second argument is the
        /// still-null field, so no type code is requested. If the helper returns a null type code,
        /// every later read repeats the load.
        /// </summary>
        public IngredientStrengthTypeCode StrengthTypeCode
        {
            get
            {
                if (strengthTypeCode == null)
                    SetStrengthFromIngredientStrength(null, strengthTypeCode);

                return strengthTypeCode;
            }
        }

        public IHICSeqNo StrengthIngredient
        {
            get
            {
                if (StrengthTypeCode == null) { }   // lazy loads
                return strengthIngredient;
            }
        }

        /// <summary>
        /// The helper's result is read by position: 0 strength, 1 type code, 2 ingredient, 3 range
        /// minimum, 4 range maximum. Element 2 is cast to Ingredient, and a null element clears the
        /// matching field. Calling this again overwrites all five values.
        /// </summary>
        internal void SetStrengthFromIngredientStrength(IHICSeqNo ingredient, IngredientStrengthTypeCode typeCodeToFind)
        {
            object[] o = Utilities.GetMostAppropiateNDDFIngredientStrength(this, typeCodeToFind, ingredient);
            this.strength = (o[0] != null) ? (MeasuredAmount)o[0] : null;
            this.strengthTypeCode = (IngredientStrengthTypeCode)o[1];
            this.strengthIngredient = (o[2] != null) ? (Ingredient)o[2] : null;
            this.StrengthRangeMin = (o[3] != null) ? (MeasuredAmount)o[3] : null;
            this.StrengthRangeMax = (o[4] != null) ? (MeasuredAmount)o[4] : null;
        }

        /// <summary>
        /// Items that share a routed dose form generic compare as one group key.
        /// </summary>
        public object GroupBy()
        {
             return this.RoutedDoseFormGeneric;
        }

        /// <summary>
        /// Resolves the stored dose form ID on each read, through DosageForm.GetInstanceX.
        /// </summary>
        public BrimeDex.APIShared.Content.DosageForm DoseForm
        {
            get
            {
                return BrimeDex.APIShared.Content.DosageForm.GetInstanceX(doseForm);
            }
        }

        public GenderSpecificDrugCode GenderSpecificDrugGALRITIXCode
        {
            get
            {
                // Resolves the stored gender-specific code string on each read.
                return GenderSpecificDrugCode.GetInstance(genderSpecDrugCode);
            }
        }

        public ClinicalRoute Route
        {
            get
            {
                // Resolves the stored route ID on each read.
                return ClinicalRoute.GetInstance(clinicalRoute);
            }
        }

        public RoutedDoseFormGeneric RoutedDoseFormGeneric
        {
            get
            {
                // Resolves routedDoseFormGenericID on each read; ToString and GetCustomIndications
                // go through this to reach the routed generic.
                return BrimeDex.DIF4.Core.RoutedDoseFormGeneric.GetInstance(routedDoseFormGenericID);
            }
        }

        ///<summary>
        ///Returns the search term used to arrive at this concept (if applicable)
        /// </summary>
        public GenericDrugConceptSearchTerm SearchTerm
        {
            get
            {
                return searchTerm;
            }
        }

        public override string ToString()
        {
            // Shows the matched term only when it differs from the description, ignoring case. A
            // term "FooBrand" on a concept described "foo 10 mg tablet" displays as "FooBrand
            // (<generic drug description>)". A term equal to the description, or no term at all,
            // shows the plain description.
            if ((SearchTerm != null) && (string.Compare(SearchTerm.ToString(), this.Description.ToString(), true) != 0))
                return SearchTerm.ToString() + " (" + RoutedDoseFormGeneric.RoutedGeneric.GenericDrug.Description +")";
            return Description.ToString();
        }

        public int CompareTo(DispensableGeneric obj)
        {
            // The base comparison decides first; the search term only breaks ties between
            // otherwise equal concepts.
            int cmp = base.CompareTo(obj);
            if (cmp != 0)
                return cmp;
            // The == check returns 0 when both refer to the same term, including when both are
            // null. A null term sorts before any non-null term.
            if (this.SearchTerm == obj.SearchTerm)
                return 0;
            if (this.SearchTerm == null && obj.SearchTerm != null)
                return -1;
            return this.SearchTerm.CompareTo(obj.SearchTerm);
        }

        /// <summary>
        /// Tries the cast, then passes to the typed overload, which does the comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            DispensableGeneric obj2 = obj as DispensableGeneric;
            if (obj == null) return false;
            return this.Equals(obj2);
        }

        /// <summary>
        /// Both the base identity and the search term must match. Two copies of one concept found
        /// under different terms are therefore unequal.
        /// </summary>
        public bool Equals(DispensableGeneric obj)
        {
            if (!base.Equals(obj)) return false;
            if (this.SearchTerm == obj.SearchTerm)
                return true;
            if (this.SearchTerm == null && obj.SearchTerm != null)
                return false;
            return this.SearchTerm.Equals(obj.SearchTerm);
        }

        /// <summary>
        /// Hashes the same parts Equals compares, keeping the two consistent. A null search term
        /// adds 0, so an unsearched instance hashes as its ID alone.
        /// </summary>
        public override int GetHashCode()
        {
            int idHash = ID.GetHashCode();
            int stHash = (SearchTerm == null) ? 0 : SearchTerm.GetHashCode();
            return idHash ^ stHash;
        }

        /// <summary>
        /// Loads brand-name links once, under a lock on the shared list with a second check of the
        /// flag. Each row gives an int from column 0 and a string from column 1. The flag is set
        /// only after every row is added. The optional filter is applied on every call by
        /// BrandNameDrugLink.GetDrugInstances, not at load time.
        /// </summary>
        public IUnivIDObject[] GetBrandNameDrugConcepts(GenericDrugConceptSearchTerm searchTermFilter = null)
        {
            if (!areBrandNameDrugConceptsLoaded)
            {
                lock (brandNameDrugConcepts)
                {
                    if (!areBrandNameDrugConceptsLoaded)
                    {
                        DataConnectionSQLParameter param1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableGeneric_GetBrandNameConcepts", param1))
                        {
                            foreach (DataRow r in table.Rows)
                            {
                                brandNameDrugConcepts.Add(new BrandNameDrugLink(Utils.GetInt32(r, 0), Utils.GetString(r, 1)));
                            }
                            areBrandNameDrugConceptsLoaded = true;
                        }
                    }
                }
            }
            return BrandNameDrugLink.GetDrugInstances(brandNameDrugConcepts, searchTermFilter);
        }

        /// <summary>
        /// Each row's univid is first looked up in the PackagedDrug cache; a new object is built
        /// and cached only on a miss. Concepts that share a packaged drug therefore share one
        /// instance.
        /// </summary>
        public PackagedDrug[] GetPackagedDrugs()
        {
            if (!arePackagedDrugsLoaded)
            {
                lock (packagedDrugs)
                {
                    if (!arePackagedDrugsLoaded)
                    {
                        DataConnectionSQLParameter param1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableGeneric_GetPackagedDrugs", param1))
                        {
                            foreach (DataRow r in table.Rows)
                            {
                                UnivID id = new UnivID(Convert.ToString(r["univid"]));
                                PackagedDrug d = (PackagedDrug)Cache.GetCache(PackagedDrug.UnividType).GetItem(id);
                                if (d == null)
                                {
                                    d = new PackagedDrug(r);
                                    Cache.GetCache(PackagedDrug.UnividType).Put(d);
                                }
                                packagedDrugs.Add(d);
                            }
                            arePackagedDrugsLoaded = true;
                        }
                    }
                }
            }
            return packagedDrugs.ToArray();
        }

        /// <summary>
        /// Keyed by language. Replaced as a whole by the loader's dictionary on first use.
        /// </summary>
        private volatile Dictionary<LanguageTypeCode, List<PatientCounselingMessage>> patientCounselingMessages = new Dictionary<LanguageTypeCode, List<PatientCounselingMessage>>();
        bool _cmmLoaded = false;

        /// <summary>
        /// Loads every language's messages once, under the dictionary's lock, and sets the loaded
        /// flag after assigning them. A null language defaults to US English. A language with no
        /// entry gives an empty array. Callers get a new array each time.
        /// </summary>
        public PatientCounselingMessage[] GetPatientCounselingMessages(LanguageTypeCode languagePreference)
        {
            List<PatientCounselingMessage> messages = new List<PatientCounselingMessage>();

            if (!_cmmLoaded)
            {
                lock (patientCounselingMessages)
                {
                    if (!_cmmLoaded)
                    {
                        patientCounselingMessages = PatientCounselingMessageLoader.getPatientCounselingMessages(this.ID);
                    }

                    _cmmLoaded = true;
                }
            }

            if (languagePreference == null) languagePreference = LanguageTypeCode.US_English;

            if (patientCounselingMessages.ContainsKey(languagePreference))
            {
                messages = patientCounselingMessages[languagePreference];
            }

            return messages.ToArray();
        }

        /// <summary>
        /// Same pattern as GetPackagedDrugs: cache lookup by univid first, construct and cache on a
        /// miss, and set the flag only after the loop ends.
        /// </summary>
        public override Ingredient[] GetIngredients()
        {
            if (!areIngredientsLoaded)
            {
                lock (ings)
                {
                    if (!areIngredientsLoaded)
                    {
                        DataConnectionSQLParameter param1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableGeneric_GetIngredients", param1))
                        {
                            foreach (DataRow r in table.Rows)
                            {
                                UnivID id = new UnivID(Convert.ToString(r["univid"]));
                                Ingredient i = (Ingredient)Cache.GetCache(Ingredient.UnividType).GetItem(id);
                                if (i == null)
                                {
                                    i = new Ingredient(r);
                                    Cache.GetCache(Ingredient.UnividType).Put(i);
                                }
                                ings.Add(i);
                            }
                            areIngredientsLoaded = true;
                        }
                    }
                }
            }
            return ings.ToArray();
        }

        /// <summary>
        /// A search copy may share this list with its source once brand names are loaded (see the
        /// copy constructor).
        /// </summary>
        private volatile List<GenericDrugConceptSearchTerm> searchTerms = new List<GenericDrugConceptSearchTerm>();

        /// <summary>
        /// Loads brand search terms once. Columns 0 to 3 give the text, name type, region and
        /// sequence number, in that order.
        /// </summary>
        public GenericDrugConceptSearchTerm[] GetBrandNames()
        {
            if (!areBrandNamesLoaded)
            {
                lock (searchTerms)
                {
                    if (!areBrandNamesLoaded)
                    {
                        DataConnectionSQLParameter param1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableGeneric_GetBrandSearchTerms", param1))
                        {
                            foreach (DataRow r in table.Rows)
                            {
                                searchTerms.Add(new GenericDrugConceptSearchTerm(Utils.GetString(r, 0), Utils.GetString(r, 1), Utils.GetString(r, 2), Utils.GetInt32(r, 3)));
                            }
                            areBrandNamesLoaded = true;
                        }
                    }
                }
            }
            return searchTerms.ToArray();
        }

        /// <summary>
        /// Same pattern as GetPackagedDrugs, backed by the shared DispensableDrug cache.
        /// </summary>
        public DispensableDrug[] GetDispensableDrugs()
        {

            if (!areDispensableDrugsLoaded)
            {
                lock (dispensableDrugs)
                {
                    if (!areDispensableDrugsLoaded)
                    {
                        DataConnectionSQLParameter param1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableGeneric_GetDispensableDrugs", param1))
                        {
                            foreach (DataRow r in table.Rows)
                            {
                                UnivID id = new UnivID(Convert.ToString(r["univid"]));
                                DispensableDrug d = (DispensableDrug)Cache.GetCache(DispensableDrug.UnividType).GetItem(id);
                                if (d == null)
                                {
                                    d = new DispensableDrug(r);
                                    Cache.GetCache(DispensableDrug.UnividType).Put(d);
                                }
                                dispensableDrugs.Add(d);
                            }
                            areDispensableDrugsLoaded = true;
                        }
                    }
                }
            }
            return dispensableDrugs.ToArray();
        }

        public DuplicateTherapyClass[] GetDuplicateTherapyClasses()
        {
            // Goes through this concept's clinical IDs rather than its own ID.
            return ClinicalIDLoader.getDTClasses(GetClinicalIds());
        }

        /// <summary>
        /// Obtains all food records for the current drug, filtered by significance level.
        /// Currently, these include only Drug_Food database records and exclusively use the
        /// significance level field.
        /// </summary>
        public DrugFoodRecord[] GetDrugFoodInteractions(DrugFoodSignificanceCode significanceFilter = null)
        {
            // A filter admits its own level plus any more significant ones, chosen by the filter's
            // display string. "Significant" gives Significant, MoreSignificant and
            // MostSignificant. "More significant" adds MostSignificant. "Most significant", or any
            // other string, matches only itself.
            List<DrugFoodSignificanceCode> filterSet = new List<DrugFoodSignificanceCode>();

            if (significanceFilter != null)
            {
                filterSet.Add(significanceFilter);
                switch (significanceFilter.ToString())
                {
                    case "Most significant":
                        break;
                    case "Significant":
                        filterSet.Add(DrugFoodSignificanceCode.MoreSignificant);
                        filterSet.Add(DrugFoodSignificanceCode.MostSignificant);
                        break;
                    case "More significant":
                        filterSet.Add(DrugFoodSignificanceCode.MostSignificant);
                        break;
                    default:
                        break;
                }
            }

            List<DrugFoodRecord> records = new List<DrugFoodRecord>();
            foreach (DrugFoodRecord rec in ClinicalIDLoader.getDFRecords(GetClinicalIds()))
            {
                // With no filter every record is kept. Otherwise a record is kept only if its
                // significance code is in the set built above.
                if (significanceFilter == null || filterSet.Contains(rec.SignificanceCode))
                {
                    records.Add(rec);
                }
            }
            return records.ToArray();
        }

        /// <summary>
        /// Obtains all geriatric records for the current drug, filtered by significance level.
        /// Currently, these include only Geriatric database records and exclusively use the
        /// significance level field.
        /// </summary>
        public GeriatricRecord[] GetPrecautionsGeriatric(GeriatricSeverityCode severityFilter = null)
        {
            // Code value "2" also admits Contraindication records. "1" and any other value match
            // only the given code.
            List<GeriatricSeverityCode> filterSet = new List<GeriatricSeverityCode>();

            if (severityFilter != null)
            {
                filterSet.Add(severityFilter);
                switch (severityFilter.CodeValue.ToString())
                {
                    case "2":
                        filterSet.Add(GeriatricSeverityCode.Contraindication);
                        break;
                    case "1":
                        break;
                    default:
                        break;
                }
            }

            List<GeriatricRecord> records = new List<GeriatricRecord>();
            foreach (GeriatricRecord rec in ClinicalIDLoader.getGeriatricRecords(GetClinicalIds()))
            {
                if (severityFilter == null || filterSet.Contains(rec.SeverityLevelCode))
                {
                    records.Add(rec);
                }
            }
            return records.ToArray();
        }

        /// <summary>
        /// Obtains all lactation records for the current drug, filtered by significance level.
        /// Currently, these include only Lactation database records and exclusively use the
        /// significance level field.
        /// </summary>
        public LactationRecord[] GetPrecautionsLactation(LactationSeverityCode severityFilter = null)
        {
            // Code value "3" adds Precaution and AbsoluteContraindication, "2" adds
            // AbsoluteContraindication, and "1" or anything else matches only the given code.
            List<LactationSeverityCode> filterSet = new List<LactationSeverityCode>();

            if (severityFilter != null)
            {
                filterSet.Add(severityFilter);
                switch (severityFilter.CodeValue.ToString())
                {
                    case "1":
                        break;
                    case "3":
                        filterSet.Add(LactationSeverityCode.Precaution);
                        filterSet.Add(LactationSeverityCode.AbsoluteContraindication);
                        break;
                    case "2":
                        filterSet.Add(LactationSeverityCode.AbsoluteContraindication);
                        break;
                    default:
                        break;
                }
            }

            List<LactationRecord> records = new List<LactationRecord>();
            foreach (LactationRecord rec in ClinicalIDLoader.getLactationRecords(GetClinicalIds()))
            {
                if (severityFilter == null || filterSet.Contains(rec.SeverityLevelCode))
                {
                    records.Add(rec);
                }
            }
            return records.ToArray();
        }

        /// <summary>
        /// Obtains all pediatric records for the current drug, filtered by significance level.
        /// Currently, these include only Pediatric database records and exclusively use the
        /// significance level field.
        /// </summary>
        public PediatricRecord[] GetPrecautionsPediatric(PediatricSeverityCode severityFilter = null)
        {
            // Code value "3" adds SeverePrecaution and Contraindication, "2" adds
            // Contraindication, and "1" or anything else matches only the given code.
            List<PediatricSeverityCode> filterSet = new List<PediatricSeverityCode>();

            if (severityFilter != null)
            {
                filterSet.Add(severityFilter);
                switch (severityFilter.CodeValue.ToString())
                {
                    case "1":
                        break;
                    case "3":
                        filterSet.Add(PediatricSeverityCode.SeverePrecaution);
                        filterSet.Add(PediatricSeverityCode.Contraindication);
                        break;
                    case "2":
                        filterSet.Add(PediatricSeverityCode.Contraindication);
                        break;
                    default:
                        break;
                }
            }

            List<PediatricRecord> records = new List<PediatricRecord>();
            foreach (PediatricRecord rec in ClinicalIDLoader.getPediatricRecords(GetClinicalIds()))
            {
                if (severityFilter == null || filterSet.Contains(rec.SeverityLevelCode))
                {
                    records.Add(rec);
                }
            }
            return records.ToArray();
        }

        /// <summary>
        /// Obtains all pregnancy records for the current drug, filtered by significance level.
        /// Currently, these include only Pregnancy database records and exclusively use the
        /// significance level field.
        /// </summary>
        public PregnancyRecord[] GetPrecautionsPregnancy(PregnancySeverityCode severityFilter = null)
        {
            List<PregnancySeverityCode> filterSet = new List<PregnancySeverityCode>();

            if (severityFilter != null)
            {
                // Unlike the other precaution methods, the set of admitted codes comes from
                // PregnancySeverityCode itself.
                filterSet = PregnancySeverityCode.getFilterBySingleCode(severityFilter);
            }

            List<PregnancyRecord> records = new List<PregnancyRecord>();
            foreach (PregnancyRecord rec in ClinicalIDLoader.getPregnancyRecords(GetClinicalIds()))
            {
                if (severityFilter == null || filterSet.Contains(rec.SeverityLevelCode))
                {
                    records.Add(rec);
                }
            }
            return records.ToArray();
        }

        /// <summary>
        /// Per-instance lock for GetLabelWarnings; the label-warning results themselves are kept in
        /// the shared label-warning cache.
        /// </summary>
        Object lblWnLock1 = new Object();

        /// <summary>
        /// An empty list means not loaded. A concept with no links therefore calls the loader again
        /// on every call.
        /// </summary>
        private volatile List<DrugDrugLink> drugDrugLinks = new List<DrugDrugLink>();

        /// <summary>
        /// Loads through a lock and second check; the loader's list replaces the field.
        /// </summary>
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

        private volatile List<DrugDrugLink> inactiveDrugDrugLinks = new List<DrugDrugLink>();

        /// <summary>
        /// Same pattern as GetDrugDrugLinks, kept separately for inactive links.
        /// </summary>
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
        /// Cached per concept and language under ID + "-LBLWN" + language code value; an ID
        /// printing as "123" with code "1" gives "123-LBLWN1". A null language defaults to US
        /// English. The cache is checked again after taking the lock, so only one caller runs the
        /// query for a given key.
        /// </summary>
        public LabelWarning[] GetLabelWarnings(LanguageTypeCode languagePreference)
        {
            if (languagePreference == null) languagePreference = LanguageTypeCode.US_English;

            string key = this.ID + "-LBLWN" + languagePreference.CodeValue;
            LabelWarning[] b = (LabelWarning[])Cache.GetCache(LabelWarning.CACHE_TYPE).GetItem(key);
            if (b == null)
            {
                lock (lblWnLock1)
                {
                    b = (LabelWarning[])Cache.GetCache(LabelWarning.CACHE_TYPE).GetItem(key);

                    if (b == null)
                    {
                        List<DataConnectionSQLParameter> list = new List<DataConnectionSQLParameter>(2);
                        list.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.ID.ToString()));
                        // The second parameter is the language code value converted to an integer;
                        // the first is the concept ID as a string.
                        list.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.Int32, Convert.ToInt32(languagePreference.CodeValue)));
                        using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("LabelWarning_LoadFromDrug", list))
                        {
                            List<LabelWarning> list2 = new List<LabelWarning>(table.Rows.Count);
                            foreach (DataRow r in table.Rows)
                                list2.Add(LabelWarning.GetInstance(Utils.GetString(r, "lblwid"), this.ID, languagePreference));
                            b = list2.ToArray();
                            Cache.GetCache(LabelWarning.CACHE_TYPE).Put(key, b);
                        }
                    }
                }
            }

            return b;
        }


        /// <summary>
        /// Indications are looked up through the routed generic that this concept's routed dose
        /// form generic points to, not through this concept's own ID.
        /// </summary>
        public CustomIndicationRecord[] GetCustomIndications(string category = null)
        {
            return GetCustomIndications(this.RoutedDoseFormGeneric.RoutedGeneric.ID.IDAsInt, category);
        }

        // NOTE: these are all strictly for intellisense assistance, with no other value
        public IndicationRecord[] GetIndications()
        {
            return base.GetIndications();
        }

        public IndicationRecord[] GetIndications(List<IndicationLabeledCode> labeledCodeFilter)
        {
            return base.GetIndications(labeledCodeFilter);
        }

        public IndicationRecord[] GetIndications(MedicalConditionIDTypeReference medicalConditionType)
        {
            return base.GetIndications(medicalConditionType);
        }

        public IndicationRecord[] GetIndications(List<MedicalConditionIDTypeReference> medicalConditionTypes)
        {
            return base.GetIndications(medicalConditionTypes);
        }

        public IndicationRecord[] GetIndications(List<IndicationLabeledCode> labeledCodeFilter, List<MedicalConditionIDTypeReference> medicalConditionTypes)
        {
            return base.GetIndications(labeledCodeFilter, medicalConditionTypes);
        }

        public IndicationRecord[] GetIndications(List<IndicationLabeledCode> labeledCodeFilter, MedicalConditionIDTypeReference medicalConditionType)
        {
            return base.GetIndications(labeledCodeFilter, medicalConditionType);
        }

        public override FDBHL7ObjectIdentifierType HL7ObjectIdentifierType
        {
            // This concept always reports the same HL7 object identifier type.
            get { return FDBHL7ObjectIdentifierType.GCN_SEQNO; }
        }

        public DoseRecords GetDosing(DoseModule module)
        {
            // All dosing lookups here, including HasDosing and DrugExclusionCode, go through this
            // call.
            return DoseRecords.GetDosingForDrug(this, module);
        }

        [Obsolete("Use of DoseRecordFilter in a refence context is deprecated, use GetDosing(DoseModule) instead")]
        public DoseRecords GetDosing(DoseModule module, DoseRecordFilter filter = null)
        {
            return DoseRecords.GetDosingForDrug(this, module, filter);
        }

        /// <summary>
        /// Returns false when there are no records, or when there is one record whose messages
        /// carry a no-dosing or not-supported exclusion. Otherwise it returns true only if some
        /// record has no exclusion code, or one outside code table 507 values "1" to "5". Records
        /// with codes "2" and null give true; records all coded "1" to "5" give false.
        /// </summary>
        public bool HasDosing(DoseModule module)
        {
            DoseRecords items = GetDosing(module);
            if (items.Count == 1 && items.IndexOf(0).Messages.FilterInclude(new[] { DosingMessageType.ExclusionMessage_NoDosingForDrug, DosingMessageType.ExclusionMessage_DosingNotSupported }).Count > 0)
                return false;
            else if (items.Count == 0)
                return false;
            else if (items.Count > 0)
            {
                GALRITIXCode[] excludedExclusionTypes = new GALRITIXCode[] {
                    GALRITIXCode.GetInstanceX(507, "1"),
                    GALRITIXCode.GetInstanceX(507, "2"),
                    GALRITIXCode.GetInstanceX(507, "3"),
                    GALRITIXCode.GetInstanceX(507, "4"),
                    GALRITIXCode.GetInstanceX(507, "5"),
                };
                bool shouldDosingBeSupported = false;
                foreach (DoseRecord item in items)
                    if (item.ExclusionCode != null)
                    {
                        if( !excludedExclusionTypes.Contains(item.ExclusionCode) )
                            shouldDosingBeSupported = true;
                    }
                    else
                        shouldDosingBeSupported = true;
                return shouldDosingBeSupported;
            }
            return true;
        }

        /// <summary>
        /// Only a single DRC record counts: if that record is excluded, its exclusion code is
        /// returned. Zero or several records give null.
        /// </summary>
        public GALRITIXCode DrugExclusionCode
        {
            get
            {
                DoseRecords items = GetDosing(DoseModule.DRC);
                if (items.Count == 1)
                {
                    DoseRecord item = items.IndexOf(0);
                    if (item.IsExcluded)
                        return item.ExclusionCode;
                    return null;
                }
                else if (items.Count == 1 && items.IndexOf(0).IsExcluded)
                {
                    if (items.IndexOf(0).ExclusionCode == null) return null;
                    return items.IndexOf(0).ExclusionCode;
                }
                return null;
            }
        }

        /// <summary>
        /// Runs the whole DRC dosing lookup on every read.
        /// </summary>
        public bool HasDrugExclusionCode
        {
            get { return DrugExclusionCode != null; }
        }

        public ClinicalRoute[] GetClinicalRoutes()
        {
            // A null filter becomes an empty DoseRecordFilter in the overload below.
            return GetClinicalRoutes(null);
        }

        [Obsolete("The FilterInclude method is deprecated, The full set of results should be evaluated as a whole, filtering by individual properties may exclude records that are valid for use", false)]
        public ClinicalRoute[] GetClinicalRoutes(DoseRecordFilter filter = null)
        {
            return GetDosing(DoseModule.DRC, (filter == null) ? new DoseRecordFilter() : filter).GetClinicalRoutes();
        }

        public DoseType[] GetDoseTypes()
        {
            // A null filter becomes an empty DoseRecordFilter in the overload below.
            return GetDoseTypes(null);
        }

        [Obsolete("The FilterInclude method is deprecated, The full set of results should be evaluated as a whole, filtering by individual properties may exclude records that are valid for use", false)]
        public DoseType[] GetDoseTypes(DoseRecordFilter filter = null)
        {
            return GetDosing(DoseModule.DRC, (filter == null) ? new DoseRecordFilter() : filter).GetDoseTypes();
        }

        /// <summary>
        /// Turns UnivIDs into instances and runs the text and phonetic searches registered with
        /// UnividType.
        /// </summary>
        private sealed class Factory : UnivIDObjectFactorySearchable
        {
            public override UnivIDDomain UnivIDDomain
            {
                get { return UnivIDDomain.GALRITIX; }
            }

            /// <summary>
            /// UnivIDs from another domain give null. A cache hit is returned as is. Otherwise the
            /// load query's first row is built and cached; when no row is found, null is returned
            /// and nothing is cached.
            /// </summary>
            public override IUnivIDObject GetInstance(UnivID univID)
            {
                if (!univID.Domain.Equals(this.UnivIDDomain))
                    return null;
                DispensableGeneric d = (DispensableGeneric)getCache().GetItem(univID);
                if (d == null)
                {
                    DataConnectionSQLParameter param1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, univID.IDAsInt);
                    using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableGeneric_Load", param1))
                    {
                        if (table.Rows.Count > 0)
                            getCache().Put(d = new DispensableGeneric(table.Rows[0]));
                    }
                }
                return d;
            }

            #region Search methods

            protected override IUnivIDObject[] SearchEquals(SearchableText text)
            {
                // Exact search: the text is passed unchanged and compared with "=".
                DataConnectionSQLParameter param1 = new DataConnectionSQLParameter("par1", DbType.String, text.ToString());
                IUnivIDObject[] i = processSearchResults(param1, "=");
                return i;
            }

            protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
            {
                // Prefix search: the text becomes a LIKE pattern using '%' as the wildcard.
                DataConnectionSQLParameter param1 = new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%'));
                IUnivIDObject[] i = processSearchResults(param1, "like");
                return i;               
            }

            protected override IUnivIDObject[] SearchContains(SearchableText text)
            {
                // Substring search: the text becomes a LIKE pattern with '%' wildcards.
                DataConnectionSQLParameter param1 = new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%'));
                IUnivIDObject[] i = processSearchResults(param1, "like");
                return i;
            }

            /// <summary>
            /// Builds the SQL by inserting the exhaustive match clause over b.descsearch into the
            /// stored template through String.Format. Rows are then handled the same way as in
            /// processSearchResults.
            /// </summary>
            protected override IUnivIDObject[] SearchExhaustive(SearchableText text)
            {
                List<UnivID> strengthCollapseCache = new List<UnivID>();
                List<IUnivIDObject> l = new List<IUnivIDObject>();

                string sqlText= Utilities.GetSQLText("DispensableGeneric_Search_Exhaustive");
                sqlText = String.Format(sqlText, text.ExhaustiveSql('%', "b.descsearch"));
                using (DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableGeneric_Search_Exhaustive", sqlText))
                {
                    UnivID univID = null;
                    DispensableGeneric dg = null;
                    foreach (DataRow r in t.Rows)
                    {
                        // Column 0 holds the integer concept ID. The cached instance is reused; on
                        // a miss one is built from the search row and added with PutLazy.
                        univID = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(r, 0));
                        dg = (DispensableGeneric)getCache().GetItem(univID);
                        if (dg == null)
                        {
                            dg = new DispensableGeneric(r);
                            DispensableGeneric.getCache().PutLazy(dg);
                        }
                        string descdisplay = Utils.GetString(r, "descdisplay");
                        string nameTypeCode = Utilities.genericSearchGetNameTypeCode(dg.ID, Utils.GetString(r, FLD_NAMETYPECODE), descdisplay);
                        // Each matching row yields a new copy carrying its own term, so a concept
                        // matched through several names appears once per name unless dropped
                        // below.
                        DispensableGeneric dg2 = new DispensableGeneric(dg, new GenericDrugConceptSearchTerm(descdisplay, nameTypeCode,
                            Utils.GetString(r, FLD_REGIONCODE), Utils.GetInt32(r, FLD_SEARCHTEXT_SEQNUMBER)));
                        // Kept items of name type Both have their IDs recorded.
                        // genericSearchKeepThisItem sees that list when judging later rows, so
                        // what it decides depends on row order.
                        if (Utilities.genericSearchKeepThisItem(dg2, strengthCollapseCache))
                        {
                            l.Add(dg2);
                            if (dg2.NameTypeCode.Equals(DrugNameTypeCode.Both))
                                strengthCollapseCache.Add(dg2.ID);
                        }
                    }
                }
                return l.ToArray();
            }

            /// <summary>
            /// Shared by the Equals, StartsWith and Contains searches. The operator string is
            /// passed with the parameter to the search query, and rows are turned into
            /// term-carrying copies as in SearchExhaustive.
            /// </summary>
            private DispensableGeneric[] processSearchResults(DataConnectionSQLParameter parm1, String searchOperator)
            {
                List<DispensableGeneric> l = new List<DispensableGeneric>();
                List<UnivID> strengthCollapseCache = new List<UnivID>();
                DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableGeneric_Search", parm1, searchOperator);
                UnivID univID = null;
                DispensableGeneric dg = null;
                foreach (DataRow r in t.Rows)
                {
                    univID = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(r, 0));
                    dg = (DispensableGeneric)getCache().GetItem(univID);
                    if (dg == null)
                    {
                        dg = new DispensableGeneric(r);
                        DispensableGeneric.getCache().PutLazy(dg);
                    }
                    string descdisplay = Utils.GetString(r, "descdisplay");
                    string nameTypeCode = Utilities.genericSearchGetNameTypeCode(dg.ID, Utils.GetString(r, FLD_NAMETYPECODE), descdisplay);
                    DispensableGeneric dg2 = new DispensableGeneric(dg, new GenericDrugConceptSearchTerm(descdisplay, nameTypeCode, 
                        Utils.GetString(r, FLD_REGIONCODE), Utils.GetInt32(r, FLD_SEARCHTEXT_SEQNUMBER)));
                    if (Utilities.genericSearchKeepThisItem(dg2, strengthCollapseCache))
                    {
                        l.Add(dg2);
                        if (dg2.NameTypeCode.Equals(DrugNameTypeCode.Both))
                            strengthCollapseCache.Add(dg2.ID);
                    }
                }
                // The table is disposed by hand here instead of through a using block.
                t.Dispose();

                return l.ToArray();
            }

            #region METAPHONE

            protected override IUnivIDObject[] SearchStartsWithMetaphone(Metaphone metaphone)
            {
                // All four phonetic searches pass through searchMetaphone with a different
                // SearchMethod.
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
            /// A metaphone that is not meaningful returns an empty array with no query. Otherwise a
            /// clause over altdescsearch is chosen by search method and inserted into the phonetic
            /// query template. Rows are read by column name, not ordinal, and the strength-collapse
            /// check works as in the text searches.
            /// </summary>
            private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
            {
                List<DispensableGeneric> l = new List<DispensableGeneric>();
                List<UnivID> strengthCollapseCache = new List<UnivID>();
                if (metaphone.IsMeaningful)
                {
                    string searchClause = "";
                    // A search method other than the four handled leaves the clause empty before
                    // it is formatted into the template.
                    if (searchMethod.Equals(SearchMethod.TextEquals))
                        searchClause = String.Format("altdescsearch = '{0}'", metaphone.ToString());
                    else if (searchMethod.Equals(SearchMethod.StartsWith))
                        searchClause = String.Format("altdescsearch like '{0}'", metaphone.StartsWithSql('%'));
                    else if (searchMethod.Equals(SearchMethod.Contains))
                        searchClause = String.Format("altdescsearch like '{0}'", metaphone.ContainsSql('%'));
                    else if (searchMethod.Equals(SearchMethod.Exhaustive))
                        searchClause = metaphone.ExhaustiveSql('%', "altdescsearch");

                    String sqlText= Utilities.GetSQLText("DispensableGenericPhonetic_Search");
                    using (DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL("DispensableGenericPhonetic_Search", String.Format(sqlText,searchClause)))
                    {
                        foreach (DataRow r in t.Rows)
                        {
                            UnivID id = new UnivID(Convert.ToString(r["univid"]));
                            DispensableGeneric dg = (DispensableGeneric)getCache().GetItem(id);
                            if (dg == null)
                            {
                                dg = new DispensableGeneric(r);
                                DispensableGeneric.getCache().PutLazy(dg);
                            }
                            string descdisplay = Convert.ToString(r["descdisplay"]);
                            string nameTypeCode = Utilities.genericSearchGetNameTypeCode(dg.ID, Convert.ToString(r["nametypecode"]), descdisplay);
                            DispensableGeneric dg2 = new DispensableGeneric(dg, new GenericDrugConceptSearchTerm(descdisplay,nameTypeCode,
                                Convert.ToString(r["regioncode"]), Convert.ToInt32(r["sequencenumber"])));
                            if (Utilities.genericSearchKeepThisItem(dg2, strengthCollapseCache))
                            {
                                l.Add(dg2);
                                if (dg2.NameTypeCode.Equals(DrugNameTypeCode.Both))
                                    strengthCollapseCache.Add(dg2.ID);
                            }
                        }
                    }
                }
                return l.ToArray();
            }

            #endregion

            #endregion
        }
    }
}
