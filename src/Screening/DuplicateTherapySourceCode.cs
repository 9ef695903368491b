using System;
using System.Linq;
using System.Collections.Generic;

using BrimeDex.DIF4.Core;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Specifies the source of duplicate therapy allowance for a profile
    /// </summary>
    public sealed class DuplicateTherapySourceCode
    {
        private string description;

        /// <summary>
        /// Internal, so the four static instances below are the only values. Code compares them by
        /// reference.
        /// </summary>
        internal DuplicateTherapySourceCode(string desc)
        {
            description = desc;
        }

        /// <summary>
        /// Source code description, to allow to leverage existing methods to build a list (i.e. buildWeightOperatorComboBox)
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Returns application ready string value of the description value
        /// </summary>
        /// <returns>string value</returns>
        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// Source to use the GALRITIX duplicate allowance (default)
        /// </summary>

        public static readonly DuplicateTherapySourceCode GALRITIXOnly = new DuplicateTherapySourceCode("GALRITIX Allowance Only");
        /// <summary>
        /// Source to use only the custom allowance (if custom category is available)
        /// </summary>

        public static readonly DuplicateTherapySourceCode CustomOnly = new DuplicateTherapySourceCode("Custom Allowance Only");
        /// <summary>
        /// Source to use the custom allowance (if custom category is available) with fallback to the GALRITIX allowance
        /// </summary>

        public static readonly DuplicateTherapySourceCode CustomWithGALRITIXDefault = new DuplicateTherapySourceCode("Custom with GALRITIX Default");
        /// <summary>
        /// Do not use an allowance - always treat the use of a duplicate DTC as a duplicate therapy
        /// </summary>

        public static readonly DuplicateTherapySourceCode DoNotUseAllowance = new DuplicateTherapySourceCode("Do Not Use Allowance");

        /// <summary>
        /// Returns static GALRITIX Duplicate Allowance Source Codes
        /// </summary>
        /// <returns>Array of DuplicateTherapySourceCode</returns>
        public static DuplicateTherapySourceCode[] GetAll()
        {
            // The list keeps the declared order, with GALRITIXOnly first as the default.
            List<DuplicateTherapySourceCode> l = new List<DuplicateTherapySourceCode>(4);
            l.Add(GALRITIXOnly);
            l.Add(CustomOnly);
            l.Add(CustomWithGALRITIXDefault);
            l.Add(DoNotUseAllowance);
            return l.ToArray();
        }
    }
}
