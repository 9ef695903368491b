/*
 * Represents one packaged drug product as a cached object built from a database row, with a nested
 * factory that resolves it by identifier or by text and phonetic search. The factory and every
 * search path check this type's cache first and build a new instance from a row only when the
 * cache has none, so callers share instances. The constructor copies column values into fields and
 * auto-properties, then copies most of them into the extended-property list and resolves the
 * labeler. Prices, price history, product prices, move history, biosimilar links, ingredients and
 * monographs are queried on first request and kept on the instance. Clinical, strength and cost
 * data are delegated to the dispensable generic or dispensable drug named by the stored IDs.
 */
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Core.MedicarePartD;
using BrimeDex.DIF4.Screening;
using BrimeDex.DIF4.Screening.Dosing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrimeDex.DIF4.Core.Interoperability;

namespace BrimeDex.DIF4.Core {
	/// <summary>
	/// One instance stands for one packaged drug keyed by its pdid. Most interface members are
	/// answered from constructor-read fields or by delegating to the DispensableGeneric or
	/// DispensableDrug resolved from stored IDs.
	/// </summary>
	[Serializable]
	public sealed class PackagedDrug: GALRITIXDrugConceptBase, IDispensable, IExtendedProperties, IHasIngredients, IMedicalDevice, INameTypeCode, IScreenableAllergen, IScreenableDrug, ISingleIngredient, IStatusCode {
		/// <summary>
		/// Registers the "PACKDRUG" identifier type and passes it the Factory below, so identifier
		/// lookups and searches for this type are routed to that factory.
		/// </summary>
		public static readonly UnivIDTypeSearchable UnividType = (UnivIDTypeSearchable)UnivIDTypeSearchable.Register("PACKDRUG", "Packaged Drug", true, false, new Factory(), false);
		/// <summary>
		/// The static constructor registers a per-type cache before any instance is used. getCache
		/// and every Factory method read and write through the cache registered here.
		/// </summary>
		static PackagedDrug() { Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType)); }
		/// <summary>
		/// Factory that turns identifiers and search text into PackagedDrug instances. Every path
		/// looks in the cache first and builds from a row only on a miss, so a drug found by two
		/// different searches is the same object.
		/// </summary>
		private sealed class Factory: UnivIDObjectFactorySearchable {
			public override UnivIDDomain UnivIDDomain { get { return UnivIDDomain.GALRITIX; } }
			/// <summary>
			/// Returns null for identifiers from any other domain without touching the database. On
			/// a cache miss it runs the load procedure with the bare ID. When no row comes back it
			/// returns null and caches nothing, so the next request for that ID queries again.
			/// </summary>
			public override IUnivIDObject GetInstance(UnivID univID) {
				if (!univID.Domain.Equals(this.UnivIDDomain)) {
					return null;
				}
				PackagedDrug packagedDrug = getCache().GetItem(univID) as PackagedDrug;
				if (packagedDrug == null) {
					// The parameter name is the connection's parameter symbol followed by "par1",
					// so it matches what the provider expects in the load procedure.
					DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, univID.ID);
					using(DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.PackagedDrug_Load.ToString(), parm1)) {
						// Only the first row is used. Any further rows the load returns are
						// ignored.
						if(dt.Rows.Count > 0) {
							// The direct-load path stores with Put, while the search paths below
							// store their results with PutLazy.
							getCache().Put(packagedDrug = new PackagedDrug(dt.Rows[0]));
						}
					}
                }
				return packagedDrug;
            }

            /// <summary>
            /// An exact-match search passes the text unchanged and uses the "=" operator in the
            /// shared search procedure.
            /// </summary>
            protected override IUnivIDObject[] SearchEquals(SearchableText text)
            {
                // Unlike the load paths, this parameter name is a plain "par1" with no connection
                // parameter symbol in front.
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ToString());
                IUnivIDObject[] results = processSearchResults(parm1, "=");
                return results;
            }
            protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
            {
                // StartsWithSql('%') builds a pattern that uses '%' as the wildcard, which is then
                // matched with "like".
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%'));
                IUnivIDObject[] results = processSearchResults(parm1, "like");
                return results;
            }
            protected override IUnivIDObject[] SearchContains(SearchableText text)
            {
                // ContainsSql('%') wraps the text in wildcards for a substring match with the same
                // "like" operator.
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%'));
                IUnivIDObject[] results = processSearchResults(parm1, "like");
                return results;
            }
            /// <summary>
            /// The exhaustive search does not bind a parameter. It formats a generated where-clause
            /// straight into the procedure's SQL template, and that clause is matched against the
            /// b.descsearch column.
            /// </summary>
            protected override IUnivIDObject[] SearchExhaustive(SearchableText text)
            {
                List<IUnivIDObject> results = new List<IUnivIDObject>();

                string sqlString = Utilities.GetSQLText(GALRITIXStoredProcedure.PackagedDrug_Search_Exhaustive);
                // The template's {0} placeholder receives the clause that ExhaustiveSql builds
                // with '%' wildcards for column b.descsearch.
                sqlString = string.Format(sqlString, text.ExhaustiveSql('%', "b.descsearch"));
                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.PackagedDrug_Search_Exhaustive, sqlString))
                {
                    PackagedDrug psDrug = null;
                    UnivID drugUniviD;
                    foreach (DataRow row in dt.Rows)
                    {
                        // Column 0 of each result row holds the pdid. It is combined with this
                        // domain and type to form the key used to probe the cache.
                        drugUniviD = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetString(row, 0));
                        psDrug = getCache().GetItem(drugUniviD) as PackagedDrug;
                        if (psDrug == null)
                        {
                            psDrug = new PackagedDrug(row);
                            // A new instance is built from the search row itself, so the search
                            // query must return columns in the same order and names the
                            // constructor reads.
                            getCache().PutLazy(psDrug);
                        }
                        // Results keep the row order of the query. If one pdid appears in two
                        // rows, the cache hit makes both entries the same object.
                        results.Add(psDrug);
                    }
                }

                return results.ToArray();
            }
            /// <summary>
            /// Shared by the equals, starts-with and contains searches. The operator string is
            /// passed to ExecuteSQL along with the single parameter, and each row becomes a cached
            /// or newly built PackagedDrug.
            /// </summary>
            private PackagedDrug[] processSearchResults(DataConnectionSQLParameter parm1, string searchOperator)
            {
                List<PackagedDrug> list = new List<PackagedDrug>();
                // The table is not in a using block here. It is disposed explicitly once every row
                // has been turned into an object.
                DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.PackagedDrug_Search, parm1, searchOperator);
                UnivID psDrugUnivID;
                PackagedDrug psDrug = null;
                foreach (DataRow row in dt.Rows)
                {
                    psDrugUnivID = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetString(row, 0));

                    psDrug = getCache().GetItem(psDrugUnivID) as PackagedDrug;
                    if (psDrug == null)
                    {
                        psDrug = new PackagedDrug(row);
                        getCache().PutLazy(psDrug);
                    }

                    list.Add(psDrug);
                }

                dt.Dispose();

                return list.ToArray();
            }

            /// <summary>
            /// The four phonetic overrides differ only in the SearchMethod they pass to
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
            /// When the metaphone is not meaningful, this returns an empty array without querying.
            /// Otherwise it builds a where-clause on the altdescsearch column for the chosen method
            /// and formats it into the PackagedDrugPhonetic_Search template.
            /// </summary>
            private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
            {
                List<PackagedDrug> results = new List<PackagedDrug>();

                if (metaphone.IsMeaningful)
                {
                    // If none of the four methods matches, the clause stays an empty string and
                    // the template is formatted with nothing in its placeholder.
                    string where = "";
                    // Equals compares the whole phonetic key, starts-with and contains use "like"
                    // patterns, and exhaustive delegates clause building to ExhaustiveSql.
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

                    // Both the procedure name and the SQL template are looked up by the string
                    // "PackagedDrugPhonetic_Search" rather than through the
                    // GALRITIXStoredProcedure enum used elsewhere.
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("PackagedDrugPhonetic_Search", string.Format(Utilities.GetSQLText("PackagedDrugPhonetic_Search"), where)))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // Here the univid column already holds a full identifier string, which
                            // is parsed directly. The text searches instead assemble the
                            // identifier from the domain, the type and column 0.
                            UnivID univid = new UnivID(Convert.ToString(row["univid"]));
                            PackagedDrug psDrug = getCache().GetItem(univid) as PackagedDrug;
                            if (psDrug == null)
                            {
                                psDrug = new PackagedDrug(row);
                                getCache().PutLazy(psDrug);
                            }
                            results.Add(psDrug);
                        }
                    }
                }

                return results.ToArray();
            }
        }

        /// <summary>
        /// These ordinals index columns by position in every row passed to the constructor. The
        /// load, search and phonetic queries must therefore all return these first twenty columns
        /// in this order.
        /// </summary>
        protected internal const int FLD_PDID = 0;
        protected internal const int FLD_DESCRIPTION = 1;
        protected internal const int FLD_BRANDNAME = 2;
        protected internal const int FLD_MNID = 3;
        protected internal const int FLD_RTID = 4;
        protected internal const int FLD_DFID = 5;
        protected internal const int FLD_MEDSTRENGTH = 6;
        protected internal const int FLD_MEDSTRENGTHUNIT = 7;
        protected internal const int FLD_MEDID = 8;//GetDispensableDrug
        protected internal const int FLD_RDFMID = 9;
        protected internal const int FLD_RMID = 10;
        protected internal const int FLD_GENMEDID = 11;
        protected internal const int FLD_GCNSEQNO = 12;//GetDispensableGenerics
        protected internal const int FLD_RTGENID = 13;
        protected internal const int FLD_ADDDATE = 14;
        protected internal const int FLD_NAMETYPECODE = 15;
        protected internal const int FLD_SINGLEINGREDIENTIND = 16;
        protected internal const int FLD_MEDICALDEVICEIND = 17;
        protected internal const int FLD_STATUSCODE = 18;
        protected internal const int FLD_LABELER = 19;

        /// <summary>
        /// Related objects are kept only as raw IDs. The navigation properties resolve them through
        /// GetInstance or GetInstanceX each time they are read.
        /// </summary>
        private string brandName;
        private string addDate;
        /// <summary>
        /// These stay null when the source column is empty, rather than holding a Multistring built
        /// from an empty string.
        /// </summary>
        private Multistring description = null;
        private Multistring medStrength = null;
        private Multistring medStrengthUnit = null;
        /// <summary>
        /// The pdid is the key behind ID, the cache entries, and the parameter of most per-drug
        /// queries below.
        /// </summary>
        private string pdid;
        /// <summary>
        /// Starts empty and is overwritten in the constructor from the labeler column before
        /// GetLabeler runs.
        /// </summary>
        private string labelerid = string.Empty;
        private int drugNameID;
        private int routeID;
        private int doseFormID;
        private int routedDrugID;
        private int routedDoseFormDrugID;
        private int gcnseqno;
        private int routedGenericID;
        private int medID;
        private int genericMedID;

        /// <summary>
        /// A null array means "not loaded yet". The load methods query only while their array is
        /// still null and then assign a snapshot of the matching backing list.
        /// </summary>
        private PackagedDrugPrice[] prices;
        private PackagedDrugPrice[] priceHistory;
        private PkgDrugDispDrugMoveHistory[] histories;
        private ProductPrice[] productPrices;
        private ProductPriceAttribute[] productPriceAttributes;
        private BiosimilarDrugLink[] biosimilarDrugLinks;

        private volatile List<DrugAllergyLink> drugAllergyLinks = new List<DrugAllergyLink>();
        private volatile List<DrugDrugLink> drugDrugLinks = new List<DrugDrugLink>();
        private volatile List<DrugDrugLink> inactiveDrugDrugLinks = new List<DrugDrugLink>();
        private volatile bool hasInactiveIngredientEvaluation;
        private volatile bool hasInactiveIngredientEvaluationLoaded;
        private volatile List<DispensableLabeler> dispensableLabelers = new List<DispensableLabeler>();
        private volatile UnivIDSet equivalentItems = new UnivIDSet();
        private volatile UnivIDSet genericDrugNames = new UnivIDSet();
        private volatile UnivIDSet replacementItems = new UnivIDSet();
        private volatile UnivIDSet monographs = new UnivIDSet();
        private volatile List<Classification> classifications = new List<Classification>();
        private volatile Dictionary<LanguageTypeCode, List<PatientCounselingMessage>> patientCounselingMessages = new Dictionary<LanguageTypeCode, List<PatientCounselingMessage>>();
        private volatile Dictionary<string, List<LabelWarning>> labelWarnings = new Dictionary<string, List<LabelWarning>>();
        private volatile Labeler labeler;

        private volatile object lockit = new object();
		/// <summary>
		/// Separate per-instance locks, so loading acetaminophen dosing does not wait on morphine
		/// dosing for the same drug.
		/// </summary>
		private object acetaminophenLock = new object();
		private object morphineLock = new object();
		/// <summary>
		/// Static, so one lock is shared by every PackagedDrug instance when loading clinical
		/// quantity units of measure.
		/// </summary>
		private static object cqUomLock = new object();
		private const int FLD_PRODUCT_RESEARCHED_COUNT = 0;

        /// <summary>
        /// Each backing list serves as both the lock object and the store for its lazy load. The
        /// public arrays are snapshots taken from these lists with ToArray.
        /// </summary>
        private List<PackagedDrugPrice> listPrices = new List<PackagedDrugPrice>();
        private List<PackagedDrugPrice> listPricesHist = new List<PackagedDrugPrice>();
        private List<ProductPrice> listProductPrices = new List<ProductPrice>();
        private List<ProductPriceAttribute> listProductPriceAttributes = new List<ProductPriceAttribute>();
        private List<PkgDrugDispDrugMoveHistory> listHistories = new List<PkgDrugDispDrugMoveHistory>();
        private List<BiosimilarDrugLink> listBiosimilarDrugLinks = new List<BiosimilarDrugLink>();

        /// <summary>
        /// The same constructor handles rows from the direct load, the text searches, the
        /// exhaustive search and the phonetic search. It reads the positional columns first and
        /// then named columns, so all of those queries must supply both.
        /// </summary>
        protected internal PackagedDrug(DataRow row) : base(UnividType, row, UnividType)
        {
            // Empty or null descriptions leave the description field null instead of wrapping an
            // empty string.
            string tempDesc = Utils.GetString(row, FLD_DESCRIPTION);
            if (!string.IsNullOrEmpty(tempDesc))
            {
                description = new Multistring(tempDesc);
            }
            brandName = Utils.GetString(row, FLD_BRANDNAME);
            // Integer IDs are stored as read. No related object is looked up here, so building a
            // search result does not pull in its drug name, route or dose form.
            drugNameID = Utils.GetInt32(row, FLD_MNID);
            doseFormID = Utils.GetInt32(row, FLD_DFID);
            routedDrugID = Utils.GetInt32(row, FLD_RMID);
            routedDoseFormDrugID = Utils.GetInt32(row, FLD_RDFMID);
            medID = Utils.GetInt32(row, FLD_MEDID);
            gcnseqno = Utils.GetInt32(row, FLD_GCNSEQNO);
            routedGenericID = Utils.GetInt32(row, FLD_RTGENID);
            routeID = Utils.GetInt32(row, FLD_RTID);
            addDate = Utils.GetString(row, FLD_ADDDATE);
            // The tempDesc local is reused for the strength and strength-unit columns, with the
            // same empty-means-null rule as the description.
            tempDesc = Utils.GetString(row, FLD_MEDSTRENGTH);
            if (!string.IsNullOrEmpty(tempDesc))
            {
                medStrength = new Multistring(tempDesc);
            }
            tempDesc = Utils.GetString(row, FLD_MEDSTRENGTHUNIT);
            if (!string.IsNullOrEmpty(tempDesc))
            {
                medStrengthUnit = new Multistring(tempDesc);
            }
            genericMedID = Utils.GetInt32(row, FLD_GENMEDID);

            // These members are not declared in this class. They are inherited and are set here
            // from the indicator, status and name-type columns.
            singleIngredientInd = Utils.GetIndicator(row, FLD_SINGLEINGREDIENTIND);
            medicalDeviceInd = Utils.GetIndicator(row, FLD_MEDICALDEVICEIND);
            statusCodeValue = Utils.GetString(row, FLD_STATUSCODE);
            nameTypeCodeID = Utils.GetString(row, FLD_NAMETYPECODE);
            pdid = Utils.GetString(row, FLD_PDID);

            //prices
            prices = null;
            histories = null;

            // Names the procedure the base type runs to load this drug's extended properties. The
            // flattened values added later go into the same ExtendedProperties collection.
            this.ExtendedPropertiesSQL = GALRITIXStoredProcedure.PackagedDrug_GetExtendedProperties.ToString();

            this.labelerid = Utils.GetString(row, FLD_LABELER);

            // From here on, columns are read by name rather than by position, so their order in
            // the row does not matter.
            AdditionalDescriptor = Utils.GetString(row, "adddescriptor");

            // The first argument selects the code set in which the column value is looked up. Each
            // code property below pairs one named column with one fixed set.
            AlcoholFreeCode = GALRITIXCode.GetInstance(1054, Utils.GetString(row, "alcoholfreecode"));

            AuthorizedGenericIndicator = Utils.GetIndicator(row, "authorizedgenericind");

            BulkChemicalIndicator = Utils.GetIndicator(row, "bulkchemicalind");

            CMSDrugCategoryCode = GALRITIXCode.GetInstance(69, Utils.GetString(row, "hcfadrugcategorycode"));

            CMSDrugTypeCode = GALRITIXCode.GetInstance(70, Utils.GetString(row, "hcfadrugtypecode"));

            CMSFDAApprovalDate = Utils.GetString(row, "hcfafdaapprovaldate");

            CMSFDATherapeuticEquivalencyCode = Utils.GetString(row, "hcfafdatheraequivcode");

            CMSMarketEntryDate = Utils.GetString(row, "hcfamarketentrydate");

            CMSReactivationDate = Utils.GetString(row, "cmsreactivationdate");

            CMSTerminationDate = Utils.GetString(row, "hcfaterminationdate");

            // CMSUnitsPerPackage is a non-nullable decimal, so addFlattenedExtProps always emits
            // it, even when the value is zero.
            CMSUnitsPerPackage = Utils.GetDecimal(row, "hcfaunitsperpackage");

            CMSUnitTypeCode = GALRITIXCode.GetInstance(72, Utils.GetString(row, "hcfaunittypecode"));

            CODStatusCode = GALRITIXCode.GetInstance(1056, Utils.GetString(row, "codstatuscode"));

            CODStatusDEffectiveDate = Utils.GetString(row, "codstatuseffectivedate");

            ConsolidatedPrice1CurrentSourceReasonCode = GALRITIXCode.GetInstance(162, Utils.GetString(row, "conprice1crrntsourcereasoncode"));

            ConsolidatedPrice2CurrentSourceReasonCode = GALRITIXCode.GetInstance(163, Utils.GetString(row, "conprice2crrntsourcereasoncode"));

            FDACurrentAndArchivedNSDEMarketingCategory = Utils.GetString(row, "fdacurrentarchvdnsdemrktngcat");

            FDACurrentAndArchivedNSDEMarketingEndDate = Utils.GetString(row, "fdacrntarchvdnsdemrktngenddate");

            FDACurrentAndArchivedNSDEMarketingStartDate = Utils.GetString(row, "fdacrntarchvnsdemrktngstrtdate");

            FDACurrentNSDEMarketingCategory = Utils.GetString(row, "fdacurrentnsdemrktngcat");

            FDACurrentNSDEMarketingEndDate = Utils.GetString(row, "fdacurrentnsdemarketingenddate");
                
            FDACurrentNSDEMarketingStartDate = Utils.GetString(row, "fdacurrentnsdemrktngstartdate");

            // Integer columns such as this listing number are always flattened later. A value of 0
            // is emitted as "0".
            FDAListingSequenceNumber = Utils.GetInt32(row, "fdalistingsequencenumber");

            FDARegisteredNDCIndicator = Utils.GetIndicator(row, "fdaregisteredndcind");

            FDARepackagedOriginalCore9 = Utils.GetString(row, "fdarepackagedoriginalcore9");

            // This value is kept as a raw string, unlike FDARegisteredNDCIndicator above, which
            // goes through GetIndicator.
            GALRITIXMaintainedGALRITIXRegisteredNDC = Utils.GetString(row, "fdbmntndfdaregisteredndcind");

            FederalDEAClassCode = GALRITIXCode.GetInstance(25, Utils.GetString(row, "federaldeaclasscode"));

            FederalLegendCode = GALRITIXCode.GetInstance(23, Utils.GetString(row, "federallegendcode"));

            GenericDrugNameCode = GALRITIXCode.GetInstance(26, Utils.GetString(row, "gennameddrugcode"));

            GenericManufacturerCode = GALRITIXCode.GetInstance(61, Utils.GetString(row, "genmfgcode"));

            GenericTherapeuticEquivalenceCode = GALRITIXCode.GetInstance(30, Utils.GetString(row, "gentherequivcode"));

            HasANDAIndicator = Utils.GetIndicator(row, "hasandaind");

            HasBLAIndicator = Utils.GetIndicator(row, "hasblaind");

            HasNDAIndicator = Utils.GetIndicator(row, "hasndaind");

            HasOTCMonographIndicator = Utils.GetIndicator(row, "hasotcmonographind");

            InactiveIngredientReviewIndicator = Utils.GetIndicator(row, "inactiveingredientreviewind");

            InnerPackageIndicator = Utils.GetIndicator(row, "innerpackind");

            InnovatorCode = GALRITIXCode.GetInstance(29, Utils.GetString(row, "innovatorind"));

            LabelName30 = Utils.GetString(row, "labelname");

            LabelName25GenericNameCode = GALRITIXCode.GetInstance(68, Utils.GetString(row, "labelname25gennamecode"));

            LatestPriceVerificationDate = Utils.GetString(row, "lastpriceverificationdate");

            LatexFreeCode = GALRITIXCode.GetInstance(1053, Utils.GetString(row, "latexfreecode"));

            ListedManufacturerName = Utils.GetString(row, "listedmanufacturername");

			MaintenanceDrugIndicator = Utils.GetIndicator(row, "maintenancedrugind");

			MostRecentAddDate = Utils.GetString(row, "mostrecentadddate");

			MultipleSourceCode = GALRITIXCode.GetInstance(24, Utils.GetString(row, "multisourcecode"));

			NADACClassificationForRateSetting = Utils.GetString(row, "nadacclassforratesetting");

			NDC = Utils.GetString(row, "ndc");

			NDCFormatCode = GALRITIXCode.GetInstance(54, Utils.GetString(row, "formatcode"));

			NDCFormatted = Utils.GetString(row, "ndcformatted");

			NDCFoundInAvailableApprovedSourcesIndicator = Utils.GetIndicator(row, "ndcfoundinavlblappsourcesind");

			// Nullable decimals keep a missing value as null. When flattened, ToString on an empty
			// Nullable gives an empty string, so the property is still added with blank text.
			NeedleGauge = Utils.GetNullableDecimal(row, "needlegauge");

			NeedleLength = Utils.GetNullableDecimal(row, "needlelength");

			ObsoleteDate = Utils.GetString(row, "obsoletedate");

			ObsoleteReasonCode = GALRITIXCode.GetInstance(179, Utils.GetString(row, "obsoletereasoncode"));

			OtherFDASourceCode = GALRITIXCode.GetInstance(167, Utils.GetString(row, "otherfdasourcecode"));

			OuterPackageIndicator = Utils.GetIndicator(row, "outerpackind");

			PackageDescription = Utils.GetString(row, "packagedescription");

			PackageQuantity = Utils.GetInt32(row, "packagequantity");

			PackageSize = Utils.GetDecimal(row, "packagesize");

			PackageSizeEquivalentValue = Utils.GetDecimal(row, "packagesizeequiv");

			PackageSizeUnitsCode = GALRITIXCode.GetInstance(66, Utils.GetString(row, "packagesizeunitscode"));

			PatientPackageInsertIndicator = Utils.GetIndicator(row, "patientpkginsertind");

			PreservativeFreeCode = GALRITIXCode.GetInstance(1051, Utils.GetString(row, "preservativefreecode"));

			PreviousNDC = Utils.GetString(row, "previousndc");

			PrivateLabeledProductCode = GALRITIXCode.GetInstance(109, Utils.GetString(row, "privlabeledprodind"));

			ReasonNotPricedCode = GALRITIXCode.GetInstance(161, Utils.GetString(row, "reasonnotpricedcode"));

			RepackagedOriginalNDC = Utils.GetString(row, "repackagedoriginalndc");

			RepackagerCode = GALRITIXCode.GetInstance(84, Utils.GetString(row, "repackagerind"));

			ReplacementNDC = Utils.GetString(row, "replacementndc");

			StorageCode = GALRITIXCode.GetInstance(1055, Utils.GetString(row, "storagecode"));

			SugarFreeCode = GALRITIXCode.GetInstance(1052, Utils.GetString(row, "sugarfreecode"));

			SyringeCapacity = Utils.GetNullableDecimal(row, "syringecapacity");

			TallManBrandName = Utils.GetString(row, "brandnametm");

			TallManBrandNameSourceCode = GALRITIXCode.GetInstance(120, Utils.GetString(row, "brandnametmsourcecode"));

			TallManDescription = Utils.GetString(row, "descriptiontm");

			// All three tall-man source codes are resolved against the same code set.
			TallManDescriptionSourceCode = GALRITIXCode.GetInstance(120, Utils.GetString(row, "descriptiontmsourcecode"));

			TallManLabelName = Utils.GetString(row, "labelnametm");

			TallManLabelNameSourceCode = GALRITIXCode.GetInstance(120, Utils.GetString(row, "labelnametmsourcecode"));

			ThirdPartyRestrictionCode = GALRITIXCode.GetInstance(67, Utils.GetString(row, "thirdpartyrestrictioncode"));

			Top200Rank = Utils.GetString(row, "top200rank");

			Top50GenericsRank = Utils.GetString(row, "top50genrank");

			TradeName = Utils.GetString(row, "tradename");

			UnitDosePackagingIndicator = Utils.GetIndicator(row, "unitdosepackagingind");

			UnitsOfUsePackagingIndicator = Utils.GetIndicator(row, "unitofusepackagingind");

			// The morphine equivalence code is resolved through its own type rather than through
			// GALRITIXCode, and it is not added to the flattened extended properties.
			MorphineEquivalenceCode = MedicarePartD.MorphineEquivalenceCode.GetInstance(Utils.GetString(row, "morphineequivcode"));

			// Must run after every property above is assigned, because it reads their values to
			// build the extended-property entries.
			addFlattenedExtProps();

            // Passes the generic drug name ID and its description, both as strings from the row,
            // to an inherited loader.
            loadGenericDrugIDandDescription(Utils.GetString(row, "gen_mnid"), Utils.GetString(row, "gen_mndescription"));

            // Resolves the labeler eagerly. This depends on labelerid having been read earlier in
            // the constructor.
            GetLabeler();
        }

	   	/// <summary>
	   	/// After the base pre-caching step, makes sure the labeler is resolved. GetLabeler returns
	   	/// the stored labeler if the constructor already found one.
	   	/// </summary>
	   	internal override void PreCache() {
			base.PreCache();
			GetLabeler();
		}

		/// <summary>
		/// Copies constructor-read properties into ExtendedProperties, each tagged with a property
		/// type and a display sequence. Reference values are added only when non-null, and codes
		/// contribute their CodeValue. Numeric values and booleans are always added, with booleans
		/// written as "1" or "0". Some properties, such as the tall-man names and the application
		/// indicators, are not copied here.
		/// </summary>
		private void addFlattenedExtProps() {
			if (AdditionalDescriptor != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_AdditionalDescriptor, (int)ExtendedPropertyDisplaySeq.PackagedDrug_AdditionalDescriptor, new Multistring(AdditionalDescriptor)));
			}
			if (AlcoholFreeCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_AlcoholFree, (int)ExtendedPropertyDisplaySeq.PackagedDrug_AlcoholFree, new Multistring(AlcoholFreeCode.CodeValue)));
			}
			if (CMSDrugCategoryCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_CMSDrugCategory, (int)ExtendedPropertyDisplaySeq.PackagedDrug_CMSDrugCategory, new Multistring(CMSDrugCategoryCode.CodeValue)));
			}
			if (CMSDrugTypeCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_CMSDrugType, (int)ExtendedPropertyDisplaySeq.PackagedDrug_CMSDrugType, new Multistring(CMSDrugTypeCode.CodeValue)));
			}
			if (CMSFDAApprovalDate != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_CMSFDAApprovalDate, (int)ExtendedPropertyDisplaySeq.PackagedDrug_CMSFDAApprovalDate, new Multistring(CMSFDAApprovalDate)));
			}
			if (CMSFDATherapeuticEquivalencyCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_CMSFDATherapeuticEquivalency, (int)ExtendedPropertyDisplaySeq.PackagedDrug_CMSFDATherapeuticEquivalency, new Multistring(CMSFDATherapeuticEquivalencyCode)));
			}
			if (CMSMarketEntryDate != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_CMSMarketEntryDate, (int)ExtendedPropertyDisplaySeq.PackagedDrug_CMSMarketEntryDate, new Multistring(CMSMarketEntryDate)));
			}
			if (CMSReactivationDate != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_CMSReactivationDate, (int)ExtendedPropertyDisplaySeq.PackagedDrug_CMSReactivationDate, new Multistring(CMSReactivationDate)));
			}
			if (CMSTerminationDate != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_CMSTerminationDate, (int)ExtendedPropertyDisplaySeq.PackagedDrug_CMSTerminationDate, new Multistring(CMSTerminationDate)));
			}
			// Added without a null check because the property is a decimal. For example, 0 becomes
			// the text "0".
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_CMSUnitsPerPackage, (int)ExtendedPropertyDisplaySeq.PackagedDrug_CMSUnitsPerPackage, new Multistring(CMSUnitsPerPackage.ToString())));
			if (CMSUnitTypeCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_CMSUnitType, (int)ExtendedPropertyDisplaySeq.PackagedDrug_CMSUnitType, new Multistring(CMSUnitTypeCode.CodeValue)));
			}
			if (CODStatusCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_CODStatusCode, (int)ExtendedPropertyDisplaySeq.PackagedDrug_CODStatusCode, new Multistring(CODStatusCode.CodeValue)));
			}
			if (CODStatusDEffectiveDate != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_CODStatusDEffectiveDate, (int)ExtendedPropertyDisplaySeq.PackagedDrug_CODStatusDEffectiveDate, new Multistring(CODStatusDEffectiveDate)));
			}
			if (ConsolidatedPrice1CurrentSourceReasonCode != null) {
				// The two consolidated-price reason codes are stored under the NADACSource and
				// WACSource property types, not under types named after the properties.
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_NADACSource, (int)ExtendedPropertyDisplaySeq.PackagedDrug_NADACSource, new Multistring(ConsolidatedPrice1CurrentSourceReasonCode.CodeValue)));
			}
			if (ConsolidatedPrice2CurrentSourceReasonCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_WACSource, (int)ExtendedPropertyDisplaySeq.PackagedDrug_WACSource, new Multistring(ConsolidatedPrice2CurrentSourceReasonCode.CodeValue)));
			}
			if (FDACurrentAndArchivedNSDEMarketingCategory != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_FDACurrentAndArchivedNSDEMarketingCategory, (int)ExtendedPropertyDisplaySeq.PackagedDrug_FDACurrentAndArchivedNSDEMarketingCategory, new Multistring(FDACurrentAndArchivedNSDEMarketingCategory)));
			}
			if (FDACurrentAndArchivedNSDEMarketingEndDate != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_FDACurrentAndArchivedNSDEMarketingEndDate, (int)ExtendedPropertyDisplaySeq.PackagedDrug_FDACurrentAndArchivedNSDEMarketingEndDate, new Multistring(FDACurrentAndArchivedNSDEMarketingEndDate)));
			}
			if (FDACurrentAndArchivedNSDEMarketingStartDate != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_FDACurrentAndArchivedNSDEMarketingStartDate, (int)ExtendedPropertyDisplaySeq.PackagedDrug_FDACurrentAndArchivedNSDEMarketingStartDate, new Multistring(FDACurrentAndArchivedNSDEMarketingStartDate)));
			}
			if (FDACurrentNSDEMarketingCategory != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_FDACurrentNSDEMarketingCategory, (int)ExtendedPropertyDisplaySeq.PackagedDrug_FDACurrentNSDEMarketingCategory, new Multistring(FDACurrentNSDEMarketingCategory)));
			}
			if (FDACurrentNSDEMarketingEndDate != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_FDACurrentNSDEMarketingEndDate, (int)ExtendedPropertyDisplaySeq.PackagedDrug_FDACurrentNSDEMarketingEndDate, new Multistring(FDACurrentNSDEMarketingEndDate)));
			}
			if (FDACurrentNSDEMarketingStartDate != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_FDACurrentNSDEMarketingStartDate, (int)ExtendedPropertyDisplaySeq.PackagedDrug_FDACurrentNSDEMarketingStartDate, new Multistring(FDACurrentNSDEMarketingStartDate)));
			}
			// FDAListingSequenceNumber is an int, so it is always added. A missing column value
			// read as 0 appears as "0".
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_FDAListingSequenceNumber, (int)ExtendedPropertyDisplaySeq.PackagedDrug_FDAListingSequenceNumber, new Multistring(FDAListingSequenceNumber.ToString())));
			if (FDARepackagedOriginalCore9 != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_FDARepackagedOriginalCore9, (int)ExtendedPropertyDisplaySeq.PackagedDrug_FDARepackagedOriginalCore9, new Multistring(FDARepackagedOriginalCore9)));
			}
			if (GALRITIXMaintainedGALRITIXRegisteredNDC != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_GALRITIXMaintainedGALRITIXRegisteredNDC, (int)ExtendedPropertyDisplaySeq.PackagedDrug_GALRITIXMaintainedGALRITIXRegisteredNDC, new Multistring(GALRITIXMaintainedGALRITIXRegisteredNDC)));
			}
			if (FederalDEAClassCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_FederalDEASchedule, (int)ExtendedPropertyDisplaySeq.PackagedDrug_FederalDEASchedule, new Multistring(FederalDEAClassCode.CodeValue)));
			}
			if (FederalLegendCode != null) {
				// The federal legend code is stored under the RxOtc property type.
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_RxOtc, (int)ExtendedPropertyDisplaySeq.PackagedDrug_RxOtc, new Multistring(FederalLegendCode.CodeValue)));
			}
			if (GenericDrugNameCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_Generic, (int)ExtendedPropertyDisplaySeq.PackagedDrug_Generic, new Multistring(GenericDrugNameCode.CodeValue)));
			}
			if (GenericManufacturerCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_GenericManufacturer, (int)ExtendedPropertyDisplaySeq.PackagedDrug_GenericManufacturer, new Multistring(GenericManufacturerCode.CodeValue)));
			}
			if (GenericTherapeuticEquivalenceCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_GenericTherapeuticEquivalence, (int)ExtendedPropertyDisplaySeq.PackagedDrug_GenericTherapeuticEquivalence, new Multistring(GenericTherapeuticEquivalenceCode.CodeValue)));
			}
			// Booleans are written as "1" for true and "0" for false, so a consumer sees a value
			// for these entries on every drug.
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_InactiveIngredientReview, (int)ExtendedPropertyDisplaySeq.PackagedDrug_InactiveIngredientReview, new Multistring(InactiveIngredientReviewIndicator ? "1" : "0")));
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_InnerPackage, (int)ExtendedPropertyDisplaySeq.PackagedDrug_InnerPackage, new Multistring(InnerPackageIndicator ? "1" : "0")));
			if (InnovatorCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_Innovator, (int)ExtendedPropertyDisplaySeq.PackagedDrug_Innovator, new Multistring(InnovatorCode.CodeValue)));
			}
			if (LabelName30 != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_LabelName30, (int)ExtendedPropertyDisplaySeq.PackagedDrug_LabelName30, new Multistring(LabelName30)));
			}
			if (LabelName25GenericNameCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_LabelName25GenericName, (int)ExtendedPropertyDisplaySeq.PackagedDrug_LabelName25GenericName, new Multistring(LabelName25GenericNameCode.CodeValue)));
			}
			if (LatestPriceVerificationDate != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_LatestPriceVerificationDate, (int)ExtendedPropertyDisplaySeq.PackagedDrug_LatestPriceVerificationDate, new Multistring(LatestPriceVerificationDate)));
			}
			if (LatexFreeCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_LatexFree, (int)ExtendedPropertyDisplaySeq.PackagedDrug_LatexFree, new Multistring(LatexFreeCode.CodeValue)));
			}
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_MaintenanceDrug, (int)ExtendedPropertyDisplaySeq.PackagedDrug_MaintenanceDrug, new Multistring(MaintenanceDrugIndicator ? "1" : "0")));
			if (MultipleSourceCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_MultiSource, (int)ExtendedPropertyDisplaySeq.PackagedDrug_MultiSource, new Multistring(MultipleSourceCode.CodeValue)));
			}
			if (NADACClassificationForRateSetting != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_NADACClassificationForRateSettingDescription, (int)ExtendedPropertyDisplaySeq.PackagedDrug_NADACClassificationForRateSettingDescription, new Multistring(NADACClassificationForRateSetting)));
			}
			if (NDC != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_NDC, (int)ExtendedPropertyDisplaySeq.PackagedDrug_NDC, new Multistring(NDC)));
			}
			if (NDCFormatCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_NDCFormat, (int)ExtendedPropertyDisplaySeq.PackagedDrug_NDCFormat, new Multistring(NDCFormatCode.CodeValue)));
			}
			if (NDCFormatted != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_NDCFormatted, (int)ExtendedPropertyDisplaySeq.PackagedDrug_NDCFormatted, new Multistring(NDCFormatted)));
			}
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_NDCFoundInAvailableApprovedSources, (int)ExtendedPropertyDisplaySeq.PackagedDrug_NDCFoundInAvailableApprovedSources, new Multistring(NDCFoundInAvailableApprovedSourcesIndicator ? "1" : "0")));
			// NeedleGauge and NeedleLength are nullable. A drug with no needle data still gets
			// both entries, with empty text.
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_NeedleGauge, (int)ExtendedPropertyDisplaySeq.PackagedDrug_NeedleGauge, new Multistring(NeedleGauge.ToString())));
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_NeedleLength, (int)ExtendedPropertyDisplaySeq.PackagedDrug_NeedleLength, new Multistring(NeedleLength.ToString())));
			if (ObsoleteDate != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_ObsoleteDate, (int)ExtendedPropertyDisplaySeq.PackagedDrug_ObsoleteDate, new Multistring(ObsoleteDate)));
			}
			if (OtherFDASourceCode != null) {
				// OtherFDASourceCode is stored under the OtherSupplyChanFdaSrce property type.
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_OtherSupplyChanFdaSrce, (int)ExtendedPropertyDisplaySeq.PackagedDrug_OtherSupplyChanFdaSrce, new Multistring(OtherFDASourceCode.CodeValue)));
			}
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_OuterPackage, (int)ExtendedPropertyDisplaySeq.PackagedDrug_OuterPackage, new Multistring(OuterPackageIndicator ? "1" : "0")));
			if (PackageDescription != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_PackageDescription, (int)ExtendedPropertyDisplaySeq.PackagedDrug_PackageDescription, new Multistring(PackageDescription)));
			}
			// Package quantity, size and size equivalent are value types, so they are added
			// unconditionally.
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_PackageQuantity, (int)ExtendedPropertyDisplaySeq.PackagedDrug_PackageQuantity, new Multistring(PackageQuantity.ToString())));
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_PackageSize, (int)ExtendedPropertyDisplaySeq.PackagedDrug_PackageSize, new Multistring(PackageSize.ToString())));
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_PackageSizeEquivalent, (int)ExtendedPropertyDisplaySeq.PackagedDrug_PackageSizeEquivalent, new Multistring(PackageSizeEquivalentValue.ToString())));
			if (PackageSizeUnitsCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_PackageSizeUnits, (int)ExtendedPropertyDisplaySeq.PackagedDrug_PackageSizeUnits, new Multistring(PackageSizeUnitsCode.CodeValue)));
			}
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_PatientPackageInsert, (int)ExtendedPropertyDisplaySeq.PackagedDrug_PatientPackageInsert, new Multistring(PatientPackageInsertIndicator ? "1" : "0")));
			if (PreservativeFreeCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_PreserveFree, (int)ExtendedPropertyDisplaySeq.PackagedDrug_PreserveFree, new Multistring(PreservativeFreeCode.CodeValue)));
			}
			if (PreviousNDC != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_PreviousNDC, (int)ExtendedPropertyDisplaySeq.PackagedDrug_PreviousNDC, new Multistring(PreviousNDC)));
			}
			if (PrivateLabeledProductCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_PrivateLabel, (int)ExtendedPropertyDisplaySeq.PackagedDrug_PrivateLabel, new Multistring(PrivateLabeledProductCode.CodeValue)));
			}
			if (ReasonNotPricedCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_ReasonNotPriced, (int)ExtendedPropertyDisplaySeq.PackagedDrug_ReasonNotPriced, new Multistring(ReasonNotPricedCode.CodeValue)));
			}
			if (RepackagedOriginalNDC != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_RepackagedOriginalNDC, (int)ExtendedPropertyDisplaySeq.PackagedDrug_RepackagedOriginalNDC, new Multistring(RepackagedOriginalNDC)));
			}
			if (RepackagerCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_Repackager, (int)ExtendedPropertyDisplaySeq.PackagedDrug_Repackager, new Multistring(RepackagerCode.CodeValue)));
			}
			if (ReplacementNDC != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_ReplacementNDC, (int)ExtendedPropertyDisplaySeq.PackagedDrug_ReplacementNDC, new Multistring(ReplacementNDC)));
			}
			if (StorageCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_DrugStorage, (int)ExtendedPropertyDisplaySeq.PackagedDrug_DrugStorage, new Multistring(StorageCode.CodeValue)));
			}
			if (SugarFreeCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_SugarFree, (int)ExtendedPropertyDisplaySeq.PackagedDrug_SugarFree, new Multistring(SugarFreeCode.CodeValue)));
			}
			// As with the needle values, a null SyringeCapacity produces an entry with empty text.
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_SyringeCapacity, (int)ExtendedPropertyDisplaySeq.PackagedDrug_SyringeCapacity, new Multistring(SyringeCapacity.ToString())));
			if (ThirdPartyRestrictionCode != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_ThirdPartyRestriction, (int)ExtendedPropertyDisplaySeq.PackagedDrug_ThirdPartyRestriction, new Multistring(ThirdPartyRestrictionCode.CodeValue)));
			}
			if (Top200Rank != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_Top200Rank, (int)ExtendedPropertyDisplaySeq.PackagedDrug_Top200Rank, new Multistring(Top200Rank)));
			}
			if (Top50GenericsRank != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_Top50Rank, (int)ExtendedPropertyDisplaySeq.PackagedDrug_Top50Rank, new Multistring(Top50GenericsRank)));
			}
			if (TradeName != null) {
				this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_TradeName, (int)ExtendedPropertyDisplaySeq.PackagedDrug_TradeName, new Multistring(TradeName)));
			}
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_UnitDosePackaging, (int)ExtendedPropertyDisplaySeq.PackagedDrug_UnitDosePackaging, new Multistring(UnitDosePackagingIndicator ? "1" : "0")));
			this.ExtendedProperties.Add(new ExtendedProperty(this.ID, (int)ExtendedPropertyType.PackagedDrug_UnitsOfUsePackaging, (int)ExtendedPropertyDisplaySeq.PackagedDrug_UnitsOfUsePackaging, new Multistring(UnitsOfUsePackagingIndicator ? "1" : "0")));
		}

		/// <summary>
		/// Resolves the labeler once and keeps it in the field. If the lookup returns null, the
		/// next call tries again because the null check fails again.
		/// </summary>
		public Labeler GetLabeler() {
            if (labeler == null) {
                labeler = Labeler.GetInstanceX(labelerid);
            }
            return labeler;
        }

		/// <summary>
		/// This date is the date the PackageDrug was added to the database.
		/// </summary>
		public string AddDate { get { return this.addDate; } }

		/// <summary>
		/// Returns the BrandName of the PackagedDrug.
		/// </summary>
		public string BrandName { get { return brandName; } }

		/// <summary>
		/// Returns the <see cref="DispensableDrug">DispensableDrug</see> for this PackagedDrug.
		/// </summary>
		public DispensableDrug DispensableDrug { get { return DispensableDrug.GetInstanceX(medID); } }

		/// <summary>
		/// Returns the <see cref="DispensableGeneric">DispensableGeneric</see> for this PackagedDrug.
		/// </summary>
		public DispensableGeneric DispensableGeneric { get { return DispensableGeneric.GetInstanceX(gcnseqno); } }

		/// <summary>
		/// Returns the <see cref="DrugName">DrugName</see> for this PackagedDrug.
		/// </summary>
		public DrugName DrugName { get { return DrugName.GetInstanceX(drugNameID); } }

		/// <summary>
        /// Returns the <see cref="BrimeDex.APIShared.Content.DosageForm">DosageForm</see> for this PackagedDrug.
		/// </summary>
        public BrimeDex.APIShared.Content.DosageForm DoseForm { get { return BrimeDex.APIShared.Content.DosageForm.GetInstanceX(doseFormID); } }

		/// <summary>
		/// Returns the GenericMedID for this PackagedDrug.
		/// </summary>
		public int GenericMedID { get { return genericMedID; } }

		/// <summary>
		/// Returns the MedStregth for this PackagedDrug.
		/// </summary>
		public Multistring MedStrength { get { return medStrength; } }

		/// <summary>
		/// Returns the MedStrengthUnit for this PackagedDrug.
		/// </summary>
		public Multistring MedStrengthUnit { get { return medStrengthUnit; } }

		/// <summary>
        /// Returns the <see cref="BrimeDex.APIShared.Content.ClinicalRoute">ClinicalRoute</see> for this PackagedDrug.
		/// </summary>
        public BrimeDex.APIShared.Content.ClinicalRoute Route { get { return BrimeDex.APIShared.Content.ClinicalRoute.GetInstanceX(routeID); } }

		/// <summary>
		/// Returns the <see cref="RoutedDoseFormDrug">RoutedDoseFormDrug</see> for this PackagedDrug.
		/// </summary>
		public RoutedDoseFormDrug RoutedDoseFormDrug { get { return RoutedDoseFormDrug.GetInstanceX(routedDoseFormDrugID); } }

		/// <summary>
		/// Returns the <see cref="RoutedDrug">RoutedDrug</see> for this PackagedDrug.
		/// </summary>
		public RoutedDrug RoutedDrug { get { return RoutedDrug.GetInstance(routedDrugID); } }

		/// <summary>
		/// Returns the universal identifier for this PackagedDrug.
		/// </summary>
		public override UnivID ID { get { return new UnivID(UnivIDDomain.GALRITIX, UnividType, this.pdid); } }

		/// <summary>
		/// These auto-properties are set only by the constructor. addFlattenedExtProps reads them
		/// to build the extended properties.
		/// </summary>
		public string AdditionalDescriptor { get; private set; }
		public GALRITIXCode AlcoholFreeCode { get; private set; }
		public bool AuthorizedGenericIndicator { get; private set; }
		public bool BulkChemicalIndicator { get; private set; }
		public GALRITIXCode CMSDrugCategoryCode { get; private set; }
		public GALRITIXCode CMSDrugTypeCode { get; private set; }
		public string CMSFDAApprovalDate { get; private set; }
		public string CMSFDATherapeuticEquivalencyCode { get; private set; }
		public string CMSMarketEntryDate { get; private set; }
		public string CMSReactivationDate { get; private set; }
		public string CMSTerminationDate { get; private set; }
		/// <summary>
		/// Non-nullable numeric properties cannot signal a missing value. What Utils.GetDecimal
		/// gives for an empty column is what callers see.
		/// </summary>
		public decimal CMSUnitsPerPackage { get; private set; }
		public GALRITIXCode CMSUnitTypeCode { get; private set; }
		public GALRITIXCode CODStatusCode { get; private set; }
		public string CODStatusDEffectiveDate { get; private set; }
		public GALRITIXCode ConsolidatedPrice1CurrentSourceReasonCode { get; private set; }
		public GALRITIXCode ConsolidatedPrice2CurrentSourceReasonCode { get; private set; }
		public string FDACurrentAndArchivedNSDEMarketingCategory { get; private set; }
		public string FDACurrentAndArchivedNSDEMarketingEndDate { get; private set; }
		public string FDACurrentAndArchivedNSDEMarketingStartDate { get; private set; }
		public string FDACurrentNSDEMarketingCategory { get; private set; }
		public string FDACurrentNSDEMarketingEndDate { get; private set; }
		public string FDACurrentNSDEMarketingStartDate { get; private set; }
		public int FDAListingSequenceNumber { get; private set; }
		public bool FDARegisteredNDCIndicator { get; private set; }
		public string FDARepackagedOriginalCore9 { get; private set; }
		public string GALRITIXMaintainedGALRITIXRegisteredNDC { get; private set; }
		public GALRITIXCode FederalDEAClassCode { get; private set; }
		public GALRITIXCode FederalLegendCode { get; private set; }
		public GALRITIXCode GenericDrugNameCode { get; private set; }
		public GALRITIXCode GenericManufacturerCode { get; private set; }
		public GALRITIXCode GenericTherapeuticEquivalenceCode { get; private set; }
		public bool HasANDAIndicator { get; private set; }
		public bool HasBLAIndicator { get; private set; }
		public bool HasNDAIndicator { get; private set; }
		public bool HasOTCMonographIndicator { get; private set; }
		public bool InactiveIngredientReviewIndicator { get; private set; }
		public bool InnerPackageIndicator { get; private set; }
		public GALRITIXCode InnovatorCode { get; private set; }
		public string LabelName30 { get; private set; }
		public GALRITIXCode LabelName25GenericNameCode { get; private set; }
		public string LatestPriceVerificationDate { get; private set; }
		public GALRITIXCode LatexFreeCode { get; private set; }
		public string ListedManufacturerName { get; private set; }
		public bool MaintenanceDrugIndicator { get; private set; }
		public string MostRecentAddDate { get; private set; }
		public GALRITIXCode MultipleSourceCode { get; private set; }
		public string NADACClassificationForRateSetting { get; private set; }
		public string NDC { get; private set; }
		public GALRITIXCode NDCFormatCode { get; private set; }
		public string NDCFormatted { get; private set; }
		public bool NDCFoundInAvailableApprovedSourcesIndicator { get; private set; }
		/// <summary>
		/// Nullable decimals distinguish a missing measurement from zero, unlike the package-size
		/// decimals below.
		/// </summary>
		public decimal? NeedleGauge { get; private set; }
		public decimal? NeedleLength { get; private set; }
		public string ObsoleteDate { get; private set; }
		public GALRITIXCode ObsoleteReasonCode { get; private set; }
		public GALRITIXCode OtherFDASourceCode { get; private set; }
		public bool OuterPackageIndicator { get; private set; }
		public string PackageDescription { get; private set; }
		public int PackageQuantity { get; private set; }
		public decimal PackageSize { get; private set; }
		public decimal PackageSizeEquivalentValue { get; private set; }
		public GALRITIXCode PackageSizeUnitsCode { get; private set; }
		public bool PatientPackageInsertIndicator { get; private set; }
		public GALRITIXCode PreservativeFreeCode { get; private set; }
		public string PreviousNDC { get; private set; }
		public GALRITIXCode PrivateLabeledProductCode { get; private set; }
		public GALRITIXCode ReasonNotPricedCode { get; private set; }
		public string RepackagedOriginalNDC { get; private set; }
		public GALRITIXCode RepackagerCode { get; private set; }
		public string ReplacementNDC { get; private set; }
		public GALRITIXCode StorageCode { get; private set; }
		public GALRITIXCode SugarFreeCode { get; private set; }
		public decimal? SyringeCapacity { get; private set; }
		public string TallManBrandName { get; private set; }
		public GALRITIXCode TallManBrandNameSourceCode { get; private set; }
		public string TallManDescription { get; private set; }
		public GALRITIXCode TallManDescriptionSourceCode { get; private set; }
		public string TallManLabelName { get; private set; }
		public GALRITIXCode TallManLabelNameSourceCode { get; private set; }
		public GALRITIXCode ThirdPartyRestrictionCode { get; private set; }
		public string Top200Rank { get; private set; }
		public string Top50GenericsRank { get; private set; }
		public string TradeName { get; private set; }
		public bool UnitDosePackagingIndicator { get; private set; }
		public bool UnitsOfUsePackagingIndicator { get; private set; }
		public MedicarePartD.MorphineEquivalenceCode MorphineEquivalenceCode { get; private set; }

		/// <summary>
		/// All lookups for this type go through the one cache registered in the static constructor.
		/// </summary>
		internal static ICache getCache() { return Cache.GetCache(UnividType); }

		/// <summary>
		/// Caches this drug's clinical quantity units of measure in the
		/// ClinicalQuantityUnitOfMeasure cache under the key "PACKDRUG+" plus the pdid. For
		/// example, pdid "123" gives "PACKDRUG+123".
		/// </summary>
		public ClinicalQuantityUnitOfMeasure[] GetClinicalQuantityUnitsOfMeasure() {
			string key = "PACKDRUG+" +this.ID.ID;
			ClinicalQuantityUnitOfMeasure[] qums = (ClinicalQuantityUnitOfMeasure[])Cache.GetCache(ClinicalQuantityUnitOfMeasure.CACHE_TYPE).GetItem(key);
			if (qums == null) {
				// The lock is static, so concurrent loads for different drugs also wait on each
				// other.
				lock (cqUomLock) {
					if (qums == null) { 
						DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.ID.ID);
						using(DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.PackagedDrug_ClinicalQuantityUOM, parm1)) {
							// If the query returns no rows, an empty array is cached. Later calls
							// get a non-null empty array and do not query again.
							List<ClinicalQuantityUnitOfMeasure> cqums = new List<ClinicalQuantityUnitOfMeasure>(dt.Rows.Count);
							foreach(DataRow row in dt.Rows) {
								// Each unit of measure is built with a reference to this drug and
								// its row.
								cqums.Add(new ClinicalQuantityUnitOfMeasure(this, row));
							}
							qums = cqums.ToArray();
							Cache.GetCache(ClinicalQuantityUnitOfMeasure.CACHE_TYPE).Put(key, qums);
						}
					}
				}
			}
			return qums;
		}

		/// <summary>
		/// Returns the <see cref="PackagedDrug">PackagedDrug</see> for the specified pdid.
		/// </summary>
		public static PackagedDrug GetInstance(string id) { return (PackagedDrug)CodeDescription.GetInstance(UnividType, id); }

		/// <summary>
		/// Returns the <see cref="PackagedDrug">PackagedDrug</see> for the specified pdid.
		/// </summary>
		public static PackagedDrug GetInstanceX(string id) { return (PackagedDrug)CodeDescription.GetInstanceX(UnividType, id); }

        /// <summary>
        /// Strength data come from the dispensable generic resolved through the gcnseqno, so all
        /// packages of one generic report the same strengths.
        /// </summary>
        public IngredientStrength[] GetNDDFIngredientStrength()
        {
            return this.DispensableGeneric.GetNDDFIngredientStrength();
        }

        /// <summary>
        /// A null ingredient returns the strength only when exactly one exists, and returns null
        /// for zero or several. Otherwise it returns the first entry whose HIC sequence number
        /// equals the ingredient, skipping entries without one. For example, with strengths [A] and
        /// a null ingredient, the result is A.
        /// </summary>
        public IngredientStrength GetNDDFIngredientStrength(IHICSeqNo ingredient)
        {
            IngredientStrength[] nddfIngreds = GetNDDFIngredientStrength();
            if (ingredient == null && nddfIngreds.Length == 1) { return nddfIngreds[0];}
            else if (ingredient == null) { return null; }
            for (int i = 0; i < nddfIngreds.Length; i++)
            {
                if (nddfIngreds[i].NDDFHICSeqNo != null && ingredient.Equals(nddfIngreds[i].NDDFHICSeqNo))
                {
                    return nddfIngreds[i];
                }
            }
            return null;
        }

        public PatientCounselingMessage[] GetPatientCounselingMessages(LanguageTypeCode languagePreference)
	{
		// Counseling messages belong to the generic. This resolves it with GetInstance, not the
		// GetInstanceX behind the DispensableGeneric property.
		return DispensableGeneric.GetInstance(this.gcnseqno).GetPatientCounselingMessages(languagePreference);
	}

	public override DispensableGeneric[] GetDispensableGenerics()
	{
		// Returns a one-element array holding whatever GetInstance returns for this drug's
		// gcnseqno.
		return (new List<DispensableGeneric> {DispensableGeneric.GetInstance(this.gcnseqno)}).ToArray();
	}
	public LabelWarning[] GetLabelWarnings(LanguageTypeCode languagePreference) { return this.DispensableGeneric.GetLabelWarnings(languagePreference); }

	/// <summary>
	/// Clinical IDs are loaded from the dispensable drug's identifier. The emptiness check runs
	/// again on each call, so a drug whose load yields no IDs queries again every time.
	/// </summary>
	public override UnivIDSet GetClinicalIds() {
		if (this.clinicalIDs.Count == 0) {
			lock(clinicalIDs) {
				if(clinicalIDs.Count == 0) {
					clinicalIDs = ClinicalIDLoader.loadDrugClinicalIDs(this.DispensableDrug.ID);
				}
			}
		}
		return this.clinicalIDs;
	}

    /// <summary>
    /// With no filter, every drug-food record is returned. A filter keeps records at that level or
    /// above: "Significant" adds MoreSignificant and MostSignificant, "More significant" adds
    /// MostSignificant, and any other level keeps only itself.
    /// </summary>
    public DrugFoodRecord[] GetDrugFoodInteractions(DrugFoodSignificanceCode significanceFilter = null)
    {
        // The filter is a lazily concatenated sequence, so it is re-enumerated by each Contains
        // call in the loop below.
        IEnumerable<DrugFoodSignificanceCode> filterList = new List<DrugFoodSignificanceCode>();
        if (significanceFilter != null)
        {
            filterList = filterList.Concat(new List<DrugFoodSignificanceCode> { significanceFilter });
            // Levels are matched by their ToString text, so the case labels must equal the codes'
            // text exactly.
            switch (significanceFilter.ToString())
            {
                case "Significant":
                    filterList = filterList.Concat(
                        new List<DrugFoodSignificanceCode> { 
                            DrugFoodSignificanceCode.MoreSignificant, 
                            DrugFoodSignificanceCode.MostSignificant 
                        });
                    break;
                case "More significant":
                    filterList = filterList.Concat(new List<DrugFoodSignificanceCode> { DrugFoodSignificanceCode.MostSignificant });
                    break;
            }
        }
        List<DrugFoodRecord> drugFoodRecordList = new List<DrugFoodRecord>();
        // Records come from the drug's clinical IDs, so GetClinicalIds is loaded first if it has
        // not been loaded yet.
        DrugFoodRecord[] drugFoodRecords = ClinicalIDLoader.getDFRecords(GetClinicalIds());
        foreach (DrugFoodRecord record in drugFoodRecords)
        {
            if ((significanceFilter == null) ||
                filterList.Contains(record.SignificanceCode))
            {
                drugFoodRecordList.Add(record);
            }
        }
        return drugFoodRecordList.ToArray();
    }

    /// <summary>
    /// Drug-drug links are keyed by the dispensable generic's identifier, not by this package's ID.
    /// An empty result is reloaded on each call, and callers get a fresh array copy.
    /// </summary>
    public DrugDrugLink[] GetDrugDrugLinks()
    {
        if (this.drugDrugLinks.Count == 0)
        {
            lock (drugDrugLinks)
            {
                if (this.drugDrugLinks.Count == 0)
                {
                    UnivID dispensableGenericUnivID = this.DispensableGeneric.ID;
                    this.drugDrugLinks = ClinicalIDLoader.loadDrugDrugLinks(dispensableGenericUnivID);
                }
            }
        }
        return this.drugDrugLinks.ToArray();
    }

    /// <summary>
    /// Inactive-ingredient links are loaded with this package's own identifier, unlike the active
    /// links, which use the generic.
    /// </summary>
    public DrugDrugLink[] GetDrugDrugInactiveLinks()
    {
        if (this.inactiveDrugDrugLinks.Count == 0)
        {
            lock (this.inactiveDrugDrugLinks)
            {
                if (this.inactiveDrugDrugLinks.Count == 0)
                {
                    this.inactiveDrugDrugLinks = ClinicalIDLoader.loadDrugDrugInactiveLinks(this.ID);
                }
            }
        }
        return this.inactiveDrugDrugLinks.ToArray();
    }

    /// <summary>
    /// Duplicate therapy classes are derived from the same clinical IDs as the precaution lookups.
    /// </summary>
    public DuplicateTherapyClass[] GetDuplicateTherapyClasses()
    {
        return ClinicalIDLoader.getDTClasses(GetClinicalIds());
    }

    /// <summary>
    /// Loads ingredients by pdid into the inherited list and reuses any Ingredient already in the
    /// ingredient cache. The loaded flag is set even when there are no rows, so an empty result is
    /// not queried again.
    /// </summary>
    public override Ingredient[] GetIngredients()
    {
        if (!areIngredientsLoaded)
        {
            lock (this.ings)
            {
                if (!areIngredientsLoaded)
                {
                    DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.ID.ID);
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.PackagedDrug_GetIngredients, parm1))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            UnivID ingredientUnivID = new UnivID(Convert.ToString(row["univid"]));
                            Ingredient ingredient = (Ingredient)Cache.GetCache(Ingredient.UnividType).GetItem(ingredientUnivID);
                            if (ingredient == null)
                            {
                                ingredient = new Ingredient(row);
                                // New ingredients are added to their own type's cache, so other
                                // drugs listing the same ingredient share the object.
                                Cache.GetCache(Ingredient.UnividType).Put(ingredient);
                            }
                            ings.Add(ingredient);
                        }

                        areIngredientsLoaded = true;
                    }
                }
            }
        }

        return this.ings.ToArray();
    }

    /// <summary>
    /// With no filter, all geriatric records are returned. With a filter, the chosen severity is
    /// kept, and for code value "2" Contraindication is added as well. Any other value matches only
    /// itself.
    /// </summary>
    public GeriatricRecord[] GetPrecautionsGeriatric(GeriatricSeverityCode severityFilter = null)
    {
        List<GeriatricSeverityCode> filterList = new List<GeriatricSeverityCode>();
        if (severityFilter != null)
        {
            filterList = filterList.Concat(
                new List<GeriatricSeverityCode> { severityFilter }
                ).ToList();

            switch (severityFilter.CodeValue.ToString())
            {
                case "2":
                    filterList = filterList.Concat(
                        new List<GeriatricSeverityCode> { GeriatricSeverityCode.Contraindication }
                        ).ToList();
                    break;
            }
        }

        List<GeriatricRecord> geriatricRecordList = new List<GeriatricRecord>();
        GeriatricRecord[] geriatricRecords = ClinicalIDLoader.getGeriatricRecords(GetClinicalIds());
        foreach (GeriatricRecord record in geriatricRecords)
        {
            if ((severityFilter == null) ||
                filterList.Contains(record.SeverityLevelCode))
            {
                geriatricRecordList.Add(record);
            }
        }
        return geriatricRecordList.ToArray();
    }
    /// <summary>
    /// Lactation filtering widens by code value. "3" adds Precaution and AbsoluteContraindication,
    /// "2" adds AbsoluteContraindication, and other values match only the chosen severity.
    /// </summary>
    public LactationRecord[] GetPrecautionsLactation(LactationSeverityCode severityFilter = null)
    {
        List<LactationSeverityCode> filterList = new List<LactationSeverityCode>();
        if (severityFilter != null)
        {
            filterList = filterList.Concat(
                new List<LactationSeverityCode> { severityFilter }).ToList();

            switch (severityFilter.CodeValue.ToString())
            {
                case "3":
                    filterList = filterList.Concat(
                        new List<LactationSeverityCode> { 
                            LactationSeverityCode.Precaution,
                            LactationSeverityCode.AbsoluteContraindication
                        }).ToList();
                    break;

                case "2":
                    filterList = filterList.Concat(
                        new List<LactationSeverityCode> { LactationSeverityCode.AbsoluteContraindication }
                        ).ToList();
                    break;
            }
        }

        List<LactationRecord> LactationRecordList = new List<LactationRecord>();
        LactationRecord[] LactationRecords = ClinicalIDLoader.getLactationRecords(GetClinicalIds());
        foreach (LactationRecord record in LactationRecords)
        {
            if ((severityFilter == null) ||
                filterList.Contains(record.SeverityLevelCode))
            {
                LactationRecordList.Add(record);
            }
        }
        return LactationRecordList.ToArray();
    }
    /// <summary>
    /// Pediatric filtering follows the same pattern. "3" adds SeverePrecaution and
    /// Contraindication, "2" adds Contraindication, and a null filter returns every record.
    /// </summary>
    public PediatricRecord[] GetPrecautionsPediatric(PediatricSeverityCode severityFilter = null)
    {
        List<PediatricSeverityCode> filterList = new List<PediatricSeverityCode>();
        if (severityFilter != null)
        {
            filterList = filterList.Concat(
                new List<PediatricSeverityCode> { severityFilter }
                ).ToList();

            switch (severityFilter.CodeValue.ToString())
            {
                case "3":
                    filterList = filterList.Concat(
                        new List<PediatricSeverityCode>
                        {  
                            PediatricSeverityCode.SeverePrecaution,
                            PediatricSeverityCode.Contraindication
                        }).ToList();
                    break;

                case "2":
                    filterList = filterList.Concat(
                        new List<PediatricSeverityCode> 
                        { 
                            PediatricSeverityCode.Contraindication 
                        }
                        ).ToList();
                    break;
            }
        }

        List<PediatricRecord> pediatricRecordList = new List<PediatricRecord>();
        PediatricRecord[] pediatricRecords = ClinicalIDLoader.getPediatricRecords(GetClinicalIds());
        foreach (PediatricRecord record in pediatricRecords)
        {
            if ((severityFilter == null) ||
                filterList.Contains(record.SeverityLevelCode))
            {
                pediatricRecordList.Add(record);
            }
        }
        return pediatricRecordList.ToArray();
    }
    /// <summary>
    /// Unlike the other precaution filters, the set of pregnancy severities to keep is built by
    /// PregnancySeverityCode.getFilterBySingleCode.
    /// </summary>
    public PregnancyRecord[] GetPrecautionsPregnancy(PregnancySeverityCode severityFilter = null)
    {
        List<PregnancySeverityCode> filterList = new List<PregnancySeverityCode>();
        if(severityFilter != null)
        {
            filterList = PregnancySeverityCode.getFilterBySingleCode(severityFilter);
        }
        
        List<PregnancyRecord> pregnancyRecordList = new List<PregnancyRecord>();
        PregnancyRecord[] pregnancyRecords = ClinicalIDLoader.getPregnancyRecords(GetClinicalIds());
        foreach (PregnancyRecord record in pregnancyRecords)
        {
            if ((severityFilter == null) ||
                filterList.Contains(record.SeverityLevelCode))
            {
                pregnancyRecordList.Add(record);
            }
        }
        return pregnancyRecordList.ToArray();
    }
    /// <summary>
    /// Returns false for every instance.
    /// </summary>
    public bool HasPackagedDrugs { get { return false; } }

    // begin PackagedDrug public methods
    public PackagedDrugPrice[] GetPrices(PriceTypeCode code = null)
    {
        // Only prices flagged IsCurrent are loaded. With a price type given, the result is a new
        // array of the matching entries.
        loadPackagedDrugPrices();
        if (code != null)
        {
            return prices.Where(x => x.PriceType.Equals(code)).ToArray();
        }
        return prices;
    }
    /// <summary>
    /// Runs the same procedure as the current prices but keeps every row, current or not.
    /// </summary>
    public PackagedDrugPrice[] GetPriceHistory(PriceTypeCode code = null)
    {
        loadPackagedDrugPriceHistory();
        if (code != null)
        {
            return priceHistory.Where(x => x.PriceType.Equals(code)).ToArray();
        }
        return priceHistory;
    }
    /// <summary>
    /// Caches acetaminophen dose strength in this type's cache under "GALRITIX.PACKDRUGMEDDOSESTR+"
    /// plus the pdid plus "-1". The morphine method uses "-2", so the two never share an entry. If
    /// no row comes back, it returns null and caches nothing.
    /// </summary>
    public AcetaminophenDoseStrength GetAcetaminophenDosing()
    {
        string key = "GALRITIX.PACKDRUGMEDDOSESTR+" + this.ID.ID + "-1";
        AcetaminophenDoseStrength dosing = getCache().GetItem(key) as AcetaminophenDoseStrength;
        if (dosing == null)
        {
            // Double-checked with a per-instance lock. The cache is read again inside the lock, so
            // a value stored by another thread is reused instead of queried again.
            lock (this.acetaminophenLock)
            {
                dosing = getCache().GetItem(key) as AcetaminophenDoseStrength;
                if (dosing == null)
                {
                    // par1 selects the dose category by its code number, and par2 is the full
                    // identifier string, not the bare pdid used elsewhere.
                    List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter> {
                        new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, (int)MedicarePartDCode.Acetaminophen),
						new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, this.ID.ToString())
					};
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.MedicareDoseStrength_NDC.ToString(), parms))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            AcetaminophenDoseStrength dose = getCache().GetItem(key) as AcetaminophenDoseStrength;
                            if (dosing == null)
                            {
                                dose = new AcetaminophenDoseStrength(row);
                                getCache().Put(key, dose);
                            }
                            dosing = dose;
                        }
                    }
                }
            }
        }
        return dosing;
    }
    /// <summary>
    /// Same pattern as the acetaminophen method, but for the morphine-equivalent category. It uses
    /// its own lock and the "-2" cache key.
    /// </summary>
    public MorphineEquivalentDoseStrength GetMorphineEquivalentDosing()
    {
        string key = "GALRITIX.PACKDRUGMEDDOSESTR+" + this.ID.ID + "-2";
        MorphineEquivalentDoseStrength dosing = getCache().GetItem(key) as MorphineEquivalentDoseStrength;
        if (dosing == null)
        {
            lock (this.morphineLock)
            {
                dosing = getCache().GetItem(key) as MorphineEquivalentDoseStrength;
                if (dosing == null)
                {
                    List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter> {
						new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, (int)MedicarePartDCode.MorphineEquivalent),
						new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, this.ID.ToString())
					};
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.MedicareDoseStrength_NDC.ToString(), parms))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            MorphineEquivalentDoseStrength dose = getCache().GetItem(key) as MorphineEquivalentDoseStrength;
                            if (dosing == null)
                            {
                                dose = new MorphineEquivalentDoseStrength(row);
                                getCache().Put(key, dose);
                            }
                            dosing = dose;
                        }
                    }
                }
            }
        }
        return dosing;
    }

	/// <summary>
	/// Type filtering works on a local copy. Without history, it keeps for each product and price
	/// type every entry dated on or after the latest date not later than today. Without future
	/// prices, it then drops entries dated after today. For example, dates D1&lt;D2&lt;=today&lt;D3
	/// keep D2 and D3, and then only D2.
	/// </summary>
	public ProductPrice[] GetProductPrices(ProductPriceType code = null, bool includeHistory = false, bool futurePrices = false)
    {
        loadProductPrices();
        ProductPrice[] productPrices = this.productPrices;
        List<ProductPrice> prices = new List<ProductPrice>();
        if (code != null)
        {
            // Filtering by code works on a local copy, so the cached productPrices field keeps
            // the full set for other callers.
            productPrices = productPrices.Where(x => x.PriceType.Equals(code)).ToArray();
        }
        // Dates are compared as yyyyMMdd strings, whose text order matches calendar order only
        // when PriceEffectiveDate uses the same eight-digit form.
        string today = DateTime.Today.ToString("yyyyMMdd");
        if (!includeHistory)
        {
            // Groups whose entries are all dated after today produce no group, so those products
            // drop out entirely when history is excluded.
            var latestEffectiveDates =
                from c in productPrices
				where c.PriceEffectiveDate.CompareTo(today) <= 0
				group c by new { c.ProductID, c.PriceType } into g
				select new
				{
					ProductID = g.Key.ProductID,
					PriceType = g.Key.PriceType,
					MaxEffectiveDate = g.Max(q => q.PriceEffectiveDate),
				};

			lock (prices)
			{
				foreach (var item in latestEffectiveDates)
				{
					foreach (ProductPrice price in productPrices.Where(x => x.ProductID == item.ProductID && x.PriceType.Equals(item.PriceType) && x.PriceEffectiveDate.CompareTo(item.MaxEffectiveDate) >= 0).ToArray())
					{
						prices.Add(price);
					}
				}
				productPrices = prices.ToArray();
            }
        }
        // This runs after the history step, so future-dated entries kept there are removed here
        // unless futurePrices is true.
        if (!futurePrices)
        {
            productPrices = productPrices.Where(x => x.PriceEffectiveDate.CompareTo(today) <= 0).ToArray();
        }
        return productPrices;
    }
    /// <summary>
    /// Loads the move history on first access and returns the snapshot array.
    /// </summary>
    public PkgDrugDispDrugMoveHistory[] DispDrugMoveHistory
    {
        get {
            loadMoveHistory();
            return this.histories; 
        }
    }
	/// <summary>
	/// The first column of the first row is read as a count, and anything above zero means true.
	/// The loaded flag is set even when no rows return, so the false result is kept.
	/// </summary>
	public bool HasInactiveIngredientEvaluation {
		get {
			if (!this.hasInactiveIngredientEvaluationLoaded) {
				DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.ID.ToString());
				using(DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.PackagedDrug_GetInactiveEvaluated, parm1)) {
					if (!hasInactiveIngredientEvaluationLoaded) {
						if (dt.Rows.Count > 0) {
							if (Convert.ToInt32(dt.Rows[0][0]) > 0) {
								this.hasInactiveIngredientEvaluation = true;
							}
						}
						this.hasInactiveIngredientEvaluationLoaded = true;
					}
				}
			}
			return this.hasInactiveIngredientEvaluation;
		}
	}
    /// <summary>
    /// Keeps links whose relationship type equals any listed code, and whose application type
    /// equals any listed code. A null or empty list skips that filter. loadBiosimilarDrugLinks
    /// rebuilds the field from the backing list on each call, so an earlier call's filters do not
    /// carry over.
    /// </summary>
    public BiosimilarDrugLink[] GetBiosimilarDrugLinks(List<BiosimilarRelationshipTypeCode> biosimilarRelationshipTypeCodes = null,
        List<BiosimilarApplicationTypeCode> biosimilarApplicationTypeCodes = null)
    {
        loadBiosimilarDrugLinks();
        if (biosimilarRelationshipTypeCodes != null && biosimilarRelationshipTypeCodes.Count > 0)
        {
            biosimilarDrugLinks = biosimilarDrugLinks.Where(x => biosimilarRelationshipTypeCodes.Any(rtc => x.RelationshipType ==  rtc)).ToArray();
        }
        if (biosimilarApplicationTypeCodes != null && biosimilarApplicationTypeCodes.Count > 0)
        {
            biosimilarDrugLinks = biosimilarDrugLinks.Where(x => biosimilarApplicationTypeCodes.Any(atc => x.ApplicationTypeBiosimilarDrug == atc)).ToArray();
        }
        return biosimilarDrugLinks;
    }
    // end PackagedDrug public methods

    // begin PackagedDrug private methods
    private void loadPackagedDrugPrices()
    {
        // Keeps only rows whose PackagedDrugPrice reports IsCurrent. At the end, prices is
        // re-snapshotted from the backing list on each call, loaded or not.
        if (prices == null)
        {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.ID.ID);
            DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.PackagedDrug_LoadPrices, parm1);
            PackagedDrugPrice packPrice = null;
            lock (listPrices)
            {
                // The query above runs outside the lock, so two threads can both query. Only the
                // first thread into the lock fills the list, because it assigns the array before
                // leaving the lock. The list is the lock object and the data
                // store both.
                if (prices == null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        packPrice = new PackagedDrugPrice(row);
                        if (packPrice.IsCurrent)
                        {
                            listPrices.Add(packPrice);
                        }
                    }
                    prices = listPrices.ToArray();
                }
                dt.Dispose();
            }
        }
        prices = listPrices.ToArray();
    }
    /// <summary>
    /// Loads every price row with no currency filter. Unlike the current-price loader, it does not
    /// re-snapshot on later calls.
    /// </summary>
    private void loadPackagedDrugPriceHistory()
    {
        if (priceHistory == null)
        {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.ID.ID);
            DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.PackagedDrug_LoadPrices, parm1);
            PackagedDrugPrice packPrice = null;
            lock (listPricesHist)
            {
                if (priceHistory == null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        packPrice = new PackagedDrugPrice(row);
                        listPricesHist.Add(packPrice);
                    }
                    priceHistory = listPricesHist.ToArray();
                }
                dt.Dispose();
            }
        }
    }
    /// <summary>
    /// After the first load, each call re-attaches matching attributes and recomputes end dates.
    /// Each price gets the attributes sharing its product, effective date and price type. Its
    /// PriceEndDate becomes the earliest later effective date for the same product and type. For
    /// example, D1&lt;D2&lt;D3 gives D1 an end of D2 and D2 an end of D3, and leaves D3 unchanged.
    /// </summary>
    private void loadProductPrices()
    {
        if (productPrices == null)
        {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.ID.ToString());
            DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.ProductPrices_Load, parm1);
            ProductPrice galritixPrice = null;
            lock (listProductPrices)
            {
                if (productPrices == null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        galritixPrice = new ProductPrice(row);
                        listProductPrices.Add(galritixPrice);
                    }
                    productPrices = listProductPrices.ToArray();
                }
                dt.Dispose();
            }
        }
        // Attributes must be loaded before the loop, because the lookup reads
        // productPriceAttributes.
        loadProductPriceAttributes();
        foreach (ProductPrice productPrice in listProductPrices)
        {
            ProductPriceAttribute[] attrib = productPriceAttributes.Where(x => x.ProductID == productPrice.ProductID && x.PriceEffectiveDate == productPrice.PriceEffectiveDate && x.PriceType == productPrice.PriceType).ToArray();
            // Prices with no matching attribute keep whatever Attributes value they already had.
            if (attrib != null && attrib.Length > 0)
            {
                productPrice.Attributes = attrib;
            }
        }
        List<ProductPrice> ppList = new List<ProductPrice>();
        foreach (ProductPrice productPrice in listProductPrices)
        {
            ppList = listProductPrices.Where(x => x.ProductID == productPrice.ProductID && x.PriceType.Equals(productPrice.PriceType) && (x.PriceEffectiveDate).CompareTo(productPrice.PriceEffectiveDate) > 0).OrderBy(x => x.PriceEffectiveDate).ToList();
            if (ppList != null && ppList.Count > 0)
            {
                productPrice.PriceEndDate = ppList[0].PriceEffectiveDate;
            }
        }
        productPrices = listProductPrices.ToArray();
    }

    /// <summary>
    /// Loads every attribute row for this drug once, keyed by the full identifier string, and
    /// re-snapshots the array on each call.
    /// </summary>
    private void loadProductPriceAttributes()
    {
        if (productPriceAttributes == null)
        {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.ID.ToString());
            DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.ProductPriceAttributes_Load, parm1);
            ProductPriceAttribute galritixPriceAttribute = null;
            lock (listProductPriceAttributes)
            {
                if (productPriceAttributes == null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        galritixPriceAttribute = new ProductPriceAttribute(row);
                        listProductPriceAttributes.Add(galritixPriceAttribute);
                    }
                    productPriceAttributes = listProductPriceAttributes.ToArray();
                }
                dt.Dispose();
            }
        }
        productPriceAttributes = listProductPriceAttributes.ToArray();
    }
    /// <summary>
    /// Loads this drug's dispensable-drug move history once by pdid, and re-snapshots the array on
    /// each call.
    /// </summary>
    private void loadMoveHistory()
    {
        if (histories == null)
        {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.ID.ID);
            DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.PackagedDrug_LoadMoveHistory, parm1);
            PkgDrugDispDrugMoveHistory pk = null;
            lock (listHistories)
            {
                if (histories == null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        pk = new PkgDrugDispDrugMoveHistory(row);
                        listHistories.Add(pk);
                    }
                    histories = listHistories.ToArray();
                }
                dt.Dispose();
            }
        }
        histories = listHistories.ToArray();
    }
    /// <summary>
    /// The relationship query receives the pdid twice. For each relationship row, it loads the
    /// packaged drugs under that row's biosimilar application ID and creates one link per package.
    /// For example, an application with three packages yields three links that share the same
    /// relationship row.
    /// </summary>
    private void loadBiosimilarDrugLinks()
    {
        if (biosimilarDrugLinks == null)
        {
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.pdid);
            DataConnectionSQLParameter parm2 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, this.pdid);
            List<DataConnectionSQLParameter> lstDataConnectionSQLParm = new List<DataConnectionSQLParameter>();
            lstDataConnectionSQLParm.Add(parm1);
            lstDataConnectionSQLParm.Add(parm2);
            DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.FDAAppRelationships_Load, lstDataConnectionSQLParm);
            BiosimilarDrugLink biosimilarDrugLink = null;
            try
            {
                foreach (DataRow row1 in dt.Rows)
                {
                    parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, Utils.GetString(row1, "ApplicationIdBiosimilarDrug"));
                    using (DataTable dt2 = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.PackagedDrugValue_LoadByBLA, parm1))
                    {
                        lock (listBiosimilarDrugLinks)
                        {
                            if (biosimilarDrugLinks == null)
                            {
                                foreach (DataRow row2 in dt2.Rows)
                                {
                                    biosimilarDrugLink = new BiosimilarDrugLink(row1);
                                    // Each link records this drug as the drug in focus and the
                                    // package found by pdid as the biosimilar side.
                                    biosimilarDrugLink.DrugInFocus = this;
                                    biosimilarDrugLink.BiosimilarDrug = PackagedDrug.GetInstance(Utils.GetString(row2, "pdid"));
                                    listBiosimilarDrugLinks.Add(biosimilarDrugLink);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (dt != null)
                {
                    dt.Dispose();
                }
            }
        }
        biosimilarDrugLinks = listBiosimilarDrugLinks.ToArray();
    }
    // end PackagedDrug private methods

    internal static List<PackagedDrug> toTypedList(List<IUnivIDObject> items) {
        // A null input gives an empty list. Each item is cast to PackagedDrug, so an item of
        // another type makes the cast throw.
        List<PackagedDrug> results = new List<PackagedDrug>();
        if(items != null) {
            foreach (IUnivIDObject item in items) {
                results.Add((PackagedDrug)item);
            }
        }
        return results;
    }

    /// <summary>
    /// Returns the RoutedDoseFormDrug resolved from routedDoseFormDrugID.
    /// </summary>
    public Object GroupBy() {
        return this.RoutedDoseFormDrug;
    }

    /// <summary>
    /// Strength values are read from the dispensable generic, which is resolved again on each
    /// access.
    /// </summary>
    public BrimeDex.APIShared.MeasuredAmount Strength {
		get {
			return this.DispensableGeneric.Strength;
		}
	}
	[Obsolete("This property is not recommended for use.", false)] public BrimeDex.APIShared.MeasuredAmount StrengthRangeMin {
		get {
			return this.DispensableGeneric.StrengthRangeMin;
		}
	}
	[Obsolete("This property is not recommended for use.", false)] public BrimeDex.APIShared.MeasuredAmount StrengthRangeMax {
		get {
			return this.DispensableGeneric.StrengthRangeMax;
		}
	}
	public IngredientStrengthTypeCode StrengthTypeCode {
		get {
			return this.DispensableGeneric.StrengthTypeCode;
		}
	}

	public IHICSeqNo StrengthIngredient {
		get {
			return this.DispensableGeneric.StrengthIngredient;
		}
	}

	/// <summary>
	/// Piece count, its source code and the three cost values come from the dispensable drug
	/// resolved through medID.
	/// </summary>
	public int PieceCount {
		get {
			return this.DispensableDrug.PieceCount;
		}
	}

	public CodeDescription PieceCountSourceCode {
		get {
			return this.DispensableDrug.PieceCountSourceCode;
		}
	}

    public decimal ItemCost {
		get {
			return this.DispensableDrug.ItemCost;
		}
	}

    public decimal AccessCost {
		get {
			return this.DispensableDrug.AccessCost;
		}
	}

	public decimal SplitCost {
		get {
			return this.DispensableDrug.SplitCost;
		}
	}

	/// <summary>
	/// For each condition type, a new T is created only to call getByDrug against the dispensable
	/// generic's ID. Every result is then tagged with this package's ID and description, so results
	/// report the package as the calling drug. Results are appended in the order of the type list.
	/// </summary>
	protected override List<T> getMedicalConditionDrugLink<T>(List<MedicalConditionIDTypeReference> MedTypeIds) {
		List<T> results = new List<T>();
		foreach(MedicalConditionIDType type in MedTypeIds) {
			List<T> tempResults = new T().getByDrug<T>(this.DispensableGeneric.ID, type);
			foreach(T item in tempResults) {
				item.SetCallingDrug(this.ID, this.Description);
			}
			results.AddRange(tempResults);
		}
		return results;
	}

    /// <summary>
    /// These overloads forward their arguments unchanged to the base implementations.
    /// </summary>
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

    public IndicationRecord[] GetIndications(List<IndicationLabeledCode> labeledCodeFilter, MedicalConditionIDTypeReference medicalConditionType)
    {
        return base.GetIndications(labeledCodeFilter, medicalConditionType);
    }

    public IndicationRecord[] GetIndications(List<MedicalConditionIDTypeReference> medicalConditionTypes)
    {
        return base.GetIndications(medicalConditionTypes);
    }

    public IndicationRecord[] GetIndications(List<IndicationLabeledCode> labeledCodeFilter, List<MedicalConditionIDTypeReference> medicalConditionTypes)
    {
        return base.GetIndications(labeledCodeFilter, medicalConditionTypes);
    }

    /// <summary>
    /// Custom indications are looked up with the routed generic ID read from the row.
    /// </summary>
    public CustomIndicationRecord[] GetCustomIndications(string category = null)
    {
        return GetCustomIndications(routedGenericID, category);
    }

    /// <summary>
    /// Loads monographs once by pdid, turning column 0 of each row into an AHFSMonograph. The flag
    /// is set even when no rows return, so an empty list is not queried again.
    /// </summary>
    public AHFSMonograph[] GetAHFSMonographs()
    {
        if (!areAhfsMonographsLoaded)
        {
            lock (this.ahfsMonographs) 
            {
                if (!areAhfsMonographsLoaded)
                {
                    DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.ID.ID);
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(GALRITIXStoredProcedure.PackagedDrug_GetAHFSMonographs, parm1))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            ahfsMonographs.Add(AHFSMonograph.GetInstance(Utils.GetInt32(row, 0)));
                        }
                        areAhfsMonographsLoaded = true;
                    }
                }
            }
        }
        return ahfsMonographs.ToArray();
    }

    public override FDBHL7ObjectIdentifierType HL7ObjectIdentifierType
    {
        // Reports the NDC identifier type for HL7 use.
        get { return FDBHL7ObjectIdentifierType.NDC; }
    }

    /// <summary>
    /// Dosing is computed for this drug object by the given module.
    /// </summary>
    public Dosing.DoseRecords GetDosing(Dosing.DoseModule module) { return Dosing.DoseRecords.GetDosingForDrug(this, module); }
    [Obsolete("Use of DoseRecordFilter in a reference context is deprecated, use GetDosing(DoseModule) instead", false)] public Dosing.DoseRecords GetDosing(Dosing.DoseModule module, Dosing.DoseRecordFilter filter = null) { return Dosing.DoseRecords.GetDosingForDrug(this, module, filter); }
    /// <summary>
    /// Returns false when there are no records, or when the single record carries a no-dosing or
    /// dosing-not-supported exclusion message. Otherwise it returns true if any record has no
    /// exclusion code or a code outside the five listed below. For example, records with codes "2"
    /// and null give true.
    /// </summary>
    public bool HasDosing(Dosing.DoseModule module)
    {
        Dosing.DoseRecords records = GetDosing(module);
        if (records.Count == 1 && records.IndexOf(0).Messages.FilterInclude(new DosingMessageType[] { DosingMessageType.ExclusionMessage_NoDosingForDrug, DosingMessageType.ExclusionMessage_DosingNotSupported }).Count > 0)
        {
            return false;
        }
        if (records.Count == 0)
        {
            return false;
        }
        // These five codes, all from code set 507, count as no dosing.
        GALRITIXCode[] noDosingCodes = new GALRITIXCode[] {
            GALRITIXCode.GetInstanceX(507, "1"),
            GALRITIXCode.GetInstanceX(507, "2"),
            GALRITIXCode.GetInstanceX(507, "3"),
            GALRITIXCode.GetInstanceX(507, "4"),
            GALRITIXCode.GetInstanceX(507, "5")
        };
        bool hasDosing = false;
        foreach (Dosing.DoseRecord record in records)
        {
            if (record.ExclusionCode == null || !noDosingCodes.Contains(record.ExclusionCode))
            {
                hasDosing = true;
            }
        }
        return hasDosing;
    }

    /// <summary>
    /// Uses the DRC module. A code is returned only when exactly one record comes back and that
    /// record is excluded. Zero records or several records give null.
    /// </summary>
    public GALRITIXCode DrugExclusionCode {
        get {
            Dosing.DoseRecords collection = this.GetDosing(Dosing.DoseModule.DRC);
            if (collection.Count == 1) {
                Dosing.DoseRecord item = collection.IndexOf(0);
                if (item.IsExcluded) return item.ExclusionCode; else return null;
            }
            return null;
        }
    }
    /// <summary>
    /// Evaluates DrugExclusionCode, which runs the DRC dosing lookup each time it is read.
    /// </summary>
    public Boolean HasDrugExclusionCode { get { return DrugExclusionCode != null; } }

    /// <summary>
    /// Passing null selects the filter overload, which substitutes an empty DoseRecordFilter before
    /// running DRC dosing.
    /// </summary>
    public ClinicalRoute[] GetClinicalRoutes() { return GetClinicalRoutes(null); }
    [Obsolete("The FilterInclude method is deprecated, The full set of results should be evaluated as a whole, filtering by individual properties may exclude records that are valid for use", false)] public ClinicalRoute[] GetClinicalRoutes(Dosing.DoseRecordFilter filter = null) { return GetDosing(Dosing.DoseModule.DRC, filter == null ? new Dosing.DoseRecordFilter() : filter).GetClinicalRoutes(); }

    /// <summary>
    /// Works like GetClinicalRoutes: the null argument becomes an empty filter, and dose types are
    /// taken from the DRC records.
    /// </summary>
    public DoseType[] GetDoseTypes() { return GetDoseTypes(null); }
    [Obsolete("The FilterInclude method is deprecated, The full set of results should be evaluated as a whole, filtering by individual properties may exclude records that are valid for use", false)] public DoseType[] GetDoseTypes(Dosing.DoseRecordFilter filter = null) { return GetDosing(Dosing.DoseModule.DRC, filter == null ? new Dosing.DoseRecordFilter() : filter).GetDoseTypes(); }
}
}
