/*
 * Represents one external vocabulary row as an object keyed by a composite UnivID, and loads its
 * property text from the database on request. The constructor reads the vocabulary id, type code
 * and HL7 OID from fixed column positions and builds the ID from them; equality and ordering
 * compare through that ID. checkForHistory is a static guard that throws
 * ExternalVocabularyReplacedException when a history lookup returns a row.
 * getConcatenatedPropertyValue calls getEVData, which runs the procedure named in
 * externalVocabularyPropertySQL, then folds the rows into the shared externalVocabularyProperty
 * field and returns its value.
 */
using System;
using System.Collections.Generic;
using System.Data;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    [Serializable]
    public abstract class ExternalVocabulary : IUnivIDObject, IComparable, IComparable<ExternalVocabulary>
    {
        private const int FLD_EXTVOCABFDB_ID = 0;
        private const int FLD_EXTVOCABFDB_CODE = 1;
        private const int FLD_EXTVOCABFDB_DESC = 4;
        private const int FLD_EXTVOCABFDB_HL7OID = 3;

        private const int FLD_EXTVOCAB_REPLACEMENT_REPLACED_ID = 0;
        private const int FLD_EXTVOCAB_REPLACEMENT_REPLACMENT_ID = 1;
        private const int FLD_EXTVOCAB_REPLACEMENT_CODE = 2;

        private const int FLD_PROP_ID = 0;
        private const int FLD_PROP_SEQNO = 1;
        private const int FLD_PROP_VALUE = 2;
        private const int FLD_PROP_DESC = 3;
        private const int FLD_PROP_CONCAT = 4;

        internal Multistring description;
        internal string vocabid;
        internal ExternalVocabularyTypeCode typecode;
        internal UnivID id;
        internal string hl7_oid;

        /// <summary>
        /// Holds the last property built by getConcatenatedPropertyValue; each call overwrites it,
        /// and volatile makes a write on one thread visible to reads on others.
        /// </summary>
        protected volatile ExternalVocabularyProperty externalVocabularyProperty;

        //We can't just have the derived classes pass in their own version of this, because the ExternalVocabulary constructor 
        //runs before anything in the derived class, so we wouldn't be able to pass in the SQL easily.
        protected string externalVocabularyPropertySQL = "GetExternalVocabularyPropertyDescription";

        /// <summary>
        /// Precondition: typeCode.ID.ID must contain a '+', or indexing [1] of the split throws
        /// IndexOutOfRangeException. The segment after the first '+' and vocabID go to
        /// ExternalVocabulary_CheckHistory as par1 and par2; a null or empty result returns
        /// normally, while any row makes the method throw, passing typeCode twice and the first
        /// row's second column as text.
        /// </summary>
        internal static void checkForHistory(string vocabID, ExternalVocabularyTypeCode typeCode)
        {
            //ID is in form EVocabTypeID-EVocabID, where ID has form UnivIDType+GALRITIXCode.  We want just the GALRITIXCode
            String typeCodeWithType = typeCode.ID.ID.ToString().Split('+')[1];


            List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
            parms.Add(new DataConnectionSQLParameter("par1", DbType.String, typeCodeWithType));
            parms.Add(new DataConnectionSQLParameter("par2", DbType.String, vocabID));

            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("ExternalVocabulary_CheckHistory", parms, null))
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    var row = dt.Rows[0];
                    throw new ExternalVocabularyReplacedException(typeCode, vocabID, typeCode, Convert.ToString(row[1]));
                }
            }
        }

        /// <summary>
        /// Column 0 gives the vocabulary id, column 1 the type code and column 3 the HL7 OID;
        /// description is not set here. The ID joins the UnivIDType's string, '+', the code, '-'
        /// and the id, so code "A" with id "42" ends in "+A-42".
        /// </summary>
        internal ExternalVocabulary(DataRow row, UnivIDType unividtype)
        {
            vocabid = Utils.GetString(row, FLD_EXTVOCABFDB_ID);
            typecode = ExternalVocabularyTypeCode.GetInstance(Utils.GetString(row, FLD_EXTVOCABFDB_CODE));
            id = new UnivID(unividtype + "+" + Utils.GetString(row, FLD_EXTVOCABFDB_CODE) + "-" + Utils.GetString(row, FLD_EXTVOCABFDB_ID));
            hl7_oid = Utils.GetString(row, FLD_EXTVOCABFDB_HL7OID);
        }
        public UnivID ID
        {
            get
            {
                return id;
            }
        }

        public string VocabularyID
        {
            get
            {
                return vocabid;
            }
        }
        public ExternalVocabularyTypeCode VocabularyType
        {
            get
            {
                return typecode;
            }
        }

        public Multistring Description
        {
            get
            {
                return this.description;
            }
        }

        public override string ToString()
        {
            return description.ToString();
        }

        /// <summary>
        /// Delegates to the static lookup with this object's vocabid and type; unlike
        /// getConcatenatedPropertyValue it leaves externalVocabularyProperty untouched.
        /// </summary>
        public ExternalVocabularyProperty[] GetExternalVocabularyProperties()
        {
            return ExternalVocabularyProperty.GetExternalVocabularyProperties(this.vocabid, this.VocabularyType);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ base.GetHashCode();
        }

        #region IComparable<ExternalVocabulary> Members

        /// <summary>
        /// A null argument reaches the typed overload and yields 1; any other
        /// non-ExternalVocabulary throws InvalidCastException, formatted from
        /// Utils.ClassCastException with both full type names.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj != null && !(obj is ExternalVocabulary))
            {
                string[] strArray = new string[2] { this.GetType().FullName, obj.GetType().FullName };
                string formatString = Utils.ClassCastException(this, obj);
                object[] args = strArray;
                throw new InvalidCastException(string.Format(formatString, args));
            }
            return CompareTo(obj as ExternalVocabulary);
        }

        /// <summary>
        /// Null returns 1. Equal IDs return 0 without calling UnivID.CompareTo; otherwise the
        /// result is exactly the ID comparison, so ordering is whatever UnivID defines.
        /// </summary>
        public int CompareTo(ExternalVocabulary item)
        {
            int result = 0;
            if (item == null)
            {
                return 1;
            }
            if (!id.Equals(item.id))
            {
                result = result + id.CompareTo(item.id);
            }
            return result;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ExternalVocabulary);
        }
        /// <summary>
        /// Equality depends only on the ID, not the description or derived type; null is never
        /// equal.
        /// </summary>
        public bool Equals(ExternalVocabulary item)
        {
            bool flag = false;
            if (item != null)
            {
                flag = id.Equals(item.id);
            }
            return flag;
        }

        #endregion

        /// <summary>
        /// A null input yields an empty list; each element is cast directly, so any item that is
        /// not an ExternalVocabulary throws InvalidCastException and aborts the conversion.
        /// </summary>
        internal static List<ExternalVocabulary> toTypedList(List<IUnivIDObject> items)
        {
            List<ExternalVocabulary> result = new List<ExternalVocabulary>();
            if (items != null)
            {
                foreach (IUnivIDObject univObject in items)
                {
                    result.Add((ExternalVocabulary)univObject);
                }
            }
            return result;
        }

        /// <summary>
        /// One row of the property query: column 0 is the vocabulary id, 1 the property id, 2 the
        /// sequence number, 3 the value, 4 the description and 5 the concatenation indicator.
        /// </summary>
        private class ExternalVocabularyPropertyData
        {
            private const int FLD_EXT_VOCAB_ID = 0;
            private int FLD_PROPID = 1;
            private int FLD_SEQUENCE = 2;
            private int FLD_PROPERTYVALUE = 3;
            private int FLD_DESCRIPTION = 4;
            private int FLD_CONCAT_IND = 5;

            public string ExtVocabID;
            public int PropertyID;
            public int SequenceNumber;
            public string PropertyValue;
            public string Description;
            public int ConcatenationInd;

            public ExternalVocabularyPropertyData(DataRow row)
            {
                ExtVocabID = Utils.GetString(row, FLD_EXT_VOCAB_ID);
                ConcatenationInd = Utils.GetInt32(row, FLD_CONCAT_IND);
                Description = Utils.GetString(row, FLD_DESCRIPTION);
                PropertyID = Utils.GetInt32(row, FLD_PROPID);
                PropertyValue = Utils.GetString(row, FLD_PROPERTYVALUE);
                SequenceNumber = Utils.GetInt32(row, FLD_SEQUENCE);
            }
        }

        /// <summary>
        /// ExternalVocabularyProperties can have multiple records for each property.  This function
        /// determines the complete text to be associated with the property (it can actually break up
        /// one value into pieces to be concatenated back together, like if a description is really
        /// long).  If a property has no sequence numbers > 1, it just uses the currently loaded description
        /// for the returned value; otherwise it rolls the codes together with a space, and sends back the new
        /// composite..
        /// </summary>
        protected internal Multistring getConcatenatedPropertyValue()
        {
            string resultText = "";

            // Rows are handled in the order the query returns them, so each property's pieces must
            // arrive by ascending sequence number for the join to come out right.
            List<ExternalVocabularyPropertyData> evdata = getEVData();
            for (int i = 0; i < evdata.Count; i++)
            {
                ExternalVocabularyPropertyData evd = evdata[i];
                int j = i + 1;

                // A positive indicator marks one piece of a split value: sequence 1 starts fresh
                // text and later sequences append after a single space, so "Take with" (1) and
                // "food" (2) give "Take with food".
                if (evd.ConcatenationInd > 0)
                {
                    if (evd.SequenceNumber == 1)
                    {
                        resultText = evd.PropertyValue;
                    }
                    else
                    {
                        resultText = resultText + " " + evd.PropertyValue;
                    }
                    // j + 1 > Count holds only when i is the last index, so a concatenated
                    // property is stored once, after the final row is appended.
                    if (j + 1 > evdata.Count)
                    {
                        this.externalVocabularyProperty = new ExternalVocabularyProperty(evd.ExtVocabID, evd.PropertyID, evd.SequenceNumber, new Multistring(resultText), evd.Description);
                    }
                }
                else
                {
                    // A zero or negative indicator stores the row's own value at once, so a later
                    // row overwrites an earlier one.
                    this.externalVocabularyProperty = new ExternalVocabularyProperty(evd.ExtVocabID, evd.PropertyID, evd.SequenceNumber, new Multistring(evd.PropertyValue), evd.Description);
                }
            }

            // The value is whatever the last row stored. With no rows, externalVocabularyProperty
            // keeps the value it already had, and the result is null if it was never set.
            ExternalVocabularyProperty property = this.externalVocabularyProperty;
            return property != null ? property.PropertyValue : null;
        }

        /// <summary>
        /// Binds vocabid and the type's CodeValue as par1 and par2 and runs the procedure named by
        /// externalVocabularyPropertySQL, so a derived class that reassigns that field changes the
        /// query.
        /// </summary>
        private List<ExternalVocabularyPropertyData> getEVData()
        {
            List<ExternalVocabularyPropertyData> retval = new List<ExternalVocabularyPropertyData>();

            List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>();
            parms.Add(new DataConnectionSQLParameter("par1", DbType.String, vocabid));
            parms.Add(new DataConnectionSQLParameter("par2", DbType.String, typecode.CodeValue));

            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(externalVocabularyPropertySQL, parms, null))
            {
                foreach (DataRow row in dt.Rows)
                {
                    retval.Add(new ExternalVocabularyPropertyData(row));
                }
            }

            return retval;
        }

    }
}
