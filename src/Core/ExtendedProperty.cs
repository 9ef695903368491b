using System;
using System.Data;
using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// ExtendedProperty.
    /// </summary>
    [Serializable()]
    public sealed class ExtendedProperty: IComparable<ExtendedProperty>
    {
        #region Field Variables
        /// <summary>
        /// Column positions in the rows passed to the row-based constructors.
        /// </summary>
        private const int FLD_PROPID = 0;
        private const int FLD_SEQUENCE = 1;
        private const int FLD_PROPERTYVALUE = 2;

        private int propertyID;
        private int sequence;
        private Multistring propertyValue;
        private UnivID univIDConcept;
        #endregion

        #region Constructors/Destructors
        internal ExtendedProperty(UnivID conceptID, DataRow row)
        {
            this.univIDConcept = conceptID;

            this.propertyID = Utils.GetInt32 (row, FLD_PROPID);
            this.sequence = Utils.GetInt32(row, FLD_SEQUENCE);
            this.propertyValue = new Multistring(Utils.GetString (row, FLD_PROPERTYVALUE));
        }

        /// <summary>
        /// The property ID comes from the caller, so column 0 of the row is ignored. Only the
        /// sequence and value columns are read.
        /// </summary>
        internal ExtendedProperty(UnivID conceptID, int propertyID, DataRow row)
        {
            this.propertyID = propertyID;
            this.univIDConcept = conceptID;
            this.sequence = Utils.GetInt32(row, FLD_SEQUENCE);
            this.propertyValue = new Multistring(Utils.GetString(row, FLD_PROPERTYVALUE));
        }

        /// <summary>
        /// Used for joined texts, where the value is built from several rows rather than read from
        /// one.
        /// </summary>
        internal ExtendedProperty(UnivID conceptID, int propertyID, int sequenceNum, Multistring propertyvalue)
        {
            this.propertyID = propertyID;
            this.univIDConcept = conceptID;
            this.sequence = sequenceNum;
            this.propertyValue = propertyvalue;
        }
        #endregion

        #region Public Properties
        internal UnivID UnivIDObjectID
        {
            get 
            {
                return this.univIDConcept;
            }
        }

        /// <summary>
        /// Property name.
        /// </summary>
        public ExtendedPropertyName PropertyName
        {
            get
            {
                // The name is looked up from the ID on each access rather than stored.
                return ExtendedPropertyName.GetInstance (this.propertyID);
            }
        }

        /// <summary>
        /// Text representation of the property value.
        /// </summary>
        public Multistring PropertyValue
        {
            get
            {
                return this.propertyValue;
            }
        }

        /// <summary>
        /// Text representation of value for coded property values.
        /// </summary>
        public GALRITIXCode PropertyValueDescription
        {
            get
            {
                // Only properties whose name has a code definition type get a description. All
                // others return null, and ToString then falls back to the raw value.
                if (PropertyName.CodeDefinitionType != CodeDefinitionType.None)
                {
                    return GALRITIXCode.GetInstanceX(PropertyName.CodeDefinitionType, PropertyValue.ToString());
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// sequence.
        /// </summary>
        public int Sequence
        {
            get
            {
                return this.sequence;
            }
        }
        #endregion

        #region Public Fuctions
        /// <summary>
        /// String representation of ExtendedProperty.
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            string sPropertyValue; 

            // The description is shown in preference to the raw coded value when one exists.
            if (PropertyValueDescription != null)
            {
                sPropertyValue = PropertyValueDescription.ToString();
            }
            else
            {
                sPropertyValue = PropertyValue.ToString();
            }

            return Utilities.FormatMessage("ExtendedProperty_ToString", PropertyName.ToString(), sPropertyValue);
        }
        #endregion

        #region IComparable<ExtendedProperty> Members
        /// <summary>
        /// Compares itself to the specified ExtendedProperty instance by comparing
        /// their property IDs, Sequences, PropertyValues, and finally UnivIDConcepts.
        /// </summary>
        /// <param name="obj">The instance to compare against this instance.</param>
        /// <returns>The result of comparing this instance to the obj instance. 
        /// Value Meaning 
        /// Less than zero: This instance precedes the parameter in the sort order. 
        /// Zero: This instance has the same position in the sort order as the obj parameter. 
        /// Greater than zero: This instance follows the obj parameter in the sort order. 
        /// </returns>
        public int CompareTo(ExtendedProperty obj)
        {
            // A null argument sorts before every instance.
            if (obj == null)
            {
                return 1;
            }
            else
            {
                int retval;

                // PropertyID
                retval = propertyID.CompareTo(obj.propertyID);
                if (retval != 0)
                {
                    return retval;
                }

                // Sequence
                retval = Sequence.CompareTo(obj.sequence);
                if (retval != 0)
                {
                    return retval;
                }

                // PropertyValue
                retval = PropertyValue.CompareTo(obj.propertyValue);
                if (retval != 0)
                {
                    return retval;
                }

                // UnivIDConcept
                return univIDConcept.CompareTo(obj.univIDConcept);
            }
        }
        #endregion

        #region IUnivIDObjectFunctions Members
        /// <summary>
        /// Provides the UnivIDObject instance this property belongs to.
        /// </summary>
        /// <returns>returns the IUnivIDObject instance.</returns> 
        public IUnivIDObject GetUnivIDObject()
        {
            // The owning object is resolved from its UnivID on each call.
            return this.univIDConcept.GetInstance();
        }
        #endregion
        #region Static Functions

        /// <summary>
        /// Returns only the ExtendedPropertys whose propertyValue is equal to the value passed in.
        /// </summary>
        /// <param name="propertyValues">Array of ExtendedProperties to filter.</param>
        /// <param name="propertyName"> Retreive properties with this property name.</param>
        /// <param name="propertyValue">Property value to compare filtering on.</param>
        /// <returns>An array of filtered ExtendedProperties. 
        /// An empty array is returned if there are no items corresponding to the filter</returns>
        static public ExtendedProperty[] FilterProperties(ExtendedProperty[] propertyValues, ExtendedPropertyName propertyName, string propertyValue)
        {
            List<ExtendedProperty> returnItemList = new List<ExtendedProperty>();

            if (propertyValues != null)
            {
                foreach (ExtendedProperty eValue in propertyValues)
                {
                    // Both the value text and the property name must match. The text comparison is
                    // ordinal and case-sensitive. A null array yields an empty array.
                    if ((eValue.PropertyValue.ToString().Equals(propertyValue)) && (eValue.PropertyName.Equals(propertyName)))
                    {
                        returnItemList.Add(eValue);
                    }
                }
            }

            return returnItemList.ToArray();
        }

        /// <summary>
        /// Gets the extended propertys that are part of the IUnivIDObject.
        /// </summary>
        /// <param name="item">The IUnivIDObject for which to retrieve extended propertys.</param>
        /// <returns> An array of extended propertys. </returns> 
        static public ExtendedProperty[] GetExtendedProperties(IUnivIDObject item)
        {
            List<ExtendedProperty> retval = new List<ExtendedProperty>();
            string propertyText = string.Empty;
            DataRow dr = null;
            int lastPropNum = 0;
            int lastSequence = 0;
            int thisPropNum = 0;
            int prevPropNum = 0;
            bool isFirstProperty = true;

            // A null item yields an empty array, not null.
            if (item != null)
            {
                // Items that supply their own properties bypass the database read entirely.
                IExtendedProperties ep = item as IExtendedProperties;
                if (ep != null)
                {
                    return ep.GetExtendedProperties();
                }

                // Call for reading ExtendedProperty.            
                DataConnectionSQLParameter parameter = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.String, item.ID.ToString());

                // Columns are read by position: 0 property ID, 1 sequence, 2 text, 4 padding
                // marker. The query result must keep this order.
                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("ExtendedProperty_Load", parameter, null))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // A positive value in column 4 marks a row holding one piece of a property
                        // text split across several rows. Such rows are joined here, while other
                        // rows become one ExtendedProperty each in the else branch.
                        if (Utils.GetInt32(row, 4) > 0) //Used for padded properties.
                        {
                            // thisPropNum ends up holding the previous row's property ID and
                            // prevPropNum the current row's. A difference between them means the
                            // current row starts a different property.
                            if (isFirstProperty)
                            {
                                thisPropNum = Utils.GetInt32(row, 0);
                                prevPropNum = Utils.GetInt32(row, 0);
                                isFirstProperty = false;
                            }
                            else
                            {
                                thisPropNum = prevPropNum;
                                prevPropNum = Utils.GetInt32(row, 0);
                            }
                            // When the property ID changes and a joined text is pending, it is
                            // emitted under the ID and sequence saved from its first piece. The
                            // text itself is reset when the next row with sequence 1 arrives.
                            if (thisPropNum != prevPropNum && dr != null)
                            {
                                ExtendedProperty x = new ExtendedProperty(item.ID, lastPropNum, lastSequence, new Multistring(propertyText));
                                if (!retval.Contains(x))
                                {
                                    retval.Add(x);
                                }

                            }
                            // Sequence 1 starts a new joined text and records the ID and sequence
                            // it will be emitted with. Later pieces are appended with a single
                            // space. For example, rows (7, 1, "Take with") and (7, 2, "food") give
                            // property 7, sequence 1, value "Take with food".
                            if (Utils.GetInt32(row, 1) == 1)
                            {
                                dr = row;
                                propertyText = Utils.GetString(row, 2);
                                lastPropNum = Utils.GetInt32(row, 0);
                                lastSequence = Utils.GetInt32(row, 1);
                            }
                            else
                            {
                                propertyText = propertyText + " " + Utils.GetString(row, 2);
                            }
                        }
                        else
                        {
                            // A pending joined text is emitted before the unsplit row is added, so
                            // its entry comes before that row's entry in the result.
                            if (dr != null)
                            {
                                ExtendedProperty x = new ExtendedProperty(item.ID, Utils.GetInt32(dr, 0), Utils.GetInt32(dr, 1), new Multistring(propertyText));
                                dr = null;
                                propertyText = string.Empty;
                                lastPropNum = 0;
                                lastSequence = 0;
                                
                                if (!retval.Contains(x))
                                {
                                    retval.Add(x);
                                }
                            }
                            retval.Add(new ExtendedProperty(item.ID, row));
                        }
                    }
                    // A joined text still pending after the last row is emitted here. Without this
                    // step, a split property ending the result set would be lost.
                    if (propertyText.Length > 0)
                    {
                        ExtendedProperty x = new ExtendedProperty(item.ID, lastPropNum, lastSequence, new Multistring(propertyText));
                        if (!retval.Contains(x))
                        {
                            retval.Add(x);
                        }
                        propertyText = string.Empty;
                        lastPropNum = 0;
                        lastSequence = 0;
                    }
                }
            }
            return retval.ToArray();
        }

        ///<summary>
        /// Gets unique property names from the specified properties.
        ///</summary>
        /// <param name="propertyValues"> The properties to get the names of.</param>
        /// <returns> The names of the specified properties.</returns>
        static public ExtendedPropertyName[] GetPropertyNames(ExtendedProperty[] propertyValues)
        {
            List<ExtendedPropertyName> returnItemList = new List<ExtendedPropertyName>();

            if (propertyValues != null)
            {
                foreach (ExtendedProperty eValue in propertyValues)
                {
                    // Each name is kept once, in the order it is first met, using
                    // ExtendedPropertyName equality.
                    if (!returnItemList.Contains(eValue.PropertyName))
                    {
                        returnItemList.Add(eValue.PropertyName);
                    }
                }
            }

            return returnItemList.ToArray();
        }
        #endregion
    }
}
