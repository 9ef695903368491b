/*
 * Wraps the base code type 85 as drug-disease severity codes. It exposes three predefined codes,
 * lookups by code value, a list of every code of the type, and a filter helper that expands one
 * code into a list with the codes that accompany it.
 */
using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// DrugDiseaseSeverityCode
    /// </summary>
    [Serializable]
    public sealed class DrugDiseaseSeverityCode : GALRITIXCode
    {
        /// <summary>
        /// Only the static members below create instances, and each one wraps a base code already
        /// looked up for code type 85.
        /// </summary>
        private DrugDiseaseSeverityCode(GALRITIXCode code)
            : base(code)
        {
        }

        /// <summary>
        /// These are set during type initialisation through GetInstance; the constants they use are
        /// compile-time values, so declaring them further down has no effect on this.
        /// </summary>
        public static readonly DrugDiseaseSeverityCode Contraindication = GetInstance(GALRITIX_CODEVALUE_ABSOLUTE_CONTRAINDICATION);
        public static readonly DrugDiseaseSeverityCode SevereWarning = GetInstance(GALRITIX_CODEVALUE_RELATIVE_CONTRAINDICATION);
        public static readonly DrugDiseaseSeverityCode ModerateWarning = GetInstance(GALRITIX_CODEVALUE_WARNING);

        private const int GALRITIX_CODETYPE_ID = 85;
        private const string GALRITIX_CODEVALUE_ABSOLUTE_CONTRAINDICATION = "1";
        private const string GALRITIX_CODEVALUE_RELATIVE_CONTRAINDICATION = "2";
        private const string GALRITIX_CODEVALUE_WARNING = "3";

        /// <summary>
        /// Returns null when the base lookup for code type 85 finds no code with this value, so
        /// callers must test the result.
        /// </summary>
        public static DrugDiseaseSeverityCode GetInstance(string codeValue)
        {
              GALRITIXCode mycode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
              return mycode == null ? null : new DrugDiseaseSeverityCode(mycode);
         }

        /// <summary>
        /// Wraps the base GetInstanceX result for code type 85 directly, with no null branch.
        /// </summary>
        public static DrugDiseaseSeverityCode GetInstanceX(string codeValue)
        {
            GALRITIXCode mycode = GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue);
            return new DrugDiseaseSeverityCode(mycode);
        }

        /// <summary>
        /// Creates a new wrapper for every item the base class lists for code type 85, in the order
        /// returned.
        /// </summary>
        public static DrugDiseaseSeverityCode[] GetAll()
        {
            List<DrugDiseaseSeverityCode> list = new List<DrugDiseaseSeverityCode>();
            foreach(GALRITIXCode myCode in GetItems(GALRITIX_CODETYPE_ID))
                list.Add(new DrugDiseaseSeverityCode(myCode));
            return list.ToArray();

        }

        /// <summary>
        /// Returns a list with the specified DrugDiseaseSeverityCode plus other severity codes that complement it
        /// </summary>
        /// <param name="aCode"></param>
        /// <returns></returns>      
        internal static List<DrugDiseaseSeverityCode> getFilterBySingleCode(DrugDiseaseSeverityCode aCode)
        {                    
            // A null code gives an empty list. ModerateWarning gives [ModerateWarning,
            // SevereWarning, Contraindication], SevereWarning gives [SevereWarning,
            // Contraindication], and any other code gives a one-item list.
            List<DrugDiseaseSeverityCode> list = new List<DrugDiseaseSeverityCode>();

            if (aCode != null)
            {
                list.Add(aCode);

                // Equals is used instead of reference identity because every GetInstance call
                // builds a new wrapper object.
                if (aCode.Equals(ModerateWarning))
                {
                    list.Add(SevereWarning);
                    list.Add(Contraindication);
                }

                if (aCode.Equals(SevereWarning))
                {
                    list.Add(Contraindication);
                }
            }
             
            return list;
        }
    }   
}
