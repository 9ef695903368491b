using System.Collections.Generic;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Screening;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Core.Interoperability;

namespace BrimeDex.DIF4.Core {

    /// <summary>
    /// Indicates whether a controlled substance search includes narcotics, non-narcotics or both
    /// </summary>
    public enum ControlledSubstanceNarcoticInclusion {
        NarcoticOnly,
        NonNarcoticOnly,
        Both
    }

    /// <summary>
    /// Filters the drug classifications that are returned
    /// </summary>
    public enum DrugClassificationUseFilter {
        DefaultUse,
        CommonUse,
        All
    }

    /// <summary>
    /// Search criteria for drugs by DEA schedule code, filtered by narcotic status.
    /// </summary>
    internal interface IControlledSubstanceScheduleSearch {
        List<DrugScheduleCode> ScheduleCodeInclude { get; set; }

        ControlledSubstanceNarcoticInclusion NarcoticInclusion { get; set; }
    }

    /// <summary>
    /// This interface defines a class that is extended based on document descriptions in the GALRITIX Extended Property type system
    /// </summary>
    public interface IExtendedProperties {
        /// <summary>
        /// This method will return an array of ExtendedProperty which each define one logical extension
        /// </summary>
        /// <returns>a possibly 0 length, but never null array of extended properties</returns>
        ExtendedProperty[] GetExtendedProperties();
    }

    /// <summary>
    /// This interface level is utilized for keeping Drug Concepts in an application specific packaged grouping
    /// </summary>
    public interface IFDBDrugConcept : IUnivIDObject, System.IComparable {
        /// <summary>
        /// A drug status code.
        /// </summary>
        StatusCodeDrug StatusCode { get; }

        /// <summary>
        /// Drug concept contract that gathers the status, ingredient, device, name-type and
        /// packaged-drug members of the smaller interfaces into one type.
        /// </summary>
        bool HasPackagedDrugs { get; }

        bool IsMedicalDevice { get; }

        bool IsSingleIngredient { get; }

        DrugNameTypeCode NameTypeCode { get; }

        /// <summary>
        /// Redeclared here so the interface contract names hashing next to IComparable ordering.
        /// </summary>
        int GetHashCode();

        InactiveIngredientLookup GetInactiveIngredients();

        Ingredient[] GetIngredients();

        ExtendedProperty[] GetExtendedProperties();

        /// <summary>
        /// Limits the results to the given vocabulary types.
        /// </summary>
        ExternalVocabularyGALRITIXAssociated[] GetExternalVocabulary(List<ExternalVocabularyTypeCode> vocabTypes);

        ExternalVocabularyGALRITIXAssociated[] GetExternalVocabulary(ExternalVocabularyCategory category);

        /// <summary>
        /// Returns a single best mapping for the category rather than every mapping.
        /// </summary>
        ExternalVocabularyGALRITIXAssociated GetExternalVocabularyBestMatch(ExternalVocabularyCategory category);

        bool IsMappedToExternalVocabulary(string vocabID, ExternalVocabularyTypeCode vocabType);

        /// <summary>
        /// The overload without a filter leaves the use filter to the implementation.
        /// </summary>
        Classification[] GetClassifications(ClassificationTypeCode classType, DrugClassificationUseFilter useFilter);

        Classification[] GetClassifications(ClassificationTypeCode classType);

        MonographPatientEducation[] GetPatientEducationMonographs(LanguageTypeCode language);

        DispensableGeneric[] GetDispensableGenerics();

        FDBHL7ObjectIdentifierType HL7ObjectIdentifierType { get; }

        /// <summary>
        /// Massage an GALRITIX drug concept into a ScreenDrug.  The ScreenDrug can be used during Screening
        /// </summary>
        /// <param name="prospective">Indicate if the ScreenDrug is a prospective drug in the screening</param>
        /// <returns>GALRITIX ScreenDrug</returns>
        ScreenDrug ToScreenDrug(bool prospective = false);

        /// <summary>
        /// Same idea as ToScreenDrug, producing an allergen for screening; prospective defaults to
        /// false.
        /// </summary>
        ScreenAllergen ToScreenAllergen(bool prospective = false);
    }

    /// <summary>
    /// IHasEquivalentPackageDrug tells you if the concept in question has EquivalentPackageDrugs
    /// </summary>
    public interface IHasEquivalentPackageDrug {
        bool HasEquivalentPackagedDrugs { get; }
    }

    /// <summary>
    /// If an object returns this interface, then it returns its ingredients via the GetIngredients() method
    /// </summary>
    public interface IHasIngredients {
        Ingredient[] GetIngredients();
    }

    /// <summary>
    /// Should be extended by any class that has Packaged Drugs
    /// </summary>
    public interface IHasPackagedDrug {
        bool HasPackagedDrugs { get; }
    }

    /// <summary>
    /// If an object has this interface, you can determine if that object (Drug) is a
    /// medical device
    /// </summary>
    public interface IMedicalDevice {
        /// <summary>
        /// If true, thie object is a medical device
        /// </summary>
        bool IsMedicalDevice { get; }
    }

    /// <summary>
    /// Search criteria that limit monitor or schedule results to the given states.
    /// </summary>
    internal interface IMonitorScheduleStateSearch {
        List<GALRITIXStateCode> States { get; set; }
    }

    /// <summary>
    /// Allows an object to return its drug name type code
    /// </summary>
    public interface INameTypeCode {
        DrugNameTypeCode NameTypeCode { get; }
    }

    /// <summary>
    /// Allow an object to return a value indicating whether it is a
    /// "single ingredient". Typically relevant for IFDBDrugConcept.
    /// </summary>
    public interface ISingleIngredient {
        bool IsSingleIngredient { get; }
    }

    /// <summary>
    /// IStatusCode has one data element, the status code of the Drug
    /// </summary>
    public interface IStatusCode {
        StatusCodeDrug StatusCode { get; }
    }

    /// <summary>
    /// Enumeration of Condition as Stored Query Option - Defining a Decease Condition at its root or third child levels
    /// </summary>
    public enum MedicalConditionDurationCode {
        /// <summary>
        /// The duration is not relevant
        /// </summary>
        NotApplicable,
        /// <summary>
        /// This condition is an acute disease condition
        /// </summary>
        Acute,
        /// <summary>
        /// This condition is a chronic disease condition
        /// </summary>
        Chronic,
        /// <summary>
        /// This condition can be an acute and/or a chronic disease condition
        /// </summary>
        Both
    }

    /// <summary>
    /// Enumeration of Condition constants
    /// </summary>
    public enum MedicalConditionStatusCode {
        /// <summary>
        /// This condition is an active condition
        /// </summary>
        Live,
        /// <summary>
        /// This condition has been replaced
        /// </summary>
        Replaced,
        /// <summary>
        /// This condition has been retired
        /// </summary>
        Retired
    }

    /// <summary>
    /// This enumeration is used in the DIF3 query and is used to indicate how to query for a particular drug and the existence of a
    /// schedule or monitor where date(s) are included in the criteria
    /// </summary>
    public enum ScheduleOrMonitorDateSearchType {
        /// <summary>
        /// The current date falls within the schedules/monitors specified time frame, meaning you can add the drug(s) to a patient
        /// that has the schedule or monitor to be returned. Essentially, the schedule/monitor is active
        /// </summary>
        ActiveWithin,
        /// <summary>
        /// Return all schedules/monitors that start within the current day and sometime in the future.
        /// </summary>
        StartsWithin
    }
}
