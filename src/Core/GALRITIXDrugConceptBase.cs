using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using BrimeDex.APIShared;
using BrimeDex.DIF4.Screening;
using BrimeDex.DIF4.Core.Interoperability;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// This is an abstract class that serves as the base clas for all concrete DrugConcepts in the Concept Universe.
    /// </summary>
    public abstract class GALRITIXDrugConceptBase : CodeDescription, IFDBDrugConcept, IScreenableAllergen, IExtendedProperties, IMedicalDevice, ISingleIngredient, IHasIngredients, INameTypeCode, IStatusCode
    {
        /// <summary>
        /// This member is used when loading the AHFS monographs associated with this drug concept.
        /// If it is true, then the general statements associated with the AHFS monographs will
        /// also be returned, otherwise they will not.
        /// </summary>
        protected volatile bool includeGeneralStatements = false;

        /// <summary>
        /// flag to avoid re-loading the AHFS monographs when already loaded
        /// </summary>
        protected internal volatile bool areAhfsMonographsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the brand name drug concepts when already loaded
        /// </summary>
        protected internal volatile bool areBrandNameDrugConceptsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the brand names when already loaded
        /// </summary>
        protected internal volatile bool areBrandNamesLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the dispensable drugs when already loaded
        /// </summary>
        protected internal volatile bool areDispensableDrugsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the dispensable generics when already loaded
        /// </summary>
        protected internal volatile bool areDispensableGenericsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the dose forms when already loaded
        /// </summary>
        protected internal volatile bool areDoseFormsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the drug names when already loaded
        /// </summary>
        protected internal volatile bool areDrugNamesLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the equivalent items when already loaded
        /// </summary>
        protected internal volatile bool areEquivalentItemsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the equivalent packaged drugs when already loaded
        /// </summary>
        protected internal volatile bool areEquivalentPackagedDrugsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the generic drugs when already loaded
        /// </summary>
        protected internal volatile bool areGenericDrugsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the Ings when already loaded
        /// </summary>
        protected internal volatile bool areIngredientsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the packaged drugs when already loaded
        /// </summary>
        protected internal volatile bool arePackagedDrugsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the replacement drugs when already loaded
        /// </summary>
        protected internal volatile bool areReplacementDrugsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the routed dose form drugs when already loaded
        /// </summary>
        protected internal volatile bool areRoutedDoseFormDrugsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the routed dose form generics when already loaded
        /// </summary>
        protected internal volatile bool areRoutedDoseFormGenericsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the routed drugs when already loaded
        /// </summary>
        protected internal volatile bool areRoutedDrugsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the routed generics when already loaded
        /// </summary>
        protected internal volatile bool areRoutedGenericsLoaded = false;
        /// <summary>
        /// flag to avoid re-loading the routes when already loaded
        /// </summary>
        protected internal volatile bool areRoutesLoaded = false;

        #region --> fields

        // cache to avoid re-loading the external vocabularies when already loaded
        protected internal volatile List<ExternalVocabularyGALRITIXAssociated> externalVocabularyCache = new List<ExternalVocabularyGALRITIXAssociated>();

        // cache to avoid re-loading the classifications when already loaded
        protected internal volatile Dictionary<string, List<Classification>> classificationCache = new Dictionary<string, List<Classification>>();

        // cache to avoid re-loading the categories when already loaded
        protected internal volatile List<ExternalVocabularyCategory> externalVocabCachedCategories = new List<ExternalVocabularyCategory>();

        // cache for any EV that have been loaded as the best match, key = category.categoryid
        protected internal volatile Dictionary<string, ExternalVocabularyGALRITIXAssociated> evBestMatchCache = new Dictionary<string, ExternalVocabularyGALRITIXAssociated>();
                
		// This member is only used in AHFS Monograph loading, it only needs to get
        // loaded once because before this property gets invoked the dispensable generics
        // get loaded already.
        private static string _baseAHFSSQL;

        /// <summary>
        /// This member holds the concrete UnivIDType for this GALRITIXDrugConceptBase subclass.
        /// </summary>
        private readonly UnivIDTypeSearchable concreteUnividType;


        protected volatile UnivIDSet clinicalIDs = new UnivIDSet();
        protected volatile List<DispensableGeneric> dispensableGenerics = new List<DispensableGeneric>();
        protected volatile List<AHFSMonograph> ahfsMonographs = new List<AHFSMonograph>();
        /// <summary>
        /// Read through StatusCodeDrug.GetInstance each time StatusCode is called, so it holds the
        /// raw code value rather than the resolved object.
        /// </summary>
        protected internal string statusCodeValue;
        protected internal bool medicalDeviceInd;
        protected internal bool singleIngredientInd;
        protected internal string nameTypeCodeID;
        internal volatile List<BrandNameDrugLink> brandNameDrugConcepts = new List<BrandNameDrugLink>();
        protected internal volatile List<GenericDrugConceptSearchTerm> brandNames = new List<GenericDrugConceptSearchTerm>();
        protected internal InactiveIngredientLookup inactiveIngredLookup;
        protected internal volatile List<DispensableDrug> dispensableDrugs = new List<DispensableDrug>();
        protected internal volatile List<DrugName> drugNames = new List<DrugName>();
        protected internal volatile List<PackagedDrug> equivalentPackagedDrugs = new List<PackagedDrug>();
        protected internal volatile List<GenericDrug> genericDrugs = new List<GenericDrug>();
        protected internal volatile List<Ingredient> ings = new List<Ingredient>();
        protected internal volatile List<PackagedDrug> packagedDrugs = new List<PackagedDrug>();
        protected internal volatile List<RoutedDoseFormDrug> routedDoseFormDrugs = new List<RoutedDoseFormDrug>();
        protected internal volatile List<RoutedDoseFormGeneric> routedDoseFormGenerics = new List<RoutedDoseFormGeneric>();
        protected internal volatile List<RoutedDrug> routedDrugs = new List<RoutedDrug>();
        protected internal volatile List<RoutedGeneric> routedGenerics = new List<RoutedGeneric>();
        /// <summary>
        /// Guards the high-risk, classification and generic-name caches. Other caches lock on their
        /// own collection.
        /// </summary>
        private object lockit = new object();

        public abstract DispensableGeneric[] GetDispensableGenerics();

        public abstract FDBHL7ObjectIdentifierType HL7ObjectIdentifierType { get; }

        protected internal volatile UnivIDSet ingredients = new UnivIDSet();
        protected internal volatile bool ExtendedPropertiesLoaded;

        // defines Extended Properties - items not long enough to be a conceptdescription
        protected internal volatile List<ExtendedProperty> ExtendedProperties = new List<ExtendedProperty>();

        protected internal string ExtendedPropertiesSQL = "";
        protected internal ILookup<string, ExtendedProperty> ExtendedPropertiesLookup;

        protected bool hasPackagedDrugsInd = false;

        private volatile bool isRiskLoaded = false;
        private volatile List<HighRisk> riskRecords = new List<HighRisk>();

        private Dictionary<DrugClassificationUseFilter, List<Classification>> _defaultAndCommonUseClassifications = new Dictionary<DrugClassificationUseFilter, List<Classification>>();

        #endregion

        /// <summary>
        /// This constructor takes a UnivIDType and a DataRow and just passes them up to its superclass.
        /// </summary>
        /// <param name="unividtype">UnivIDType for this instance</param>
        /// <param name="row">DataRow with all info necessary for this instance</param>
        /// <param name="concreteType">The Concrete UnivIDType for the instantiated object</param>
        internal GALRITIXDrugConceptBase(UnivIDType unividtype, DataRow row, UnivIDTypeSearchable concreteType)
            :
                base(unividtype, row)
        {
            this.concreteUnividType = concreteType;
        }

        /// <summary>
        /// This constructor takes a UnivID, a description
        /// and just passes them up to its superclass.
        /// </summary>
        /// <param name="univid">UnivID for this instance</param>
        /// <param name="description">Multistring description for this instance.</param>
        /// <param name="concreteType">The Concrete UnivIDType for the instantiated object</param>
        internal GALRITIXDrugConceptBase(UnivID univid, Multistring description, UnivIDTypeSearchable concreteType)
            :
                base(univid, description) { this.concreteUnividType = concreteType; }

        /// <summary>
        /// The generic drug names are loaded before the first request so later reads need no query.
        /// </summary>
        internal virtual void PreCache()
        {
            loadGenericDrugIdAndDescription();
        }

        #region --> static constructor

        /// <summary>
        /// static constructor loads all of the types cached types
        /// early by calling any given member
        /// </summary>
        static GALRITIXDrugConceptBase()
        {
            // Runs once per type before any instance exists, so every AHFS monograph query below
            // reuses this base SQL text and appends only its own WHERE and ORDER BY clauses.
            _baseAHFSSQL = Utilities.GetSQLText("GALRITIXDrugConcept_GetAHFSMonographsBaseSQL");
            // Touching each concrete type's UnividType forces those types to initialize now; the
            // local is overwritten each time because only the side effect of the read matters.
            UnivIDType cacheUnivIDTypes = GenericDrug.UnividType;
            cacheUnivIDTypes = DrugName.UnividType;
            cacheUnivIDTypes = RoutedGeneric.UnividType;
            cacheUnivIDTypes = RoutedDrug.UnividType;
            cacheUnivIDTypes = RoutedDoseFormGeneric.UnividType;
            cacheUnivIDTypes = RoutedDoseFormDrug.UnividType;
            cacheUnivIDTypes = DispensableGeneric.UnividType;
            cacheUnivIDTypes = DispensableDrug.UnividType;
            cacheUnivIDTypes = PackagedDrug.UnividType;
        }

        #endregion
        #region --> non-static methods

        /// <summary>
        /// This method is used to determine if a given ExternalVocabularyTypeCode
        /// already has a category loaded into the cache.
        /// </summary>
        /// <param name="requestedType"></param>
        /// <returns></returns>
        private bool isMemberOfCachedCategory(ExternalVocabularyTypeCode requestedType)
        {
            lock (externalVocabCachedCategories)
            foreach (ExternalVocabularyCategory category in externalVocabCachedCategories)
            {
                foreach (ExternalVocabularyTypeCode code in category.ExternalVocabularyTypes)
                {
                    if (code.Equals(requestedType))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This method is the helper method that finds the EV_GALRITIXAssociated instace from the
        /// default category passed into it - callback from the GetEV_GALRITIXAssociatedBestMatchForCategory()
        /// methods.
        /// </summary>
        /// <param name="univID"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        private ExternalVocabularyGALRITIXAssociated getEV_GALRITIXAssociatedBestMatchForCategory(UnivID univID, ExternalVocabularyCategory category)
        {
            ExternalVocabularyGALRITIXAssociated BestMatch = null;
            List<DataConnectionSQLParameter> parameters = new List<DataConnectionSQLParameter>();

            // check the cache, first
            lock (evBestMatchCache)
            {
                evBestMatchCache.TryGetValue(category.CategoryID, out BestMatch);
            }
            if (BestMatch == null)
            {
                parameters.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, (object)this.ID.ToString()));
                parameters.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, (object)category.CategoryID));

                using (DataTable vocabData = DataConnectionDIF4.GetInstance().ExecuteSQL("ExternalVocabulary_LoadBestMatch_GALRITIXAssoc", parameters, null))
                {
                    // If several rows come back, the last row whose type code resolves becomes the
                    // best match.
                    foreach (DataRow row in vocabData.Rows)
                    {
                        ExternalVocabularyTypeCode vocabType = ExternalVocabularyTypeCode.GetInstance(Utils.GetString(row, 1));
                        if (vocabType != null)
                        {
                            BestMatch = ExternalVocabularyGALRITIXAssociated.GetInstance(Utils.GetString(row, 0), vocabType);
                        }
                    }
                }

            }

            // save in the cache for next time
            if (BestMatch != null)
            {
                lock (evBestMatchCache)
                {
                    // Checked again under the lock because another thread may have added the same
                    // category since the first check.
                    if (!evBestMatchCache.ContainsKey(category.CategoryID))
                    {
                        evBestMatchCache.Add(category.CategoryID, BestMatch);
                    }
                }
            }

            // return the best match
            return BestMatch;
        }
        #endregion

        #region --> properties
        /// <summary>
        /// This property returns the concrete UnivIDType for the subclass of this instance.
        /// </summary>
        internal UnivIDTypeSearchable ConcreteUnividType
        {
            get { return this.concreteUnividType; }
        }

        /// <summary>
        /// This method returns information about the approval
        /// status of this drug concept.
        /// </summary>
        public virtual StatusCodeDrug StatusCode
        {
            get
            {
                return StatusCodeDrug.GetInstance(this.statusCodeValue);
            }
        }

        /// <summary>
        /// This property indicates whether the current drug
        /// concept is a medical device or not.
        /// </summary>
        public virtual bool IsMedicalDevice
        {
            get
            {
                return this.medicalDeviceInd;
            }
        }

        /// <summary>
        /// This property indicates whether a drug concept is considered
        /// a single ingredient product or not.
        /// </summary>
        public bool IsSingleIngredient
        {
                get { return singleIngredientInd; }
        }

        /// <summary>
        /// This property details the Name Type of this GALRITIXDrugConceptBase object.
        /// </summary>
        public virtual DrugNameTypeCode NameTypeCode
        {
            get
            {
                return DrugNameTypeCode.GetInstance(this.nameTypeCodeID);
            }
        }
        #endregion

        #region --> public methods
        /// <summary>
        /// This method retrieves all of the inactive ingredients associated with the this drug.
        /// </summary>
        /// <returns>Returns a weighted list of Inactive Ingredients that have prionities for this drug</returns>
        public InactiveIngredientLookup GetInactiveIngredients()
        {
            if (inactiveIngredLookup == null)
                inactiveIngredLookup = InactiveIngredientLookup.getInstance(this.ID);

            return inactiveIngredLookup;
        }

        /// <summary>
        /// This methods gets the Ingredients of
        /// all drug concepts that are above one ingredient.
        /// </summary>
        /// <returns> Returns all the ingredients of a multi-ingredient product, 
        /// otherwise returns an empty list for single ingredient products.</returns>
        public virtual Ingredient[] GetIngredients()
        {
            // The check is repeated inside the lock so only one thread loads the ingredients. An
            // empty result leaves Count at 0, so a concept with no ingredients queries the
            // database again on every call.
            if (this.ingredients.Count == 0)
            {
                // The lock is taken on the set about to be replaced. A thread that arrives after
                // the swap locks the new instance, so this lock gives no mutual exclusion once the
                // field has been assigned.
                lock (this.ingredients)
                {
                    if (this.ingredients.Count == 0)
                    {
                        this.ingredients = Ingredient.loadDrugIngredients(this.ID);
                    }
                }
            }
            Ingredient[] result = new Ingredient[this.ingredients.Count];
            this.ingredients.GetInstances().CopyTo(result, 0);
            return result;
        }

        /// <summary>
        /// This method parses an array of Strings expected to be
        /// UnivIDs for GALRITIXDrugConceptBase objects and returns an array
        /// of IFDBDrugConcept objects.  Any invalid UnivIDs are simply
        /// ignored.
        /// </summary>
        /// <param name="univids">Array of UnivIDs that is trying to convert to IFDBDrugConcepts.</param>
        /// <returns>IFDBDrugConcept objects for valid IFDBDrugConcept univids supplied, invalid univids are ignored.</returns>
        public static IFDBDrugConcept[] GetInstance(string[] univids)
        {
            List<IFDBDrugConcept> result = new List<IFDBDrugConcept>();
            foreach (string univid in univids)
            {
                try
                {
                    UnivID tempUnivid = new UnivID(univid);
                    CodeDescription theConcept = CodeDescription.GetInstance(tempUnivid.UnivIDType, tempUnivid.ID);
                    // An id that does not parse, is not found, or is not a drug concept is
                    // skipped, so the result may be shorter than the input or empty.
                    if (theConcept != null && theConcept is IFDBDrugConcept)
                        result.Add((IFDBDrugConcept)theConcept);
                }
                catch (Exception)
                {
                    // exception ignored intentionally
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// This method parses an array of Strings expected to be
        /// UnivIDs for GALRITIXDrugConceptBase objects and returns an array
        /// of IFDBDrugConcept objects.
        /// </summary> 
        /// <remarks>
        /// If any of the univids are invalid, an exception will be thrown.
        /// </remarks>
        /// <param name="univids">Array of UnivIDs that is trying to convert to IFDBDrugConcepts.</param>
        /// <returns>IFDBDrugConcepts for all of the supplied univids, if the supplied univids are all valid.</returns>
        public static IFDBDrugConcept[] GetInstanceX(string[] univids)
        {
            List<IFDBDrugConcept> result = new List<IFDBDrugConcept>();
            foreach (string univid in univids)
            {
                UnivID tempUnivid = new UnivID(univid);
                CodeDescription theConcept = CodeDescription.GetInstanceX(tempUnivid.UnivIDType, tempUnivid.ID);
                // A concept that is not an IFDBDrugConcept throws InvalidCastException here
                // instead of being skipped.
                result.Add((IFDBDrugConcept)theConcept);
            }
            // The ArgumentException is thrown only when univids is empty; a bad id fails earlier
            // in the UnivID constructor or in GetInstanceX.
            if (result.Count > 0)
            {
                return result.ToArray();
            }
            else
            {
                throw new ArgumentException("One or more of the univid strings passed in is not a valid IFDBDrugConcept univid");
            }
        }

        /// <summary>
        /// This method retrieves a collection of AHFSMonographs associated with the dispensable generics of this drug concept.
        /// </summary>
        /// <param name="includeGeneralStatements">Boolean that dictate whether Monograph General Statements are returned as well.</param>
        /// <returns>An array containing AHFS Monograph objects that were associated with the dispensable generics.</returns>
        public virtual AHFSMonograph[] GetAHFSMonographs(bool includeGeneralStatements = true)
        {
            // Check to see if the AHFS Monographs for this drug have been
            // read in yet if not read them in.
            if (this.ahfsMonographs.Count == 0 || includeGeneralStatements != this.includeGeneralStatements)
            {
                lock (this.ahfsMonographs)
                {
                    if (this.ahfsMonographs.Count == 0 || includeGeneralStatements != this.includeGeneralStatements)
                    {
                        // The flag is saved before loading so the next call can tell whether the
                        // cached list matches what it asks for.
                        this.includeGeneralStatements = includeGeneralStatements;

                        // Clean the list out.
                        this.ahfsMonographs.Clear();
                        // setup a variable to hold dispensables that have
                        // associated AHFS Mongraphs.
                        string dispensables = string.Empty;
                        // Get hte dispensable Generics to work with.
                        DispensableGeneric[] dgs = this.GetDispensableGenerics();
                        foreach (DispensableGeneric dg in dgs)
                        {
                            // See if we've added the first dispensable
                            // to the string or not.
                            if (dispensables.Length > 0)
                            {
                                // The dispensable generic ids are quoted and comma-separated for
                                // an SQL IN list. For example, ids A and B give 'A', 'B'.
                                dispensables = dispensables + ", '" + dg.ID.ToString() + "'";
                            }
                            else
                            {
                                dispensables = "'" + dg.ID.ToString() + "'";
                            }
                        }

                        // With no dispensable generics there is no query to run, because an empty
                        // IN () list is not valid SQL.
                        if (dgs.Length > 0)
                        {
                            string ahfsQuery = GALRITIXDrugConceptBase._baseAHFSSQL +
                                "where drugunivid IN (" + dispensables + ") ORDER BY ahfspna";

                            using (DataTable monoIDs = DataConnectionDIF4.GetInstance().ExecuteSQL("GetAHFSMonographsBaseSQL", ahfsQuery))
                            {
                                foreach (DataRow univIdRow in monoIDs.Rows)
                                {
                                    AHFSMonograph mono = AHFSMonograph.GetInstance(Utils.GetInt32(univIdRow, 0));
                                    if (mono != null)
                                        this.ahfsMonographs.Add(mono);
                                }
                            }
                        }
                    }

                    // This runs even when the cache was reused, but a general statement already in
                    // the list, or already gathered in this pass, is skipped, so a statement is never
                    // added twice.
                    if (includeGeneralStatements)
                    {
                        // Now go through to see which Monographs have
                        // associated General Statements.
                        List<AHFSMonograph> genStatements = new List<AHFSMonograph>();
                        foreach (AHFSMonograph mono in this.ahfsMonographs)
                        {
                            AHFSMonograph genStatement = mono.GetGeneralStatement();
                            if (genStatement != null && !this.ahfsMonographs.Contains(genStatement) && !genStatements.Contains(genStatement))
                            {
                                genStatements.Add(genStatement);
                            }
                        }
                        if (genStatements.Count > 0)
                        {
                            // Add teh collection of general statements
                            this.ahfsMonographs.AddRange(genStatements.OrderBy(x => x.ID).ToList());
                        }
                    }
                }
            }
            // The caller gets a copy of the cached list, so changing the array leaves the cache
            // untouched.
            return this.ahfsMonographs.ToArray();
        }

        /// <summary>
        /// This method retrieves all of the Disease Contraindications for this drug in an array.
        /// </summary>
        /// <param name="severityFilter">Optional Severity of the Disease COntraindication to return.</param>
        /// <returns>An array containing all of the Disease Contraindications that match the criteria passed in.</returns>
        public DrugDiseaseContraindicationRecord[] GetDiseaseContraindications(DrugDiseaseSeverityCode severityFilter = null)
        {
            List<MedicalConditionIDTypeReference> medTypes = new List<MedicalConditionIDTypeReference>();
            medTypes.Add(MedicalConditionIDTypeReference.DXID);

            List<DrugDiseaseContraindicationRecord> drugDiseaseContraindications = getMedicalConditionDrugLink<DrugDiseaseContraindicationRecord>(medTypes);
            // Filtering and refining are skipped when there are no links, so the empty list is
            // returned as it is.
            if (drugDiseaseContraindications.Count > 0)
            {
                drugDiseaseContraindications = DrugDiseaseContraindicationRecord.FilterByCodes(drugDiseaseContraindications, severityFilter);
                drugDiseaseContraindications = this.refineResults<DrugDiseaseContraindicationRecord>(drugDiseaseContraindications);
                return drugDiseaseContraindications.ToArray();
            }
            else
            {
                return drugDiseaseContraindications.ToArray();
            }
        }

        /// <summary>
        /// This method retrieves a list of all of the associated Indication Record that have been associated with this Drug.
        /// 
        /// </summary>
        /// <param name="labeledCodeFilter">List of indication labeled codes used for record filtering.</param>
        /// <returns>An array containing all of the Indications associated for this Dispensable Generic.</returns>

        protected IndicationRecord[] GetIndications()
        {
            return this.GetIndications(null, MedicalConditionIDTypeReference.DXID);
        }
        protected IndicationRecord[] GetIndications(List<IndicationLabeledCode> labeledCodeFilter)
        {
            return this.GetIndications(labeledCodeFilter, MedicalConditionIDTypeReference.DXID);
        }
        protected IndicationRecord[] GetIndications(MedicalConditionIDTypeReference medicalConditionType)
        {
            return this.GetIndications(null, medicalConditionType);
        }

        protected IndicationRecord[] GetIndications(List<MedicalConditionIDTypeReference> medicalConditionTypes)
        {
            return this.GetIndications(null, medicalConditionTypes);
        }

        
        protected IndicationRecord[] GetIndications(List<IndicationLabeledCode> labeledCodeFilter, MedicalConditionIDTypeReference medicalConditionType)
        {
            List<MedicalConditionIDTypeReference> medTypes = new List<MedicalConditionIDTypeReference>();
            medTypes.Add(medicalConditionType);

            return this.GetIndications(labeledCodeFilter, medTypes);
        }

        protected IndicationRecord[] GetIndications(List<IndicationLabeledCode> labeledCodeFilter, List<MedicalConditionIDTypeReference> medicalConditionTypes)
        {
            // A null or empty list of condition types defaults to DXID, so the lookup always
            // covers at least one type. An empty list passed in is changed in place.
            if (medicalConditionTypes == null)
                medicalConditionTypes = new List<MedicalConditionIDTypeReference>() { MedicalConditionIDTypeReference.DXID };
            if (medicalConditionTypes.Count == 0)
                medicalConditionTypes.Add(MedicalConditionIDTypeReference.DXID);


            List<IndicationRecord> indications = this.getMedicalConditionDrugLink<IndicationRecord>(medicalConditionTypes);
            if (indications.Count > 0)
            {
                indications = IndicationRecord.FilterByCodes(indications, labeledCodeFilter);
                indications = this.refineResults<IndicationRecord>(indications);
            }
            return indications.ToArray();
        }


        protected CustomIndicationRecord[] GetCustomIndications(int routedGenericId, string category)
        {
            List<int> rgIds = new List<int>();
            rgIds.Add(routedGenericId);
            return GetCustomIndications(rgIds, category);
        }

        /// <summary>
        /// This method retrieves the list of Indications for a list of RoutedGeneric.
        /// </summary>
        /// <param name="routedGenericIds">List of RoutedGeneric ids to be queried.</param>
        /// <param name="category">type of record wanted.</param>
        /// <returns>An array containing all of the CustomIndications associated for 
        /// the supplied list of routed Generic objects.</returns>
        protected CustomIndicationRecord[] GetCustomIndications(List<int> routedGenericIds, string category)
        {
            List<CustomIndicationRecord> customIndications = new List<CustomIndicationRecord>();
            List<CustomIndicationRecord> rval = new List<CustomIndicationRecord>();
            // With null or no routed generics there is nothing to query, and an empty IN list
            // would not be valid SQL.
            if (routedGenericIds == null)
                return customIndications.ToArray();
            if (routedGenericIds.Count == 0)
                return customIndications.ToArray();

            StringBuilder ids = new StringBuilder();
            foreach(int id in routedGenericIds)
            {
                // A trailing comma is added after each id and removed below. The ids are integers,
                // so they can be written straight into the IN list. For example, [5, 9] gives
                // "5,9".
                ids.Append(id.ToString()).Append(",");
            }
            ids.Remove(ids.Length - 1, 1);

            string SQL = string.Format(@"
                    SELECT
                    category,
                    rtgenid,
                    '',
                    vocabid,
                    vocabtypeid,
                    m.descriptionlong AS vocabDescription,
                    comments
                    FROM 
                    galritix_custom_indication i
                    JOIN galritix_medcond m
                    ON cast(i.vocabid as char(50)) = cast(m.dxid as char(50))
                    WHERE
                    rtgenId IN ({0})
                    AND vocabtypeid = '07'

                    UNION

                    SELECT
                    category,
                    rtgenid,
                    '',
                    i.vocabid,
                    i.vocabtypeid,
                    m.descriptionlong AS vocabDescription,
                    comments 
                    FROM 
                    galritix_custom_indication i
                    JOIN galritix_medcond_ext m
                    ON i.vocabid = m.vocabid
                    AND i.vocabtypeid = m.vocabtypeid
                    WHERE
                    rtgenId IN ({0})
                    AND i.vocabtypeid NOT IN ('07','08')
                    ", ids.ToString());

            using(DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GetCustomIndications", SQL))
            {
                foreach (DataRow row in dt.Rows)
                {
                    CustomIndicationRecord gen = new CustomIndicationRecord();
                    gen.Init(row);
                    gen.SetCallingDrug(this.ID, this.Description);
                    customIndications.Add(gen);
                }
            }
            
            if (string.IsNullOrEmpty(category))
                rval = customIndications;
            else
            {
                category = category.ToUpperInvariant();

                foreach (CustomIndicationRecord r in customIndications)
                {
                    // Categories are compared after both sides are upper-cased, so the match
                    // ignores case; a null or empty category returns every record.
                    if (r.Category.ToUpperInvariant() == category)
                        rval.Add(r);
                }
            }
            return rval.ToArray();
        }

        internal void LoadExternalPropertiesFromDataRows(ICollection rows)
        {
            string longText = string.Empty;
            int peid = 0;
            int prline = 0;

            // lock this out, avoids multiple calls from the pre-caching
            lock (ExtendedProperties)
            {
                foreach (DataRow row in rows)
                {
                    // This is the same long-string layout that GetExtendedProperties reads: a
                    // second run of line 1 first stores the long text gathered so far.
                    if (Utils.GetInt32(row, 4) > 0) // Is a long string record
                    {
                        if (Utils.GetInt32(row, 1) == 1) // First Line
                        {
                            if (longText.Length > 0)
                                this.ExtendedProperties.Add(new ExtendedProperty(this.ID, peid, prline, new Multistring(longText)));
                            longText = Utils.GetString(row, 2);
                            peid = Utils.GetInt32(row, 0);
                            prline = Utils.GetInt32(row, 1);
                        }
                        else
                        {
                            longText = longText + " " + Utils.GetString(row, 2);  // line
                        }
                    }
                    else
                    {
                        ExtendedProperty ep1 = new ExtendedProperty(this.ID, row);

                        if (!this.ExtendedProperties.Contains(ep1))
                        {
                            this.ExtendedProperties.Add(ep1);  //regular property
                        }
                    }
                }

                // add aggregated "long" text records
                if (longText.Length > 0)
                {
                    ExtendedProperty ep = new ExtendedProperty(this.ID, peid, prline, new Multistring(longText));
                    this.ExtendedProperties.Add(ep);

                    longText = string.Empty;
                    peid = 0;
                    prline = 0;
                }
                //create lookup
                this.ExtendedPropertiesLookup = this.ExtendedProperties.ToLookup(x => x.PropertyName.ToString().ToLower());
                // Marks the properties as loaded, so a later GetExtendedProperties call returns
                // this list without querying the database.
                this.ExtendedPropertiesLoaded = true;
            }

        }


        /// <summary>
        /// returns external properties value(s) with the property name in question, all properties are string based
        /// </summary>
        /// <param name="propertyName">string name of the property to return values for</param>
        /// <returns>array of string properties / value, returns empty array if no matches found</returns>
        public ExtendedProperty[] GetExtendedPropertiesByName(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("propertyName is required.");
            }

            if(!this.ExtendedPropertiesLoaded)
                this.GetExtendedProperties();

            // If nothing was loaded, or the lookup was never built, the result is an empty array
            // rather than an exception.
            if (this.ExtendedPropertiesLookup == null || this.ExtendedPropertiesLookup.Count == 0)
                return new ExtendedProperty[0];

            return this.ExtendedPropertiesLookup[propertyName.ToLower()].ToArray();

        }

        /// <summary>
        /// Helper that retrives a single value of an external property - some property names will only return a
        /// single value, like serialnumber, cautionstatement, etc, Thus, use this method for those values to GET the value, instead of
        /// ExternalProperty
        /// </summary>
        /// <param name="propertyName">string name of property to retrieve, ie: cautionstatement, serialnumber</param>
        /// <returns>the single value of the external property requested, or null if there is none.
        ///  throws an ArgumentOutOfRangeException if more than one value exists.</returns>
        public ExtendedProperty GetExtendedPropertyByName(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("propertyName is required.");
            }

            ExtendedProperty[] results = GetExtendedPropertiesByName(propertyName);
            
            // One match returns it, none returns null, and two or more throw, because a
            // single-valued name should never map to several rows.
            if (results.Count() == 1)
                return results[0];

            else if (results.Count() == 0)
                return null;
            
            else
                throw new ArgumentOutOfRangeException("The property '" + propertyName + "' has more than one ExtendedProperty associated to it.  You need to use the GetExtendedPropertiesByName() method.");

        }

        /// <summary>
        /// returns drug eigenschaften / properties  
        /// </summary>
        /// <returns>drug eigenschaften / properties associated with this concept</returns>
        public ExtendedProperty[] GetExtendedProperties()
        {
            if (!this.ExtendedPropertiesLoaded)
            {

                string longText = string.Empty;
                int peid = 0;
                int prline = 0;

                int curPeid = 0;
                int lastPeid = 0;

                bool firstIter = true;


                // placeholder record for long
                // string records, in the event a new record
                // needs to be stored
                DataRow tempLong = null;

                lock (this.ExtendedProperties)
                {
                    if (!this.ExtendedPropertiesLoaded)
                    {
                        //defaults to Integer call
                        DataConnectionSQLParameter sqlParam;
                        // The id is bound as Int32 when the concrete type marks integer ids as
                        // valid, otherwise as a string, so the parameter's type matches what
                        // ExtendedPropertiesSQL expects.
                        if (this.concreteUnividType.IdAsIntValid)
                            sqlParam = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, (object)this.ID.IDAsInt);
                        else
                            sqlParam = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, (object)this.ID.ID);


                        using (DataTable data = DataConnectionDIF4.GetInstance().ExecuteSQL(this.ExtendedPropertiesSQL, sqlParam))
                        {
                            foreach (DataRow row in data.Rows)
                            {
                                // Column 4 above zero marks one line of a multi-line value. Column
                                // 0 is its property id and column 1 its line number; line 1 starts
                                // a new text, and every later line is joined to it with a single
                                // space.
                                if (Utils.GetInt32(row, 4) > 0) // Is a long string record
                                {
                                    if (firstIter)  //don't know what this concept has yet
                                    {
                                        curPeid = Utils.GetInt32(row, 0);
                                        lastPeid = Utils.GetInt32(row, 0);
                                        firstIter = false;
                                    }
                                    else
                                    {
                                        lastPeid = curPeid;
                                        curPeid = Utils.GetInt32(row, 0);
                                    }

                                    // When the property id changes between two consecutive
                                    // long-string rows, the text built for the earlier id, if still
                                    // pending, is stored before the new one starts. This relies on
                                    // the rows of one property arriving together, ordered by line.
                                    if(lastPeid != curPeid && tempLong != null)
                                    {
                                        ExtendedProperty ep2 = new ExtendedProperty(this.ID, peid, prline, new Multistring(longText));

                                        if (!this.ExtendedProperties.Contains(ep2))
                                        {
                                            this.ExtendedProperties.Add(ep2);
                                        }

                                    }

                                    if (Utils.GetInt32(row, 1) == 1) // First Line
                                    {
                                        tempLong = row;
                                        longText = Utils.GetString(row, 2);
                                        peid = Utils.GetInt32(row, 0);
                                        prline = Utils.GetInt32(row, 1);
                                    }
                                    else
                                    {
                                        longText = longText + " " + Utils.GetString(row, 2);  // line
                                    }
                                }
                                else
                                {
                                    // A regular row closes any long text still open, so the long
                                    // value is stored before the regular property that follows it.
                                    if (tempLong != null)    // is significant
                                    {
                                        ExtendedProperty ep = new ExtendedProperty(this.ID, peid, prline, new Multistring(longText));

                                        tempLong = null;
                                        longText = "";
                                        peid = 0;
                                        prline = 0;

                                        if (!this.ExtendedProperties.Contains(ep))
                                        {
                                            this.ExtendedProperties.Add(ep);
                                        }
                                    }


                                    ExtendedProperty ep1 = new ExtendedProperty(this.ID, row);

                                    if (!this.ExtendedProperties.Contains(ep1))
                                    {
                                        this.ExtendedProperties.Add(ep1);  //regular property
                                    }
                                }
                            }

                        }

                        // add aggregated "long" text records
                        if (longText.Length > 0)
                        {
                            ExtendedProperty ep = new ExtendedProperty(this.ID, peid, prline, new Multistring(longText));
                            if (!this.ExtendedProperties.Contains(ep))
                            {
                                this.ExtendedProperties.Add(ep);
                            }

                            longText = string.Empty;
                            peid = 0;
                            prline = 0;
                        }
                        //create lookup
                        this.ExtendedPropertiesLookup = this.ExtendedProperties.ToLookup(x => x.PropertyName.ToString().ToLower());
                        // The flag is set last and inside the lock, so a caller that reads true
                        // also finds the lookup already built.
                        this.ExtendedPropertiesLoaded = true;
                    }
                }
            }
            return this.ExtendedProperties.ToArray();
        }

        protected List<T> getMedicalConditionDrugLink<T>(MedicalConditionIDTypeReference medTypeId)
            where T: MedicalConditionDrugLink, new()
        {
            List<MedicalConditionIDTypeReference> medTypes = new List<MedicalConditionIDTypeReference>();
            medTypes.Add(medTypeId);
            return this.getMedicalConditionDrugLink<T>(medTypes);
        }

        protected virtual List<T> getMedicalConditionDrugLink<T>(List<MedicalConditionIDTypeReference> MedTypeIds) where T : MedicalConditionDrugLink, new()
        {
            List<T> links = new List<T>();

            foreach (MedicalConditionIDType medType in MedTypeIds)
            {
                List<T> tempLinks = new T().getByDrug<T>(this.ID, medType);
                foreach (T x in tempLinks)
                {
                    x.SetCallingDrug(this.ID, this.Description);
                }
                links.AddRange(tempLinks);
            }
            return links;
        }

        private List<T> refineResults<T>(List<T> items) where T : MedicalConditionDrugLink, new()
        {
            List<T> results = new List<T>();
            List<T> outResults = new List<T>();
            bool diffCodes = false;

            // Any items marked with any of these values are logically False
            // (exclude Intelligence 3 results)
            foreach (T item in items)
            {
                // Records whose DXID is 8269, 8270 or 8271 are kept only when every record has one
                // of these values; as soon as any other DXID appears, all of these are dropped.
                // For example, DXIDs {8269, 500} return only 500, while {8269, 8270} return both.
                if (item.DXID == 8269 || item.DXID == 8270 || item.DXID == 8271)
                {
                    results.Add(item);
                }
                else
                {
                    diffCodes = true;
                    outResults.Add(item);
                }
            }

            // diffCodes becomes true as soon as one record falls outside the three codes, so the
            // result is either all the other records or all the marked ones, never a mix.
            if (diffCodes)
                return outResults;
            else
                return results;

        }

        public virtual SideEffectRecord[] GetSideEffects(SideEffectSeverityCode severityFilter = null, SideEffectFrequencyCode frequencyFilter = null)
        {
            List<SideEffectRecord> sideEffects = this.getMedicalConditionDrugLink<SideEffectRecord>(MedicalConditionIDTypeReference.DXID);
            if (sideEffects.Count > 0)
            {
                sideEffects = SideEffectRecord.FilterByCodes(sideEffects, severityFilter, frequencyFilter);
                sideEffects = this.refineResults<SideEffectRecord>(sideEffects);
            }
            return sideEffects.ToArray();
        }

        public bool HasPackagedDrugs
        {
            get { return this.hasPackagedDrugsInd; }
        }

        /// <summary>
        /// This method gets the High Risk records for this drug concept.
        /// </summary>
        /// <param name="date"></param>
        /// <returns>Returns the High Risk records, limited to the given date when one is supplied.</returns>
        public HighRisk[] GetHighRiskRecords(DateTime? date = null)
        {
            // The records are loaded once, under lockit. A failed query leaves isRiskLoaded false,
            // so the next call tries again.
            if (!this.isRiskLoaded)
            {
                lock (this.lockit)
                {
                    if (!this.isRiskLoaded)
                    {
                        // queries for drug or supplemental pharmaceutical
                        {
                            DataConnectionSQLParameter sqlParam = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, (object)this.ID.ToString());

                            using (DataTable highRiskRecords = DataConnectionDIF4.GetInstance().ExecuteSQL("HighRisk_LoadForUnivID", sqlParam))
                            {
                                foreach (DataRow riskData in highRiskRecords.Rows)
                                {
                                    this.riskRecords.Add(HighRisk.GetInstanceX(Utils.GetInt32(riskData, 0)));
                                }
                            }
                        }
                        this.isRiskLoaded = true;

                    }
                }
            }

            // When a date is given, each record is narrowed to the version that applies on that
            // date, and records with no version for that date are dropped.
            if (date.HasValue && this.riskRecords.Count > 0)
            {
                // only look for the single date value being asked for if we have high risks for this drugconcept
                List<HighRisk> singleValueResult = new List<HighRisk>(this.riskRecords.Count);
                foreach (HighRisk r in riskRecords)
                {
                    HighRisk result = r.GetHighRiskForDate(date.Value, false);
                    if(result != null)
                        singleValueResult.Add(result);
                }
                return singleValueResult.ToArray();
            }
            else
            {
                return this.riskRecords.ToArray();
            }
        }

        /// <summary>
        /// This method provides a convenient way to get the External Vocabulary that this
        /// GALRITIXDrugConceptBase is associated with for a given category.
        /// </summary>
        /// <param name="vocabTypes">An ExternalVocabularyCategory to be checked.</param>
        /// <returns>
        /// A List of logically assoicated ExtermalVocabularyGALRITIXAssociated records.
        /// </returns>
        public ExternalVocabularyGALRITIXAssociated[] GetExternalVocabulary(List<ExternalVocabularyTypeCode> vocabTypes)
        {
            return this.GetExternalVocabulary(vocabTypes.ToArray());
        }

        /// <summary>
        /// This method provides a convenient way to get the External Vocabulary that this
        /// GALRITIXDrugConceptBase is associated with for a given category.
        /// </summary>
        /// <param name="vocabTypes">An ExternalVocabularyCategory to be checked.</param>
        /// <returns>
        /// A List of logically assoicated ExtermalVocabularyGALRITIXAssociated records.
        /// </returns>
        private ExternalVocabularyGALRITIXAssociated[] GetExternalVocabulary(ExternalVocabularyTypeCode[] vocabTypes)
        {
            List<ExternalVocabularyGALRITIXAssociated> results = new List<ExternalVocabularyGALRITIXAssociated>();
            List<ExternalVocabularyTypeCode> typesToLoad = new List<ExternalVocabularyTypeCode>();
            List<ExternalVocabularyTypeCode> typesFound = new List<ExternalVocabularyTypeCode>();

            // The cache is read under the lock that its writers hold.
            lock (this.externalVocabularyCache)
            {
                foreach (ExternalVocabularyGALRITIXAssociated cacheItem in this.externalVocabularyCache)
                {
                    foreach (ExternalVocabularyTypeCode vocabType in vocabTypes)
                    {
                        if (cacheItem.typecode.ID.ToString() == vocabType.ID.ToString())
                        {
                            results.Add(cacheItem);
                            if (!typesFound.Contains(vocabType))
                            {
                                typesFound.Add(vocabType);
                            }
                        }
                    }
                }
            }

            lock (typesToLoad)
            {
                foreach (ExternalVocabularyTypeCode vocabType in vocabTypes)
                {
                    // A type is queried only if it is missing from the cache and does not belong
                    // to any category already loaded. A type in a loaded category that has no
                    // mappings therefore returns nothing, without another query.
                    if (!typesFound.Contains(vocabType) && !this.isMemberOfCachedCategory(vocabType))
                    {

                        typesToLoad.Add(vocabType);
                    }
                }
            }

            // This section is for loading up types not loaded
            lock (this.externalVocabularyCache)
            {
                if (typesToLoad.Count > 0)
                {
                    //Get all external vocabularies for a drug that are GALRITIX associated externally

                    DataConnectionSQLParameter sqlParam = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, (object)this.ID.ToString());

                    using (DataTable data = DataConnectionDIF4.GetInstance().ExecuteSQL("GetExternalVocabularyGALRITIXAssociateds", sqlParam))
                    {

                        foreach (DataRow row in data.Rows)
                        {
                            ExternalVocabularyTypeCode vocabType = ExternalVocabularyTypeCode.GetInstance((Utils.GetString(row, 1)));
                            // If the typesToLoad contains the typecode of the row we are processing
                            // and the vocabType isn't null (shouldn't be, but you never know).
                            if (typesToLoad.Contains(vocabType) && vocabType != null)
                            {
                                ExternalVocabularyGALRITIXAssociated assoc = ExternalVocabularyGALRITIXAssociated.GetInstance((Utils.GetString(row, 0)), vocabType);
                                results.Add(assoc);
                                if (!externalVocabularyCache.Contains(assoc))
                                {
                                    this.externalVocabularyCache.Add(assoc);
                                }
                            }
                        }

                    }

                }
            }

            return results.ToArray();
        }

        /// <summary>
        /// This method will return all External Vocabularies for 
        /// drug concepts that are determined that way by implemented classes.
        /// </summary>
        /// <returns>ArrayList of ExternalVocabularyGALRITIXAssociated Objects, empty if no external vocabularies exist.</returns>
        public ExternalVocabularyGALRITIXAssociated[] GetExternalVocabulary(ExternalVocabularyCategory category)
        {
            // The category is recorded as loaded only after its types have been fetched, so
            // isMemberOfCachedCategory never lets a type skip loading before its data is in the
            // cache.
            ExternalVocabularyGALRITIXAssociated[] retval = GetExternalVocabulary(category.ExternalVocabularyTypes);

            // cache the category
            lock (this.externalVocabCachedCategories)
            {
                if (!this.externalVocabCachedCategories.Contains(category))
                    this.externalVocabCachedCategories.Add(category);
            }

            return retval;

        }

        /// <summary>
        /// This method retrives the bestmatch EV from the exposed default categories
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public ExternalVocabularyGALRITIXAssociated GetExternalVocabularyBestMatch(ExternalVocabularyCategory category)
        {
            return getEV_GALRITIXAssociatedBestMatchForCategory(this.ID, category);
        }

        public bool IsMappedToExternalVocabulary(string vocabID, ExternalVocabularyTypeCode vocabType)
        {
            ExternalVocabularyGALRITIXAssociated v = ExternalVocabularyGALRITIXAssociated.GetInstance(vocabID, vocabType);
            if (v != null && Array.IndexOf(v.GetAssociatedUnivIDs(), this.ID) >= 0)
                return true;

            return false;
        }

        /// <summary>
        /// This method returns all of the Classification records associated with the 
        /// given DrugConcept and the given classificationUse.
        /// </summary>
        /// <param name="classificationUse"></param>
        /// <returns></returns>
        public Classification[] GetClassifications(ClassificationTypeCode classificationType, DrugClassificationUseFilter classificationUse)
        {
            List<Classification> retval = new List<Classification>();
            // Passing All uses the older per-type cache and query in
            // GetClassifications(ClassificationTypeCode).
            if (classificationUse == DrugClassificationUseFilter.All)
                return this.GetClassifications(classificationType);

            if (this._defaultAndCommonUseClassifications.ContainsKey(classificationUse))
            {
                foreach(Classification c in this._defaultAndCommonUseClassifications[classificationUse])
                {
                    if (c.ClassificationType.Equals(classificationType))
                        retval.Add(c);
                }
            }
            else
            {
                string queryName = "GetClassificationsForDefaultUse";
                if (classificationUse == DrugClassificationUseFilter.CommonUse)
                    queryName = "GetClassificationsForCommonUse";

                // stage the sql parameter depends on packagedDrug or not
                DataConnectionSQLParameter sqlParam = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, (object)this.ID.ToString());
                // A packaged drug has its classifications looked up through its dispensable
                // generic, so its id is used as the parameter.
                if (this.ConcreteUnividType.ToString().Equals("PACKDRUG"))
                    sqlParam = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, (object)((PackagedDrug)this).DispensableGeneric.ID.ToString());

                // The query runs outside the lock, so two threads can both query. The second one
                // merges its rows into the existing list and skips any already present.
                using (DataTable clazData = DataConnectionDIF4.GetInstance().ExecuteSQL(queryName, sqlParam))
                {

                    lock (this.lockit)
                    {
                        if (!this._defaultAndCommonUseClassifications.ContainsKey(classificationUse))
                        {
                            List<Classification> clazzes = new List<Classification>();
                            foreach (DataRow row in clazData.Rows)
                            {
                                ClassificationTypeCode tempType = ClassificationTypeCode.GetInstance(Utils.GetString(row, 1));
                                // Only the text after the first "-" is kept. If there is no "-",
                                // IndexOf returns -1 and the whole string is kept. For example,
                                // "X-123" gives "123".
                                string tempString = Utils.GetString(row, 0).Substring(Utils.GetString(row, 0).IndexOf("-") + 1);
                                clazzes.Add(Classification.GetInstance(tempString, tempType));
                            }
                            this._defaultAndCommonUseClassifications.Add(classificationUse, clazzes);
                        }
                        else
                        {
                            List<Classification> clazzes = this._defaultAndCommonUseClassifications[classificationUse];

                            foreach (DataRow row in clazData.Rows)
                            {
                                ClassificationTypeCode tempType = ClassificationTypeCode.GetInstance(Utils.GetString(row, 1));
                                Classification tempClasz = Classification.GetInstance(Utils.GetString(row, 0).Substring(Utils.GetString(row, 0).IndexOf("-") + 1), tempType);

                                if (!clazzes.Contains(tempClasz))
                                    clazzes.Add(tempClasz);
                            }
                        }

                        List<Classification> clazzs = this._defaultAndCommonUseClassifications[classificationUse];
                        foreach (Classification c in clazzs)
                        {
                            if (c.ClassificationType.Equals(classificationType))
                                retval.Add(c);
                        }
                    }

                }
            }

            return retval.ToArray();
        }
        /// <summary>
        /// This method returns all of the Classification records associated with
        /// this Dispensable Generic.
        /// </summary>
        /// <param name="classificationType">the type of Classificationto return, optional parameter</param>
        /// <returns>An array containing all of the Classifications associated
        /// with this concept.</returns>
        [Obsolete("GetClassifications(ClassificationTypeCode) is deprecated, please use public Classification[] GetClassifications(ClassificationTypeCode,  DrugClassificationUseFilter) instead.", false)]
        public Classification[] GetClassifications(ClassificationTypeCode classificationType)
        {
            List<Classification> results = new List<Classification>();
            if (this.classificationCache.ContainsKey(classificationType.ID.ToString()))
            {
                results.AddRange(this.classificationCache[classificationType.ID.ToString()]);
            }
            else
            {
                // stage the sql parameter depends on packagedDrug or not
                DataConnectionSQLParameter sqlParam = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, (object)this.ID.ToString());
                if (this.ConcreteUnividType.ToString().Equals("PACKDRUG"))
                    sqlParam = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, (object)((PackagedDrug)this).DispensableGeneric.ID.ToString());

                using (DataTable clazData = DataConnectionDIF4.GetInstance().ExecuteSQL("GetClassifications", sqlParam))
                {
                    List<Classification> classes = new List<Classification>();
                    foreach (DataRow row in clazData.Rows)
                    {
                        ClassificationTypeCode tempType = ClassificationTypeCode.GetInstance(Utils.GetString(row, 1));
                        string tempString = Utils.GetString(row, 0).Substring(Utils.GetString(row, 0).IndexOf("-") + 1);
                        classes.Add(Classification.GetInstance(tempString, tempType));

                    }
                    // A drug with no classifications caches nothing, so every call runs the query
                    // again.
                    if (classes.Count > 0)
                    {
                        List<Classification> inner = new List<Classification>();

                        // Was blank, so we didn't know.
                        string itemIndex = "";
                        // Classifications are grouped into cache lists by type id, starting a new
                        // group each time the type changes. A type that appears again later adds
                        // its group only if it is not yet cached, so the rows should come sorted
                        // by type.
                        lock (this.classificationCache)
                        {
                            foreach (Classification theDrugClass in classes)
                            {
                                if (theDrugClass.ClassificationType.ID.ToString() != itemIndex)
                                {
                                    // If they didn't have a match then they don't exist
                                    // and so we should add the value into the cache.
                                    if (itemIndex != "" && !this.classificationCache.ContainsKey(itemIndex))
                                    {
                                        this.classificationCache.Add(itemIndex, inner);
                                    }
                                    // The type was different than what we expected
                                    // so create a new type.
                                    itemIndex = theDrugClass.ClassificationType.ID.ToString();
                                    inner = new List<Classification>();
                                }
                                // Add the Drug Class to the inner List.
                                inner.Add(theDrugClass);
                            }
                            // Check to see if this has been updated
                            // or not.
                            if (!this.classificationCache.ContainsKey(itemIndex))
                            {
                                this.classificationCache.Add(itemIndex, inner);
                            }
                        }
                    }
                    foreach (Classification theDrugClass in classes)
                    {
                        if (theDrugClass.ClassificationType.ID.ToString() == classificationType.ID.ToString())
                        {
                            results.Add(theDrugClass);
                        }
                    }

                }
            }

            return results.ToArray();
        }

       

        public virtual MonographPatientEducation[] GetPatientEducationMonographs(LanguageTypeCode language)
        {
            // A null language falls back to US English.
            if (language == null)
                language = LanguageTypeCode.US_English;

            // Init a list of monographs
            List<MonographPatientEducation> monographs = new List<MonographPatientEducation>();
            MonographPatientEducation[] rawMonos = null;

            // Query db for records
            rawMonos = ClinicalIDLoader.GetPatientEducationMonographs(GetClinicalIds());

            // Iterate loaded info
            for (int i = 0; i < rawMonos.Length; i++)
            {

                // Get mono in request language (ie "12345678-es")
                if (!language.Equals(rawMonos[i].Language))
                {
                    // A monograph stored in another language is fetched again by its numeric id in
                    // the requested language, and left out if that translation does not exist.
                    MonographPatientEducation mono = MonographPatientEducation.GetInstance(rawMonos[i].ID.IDAsInt, language);
                    if(mono != null)
                        monographs.Add(mono);
                }

                // Get monograph
                else
                    monographs.Add(rawMonos[i]);
            }

            // If there are no education monographs but we have a series line,
            // then return mono zero
            if (monographs.Count == 0)
            {
                MonographPatientEducation tempMono = MonographPatientEducation.GetInstance(0, language);
                if (tempMono != null)
                {
                    tempMono.cleanseForMonographZero();
                    monographs.Add(tempMono);
                }
            }
            return monographs.ToArray();
        }

        /// <summary>
        /// This method retrieves all of the Clinical IDs associated with this drug.
        /// </summary>
        /// <returns>A set containing all of the clinical ids that were associated with this drug.</returns>
        public virtual UnivIDSet GetClinicalIds()
        {
            // The same double check as for ingredients: a drug with no clinical ids reloads them
            // on every call.
            if (this.clinicalIDs.Count == 0)
            {
                lock (this.clinicalIDs)
                {
                    if (this.clinicalIDs.Count == 0)
                    {
                        this.clinicalIDs = ClinicalIDLoader.loadDrugClinicalIDs(this.ID);
                    }
                }
            }
            return this.clinicalIDs;
        }

        /// <summary>
        /// This method returns a grouped list of federal drug schedule codes.
        /// </summary>
        /// <param name="startdate"></param>
        /// <param name="enddate"></param>
        /// <returns></returns>
        public FederalDrugSchedule[] GetFederalSchedules(DateTime? startdate = null, DateTime? enddate = null)
        {
           return FederalDrugSchedule.GetInstance(this.ID, startdate, enddate);
        }

        
        /// <summary>
        /// This method returns state drug schedule codes.
        /// </summary>
        /// <param name="states"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public StateDrugSchedule[] GetStateSchedules(List<GALRITIXStateCode> states, DateTime? startDate = null, DateTime? endDate = null)
        {
            return StateDrugSchedule.GetInstance(this.ID, startDate, endDate, states);
        }

        /// <summary>
        /// This method will return drug schedule codes that are the most restrictive
        /// in the event of a tie, more than one may be returned
        /// </summary>
        /// <param name="states"></param>
        /// <param name="startdate"></param>
        /// <param name="enddate"></param>
        /// <returns></returns>
        public DrugSchedule[] GetMostRestrictiveSchedules(List<GALRITIXStateCode> states, DateTime? startdate = null, DateTime? enddate = null)
        {
            return DrugSchedule.GetMostRestrictiveSchedules(this.ID, states, startdate, enddate); 
        }

        /// <summary>
        /// This method retrieves a PDMP monitor for a provided list of states
        /// </summary>
        /// <param name="states"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="listType"></param>
        /// <returns></returns>
        public PDMPMonitor[] GetPDMPMonitoring(List<GALRITIXStateCode> states, DateTime? startDate = null, DateTime? endDate = null, PDMPListTypeCode listType = null)
        {
            return PDMPMonitor.GetInstance(this.ID, startDate, endDate, states, listType);
        }

        /// <summary>
        /// convenient method to turn this legacy drugconcept into a DIF4 ScreenDrug which can participate in other Screening methods more fluidly
        /// </summary>
        /// <param name="prospective"></param>
        /// <returns></returns>
        public ScreenDrug ToScreenDrug(bool prospective = false)
        {

            // DrugName and GenericDrug are turned away early with their own messages; any other
            // type not listed below fails at the end.
            if (concreteUnividType.Equals(DrugName.UnividType))
            {
                throw new ArgumentException("DrugName does not implement the IScreenableDrug interface and is not valid in this context");
            }

            if (concreteUnividType.Equals(GenericDrug.UnividType))
            {
                throw new ArgumentException("GenericDrug does not implement the IScreenableDrug interface and is not valid in this context");
            }

            if (concreteUnividType.Equals(PackagedDrug.UnividType))
            {
                return ScreenDrug.GetInstanceX((PackagedDrug)this, prospective);
            }

            else if (concreteUnividType.Equals(DispensableDrug.UnividType))
            {
                return ScreenDrug.GetInstanceX((DispensableDrug)this, prospective);
            }

            else if (concreteUnividType.Equals(DispensableGeneric.UnividType))
            {
                return ScreenDrug.GetInstanceX((DispensableGeneric)this, prospective);
            }

            else if (concreteUnividType.Equals(RoutedDoseFormDrug.UnividType))
            {
                return ScreenDrug.GetInstanceX((RoutedDoseFormDrug)this, prospective);
            }

            else if (concreteUnividType.Equals(RoutedDoseFormGeneric.UnividType))
            {
                return ScreenDrug.GetInstanceX((RoutedDoseFormGeneric)this, prospective);
            }

            else if (concreteUnividType.Equals(RoutedDrug.UnividType))
            {
                return ScreenDrug.GetInstanceX((RoutedDrug)this, prospective);
            }

            else if (concreteUnividType.Equals(RoutedGeneric.UnividType))
            {
                return ScreenDrug.GetInstanceX((RoutedGeneric)this, prospective);
            }

            // Reached only when the concrete type matches none of the screenable drug types above.
            throw new ArgumentException(concreteUnividType.ToString() + " does not implement the IScreenableDrug interface and is not valid in this context");
        }


        public ScreenAllergen ToScreenAllergen(bool prospective = false)
        {

            if (concreteUnividType.Equals(DrugName.UnividType))
            {
                // The "as" cast gives null instead of throwing when the runtime class does not
                // match, so a mismatched concreteUnividType passes null on to
                // ScreenAllergen.GetInstanceX.
                return ScreenAllergen.GetInstanceX(this as DrugName, prospective);
            }

            if (concreteUnividType.Equals(GenericDrug.UnividType))
            {
                return ScreenAllergen.GetInstanceX(this as GenericDrug, prospective);
            }

            if (concreteUnividType.Equals(PackagedDrug.UnividType))
            {
                return ScreenAllergen.GetInstanceX(this as PackagedDrug, prospective);
            }

            else if (concreteUnividType.Equals(DispensableDrug.UnividType))
            {
                return ScreenAllergen.GetInstanceX(this as DispensableDrug, prospective);
            }

            else if (concreteUnividType.Equals(DispensableGeneric.UnividType))
            {
                return ScreenAllergen.GetInstanceX((DispensableGeneric)this, prospective);
            }

            else if (concreteUnividType.Equals(RoutedDoseFormDrug.UnividType))
            {
                return ScreenAllergen.GetInstanceX((RoutedDoseFormDrug)this, prospective);
            }

            else if (concreteUnividType.Equals(RoutedDoseFormGeneric.UnividType))
            {
                return ScreenAllergen.GetInstanceX((RoutedDoseFormGeneric)this, prospective);
            }

            else if (concreteUnividType.Equals(RoutedDrug.UnividType))
            {
                return ScreenAllergen.GetInstanceX((RoutedDrug)this, prospective);
            }

            else if (concreteUnividType.Equals(RoutedGeneric.UnividType))
            {
                return ScreenAllergen.GetInstanceX((RoutedGeneric)this, prospective);
            }

            throw new ArgumentException(concreteUnividType.ToString() + " does not implement the IScreenableAllergen interface and is not valid in this context");
        }

        List<ConceptIDAndDescription> _genericDrugIdAndDesctiption = new List<ConceptIDAndDescription>();
        public virtual ConceptIDAndDescription[] GetGenericDrugIDAndDescription()
        {
            return _genericDrugIdAndDesctiption.ToArray();
        }

        /// <summary>
        /// The list is replaced as a whole and _genericDrugIdAndDescriptionLoaded is left unchanged, so a later preload
        /// may still add to the new list.
        /// </summary>
        internal void SetGenericDrugIDAndDescription(List<ConceptIDAndDescription> val)
        {
            _genericDrugIdAndDesctiption = val;
        }

        private bool _genericDrugIdAndDescriptionLoaded = false;
        private const int FLD_VOCAB_ID = 0;
        private const int FLD_VOCAB_TYPE = 1;
        private void loadGenericDrugIdAndDescription()
        {
            // The query runs outside the lock and the flag is checked again for each row, so after
            // another thread sets the flag, this thread stops adding rows.
            if (!this._genericDrugIdAndDescriptionLoaded)
            {
                KeyValuePair<int, string> queryData = this.getGenericDrugIDandDescriptionQueryData();
                // This parameter name has no PSParameterSymbol prefix, unlike the parameters in
                // the other queries here.
                using (DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL(queryData.Value, new DataConnectionSQLParameter("par1", DbType.Int32, (object)queryData.Key)))
                {
                    foreach (DataRow data in t.Rows)
                    {

                        lock (lockit)
                        {
                            if (!this._genericDrugIdAndDescriptionLoaded)
                            {
                                this._genericDrugIdAndDesctiption.Add(new ConceptIDAndDescription() { ConceptUnivIDType = DrugName.UnividType, ConceptID = Utils.GetString(data, 0), ConceptDescription = Utils.GetString(data, 1) });
                            }
                        }
                    }
                    this._genericDrugIdAndDescriptionLoaded = true;
                }
            }
        }

        internal void loadGenericDrugIDandDescription(string ID, string Description)
        {
            lock (lockit)
            {
                if (!this._genericDrugIdAndDescriptionLoaded)
                {
                    this._genericDrugIdAndDesctiption.Add(new ConceptIDAndDescription() { ConceptUnivIDType = DrugName.UnividType, ConceptID = ID, ConceptDescription = Description });
                }
            }

            // The flag is set even when the data was already loaded, so the values passed in are
            // dropped and the existing entries stay.
            this._genericDrugIdAndDescriptionLoaded = true;
        }

        internal void loadGenericDrugIDandDescription(Dictionary<string, string> generics)
        {
            lock (lockit)
            {
                if (!this._genericDrugIdAndDescriptionLoaded)
                {
                    foreach(KeyValuePair<string,string> kvp in generics)
                        this._genericDrugIdAndDesctiption.Add(new ConceptIDAndDescription() { ConceptUnivIDType = DrugName.UnividType, ConceptID = kvp.Key, ConceptDescription = kvp.Value });
                }
            }

            this._genericDrugIdAndDescriptionLoaded = true;
        }

        private KeyValuePair<int, string> getGenericDrugIDandDescriptionQueryData()
        {
            if (concreteUnividType.Equals(PackagedDrug.UnividType))
            {
                // A packaged drug looks up its generic names through its dispensable drug, using
                // that drug's query and integer id; other types use a query named after their own
                // type.
                return new KeyValuePair<int, string>((this as PackagedDrug).DispensableDrug.ID.IDAsInt, "DISPDRUG_GetGenericDrugIDAndDescription");
            }
            else
            {
                // The query name is made from the concrete type name, so each concrete type needs
                // a matching "<Name>_GetGenericDrugIDAndDescription" query, and an id that can be
                // read as an integer.
                return new KeyValuePair<int, string>(this.ID.IDAsInt, this.concreteUnividType.Name + "_GetGenericDrugIDAndDescription");
            }

        }
        #endregion
    }
}
