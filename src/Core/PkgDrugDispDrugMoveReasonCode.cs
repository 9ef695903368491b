/*
 * Exposes the package or dispensable drug move reason codes, GALRITIX code type 177, as a typed
 * subclass of GALRITIXCode. Every method passes the type ID with a code value to the GALRITIXCode
 * lookups and wraps what comes back. GetInstance returns null for an unknown value, and GetAll
 * wraps every entry that GetItems returns. The static fields call GetInstance once, when the type
 * is initialized.
 */
using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Immutable object that describes the 
    /// GALRITIX CODE 177. This CODE describes 
    /// Package or Dispensable Drug/Drug Move Reasons.
    /// </summary>
	public sealed class PkgDrugDispDrugMoveReasonCode : GALRITIXCode
    {
        /// <summary>
        /// Each lookup here uses this ID. The code values are passed as plain strings, so "10" and
        /// "11" are two characters long while the rest are one.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 177;
        private const string GALRITIX_CODEVALUE_INGREDIENT_LIST_CHANGE = "1";
        private const string GALRITIX_CODEVALUE_ROUTE_CHANGE = "2";
        private const string GALRITIX_CODEVALUE_STRENGTH_VALUE_CHANGE = "3";
        private const string GALRITIX_CODEVALUE_DOSAGE_FORM_CHANGE = "4";
        private const string GALRITIX_CODEVALUE_BRAND_NAME_CHANGE = "5";
        private const string GALRITIX_CODEVALUE_ASSOCIATED_WITH_GEN_MED_ID = "6";
        private const string GALRITIX_CODEVALUE_ASSOCIATED_WITH_PRESERVATIVE_FREE_MED_ID = "7";
        private const string GALRITIX_CODEVALUE_PREVIOUSLY_PRESERVATIVE_FREE = "8";
        private const string GALRITIX_CODEVALUE_TOTAL_STRENGTH_AND_VOLUME = "9";
        private const string GALRITIX_CODEVALUE_NORMALIZED_STRENGTH_VOLUME = "10";
        private const string GALRITIX_CODEVALUE_NEW_MED_ID_DUP_DESC = "11";

        /// <summary>
        /// These run in order during type initialization. If the lookup finds no entry for a value,
        /// that field holds null rather than throwing.
        /// </summary>
        public static readonly PkgDrugDispDrugMoveReasonCode IngredientListChange = GetInstance(GALRITIX_CODEVALUE_INGREDIENT_LIST_CHANGE);
        public static readonly PkgDrugDispDrugMoveReasonCode RouteChange = GetInstance(GALRITIX_CODEVALUE_ROUTE_CHANGE);
        public static readonly PkgDrugDispDrugMoveReasonCode StrengthValueChange = GetInstance(GALRITIX_CODEVALUE_STRENGTH_VALUE_CHANGE);
        public static readonly PkgDrugDispDrugMoveReasonCode DosageFormChange = GetInstance(GALRITIX_CODEVALUE_DOSAGE_FORM_CHANGE);
        public static readonly PkgDrugDispDrugMoveReasonCode BrandNameChange = GetInstance(GALRITIX_CODEVALUE_BRAND_NAME_CHANGE);
        public static readonly PkgDrugDispDrugMoveReasonCode AssociatedWithGenMedID = GetInstance(GALRITIX_CODEVALUE_ASSOCIATED_WITH_GEN_MED_ID);
        public static readonly PkgDrugDispDrugMoveReasonCode AssociatedWithPreservativeFreeMedID = GetInstance(GALRITIX_CODEVALUE_ASSOCIATED_WITH_PRESERVATIVE_FREE_MED_ID);
        public static readonly PkgDrugDispDrugMoveReasonCode PreviouslyPreservativeFree = GetInstance(GALRITIX_CODEVALUE_PREVIOUSLY_PRESERVATIVE_FREE);
        public static readonly PkgDrugDispDrugMoveReasonCode TotalStrengthAndVolume = GetInstance(GALRITIX_CODEVALUE_TOTAL_STRENGTH_AND_VOLUME);
        public static readonly PkgDrugDispDrugMoveReasonCode NormalizedStrengthVolume = GetInstance(GALRITIX_CODEVALUE_NORMALIZED_STRENGTH_VOLUME);
        public static readonly PkgDrugDispDrugMoveReasonCode NewMedIDDupDesc = GetInstance(GALRITIX_CODEVALUE_NEW_MED_ID_DUP_DESC);

        /// <summary>
        /// The constructor is private, so instances come only from the static methods here, each
        /// wrapping a GALRITIXCode from the base lookups.
        /// </summary>
        private PkgDrugDispDrugMoveReasonCode(GALRITIXCode code)
            : base(code)
        {
        }

        /// <summary>
        /// Factory method that returns a singleton object 
        /// instance for this code value, or null if the code value is invalid.
        /// <seealso cref="PkgDrugDispDrugMoveReasonCode">list of possible values</seealso>
        /// </summary>
        public static PkgDrugDispDrugMoveReasonCode GetInstance(string codeValue)
        {
            // The search combines type 177 with codeValue, so a value is valid only within this
            // code list.
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (code != null)
            {
                // Each call constructs a new wrapper around the code returned by the base lookup.
                return new PkgDrugDispDrugMoveReasonCode(code);
            }
            else
            {
                // An unknown value gives null here, not an exception; callers such as
                // PkgDrugDispDrugMoveReason.MoveReasonCode pass that null on.
                return null;
            }
        }

        /// <summary>
        /// Factory method that returns a singleton object 
        /// instance for this code value, or throws an exception if the code value is invalid.
        /// <seealso cref="PkgDrugDispDrugMoveReasonCode">list of possible values</seealso>
        /// </summary>
        public static PkgDrugDispDrugMoveReasonCode GetInstanceX(string codeValue)
        {
            // No null check here; failure behavior comes from GALRITIXCode.GetInstanceX.
            return new PkgDrugDispDrugMoveReasonCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// The array follows the order in which GetItems yields codes, and it is empty when the
        /// list has no entries.
        /// </summary>
        public static PkgDrugDispDrugMoveReasonCode[] GetAll()
        {
            List<PkgDrugDispDrugMoveReasonCode> list = new List<PkgDrugDispDrugMoveReasonCode>();
            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                // The wrappers are built fresh on each call, so the returned array belongs to the
                // caller.
                list.Add(new PkgDrugDispDrugMoveReasonCode(code));
            }
            return list.ToArray();
        }
    }
}
