using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// GALRITIX High Risk Actor
    /// </summary>
    public class HighRiskActorCode : GALRITIXCode
    {        
        private const int GALRITIX_CODETYPE_ID = 521;

        private const String GALRITIX_CODEVALUE_HR_ACTOR_PRESCRIBER = "500000";
        private const String GALRITIX_CODEVALUE_HR_ACTOR_PATIENT = "501000";
        private const String GALRITIX_CODEVALUE_HR_ACTOR_DISPENSER = "502000";
        private const String GALRITIX_CODEVALUE_HR_ACTOR_FACILITY = "503000";
        private const String GALRITIX_CODEVALUE_HR_ACTOR_WHOLESALER = "504000";
        private const String GALRITIX_CODEVALUE_HR_ACTOR_NURSE = "505000";
        private const String GALRITIX_CODEVALUE_HR_ACTOR_MANUFACTURER = "506000";
        private const String GALRITIX_CODEVALUE_HR_ACTOR_PHARMACY = "507000";

        /// <summary>
        /// Unlike the schedule and state classes, these fields use the non-throwing GetInstance. A
        /// missing actor code leaves its field null instead of failing type initialisation, so
        /// callers must allow for null here.
        /// </summary>
        public static readonly HighRiskActorCode ActorPrescriber = GetInstance(GALRITIX_CODEVALUE_HR_ACTOR_PRESCRIBER);
        public static readonly HighRiskActorCode ActorPatient = GetInstance(GALRITIX_CODEVALUE_HR_ACTOR_PATIENT);
        public static readonly HighRiskActorCode ActorDispenser = GetInstance(GALRITIX_CODEVALUE_HR_ACTOR_DISPENSER);
        public static readonly HighRiskActorCode ActorFacility = GetInstance(GALRITIX_CODEVALUE_HR_ACTOR_FACILITY);
        public static readonly HighRiskActorCode ActorWholesaler = GetInstance(GALRITIX_CODEVALUE_HR_ACTOR_WHOLESALER);
        public static readonly HighRiskActorCode ActorNurse = GetInstance(GALRITIX_CODEVALUE_HR_ACTOR_NURSE);
        public static readonly HighRiskActorCode ActorManufacturer = GetInstance(GALRITIX_CODEVALUE_HR_ACTOR_MANUFACTURER);
        public static readonly HighRiskActorCode ActorPharmacy = GetInstance(GALRITIX_CODEVALUE_HR_ACTOR_PHARMACY);


        /// <summary>
        /// The constructor is private, so instances come only from GetInstance, GetInstanceX or
        /// GetAll, each of which wraps a looked-up GALRITIXCode.
        /// </summary>
        private HighRiskActorCode(GALRITIXCode code) : base(code) { }
       

        /// <summary>
        /// Gets an instance of high risk actor
        /// </summary>
        /// <param name="codeValue">Code Value</param>
        /// <returns>Instance of High Risk Actor Code</returns>
        public static HighRiskActorCode GetInstance(string codeValue)
        {
            // Lookups are confined to code type 521, so a value from another code type returns
            // null here.
            GALRITIXCode galritix = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            return (galritix == null) ? null : new HighRiskActorCode(galritix);           
        }

        /// <summary>
        /// Gets an instance of HighRiskActorCode, throws when it is missing
        /// </summary>
        /// <param name="codeValue">Code Value</param>
        /// <returns>Instance of High Risk Actor Code</returns>
        /// <exception cref="DataException">No Instance and or Lost Database</exception>
        public static HighRiskActorCode GetInstanceX(string codeValue)
        {
            return new HighRiskActorCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Returns All Instances of HighRiskActorCode
        /// </summary>
        /// <returns>Array of HighRiskActorCode</returns>
        public static HighRiskActorCode[] GetAll()
        {
            List<HighRiskActorCode> rv = new List<HighRiskActorCode>();

            // This yields every row of code type 521, not just the eight actors named above.
            foreach(GALRITIXCode item in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
                rv.Add(new HighRiskActorCode(item));
            return rv.ToArray();
        }        
    }
}
