/*
 * Loads clinical quality measure rows for an eMeasure ID or an HL7 value set OID and caches each
 * result as an array. GetInstance and GetInstanceX go through Factory.GetInstance, which checks
 * the named cache by a key built from the id type and the id. On a miss, getCQM runs one of two
 * named queries and put stores the resulting array. Each row becomes one measure, exposed through
 * getters only. The static constructor registers the cache before any Factory access uses it.
 */
namespace BrimeDex.DIF4.Core.Interoperability
{
    using BrimeDex.APIShared;
    using System;
    using System.Collections.Generic;
    using System.Data;

    [Serializable]
    public sealed class ClinicalQualityMeasure
    {
        /// <summary>
        /// Name under which the static constructor registers the cache and Factory.cache looks it
        /// up.
        /// </summary>
        private const string CACHE_NAME = "ClinicalQualityMeasure";
        private string _emeasureid = "";
        private string _qualityDataElement = "";
        private string _valueSetOID = "";
        private string _codeSystem = "";
        private string _codeSystemVersion = "";
        private string _conceptID = "";
        private string _title = "";
        private string _nqfid = "";
        private string _version = "";
        private string _elegibility = "";
        private string _category = "";
        private string _valueSetName = "";
        private string _valueSetVersion = "";
        private string _conceptDescription = "";

        static ClinicalQualityMeasure()
        {
            Cache.Register(CACHE_NAME, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));
        }

        /// <summary>
        /// Columns 0 to 13 map in order to the fourteen fields, so both named queries must return
        /// rows of this shape.
        /// </summary>
        private ClinicalQualityMeasure(DataRow row)
        {
            _emeasureid = Utils.GetString(row, 0);
            _qualityDataElement = Utils.GetString(row, 1);
            _valueSetOID = Utils.GetString(row, 2);
            _codeSystem = Utils.GetString(row, 3);
            _codeSystemVersion = Utils.GetString(row, 4);
            _conceptID = Utils.GetString(row, 5);
            _title = Utils.GetString(row, 6);
            _nqfid = Utils.GetString(row, 7);
            _version = Utils.GetString(row, 8);
            _elegibility = Utils.GetString(row, 9);
            _category = Utils.GetString(row, 10);
            _valueSetName = Utils.GetString(row, 11);
            _valueSetVersion = Utils.GetString(row, 12);
            _conceptDescription = Utils.GetString(row, 13);
        }

        /// <summary>
        /// A null id gives an empty array with no query or cache access; an unknown id also gives
        /// an empty array, from the factory.
        /// </summary>
        public static ClinicalQualityMeasure[] GetInstance(string id, ClinicalQualityMeasureIDType type)
        {
            if (id == null)
            {
                List<ClinicalQualityMeasure> cqms = new List<ClinicalQualityMeasure>();
                return cqms.ToArray();
            }
            else
            {
                return ClinicalQualityMeasure.Factory.GetInstance(id, type);
            }
        }

        /// <summary>
        /// Same lookup as GetInstance, but a null id or an empty result throws IDNotFoundException
        /// carrying the cache key.
        /// </summary>
        public static ClinicalQualityMeasure[] GetInstanceX(string id, ClinicalQualityMeasureIDType type)
        {
            if (id == null)
            {
                // makeKey is called with a null id here and returns "null", so the exception
                // carries that text.
                throw new IDNotFoundException(Factory.makeKey(id, type));
            }
            ClinicalQualityMeasure[] instance = ClinicalQualityMeasure.Factory.GetInstance(id, type);
            if (instance.Length == 0)
            {
                throw new IDNotFoundException(Factory.makeKey(id, type));
            }
            return instance;
        }

        public string eMeasureID
        {
            get
            {
                return this._emeasureid;
            }
        }

        public string QualityDataElement
        {
            get
            {
                return this._qualityDataElement;
            }
        }

        public string ValueSetObjectIdentifier
        {
            get
            {
                return this._valueSetOID;
            }
        }

        public string CodeSystem
        {
            get
            {
                return this._codeSystem;
            }
        }

        public string CodeSystemVersion
        {
            get
            {
                return this._codeSystemVersion;
            }
        }

        public string ConceptID
        {
            get
            {
                return this._conceptID;
            }
        }

        public string Title
        {
            get
            {
                return this._title;
            }
        }

        public string NQFID
        {
            get
            {
                return this._nqfid;
            }
        }

        public string Version
        {
            get
            {
                return this._version;
            }
        }

        public string Eligibility
        {
            get
            {
                return this._elegibility;
            }
        }

        public string Category
        {
            get
            {
                return this._category;
            }
        }

        public string ValueSetName
        {
            get
            {
                return this._valueSetName;
            }
        }

        public string ValueSetVersion
        {
            get
            {
                return this._valueSetVersion;
            }
        }

        public string ConceptDescription
        {
            get
            {
                return this._conceptDescription;
            }
        }

        public override string ToString()
        {
            return this._conceptDescription;
        }

        internal class Factory
        {
            /// <summary>
            /// Fetched by name on every access rather than held in a field.
            /// </summary>
            private static ICache cache
            {
                get
                {
                    return Cache.GetCache(CACHE_NAME);
                }
            }

            internal static string makeKey(string id, ClinicalQualityMeasureIDType type)
            {
                // The key holds the id type, so an eMeasure ID and an OID with the same text get
                // separate cache entries.
                if (id != null)
                {
                    // For example, type eMeasureID and id "55" give "USHIK.CQM+eMeasureID-55",
                    // since the enum member name is concatenated.
                    return "USHIK.CQM+" + type + "-" + id;
                }
                return "null";
            }

            /// <summary>
            /// Stores items only if the key is still empty. If another caller stored an array
            /// first, that array is returned and items is dropped, so every caller ends up with the
            /// same array.
            /// </summary>
            private static ClinicalQualityMeasure[] put(ClinicalQualityMeasure[] items, string id, ClinicalQualityMeasureIDType type)
            {
                ClinicalQualityMeasure[] cqms = (ClinicalQualityMeasure[])cache.GetItem(makeKey(id, type));
                if (cqms == null)
                {
                    cache.Put(makeKey(id, type), items);
                    return items;
                }
                return cqms;
            }

            internal static ClinicalQualityMeasure[] GetInstance(string id, ClinicalQualityMeasureIDType type)
            {
                // An empty result array is stored too, and a later GetItem that returns it skips
                // the query.
                ClinicalQualityMeasure[] cqms = (ClinicalQualityMeasure[])cache.GetItem(makeKey(id, type));
                if (cqms == null)
                {
                    cqms = put(getCQM(id, type), id, type);
                }
                return cqms;
            }

            private static ClinicalQualityMeasure[] getCQM(string id, ClinicalQualityMeasureIDType type)
            {
                DataConnectionSQLParameter parm = null;
                string sqlName = "";
                // eMeasure IDs are bound as an Int32 parameter with the text id as the value; any
                // other id type is looked up as an HL7 OID string.
                if (type == ClinicalQualityMeasureIDType.eMeasureID)
                {
                    parm = new DataConnectionSQLParameter("par1", DbType.Int32, id);
                    sqlName = "CQM_LoadForEmeasureID";
                }
                else
                {
                    parm = new DataConnectionSQLParameter("par1", DbType.String, id);
                    sqlName = "CQM_LoadForHL7OID";
                }
                List<ClinicalQualityMeasure> cqms = new List<ClinicalQualityMeasure>();
                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(sqlName, parm, null))
                {
                    // Rows come back in query order and each becomes one measure; no rows give an
                    // empty array.
                    foreach (DataRow row in dt.Rows)
                    {
                        ClinicalQualityMeasure cqm = new ClinicalQualityMeasure(row);
                        cqms.Add(cqm);
                    }
                }
                return cqms.ToArray();
            }
        }
    }
}
