using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;


namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Returns the Drug Schedule Codes.  By Default this returns for all sources.  If you filter on states not all results may be returned.
    /// 
    /// This is a meta class based off of the GALRITIXCode
	/// </summary>
	public sealed class DrugScheduleCode : GALRITIXCode
	{        
        private const int GALRITIX_CODETYPE_ID = 525;
        public static readonly DrugScheduleCode Schedule1;
        public static readonly DrugScheduleCode Schedule2;
        public static readonly DrugScheduleCode Schedule3;
        public static readonly DrugScheduleCode Schedule4;
        public static readonly DrugScheduleCode Schedule5;
        public static readonly DrugScheduleCode Schedule6;        

        private DrugScheduleCode(GALRITIXCode code) : base(code) { }
        
        /// <summary>
        /// Gets the galriTix Codes
        /// </summary>
        static DrugScheduleCode()
        {
            // All six codes are loaded when the type is first used. A missing code fails type
            // initialisation, which surfaces as a TypeInitializationException on every later
            // access to this class.
            try
            {
                Schedule1 = GetInstanceX((1).ToString());
                Schedule2 = GetInstanceX((2).ToString());
                Schedule3 = GetInstanceX((3).ToString());
                Schedule4 = GetInstanceX((4).ToString());
                Schedule5 = GetInstanceX((5).ToString());
                Schedule6 = GetInstanceX((6).ToString());
            }
            catch (APIShared.IDNotFoundException ex) {
                // The missing ID is reported through RowNotInTableException, a DataException, so
                // callers see a data error rather than a lookup error.
                throw new RowNotInTableException(String.Format("It appears that the galritix_codedefinition is empty or missing a key value. Code {0} is required for this application!", ex.UnivID), ex);
            }
        }

        /// <summary>
        /// Fetchs the ScriptDEA based off of this instance of the drug schedule.
        /// </summary>
        /// <param name="id">Subset ID</param>
        /// <returns>Fetched Code Description</returns>
        public ScriptDEA GetScriptDEA(ScriptDEASubsetID id) 
        {
            return ScriptDEA.GetInstance(this, id);
        }

        /// <summary>
        /// Gets The Instance Requested
        /// </summary>
        /// <param name="codeValue"></param>
        /// <returns>Drug Schedule Code</returns>
        public static DrugScheduleCode GetInstance(string codeValue)
        {
            // This returns null when the code is absent, whereas GetInstanceX throws in that case.
            // DrugSchedule and the static fields use the throwing form.
            GALRITIXCode galritix = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            return (galritix == null) ? null : new DrugScheduleCode(galritix);           
        }
        /// <summary>
        /// Gets the instance requested, and throws when it is missing
        /// </summary>
        /// <param name="codeValue"></param>
        /// <returns>Drug Schedule Code</returns>
        /// <exception cref="DataException">No Instance and or Lost Database</exception>
        public static DrugScheduleCode GetInstanceX(string codeValue)
        {
            // Each call wraps a new object, so reference comparison between instances fails. Use
            // Equals, as CalculatedScheduleCodeValue does against Schedule2 and Schedule3.
            return new DrugScheduleCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Gets All Instances of this class of type
        /// </summary>
        /// <returns>All Drug Schedule Codes</returns>
        public static DrugScheduleCode[] GetAll()
        {
            List<DrugScheduleCode> rv = new List<DrugScheduleCode>();

            // This returns whatever rows exist for code type 525, which may include more than the
            // six static schedules.
            foreach(GALRITIXCode item in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
                rv.Add(new DrugScheduleCode(item));
            return rv.ToArray();
        }
	}
}
