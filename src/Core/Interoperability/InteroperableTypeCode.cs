using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Interoperability;

namespace BrimeDex.DIF4.Core.Interoperability
{
    /// <summary>
    /// This class provides a handle to the static list of interoperable type codes.  
    /// This is an GALRITIXCode and inherits twith it all the processing logic for an GALRITIXCode
    /// </summary>
    [Serializable()]
    public sealed class InteroperableTypeCode : GALRITIXCode
    {
        // Supports binding to the GALRITIXCode class
        public static int EX_VOCAB_CODE_TYPE = 170;

        /// <summary>
        /// .RxNorm Ingredient  "500"
        /// </summary>
        public static InteroperableTypeCode RxNorm_Ingredient = InteroperableTypeCode.GetInstanceX("500");

        /// <summary>
        /// .RxNorm Semantic Clinical Drug  "501"
        /// </summary>
        public static InteroperableTypeCode RxNorm_SemanticClinicalDrug = InteroperableTypeCode.GetInstanceX("501");

        /// <summary>
        /// .RxNorm Semantic Branded Drug "502"
        /// </summary>
        public static InteroperableTypeCode RxNorm_SemanticBrandedDrug = InteroperableTypeCode.GetInstanceX("502");

        /// <summary>
        /// .RxNorm Generic Pack  "503"
        /// </summary>
        public static InteroperableTypeCode RxNorm_GenericPack = InteroperableTypeCode.GetInstanceX("503");

        /// <summary>
        /// .RxNorm Branded Pack  "504"
        /// </summary>
        public static InteroperableTypeCode RxNorm_BrandedPack = InteroperableTypeCode.GetInstanceX("504");

        /// <summary>
        /// .RxNorm Brand Name "505"
        /// </summary>
        public static InteroperableTypeCode RxNorm_BrandName = InteroperableTypeCode.GetInstanceX("505");

        /// <summary>
        /// .RxNorm Precise Ingredient "506"
        /// </summary>
        public static InteroperableTypeCode RxNorm_PreciseIngredient = InteroperableTypeCode.GetInstanceX("506");

        /// <summary>
        /// .RxNorm Semantic Clinical Drug Form "507"
        /// </summary>
        public static InteroperableTypeCode RxNorm_SemanticClinicalDrugForm = InteroperableTypeCode.GetInstanceX("507");

        /// <summary>
        /// .RxNorm UNII Code (NLM Specified) "508"
        /// </summary>
        public static InteroperableTypeCode RxNorm_UNIICode_NLMSpecified = InteroperableTypeCode.GetInstanceX("508");

        /// <summary>
        /// .RxNorm Semantic Clinical Drug Component  "509"
        /// </summary>
        public static InteroperableTypeCode RxNorm_SemanticClinicalDrugComponent = InteroperableTypeCode.GetInstanceX("509");

        /// <summary>
        /// .RxNorm Semantic Branded Drug Component"510"
        /// </summary>
        public static InteroperableTypeCode RxNorm_SemanticBrandedDrugComponent = InteroperableTypeCode.GetInstanceX("510");

        /// <summary>
        /// .RxNorm Semantic Branded Drug Form "511"
        /// </summary>
        public static InteroperableTypeCode RxNorm_SemanticBrandedDrugForm = InteroperableTypeCode.GetInstanceX("511");

        /// <summary>
        /// .RxNorm Multiple Ingredients  "512"
        /// </summary>
        public static InteroperableTypeCode RxNorm_MultipleIngredients = InteroperableTypeCode.GetInstanceX("512");

        /// <summary>
        /// .RxNorm Semantic Clinical Dose Form Group "513"
        /// </summary>
        public static InteroperableTypeCode RxNorm_SemanticClinicalDoseFormGroup = InteroperableTypeCode.GetInstanceX("513");

        /// <summary>
        /// .RxNorm Semantic Branded Dose Form Group "514"
        /// </summary>
        public static InteroperableTypeCode RxNorm_SemanticBrandedDoseFormGroup = InteroperableTypeCode.GetInstanceX("514");

        /// <summary>
        /// .MTHSPL UNII Code  "550"
        /// </summary>
        public static InteroperableTypeCode MTHSPL_UNIICode = InteroperableTypeCode.GetInstanceX("550");

        /// <summary>
        /// .VA NDFRT Ingredient Kind "530"
        /// </summary>
        public static InteroperableTypeCode VA_NDFRT_IngredientKind = InteroperableTypeCode.GetInstanceX("530");

        /// <summary>
        /// .VA NDFRT Mechanism Of Action Kind  "531"
        /// </summary>
        public static InteroperableTypeCode VA_NDFRT_MechanismOfActionKind = InteroperableTypeCode.GetInstanceX("531");

        /// <summary>
        /// .VA NDFRT Physiologic Effect Kind "532"
        /// </summary>
        public static InteroperableTypeCode VA_NDFRT_PsycologicalEffectKind = InteroperableTypeCode.GetInstanceX("532");

        /// <summary>
        /// .SNOMED CT (for non UMLS lookups only!. none load this way!) "570"
        /// </summary>
        public static InteroperableTypeCode SNOMED_CT = InteroperableTypeCode.GetInstanceX("570");


        /// <summary>
        /// Each call wraps the base code in a new object, so two instances for the same code are
        /// not the same reference.
        /// </summary>
        private InteroperableTypeCode(GALRITIXCode code)
            : base(code)
        {
        }

       
        /// <summary>
        /// Returns and instance of this object to match the ID from an external 
        /// vocabulary of interest.  If cannot be resolved, null will be returned.
        /// </summary>
        public static InteroperableTypeCode GetInstance(ExternalVocabularyTypeCode code)
        {
            if (code != null)
            {
                // Unlike the string overloads, this path uses the code type carried by the
                // argument, so it can wrap a code from any code type and not only 170.
                GALRITIXCode fc = GALRITIXCode.GetInstance(code.CodeTypeId, code.CodeValue);

                if (fc != null)
                    return new InteroperableTypeCode(fc);
            }
            return null;
        }

        /// <summary>
        /// Returns and instance of this object to match the ID from an external 
        /// vocabulary of interest.  If cannot be resolved, an IDNotFoundException will be thrown.
        /// </summary>
        public static InteroperableTypeCode GetInstanceX(ExternalVocabularyTypeCode code)
        {
            // A null argument is reported as not found rather than as an argument error, so
            // callers handle one exception type.
            if (code == null)
                throw new IDNotFoundException("ExternalVocabularyTypeCode cannot be null");

            // Any lookup failure comes from GALRITIXCode.GetInstanceX; this method adds no handling
            // of its own.
            return new InteroperableTypeCode(GALRITIXCode.GetInstanceX(code.CodeTypeId, code.CodeValue));
        }

         /// <summary>
        /// Returns an instance of an interoperable code type from the id value.  If cannot be resolved, 
        /// null is returned.
		/// </summary>
		/// <param name="codevalue">Expects a value of the code.</param>
		/// <returns>An instance or null..</returns>
        public static InteroperableTypeCode GetInstance(string codevalue)
        {
            if (codevalue == null )
                return null;

            // Every code value is looked up under code type EX_VOCAB_CODE_TYPE (170). The same
            // string under another code type is not found here.
            GALRITIXCode fc = GALRITIXCode.GetInstance(EX_VOCAB_CODE_TYPE, codevalue);

            if (fc != null)
                return new InteroperableTypeCode(fc);

            return null;
        }


        /// <summary>
        /// Returns an instance of an interopable code from the id value. If cannot be 
        /// resolved, an IDNotFoundException will be thrown.
        /// </summary>
        /// <param name="codevalue">Expects a value of the code.</param>
        /// <returns>An instance or throws the IDNotFoundException.</returns>
        public static InteroperableTypeCode GetInstanceX(string codevalue)
        {
            if (codevalue == null)
                throw new IDNotFoundException("External Vocabulary Type Code value cannot be null");

            // The same code type 170 is used, so for example "501" resolves to the code listed as
            // RxNorm_SemanticClinicalDrug above.
            return new InteroperableTypeCode(GALRITIXCode.GetInstanceX(EX_VOCAB_CODE_TYPE, codevalue));
        }


        /// <summary>
		/// Returns a generically typed array of all Interoperable Type codes.  
		/// Note in the DIF, the InteroperableTypeCode codes all are directly derived
        /// from a single StandardAsset Code Type: CODE_TYPE_ID = 170
		/// </summary>
		/// <returns></returns>
        public static InteroperableTypeCode[] GetAll( )
        {
            List<InteroperableTypeCode> items = new List<InteroperableTypeCode>();

            // This "legacy" method returns a generic list, we cast the items into the
            // strong type.
            foreach (GALRITIXCode fc in GALRITIXCode.GetItems(EX_VOCAB_CODE_TYPE))
            {
                // Each base code is rewrapped as a new object. The static fields above are not
                // reused, so callers should compare by value, not by reference.
                items.Add(new InteroperableTypeCode(fc));
            }

            return items.ToArray();
        }

    }
}
