using System;
using System.Collections.Generic;
using System.Linq;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// This class represents the state or federal drug schedule comparisons.
    /// These comparisons are to indicate if the state drug schedule is same as, or
    /// more or less stringent than the applicable federal drug schedule, or if
    ///the drug is included on a state drug schedule, but is not included in any of the federal schedules.
    /// </summary>
    public sealed class StateFederalDIFCode : GALRITIXCode
    {
        /// <summary>
        /// Code type ID that selects the state/federal comparison codes from the shared code table.
        /// </summary>
        private const Int32 GALRITIX_CODETYPE_ID = 527;

        #region GALRITIX codes
        private const String GALRITIX_CODEVALUE_SAMEASFED = "1";
        private const String GALRITIX_CODEVALUE_MORESTRNGNT = "2";
        private const String GALRITIX_CODEVALUE_LESSSTRNGNT = "3";
        private const String GALRITIX_CODEVALUE_NOTONSCHED = "4";
        #endregion

        private StateFederalDIFCode(GALRITIXCode code)
            : base(code)
        {
        }

        /// <summary>
        /// Returns null when the value is not a code of this type. GetInstanceX is the variant for
        /// values that must exist.
        /// </summary>
        public static StateFederalDIFCode GetInstance(String codeValue)
        {
            GALRITIXCode item = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (item != null)
            {
                return new StateFederalDIFCode(item);
            }
            return null;
        }

        public static StateFederalDIFCode GetInstanceX(String codeValue)
        {
            // Wraps the shared code in a new object, so two instances of the same value are not
            // the same reference.
            return new StateFederalDIFCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        #region Static Public Codes

        /// <summary>
        /// Static fields are initialised in text order when the class first loads. These four
        /// therefore resolve through GetInstanceX when the type is first touched, and need the code
        /// table to be readable at that point.
        /// </summary>
        public static readonly StateFederalDIFCode SameAsFederal =
            StateFederalDIFCode.GetInstanceX(GALRITIX_CODEVALUE_SAMEASFED);
        public static readonly StateFederalDIFCode MoreStringent =
            StateFederalDIFCode.GetInstanceX(GALRITIX_CODEVALUE_MORESTRNGNT);
        public static readonly StateFederalDIFCode LessStringent =
            StateFederalDIFCode.GetInstanceX(GALRITIX_CODEVALUE_LESSSTRNGNT);
        public static readonly StateFederalDIFCode NotOnSchedule = 
            StateFederalDIFCode.GetInstanceX(GALRITIX_CODEVALUE_NOTONSCHED);

        #endregion

        #region static methods in API used for UI - not DBCalls

        /// <summary>
        /// Gets the collection of all state/federal Drug Schedule Comparisons codes
        /// available in the database.
        /// </summary>
        /// <returns>Array of StateFederalDIFCode objects</returns>
        public static StateFederalDIFCode[] GetAll()
        {
            // Wraps every code of this type in the order the shared lookup returns them. An empty
            // type gives an empty array.
            List<StateFederalDIFCode> rv = new List<StateFederalDIFCode>();

            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                rv.Add(new StateFederalDIFCode(code));
            }

            return rv.ToArray();
        }

        #endregion
    }
}
