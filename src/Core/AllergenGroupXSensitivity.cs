using BrimeDex.APIShared;
using System;
using System.Collections.Generic;
using System.Data;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Class Represents an Allergen Group, which is a group of similarly problematic ingredients. For example, allergen "Cantaloupe" is contained in the Honeydew Melon Allergen Group; that is, the 3 ingredients of Cantaloupe, Charentais Melon, and Honeydew Melon comprise the Honeydew Melon Allergen Group.
    /// </summary>
    [Serializable]
    public sealed class AllergenGroupXSensitivity : CodeDescription
    {
        #region Public Constants
        /// <summary>
        /// Univeral ID type
        /// </summary>
        public static readonly UnivIDType UnividType;
        #endregion
        #region DB Results Field Indexes
        // Result set fields from DB query
        private const int FLD_AXSID = 0;
        /// <summary>
        /// Field indexes follow the column order of AllergenGroupXSensitivity_LoadAll; FLD_AXSID,
        /// position 0, is read by the base class.
        /// </summary>
        private const int FLD_DESCDISPLAY = 1;
        private const int FLD_STATUSCODE = 2;
        private const int FLD_POTENTIALLYINACTIVECODE = 3;

        /// <summary>
        /// Code type used to resolve the potentially-inactive code below.
        /// </summary>
        private const int GALRITIX_POTENTIALLY_INACTIVE_CODETYPE_ID = 129;
        #endregion
        #region Private Variables
        // Store off the code values of DB results so they can be used to instantiate where needed
        private string statusCodeValue;
        /// <summary>
        /// Kept as raw code values and turned into code objects only when a property is read.
        /// </summary>
        private string potentiallyinactivecode;
        #endregion
        #region Constructors
        /// <summary>
        /// Static constructor that registers item with the univid type directory.
        /// </summary>
        static AllergenGroupXSensitivity()
        {
            // The final true is passed to the type registration; the shown code does not make its
            // meaning plain.
            UnividType = UnivIDType.Register("ALGNXSEN", "Allergen Group Cross-Sensitivity", new Factory(), true);
            // AllOrNone cache: the whole LoadAll result is loaded into it at once instead of one
            // row at a time.
            BrimeDex.APIShared.Cache.Register(UnividType, new MyCache());
        }

        /// <summary>
        /// Initializes a new instance of the AllergenGroupXSensitivity class. Private constructor ensures no new AllergenGroupXSensitivity objects are created other than through the GetInstance() method.
        /// </summary>
        private AllergenGroupXSensitivity(DataRow row) : 
            // Create a new univid
            base(UnividType, row)
        {
            // Store code values where available, instantiate them only on demand
            statusCodeValue = Utils.GetString(row, FLD_STATUSCODE);
            potentiallyinactivecode = Utils.GetString(row, FLD_POTENTIALLYINACTIVECODE);
        }
        #endregion
        #region Private Static Methods
        /// <summary>
        /// Gets the associated cache
        /// </summary>
        /// <returns></returns>
        private static ICache getCache()
        {
            return Cache.GetCache(UnividType);
        }
        #endregion
        #region Public Static Methods
        /// <summary>
        /// Returns an instance of AllergenGroupXSensitivity that matches the passed in axsid. This method will query the database if needed to load the instance and throw an exception if the requested component can't be loaded. Maintains 1:1 relationship between instances in database and instances in memory.
        /// </summary>
        /// <param name="id">Allergen Group Cross-Sensitivity Key</param>
        /// <returns>AllergenGroupXSensitivity matching the provided id</returns>
        public static AllergenGroupXSensitivity GetInstance(int id)
        {
            // Cached lookup; per its summary this throws when the id cannot be loaded.
            return (AllergenGroupXSensitivity)CodeDescription.GetInstance(UnividType, id);
        }

        /// <summary>
        /// Goes through the X variant of the base lookup rather than the throwing one.
        /// </summary>
        public static AllergenGroupXSensitivity GetInstanceX(int id)
        {
            return (AllergenGroupXSensitivity)CodeDescription.GetInstanceX(UnividType, id);
        }

        #endregion
        #region Private Static Classes
        /// <summary>
        /// Cache that holds every instance of this type together, filled from the factory's LoadAll
        /// query.
        /// </summary>
        private sealed class MyCache : AllOrNoneUnivIDCache
        {
            internal MyCache()
                : base(UnivIDDomain.GALRITIX, UnividType)
            {
            }
        }

        /// <summary>
        /// Singleton instance factory implementation
        /// </summary>
        private sealed class Factory : AllOrNoneFactory
        {
            public override UnivIDDomain UnivIDDomain { get { return UnivIDDomain.GALRITIX; } }

            /// <summary>
            /// Gets an instance of AllergenGroupXSensitivity from a DataRow
            /// </summary>
            protected override IUnivIDObject GetInstance(DataRow row)
            {
                return new AllergenGroupXSensitivity(row);
            }

            /// <summary>
            /// Gets the query that retrieves all instances
            /// </summary>
            protected override string GetLoadAllSQL()
            {
                return "AllergenGroupXSensitivity_LoadAll";
            }

            /// <summary>
            /// Gets the univid type
            /// </summary>
            protected override UnivIDType GetUnivIDType()
            {
                return UnividType;
            }

            /// <summary>
            /// Gets a data connection object
            /// </summary>
            /// <returns></returns>
            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the code relating to containing a potentially inactive ingredient.
        /// </summary>
        public GALRITIXCode ContainsPotentiallyInactiveIngredient
        {
            // A new code object is looked up on every read; nothing is cached on this instance.
            get
            {
                return GALRITIXCode.GetInstance(GALRITIX_POTENTIALLY_INACTIVE_CODETYPE_ID, potentiallyinactivecode);
            }
        }



        /// <summary>
        /// Gets the allergen group X-sensitivity status code.
        /// </summary>
        public StatusCodeAllergenGroupXSensitivity StatusCode
        {
            get
            {
                // Returns null when code type 153 has no entry for the stored value.
                return StatusCodeAllergenGroupXSensitivity.GetInstance(statusCodeValue);
            }
        }
        #endregion        
    }

    /// <summary>
    /// Class representing an Allergen Group Cross-Sensitivity Observation Status.
    /// </summary>
    public sealed class StatusCodeAllergenGroupXSensitivity : GALRITIXCode
    {
        #region Private Constant Variables
        // Internal codetype
        private const int GALRITIX_CODETYPE_ID = 153;

        // Code values
        private const String GALRITIX_CODEVALUE_LIVE = "0";
        /// <summary>
        /// Code values for the named statuses below: 0 live, 1 replaced, 2 retired.
        /// </summary>
        private const String GALRITIX_CODEVALUE_REPLACED = "1";
        private const String GALRITIX_CODEVALUE_RETIRED = "2";
        #endregion

        #region Private Constructors
        /// <summary>
        /// Constructs new StatusCodeAllergenGroupXSensitivity object based on an existing code
        /// </summary>
        private StatusCodeAllergenGroupXSensitivity(GALRITIXCode code) : base(code) { }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Get an instance of the object based on the codevalue
        /// </summary>
        public static StatusCodeAllergenGroupXSensitivity GetInstance(String codeValue)
        {
            GALRITIXCode galritixCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);

            // An unknown code value yields null here; GetInstanceX is the variant that wraps
            // whatever the X lookup returns.
            if (galritixCode != null)
            {
                return new StatusCodeAllergenGroupXSensitivity(galritixCode);
            }

            return null;
        }

        /// <summary>
        /// Get an instance of the object based on the codevalue, instantiating an empty object if unable to find a match
        /// </summary>
        public static StatusCodeAllergenGroupXSensitivity GetInstanceX(String codeValue)
        {
            return new StatusCodeAllergenGroupXSensitivity(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Get all instances of the object
        /// </summary>
        public static StatusCodeAllergenGroupXSensitivity[] GetAll()
        {
            List<StatusCodeAllergenGroupXSensitivity> statusCodes = new List<StatusCodeAllergenGroupXSensitivity>();

            // Every call builds new wrapper objects, so two calls do not return the same
            // instances.
            foreach (GALRITIXCode current in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                statusCodes.Add(new StatusCodeAllergenGroupXSensitivity(current));
            }

            return statusCodes.ToArray();
        }
        #endregion

        #region Public Constants
        /// <summary>
        /// Code that indicates live status.
        /// </summary>
        public static readonly StatusCodeAllergenGroupXSensitivity Live = GetInstance(GALRITIX_CODEVALUE_LIVE);

        /// <summary>
        /// Code that indicates replaced status.
        /// </summary>
        public static readonly StatusCodeAllergenGroupXSensitivity Replaced = GetInstance(GALRITIX_CODEVALUE_REPLACED);

        /// <summary>
        /// Code that indicates retired status.
        /// </summary>
        public static readonly StatusCodeAllergenGroupXSensitivity Retired = GetInstance(GALRITIX_CODEVALUE_RETIRED);
        #endregion
    }
}
