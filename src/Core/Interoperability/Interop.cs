using BrimeDex.APIShared;
using System;

namespace BrimeDex.DIF4.Core.Interoperability {
    /// <summary>
    /// How a clinical quality measure is identified, by HL7 object identifier or by eMeasure id.
    /// </summary>
    public enum ClinicalQualityMeasureIDType {
        HL7ObjectIdentifier,
        eMeasureID
    }

    /// <summary>
    /// Any object that honors this interface will have the following data members
    /// ID - a unique identifier
    /// Description - text description of the item
    /// Type - a code representing the item's type
    /// Classificiation - Intrincic to the item, or extrinsic and based on the interoperable focus / context of the interoperator
    /// UnivIDData - An array of univids to be submitted for this item in various contexts (Encounter, Order, Prescription) etc
    /// ExternalVocabularyContext = The ExternalVocabulary context in which this interoperable was loaded
    /// </summary>
    public interface IInteroperableConcept {
        string ID { get; }
        string Description { get; }
        InteroperableTypeCode TypeCode { get; }
        ExternalVocabularyCategory Category { get; }
        InteroperableTypeClassification Classification { get; }
        InteropLinkedUnivIDData[] UnivIDData { get; }
        ExternalVocabularyGALRITIXAssociated ExternalVocabularyContext { get; }
    }

    /// <summary>
    /// The concept kind an interoperable object stands for: allergen, condition or drug.
    /// </summary>
    public enum InteropType {
        /// <summary>
        /// Indicates that the interoperable object is an allergen
        /// </summary>
        InteroperableAllergen,
        /// <summary>
        /// The interoperable object is a medical condition.
        /// </summary>
        InteroperableCondition,
        /// <summary>
        /// The interoperable object is a drug.
        /// </summary>
        InteroperableDrug
    }

    /// <summary>
    /// Different designation codes for SNOMED Allergen Codes
    /// </summary>
    public enum SNOMEDAllergenCodeDesignation {
        /// <summary>
        /// No designation has been set
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// The preferred designation of the SNOMED allergen code
        /// </summary>
        Preferred = 1,

        /// <summary>
        /// The synonym designation of the SNOMED allergen code
        /// </summary>
        Synonym = 2,

        /// <summary>
        /// The fully specified name designation of the SNOMED allergen code
        /// </summary>
        FullySpecifiedName = 3,

        /// <summary>
        /// Used when you need all designations of a SNOMED allergen code
        /// </summary>
        All = 4
    }
}
