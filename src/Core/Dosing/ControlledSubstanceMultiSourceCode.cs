/*
 * Answers whether a drug identifier is flagged multi-source for controlled substances, either for
 * one state and code type or at the federal level. The static constructor resolves two shared code
 * instances of code type 531. The nested Factory answers every lookup from string-keyed sets. It
 * fills the state set from one table on first use, and fills the federal set lazily from two
 * queries, each run the first time an identifier with its prefix is checked.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core.Dosing
{
    [Serializable]
    sealed class ControlledSubstanceMultiSourceCode: GALRITIXCode    
    {
       private const int GALRITIX_CODETYPE_ID = 531;

       private ControlledSubstanceMultiSourceCode(GALRITIXCode code)
            : base(code)
        {
        }

        /// <summary>
        /// Runs before any static member is used. A missing code value surfaces as
        /// IDNotFoundException and is rethrown as RowNotInTableException naming the missing ID;
        /// thrown from a static constructor, it reaches callers wrapped in
        /// TypeInitializationException.
        /// </summary>
        static ControlledSubstanceMultiSourceCode()
        {
            try
            {
                StateSchedule = GetInstanceX("1");
                PDMPListType = GetInstanceX("2");               
            }
            catch (IDNotFoundException ex)
            {
                throw new System.Data.RowNotInTableException(String.Format("It appears that the galritix_codedefinition is empty or missing a key value. Code {0} is required for this application!", ex.UnivID), ex);
            }
        }

        /// <summary>
        /// Each call creates a new wrapper around the base lookup for code type 531, so two results
        /// for the same value are different objects.
        /// </summary>
        public static ControlledSubstanceMultiSourceCode GetInstanceX(string codeValue)
        {
            GALRITIXCode code = GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue);
            return new ControlledSubstanceMultiSourceCode(code);
        }

        /// <summary>
        /// True only when the exact drug, state and code-type triple was loaded into the state set;
        /// the code returned by the lookup serves only as the null test.
        /// </summary>
        internal static bool IsMultiCode(UnivID id, GALRITIXStateCode statecode, ControlledSubstanceMultiSourceCode multistatecode)
        {            
            return Factory.GetMultiCodeStateLevel(id, statecode, multistatecode) != null;            
        }

        internal static bool IsMultiCodeFederalLevel(UnivID id)
        {
            return Factory.IsMultiCodeFederalLevel(id);
        }

        public static readonly ControlledSubstanceMultiSourceCode StateSchedule;
        public static readonly ControlledSubstanceMultiSourceCode PDMPListType;
       

        #region Factory Class
        internal class Factory
        {
           /// <summary>
           /// Both dictionaries act as sets: only the keys matter, and every value stored is
           /// string.Empty.
           /// </summary>
           private static Dictionary<string, object> statelevel = new Dictionary<string, object>();
           private static Dictionary<string, object> federallevel = new Dictionary<string, object>();
           private const string EXTERNAL_VOCAB_QUERY = "select extvocabtypecode, extvocabid from galritix_ext_vocab_value where propertyid = 9087 and propertyvalue = '1'";
           private const string DISPDRUG_QUERY = "select medid from galritix_dispensable_value where propertyid = 9087  and propertyvalue = '1'";
           private static object external_vocab_lock = new object();

           private static bool federalexternalvocabloaded = false;
           private static bool dispdrugexternavocabloaded = false;
           static Factory()
            {
                // Loads all state-level flags on first use of Factory; a duplicate drug/state/type
                // row makes Dictionary.Add throw and fails Factory's initialization.
                using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("", "select drugunivid,state_cd,multitype_cd from galritix_fcs_statemulticode"))
                {
                    foreach (System.Data.DataRow row in dt.Rows)
                    {                        
                        statelevel.Add(keyMaker(row), string.Empty);
                    }
                }
            }

           private static string keyMaker(System.Data.DataRow row)
           {
               return keyMaker(Utils.GetString(row, 0), Utils.GetString(row, 1), Utils.GetString(row, 2)); 
           }

           /// <summary>
           /// Drug "D1", state "NY" and type "1" give "D1|NY|1|"; the row overload and the lookup
           /// both build keys here, so stored and searched keys match.
           /// </summary>
           private static string keyMaker(string univid, string state, string codetype)
           {
               return string.Format("{0}|{1}|{2}|", univid, state, codetype);
           }

           internal static ControlledSubstanceMultiSourceCode GetMultiCodeStateLevel(UnivID id, GALRITIXStateCode statecode, ControlledSubstanceMultiSourceCode multistatecode)
           {
               if (!statelevel.ContainsKey(keyMaker(id.ToString(), statecode.CodeValue, multistatecode.CodeValue)))
               {
                   return null;
               }
               return multistatecode;
           }

           internal static bool IsMultiCodeFederalLevel(UnivID id)
           {
               // Loading starts when the prefix appears anywhere in the identifier's text; the
               // flag is checked again inside the lock so that racing threads load the rows only
               // once.
               if (id.ToString().Contains("GALRITIX.EXTVOCABFDB+") && federalexternalvocabloaded == false)
               {
                   lock (external_vocab_lock)
                   {
                       if (federalexternalvocabloaded == false)
                       {
                           using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("", EXTERNAL_VOCAB_QUERY))
                           {
                               foreach (System.Data.DataRow row in dt.Rows)
                               {
                                   // A row with type code "A" and ID "100" gives
                                   // "GALRITIX.EXTVOCABFDB+A-100", which must equal the
                                   // identifier's ToString for the final check to match.
                                   federallevel.Add("GALRITIX.EXTVOCABFDB+" + Utils.GetString(row, 0) + "-" + Utils.GetString(row, 1), string.Empty);
                               }
                           }
                           federalexternalvocabloaded = true;
                       }
                   }
               }

               if (id.ToString().Contains("GALRITIX.DISPDRUG+") && dispdrugexternavocabloaded == false)
               {
                   lock (external_vocab_lock)
                   {
                       if (dispdrugexternavocabloaded == false)
                       {
                           using (System.Data.DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("", DISPDRUG_QUERY))
                           {
                               foreach (System.Data.DataRow row in dt.Rows)
                               {
                                   federallevel.Add("GALRITIX.DISPDRUG+" + Utils.GetString(row, 0), string.Empty);
                               }
                           }
                           dispdrugexternavocabloaded = true;
                       }
                   }
               }

               // The exact-key check takes the same lock as the loads, since Dictionary does not
               // support reads during a concurrent write. An identifier with neither prefix
               // triggers no load and is checked only against keys already present.
               lock (external_vocab_lock)
               {
                   return federallevel.ContainsKey(id.ToString());
               }
           }
        }
        #endregion
    }
}
