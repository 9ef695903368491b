using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Represents a Duplicate Therapy Class as defined by the GALRITIXMedKnowledge API
    /// </summary>
    public sealed class DuplicateTherapyClass : CodeDescription
    {
        /// <summary>
        /// UnivIDType for DuplicateTherapyClass
        /// </summary>
        public static readonly UnivIDType UnividType;

        //Database column indices
        private const int FLD_DTCLASSID = 0;
        private const int FLD_DESCRIPTION = 1;
        private const int FLD_ALLOWANCE = 2;

        private static readonly object lockit = new object();

        /// <summary>
        /// The list is filled once on the first GetDrugs call and then reused for every later call
        /// on this instance; an empty query result leaves it empty, so the query runs again next
        /// time.
        /// </summary>
        private volatile List<string> drugIDs = new List<string>(); //may have more than 1 drug per class      

        private int dptAllowance;

        /// <summary>
        /// Static constructor for DuplicateTherapyClass
        /// </summary>
        static DuplicateTherapyClass()
        {
            // Registration has to run before the cache is registered and before GetInstance below,
            // because both look the type up through UnividType.
            UnividType = UnivIDType.Register("DPT", "Duplicate Therapy", new Factory(), tableBased: true);
            
            Cache.Register(UnividType, new MyCache());
            
            // Initialize NotApplicableClass
            NotApplicableClass = GetInstance(99999999);
        }

        private DuplicateTherapyClass(DataRow row)
            : base(UnividType, row)
        {
            //loads properties from table
            dptAllowance = Utils.GetInt32(row, FLD_ALLOWANCE);
        }

        private static ICache cache
        {
            get { return ((AllOrNoneFactory)UnivIDObjectFactory.GetFactory(UnividType)).GetCache(); }
        }

        /// <summary>
        /// Chooses the allowance for this class from the source setting. GALRITIXOnly keeps the
        /// class allowance. DoNotUseAllowance gives 0. CustomOnly gives the custom value, or 0 when
        /// there is no category or no match. CustomWithGALRITIXDefault gives the custom value and
        /// falls back to the class allowance.
        /// </summary>
        internal int GetMostAppropiateAllowance(string CustomCategory, DuplicateTherapySourceCode duplicateAllowanceSource)
        {
            // Starts from the class allowance, so any source that never matches a custom record
            // keeps it.
            int tempDPTAllowance = (int) DuplicateAllowance;
            if (duplicateAllowanceSource == DuplicateTherapySourceCode.DoNotUseAllowance)
            {
                tempDPTAllowance = 0;
            }
            DuplicateTherapyCustomAllowance customAllowanceRec = null;
            if (duplicateAllowanceSource == DuplicateTherapySourceCode.CustomOnly || duplicateAllowanceSource == DuplicateTherapySourceCode.CustomWithGALRITIXDefault)
            {
                // With a null or empty category no custom lookup is done. Under CustomOnly that
                // leads to 0 below, and under CustomWithGALRITIXDefault the class allowance stays.
                if(!String.IsNullOrEmpty(CustomCategory))
                {
                    customAllowanceRec = GetCustomDuplicateAllowance(CustomCategory);
                    if (customAllowanceRec != null)
                    {
                        tempDPTAllowance = (int)customAllowanceRec.DuplicateAllowance;
                    }
                }
            }
            // This check has to come after the lookup, because it tests whether the lookup found a
            // record. Example: CustomOnly with class allowance 2 and no matching category returns
            // 0, not 2.
            if (duplicateAllowanceSource == DuplicateTherapySourceCode.CustomOnly && customAllowanceRec == null)
            {
                tempDPTAllowance = 0;
            }
            return tempDPTAllowance;
        }

        /// <summary>
        /// Returns the cache for the class
        /// </summary>
        /// <returns>ICache value</returns>
        private static ICache getCache()
        {
            return Cache.GetCache(UnividType);
        }

        /// <summary>
        /// Obtain a Duplicate Therapy Class from the provided instance
        /// </summary>
        /// <param name="id">ID (FDBMK.DTPCLS.DTCLASSID) </param>
        /// <returns>Duplicate Therapy Class instance</returns>
        public static DuplicateTherapyClass GetInstance(int id)
        {
            return (DuplicateTherapyClass)GetInstance(UnividType, id);
        }

        /// <summary>
        /// Obtain a Therapy Duplicate Class from the provided instance
        /// </summary>
        /// <param name="id">ID( FDBMK.DTPCLS.DTCLASSID) </param>
        /// <returns>Duplicate Therapy instance</returns>
        public static DuplicateTherapyClass GetInstanceX(int id)
        {
            return (DuplicateTherapyClass)GetInstanceX(UnividType, id);
        }

        /// <summary>
        /// Duplicate allowance for given Duplicate Therapy Class
        /// </summary>
        /// <value>int duplicate allowance</value>
        public int DuplicateAllowance { get { return dptAllowance; } }

        
        /// <summary>
        /// Child drugs by drug type for given Duplicate Therapy Class
        /// </summary>
        /// <param name="drugType"></param>
        /// <returns>Array of child drugs</returns>
        public IUnivIDObject[] GetDrugs(UnivIDType drugType)
        {
            // Only drugs whose ID text matches the requested type are returned. A null drugType
            // loads the cache and returns an empty array.
            List<IUnivIDObject> l = new List<IUnivIDObject>();

            // The lock covers only the one-time fill. The loop further down reads drugIDs outside
            // the lock.
            lock (lockit)
            {
                // The fill runs only while the list is empty, so several threads can fill it only
                // one at a time.
                if (drugIDs.Count == 0)
                {
                    DataConnectionSQLParameter p = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString());
                    try
                    {
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("DuplicateTherapyClass_GetDrugs", p))
                        {
                            foreach (DataRow r in dt.Rows)
                            {
                                drugIDs.Add(Utils.GetString(r, 0));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.StackTrace);
                        // The new exception keeps the original message and carries the original as
                        // its inner exception.
                        throw new Exception(ex.Message, ex);
                    }
                }
            }
            if (drugType != null)
            {
                foreach (string drugID in drugIDs)
                {
                    // A packaged-drug request is met by expanding dispensable-generic members of
                    // the class into their packaged drugs, not by matching the drug ID text
                    // directly.
                    if (drugType.ToString().Contains("PACKDRUG"))
                    {
                        if (drugID.ToString().Contains("DISPGEN"))
                        {
                            // The cast assumes that any ID containing "DISPGEN" resolves to a
                            // DispensableGeneric.
                            DispensableGeneric dg = (DispensableGeneric)CodeDescription.GetInstance(new UnivID(drugID));
                            if (dg.HasPackagedDrugs)
                            {
                                PackagedDrug[] pdArr = dg.GetPackagedDrugs();
                                foreach (PackagedDrug pd in pdArr)
                                {
                                    l.Add(pd);
                                }
                            }
                        }
                    }
                    else if (drugID.Contains(drugType.ToString()))
                    {
                        UnivID udi = new UnivID(drugID);
                        IUnivIDObject o = udi.GetInstance();

                        // IDs that resolve to no object are skipped, not added as null.
                        if (o != null)
                            l.Add(o);
                    }
                }
            }

            return l.ToArray();
        }

        /// <summary>
        /// Returns Custom Duplicate Allowance from given Duplicate Therapy Class
        /// </summary>
        /// <param name="Category">String value containing Custom Category</param>
        /// <returns>Object of type DuplicateTherapyCustomAllowance containing the duplicate allowance value per Category</returns>
        public DuplicateTherapyCustomAllowance GetCustomDuplicateAllowance(string Category)
        {
            DuplicateTherapyCustomAllowance returnDuplicateTherapyCustomAllowanceRecord = null;
            // This method does a database query on every call; nothing is cached here.
            DuplicateTherapyCustomAllowance[] lstCustomAllowance = GetCustomDuplicateAllowance();

            if (lstCustomAllowance != null)
            {
                foreach (DuplicateTherapyCustomAllowance recCustomAllowance in lstCustomAllowance)
                {
                    // Matching is ordinal and case-sensitive, and the first matching category
                    // wins. A record whose Category is null would throw here.
                    if (recCustomAllowance.Category.Equals(Category))
                    {
                        return recCustomAllowance;
                    }
                }
            }
            // Returns null when the class has no custom allowance for the category.
            return returnDuplicateTherapyCustomAllowanceRecord;
        }

        /// <summary>
        /// Returns a list of all Custom Allowance duplicates for a given custom category
        /// </summary>
        /// <returns>Object of type DuplicateTherapyCustomAllowance containing the duplicate allowance value per Category</returns>
        public DuplicateTherapyCustomAllowance[] GetCustomDuplicateAllowance()
        {
            List<DuplicateTherapyCustomAllowance> l = new List<DuplicateTherapyCustomAllowance>();
            // The class ID goes to the query as an integer, unlike the string parameter used in
            // GetDrugs.
            DataConnectionSQLParameter p = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, ID.IDAsInt);
            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("DuplicateTherapyClass_GetCustomAllowances", p))
            {
                foreach (DataRow r in dt.Rows)
                {
                    l.Add(new DuplicateTherapyCustomAllowance(r));
                }
            }
            
            return l.ToArray();
        }

        /// <summary>
        /// Returns all Duplicate Therapy Classes contained in the GALRITIXMedKnowledge API
        /// </summary>
        /// <returns></returns>
        public static DuplicateTherapyClass[] GetAll()
        {
            // The array is sized from the cache's current size, so the result shows everything
            // loaded at the time of the call.
            return (DuplicateTherapyClass[])cache.ToArray(new DuplicateTherapyClass[cache.CurrentSize]);
        }

        /// <summary>
        /// DuplicateTherapyClass cache
        /// </summary>
        private sealed class MyCache : AllOrNoneUnivIDCache
        {
            internal MyCache() : base(UnivIDDomain.GALRITIX, UnividType) { }
        }

        /// <summary>
        /// DuplicateTherapyClass Factory
        /// </summary>
        private sealed class Factory : AllOrNoneFactory 
        {
            protected override IUnivIDObject GetInstance(DataRow row)
            {
                return new DuplicateTherapyClass(row);
            }

            protected override string GetLoadAllSQL()
            {
                return "DuplicateTherapyClass_LoadAll";
            }

            protected override UnivIDType GetUnivIDType()
            {
                return UnividType;
            }

            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }

        /// <summary>
        /// Assigned by the static constructor, so this is null only while the type is still
        /// initializing.
        /// </summary>
        public static readonly DuplicateTherapyClass NotApplicableClass = null;
    }
}
