/*
 * Builds interoperable concepts (allergens, conditions and drugs) from database rows and caches
 * them. Search helpers run a query, and Factory.GetInstances splits the result into runs of
 * adjacent rows that share an id and a type code. Each run goes to Factory.GetInstance, which
 * builds the concrete concept from the run's first row and fills its linked data list from every
 * row of the run. Lookups by id alone probe the cache under every type code before they query.
 * Built concepts are stored with PutLazy under keys of the form cacheKey+typeID-id, and the static
 * locker guards the filling of each linked data list.
 */
namespace BrimeDex.DIF4.Core.Interoperability
{
    using BrimeDex.APIShared;
    using System;
    using System.Collections.Generic;
    using System.Data;

    [Serializable]
    public abstract class AbstractInteropConcept : IInteroperableConcept
    {
        /// <summary>
        /// Shared by every concept; it serializes the double-checked filling of _unividData in both
        /// Factory.GetInstance overloads.
        /// </summary>
        private static readonly object locker = new object();
        internal InteroperableTypeCode _typeCode;
        internal InteroperableTypeClassification _typeClassification;
        internal string _hl7_oid;
        internal string _id;
        internal string _description;
        /// <summary>
        /// Holds one entry per row of the concept's result set; the factory fills it after
        /// construction, not the constructor.
        /// </summary>
        internal volatile List<InteropLinkedUnivIDData> _unividData = new List<InteropLinkedUnivIDData>();

        internal AbstractInteropConcept(DataRow row)
        {
            this._id = Utils.GetString(row, 0);
            this._typeCode = InteroperableTypeCode.GetInstance(Utils.GetString(row, 1));
            this._description = Utils.GetString(row, 2);
            this._hl7_oid = Utils.GetString(row, 3);
            // Column 13 is read here as an integer classification id. Only a positive value
            // selects a stored classification; zero or below derives one from the type code
            // instead. The factory reads the same column as text for the linked data.
            int id = Utils.GetInt32(row, 13);
            if (id > 0)
            {
                this._typeClassification = InteroperableTypeClassification.GetInstance(id);
            }
            else
            {
                this._typeClassification = new InteroperableTypeClassification(this._typeCode);
            }
        }

        public ExternalVocabularyCategory Category
        {
            get
            {
                // Resolved on each call from the HL7 OID read from column 3; nothing is stored.
                return ExternalVocabularyCategory.GetInstance(this._hl7_oid);
            }
        }

        public ExternalVocabularyGALRITIXAssociated ExternalVocabularyContext
        {
            get
            {
                // The type code value is looked up as an external vocabulary type; when none
                // matches, the context is null rather than an error.
                ExternalVocabularyTypeCode external = ExternalVocabularyTypeCode.GetInstance(this.TypeCode.CodeValue);
                if (external != null)
                {
                    return ExternalVocabularyGALRITIXAssociated.GetInstance(this.ID, external);
                }
                return null;
            }
        }

        public string ID
        {
            get
            {
                return this._id;
            }
        }

        public string Description
        {
            get
            {
                return this._description;
            }
        }

        public InteroperableTypeClassification Classification
        {
            get
            {
                return this._typeClassification;
            }
        }

        public InteroperableTypeCode TypeCode
        {
            get
            {
                return this._typeCode;
            }
        }

        public InteropLinkedUnivIDData[] UnivIDData
        {
            get
            {
                // Returns a new array on each call, so callers cannot add to or remove from the
                // internal list.
                return this._unividData.ToArray();
            }
        }

        public override string ToString()
        {
            return this._description;
        }

        /// <summary>
        /// Runs the query with one parameter and an operator, builds concepts through
        /// Factory.GetInstances, then disposes the result table; an empty result gives an empty
        /// list.
        /// </summary>
        internal static List<IInteroperableConcept> processSearchResults(DataConnectionSQLParameter parm1, string searchOperator, string sql, InteropType conceptType, string cacheKey, ICache cache)
        {
            DataTable masterTable = DataConnectionDIF4.GetInstance().ExecuteSQL(sql, parm1, searchOperator);
            List<IInteroperableConcept> results = Factory.GetInstances(masterTable, cacheKey, cache, conceptType);
            masterTable.Dispose();
            return results;
        }

        internal static List<IInteroperableConcept> processSearchResultsExhaustive(SearchableText text, string sqlname, string searchColumn, InteropType conceptType, string cacheKey, ICache cache)
        {
            string sql = Utilities.GetSQLText(sqlname);
            // The named SQL text must contain a {0} placeholder; string.Format puts there the
            // condition the search text generates on searchColumn, with '%' as the wildcard.
            sql = string.Format(sql, text.ExhaustiveSql('%', searchColumn));
            DataTable masterTable = DataConnectionDIF4.GetInstance().ExecuteSQL(sqlname, sql);
            List<IInteroperableConcept> results = Factory.GetInstances(masterTable, cacheKey, cache, conceptType);
            masterTable.Dispose();
            return results;
        }

        /// <summary>
        /// Same flow as processSearchResultsExhaustive, with the condition generated from a
        /// Metaphone value and the table released by a using block.
        /// </summary>
        internal static List<IInteroperableConcept> processSearchResultsExhaustiveMetaphone(Metaphone text, string sqlname, string searchColumn, InteropType conceptType, string cacheKey, ICache cache)
        {
            string sql = Utilities.GetSQLText(sqlname);
            sql = string.Format(sql, text.ExhaustiveSql('%', searchColumn));
            List<IInteroperableConcept> interops = new List<IInteroperableConcept>();
            using (DataTable masterTable = DataConnectionDIF4.GetInstance().ExecuteSQL(sqlname, sql))
            {
                interops = Factory.GetInstances(masterTable, cacheKey, cache, conceptType);
            }
            return interops;
        }

        internal static class Factory
        {
            /// <summary>
            /// Returns the cached concept for this id and type code, or loads it. When searchData
            /// is given, it is used as the concept's rows and sqlName is not run. Once a concept is
            /// built, the table is disposed here either way, so callers must not reuse it.
            /// </summary>
            internal static IInteroperableConcept GetInstance(string id, InteroperableTypeCode type, string cacheKey, ICache cache, string sqlName, InteropType concreteType, DataTable searchData = null)
            {
                // Key example: cacheKey "K", type ID "T" and id "42" give "K+T-42"; GetInstances
                // and the id-only overload use the same pattern.
                IInteroperableConcept ic = (IInteroperableConcept)cache.GetItem(cacheKey + "+" + type.ID.ID + "-" + id);
                if (ic == null)
                {
                    // The query binds par1 to the id and par2 to the type code value.
                    List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
                    parms.Add(new DataConnectionSQLParameter("par1", DbType.String, id));
                    parms.Add(new DataConnectionSQLParameter("par2", DbType.String, type.CodeValue));
                    DataTable t = null;
                    if (searchData != null)
                    {
                        t = searchData;
                    }
                    else
                    {
                        t = DataConnectionDIF4.GetInstance().ExecuteSQL(sqlName, parms, null);
                    }
                    // With no rows, a type code that maps to an external vocabulary type has its
                    // id passed to ExternalVocabulary.checkForHistory. Null is then returned and
                    // nothing is cached.
                    if (t.Rows.Count == 0)
                    {
                        ExternalVocabularyTypeCode externalType = ExternalVocabularyTypeCode.GetInstance(type.CodeValue);
                        if (externalType != null)
                        {
                            ExternalVocabulary.checkForHistory(id, externalType);
                        }
                        return null;
                    }
                    // The concrete type is built from the first row only; the other rows of the
                    // run add only linked data.
                    if (concreteType == InteropType.InteroperableAllergen)
                    {
                        ic = new InteroperableAllergen(t.Rows[0]);
                    }
                    else if (concreteType == InteropType.InteroperableCondition)
                    {
                        ic = new InteroperableCondition(t.Rows[0]);
                    }
                    else if (concreteType == InteropType.InteroperableDrug)
                    {
                        ic = new InteroperableDrug(t.Rows[0]);
                    }
                    if (((AbstractInteropConcept)ic)._unividData.Count == 0)
                    {
                        lock (AbstractInteropConcept.locker)
                        {
                            // Checked again inside the lock so that only one thread fills the
                            // list.
                            if (((AbstractInteropConcept)ic)._unividData.Count == 0)
                            {
                                foreach (DataRow row in t.Rows)
                                {
                                    // Columns 4 and 10 to 13 are read as text. Columns 5 to 9 are
                                    // read as integers and turned into booleans, where any nonzero
                                    // value is true; for example, a 2 in column 5 gives true.
                                    InteropLinkedUnivIDData insertData = new InteropLinkedUnivIDData(Utils.GetString(row, 4), Convert.ToBoolean(Utils.GetInt32(row, 5)), Convert.ToBoolean(Utils.GetInt32(row, 6)), Convert.ToBoolean(Utils.GetInt32(row, 7)), Convert.ToBoolean(Utils.GetInt32(row, 8)), Convert.ToBoolean(Utils.GetInt32(row, 9)), Utils.GetString(row, 10), Utils.GetString(row, 11), Utils.GetString(row, 12), Utils.GetString(row, 13));
                                    ((AbstractInteropConcept)ic)._unividData.Add(insertData);
                                }
                            }
                        }
                    }
                    t.Dispose();
                }
                // Runs after both a hit and a load, so a cache hit is also passed to PutLazy
                // again.
                if (ic != null)
                {
                    cache.PutLazy(cacheKey + "+" + type.ID.ID + "-" + id, ic);
                }
                return ic;
            }

            /// <summary>
            /// Looks up an id whose type code is unknown. Each code from
            /// InteroperableTypeCode.GetAll is tried as a cache key, and the first hit is returned.
            /// Otherwise the query runs with par1 only.
            /// </summary>
            internal static IInteroperableConcept GetInstance(string id, string cacheKey, ICache cache, string sqlName, InteropType concreteType)
            {
                InteroperableTypeCode[] codes = InteroperableTypeCode.GetAll();
                IInteroperableConcept ic = null;
                foreach (InteroperableTypeCode tc in codes)
                {
                    ic = (IInteroperableConcept)cache.GetItem(cacheKey + "+" + tc.ID.ID + "-" + id);
                    if (ic != null)
                    {
                        return ic;
                    }
                }
                if (ic == null)
                {
                    List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
                    parms.Add(new DataConnectionSQLParameter("par1", DbType.String, id));
                    using (DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL(sqlName, parms, null))
                    {
                        string typeVal = "";
                        if (t.Rows.Count <= 0)
                        {
                            // With no rows, the id is checked for history against every RxNorm
                            // concept type before null is returned.
                            foreach (ExternalVocabularyTypeCode evtc in ExternalVocabularyTypeCode.RxNormConcepts)
                            {
                                ExternalVocabulary.checkForHistory(id, evtc);
                            }
                            return null;
                        }
                        else
                        {
                            // All rows must carry the same type code in column 1. If any row
                            // differs, the id matches more than one type, so null is returned and
                            // nothing is cached. For example, rows with types A, A and B give
                            // null.
                            typeVal = Convert.ToString(t.Rows[0][1]);
                            foreach (DataRow row in t.Rows)
                            {
                                if (!Convert.ToString(row[1]).Equals(typeVal))
                                {
                                    return null;
                                }
                            }
                            if (concreteType == InteropType.InteroperableAllergen)
                            {
                                ic = new InteroperableAllergen(t.Rows[0]);
                            }
                            else if (concreteType == InteropType.InteroperableCondition)
                            {
                                ic = new InteroperableCondition(t.Rows[0]);
                            }
                            else if (concreteType == InteropType.InteroperableDrug)
                            {
                                ic = new InteroperableDrug(t.Rows[0]);
                            }
                            if (((AbstractInteropConcept)ic)._unividData.Count == 0)
                            {
                                lock (AbstractInteropConcept.locker)
                                {
                                    if (((AbstractInteropConcept)ic)._unividData.Count == 0)
                                    {
                                        foreach (DataRow row in t.Rows)
                                        {
                                            InteropLinkedUnivIDData insertData = new InteropLinkedUnivIDData(Utils.GetString(row, 4), Convert.ToBoolean(Utils.GetInt32(row, 5)), Convert.ToBoolean(Utils.GetInt32(row, 6)), Convert.ToBoolean(Utils.GetInt32(row, 7)), Convert.ToBoolean(Utils.GetInt32(row, 8)), Convert.ToBoolean(Utils.GetInt32(row, 9)), Utils.GetString(row, 10), Utils.GetString(row, 11), Utils.GetString(row, 12), Utils.GetString(row, 13));
                                            ((AbstractInteropConcept)ic)._unividData.Add(insertData);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (ic != null)
                {
                    // Only allergens and drugs are cached here, keyed by their own type code from
                    // column 1; a condition is returned without a cache entry.
                    if (concreteType == InteropType.InteroperableAllergen)
                    {
                        cache.PutLazy(cacheKey + "+" + ((InteroperableAllergen)ic)._typeCode.ID.ID + "-" + id, ic);
                    }
                    else if (concreteType == InteropType.InteroperableDrug)
                    {
                        cache.PutLazy(cacheKey + "+" + ((InteroperableDrug)ic)._typeCode.ID.ID + "-" + id, ic);
                    }
                }
                return ic;
            }

            /// <summary>
            /// Splits masterTable into runs of adjacent rows with equal id (column 0) and type code
            /// (column 1), so the query must return the rows of one concept together. Rows of one
            /// concept that are not adjacent become separate runs. For example,
            /// (A,x),(A,x),(B,x),(A,x) give runs of 2, 1 and 1 rows.
            /// </summary>
            internal static List<IInteroperableConcept> GetInstances(DataTable masterTable, string cacheKey, ICache cache, InteropType concreteType)
            {
                List<IInteroperableConcept> interops = new List<IInteroperableConcept>();
                List<DataTable> tables = new List<DataTable>();
                DataTable _dt = buildInstanceDataTable(masterTable);
                // An empty masterTable skips the loop and yields an empty list.
                for (int i = 0; i < masterTable.Rows.Count; i++)
                {
                    DataRow nextR = null;
                    DataRow thisR = masterTable.Rows[i];
                    if ((i + 1) != masterTable.Rows.Count)
                    {
                        nextR = masterTable.Rows[i + 1];
                    }
                    // On the last row, the current run is closed and the loop ends.
                    if (nextR == null)
                    {
                        _dt.Rows.Add(thisR.ItemArray);
                        tables.Add(_dt);
                        break;
                    }
                    string typecode = Utils.GetString(thisR, 1);
                    string id = Utils.GetString(thisR, 0);
                    string nextType = Utils.GetString(nextR, 1);
                    string nextID = Utils.GetString(nextR, 0);
                    // The comparison is exact and case-sensitive.
                    if (typecode.Equals(nextType) && id.Equals(nextID))
                    {
                        _dt.Rows.Add(thisR.ItemArray);
                    }
                    else
                    {
                        _dt.Rows.Add(thisR.ItemArray);
                        tables.Add(_dt);
                        _dt = buildInstanceDataTable(masterTable);
                    }
                }
                foreach (DataTable t in tables)
                {
                    // Each run is passed as searchData with no SQL name, so GetInstance builds
                    // from the run instead of querying; runs that yield null are left out.
                    IInteroperableConcept c = GetInstance(Utils.GetString(t.Rows[0], 0), InteroperableTypeCode.GetInstance(Utils.GetString(t.Rows[0], 1)), cacheKey, cache, null, concreteType, t);
                    if (c != null)
                    {
                        interops.Add(c);
                    }
                }
                return interops;
            }

            /// <summary>
            /// Copies column names only, not data types or keys, so each run table keeps the
            /// master's column order and the same column indexes still apply.
            /// </summary>
            private static DataTable buildInstanceDataTable(DataTable master)
            {
                DataTable table = new DataTable();
                foreach (object obj in master.Columns)
                {
                    DataColumn column = new DataColumn(((DataColumn)obj).ColumnName);
                    table.Columns.Add(column);
                }
                return table;
            }
        }
    }
}
