/*
 * Wraps the GALRITIX codes of code type 22 and sorts each one into a gender by its code value: "3"
 * and "4" are female, "1" and "2" are male, and "0" is non-gender-specific. Every instance,
 * whether one of the five shared ones built in the static constructor or one returned by
 * GetInstance, GetInstanceX or GetAll, goes through the same private constructor, so the gender is
 * always derived the same way. C# runs the static field initializers, including the three code
 * lists, before the static constructor body, so the lists are filled before the shared instances
 * are classified.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    [Serializable]
    public class GenderSpecificDrugCode : GALRITIXCode
    {
        #region Constructors
        
        /// <summary>
        /// The constructor reads code.CodeValue, so the code must not be null; a value found in
        /// none of the three lists leaves gender at the enum's default value.
        /// </summary>
        private GenderSpecificDrugCode(GALRITIXCode code)
            : base(code)
        {
            // List<String>.Contains compares whole strings exactly, so a value such as " 3" or
            // "03" matches no list.
            if (GALRITIX_FEMALE_CODES.Contains(code.CodeValue))
            {
                gender = APIShared.Content.GALRITIXGender.Female;
            }
            else if (GALRITIX_MALE_CODES.Contains(code.CodeValue))
            {
                gender = APIShared.Content.GALRITIXGender.Male;
            }
            else if (GALRITIX_NONGENDERSPECIFIC.Contains(code.CodeValue))
            {
                gender = APIShared.Content.GALRITIXGender.NonGenderSpecific;
            }
        }

        static GenderSpecificDrugCode()
        {
            // Building the shared instances needs a code for each of these values under type 22,
            // because the constructor dereferences whatever the lookup returns.
            FemaleOnly = new GenderSpecificDrugCode(GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, "3"));
            MaleOnly = new GenderSpecificDrugCode(GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, "1"));
            MaleLikely = new GenderSpecificDrugCode(GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, "2"));
            FemaleLikely = new GenderSpecificDrugCode(GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, "4"));
            NonGenderSpecific = new GenderSpecificDrugCode(GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, "0"));
        }

        #endregion

        #region Public and Private Members

        #region Fields

        /// <summary>
        /// Set once by the constructor and never changed afterwards.
        /// </summary>
        private readonly APIShared.Content.GALRITIXGender gender;

        #endregion

        #region GALRITIX Codes

        /// <summary>
        /// Every lookup in this class, including GetAll, is limited to this code type.
        /// </summary>
        private const Int32 GALRITIX_CODETYPE_ID = 22;
        private static readonly List<String> GALRITIX_FEMALE_CODES = new List<String>() { "3", "4" };
        private static readonly List<String> GALRITIX_MALE_CODES = new List<String>() { "1", "2" };
        private static readonly List<String> GALRITIX_NONGENDERSPECIFIC = new List<String>() { "0" };

        #endregion

        #region Methods

        /// <summary>
        /// Returns null for a value with no matching code, instead of constructing an instance
        /// around it.
        /// </summary>
        public static GenderSpecificDrugCode GetInstance(string codeValue)
        {
            GALRITIXCode item = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (item != null)
            {
                return new GenderSpecificDrugCode(item);
            }
            return null;
        }

        /// <summary>
        /// Unlike GetInstance, this has no null check: the lookup result goes straight to the
        /// constructor, which reads its CodeValue.
        /// </summary>
        public static GenderSpecificDrugCode GetInstanceX(string codeValue)
        {
            return new GenderSpecificDrugCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }
        #endregion

        #endregion

        #region static methods in API used for UI - not DBCalls

        /// <summary>
        /// Gets the collection of all GenderSpecific drug codes available in the database.
        /// </summary>
        /// <returns>Array of GenderSpecificDrugCode objects</returns>
        public static GenderSpecificDrugCode[] GetAll()
        {
            List<GenderSpecificDrugCode> rv = new List<GenderSpecificDrugCode>();

            // Each code of the type is wrapped in a new instance, so the returned objects are
            // distinct from the static shared ones.
            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                rv.Add(new GenderSpecificDrugCode(code));
            }

            return rv.ToArray();
        }
        #endregion

        /// <summary>
        /// Gets the gender the drug code applies to.
        /// </summary>
        public APIShared.Content.GALRITIXGender Gender
        {
            get { return gender; }
        }

        #region Static Public Codes

        /// <summary>
        /// Assigned in the static constructor.
        /// </summary>
        public static readonly GenderSpecificDrugCode NonGenderSpecific;
        public static readonly GenderSpecificDrugCode FemaleOnly;
        public static readonly GenderSpecificDrugCode MaleOnly;
        public static readonly GenderSpecificDrugCode MaleLikely;
        public static readonly GenderSpecificDrugCode FemaleLikely;

        #endregion
    }
}
