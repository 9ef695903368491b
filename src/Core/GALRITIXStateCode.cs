/*
 * Wraps the shared GALRITIXCode lookup for code type 526, which holds two-letter state and
 * territory codes, and exposes one preloaded instance per code as a static field. The static
 * fields are filled during type initialization by GetInstanceX using the string constants further
 * down. Callers can also look up a code by value with GetInstance, which returns null on a miss,
 * or with GetInstanceX, which does no null check of its own, or list every code with GetAll. Lists
 * of these objects are what DrugSchedule's most-restrictive schedule lookups pass on as their
 * state filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// GALRITIX State Code
    /// </summary>
    public sealed class GALRITIXStateCode : GALRITIXCode
    {        
        
        /// <summary>
        /// Static field initializers run in textual order the first time the type is used, so every
        /// state code is fetched up front. If any one of these lookups throws, the whole type fails
        /// to initialize, and every later access to GALRITIXStateCode raises
        /// TypeInitializationException. Unlike the static constructor in DrugScheduleCode, nothing
        /// here catches or rewraps that failure.
        /// </summary>
        public static readonly GALRITIXStateCode STATE_ALASKA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_ALASKA);
        public static readonly GALRITIXStateCode STATE_ALABAMA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_ALABAMA);
        public static readonly GALRITIXStateCode STATE_ARKANSAS = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_ARKANSAS);
        /// <summary>
        /// Territories and the District of Columbia sit in the same code type as the states and
        /// share this class, so a state filter list can hold any of them.
        /// </summary>
        public static readonly GALRITIXStateCode STATE_AMERICANSAMOA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_AMERICANSAMOA);
        public static readonly GALRITIXStateCode STATE_ARIZONA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_ARIZONA);
        public static readonly GALRITIXStateCode STATE_CALIFORNIA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_CALIFORNIA);
        public static readonly GALRITIXStateCode STATE_COLORADO = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_COLORADO);
        public static readonly GALRITIXStateCode STATE_CONNECTICUT = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_CONNECTICUT);
        public static readonly GALRITIXStateCode STATE_DISTRICTOFCOLUMBIA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_DISTRICTOFCOLUMBIA);
        public static readonly GALRITIXStateCode STATE_DELAWARE = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_DELAWARE);
        public static readonly GALRITIXStateCode STATE_FLORIDA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_FLORIDA);
        public static readonly GALRITIXStateCode STATE_GEORGIA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_GEORGIA);
        public static readonly GALRITIXStateCode STATE_GUAM = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_GUAM);
        public static readonly GALRITIXStateCode STATE_HAWAII = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_HAWAII);
        public static readonly GALRITIXStateCode STATE_IOWA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_IOWA);
        public static readonly GALRITIXStateCode STATE_IDAHO = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_IDAHO);
        public static readonly GALRITIXStateCode STATE_ILLINOIS = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_ILLINOIS);
        public static readonly GALRITIXStateCode STATE_INDIANA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_INDIANA);
        public static readonly GALRITIXStateCode STATE_KANSAS = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_KANSAS);
        public static readonly GALRITIXStateCode STATE_KENTUCKY = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_KENTUCKY);
        public static readonly GALRITIXStateCode STATE_LOUISIANA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_LOUISIANA);
        public static readonly GALRITIXStateCode STATE_MASSACHUSETTS = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_MASSACHUSETTS);
        public static readonly GALRITIXStateCode STATE_MARYLAND = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_MARYLAND);
        public static readonly GALRITIXStateCode STATE_MAINE = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_MAINE);
        public static readonly GALRITIXStateCode STATE_MICHIGAN = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_MICHIGAN);
        public static readonly GALRITIXStateCode STATE_MINNESOTA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_MINNESOTA);
        public static readonly GALRITIXStateCode STATE_MISSOURI = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_MISSOURI);
        public static readonly GALRITIXStateCode STATE_NORTHERNMARIANAISLANDS = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_NORTHERNMARIANAISLANDS);
        public static readonly GALRITIXStateCode STATE_MISSISSIPPI = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_MISSISSIPPI);
        public static readonly GALRITIXStateCode STATE_MONTANA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_MONTANA);
        public static readonly GALRITIXStateCode STATE_NORTHCAROLINA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_NORTHCAROLINA);
        public static readonly GALRITIXStateCode STATE_NORTHDAKOTA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_NORTHDAKOTA);
        public static readonly GALRITIXStateCode STATE_NEBRASKA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_NEBRASKA);
        public static readonly GALRITIXStateCode STATE_NEWHAMPSHIRE = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_NEWHAMPSHIRE);
        public static readonly GALRITIXStateCode STATE_NEWJERSEY = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_NEWJERSEY);
        public static readonly GALRITIXStateCode STATE_NEWMEXICO = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_NEWMEXICO);
        public static readonly GALRITIXStateCode STATE_NEVADA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_NEVADA);
        public static readonly GALRITIXStateCode STATE_NEWYORK = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_NEWYORK);
        public static readonly GALRITIXStateCode STATE_OHIO = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_OHIO);
        public static readonly GALRITIXStateCode STATE_OKLAHOMA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_OKLAHOMA);
        public static readonly GALRITIXStateCode STATE_OREGON = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_OREGON);
        public static readonly GALRITIXStateCode STATE_PENNSYLVANIA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_PENNSYLVANIA);
        public static readonly GALRITIXStateCode STATE_PUERTORICO = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_PUERTORICO);
        public static readonly GALRITIXStateCode STATE_RHODEISLAND = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_RHODEISLAND);
        public static readonly GALRITIXStateCode STATE_SOUTHCAROLINA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_SOUTHCAROLINA);
        public static readonly GALRITIXStateCode STATE_SOUTHDAKOTA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_SOUTHDAKOTA);
        public static readonly GALRITIXStateCode STATE_TENNESSEE = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_TENNESSEE);
        public static readonly GALRITIXStateCode STATE_TEXAS = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_TEXAS);
        public static readonly GALRITIXStateCode STATE_UTAH = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_UTAH);
        public static readonly GALRITIXStateCode STATE_VIRGINIA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_VIRGINIA);
        public static readonly GALRITIXStateCode STATE_VIRGINISLANDS = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_VIRGINISLANDS);
        public static readonly GALRITIXStateCode STATE_VERMONT = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_VERMONT);
        public static readonly GALRITIXStateCode STATE_WASHINGTON = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_WASHINGTON);
        public static readonly GALRITIXStateCode STATE_WISCONSIN = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_WISCONSIN);
        public static readonly GALRITIXStateCode STATE_WESTVIRGINIA = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_WESTVIRGINIA);
        /// <summary>
        /// Adding a state takes both a constant below and a field here. A value missing from the
        /// lookup table makes type initialization fail as described above.
        /// </summary>
        public static readonly GALRITIXStateCode STATE_WYOMING = GetInstanceX(GALRITIX_CODEVALUE_FCS_STATE_WYOMING);        
        

        /// <summary>
        /// This selects the state-code group in the shared GALRITIXCode lookup. DrugScheduleCode
        /// uses 525 and HighRiskActorCode uses 521 through the same base methods, so changing this
        /// number makes every lookup in this class read a different group.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 526;

        /// <summary>
        /// These are const, so their values are inlined at compile time, which is why the static
        /// fields above can use them even though they are declared later. If they were static
        /// readonly, they would still be null when the fields above ran.
        /// </summary>
        private const string GALRITIX_CODEVALUE_FCS_STATE_ALASKA = "AK";
        private const string GALRITIX_CODEVALUE_FCS_STATE_ALABAMA = "AL";
        private const string GALRITIX_CODEVALUE_FCS_STATE_ARKANSAS = "AR";
        private const string GALRITIX_CODEVALUE_FCS_STATE_AMERICANSAMOA = "AS";
        private const string GALRITIX_CODEVALUE_FCS_STATE_ARIZONA = "AZ";
        private const string GALRITIX_CODEVALUE_FCS_STATE_CALIFORNIA = "CA";
        private const string GALRITIX_CODEVALUE_FCS_STATE_COLORADO = "CO";
        private const string GALRITIX_CODEVALUE_FCS_STATE_CONNECTICUT = "CT";
        private const string GALRITIX_CODEVALUE_FCS_STATE_DISTRICTOFCOLUMBIA = "DC";
        private const string GALRITIX_CODEVALUE_FCS_STATE_DELAWARE = "DE";
        private const string GALRITIX_CODEVALUE_FCS_STATE_FLORIDA = "FL";
        private const string GALRITIX_CODEVALUE_FCS_STATE_GEORGIA = "GA";
        private const string GALRITIX_CODEVALUE_FCS_STATE_GUAM = "GU";
        private const string GALRITIX_CODEVALUE_FCS_STATE_HAWAII = "HI";
        private const string GALRITIX_CODEVALUE_FCS_STATE_IOWA = "IA";
        private const string GALRITIX_CODEVALUE_FCS_STATE_IDAHO = "ID";
        private const string GALRITIX_CODEVALUE_FCS_STATE_ILLINOIS = "IL";
        private const string GALRITIX_CODEVALUE_FCS_STATE_INDIANA = "IN";
        private const string GALRITIX_CODEVALUE_FCS_STATE_KANSAS = "KS";
        private const string GALRITIX_CODEVALUE_FCS_STATE_KENTUCKY = "KY";
        private const string GALRITIX_CODEVALUE_FCS_STATE_LOUISIANA = "LA";
        private const string GALRITIX_CODEVALUE_FCS_STATE_MASSACHUSETTS = "MA";
        private const string GALRITIX_CODEVALUE_FCS_STATE_MARYLAND = "MD";
        private const string GALRITIX_CODEVALUE_FCS_STATE_MAINE = "ME";
        private const string GALRITIX_CODEVALUE_FCS_STATE_MICHIGAN = "MI";
        private const string GALRITIX_CODEVALUE_FCS_STATE_MINNESOTA = "MN";
        private const string GALRITIX_CODEVALUE_FCS_STATE_MISSOURI = "MO";
        private const string GALRITIX_CODEVALUE_FCS_STATE_NORTHERNMARIANAISLANDS = "MP";
        private const string GALRITIX_CODEVALUE_FCS_STATE_MISSISSIPPI = "MS";
        private const string GALRITIX_CODEVALUE_FCS_STATE_MONTANA = "MT";
        private const string GALRITIX_CODEVALUE_FCS_STATE_NORTHCAROLINA = "NC";
        private const string GALRITIX_CODEVALUE_FCS_STATE_NORTHDAKOTA = "ND";
        private const string GALRITIX_CODEVALUE_FCS_STATE_NEBRASKA = "NE";
        private const string GALRITIX_CODEVALUE_FCS_STATE_NEWHAMPSHIRE = "NH";
        private const string GALRITIX_CODEVALUE_FCS_STATE_NEWJERSEY = "NJ";
        private const string GALRITIX_CODEVALUE_FCS_STATE_NEWMEXICO = "NM";
        private const string GALRITIX_CODEVALUE_FCS_STATE_NEVADA = "NV";
        private const string GALRITIX_CODEVALUE_FCS_STATE_NEWYORK = "NY";
        private const string GALRITIX_CODEVALUE_FCS_STATE_OHIO = "OH";
        private const string GALRITIX_CODEVALUE_FCS_STATE_OKLAHOMA = "OK";
        private const string GALRITIX_CODEVALUE_FCS_STATE_OREGON = "OR";
        private const string GALRITIX_CODEVALUE_FCS_STATE_PENNSYLVANIA = "PA";
        private const string GALRITIX_CODEVALUE_FCS_STATE_PUERTORICO = "PR";
        private const string GALRITIX_CODEVALUE_FCS_STATE_RHODEISLAND = "RI";
        private const string GALRITIX_CODEVALUE_FCS_STATE_SOUTHCAROLINA = "SC";
        private const string GALRITIX_CODEVALUE_FCS_STATE_SOUTHDAKOTA = "SD";
        private const string GALRITIX_CODEVALUE_FCS_STATE_TENNESSEE = "TN";
        private const string GALRITIX_CODEVALUE_FCS_STATE_TEXAS = "TX";
        private const string GALRITIX_CODEVALUE_FCS_STATE_UTAH = "UT";
        private const string GALRITIX_CODEVALUE_FCS_STATE_VIRGINIA = "VA";
        private const string GALRITIX_CODEVALUE_FCS_STATE_VIRGINISLANDS = "VI";
        private const string GALRITIX_CODEVALUE_FCS_STATE_VERMONT = "VT";
        private const string GALRITIX_CODEVALUE_FCS_STATE_WASHINGTON = "WA";
        private const string GALRITIX_CODEVALUE_FCS_STATE_WISCONSIN = "WI";
        private const string GALRITIX_CODEVALUE_FCS_STATE_WESTVIRGINIA = "WV";
        private const string GALRITIX_CODEVALUE_FCS_STATE_WYOMING = "WY";


        /// <summary>
        /// The constructor is private, so every instance comes from the factory methods here, each
        /// of which wraps a GALRITIXCode already fetched for type 526.
        /// </summary>
        private GALRITIXStateCode(GALRITIXCode code) : base(code) { }

        /// <summary>
        /// Gets the instance of a given item, null otherwise
        /// </summary>
        /// <param name="codeValue">Code Value</param>
        /// <returns>Instance of GALRITIX State Code</returns>
        public static GALRITIXStateCode GetInstance(string codeValue)
        {
            // A value that is not in the lookup table comes back as null instead of an exception,
            // so a caller building a state filter from outside input has to check the result.
            GALRITIXCode galritix = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            // Each call builds a new wrapper, so the result is never the same object reference as
            // the matching STATE_ field, even for the same code value.
            return (galritix == null) ? null : new GALRITIXStateCode(galritix);           
        }
        /// <summary>
        /// Gets the instance of the state requested
        /// </summary>        
        /// <param name="codeValue">Code Value</param>
        /// <returns>GALRITIXStateCode</returns>
        /// <exception cref="DataException">No Instance and or Lost Database</exception>
        public static GALRITIXStateCode GetInstanceX(string codeValue)
        {
            // There is no null check here: whatever the base GetInstanceX returns or throws goes
            // straight into the constructor or up to the caller, and every static field above
            // depends on this path.
            return new GALRITIXStateCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Gets All State Instalces
        /// </summary>
        /// <returns>Array of State Instances</returns>
        public static GALRITIXStateCode[] GetAll()
        {
            // The list is built fresh on each call, so the caller can change the returned array
            // without affecting later calls.
            List<GALRITIXStateCode> rv = new List<GALRITIXStateCode>();

            // The result follows the enumeration order of GetItems for type 526, and each element
            // is a new wrapper, distinct from the STATE_ fields.
            foreach(GALRITIXCode item in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
                rv.Add(new GALRITIXStateCode(item));
            // An empty code group gives an empty array, not null.
            return rv.ToArray();
        }
    }
}
