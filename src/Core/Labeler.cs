using BrimeDex.APIShared;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Class representing the Labeler object.
    /// </summary>
    [Serializable]
    public sealed class Labeler : CodeDescription
    {
        #region Public Constants
        /// <summary>
        /// The universal id type for this object.
        /// </summary>
        public static readonly UnivIDType UnividType;
        #endregion

        #region DB Results Field Indexes
        private const int FLD_LABELERID = 0;
        private const int FLD_DESCRIPTION = 1;
        #endregion

        #region Static Constructors
        /// <summary>
        ///Static constructor that registers item with the univid type directory.
        /// </summary>
        static Labeler()
        {
            UnividType = UnivIDType.Register("LBL", "Labeler", new Factory(), true);
            BrimeDex.APIShared.Cache.Register(UnividType, new MyCache());
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        private Labeler(DataRow row) : base(new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetString(row, FLD_LABELERID)), new Multistring(row[FLD_DESCRIPTION].ToString(),new global::System.Globalization.CultureInfo("en-US"),false,MultistringType.LongDescription,null,null,null)){ }
        #endregion
        #region Private Static Methods
        /// <summary>
        /// Gets an instance of cache
        /// </summary>
        private static ICache getCache()
        {
            return Cache.GetCache(UnividType);
        }
        #endregion
        #region Public Static Methods
        /// <summary>
        /// Returns an instance of Labeler that matches the passed in id. This method will query the database if needed to load the instance and throw an exception if the requested component can't be loaded. Maintains 1:1 relationship between instances in database and instances in memory.
        /// </summary>
        /// <param name="id">text that represents the labeler id</param>
        /// <returns>Labeler matching the provided id</returns>
        public static Labeler GetInstance(String id)
        {
            // A malformed id gives null instead of throwing. A well-formed id that is not found is
            // left to GetInstance to handle.
            UnivID univid = null;
            try
            {
                univid = new UnivID(UnivIDDomain.GALRITIX, UnividType, id);
            }
            catch (Exception)
            {
                return null;
            }
            return (Labeler)univid.GetInstance();
        }

        /// <summary>
        /// Get an instance that can involve invalid data
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Labeler GetInstanceX(String id)
        {
            // No catch here, so an invalid id throws from the UnivID constructor.
            UnivID univid = null;
            univid = new UnivID(UnivIDDomain.GALRITIX, UnividType, id);
            return (Labeler) univid.GetInstanceX();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets all PackagedDrugs associated with this Labeler.
        /// </summary>
        /// <returns>The associated PackagedDrugs, empty if
        /// none were found.</returns>
        public PackagedDrug[] GetAssociatedPackagedDrugs()
        {
            List<PackagedDrug> packageddrugList = null;
            DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(
                DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, this.ID.ID);           
            List<DataConnectionSQLParameter> pars = new List<DataConnectionSQLParameter>();
            pars.Add(parm1);
             using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("Labeler_GetAssociatedPackagedDrug", pars, null))  // Returns DataRow
            {
                packageddrugList = new List<PackagedDrug>(dt.Rows.Count);
                Parallel.ForEach(dt.AsEnumerable(), row =>
                {
                    PackagedDrug md = PackagedDrug.GetInstanceX(Utils.GetString(row, 0));
                    // List<T> is not thread-safe, so the Parallel.ForEach bodies must add under
                    // this lock.
                    lock (packageddrugList)
                    {
                        packageddrugList.Add(md);
                    }
                });
            }
            // The list is always assigned inside the using block, so this check always passes.
            if (packageddrugList != null)
            {
                return packageddrugList.ToArray();
            }
            return new PackagedDrug[0];
        }
        #endregion
        
        #region Private Static Classes
        /// <summary>
        /// Singleton instance cache implementation
        /// </summary>
        private sealed class MyCache : AllOrNoneUnivIDCache
        {
            internal MyCache() : base(UnivIDDomain.GALRITIX, UnividType) { }
        }
        /// <summary>
        /// Singleton instance factory implementation
        /// </summary>
        private sealed class Factory : AllOrNoneFactory
        {
            /// <summary>
            /// Gets an instance of Labeler from a DataRow
            /// </summary>
            protected override IUnivIDObject GetInstance(DataRow row)
            {
                return new Labeler(row);
            }

            /// <summary>
            /// Gets the query that retrieves all instances
            /// </summary>
            protected override string GetLoadAllSQL()
            {
                return "Labeler_LoadAll";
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
    }
}
