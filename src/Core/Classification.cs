using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{

	/// <summary>
	/// Classification objects represent non-pharmacologic organizational sets of drugs (e.g., "Therapeutic Classification" and "Therapeutic Subclassification"), as well as drug classifications such as the AHFS Pharmacologic-Therapeutic classification.
	/// </summary>
	[Serializable]
    public sealed class Classification : CodeDescription, IUnivIDObject, IComparable
	{

		/// <summary>
		/// The <see cref="UnivIDTypeSearchable"/> object for Classification.
		/// </summary>
		public static readonly UnivIDTypeSearchable UnividType;

        /// <summary>
        /// Column positions in the rows returned by the classification load and search queries; the
        /// constructor reads each field by these indexes, so they must follow the query's column
        /// order.
        /// </summary>
        private const int FLD_CLASS_ID = 0;
        private const int FLD_DESC_DISP = 1;
        private const int FLD_ALT_CODE = 2;
        private const int FLD_CLASS_TYPE = 3;
        private const int FLD_DESC_SEARCH = 4;
        private const int FLD_ULTIMATE_CHILD_CODE = 5;
        private const int FLD_DIRECT_DRUG_LINK_CODE = 6;
        private const int FLD_PARENT_ID = 7;
        private const int FLD_FORUMLARY_LEVEL_CODE = 8;
        private const int FLD_PRESENTATION_SEQ = 9;
        private const int FLD_ULTIMATE_PARENT_ID = 10;
        private const int FLD_HIERARCHY_LEVEL = 11;
        private const int FLD_SORT_NUMBER = 12;
        private const int FLD_RETIRED_CODE = 13;
        private const int FLD_RETIRED_DATE = 14;

        private string altCode;
        private string forumularyLevel;
        private int hierarchyLevel;
        private string classificationID;
        private string classificationTypeID;
        private int ultimateChildCode;
        private bool hasDirectDrugLinks;
        private bool isRetired;
        private string parentClassID;
        private int presentationSequence;
        private int sortNumber;
        private string retiredDate;
        private string ultimateParentClassID;

        private volatile UnivIDSet classificationChildren = new UnivIDSet();
        private List<Ingredient> ingredients = new List<Ingredient>();

        private bool classificationChildrenLoaded;
        private bool areIngredientsLoaded;

		private static string _baseSQL;

		/// <summary>
		/// Runs once per AppDomain before first use. It loads the base drug-link SQL and registers
		/// the "CLASS" univID type and its cache, so GetInstance and the searches rely on it having
		/// run.
		/// </summary>
		static Classification()
		{

			// getClassificationDrugLinks appends a where clause straight onto this text, so the
			// stored SQL must end where a where clause can follow.
			_baseSQL = Utilities.GetSQLText("GetClassificationDrugLinks_BaseSQL");

			UnividType = (UnivIDTypeSearchable)UnivIDTypeSearchable.Register("CLASS", "Classification", true, false, new Factory(), false);
            Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
		}

		#region constructor
		internal Classification(DataRow row)
			: base(new UnivID(Utils.GetString(row, 0)),
                new Multistring(Utils.GetString(row, 1))) // a single Multistring                 
		{
			altCode = Utils.GetString(row, FLD_ALT_CODE);
			classificationTypeID = Utils.GetString(row, FLD_CLASS_TYPE);
			forumularyLevel = Utils.GetString(row, FLD_FORUMLARY_LEVEL_CODE);
			hierarchyLevel = Utils.GetInt32(row, FLD_HIERARCHY_LEVEL);
			hasDirectDrugLinks = Utils.GetIndicator(row, FLD_DIRECT_DRUG_LINK_CODE);
			parentClassID = Utils.GetString(row, FLD_PARENT_ID);
            ultimateParentClassID = Utils.GetString(row, FLD_ULTIMATE_PARENT_ID);
			ultimateChildCode = Utils.GetInt32(row, FLD_ULTIMATE_CHILD_CODE);
            retiredDate = Utils.GetString(row, FLD_RETIRED_DATE);
			isRetired = Utils.GetIndicator(row, FLD_RETIRED_CODE);
			presentationSequence = Utils.GetInt32(row, FLD_PRESENTATION_SEQ);
			sortNumber = Utils.GetInt32(row, FLD_SORT_NUMBER);
			// Keeps only the text after the first hyphen of the univID. For "CLASS+X-123" it
			// stores "123". An id with no hyphen makes the indexer throw, so every row id must
			// contain one.
			classificationID = Utils.GetString(row, FLD_CLASS_ID).ToString().Split('-')[1];
		}
		#endregion

		private static ICache getCache()
		{
			return Cache.GetCache(UnividType);
		}
		/// <summary>
		/// Gets a <see cref="Classification"/> object with the specified classification identifier  and code type.
		/// <para>If unable to create a <see cref="Classification"/> instance with given parameters, a null object is returned.</para>
		/// </summary>
		/// <param name="id">Classification ID</param>
		/// <param name="typecode">Type of classification code</param>
		public static Classification GetInstance(string id, ClassificationTypeCode typecode)
		{
			UnivID Classification = null;
			try
			{
				// Builds the univID as "CLASS+{type code}-{id}". The constructor reverses this by
				// taking the part after the hyphen as ClassificationID.
				Classification = new UnivID("CLASS" + "+" + typecode.CodeValue + "-" + id.ToString());
			}
			catch (Exception)
			{
				return null;
			}
			if (Classification != null && Classification.ToString().Length > 0)
			{
				// Resolves through the registered factory, which checks the cache before querying
				// the database.
				return (Classification)Classification.GetInstance();
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Gets a <see cref="Classification"/> object with the specified classification identifier  and code type.
		/// <para>An exception is thrown if unable to create a <see cref="Classification"/> instance with given parameters.</para>
		/// </summary>
		/// <param name="id">Classification ID</param>
		/// <param name="typecode">Type of classification code</param>
		public static Classification GetInstanceX(string id, ClassificationTypeCode typecode)
		{
			Classification Classification = null;
			try
			{
				Classification = (Classification)new UnivID("CLASS" + "+" + typecode.CodeValue.ToString() + "-" + id.ToString()).GetInstanceX();
			}
			catch (IDNotFoundException)
			{
				throw;
			}
			catch (Exception)
			{
				throw new IDNotFoundException(id);
			}
			return Classification;
		}

		/// <summary>
		/// Takes a full univID string, as stored in the parent id fields. A null, empty or
		/// unparsable value returns null, which is how ParentClassification reports a
		/// classification with no parent.
		/// </summary>
		internal static Classification GetInstance(string univID)
		{
			UnivID Classification = null;
			try
			{
				Classification = new UnivID(univID);
			}
			catch (Exception)
			{
				return null;
			}
			// This check comes after the UnivID constructor has already run, so it only applies
			// when that constructor accepts the value.
			if (univID != null && univID.ToString().Length > 0)
			{
				return (Classification)Classification.GetInstance();
			}
			else
			{
				return null;
			}
		}

		///<exclude/>
		public static IUnivIDObject GetInstance(UnivID univID)
		{
			throw new NotImplementedException("GetInstance(UnivID) is not implemented for this type.");
		}

		#region overrides


		/// <summary>
		/// Gets the alternate code.
		/// </summary>
		public string AltCode
		{
			get { return altCode; }
		}

		/// <summary>
		/// Gets the level in the classification tree.  Level 1 is considered the root of the tree.
		/// </summary>
		public int ClassLevel
		{
			get { return hierarchyLevel; }
		}
		/// <summary>
		/// Gets the formulary level code as a <see cref="GALRITIXCode"/> object.
		/// </summary>
		public GALRITIXCode FormularyLevel
		{
			get { return GALRITIXCode.GetInstance(132, forumularyLevel); }
		}
		/// <summary>
		/// Determines if the classification has children.
		/// </summary>
		public bool HasChildren
		{
			// Only a code of exactly 1 marks a leaf. Any other value, including 0 from an empty
			// column, reports children, and GetChildren then runs its query.
			get { if (ultimateChildCode == 1) return false; return true; }
		}
		/// <summary>
		/// Determines if any drug-level classifications are linked directly to this classification.
		/// </summary>
		public bool HasDirectDrugLink
		{
			get { return hasDirectDrugLinks; }
		}
		/// <summary>
		/// Gets the <see cref="ClassificationTypeCode"/>.
		/// </summary>
		public ClassificationTypeCode ClassificationType
		{
			get { return ClassificationTypeCode.GetInstance(classificationTypeID); }
		}
		/// <summary>
		/// Gets the classification identifier.  This and the classification type can be used to build a univID for the class.
		/// </summary>
		public string ClassificationID
		{
			get { return classificationID; }
		}
		/// <summary>
		/// Determines if the classification has been retired.
		/// </summary>
		public bool IsRetired
		{
			get { return isRetired; }
		}
		/// <summary>
		/// Return the parent <see cref="Classification"/> of this classification. Null if this classification does not have a parent.
		/// </summary>
		public Classification ParentClassification
		{
			get { return Classification.GetInstance(parentClassID); }
		}
		/// <summary>
		/// Gets an order number for presentation of this classification.
		/// </summary>
		public int PresentationSequence
		{
			get { return presentationSequence; }
		}
		/// <summary>
		/// Gets the retired date.  If the object has not been retired, this value will be null.
		/// </summary>
		public string RetiredDate
		{
			get { return retiredDate; }
		}
		/// <summary>
		/// Gets the sorting order number for this classification.
		/// </summary>
		public int SortNumber
		{
			get { return sortNumber; }
		}
		/// <summary>
		/// Returns the topmost parent classification of this classification. If the current classification is also the topmost parent, it will be returned.
		/// </summary>
		public Classification UltimateParentClassification
		{
			get { return Classification.GetInstance(ultimateParentClassID); }
		}
		#endregion
		/// <summary>
		/// Gets the child classifications of this classification. This method is not recursive; only the next level down is returned. To get a complete tree of child classifications, code appropriately.
		/// If no childern, returns an empty array.
		/// </summary>
		public Classification[] GetChildren()
		{

            // All loading and copying of children happens under this lock. The load therefore runs
            // at most once per instance, and callers never see a half-filled set.
            lock (classificationChildren)
            {
                if (HasChildren && !classificationChildrenLoaded)
                {
                    DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString());

                    using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_GetClassChildren", par1))
                    {
                        foreach (DataRow row in results.Rows)
                        {
                            classificationChildren.Add(Classification.GetInstance(Utils.GetString(row, 0)));
                        }
                    }
                    // Set only after every row is added. If the query throws, the flag stays false
                    // and the next call tries again, keeping any children already added.
                    classificationChildrenLoaded = true;
                }
                // Returns a fresh array, so callers cannot change the cached child set. A leaf, or
                // a class with no child rows, gives an empty array.
                Classification[] returnchildrenrr = new Classification[classificationChildren.Count];
                classificationChildren.GetInstances().CopyTo(returnchildrenrr, 0);

                return returnchildrenrr;
            }
        }

        /// <summary>
        /// Get the directly linked <see cref="ClassificationDrugLink"/>s for DispensableDrug objects.
        /// The filter is optional and can be used, for instance, to return only Brands or Generics.
        /// The filterRoutedDoseFormDrugID is also optional, and when passed, only the dispensable drugs of that routed dose form drug that carry a classification of this type are used.
        /// </summary>
        public ClassificationDrugLink[] GetDispensableDrugLinks(DispensableDrugFilter filter = null, UnivID filterRoutedDoseFormDrugID = null)
        {
            List<ClassificationDrugLink> cdls = new List<ClassificationDrugLink>();
            var temp = new List<DispensableDrug>();
            // With a routed dose form id, the drugs come from that parent instead of from this
            // class's own links. Only drugs carrying any classification of this class's type are
            // kept. The final link query still restricts results to this class.
            if (filterRoutedDoseFormDrugID != null)
            {
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, filterRoutedDoseFormDrugID.IDAsInt);
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_DispensableDrugByRoutedDoseFormID", par1))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        DispensableDrug nrow = DispensableDrug.GetInstance(Utils.GetInt32(row, 0));
                        if (nrow.GetClassifications(ClassificationType).Length > 0)
                        {
                            temp.Add(nrow);
                        }
                    }
                }
            }

            else
            {
                List<DataConnectionSQLParameter> pars = new List<DataConnectionSQLParameter>();
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString()));
                // A LIKE prefix on the univID. It limits the linked concepts to dispensable drugs,
                // because the same query serves every product level.
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, "GALRITIX.DISPDRUG%"));
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_GetGALRITIXConcepts", pars))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        UnivID drugid = new UnivID(Utils.GetString(row, 0));
                        temp.Add(DispensableDrug.GetInstance(drugid.IDAsInt));
                    }
                }
            }

            DispensableDrug[] dds = null;

            // The filter runs before the link lookup, so it narrows which drug ids are sent to the
            // query.
            if (filter != null)
            {
                dds = filter.Filter(temp.ToArray());
            }
            else
            {
                dds = temp.ToArray();
            }
            List<UnivID> ddIDs = new List<UnivID>();
            foreach (var d in dds)
            {
                ddIDs.Add(d.ID);
            }

            // Only ids that have a link row for this class come back. Drugs added through the
            // parent filter without a direct link to this class are dropped here.
            cdls.AddRange(getClassificationDrugLinks(ddIDs.ToArray()));
            return cdls.ToArray();

        }
        /// <summary>
        /// Get the directly linked <see cref="ClassificationDrugLink"/>s for DispensableGeneric objects.
        /// The filter is optional and can be used, for instance, to return only those whose dose form is 'tablet'.<para/>
        /// The filterRoutedDoseFormGenericID is also optional, and when passed, only the dispensable generics of that routed dose form generic that carry a classification of this type are used.
        /// </summary>
        public ClassificationDrugLink[] GetDispensableGenericLinks(DispensableGenericDrugFilter filter = null, UnivID filterRoutedDoseFormGenericID = null)
        {
            List<ClassificationDrugLink> cdls = new List<ClassificationDrugLink>();
            var temp = new List<DispensableGeneric>();
            if (filterRoutedDoseFormGenericID != null)
            {
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, filterRoutedDoseFormGenericID.IDAsInt);
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_DispensableGenericByRoutedDoseFormGenericID", par1))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        DispensableGeneric dg = DispensableGeneric.GetInstance(Utils.GetInt32(row, 0));
                        if (dg.GetClassifications(ClassificationType).Length > 0)
                        {
                            temp.Add(dg);
                        }
                    }
                }
            }

            else
            {
                List<DataConnectionSQLParameter> pars = new List<DataConnectionSQLParameter>();
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString()));
                // The same concept query as the other levels, narrowed by the dispensable-generic
                // univID prefix.
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, "GALRITIX.DISPGEN%"));
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_GetGALRITIXConcepts", pars))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        UnivID dgenid = new UnivID(Utils.GetString(row, 0));
                        temp.Add(DispensableGeneric.GetInstance(dgenid.IDAsInt));
                    }
                }
            }

            DispensableGeneric[] dgens = null;

            if (filter != null)
            {
                dgens = filter.Filter(temp.ToArray());
            }
            else
            {
                dgens = temp.ToArray();
            }
            List<UnivID> dgenIDs = new List<UnivID>();
             foreach (var d in dgens)
            {
                dgenIDs.Add(d.ID);
            }


            cdls.AddRange(getClassificationDrugLinks(dgenIDs.ToArray()));
            return cdls.ToArray();
        }
        /// <summary>
        /// Gets the directly linked <see cref="ClassificationDrugLink"/>s for drug names. The filter is optional and can be used, for instance,
        /// to return only those drug names that are currently marketed in the United States.<para/>
        /// The filterGenericDrugID is also optional, and when passed, only the drug names of that generic drug that carry a classification of this type are used.
        /// </summary>
        public ClassificationDrugLink[] GetDrugNameLinks(DrugNameFilter filter = null, UnivID filterGenericDrugID = null)
        {
            List<ClassificationDrugLink> cdls = new List<ClassificationDrugLink>();
            var temp = new List<DrugName>();
            if (filterGenericDrugID != null)
            {
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, filterGenericDrugID.IDAsInt);
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_DrugNameByGenericID", par1))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        DrugName dn = DrugName.GetInstance(Utils.GetInt32(row, 0));
                        if (dn.GetClassifications(ClassificationType).Length > 0)
                        {
                            temp.Add(dn);
                        }
                    }
                }
            }
            else
            {
                List<DataConnectionSQLParameter> pars = new List<DataConnectionSQLParameter>();
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString()));
                // The drug-name univID prefix selects drug-name concepts linked to this class.
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, "GALRITIX.DRUGNAME%"));
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_GetGALRITIXConcepts", pars))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        UnivID dnameid = new UnivID(Utils.GetString(row, 0));
                        temp.Add(DrugName.GetInstance(dnameid.IDAsInt));
                    }
                }
            }
            DrugName[] dnames = null;

            if (filter != null)
            {
                dnames = filter.Filter(temp.ToArray());
            }
            else
            {
                dnames = temp.ToArray();
            }
            List<UnivID> dnameIDs = new List<UnivID>();

            foreach (var d in dnames)
            {
                dnameIDs.Add(d.ID);
            }

            cdls.AddRange(getClassificationDrugLinks(dnameIDs.ToArray()));
            return cdls.ToArray();
        }
        /// <summary>
        /// Get the directly linked <see cref="ClassificationDrugLink"/>s for generic drugs. The filter is optional and can be used, for instance, 
        /// to return only those generic drugs with a schedule value of "Rx".
        /// </summary>
        public ClassificationDrugLink[] GetGenericDrugLinks(GenericDrugFilter filter = null)
        {
            // This level has no parent filter, so candidates always come from the class's own
            // concept links.
            List<ClassificationDrugLink> cdls = new List<ClassificationDrugLink>();
            var temp = new List<GenericDrug>();
                List<DataConnectionSQLParameter> pars = new List<DataConnectionSQLParameter>();
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString()));
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, "GALRITIX.GENDRUG%"));
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_GetGALRITIXConcepts", pars))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        UnivID ggenid = new UnivID(Utils.GetString(row, 0));
                        temp.Add(GenericDrug.GetInstance(ggenid.IDAsInt));
                    }
                }
            
            GenericDrug[] gitems = null;

            if (filter != null)
            {
                gitems = filter.Filter(temp.ToArray());
            }
            else
            {
                gitems = temp.ToArray();
            }
            List<UnivID> generIDs = new List<UnivID>();

            foreach (var g in gitems)
            {
                generIDs.Add(g.ID);
            }

            cdls.AddRange(getClassificationDrugLinks(generIDs.ToArray()));
            return cdls.ToArray();
        }

        /// <summary>
        /// Get the AHFS monographs for this classification.  This method is only valid for classifications
        /// that are of type AHFS classification. If this method is called on another type of classification,
        /// a null value is returned.
        /// <para/>
        /// Be aware that some AHFS monographs belong to a "General Statement" monograph.
        /// When the includeGeneralStatements parameter is TRUE (the default), the General Statement monographs
        /// of the monographs found for the given classification are added to the results as well, ordered by ID.
        /// </summary>
        public AHFSMonograph[] GetAHFSMonographs(bool includeGeneralStatements = true)
        {
            // Only AHFS classifications have monographs. Every other type returns null, not an
            // empty array, so callers must check for null.
            if (ClassificationType == ClassificationTypeCode.AHFS)
            {
                var monographs = new List<AHFSMonograph>();
                // Passes the bare classification id, not the full univID used by the other
                // queries.
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, classificationID);
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_GetAHFSMonographs", par1))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        var mon = AHFSMonograph.GetInstance(Utils.GetInt32(row, 0));
                        // Ids that do not resolve to a monograph are skipped.
                        if (mon != null)
                        {
                            monographs.Add(mon);
                        }
                    }
                }

                // General statements are collected after the direct monographs and appended at the
                // end, sorted by ID. The direct monographs stay first, in query order.
                if (includeGeneralStatements)
                {
                    var genMons = new List<AHFSMonograph>();
                    foreach (var mon in monographs)
                    {
                        var genMon = mon.GetGeneralStatement();
                        if (genMon != null)
                        {
                            // Skips a general statement that is already among the direct results
                            // or already gathered.
                            if (!monographs.Contains(genMon) && !genMons.Contains(genMon))
                            {
                                genMons.Add(genMon);
                            }
                        }
                    }
                    if (genMons.Count > 0)
                    {
                        monographs.AddRange(genMons.OrderBy(x => x.ID).ToList());
                    }
                }
                return monographs.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Get the directly linked <see cref="ClassificationDrugLink"/>s for packaged drugs. The filter is optional and can be used, for instance,
        ///  to return only those packages that are supplied in a bottle.<para/>
        /// 
        /// The filterDispensableDrugID is also optional, and when passed, returns only those associations with the passed in DispensableDrug.  
        /// While a <see cref="PackagedDrug"/> can be associated with only one <see cref="DispensableDrug"/>, this parameter allows
        /// the <see cref="ClassificationDrugLink"/> associations to be processed for a given DispensableDrug.
        /// </summary>
        public ClassificationDrugLink[] GetPackagedDrugLinks(PackagedDrugFilter filter = null, UnivID filterDispensableDrugID = null)
        {
            List<ClassificationDrugLink> cdls = new List<ClassificationDrugLink>();
            var temp = new List<PackagedDrug>();

            // With a dispensable drug id, the links are read from a dynamic query for that drug's
            // packages. Without one, they are derived from this class's dispensable-generic links.
            if (filterDispensableDrugID != null)
            {
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, filterDispensableDrugID.IDAsInt);
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_PackagedDrugByDispensableDrugID", par1))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        temp.Add(PackagedDrug.GetInstance(Utils.GetString(row, 0)));
                    }
                }

                PackagedDrug[] PDs = null;

                if (filter != null)
                {
                    PDs = filter.Filter(temp.ToArray());
                }
                else
                {
                    PDs = temp.ToArray();
                }



                // The stored text ends just before a numeric drug id. The clauses below are
                // appended to it, so the template must end so that the id continues its last
                // condition.
                var sqlString = Utilities.GetSQLText("Classification_GetClassificationForDispDrugByPackDrug");

                // When the filter removes every package, no query runs and an empty array is
                // returned.
                if (PDs != null && PDs.Length > 0)
                {
                    List<string> packIDs = new List<string>();
                    foreach (var PD in PDs)
                    {
                        packIDs.Add(PD.ID.ID);
                    }
                    // Every string value is quoted through escapeSqlLiteral before being put into
                    // the SQL. The leading id is an int and is written as is.
                    sqlString += filterDispensableDrugID.IDAsInt + " and a.drugunivid = '" + escapeSqlLiteral(filterDispensableDrugID.ToString()) + "' and a.classunivid = '" + escapeSqlLiteral(Convert.ToString(ID)) + "' and pdid in " + buildSqlList(packIDs, true);

                    using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("CLASS_FOR_PD_BY_DD_DYNAMIC", sqlString))
                    {
                        foreach (DataRow row in results.Rows)
                        {
                            // The query returns bare package ids, so the packaged-drug univID
                            // prefix is added back here.
                            ClassificationDrugLink classReturnRow = new ClassificationDrugLink("GALRITIX.PACKDRUG+" + Convert.ToString(row[0]), ID.ToString(), Utils.GetIndicator(row, 1), Utils.GetIndicator(row, 2), Utils.GetInt32(row, 3));
                            cdls.Add(classReturnRow);
                        }
                    }
                }
                return cdls.ToArray();
            }

            else
            {
                // Packages have no direct links in this branch. Each package inherits the
                // common-use, default-use and order values of the dispensable-generic link it
                // falls under.
                var rItems = GetDispensableGenericLinks(null,null);
                PackagedDrug[] pitems;
                foreach (ClassificationDrugLink r in rItems)
                {
                    pitems = DispensableGeneric.GetInstance(r.DrugUnivID.IDAsInt).GetPackagedDrugs();
                    // Generics with no packages add nothing.
                    if (pitems.Length > 0)
                    {
                        PackagedDrug[] pds = null;

                        if (filter != null)
                        {
                            pds = filter.Filter(pitems);
                        }
                        else
                        {
                            pds = pitems;
                        }
                        foreach (PackagedDrug pd in pds)
                        {
                            ClassificationDrugLink tempClassReturnRow = new ClassificationDrugLink(pd.ID.ToString(), ID.ToString(), r.CommonUseInd, r.DefaultUseInd, r.RelativeOrder);
                            cdls.Add(tempClassReturnRow);
                        }
                    }
                }
            }
            return cdls.ToArray();
        }

        /// <summary>
        /// Builds a parenthesised SQL IN list. ["a","b"] gives "('a', 'b')" when isString is true,
        /// and "(a, b)" when it is false. An empty list gives "()", so callers only use it with at
        /// least one item.
        /// </summary>
        private string buildSqlList(List<string> genList, Boolean isString)
        {
            StringBuilder buf = new StringBuilder("(");
            for (int i = 0; i < genList.Count; i++)
            {
                if (i == 0)
                {
                    if (isString == false)
                    {
                        buf.Append(genList[i]);
                    }
                    else
                    {
                        buf.Append("'" + escapeSqlLiteral(genList[i]) + "'");
                    }
                }
                else
                {
                    if (isString == false)
                    {
                        buf.Append(", " + genList[i]);
                    }
                    else
                    {
                        buf.Append(", '" + escapeSqlLiteral(genList[i]) + "'");
                    }
                }
            }
            buf.Append(")");
            return buf.ToString();
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside one SQL string literal: O'Neil becomes
        /// O''Neil. Null becomes an empty string.
        /// </summary>
        private static string escapeSqlLiteral(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Get the directly linked <see cref="ClassificationDrugLink"/>s for routed dose form drugs. The filter is optional.
        /// The filterRoutedDrugID is also optional, and when passed, only the routed dose form drugs of that routed drug that carry a classification of this type are used.
        /// </summary>
        public ClassificationDrugLink[] GetRoutedDoseFormDrugLinks(RoutedDoseFormDrugFilter filter = null, UnivID filterRoutedDrugID = null)
        {
            List<ClassificationDrugLink> cdls = new List<ClassificationDrugLink>();
            var temp = new List<RoutedDoseFormDrug>();
            if (filterRoutedDrugID != null)
            {
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, filterRoutedDrugID.IDAsInt);
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_RoutedDoseFormByRoutedDrugID", par1))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        RoutedDoseFormDrug nrow = RoutedDoseFormDrug.GetInstance(Utils.GetInt32(row, 0));
                        if (nrow.GetClassifications(ClassificationType).Length > 0)
                        {
                            temp.Add(nrow);
                        }
                    }
                }
            }
            else
            {
                List<DataConnectionSQLParameter> pars = new List<DataConnectionSQLParameter>();
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString()));
                // The routed dose form drug univID prefix selects that level's concepts.
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, "GALRITIX.RTDFDRUG%"));
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_GetGALRITIXConcepts", pars))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        UnivID drugid = new UnivID(Utils.GetString(row, 0));
                        temp.Add(RoutedDoseFormDrug.GetInstance(drugid.IDAsInt));
                    }
                }
            }
            RoutedDoseFormDrug[] rdfds = null;

            if (filter != null)
            {
                rdfds = filter.Filter(temp.ToArray());
            }
            else
            {
                rdfds = temp.ToArray();
            }

            List<UnivID> rdfdIDs = new List<UnivID>();

            foreach (var d in rdfds)
            {
                rdfdIDs.Add(d.ID);
            }

            cdls.AddRange(getClassificationDrugLinks(rdfdIDs.ToArray()));
            return cdls.ToArray();
        }


        /// <summary>
        /// Get the directly linked <see cref="ClassificationDrugLink"/>s for routed dose form generics. The filter is optional.
        /// The filterRoutedGenericID is also optional, and when passed, only the routed dose form generics of that routed generic that carry a classification of this type are used.
        /// </summary>
        public ClassificationDrugLink[] GetRoutedDoseFormGenericLinks(RoutedDoseFormGenericDrugFilter filter = null, UnivID filterRoutedGenericID = null)
        {

            List<ClassificationDrugLink> cdls = new List<ClassificationDrugLink>();
            var temp = new List<RoutedDoseFormGeneric>();
            if (filterRoutedGenericID != null)
            {
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, filterRoutedGenericID.IDAsInt);
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_RoutedDoseFormGenericByRoutedGenericID", par1))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        RoutedDoseFormGeneric ngen = RoutedDoseFormGeneric.GetInstance(Utils.GetInt32(row, 0));
                        if (ngen.GetClassifications(ClassificationType).Length > 0)
                        {
                            temp.Add(ngen);
                        }
                    }
                }
            }
            else
            {
                List<DataConnectionSQLParameter> pars = new List<DataConnectionSQLParameter>();
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString()));
                // The routed dose form generic univID prefix.
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, "GALRITIX.RTDFGEN%"));
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_GetGALRITIXConcepts", pars))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        UnivID dgenid = new UnivID(Utils.GetString(row, 0));
                        temp.Add(RoutedDoseFormGeneric.GetInstance(dgenid.IDAsInt));
                    }
                }
            }
            RoutedDoseFormGeneric[] rdfgs = null;

            if (filter != null)
            {
                rdfgs = filter.Filter(temp.ToArray());
            }
            else
            {
                rdfgs = temp.ToArray();
            }

            List<UnivID> RDFGenIDs = new List<UnivID>();

            foreach (var d in rdfgs)
            {
                RDFGenIDs.Add(d.ID);
            }

            cdls.AddRange(getClassificationDrugLinks(RDFGenIDs.ToArray()));
            return cdls.ToArray();
        }
        /// <summary>
        /// Get the directly linked <see cref="ClassificationDrugLink"/>s for routed drugs. The filter is optional.
        /// The filterDrugNameID is also optional, and when passed, only the routed drugs of that drug name that carry a classification of this type are used.
        /// </summary>
        public ClassificationDrugLink[] GetRoutedDrugLinks(RoutedDrugFilter filter = null, UnivID filterDrugNameID = null)
        {
            List<ClassificationDrugLink> cdls = new List<ClassificationDrugLink>();
            var temp = new List<RoutedDrug>();
            if (filterDrugNameID != null)
            {
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, filterDrugNameID.IDAsInt);
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_RoutedDrugsByDrugNameID", par1))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        RoutedDrug ndrug = RoutedDrug.GetInstance(Utils.GetInt32(row, 0));
                        if (ndrug.GetClassifications(ClassificationType).Length > 0)
                        {
                            temp.Add(ndrug);
                        }
                    }
                }
            }
            else
            {
                List<DataConnectionSQLParameter> pars = new List<DataConnectionSQLParameter>();
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString()));
                // The routed drug univID prefix.
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, "GALRITIX.RTDRUG%"));
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_GetGALRITIXConcepts", pars))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        UnivID rtDrugid = new UnivID(Utils.GetString(row, 0));
                        temp.Add(RoutedDrug.GetInstance(rtDrugid.IDAsInt));
                    }
                }
            }
            RoutedDrug[] rdrugs = null;

            if (filter != null)
            {
                rdrugs = filter.Filter(temp.ToArray());
            }
            else
            {
                rdrugs = temp.ToArray();
            }

            List<UnivID> rdrugIDs = new List<UnivID>();

            foreach (var d in rdrugs)
            {
                rdrugIDs.Add(d.ID);
            }
            cdls.AddRange(getClassificationDrugLinks(rdrugIDs.ToArray()));
            return cdls.ToArray();
        }
        /// <summary>
        /// Get the directly linked <see cref="ClassificationDrugLink"/>s for routed generics. The filter is optional.
        /// The filterGenericDrugID is also optional, and when passed, only the routed generics of that generic drug that carry a classification of this type are used.
        /// </summary>
        public ClassificationDrugLink[] GetRoutedGenericLinks(RoutedGenericDrugFilter filter = null, UnivID filterGenericDrugID = null)
        {
            List<ClassificationDrugLink> cdls = new List<ClassificationDrugLink>();
            var temp = new List<RoutedGeneric>();
            if (filterGenericDrugID != null)
            {
                DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, filterGenericDrugID.IDAsInt);
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_RoutedGenericByGenericDrugID", par1))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        RoutedGeneric rgen = RoutedGeneric.GetInstance(Utils.GetInt32(row, 0));
                        if (rgen.GetClassifications(ClassificationType).Length > 0)
                        {
                            temp.Add(rgen);
                        }
                    }
                }
            }
            else
            {
                List<DataConnectionSQLParameter> pars = new List<DataConnectionSQLParameter>();
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString()));
                // The routed generic univID prefix.
                pars.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, "GALRITIX.RTGEN%"));
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_GetGALRITIXConcepts", pars))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        UnivID rtgenid = new UnivID(Utils.GetString(row, 0));
                        temp.Add(RoutedGeneric.GetInstance(rtgenid.IDAsInt));
                    }
                }
            }
            RoutedGeneric[] rgens = null;

            if (filter != null)
            {
                rgens = filter.Filter(temp.ToArray());
            }
            else
            {
                rgens = temp.ToArray();
            }

            List<UnivID> rgenIDs = new List<UnivID>();

            foreach (var r in rgens)
            {
                rgenIDs.Add(r.ID);
            }
            cdls.AddRange(getClassificationDrugLinks(rgenIDs.ToArray()));
            return cdls.ToArray();
        }

        /// <summary>
        /// Get the directly linked <see cref="Ingredient"/>s for this classification.
        /// </summary>
        public Ingredient[] GetIngredients()
        {
            // Double-checked loading. The unlocked test avoids taking the lock once ingredients
            // are loaded. The second test, under the lock, makes sure only one thread runs the
            // query.
            if (!areIngredientsLoaded)
            {
                lock (ingredients)
                {
                    if (!areIngredientsLoaded)
                    {
                        DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString());
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_GetIngredients", par1))
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                UnivID id = new UnivID(Utils.GetString(row, "univid"));
                                // Reuses a cached Ingredient when one exists, so every
                                // classification shares one instance per univID. A new one is
                                // cached only when the cache has none.
                                Ingredient i = Cache.GetCache(Ingredient.UnividType).GetItem(id) as Ingredient;
                                if (i == null)
                                {
                                    i = new Ingredient(row);
                                    Cache.GetCache(Ingredient.UnividType).Put(i);
                                }
                                ingredients.Add(i);
                            }
                        }
                        // Set after the list is filled. If the query fails, the flag stays false
                        // and a later call loads again on top of any entries already added.
                        areIngredientsLoaded = true;
                    }
                }
            }
            // Returns a copy, so callers cannot change the cached list.
            return ingredients.ToArray<Ingredient>();
        }

        private ClassificationDrugLink[] getClassificationDrugLinks(UnivID[] objectIDs)
        {
            List<ClassificationDrugLink> links = new List<ClassificationDrugLink>();
            // No ids means no query and an empty result. An empty IN list would not be valid SQL.
            if (objectIDs != null && objectIDs.Length > 0)
            {
                string idList = string.Empty;
                for (int i = 0; i < objectIDs.Length; i++)
                {
                    if (i != objectIDs.Length - 1)
                    {
                        // Each id is quoted and escaped, with ", " between them. Two ids give
                        // "'A', 'B'".
                        idList = idList + "'" + escapeSqlLiteral(objectIDs[i].ToString()) + "', ";
                    }
                    else
                    {
                        idList = idList + "'" + escapeSqlLiteral(objectIDs[i].ToString()) + "'";
                    }
                }
                string query_str = _baseSQL;
                // Restricts the links to this classification and to the given drug ids.
                query_str = query_str + "where classunivid = '" + escapeSqlLiteral(ID.ToString()) + "' and drugunivid IN (" + idList + ")";
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("GetClassificationDrugLinks", query_str))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        links.Add(new ClassificationDrugLink(row));
                    }
                }
            }
            return links.ToArray();
        }

        #region convertList to typed List
        /// <summary>
        /// Casts every item. An item that is not a Classification throws InvalidCastException. A
        /// null list gives an empty list.
        /// </summary>
        internal static List<Classification> toTypedList(List<IUnivIDObject> items)
		{
			List<Classification> typedItems = new List<Classification>();
			if (items != null)
			{
				foreach (IUnivIDObject item in items)
				{
					typedItems.Add((Classification)item);
				}
			}
			return typedItems;
		}
		#endregion

		#region UnivIDObject factory, Search

		/// <summary>
		/// Registered for the "CLASS" type in the static constructor. All univID lookups and text
		/// or sound searches for classifications go through this class.
		/// </summary>
		private sealed class Factory : UnivIDObjectFactorySearchable
		{
			public override UnivIDDomain UnivIDDomain { get { return UnivIDDomain.GALRITIX; } }
			public override IUnivIDObject GetInstance(UnivID univID)
			{
				DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, univID.ToString());

				// The cache is checked first, so each classification is loaded from the database
				// only once per cache.
				Classification classification = (Classification)getCache().GetItem(univID);
				if (classification == null)
				{
					using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_Load", par1))
					{
						// When there is no row, nothing is cached and null is returned. A later
						// lookup for the same id queries again.
						if (results.Rows.Count > 0)
						{
							// Stores the instance fully with Put. Search results below use PutLazy
							// instead.
							getCache().Put(classification = new Classification(results.Rows[0]));
						}
					}
				}
				return classification;
			}

            ///<exclude/>
            protected override IUnivIDObject[] SearchAll()
			{
				throw new NotImplementedException();
			}

            ///<exclude/>
            protected override IUnivIDObject[] SearchEquals(SearchableText text)
			{
				DataConnectionSQLParameter par1 = new DataConnectionSQLParameter("par1", DbType.String, text.ToString());
				IUnivIDObject[] classifications = processSearchResults(par1, "=");
				return classifications;
			}

            ///<exclude/>
            protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
			{
				// StartsWithSql with '%' produces the LIKE pattern for a prefix match.
				DataConnectionSQLParameter par1 = new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%'));
				IUnivIDObject[] classifications = processSearchResults(par1, "like");
				return classifications;
			}

            ///<exclude/>
            protected override IUnivIDObject[] SearchContains(SearchableText text)
			{
				DataConnectionSQLParameter par1 = new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%'));
				IUnivIDObject[] classifications = processSearchResults(par1, "like");
				return classifications;
			}

            ///<exclude/>
            protected override IUnivIDObject[] SearchExhaustive(SearchableText text)
			{
				List<IUnivIDObject> classifications = new List<IUnivIDObject>();
				string query_str = Utilities.GetSQLText("Classification_Search_Exhaustive");
				// The stored exhaustive SQL holds a {0} placeholder. It is filled with a condition
				// on the descsearch column built from the text.
				query_str = String.Format(query_str, text.ExhaustiveSql('%', "descsearch"));
				using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_Search_Exhaustive", query_str))
				{
					foreach (DataRow row in results.Rows)
					{
						UnivID id = new UnivID(Utils.GetString(row, 0));
						// Search rows carry full classification columns, so a missing instance is
						// built from the row itself with no second query. A cached instance is
						// preferred, so results share identity with other lookups.
						Classification result = (Classification)getCache().GetItem(id);
						if (result == null)
						{
							getCache().PutLazy(result = new Classification(row));
						}
						classifications.Add(result);
					}
				}
				return classifications.ToArray<IUnivIDObject>();
			}

			private Classification[] processSearchResults(DataConnectionSQLParameter parm1, string searchOperator)
			{
				List<Classification> classifications = new List<Classification>();

				// The operator ("=" or "like") is passed with the parameter, so one stored search
				// serves both exact and pattern matches.
				using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_Search", parm1, searchOperator))
				{
					foreach (DataRow row in results.Rows)
					{
						UnivID id = new UnivID(Utils.GetString(row, 0));
						Classification result = (Classification)getCache().GetItem(id);
						if (result == null)
						{
							getCache().PutLazy(result = new Classification(row));
						}
						classifications.Add(result);
					}
				}
				return classifications.ToArray<Classification>();
			}

            ///<exclude/>
            protected override IUnivIDObject[] SearchStartsWithMetaphone(Metaphone metaphone)
			{
				return searchMetaphone(metaphone, SearchMethod.StartsWith);
			}

            ///<exclude/>
            protected override IUnivIDObject[] SearchContainsMetaphone(Metaphone metaphone)
			{
				return searchMetaphone(metaphone, SearchMethod.Contains);
			}

            ///<exclude/>
            protected override IUnivIDObject[] SearchEqualsMetaphone(Metaphone metaphone)
			{
				return searchMetaphone(metaphone, SearchMethod.TextEquals);
			}

            ///<exclude/>
            protected override IUnivIDObject[] SearchExhaustiveMetaphone(Metaphone metaphone)
			{
				return searchMetaphone(metaphone, SearchMethod.Exhaustive);
			}

			private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
			{
				List<Classification> results = new List<Classification>();
				// A metaphone that is not meaningful runs no query and returns an empty array.
				if (metaphone.IsMeaningful)
				{
					// Phonetic searches compare against the altdescsearch column, not the
					// descsearch column used by text searches. An unrecognised method leaves this
					// empty, which still fills the template.
					string searchLogic = "";
					if (searchMethod.Equals(SearchMethod.TextEquals))
					{
						// Exact matches quote the metaphone through escapeSqlLiteral.
						searchLogic = String.Format("altdescsearch = '{0}'", escapeSqlLiteral(metaphone.ToString()));
					}

					else if (searchMethod.Equals(SearchMethod.StartsWith))
					{
						searchLogic = String.Format("altdescsearch like '{0}'", metaphone.StartsWithSql('%'));
					}
					else if (searchMethod.Equals(SearchMethod.Contains))
					{
						searchLogic = String.Format("altdescsearch like '{0}'", metaphone.ContainsSql('%'));
					}
					else if (searchMethod.Equals(SearchMethod.Exhaustive))
					{
						searchLogic = metaphone.ExhaustiveSql('%', "altdescsearch");
					}

					// The phonetic SQL holds a {0} placeholder for the condition built above.
					string query_str = Utilities.GetSQLText("ClassificationPhonetic_Search");

					using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(
						"ClassificationPhonetic_Search",
						String.Format(query_str, searchLogic)))
					{
						foreach (DataRow row in dt.Rows)
						{
							// Reads the id by column name rather than by position.
							UnivID id = new UnivID(Convert.ToString(row["univid"]));
							Classification result = (Classification)getCache().GetItem(id);
							if (result == null)
							{
								result = new Classification(row);
								getCache().PutLazy(result);
							}

							results.Add(result);
						}
					}
				}
				return results.ToArray();
			}

        } 
		#endregion

    }
}
