using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using BrimeDex.APIShared;

/// <summary>
/// <p>
/// This class handles extended property names (EXTPRPNAME).
/// This includes retrieving instances by UnivID or internal ID.
/// </p>
/// </summary>
namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Serializable, but the cache and UnividType are static, so they are not part of serialized
    /// state.
    /// </summary>
    [Serializable()]
    public sealed class ExtendedPropertyName : CodeDescription
    {
        /// <summary>
        /// Universal ID types
        /// </summary>
        public static UnivIDType UnividType { get; internal set; }

        // *********************
        // Private Static Fields
        // *********************
        //Cache information
        private static string cacheName = "ExtendedPropertyName";
        /// <summary>
        /// Set in init and read by processUnivIDTypeRecords to cache the per-level value lists.
        /// </summary>
        private static ICache extendedPropertyNameCache = null;

        // *************************
        // Private Static Constants
        // *************************
        //fields for storing ID
        private const int FLD_PROPID = 0;
        /// <summary>
        /// Column positions in the rows passed to the constructor; they have to match the column
        /// order the load SQL returns.
        /// </summary>
        private const int FLD_DESCRIPTION = 1;
        private const int FLD_GROUPCODE = 2;
        private const int FLD_CODEDEFINITIONTYPE = 3;

		//Trailer info
		private const int FLD_SEARCHTEXT = 6; 
		/// <summary>
		/// These trailer columns come after the ones read here.
		/// </summary>
		private const int FLD_NAMETYPECODE = 7;
        private const int FLD_REGIONCODE = 8;
        private const int FLD_SEARCHTEXT_SEQNUMBER = 9;

        //Object data
        private int groupCode;
        private int codeDefinitionType;

        // ****************
        // Static Accessors
        // ****************
        static ExtendedPropertyName()
        {
            // The type and caches are registered before any instance or lookup can run.
            init();
        }

        /// <summary>
        /// Support for testing initialization.
        /// </summary>
        private static void init()
        {
            //Register the type
            UnividType = UnivIDType.Register("EXTPRPNAME", "External Property Name", new Factory(), true);

            //Create caches
            Cache.Register(UnividType, new AllOrNoneUnivIDCache(UnivIDDomain.GALRITIX, UnividType));
            // Two caches are used: one keyed by UnivID for the names, and one named cache for the
            // lists of values at each level.
            Cache.Register(cacheName, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));

            // This has to follow the Register call, or GetCache would find nothing.
            extendedPropertyNameCache = Cache.GetCache(cacheName);

			// Loading one ID fills the all-or-none cache, which loads every name at once.
			GetInstance(1);
		}

        /// <summary>
        /// Used by factory methods for initialization with a record description
        /// </summary>

        private ExtendedPropertyName(DataRow row)
            : base(UnividType, row)
        {
            // Only the group code and definition type are read here; the base handles ID and
            // description.
            groupCode = Utils.GetInt32(row, FLD_GROUPCODE);
            codeDefinitionType = Utils.GetInt32(row, FLD_CODEDEFINITIONTYPE);
        }


        private List<ExtendedProperty> processUnivIDTypeRecords(UnivIDType univIDType, string SQLName)
        {
            // Each key is built from the level and this name's ID. For example, a null type with
            // ID 5 gives "ExtPropGeneral:5".
            string cacheKey = "";

            if (univIDType != null)
            {
                cacheKey = univIDType.ToString();
            }
            else
            {
                cacheKey = "ExtPropGeneral";
            }
            cacheKey += ":" + ID.IDAsInt;
            // On a hit the cached list instance is returned directly, so callers share it.
            List<ExtendedProperty> extendedPropertyList = (List<ExtendedProperty>)extendedPropertyNameCache.GetItem(cacheKey);

            // A miss, or an empty cached list that was stored earlier, leads to a load. Empty
            // results are cached too, so they are not queried again.
            if (extendedPropertyList == null)
            {
                extendedPropertyList = new List<ExtendedProperty>();

                //get instance from database
                string parameterName = DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1";  //Name of parameter in SQL
                // This name's integer ID is the only SQL parameter.
                DataConnectionSQLParameter inputParam = new DataConnectionSQLParameter(parameterName, System.Data.DbType.Int32, ID.IDAsInt);
                using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL(SQLName, inputParam, null))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        UnivID propNameUnivID = null;
                        // General rows have no level type, so the UnivID is built from the column
                        // 0 string alone.
                        if (univIDType == null)
                        {
                            propNameUnivID = new UnivID(Utils.GetString(row, 0));
                        }
                        else
                        {
                            propNameUnivID = new UnivID(UnivIDDomain.GALRITIX, univIDType, Utils.GetString(row, 0));
                        }

                        // Every value records this name's ID together with its own row.
                        extendedPropertyList.Add(new ExtendedProperty(propNameUnivID, ID.IDAsInt, row));
                    }
                }

                // The list is cached only after the whole table has been read.
                extendedPropertyNameCache.Put(cacheKey, extendedPropertyList);
            }
            return extendedPropertyList;
        }

        // **************
        // Object Methods
        // **************

        /// <summary>
        ///  Gets the code definition type.
        /// </summary>
        internal int CodeDefinitionType { get { return codeDefinitionType; } }

        /// <summary>
        ///  Gets the Extended Properties associated with the current property name.  Returns Valid Values as ExtendedPropery Objects
        /// </summary>
        internal List<ExtendedProperty> GetItems()
        {
            //Get the valid values as an extended property object, so we can also get the "value" field from the dose override table.
            List<ExtendedProperty> validValues = new List<ExtendedProperty>();


            //Retrieve information from Database... all overrides if current things are null.
            //First Check things that are not Noda specific, that is they do not have an associated Univ ID Type.
            //This is because they can have a record in ExtPrpOvrSet with 0 as the ID.
            validValues.AddRange(processUnivIDTypeRecords(null, "ExtendedProperty_Values_General"));
            // Each level is queried and cached on its own, and the results are joined in this
            // fixed order with general values first. The same value can appear at several levels.
            validValues.AddRange(processUnivIDTypeRecords(GenericDrug.UnividType, "ExtendedProperty_Values_GenericDrug"));
            validValues.AddRange(processUnivIDTypeRecords(RoutedGeneric.UnividType, "ExtendedProperty_Values_RoutedGeneric"));
            validValues.AddRange(processUnivIDTypeRecords(RoutedDoseFormGeneric.UnividType, "ExtendedProperty_Values_RoutedDoseFormGeneric"));
            validValues.AddRange(processUnivIDTypeRecords(DispensableGeneric.UnividType, "ExtendedProperty_Values_DispensableGeneric"));
            validValues.AddRange(processUnivIDTypeRecords(DrugName.UnividType, "ExtendedProperty_Values_DrugName"));
            validValues.AddRange(processUnivIDTypeRecords(RoutedDrug.UnividType, "ExtendedProperty_Values_RoutedDrug"));
            validValues.AddRange(processUnivIDTypeRecords(RoutedDoseFormDrug.UnividType, "ExtendedProperty_Values_RoutedDoseFormDrug"));
            validValues.AddRange(processUnivIDTypeRecords(DispensableDrug.UnividType, "ExtendedProperty_Values_DispensableDrug"));
            validValues.AddRange(processUnivIDTypeRecords(PackagedDrug.UnividType, "ExtendedProperty_Values_PackagedDrug"));
            
            return validValues;
        }

        //Get Extended Properties Using Filter 
        internal List<ExtendedProperty> GetItems(DrugFilter filter)
        {
            List<ExtendedProperty> ExtendedProps = new List<ExtendedProperty>();

            // Only dispensable drug filters are limited to one level; every other filter, null
            // included, returns all levels.
            if (filter is DispensableDrugFilter)
            {
                // Retrieve information from Database... all overrides if current things are null.
                ExtendedProps.AddRange(processUnivIDTypeRecords(DispensableDrug.UnividType, "ExtendedProperty_Values_DispensableDrug"));               
            }
            else
            {
                // Get Extended Property List for Non-Noda objects
                return GetItems();
            }

            return ExtendedProps;
        }

        private static ICache getCache()
        {
            return Cache.GetCache(UnividType);
        }

        /// <summary>
        /// Gets an instance of a ExtendedPropertyName.
        /// </summary>
        /// <param name="id">ExtendedPropertyName Id</param>
        /// <returns>The requested instance or <code>null</code> if the instance cannot be retrieved from the database.</returns>
        public static ExtendedPropertyName GetInstance(int id)
        {
            return (ExtendedPropertyName)CodeDescription.GetInstance(UnividType, id);
        }

        /// <summary>
        /// Gets an instance of a ExtendedPropertyName.
        /// </summary>
        /// <param name="id">ExtendedPropertyName Id</param>
        /// <returns>The requested instance or an exception is raised if the instance cannot be located</returns>
        public static ExtendedPropertyName GetInstanceX(int id)
        {
            return (ExtendedPropertyName)CodeDescription.GetInstanceX(UnividType, id);
        }

        /// <summary>
        /// Retrieves all extended properties.
        /// </summary>
        /// <returns>All extended properties.</returns>
        public static new ExtendedPropertyName[] GetAll()
        {
            //Used to support testing
            if (getCache().CurrentSize == 0)
            {
                init();
            }
            // The result is a snapshot array taken from the type cache.
            return (ExtendedPropertyName[])getCache().ToArray(new ExtendedPropertyName[0]);
        }

        /// <summary>
        /// Gets the valid values associated with this extended property name.
        /// </summary>
        public GALRITIXCode[] GetValidValues()
        {
            // The code definition type chooses the code type whose codes count as valid values.
            return GALRITIXCode.GetItems(codeDefinitionType);
        }

        /// <summary>
        /// This method retrieves extended property name group code
        /// </summary>
        public int GroupCode { get { return groupCode; } }

        /// <summary>
        /// Provides the description string representation of the current extended property
        /// </summary>
        public override string ToString()
        {
            // This throws if Description is null.
            return Description.ToString();
        }

        // ***************
        // Nested Classes
        // ***************
        /// <summary>
        /// Manages allornone items
        /// </summary>
        private sealed class Factory : AllOrNoneFactory
        {
            protected override IUnivIDObject GetInstance(DataRow row)
            {
                return new ExtendedPropertyName(row);
            }

            protected override String GetLoadAllSQL()
            {
                // This SQL loads every name in one call for the all-or-none cache.
                return "ExtendedPropertyName_LoadAll";
            }

            protected override UnivIDType GetUnivIDType()
            {
                return ExtendedPropertyName.UnividType;
            }

            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }
    }
}
