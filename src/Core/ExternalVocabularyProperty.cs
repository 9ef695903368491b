/*
 * Represents one property value of an external vocabulary entry, identified by property ID and
 * sequence and carrying a description. GetExternalVocabularyProperties loads the rows for a
 * vocabulary ID and type code and merges rows flagged by the concat column into one property per
 * property ID. It caches the resulting array, under a key built from both inputs, in the cache
 * registered by the static constructor. Instances order by property ID, sequence, value and
 * vocabulary ID, and static helpers filter an array by name and value or list its distinct names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using BrimeDex.APIShared;


namespace BrimeDex.DIF4.Core
{
    [Serializable]
    public sealed class ExternalVocabularyProperty : IComparable<ExternalVocabularyProperty>
    {
        static ExternalVocabularyProperty()
        {
            // Registers the array cache under CACHE_NAME so that later lookups through the cache
            // property find it.
            Cache.Register(CACHE_NAME, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));
        }

        private const String CACHE_NAME = "ExternalVocabularyProperty";
        private const int FLD_PROPID = 0;
        private const int FLD_SEQUENCE = 1;
        private const int FLD_PROPERTYVALUE = 2;
        private const int FLD_DESCRIPTION = 3;
        /// <summary>
        /// Ordinal of the concat column; a value above zero marks a row to be merged with the other
        /// rows of the same property ID.
        /// </summary>
        private const int FLD_CONCAT = 4;

        private int propertyID;
        private int sequence;
        private Multistring propertyValue;
        private String description;

        /// <summary>
        /// Vocabulary ID the property belongs to; read only by CompareTo, as the last tie-breaker.
        /// </summary>
        private String extVocabID;

        /// <summary>
        /// Reads property ID, sequence, value and description by fixed column ordinal; the concat
        /// column is not kept.
        /// </summary>
        internal ExternalVocabularyProperty(String vocabID, DataRow row)
        {
            extVocabID = vocabID;            
            propertyID = Utils.GetInt32(row, FLD_PROPID);            
            sequence = Utils.GetInt32(row, FLD_SEQUENCE);
            propertyValue = new Multistring(Utils.GetString(row, FLD_PROPERTYVALUE));
            description = Utils.GetString(row, FLD_DESCRIPTION);

        }

        /// <summary>
        /// Used for merged properties, whose value and sequence are computed rather than read from
        /// a single row.
        /// </summary>
        internal ExternalVocabularyProperty(String vocabID, int propertyID, int sequenceNum, Multistring propertyValue, String description)
        {
            this.extVocabID = vocabID;
            this.propertyID = propertyID;
            this.sequence = sequenceNum;
            this.propertyValue = propertyValue;
            this.description = description;

        }

        public ExternalVocabularyPropertyName PropertyName
        {
            get { return ExternalVocabularyPropertyName.GetInstanceX(propertyID); }
        }

        public Multistring PropertyValue
        {
            get { return propertyValue; }
        }

        /// <summary>
        /// Resolves the value as a code of the property name's code definition type, or returns
        /// null when that type is None. The name and the code are looked up again on every access.
        /// </summary>
        public GALRITIXCode PropertyValueDescription
        {
            get
            {
                if (PropertyName.CodeDefinitionType != CodeDefinitionType.None)
                {
                    return GALRITIXCode.GetInstance(PropertyName.CodeDefinitionType, PropertyValue.ToString());
                }

                return null;
            }
        }

        public int Sequence
        {
            get { return sequence; }
        }

        public String Description
        {
            get { return description; }
        }


        public override String ToString()
        {
            // Shows the resolved code when there is one and the raw value otherwise, formatted
            // with the property name by the ExternalVocabularyProperty_ToString message.
            String value;
            if (PropertyValueDescription != null)
            {
                value = PropertyValueDescription.ToString();
            }
            else
            {
                value = PropertyValue.ToString();
            }

            return Utilities.FormatMessage("ExternalVocabularyProperty_ToString", PropertyName.ToString(), value);
        }

        /// <summary>
        /// Orders by property ID, then sequence, then value, then vocabulary ID, and a null
        /// argument sorts first. For example, property IDs 3 and 5 give -2 without comparing
        /// further.
        /// </summary>
        public int CompareTo(ExternalVocabularyProperty obj)
        {
            if (obj == null)
            {
                return 1;
            }

            int value = propertyID - obj.propertyID;
            if (value != 0)
            {
                return value;
            }

            value = Sequence - obj.Sequence;
            if (value != 0)
            {
                return value;
            }

            value = PropertyValue.CompareTo(obj.propertyValue);
            if (value != 0)
            {
                return value;
            }

            return extVocabID.CompareTo(obj.extVocabID);
        }

        /// <summary>
        /// Keeps entries whose value and name strings both equal the arguments under ordinal,
        /// case-sensitive string equality. A null array gives an empty result; otherwise
        /// propertyName is dereferenced for each entry.
        /// </summary>
        public static ExternalVocabularyProperty[] FilterProperties(ExternalVocabularyProperty[] propertyValues, ExternalVocabularyPropertyName propertyName, String propertyValue)
        {
            List<ExternalVocabularyProperty> filteredList = new List<ExternalVocabularyProperty>();

            if (propertyValues != null)
            {
                foreach (ExternalVocabularyProperty extVocabProp in propertyValues)
                {
                    String propValue = extVocabProp.PropertyValue.ToString();
                    String propName = extVocabProp.PropertyName.ToString();

                    if (propValue.Equals(propertyValue) && propName.Equals(propertyName.ToString()))
                    {
                        filteredList.Add(extVocabProp);
                    }
                }
            }

            return filteredList.ToArray();
        }





        #region get


        /// <summary>
        /// The key joins the ID and the type code value with a bar, so 123 and 7 give 123|7.
        /// </summary>
        private static String makeExternalVocabPropertKey(String extVocabID, ExternalVocabularyTypeCode typeCode)
        {
            return extVocabID + "|" + typeCode.CodeValue;
        }

        private static ICache cache
        {
            get
            {
                return Cache.GetCache(CACHE_NAME);
            }
        }


        /// <summary>
        /// A null ID or type code returns an empty array without querying or caching.
        /// </summary>
        public static ExternalVocabularyProperty[] GetExternalVocabularyProperties(string extVocabID, ExternalVocabularyTypeCode typeCode)
        {
            if (extVocabID == null || typeCode == null)
            {
                return new ExternalVocabularyProperty[0];
            }

            string key = makeExternalVocabPropertKey(extVocabID, typeCode);
            ExternalVocabularyProperty[] extVocabProps = (ExternalVocabularyProperty[])cache.GetItem(key);

            if (extVocabProps == null)
            {
                List<ExternalVocabularyProperty> extVocabPropsLearned = new List<ExternalVocabularyProperty>();
                string code;
                List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>(2);
                parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.String, extVocabID));
                parms.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", System.Data.DbType.String, typeCode.CodeValue.ToString()));
                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("ExternalVocabulary_GetExtVocabProps", parms))
                {
                    // Groups concat-flagged rows by property ID so that each group becomes one
                    // property; all other rows become properties as they are read.
                    Dictionary<int, List<DataRow>> tempDic = new Dictionary<int, List<DataRow>>();
                    foreach (DataRow row in dt.Rows)
                    {
                        int concat = Utils.GetInt32(row, FLD_CONCAT);
                        int propID = Utils.GetInt32(row, FLD_PROPID);
                        
                        if (concat > 0)
                        {
                            if (tempDic.ContainsKey(propID))
                            {
                                tempDic[propID].Add(row);
                            }
                            else
                            {
                                List<DataRow> temp = new List<DataRow>();
                                temp.Add(row);
                                tempDic.Add(propID, temp);
                            }
                        }
                        else
                        {
                            extVocabPropsLearned.Add(new ExternalVocabularyProperty(extVocabID, row));
                        }
                    }

                    foreach (KeyValuePair<int, List<DataRow>> dr in tempDic)
                    {
                        // Values are joined in row order, each followed by a space, so A then B
                        // give "A B ". The sequence is fixed at 1, and the description comes from
                        // the last row in the group.
                        code = "";
                        string desc = "";
                        int seq = 1;
                        foreach (DataRow dr1 in dr.Value)
                        {
                            code += Utils.GetString(dr1, FLD_PROPERTYVALUE) + " ";
                            desc = Utils.GetString(dr1, FLD_DESCRIPTION);
                        }

                        // Merged properties are appended after all unmerged rows.
                        extVocabPropsLearned.Add(new ExternalVocabularyProperty(extVocabID, dr.Key, seq, new Multistring(code), desc));
                    }

                }

                // Checked again before storing, so an array cached meanwhile by a concurrent
                // loader wins and callers share one array. An empty result is stored too, as an
                // empty array.
                extVocabProps = (ExternalVocabularyProperty[])cache.GetItem(key);
                if (extVocabProps == null)
                {
                    cache.Put(key, extVocabProps = extVocabPropsLearned.ToArray());
                }
            }

            return extVocabProps;
        }

        /// <summary>
        /// Returns distinct names in first-seen order, compared through List.Contains and so
        /// through the name type's equality; PropertyName is looked up twice per entry.
        /// </summary>
        public static ExternalVocabularyPropertyName[] GetPropertyNames(ExternalVocabularyProperty[] propertyValues)
        {
            List<ExternalVocabularyPropertyName> names = new List<ExternalVocabularyPropertyName>();

            if (propertyValues != null)
            {
                foreach (ExternalVocabularyProperty extVocabProp in propertyValues)
                {
                    if (!names.Contains(extVocabProp.PropertyName))
                    {
                        names.Add(extVocabProp.PropertyName);
                    }
                }
            }

            return names.ToArray();
        }
        #endregion get
    }
}
