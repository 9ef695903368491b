/*
 * Script DEA subset IDs, registered and loaded all at once from "GetScriptDEASubsetIDs" in the
 * same way as ScriptDEA. Each object takes its ID from column 0 and gets a description built from
 * that number, so ID 7 is described as "DEA Subset ID:7". ScriptDEA resolves its subset through
 * GetInstanceX, and checks requested subsets against GetAll.
 */
using System;
using System.Linq;

using System.Data;
using BrimeDex.APIShared;


namespace BrimeDex.DIF4.Core
{
   /// <summary>
    /// Script DEA subset ID class
    /// </summary>
    [Serializable]
    public sealed class ScriptDEASubsetID : CodeDescription
    {
        // Field ordinals        
        private const Int32 FLD_ID = 0;

        /// <summary>
        /// Univid type object. Used to locate ScriptDEASubsetID object,
        /// collections of ScriptDEASubsetID objects, etc. in the cache.
        /// </summary>
        public static readonly UnivIDType UnividType;

        /// <summary>
        /// Runs once before the type is first used, so the cache and factory exist before any
        /// lookup.
        /// </summary>
        static ScriptDEASubsetID()
        {
            UnividType = UnivIDType.Register(
                 "SCRIPTDEASUBSETID",
                "Script DEA SUBSETID",
                new Factory());

            BrimeDex.APIShared.Cache.Register(
                UnividType,
                new AllOrNoneUnivIDCache(UnivIDDomain.GALRITIX, UnividType));
        }

        /// <summary>
        /// Only column 0 is read; it feeds both the UnivID and the generated description.
        /// </summary>
        private ScriptDEASubsetID(DataRow row) :
            base(new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, FLD_ID)),
                 new Multistring("DEA Subset ID:"+Utils.GetInt32(row, FLD_ID)))
        {            
        }

        private sealed class Factory : AllOrNoneFactory
        {
            protected override IUnivIDObject GetInstance(DataRow row)
            {
                return new ScriptDEASubsetID(row);
            }

            protected override UnivIDType GetUnivIDType()
            {
                return UnividType;
            }

            protected override String GetLoadAllSQL()
            {
                return "GetScriptDEASubsetIDs";
            }

            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }

        internal static ICache getCache()
        {
            // The cast depends on the nested Factory, registered in the static constructor, being
            // an AllOrNoneFactory.
            return ((AllOrNoneFactory)UnivIDObjectFactory.GetFactory(UnividType)).GetCache();
        }

        public static ScriptDEASubsetID[] GetAll()
        {
            ICache cache = getCache();
            // A typed zero-length array makes the cache return a ScriptDEASubsetID[], so the cast
            // succeeds.
            return (ScriptDEASubsetID[])cache.ToArray(new ScriptDEASubsetID[0]);
        }

        public static ScriptDEASubsetID GetInstance(int id)
        {
            // Looks the ID up under this type through CodeDescription and casts the result back.
            return (ScriptDEASubsetID)CodeDescription.GetInstance(UnividType, id);
        }

        public static ScriptDEASubsetID GetInstanceX(int id)
        {
            return (ScriptDEASubsetID)CodeDescription.GetInstanceX(UnividType, id);
        }
    }
}
