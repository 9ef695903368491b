/*
 * Script DEA codes, loaded all at once through an all-or-none cache. The static constructor
 * registers the type together with a nested Factory, which builds one object per row of
 * "GetScriptDEA". GetAll reads the whole cached set. GetInstance and GetUnspecifiedScriptDEACode
 * scan that set by subset and schedule code, and treat an entry with a null schedule code as the
 * unspecified code of its subset.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Script DEA code class
    /// </summary>
    [Serializable]
    public sealed class ScriptDEA : CodeDescription
    {
        private const String ACTIVEDEFAULTDEA = "ACTIVEDEFAULTDEA";
        private const String ALLDEFAULTDEA = "ALLDEFAULTDEA";
        #region class fields

        // Field ordinals        
        private const Int32 FIELD_ID = 0;
        /// <summary>
        /// Column ordinals in the rows returned by "GetScriptDEA".
        /// </summary>
        private const Int32 FIELD_SCRIPTDEACODE_DESC = 1;
        private const Int32 FIELD_SCRIPTDEACODE = 2;
        private const Int32 FIELD_OBSOLETE_DATE = 3;
        private const Int32 FIELD_DEA_SUBSET_ID = 4;
        private const Int32 FIELD_SCHEDULECODE = 5;

        /// <summary>
        /// Univid type object. Used to locate ScriptDEA object,
        /// collections of ScriptDEA objects, etc. in the cache.
        /// </summary>
        public static readonly UnivIDType UnividType;

        /// <summary>
        /// Runs once before the type is first used; registering the Factory here is what lets
        /// getCache find it later through UnivIDObjectFactory.GetFactory.
        /// </summary>
        static ScriptDEA()
        {
            UnividType = UnivIDType.Register(
                 "SCRIPTDEA",
                "Script DEA",
                new Factory());

            BrimeDex.APIShared.Cache.Register(
                UnividType,
                new AllOrNoneUnivIDCache(UnivIDDomain.GALRITIX, UnividType));
        }

        private String scriptDEACode = "";
        private String scriptDEACodeDescription = "";

        
        /// <summary>
        /// Gets the ScriptDEA Code
        /// </summary>
        public string DEACode
        {
            get { return scriptDEACode; }
        }

        private ScriptDEA(DataRow row)
            : base(UnividType, row)
        {
            // The schedule code can be null; the search methods below treat a null schedule code
            // as unspecified.
            drugScheduleCode = DrugScheduleCode.GetInstance(Utils.GetString(row, FIELD_SCHEDULECODE));            
            subSetID = ScriptDEASubsetID.GetInstanceX(Utils.GetInt32(row, FIELD_DEA_SUBSET_ID));
            scriptDEAID = Utils.GetInt32(row,FIELD_ID);
            scriptDEACode = Utils.GetString(row,FIELD_SCRIPTDEACODE);
            scriptDEACodeDescription = Utils.GetString(row, FIELD_SCRIPTDEACODE_DESC);
            obsoleteDate = Utils.GetString(row, FIELD_OBSOLETE_DATE); 
            
            // The converted date is set only when the text is non-empty; otherwise it stays at
            // DateTime's default value.
            if(!String.IsNullOrEmpty(ObsoleteDate))
            {
                calculatedObsoleteDate = Utilities.convertToDateTime(ObsoleteDate);
            } 
        }

        private DrugScheduleCode drugScheduleCode ;
        private int scriptDEAID;
        private ScriptDEASubsetID subSetID;
        private string obsoleteDate;
        private DateTime calculatedObsoleteDate;

        
        /// <summary>
        /// Gets the script DEA subset ID..
        /// </summary>
        public ScriptDEASubsetID SubsetID {
            get
            {
                return subSetID;
            }
        }

        
        /// <summary>
        /// Gets the obsolete date for a Script DEA code.
        /// </summary>
        public string ObsoleteDate
        {
            get
            {
               return obsoleteDate;
            }
        }

        #endregion

        #region Factory
        /// <summary>
        /// This private class instantiates instances of ScriptDEA objects. It is
        /// a nested class which means that it has access to all the private
        /// members and methods of the ScriptDEA class.
        /// </summary>
        private sealed class Factory : AllOrNoneFactory
        {
            protected override IUnivIDObject GetInstance(DataRow row)
            {
                return new ScriptDEA(row);
            }

            protected override UnivIDType GetUnivIDType()
            {
                return UnividType;
            }

            protected override String GetLoadAllSQL()
            {
                return "GetScriptDEA";
            }

            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }
        #endregion

        internal static ICache getCache(){ 
            // The cast depends on the Factory registered in the static constructor being an
            // AllOrNoneFactory.
            return ( (AllOrNoneFactory) UnivIDObjectFactory.GetFactory( UnividType)).GetCache();
        }

        public static ScriptDEA[] GetAll()
        {
            ICache cache = getCache();
            // Passing a typed zero-length array makes the cache return a ScriptDEA[], so the cast
            // succeeds.
            return (ScriptDEA[]) cache.ToArray( new ScriptDEA[0]);
        }

        internal static ScriptDEA GetInstance(DrugScheduleCode code, ScriptDEASubsetID subsetID)
        {
            // Returns null when either argument is null, or when the subset is not among the
            // loaded subset IDs.
            if (code == null || subsetID == null || !ScriptDEASubsetID.GetAll().Contains(subsetID))
            {
                return null;
            
            }
            ScriptDEA result = null;
            // A match on both subset and schedule code returns at once; a subset entry with no
            // schedule code is kept as a fallback, and the last one seen wins. For example, if
            // subset S has entries for C2 and for null, asking for C2 returns the C2 entry, and
            // asking for C3 returns the null entry.
            foreach (ScriptDEA c in GetAll())
            {
                if (c.SubsetID.Equals(subsetID))
                {
                    if (c.drugScheduleCode != null && c.drugScheduleCode.Equals(code))
                    {
                        return c;
                    }
                    if (c.drugScheduleCode == null)
                    {
                        result = c;
                    }
                }
            }
            return result;
        }

        public static ScriptDEA GetUnspecifiedScriptDEACode(ScriptDEASubsetID subsetID)
        {
            if (subsetID == null)
            {
                throw new ArgumentNullException("Subset ID cannot be null.");
            }

            foreach (ScriptDEA c in ScriptDEA.GetAll())
            {
                // Returns the first entry in the subset that has no schedule code, or null if
                // there is none.
                if (c.SubsetID.Equals(subsetID) && c.drugScheduleCode == null)
                {
                    return c;
                }                
            }
            return null;     
        }
        
    }
}
