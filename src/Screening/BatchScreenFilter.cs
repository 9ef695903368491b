/*
 * Collects which screening kinds to run, as string keys, normally the constants declared here.
 * AddScreenType keeps each key at most once, in insertion order. Code in the same assembly reads
 * the list back through GetScreeningToPerform.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrimeDex.DIF4.Screening {
	public class BatchScreenFilter {
		public static readonly String DrugDrug = "DRUG_DRUG";
		public static readonly String DrugFood = "DRUG_FOOD";
		public static readonly String DrugAllergy = "DRUG_ALLERGY";
		public static readonly String Lactation = "LACTATION";
		public static readonly String Pediatric = "PEDIATRIC";
		public static readonly String Geriatric = "GERIATRIC";
		public static readonly String Pregnancy = "PREGNANCY";
		public static readonly String DuplicateTherapy = "DUPLICATE_THERAPY";
		public static readonly String SideEffect = "SIDE_EFFECT";
		public static readonly String DrugDisease = "DRUG_DISEASE_CONTRAINDICATIONS";
        public static readonly String Dosing = "DOSING";
        public static readonly String AcetaminophenDailyMax = "ACETAMINOPHEN_DAILY_MAX";
        public static readonly String MorphineEquivalentDose = "MORPHINE_EQUIVALENT_DOSE";

		private List<String> screeningToPerform = new List<String>();

		/// <summary>
		/// Contains uses ordinary case-sensitive string equality, so "drug_drug" would be stored as
		/// a separate entry from DrugDrug.
		/// </summary>
		public void AddScreenType(String screenType) {
			if (!screeningToPerform.Contains(screenType)) {
				screeningToPerform.Add(screenType);
			}
		}

		/// <summary>
		/// Removing a key that was never added does nothing.
		/// </summary>
		public void RemoveScreenType(String screenType) {
			if (screeningToPerform.Contains(screenType)) {
				screeningToPerform.Remove(screenType);
			}
		}

        /// <summary>
        /// Returns the live list, not a copy, so changes made through it affect later add and
        /// remove checks.
        /// </summary>
        internal List<String> GetScreeningToPerform() {
            return screeningToPerform;
        }
	}
}
