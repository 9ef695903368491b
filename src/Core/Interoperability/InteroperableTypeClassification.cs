using System;
using System.Collections;
using System.Data;

using BrimeDex.APIShared;

using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Interoperability;

namespace BrimeDex.DIF4.Core.Interoperability
{
    /// <summary>
    ///  This is a classification object for the InteroperableType object.  Classifications
    /// are not expected to change very much and data is loaded once at the start of the 
    /// application and remains in the cache for the duration of the application logic.
    /// </summary>
    [Serializable()]
    public sealed class InteroperableTypeClassification : IEquatable<InteroperableTypeClassification>
    {
        /// <summary>
        /// Supports lookup for "SNOMED_ProblemSeverity",
        /// </summary>
        public static readonly InteroperableTypeClassification SNOMED_ProblemSeverity = InteroperableTypeClassification.GetInstanceX(1);

        /// <summary>
        /// Supports lookup for "SNOMED_AllergyAdverseEventType"
        /// </summary>
        public static readonly InteroperableTypeClassification SNOMED_AllergyAdverseEventType = InteroperableTypeClassification.GetInstanceX(2);

        /// <summary>
        /// supports lookup for "SNOMED_Reaction"
        /// </summary>
        public static readonly InteroperableTypeClassification SNOMED_Reaction = InteroperableTypeClassification.GetInstanceX(3);

        /// <summary>
        /// supports lookup for "SNOMED_Food"
        /// </summary>
        public static readonly InteroperableTypeClassification SNOMED_Food = InteroperableTypeClassification.GetInstanceX(4);

        /// <summary>
        /// supports lookup for "SNOMED_EnvironmentalAgent"
        /// </summary>
        public static readonly InteroperableTypeClassification SNOMED_EnvironmentalAgent = InteroperableTypeClassification.GetInstanceX(5);

        private int id;
        private InteroperableTypeCode type;
        private string description = "";
        private string comment = "";
        private string addDate = "";
        private string inactiveDate = "";

        #region internal class Factory 

        private class Factory
        {
            /// Caching key to be used for accessing the Cache.
            public const string CACHE_KEY = "GALRITIX.IOPCLASS";

            // class initializer
            static Factory()
            {
                // The static constructor runs before any Factory member is first used. That means
                // the cache is always registered under CACHE_KEY before GetCache looks it up.
                Cache.Register(CACHE_KEY, new MyCache());
            }

            /// <summary>
            /// Returns the cache into which this class stores items either directly
            /// or by coordinating with the DataConnection object to get data from
            /// persistent storage.
            /// </summary>
            /// <returns><see cref="ICache"/></returns>
            internal static ICache GetCache()
            {
                // Reading the cache here triggers the one-time load, so every finder and GetAll
                // sees either the full table or nothing. This is the all-or-none contract the
                // class relies on.
                Cache cache = (Cache)Cache.GetCache(CACHE_KEY);

                // All or None Contract
                if (cache != null && cache.IsAllOrNoneCache && !cache.IsAllOrNoneLoaded)
                {
                    LoadAll(cache);
                }

                return cache;
            }


            /// <summary>
            /// Concatenates the key value and id in standard form.
            /// <returns><see cref="System.String"/></returns>
            /// </summary>
            private static string keyMaker(int id)
            {
                // This gives the key form used by both lookup and load, for example ID 3 gives
                // "GALRITIX.IOPCLASS+3". The finders and LoadAll must build keys the same way or
                // lookups miss.
                return CACHE_KEY + "+" + id;
            }


            /// <summary>
            /// Returns an instance of object by id.  If the id cannot be resolve to
            /// a matching object a null object will be returned.
            /// </summary>
            /// <returns><see cref="InteroperableTypeClassification"/></returns>
            internal static InteroperableTypeClassification GetInstance(int id)
            {
                try
                {
                    // A load failure, a bad cast or a missing key all end in the catch below and
                    // become null. Callers cannot tell these cases apart.
                    InteroperableTypeClassification cl = (InteroperableTypeClassification)GetCache().GetItem(keyMaker(id));
                    return cl;
                }
                catch (Exception)
                {
                    return null;
                }
            }

            /// <summary>
            /// Returns an instance of an object by .id.  If the id can not be resolved
            /// to a matching object a IDNotFoundException will be thrown.
            /// </summary>
            /// <returns><see cref="InteroperableTypeClassification"/></returns>
            internal static InteroperableTypeClassification GetInstanceX(int id)
            {
                try
                {
                    // Any failure becomes IDNotFoundException keyed by the same string used for
                    // lookup. This includes a load error or a cast failure, not just a missing ID.
                    InteroperableTypeClassification cl = (InteroperableTypeClassification)GetCache().GetItem(keyMaker(id));

                    if (cl == null)
                        throw new IDNotFoundException(keyMaker(id));

                    return cl;
                }
                catch (Exception)
                {
                    // This also catches the IDNotFoundException thrown just above and replaces it
                    // with an equivalent one.
                    throw new IDNotFoundException(keyMaker(id));
                }
            }

            /// <summary>
            /// This method is called (typically) at the time that an "all or none" 
            /// cache finds itself in need of loading.  It takes data from persistent
            /// storage and loads it into the cache supplied.
            /// </summary>
            private static void LoadAll(Cache cache)
            {
                Hashtable rval = null;

                // The whole classification table comes from one query and goes into the cache in a
                // single call. The cache is never filled one row at a time.
                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("Interop_TypeClassificationLoadAll"))
                {
                    // Now fill it with all the rows
                    rval = new Hashtable(dt.Rows.Count);

                    foreach (DataRow row in dt.Rows)
                    {
                        InteroperableTypeClassification cl = new InteroperableTypeClassification(row);
                        // Hashtable.Add throws on a duplicate key, so two rows with the same ID
                        // make the whole load fail rather than keeping one of them.
                        rval.Add(keyMaker(cl.id), cl);
                    }
                }

                // Tell the cache that this is everything.
                cache.PutAllOrNone(rval);
            }


            #region cache object definition

            /// Cache object that holds data specific to this class type.
            /// <exclude/>
            private class MyCache : Cache
            {
                /// <summary>
                /// The second base argument is passed as true. The GetCache check above only calls
                /// LoadAll when the cache reports IsAllOrNoneCache.
                /// </summary>
                public MyCache() : base(UnivIDDomain.GALRITIX, true) { /* nothing more here */ }
            }

            #endregion
        }

        #endregion



        /// <summary>
        /// Columns are read by position, so the stored query must return them in this order: ID,
        /// Description, Comment, Classification_type, Add_dt, Inactive_dt.
        /// </summary>
        private InteroperableTypeClassification(DataRow row) 
        {
            // ID, Description, Comment, Classification_type, Add_dt, Inactive_dt
            id = Utils.GetInt32(row, 0);
            description = Utils.GetString(row, 1);
            comment = Utils.GetString(row, 2);
            // Column 3 holds a type code value that is resolved through InteroperableTypeCode. If
            // that value does not resolve, AssociatedType is null and no error is raised here.
            type = InteroperableTypeCode.GetInstance(Utils.GetString(row, 3));
            addDate = Utils.GetString(row, 4);
            inactiveDate = Utils.GetString(row, 5);
        }


        /// <summary>
        /// This constructor is for items that are missing a Classification.
        /// </summary>
        internal InteroperableTypeClassification(InteroperableTypeCode interoperabletype)
		{
            // provide a pseudo instance
			id = 0   ;
			description = "UNCLASSIFIED TYPE";
			comment = "Classification not applicable";
			type = interoperabletype;
            addDate = "";
            inactiveDate = "";
		}


        #region .. Object finders ..


        /// <summary>
        /// Returns an instance of an InteroperableTypeClassification object from cache
        /// or persistent storage.  Includes the processing logic for an "all or none" 
        /// cache.  Returns null if the item can not be located.
        /// </summary>
        public static InteroperableTypeClassification GetInstance(int id)
        {
            return Factory.GetInstance(id);
        }


        /// <summary>
        /// Returns an instance of an InteroperableTypeClassification object from cache
        /// or persistent storage.  Includes the processing logic for an "all or none" 
        /// cache.  Throws an IDNotFoundException if the item can not be located.
        /// </summary>
        public static InteroperableTypeClassification GetInstanceX(int id)
        {
            return Factory.GetInstanceX(id);
        }

        /// <summary>
        /// Get all classifications.  Includes handling for "all or none" caches.
        /// </summary>
        public static InteroperableTypeClassification[] GetAll()
        {
            ICache cache = Factory.GetCache();
            // The array comes from whatever the cache holds after the all-or-none load, so its
            // order is not defined here.
            return (InteroperableTypeClassification[]) cache.ToArray(new InteroperableTypeClassification[0]);
        }

        #endregion



        /// <summary>
        /// The id number of this item.
        /// </summary>
        public int ID
        {
            get { return id; }
        }

        /// <summary>
        /// Text description of this item.
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Commentary.
        /// </summary>
        public string Comment
        {
            get { return comment; }
        }

        /// <summary>
        /// Returns the InteroperableType to which this classification is associated.
        /// </summary>
        public InteroperableTypeCode AssociatedType
        {
            get { return type; }
        }

        /// <summary>
        /// Date Added.
        /// </summary>
        public string AddDate
        {
            get { return addDate; }
        }

        /// <summary>
        /// Date Inactivated.
        /// </summary>
        public string InactiveDate
        {
            get { return inactiveDate; }
        }


        #region Cache Utilities

	
        /// <summary>
        /// Returns the cache to which this class stores it items.
        /// </summary>
        static ICache getCache()	
		{
            return Factory.GetCache();
		}

		#endregion



        #region overrides

        /// <summary>
        /// Returns the description
        /// </summary>
        public override string ToString()
        {
            return Description;
        }


        #region IEquatable<InteroperableTypeClassification> members

        /// <summary>
        /// This implementation will return true if the .Id properties are equal.
        /// This is faster than string comparison and will equate to the same answer.
        /// </summary>
        public bool Equals(InteroperableTypeClassification other)
        {
            // Equality uses only ID; description and type are ignored. GetHashCode is not
            // overridden, so hashed collections do not follow this rule.
            return other == null? false : this.ID.Equals(other.ID);
        }

        #endregion

        #endregion

    }
}
