using System;
using System.Collections.Generic;
using System.Linq;

using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Dosing;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Represents a concrete implementation of the IProfile interface, providing access to mutable patient profile parameters
    /// </summary>
    [Serializable()]
    public class GALRITIXProfile : IProfile
    {
        private List<ScreenDrug> screenDrugs;
        private List<ScreenAllergen> allergensList;
        private List<ScreenCondition> conditionsList;
        private string _id;


        private void initalizeLists()
        {
            screenDrugs = new List<ScreenDrug>();
            allergensList = new List<ScreenAllergen>();
            conditionsList = new List<ScreenCondition>();
        }

        //private methoud to handle legacy support for constructor that still supports BSA as a decimal.  will convert to measured amount type
        private GALRITIXProfile(   
            PatientAge age = null,
            PatientBodySurfaceArea bsa = null,
            PatientWeight weight = null,
            ScreenDrug[] drugs = null,
            ScreenAllergen[] allergens = null,
            ScreenCondition[] conditions = null,
            string customIdentifier = null
            )
        {
            // These null checks are no-ops; each parameter is assigned as it is.
            Age = age == null ? null : age;
            // Only null gets a new GUID here. The public constructor and the ID setter also
            // replace empty and whitespace IDs.
            _id = customIdentifier == null ? System.Guid.NewGuid().ToString() : customIdentifier;
            BSA = bsa == null ? null : bsa;
            Weight = weight == null ? null : weight;
            // The input arrays are copied, so later changes to the caller's arrays do not affect
            // the profile.
            screenDrugs = drugs == null ? new List<ScreenDrug>() : new List<ScreenDrug>(drugs);
            allergensList = allergens == null ? new List<ScreenAllergen>() : new List<ScreenAllergen>(allergens);
            conditionsList = conditions == null ? new List<ScreenCondition>() : new List<ScreenCondition>(conditions);
        }

       

        /// <summary>
        /// Default constructor for a patient screen profile.  Populates ID as a GUID
        /// </summary>
        public GALRITIXProfile() : this(String.Empty) { }

        /// <summary>
        /// Constructor for a patient screen profile.  Populates ID from argument, or as a GUID if argument is null, empty, or space.
        /// </summary>
        /// <param name="customID">Custom ID to be assigned to instance</param>
        public GALRITIXProfile(string customID)
        {
            // Every public construction path ends up here, so ID is never null, empty or
            // whitespace.
            _id = string.IsNullOrWhiteSpace(customID) ? System.Guid.NewGuid().ToString() : customID;
            initalizeLists();
        }

        /// <summary>
        /// This constructor is for legacy support of the constructor argument of the patient BSA.  New implementations should not use this constructor.  This takes a BSA as a decimal, and converts it to the
        /// a PatientBodySurfaceArea instance with units set as Square Meters
        /// </summary>
        /// <param name="age">PatientAge instance</param>
        /// <param name="BSA">BSA as a decimal, assumes units are meters square</param>
        /// <param name="weight">PatientWeight instance. To express weight in metric units, use PatientWeight.GetInstance(double weightAmount, BrimeDex.APIShared.Content.UnitOfMeasure.Gram);</param>
        /// <param name="drugs">List of ScreenDrugs associated with the Profile</param>
        /// <param name="allergens">List of ScreenAllergens associated with the Profile</param>
        /// <param name="conditions">List of ScreenConditions associated with the Profile</param>
        /// <param name="customIdentifier">Optional custom ID</param>
        [Obsolete("This constructor should not be used for new implementations. Instead, use GALRITIXProfile(customID) or GALRITIXProfile().")]
        public GALRITIXProfile(
            PatientAge age,
            decimal BSA,
            MeasuredAmount weight = null,
            ScreenDrug[] drugs = null,
            ScreenAllergen[] allergens = null,
            ScreenCondition[] conditions = null,
            string customIdentifier = null
            )
            : this(
                  age,
                  new PatientBodySurfaceArea(BSA, APIShared.Content.UnitOfMeasure.MeterSquared),
                  weight == null ? null : new PatientWeight( weight.Amount, weight.Unit ),
                  drugs, allergens, conditions, customIdentifier
                  )
        {
        }

        /// <summary>
        /// Gets or sets the gestational age at birth of the patient
        /// </summary>
        public PatientGestationalAge GestationalAge { get; set; }

        /// <summary>
        /// Gets or sets the Creatinine Level associated with the Profile
        /// </summary>
        public CreatinineClearanceLevel CreatinineLevel { get; set; }

        /// <summary>
        /// Gets or sets the Hepatic Level associated with the Profile
        /// </summary>
        public HepaticLevel HepaticLevel { get; set; }

        /// <summary>
        /// Gets or sets custom identifier for the instance
        /// </summary>
        public string ID { get { return _id; } set { _id = string.IsNullOrWhiteSpace(value) ? System.Guid.NewGuid().ToString() : value; } }

        /// <summary>
        /// Gets or sets the patient age for the Profile to be screened
        /// </summary>
        public PatientAge Age { get; set; }

        /// <summary>
        /// Allergens to be included in screening
        /// </summary>
        /// <value> List of ScreenAllergens associated with the Profile</value>
        public ScreenAllergen[] Allergens
        { 
            // Each call returns a new array copy. Changes to that array do not reach the profile;
            // use the Add methods instead.
            get 
            { 
                return allergensList.ToArray();
            }
        }

        /// <summary>
        /// The body surface area associated with the instance
        /// </summary>
        public PatientBodySurfaceArea BSA { get; set; }

        /// <summary>
        /// Conditions to be included in screening.  Allows conditions that indicate disease or clinical signs to be included in screening.  This can also indicate whether the indication for use of a therapy is an on-label indication or
        /// whether a duplicate use of a therapy is for an on-label indication.   Only health risk conditions (found in the FDBMK.PATIENT_CONDITION table) that have condition codes and/or field descriptions that are populated will be
        /// included in screening profiles in the DIF4.Screening methods.
        /// </summary>
        /// <value> List of ScreenConditions associated with the Profile</value>
        public ScreenCondition[] Conditions 
        { 
            get 
            {
                return conditionsList.ToArray();
            }
        }

        /// <summary>
        /// Drugs to be included in screening
        /// </summary>
        /// <value> List of ScreenDrugs associated with the Profile</value>
        public ScreenDrug[] Drugs 
        { 
            get
            {
                return screenDrugs.ToArray();
            }
        }

        /// <summary>
        /// The Weight associated with the instance
        /// </summary>
        public PatientWeight Weight {get; set; }

        /// <summary>
        /// Add a ScreenAllergen to the Profile
        /// </summary>
        /// <param name="allergen">ScreenAllergen to be added</param>
        public void AddAllergen(ScreenAllergen allergen)
        {
            // Null arguments are ignored, not rejected. A null element inside an array overload is
            // still added.
            if( allergen == null ) return;

            allergensList.Add(allergen);
        }

        /// <summary>
        /// Add a set of ScreenAllergens to the Profile
        /// </summary>
        /// <param name="allergens"></param>
        public void AddAllergen(ScreenAllergen[] allergens)
        {
            if (allergens == null) return;

            allergensList.AddRange(allergens);
        }

        /// <summary>
        /// Add a ScreenCondition to the Profile
        /// </summary>
        /// <param name="condition">ScreenCondition to be added</param>
        public void AddCondition(ScreenCondition condition)
        {
            if (condition == null) return;

            conditionsList.Add(condition);
        }

        /// <summary>
        /// Add a set of ScreenConditions to the Profile
        /// </summary>
        /// <param name="conditions"></param>
        public void AddCondition(ScreenCondition[] conditions)
        {
            if (conditions == null) return;

            conditionsList.AddRange(conditions);
        }

        /// <summary>
        /// Add a ScreenDrug to the Profile
        /// </summary>
        /// <param name="drug">ScreenDrug to be added</param>
        public void AddDrug(ScreenDrug drug)
        {
            if (drug == null) return;

            screenDrugs.Add(drug);
        }

        /// <summary>
        /// Add a set of ScreenDrugs to the Profile
        /// </summary>
        /// <param name="drugs"></param>
        public void AddDrug(ScreenDrug[] drugs)
        {
            if (drugs == null) return;

            screenDrugs.AddRange(drugs);
        }


        /// <summary>
        /// Profile class object String
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // ID is always non-null because of the constructors and the setter, so the fallback
            // branch is not reached.
            if (ID != null)
            {
                return ID;
            }
            else
            {
                return int.MinValue.ToString();
            }
        }

        /// <summary>
        /// Clones an IProfile instance to an GALRITIXProfile instance.
        /// </summary>
        /// <param name="profile">Any implmentation of IProfile</param>
        /// <param name="copyProfileDrugs">If True, adds the ScodeDrugs from the IProfile to the new FBProfile</param>
        /// <param name="copyProfileAllergens">If True, adds the ScreenAllergen from the IProfile to the new FBProfile</param>
        /// <param name="copyProfileConditions">If True, adds the ScreenCondition from the IProfile to the new FBProfile</param>
        /// <returns>FBProfile instance with all profile parameters copied from IProfile.  Null if IProfile is null.</returns>
        public static GALRITIXProfile CopyTo(IProfile profile, bool copyProfileDrugs = true, bool copyProfileAllergens = true, bool copyProfileConditions = true)
        {
            if (profile == null)
                return null;

            // The default constructor gives the copy its own GUID first. The ID assignment below
            // replaces it, unless the source ID is null or whitespace.
            GALRITIXProfile cp = new GALRITIXProfile();

            // Age, BSA, Weight, GestationalAge and the levels are shared references, not copies.
            cp.ID = profile.ID != null ? profile.ID : null;
            cp.Age = profile.Age == null ? null : profile.Age;
            cp.GestationalAge = profile.GestationalAge;
            cp.BSA = profile.BSA == null ? null : profile.BSA; 
            cp.Weight = profile.Weight == null ? null : profile.Weight;
            cp.CreatinineLevel = profile.CreatinineLevel != null ? profile.CreatinineLevel : null;
            cp.HepaticLevel = profile.HepaticLevel != null ? profile.HepaticLevel : null;

            // Items are copied one at a time through the Add methods, so null elements in the
            // source are dropped.
            if (profile.Drugs != null && copyProfileDrugs)
            {
                foreach (ScreenDrug drug in profile.Drugs)
                    cp.AddDrug(drug);
            }

            if (profile.Allergens != null && copyProfileAllergens)
            {
                foreach (ScreenAllergen allergen in profile.Allergens)
                    cp.AddAllergen(allergen);
            }

            if (profile.Conditions != null && copyProfileConditions)
            {
                foreach (ScreenCondition condition in profile.Conditions)
                    cp.AddCondition(condition);
            }

            return cp;
        }
    }
}
