using System;

using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Core.Interoperability;

namespace BrimeDex.DIF4.Screening {
    /// <summary>
    /// Patient profile for screening. ID, creatinine level, gestational age and hepatic level can
    /// be set; the other members are read-only.
    /// </summary>
    public interface IProfile {
        string ID { get; set; }

        PatientAge            Age                { get; }
        ScreenAllergen[]      Allergens          { get; }
        PatientBodySurfaceArea BSA                { get; }
        ScreenCondition[]     Conditions         { get; }
        ScreenDrug[]          Drugs              { get; }
        PatientWeight         Weight             { get; }

        CreatinineClearanceLevel CreatinineLevel    { get; set; }
        PatientGestationalAge    GestationalAge     { get; set; }
        HepaticLevel             HepaticLevel       { get; set; }
    }

    public interface IScreenResult  {
        /// <summary>
        /// Drugs that took part in producing this result.
        /// </summary>
        ScreenDrug[]     GetDrugs();
        Multistring ScreenMessage { get; }
    }

    /// <summary>
    /// Any allergen concept that should be allowed to be used in Screening should implement this interface
    /// </summary>
    public interface IScreenableAllergen : IUnivIDObject, IComparable {
        FDBHL7ObjectIdentifierType HL7ObjectIdentifierType { get; }
    }

    /// <summary>
    /// Any condition concept that should be allowed to be used in Screening should implement this interface
    /// </summary>
    public interface IScreenableCondition : IUnivIDObject {
    }

    /// <summary>
    /// Any IFDBDrugConcept that should be allowed to be used in Screening should implement this interface
    /// </summary>
    public interface IScreenableDrug : IFDBDrugConcept, IUnivIDObject, IComparable {
        /// <summary>
        /// Clinical ids of the drug used for matching during screening.
        /// </summary>
        UnivIDSet GetClinicalIds();
        DrugDrugLink[] GetDrugDrugLinks();
        /// <summary>
        /// Links to inactive drug-drug interactions, kept apart from the active links.
        /// </summary>
        DrugDrugLink[] GetDrugDrugInactiveLinks();
    }
}
