/*
 * Holds reference pediatric weights, each tied to an age range in days, a gender and a percentile.
 * They are loaded in one pass from the database and kept in a named cache. GetAll returns the
 * cached collection when present; otherwise it loads every row, stores the result and returns it.
 * Every filter and Get method walks the full GetAll result, so the first call of any of them
 * triggers the load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core.Dosing
{
    public sealed class PediatricWeightCollection : CollectionBase
    {
        #region Members

        /// <summary>
        /// Column positions in the rows returned by PediatricWeight_LoadAll.
        /// </summary>
        const int FLD_LOWAGEINDAYS = 0;
        const int FLD_HIGHAGEINDAYS = 1;
        const int FLD_AGERANGEDESCRIPTION = 2;
        const int FLD_WEIGHTINKILO = 3;
        const int FLD_PERCENTILE = 4;
        const int FLD_GENDERCODE = 5;

        const string CACHE_NAME = "PEDIWEIGHT";

        const int CATCH_SIZE = 1;

        #endregion

        #region constructors

        /// <summary>
        /// Private, so only this class fills a collection; the lock serialises adds made to the
        /// same instance.
        /// </summary>
        private void Add(PediatricWeightItem item)
        {
            lock (this)
            {
                InnerList.Add(item);
            }
        }

        static PediatricWeightCollection()
        {
            // The cache is registered under the same name that GetAll uses as the item key, so the
            // collection is stored and found under CACHE_NAME inside a cache also named
            // CACHE_NAME.
            Cache.Register(CACHE_NAME, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));            
        }

        public static PediatricWeightCollection GetAll()
        {
            ICache cache = Cache.GetCache(CACHE_NAME);

            // Fetch collection
            PediatricWeightCollection items = cache.GetItem(CACHE_NAME) as PediatricWeightCollection;
            if (items != null)
            {
                return items;
            }
            else if (!(cache.GetItem(CACHE_NAME) is PediatricWeightCollection))
            {
                // Reached on a cache miss; a null from the as-cast means the cached item is not a
                // PediatricWeightCollection, so a new collection is built and filled.
                items = new PediatricWeightCollection();
            }

            // Get resultset from database
            using (System.Data.DataTable set = DataConnectionDIF4.GetInstance().ExecuteSQL("PediatricWeight_LoadAll"))
            {
                foreach (DataRow row in set.Rows)
                {
                    // Gender code 1 maps to Female, and every other value maps to Male.
                    GALRITIXGender gender = Utils.GetInt32(row, FLD_GENDERCODE) == 1 ? GALRITIXGender.Female : GALRITIXGender.Male;
                    
                    // Fetch each item
                    PatientAgeRange range = new PatientAgeRange(
                                                            Utils.GetInt32(row, FLD_LOWAGEINDAYS) == 0 ? 1 : Utils.GetInt32(row, FLD_LOWAGEINDAYS),
                                                            Utils.GetInt32(row, FLD_HIGHAGEINDAYS));
                    // Just above, a low age of 0 days is raised to 1, so a row covering 0 to 30
                    // days becomes the range 1 to 30; weights are always stored in kilograms.
                    PatientWeight weight = new PatientWeight(Utils.GetDecimal(row, FLD_WEIGHTINKILO), APIShared.Content.UnitOfMeasure.Kilogram);
                    items.Add(new PediatricWeightItem(weight, range, gender, Utils.GetDecimal(row, FLD_PERCENTILE)));
                }
            }

            // Cache items            
            cache.Put(CACHE_NAME, items);
            
            return items;
        }

        private PediatricWeightCollection() { }
        #endregion
        
        #region methods

        static ICache cache
        {
            get { return Cache.GetCache(CACHE_NAME); }
        }

        public static PediatricWeightCollection FilterInclude(GALRITIXGender gender)
        {
            // A null gender means no filtering, and the cached collection itself is returned
            // instead of a new one; the age overload does the same for a null age.
            if (gender == null)
            {
                return GetAll();
            }

            PediatricWeightCollection items = new PediatricWeightCollection();
            foreach (PediatricWeightItem item in GetAll())
            {
                if (item.Gender.Equals(gender))
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Keeps items whose age range contains the given age, as decided by
        /// PatientAgeRange.Contains.
        /// </summary>
        public static PediatricWeightCollection FilterInclude(PatientAge age)
        {
            if (age == null)
            {
                return GetAll();
            }

            PediatricWeightCollection items = new PediatricWeightCollection();
            foreach (PediatricWeightItem item in GetAll())
            {
                if (item.AgeRange.Contains(age))
                {
                    items.Add(item);
                }
            }
            return items;
        }

        public static decimal[] GetPercentiles()
        {
            List<decimal> percentiles = new List<decimal>();
            foreach (PediatricWeightItem item in GetAll())
            {
                // Builds the distinct percentiles in the order they are first seen in the loaded
                // rows.
                if (! percentiles.Contains(item.Percentile))
                {
                    percentiles.Add(item.Percentile);
                }
            }
            return percentiles.ToArray();
        }

        public static PediatricWeightCollection FilterInclude(decimal percentile)
        {
            PediatricWeightCollection items = new PediatricWeightCollection();
            foreach (PediatricWeightItem item in GetAll())
            {
                // Uses exact decimal equality, which ignores scale, so 50 matches 50.0; a
                // percentile that is not in the data gives an empty collection.
                if (item.Percentile == percentile)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        public static GALRITIXGender[] GetGenders()
        {
            List<GALRITIXGender> genders = new List<GALRITIXGender>();
            foreach (PediatricWeightItem item in GetAll())
            {                
                if (! genders.Contains(item.Gender))
                {
                    genders.Add(item.Gender);
                    // Stops scanning once every known gender has been seen, so the remaining rows
                    // are not walked.
                    if (genders.Count == GALRITIXGender.GetAll().Length)
                    {
                        break;
                    }
                }
            }
            return genders.ToArray();
        }

        public static PatientAgeRange[] GetAgeRanges()
        {
            List<PatientAgeRange> ranges = new List<PatientAgeRange>();
            foreach (PediatricWeightItem item in GetAll())
            {
                // Duplicates are found with List.Contains, which uses Equals, so whether ranges
                // and weights count as distinct depends on those types' equality.
                if (! ranges.Contains(item.AgeRange))
                {
                    ranges.Add(item.AgeRange);
                }
            }
            return ranges.ToArray();
        }

        public static PatientWeight[] GetWeights()
        {
            List<PatientWeight> weights = new List<PatientWeight>();
            foreach (PediatricWeightItem item in GetAll())
            {
                if (! weights.Contains(item.Weight)) 
                {
                    weights.Add(item.Weight);
                }
            }
            return weights.ToArray();
        }
        #endregion
    }
}
