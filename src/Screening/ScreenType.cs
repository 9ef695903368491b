using System;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Descriptor class for the possible screen types. This is also responsible for
    /// providing methods and properties to support our screening modules.
    /// </summary>
    public class ScreenType
    {
        /// <summary>
        /// DrugDrug screening module type.
        /// </summary>
        public static readonly ScreenType DrugDrug = new ScreenType("DrugDrug", "Drug Drug Screening Module");

        /// <summary>
        /// DrugFood screening module type.
        /// </summary>
        public static readonly ScreenType DrugFood = new ScreenType("DrugFood", "Drug Food Screening Module");

        /// <summary>
        /// DrugAllergy screening module type.
        /// </summary>
        public static readonly ScreenType DrugAllergy = new ScreenType("DrugAllergy", "Drug Allergy Screening Module");

        /// <summary>
        /// Lactation screening module type.
        /// </summary>
        public static readonly ScreenType Lactation = new ScreenType("Lactation", "Lactation Screening Module");

        /// <summary>
        /// Pediatric screening module type.
        /// </summary>
        public static readonly ScreenType Pediatric = new ScreenType("Pediatric", "Pediatric Screening Module");

        /// <summary>
        /// Geriatric screening module type.
        /// </summary>
        public static readonly ScreenType Geriatric = new ScreenType("Geriatric", "Geriatric Screening Module");

        /// <summary>
        /// Pregnancy screening module type.
        /// </summary>
        public static readonly ScreenType Pregnancy = new ScreenType("Pregnancy", "Pregnancy Screening Module");

        /// <summary>
        /// Duplicate Therapy screening module type.
        /// </summary>
        public static readonly ScreenType DuplicateTherapy = new ScreenType("Duplicate Therapy", "Duplicate Therapy Screening Module");

        /// <summary>
        /// Side Effect screening module type.
        /// </summary>
        public static readonly ScreenType SideEffect = new ScreenType("SideEffect", "Side Effect Screening Module");

        /// <summary>
        /// Drug Disease screening module type.
        /// </summary>
        public static readonly ScreenType DrugDisease = new ScreenType("DrugDisease", "Drug Disease Contraindications Screening Module");

        /// <summary>
        /// Acetaminophen Daily Max screening module type.
        /// </summary>
        public static readonly ScreenType AcetaminophenDailyMax = new ScreenType("AcetaminophenDailyMax", "Acetaminophen Daily Max Screening Module");

        /// <summary>
        /// Morphine Equivalent Dose screening module type.
        /// </summary>
        public static readonly ScreenType MorphineEquivalentDose = new ScreenType("MorphineEquivalentDose", "Morphine Equivalent Dose Screening Module");
        
        /// <summary>
        /// Used for internal indexing in the GetAll()
        /// </summary>
        private static ScreenType[] screenTypes = new ScreenType[] { DrugDrug, DrugFood, DrugAllergy, Lactation, Pediatric, Geriatric, Pregnancy, DuplicateTherapy, SideEffect, DrugDisease, AcetaminophenDailyMax, MorphineEquivalentDose };

        /// <summary>
        /// The constructor is private, so the twelve static fields are the only instances.
        /// Reference equality is therefore sufficient to compare them. Note that DuplicateTherapy's
        /// type string contains a space, unlike the others.
        /// </summary>
        private string type;
        private string description;

        /// <summary>
        /// Create a new screening type.
        /// </summary>
        /// <param name="type">A short string designating the Screening Module.</param>
        /// <param name="description">A friendly name for the Screening Module.</param>
        private ScreenType(string type, string description)
        {
            this.type = type;
            this.description = description;
        }

        /// <summary>
        /// Obtains an array of ScreeningTypes.
        /// </summary>
        /// <returns>An array of all valid ScreeningTypes.</returns>
        public static ScreenType[] GetAll()
        {
            // Returns the shared static array itself. Any element a caller changes affects every
            // later caller.
            return screenTypes;
        }

        #region Object Members

        /// <summary>
        /// A friendly description regarding a screening module.
        /// </summary>
        /// <returns>A friendly name for this screening module.</returns>
        public override string ToString()
        {
            // Returns the friendly description, not the short type string.
            return description;
        }

        #endregion
    }
}
