/*
 * Loads label warnings for a drug from the database and caches them, and links a warning to a drug
 * through its dispensable generic. LabelWarning.GetInstanceX builds an identifier from the
 * language code and warning ID, then hands it with the drug to a fresh Factory. The Factory reads
 * all text rows for that warning and language, joins them, and caches the result under a
 * drug-specific key. GetDrugLink maps the warning's drug to a dispensable generic, loads one link
 * row and caches it in the LabelWarningDrugLink cache; that link in turn loads its vendor codes on
 * first request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <remarks/>
    public class LabelWarningDrugLink : IComparable<LabelWarningDrugLink>
    {
        /// <remarks/>
        internal static readonly string CACHE_TYPE;

        /// <summary>
        /// Registers the link cache. LabelWarning.GetDrugLink reads CACHE_TYPE before fetching that
        /// cache, so this static constructor has always run by then.
        /// </summary>
        static LabelWarningDrugLink()
        {
            CACHE_TYPE = "LBLWNLINK";

            Cache.Register(CACHE_TYPE, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));
        }

        /// <summary>
        /// Column positions in the link rows that LabelWarning.GetDrugLink passes to the
        /// constructor.
        /// </summary>
        private const int FLD_DRUG_ID = 0;
        private const int FLD_LBLWID = 1;
        private const int FLD_PRIORITY = 2;

        private string drugUnivID;
        private string lblwID;
        private int priority;
        
        private List<LabelWarningVendorCode> vendorCodes = new List<LabelWarningVendorCode>();

        /// <remarks/>
        public LabelWarningDrugLink(DataRow row)
        {
            this.drugUnivID = Utils.GetString(row, FLD_DRUG_ID);
            this.lblwID = Utils.GetString(row, FLD_LBLWID);
            this.priority = Utils.GetInt32(row, FLD_PRIORITY);
        }

        /// <remarks/>
        public UnivID DrugUnivID
        {
            get
            {
                // Builds a new UnivID from the stored text on each read.
                return new UnivID(this.drugUnivID);
            }
        }

        /// <remarks/>
        public string ID
        {
            get
            {
                return this.lblwID;
            }
        }

        /// <remarks/>
        public int Priority
        {
            get
            {
                return priority;
            }
        }

        /// <remarks/>
        public LabelWarningVendorCode[] GetVendorCodes()
        {

            // Loads only while the list is empty, so a link with no vendor code rows queries the
            // database again on every call; once filled, the list is kept for this link's
            // lifetime.
            if (vendorCodes.Count == 0)
            {

                      // The procedure is keyed by the warning ID alone, not by the drug.
                      DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol+"par1", DbType.String, ID);
               
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("LabelWarningVendorCodes_Load", par1, null))
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                            vendorCodes.Add(new LabelWarningVendorCode(row));
                            }
                        }

            }

            // Returns a new array each time, so callers can't alter the kept list.
            return vendorCodes.ToArray();
        }


        /// <summary>
        /// Orders by drug numeric ID, then by warning ID when both warning IDs parse as integers.
        /// A null argument sorts after this item.
        /// </summary>
        public int CompareTo(LabelWarningDrugLink item)
        {
            int result = 1;
            if (item != null)
            {
                // The drug decides the order first: links for drug IDs 10 and 12 give a negative
                // result whatever their warning IDs.
                result = DrugUnivID.IDAsInt.CompareTo(item.DrugUnivID.IDAsInt);

                int id1 = 0;
                int id2 = 0;
                bool b1 = int.TryParse(ID, out id1);
                bool b2 = int.TryParse(item.ID, out id2);

                // If either warning ID is not numeric, a tie on the drug stays 0, so such links
                // compare equal.
                if (b1 && b2 && result == 0)
                    result = id1.CompareTo(id2);
            }

            return result;
        }
    }
    
    /// <remarks/>
    [Serializable()]
    public sealed class LabelWarning : CodeDescription, IUnivIDObject, IComparable
    {
        /// <remarks/>
        public static readonly UnivIDTypeSearchable UnividType;

        /// <remarks/>
        internal static readonly string CACHE_TYPE;

        /// <summary>
        /// Column positions in the rows of LabelWarning_Load.
        /// </summary>
        private const int FLD_LBLW_ID = 0;
        private const int FLD_WARNINGTEXT = 1;
        private const int FLD_LANG_ID = 2;
        private const int FLD_SEQ_NUM = 3;

        private string lblwID;
        private string warningText;
        private int languageID;
        private UnivID drugID;
        private Multistring description;

        private object lockit = new object();
        private static object lockout = new object();
        private static object lockme = new object();
        private static object drugLinkLock = new object();

        /// <summary>
        /// Takes the warning ID and language from the given row but the text from the caller, which
        /// has already joined all rows; the factory sets drugID and description afterwards.
        /// </summary>
        private LabelWarning(string fullWarningText, DataRow row, UnivID univID)
            : base(univID, new Multistring("overrride description"))
        {
            this.lblwID = Utils.GetString(row, FLD_LBLW_ID);
            this.warningText = fullWarningText;
            this.languageID = Utils.GetInt32(row, FLD_LANG_ID);          
        }

        /// <summary>
        /// Registers the LBLW type with a Factory so UnivID lookups resolve here, plus a UnivID
        /// cache for warnings and the named object cache.
        /// </summary>
        static LabelWarning()
        {
            CACHE_TYPE = "DRUGLBLWN";

            UnividType = UnivIDTypeSearchable.Register("LBLW", "Label Warning", true, false, new Factory());
            Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
            Cache.Register(CACHE_TYPE, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));
        }

        internal bool PreferenceChanged
        {
            get;
            set;
        }

        private static ICache getCache()
        {
            return Cache.GetCache(UnividType);
        }

        /// <remarks/>
        public static LabelWarning GetInstance(string id, UnivID drugid, LanguageTypeCode languagePreference)
        {
            // With neither an ID nor a drug there is nothing to look up; any other failure,
            // including not-found, becomes null through the catch below.
            if (id == null && drugid == null) return null;
            try
            {
                return GetInstanceX(id, drugid, languagePreference);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <remarks/>
        public static LabelWarning GetInstanceX(string id, UnivID drugid, LanguageTypeCode languagePreference)
        {
            // The cast to GALRITIXCode means the null check uses that type's comparison rather than one
            // defined on LanguageTypeCode. A missing language falls back to US English.
            if ((GALRITIXCode)languagePreference == null)
                languagePreference = LanguageTypeCode.US_English;
 
            // Example: language code 1 and id 123 give identifier text ending in +1-123; the
            // factory later reads the language back from between the first + and the first -.
            UnivID univID = new UnivID(UnividType + "+" + languagePreference.CodeValue + "-" + id);

            // A new Factory is used per call because the factory keeps the drug in a property that
            // GetInstance(UnivID) reads.
            LabelWarning lw = new Factory().GetInstance(drugid, univID);

            if (lw == null)
                throw new IDNotFoundException(univID);

            return lw;
        }

        /// <remarks/>
        public LabelWarningDrugLink GetDrugLink()
        {
            // The key combines drug and warning, since the same warning links differently per
            // drug.
            string key = this.drugID.ToString() + "+" + this.ID.ToString();
            LabelWarningDrugLink lwDrugLink = Cache.GetCache(LabelWarningDrugLink.CACHE_TYPE).GetItem(key) as LabelWarningDrugLink;


            // Double-checked lookup: the unlocked read serves cached links cheaply, and the second
            // read under drugLinkLock stops two threads from both querying and putting the same
            // key.
            if (lwDrugLink == null)
            {
                lock (drugLinkLock)
                {
                    lwDrugLink = Cache.GetCache(LabelWarningDrugLink.CACHE_TYPE).GetItem(key) as LabelWarningDrugLink;

                    if (lwDrugLink == null)
                    {
                        UnivID dispensableGenericId;
                        // The query needs a dispensable generic, so dispensable and packaged drugs
                        // are mapped to theirs; any other drug type returns null without querying
                        // or caching.
                        if (DispensableDrug.UnividType.Equals(this.drugID.UnivIDType))
                        {
                            DispensableDrug drug = (DispensableDrug)CodeDescription.GetInstance(this.drugID);
                            dispensableGenericId = drug.DispensableGeneric.ID;
                        }
                        else if (PackagedDrug.UnividType.Equals(this.drugID.UnivIDType))
                        {
                            PackagedDrug pac = (PackagedDrug)CodeDescription.GetInstance(this.drugID);
                            dispensableGenericId = pac.DispensableGeneric.ID;
                        }
                        else if (DispensableGeneric.UnividType.Equals(this.drugID.UnivIDType))
                        {
                            dispensableGenericId = this.drugID;
                        }
                        else
                        {
                            return null;
                        }

                        List<DataConnectionSQLParameter> parlist = new List<DataConnectionSQLParameter>();
                        parlist.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, lblwID));
                        parlist.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, dispensableGenericId.ToString()));

                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("LabelWarning_GetDrugLink", parlist, null))
                        {
                            // Only the first row is used; with no rows nothing is cached, so the
                            // next call queries again.
                            if (dt.Rows.Count > 0)
                            {
                                lwDrugLink = new LabelWarningDrugLink(dt.Rows[0]);
                                Cache.GetCache(LabelWarningDrugLink.CACHE_TYPE).Put(key, lwDrugLink);
                            }
                        }
                    }
                }
            }

            return lwDrugLink;
        }


        /// <remarks/>
        public override Multistring Description
        {
            get
            {
                return description;
            }
        }

        /// <remarks/>
        public string WarningText
        {
            get
            {
                return warningText;
            }
        }

        /// <remarks/>
        public LanguageTypeCode LanguagePreference
        {
            get
            {
                // Looks the code up anew from the stored language number on every read.
                return LanguageTypeCode.GetInstance(languageID.ToString());
            }
        }

        private sealed class Factory : UnivIDObjectFactory
        {
            /// <summary>
            /// Set by GetInstance(UnivID, UnivID) just before the lookup; it becomes part of the
            /// cache key and the loaded warning's drug.
            /// </summary>
            public UnivID Drug
            { get; private set; }

            /// <remarks/>
            public override UnivIDDomain UnivIDDomain
            {
                get
                {
                    return UnivIDDomain.GALRITIX;
                }
            }

            /// <remarks/>
            public LabelWarning GetInstance(UnivID drug, UnivID label)
            {
                this.Drug = drug;
                return (LabelWarning)GetInstance(label);
            }


            /// <remarks/>
            public override IUnivIDObject GetInstance(UnivID univID)
            {
                // Identifiers from another domain are not handled by this factory.
                if (!univID.Domain.Equals(UnivIDDomain))
                    return null;

                // Including the drug keeps one cached warning per drug, since each carries that
                // drug's description.
                string key = Drug + "-" + univID;

                LabelWarning item = (LabelWarning)getCache().GetItem(key);

                if (item == null)
                {

                    // Parses the language code out of the identifier text: for text ending +1-123,
                    // startIndex points just after the +, endIndex at the -, giving 1.
                    int startIndex = (univID.ToString().IndexOf("+") + 1);
                    int endIndex = (univID.ToString().IndexOf("-"));

                    string languageId = univID.ToString().Substring(startIndex, endIndex - startIndex);
                    string lblwNum = univID.ID;

                    List<DataConnectionSQLParameter> parlist = new List<DataConnectionSQLParameter>();
                    parlist.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, lblwNum));
                    // Convert.ToInt32 throws FormatException if the parsed language part is not
                    // numeric.
                    parlist.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.Int32, Convert.ToInt32(languageId)));

                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("LabelWarning_Load", parlist, null))
                    {

                        string fullWarningText = string.Empty;
                        // Joins the text of every returned row, in query order, into one warning
                        // text.
                        foreach (DataRow row in dt.Rows)
                        {
                            fullWarningText += Utils.GetString(row, FLD_WARNINGTEXT);
                        }

                        // No rows leaves item null, so nothing is cached and GetInstanceX raises
                        // IDNotFoundException.
                        if (dt.Rows.Count > 0)
                        {
                            item = new LabelWarning(fullWarningText, dt.Rows[0], univID);
                            item.drugID = Drug;
                            // Drug.GetInstanceX resolves the drug object, and the warning takes
                            // that drug's description as its own.
                            item.description = Drug.GetInstanceX().Description;

                            getCache().Put(key, item);

                        }
                    }
                }
                return item;
            }
        }

    }
}
