/*
 * Gathers the outcome of screening one profile. It holds an error map keyed by string, one list
 * per screening kind filled through internal setters, a dose result set, and single acetaminophen
 * and morphine-equivalent results. The public getters hand out array copies of the lists, while
 * the setters store the passed list reference directly. GetAllResults flattens everything into one
 * IScreenResult array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BrimeDex.DIF4.Screening.MedicarePartD;
using BrimeDex.DIF4.Screening.Dosing;

namespace BrimeDex.DIF4.Screening {
	public class BatchScreenResult {
		/// <summary>
		/// Created empty and never reassigned here; callers record failures by adding entries to
		/// the dictionary returned from ErrorList.
		/// </summary>
		private Dictionary<String, Exception> errorList = new Dictionary<String, Exception>();
		private GALRITIXProfile profile = null;
		
		private List<DrugDrugScreenResult> ddimResults = new List<DrugDrugScreenResult>();
		private List<DrugFoodScreenResult> dfimResults = new List<DrugFoodScreenResult>();
		private List<DrugAllergyScreenResult> damResults = new List<DrugAllergyScreenResult>();
		private List<PediatricScreenResult> pediResults = new List<PediatricScreenResult>();
		private List<GeriatricScreenResult> geriResults = new List<GeriatricScreenResult>();
		private List<LactationScreenResult> lactResults = new List<LactationScreenResult>();
		private List<PregnancyScreenResult> pregResults = new List<PregnancyScreenResult>();
		private List<DuplicateTherapyScreenResult> dupResults = new List<DuplicateTherapyScreenResult>();
		private List<SideEffectScreenResult> sideResults = new List<SideEffectScreenResult>();
		private List<DrugDiseaseScreenResult> drugDiseaseResults = new List<DrugDiseaseScreenResult>();
        /// <summary>
        /// These three stay null until their setters are called, so the matching getters return
        /// null until then.
        /// </summary>
        private DoseScreenResultsSet doseScreenResults = null;
        private AcetaminophenDailyMaxResult acetaminophenResult = null;
        private MorphineEquivalentDoseResult morphineResult = null;

        /// <summary>
        /// True once ErrorList holds at least one entry; an empty map reads as no errors.
        /// </summary>
        public Boolean HasErrors {
			get {
                if (errorList != null && (errorList.Count()>0)) {
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Returns the live dictionary, so entries that callers add show up in HasErrors.
		/// </summary>
		public Dictionary<String, Exception> ErrorList {
			get { return errorList; }
		}
		public GALRITIXProfile Profile
		{
			get { return profile; }
			set { profile = value; }
		}

		/// <summary>
		/// ToArray copies the list on every read. Changing the returned array leaves the stored
		/// results untouched, and each call allocates a new array.
		/// </summary>
		public DrugDrugScreenResult[] DrugDrugScreenResults {
			get { return ddimResults.ToArray(); }
		}

		/// <summary>
		/// Stores the caller's list by reference, so later changes to that list show up in the
		/// getter. The list must not be null, since the getter calls ToArray on it.
		/// </summary>
		internal void SetDrugDrugScreenResults(List<DrugDrugScreenResult> results) {
			ddimResults = results;
		}

		public DrugFoodScreenResult[] DrugFoodScreenResults {
			get { return dfimResults.ToArray(); }
		}

		internal void SetDrugFoodScreenResults(List<DrugFoodScreenResult> results) {
			dfimResults = results;
		}

		public DrugAllergyScreenResult[] DrugAllergyScreenResults {
			get { return damResults.ToArray(); }
		}

		internal void SetDrugAllergyScreenResults(List<DrugAllergyScreenResult> results) {
			damResults = results;
		}
		public PediatricScreenResult[] PediatricScreenResults {
			get { return pediResults.ToArray(); }
		}

		internal void SetPediatricScreenResults(List<PediatricScreenResult> results) {
			pediResults = results;
		}

		public GeriatricScreenResult[] GeriatricScreenResults {
			get { return geriResults.ToArray(); }
		}

		internal void SetGeriatricScreenResults(List<GeriatricScreenResult> results) {
			geriResults = results;
		}

		public LactationScreenResult[] LactationScreenResults {
			get { return lactResults.ToArray(); }
		}

		internal void SetLactationScreenResults(List<LactationScreenResult> results) {
			lactResults = results;
		}

		public PregnancyScreenResult[] PregnancyScreenResults {
			get { return pregResults.ToArray(); }
		}

		internal void SetPregnancyScreenResults(List<PregnancyScreenResult> results) {
			pregResults = results;
		}

		public DuplicateTherapyScreenResult[] DuplicateTherapyScreenResults {
			get { return dupResults.ToArray(); }
		}

		internal void SetDuplicateTherapyScreenResults(List<DuplicateTherapyScreenResult> results) {
			dupResults = results;
		}

		public SideEffectScreenResult[] SideEffectScreenResults {
			get { return sideResults.ToArray(); }
		}

		internal void SetSideEffectScreenResults(List<SideEffectScreenResult> results) {
			sideResults = results;
		}

		public DrugDiseaseScreenResult[] DrugDiseaseScreenResults {
			get { return drugDiseaseResults.ToArray(); }
		}

		internal void SetDrugDiseaseScreenResults(List<DrugDiseaseScreenResult> results) {
			drugDiseaseResults = results;
		}

		public DoseScreenResultsSet DoseScreenResults {
			get { return doseScreenResults; }
		}

		internal void SetDoseScreenResults(DoseScreenResultsSet results) {
			doseScreenResults = results;
		}

        public AcetaminophenDailyMaxResult AcetaminophenDailyMaxResult {
            get { return acetaminophenResult; }
        }

        internal void SetAcetaminophenDailyMaxResults(AcetaminophenDailyMaxResult results) {
            acetaminophenResult = results;
        }

        public MorphineEquivalentDoseResult MorphineEquivalentDoseResult {
            get { return morphineResult; }
        }

        internal void SetMorphineEquivalentDoseResults(MorphineEquivalentDoseResult results) {
            morphineResult = results;
        }

		/// <summary>
		/// Builds a fresh array on each call, in a fixed order: drug-drug, drug-food, drug-allergy,
		/// pediatric, geriatric, lactation, pregnancy, duplicate therapy, side effect,
		/// drug-disease, each dose result, then acetaminophen and morphine. For example, two
		/// drug-drug results, one pregnancy result and an acetaminophen result give a four-item
		/// array, with the drug-drug items first and acetaminophen last.
		/// </summary>
		public IScreenResult[] GetAllResults() {
			List<IScreenResult> all = new List<IScreenResult>();

			// Each list property is read twice here, once for the check and once for the loop, and
			// each read makes its own copy.
			if (DrugDrugScreenResults != null) {
				foreach (DrugDrugScreenResult res in DrugDrugScreenResults) {
					all.Add(res);
				}
			}
			if (DrugFoodScreenResults != null) {
				foreach (DrugFoodScreenResult res in DrugFoodScreenResults) {
					all.Add(res);
				}
			}
			if (DrugAllergyScreenResults != null) {
				foreach (DrugAllergyScreenResult res in DrugAllergyScreenResults) {
					all.Add(res);
				}
			}
			if (PediatricScreenResults != null) {
				foreach (PediatricScreenResult res in PediatricScreenResults) {
					all.Add(res);
				}
			}
			if (GeriatricScreenResults != null) {
				foreach (GeriatricScreenResult res in GeriatricScreenResults) {
					all.Add(res);
				}
			}
			if (LactationScreenResults != null) {
				foreach (LactationScreenResult res in LactationScreenResults) {
					all.Add(res);
				}
			}
			if (PregnancyScreenResults != null) {
				foreach (PregnancyScreenResult res in PregnancyScreenResults) {
					all.Add(res);
				}
			}
			if (DuplicateTherapyScreenResults != null) {
				foreach (DuplicateTherapyScreenResult res in DuplicateTherapyScreenResults) {
					all.Add(res);
				}
			}
			if (SideEffectScreenResults != null) {
				foreach (SideEffectScreenResult res in SideEffectScreenResults) {
					all.Add(res);
				}
			}
			if (DrugDiseaseScreenResults != null) {
				foreach (DrugDiseaseScreenResult res in DrugDiseaseScreenResults) {
					all.Add(res);
				}
			}
			if (DoseScreenResults != null) {
				// The foreach casts each item of the set to DoseScreenResults as it enumerates.
				foreach (DoseScreenResults res in DoseScreenResults) {
					all.Add(res);
				}
			}
            // The single results are added only when set, so with nothing stored the method
            // returns an empty array.
            if (AcetaminophenDailyMaxResult != null) {
                all.Add(AcetaminophenDailyMaxResult);
            }
            if (MorphineEquivalentDoseResult != null) {
                all.Add(MorphineEquivalentDoseResult);
            }

			return all.ToArray();
		}
	}
}
