/*
 * Screens each prospective drug on its own against a patient profile and sorts the drugs into pass
 * and fail groups for each enabled screen type. Compare makes a new copy of the profile for every
 * drug, adds that drug, and runs the allergy, drug/drug, duplicate therapy and disease screens
 * that the filter's Do flags switch on. Every screen result is pooled per screen type, and
 * missing-data cases are recorded in a keyed error dictionary. The properties read these lists
 * back as arrays, either per screen or merged into drugs passing all screens and drugs failing
 * any.
 */
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Class of results for CompareProspective by adding individual drugs
    /// </summary>
    [Serializable]
    public sealed class CompareProspectiveResult
    {
        private static readonly object locker = new object();

        #region fields
        /// <summary>
        /// Each screen type has one pass list and one fail list. Within one screen, a drug lands in
        /// exactly one of the two, and only when that screen actually ran for it.
        /// </summary>
        List<ScreenDrug> _drugAllergy_DrugsThatPass = new List<ScreenDrug>();
        List<ScreenDrug> _drugAllergy_DrugsThatFail = new List<ScreenDrug>();

        List<ScreenDrug> _drugDrug_DrugsThatPass = new List<ScreenDrug>();
        List<ScreenDrug> _drugDrug_DrugsThatFail = new List<ScreenDrug>();

        List<ScreenDrug> _drugDisease_DrugsThatPass = new List<ScreenDrug>();
        List<ScreenDrug> _drugDisease_DrugsThatFail = new List<ScreenDrug>();

        List<ScreenDrug> _duplicateTherapy_DrugsThatPass = new List<ScreenDrug>();
        List<ScreenDrug> _duplicateTherapy_DrugsThatFail = new List<ScreenDrug>();

        /// <summary>
        /// Raw screen results for all prospective drugs are pooled here. No entry records which
        /// prospective drug produced it.
        /// </summary>
        List<DrugDrugScreenResult> _drugDrugScreenResults = new List<DrugDrugScreenResult>();
        List<DrugAllergyScreenResult> _drugAllergyScreenResults = new List<DrugAllergyScreenResult>();
        List<DuplicateTherapyScreenResult> _duplicateTherapyScreenResults = new List<DuplicateTherapyScreenResult>();
        List<DrugDiseaseScreenResult> _drugDiseaseScreenResults = new List<DrugDiseaseScreenResult>();

        /// <summary>
        /// Error entries are keyed by a fixed name such as "NO_SCREEN_DRUGS_FOUND", so each kind of
        /// problem appears at most once however many drugs hit it.
        /// </summary>
        Dictionary<String, Exception> _errorList = new Dictionary<String, Exception>();
        #endregion fields
        #region methods
        /// <summary>
        /// Fills a new result object in one pass over prospectiveDrugs. The order is copy profile,
        /// add drug, then run the enabled screens in turn.
        /// </summary>
        internal static CompareProspectiveResult Compare(IProfile profile, List<ScreenDrug> prospectiveDrugs,
            CompareProspectiveFilter filter)
        {
            CompareProspectiveResult retVal = new CompareProspectiveResult();

            // A null profile, drug list or filter yields an empty result with no error entries, so
            // HasErrors is false in that case.
            if ((profile == null) || (prospectiveDrugs == null) || (filter == null))
            {
                return retVal;
            }

            GALRITIXProfile copyOfProfile = null;
            // An empty profile drug list only records an error; the loop below still runs and
            // screens each prospective drug.
            if (profile.Drugs == null || profile.Drugs.Length == 0)
            {
                if (!retVal.ErrorList.ContainsKey("NO_SCREEN_DRUGS_FOUND"))
                {
                    retVal.ErrorList.Add("NO_SCREEN_DRUGS_FOUND",
                        new ArgumentException("No screen drugs were found in the profile"));
                }
            }

            // The list is known to be non-null at this point, so this only catches an empty list.
            // The loop below then does nothing and the result holds just this error.
            if (prospectiveDrugs == null || prospectiveDrugs.Count == 0)
            {
                if (!retVal.ErrorList.ContainsKey("NO_PROSPECTIVE_SCREEN_DRUGS_FOUND"))
                {
                    retVal.ErrorList.Add("NO_PROSPECTIVE_SCREEN_DRUGS_FOUND", new ArgumentException("No prospective screen drugs were found"));
                }
            }

            // Each drug is screened against the profile's own entries plus itself, never together
            // with the other prospective drugs.
            foreach (ScreenDrug drug in prospectiveDrugs)
            {
                DrugAllergyScreenResult[] currDrugAllergyResult = null;
                DrugDrugScreenResult[] currDrugDrugResult = null;
                DrugDiseaseScreenResult[] currDrugDiseaseResult = null;
                DuplicateTherapyScreenResult[] currDuplicateTherpayResult = null;

                // The copy is rebuilt from the caller's profile on every iteration and the drug is
                // added to that copy, not to profile.
                copyOfProfile = GALRITIXProfile.CopyTo(profile, true, true, true);

                copyOfProfile.AddDrug(drug);

                #region Do screening
                // Each screen runs only when its Do flag is set. Screens whose flag is off leave
                // the drug in neither the pass nor the fail list for that screen.
                if (filter.DoDrugAllergyScreening)
                {
                    // Without allergens the allergy screen is skipped for this drug, so the drug
                    // joins neither allergy list.
                    if (copyOfProfile.Allergens == null ||
                       copyOfProfile.Allergens.Length == 0)
                    {
                        // This check repeats for every prospective drug, and the ContainsKey guard
                        // keeps Dictionary.Add from throwing on the second drug with the same
                        // problem.
                        if (!retVal.ErrorList.ContainsKey("NO_SCREEN_ALLERGENS_FOUND"))
                        {
                            retVal.ErrorList.Add("NO_SCREEN_ALLERGENS_FOUND",
                                new ArgumentException("No screen allergens were found in the profile"));
                        }
                    }
                    else
                    {
                        currDrugAllergyResult = Screening.DrugAllergyScreen(copyOfProfile,
                            true, filter.DrugAllergyDoInactiveScreening);

                        // Any returned result, whatever its severity, counts as a failure.
                        // Severity filtering is left to the screen call through the filter values
                        // it is given.
                        if (currDrugAllergyResult.Length > 0)
                        {
                            retVal._drugAllergyScreenResults.AddRange(currDrugAllergyResult);
                            retVal._drugAllergy_DrugsThatFail.Add(drug);
                        }
                        else
                        {
                            retVal._drugAllergy_DrugsThatPass.Add(drug);
                        }
                    }
                }

                // The drug/drug and duplicate therapy screens have no precondition check here and
                // run whenever their flag is set.
                if (filter.DoDrugDrugScreening)
                {
                    currDrugDrugResult = Screening.DrugDrugScreen(copyOfProfile,
                            true,
                            filter.DrugDrugSeverityFilter,
                            filter.DrugDrugCustomSeverityCategory,
                            filter.DrugDrugCustomExclusionInclusion,
                            filter.DrugDrugDoInactiveIngredientScreening
                            );

                    // For example, with three prospective drugs where only the second produces two
                    // drug/drug results, the fail list holds the second drug, the pass list holds
                    // the other two, and the results list holds two entries.
                    if (currDrugDrugResult.Length > 0)
                    {
                        retVal._drugDrugScreenResults.AddRange(currDrugDrugResult);
                        retVal._drugDrug_DrugsThatFail.Add(drug);
                    }
                    else
                    {
                        retVal._drugDrug_DrugsThatPass.Add(drug);
                    }
                }

                if (filter.DoDuplicateTherapyScreening)
                {
                    currDuplicateTherpayResult = Screening.DuplicateTherapyScreen(copyOfProfile,
                            true,
                            filter.DuplicateTherapySourceCode,
                            filter.DuplicateTherapyCustomAllowance,
                            filter.DuplicateTherapyCustomExclusionInclusion
                            );


                    if (currDuplicateTherpayResult.Length > 0)
                    {
                        retVal._duplicateTherapyScreenResults.AddRange(currDuplicateTherpayResult);
                        retVal._duplicateTherapy_DrugsThatFail.Add(drug);
                    }
                    else
                    {
                        retVal._duplicateTherapy_DrugsThatPass.Add(drug);

                    }
                }

                // Like the allergy screen, this is skipped and logged once when the copied profile
                // has no conditions.
                if (filter.DoDrugDiseaseScreening)
                {

                    if (copyOfProfile.Conditions == null ||
                       copyOfProfile.Conditions.Length == 0)
                    {
                        if (!retVal.ErrorList.ContainsKey("NO_SCREEN_CONDITIONS_FOUND"))
                        {
                            retVal.ErrorList.Add("NO_SCREEN_CONDITIONS_FOUND",
                                new ArgumentException("No screen conditions were found in the profile"));
                        }
                    }
                    else
                    {
                        currDrugDiseaseResult = Screening.DrugDiseaseScreen(copyOfProfile,
                               true, filter.DrugDiseaseSeverityFilter, filter.DrugDiseaseProxyPredictorCodeFilter);

                        if (currDrugDiseaseResult.Length > 0)
                        {
                            retVal._drugDiseaseScreenResults.AddRange(currDrugDiseaseResult);
                            retVal._drugDisease_DrugsThatFail.Add(drug);
                        }
                        else
                        {
                            retVal._drugDisease_DrugsThatPass.Add(drug);
                        }
                    }
                }
                #endregion
            }

            // The result is returned even when errors were recorded, so callers should check
            // HasErrors.
            return retVal;
        }
        #endregion methods

        #region public properties

        #region summary groups

        /// <summary>
        /// Gets an array of drugs passing all screens
        /// </summary>
        public ScreenDrug[] DrugsThatPassAll
        {
            // A drug counts as passing all screens when it is in at least one pass list and in no
            // fail list. A drug that no screen ran on appears in neither this property nor
            // DrugsThatFail.
            get
            {
                List<ScreenDrug> drugs = new List<ScreenDrug>();
                foreach (ScreenDrug drug in _drugAllergy_DrugsThatPass)
                {
                    // Each pass list is checked against the other three fail lists. Its own fail
                    // list needs no check, because a drug never sits in both lists of one screen.
                    // The drugs.Contains check drops a drug already added from an earlier pass
                    // list.
                    if (!_duplicateTherapy_DrugsThatFail.Contains(drug) &&
                        !_drugDrug_DrugsThatFail.Contains(drug) &&
                        !_drugDisease_DrugsThatFail.Contains(drug) &&
                        !drugs.Contains(drug))
                    {
                        drugs.Add(drug);
                    }
                }

                // Example: drug A passes drug/drug but fails duplicate therapy, so A is excluded.
                // Drug B passes both, is added from the drug/drug list, and is skipped when the
                // duplicate therapy list is read.
                foreach (ScreenDrug drug in _drugDrug_DrugsThatPass)
                {
                    if (!_duplicateTherapy_DrugsThatFail.Contains(drug) &&
                       !_drugAllergy_DrugsThatFail.Contains(drug) &&
                       !_drugDisease_DrugsThatFail.Contains(drug) &&
                       !drugs.Contains(drug))
                    {
                        drugs.Add(drug);
                    }
                }

                foreach (ScreenDrug drug in _duplicateTherapy_DrugsThatPass)
                {
                    if (!_drugDrug_DrugsThatFail.Contains(drug) &&
                       !_drugAllergy_DrugsThatFail.Contains(drug) &&
                       !_drugDisease_DrugsThatFail.Contains(drug) &&
                       !drugs.Contains(drug))
                    {
                        drugs.Add(drug);
                    }
                }

                foreach (ScreenDrug drug in _drugDisease_DrugsThatPass)
                {
                    if (!_drugDrug_DrugsThatFail.Contains(drug) &&
                       !_drugAllergy_DrugsThatFail.Contains(drug) &&
                       !_duplicateTherapy_DrugsThatFail.Contains(drug) &&
                       !drugs.Contains(drug))
                    {
                        drugs.Add(drug);
                    }
                }

                // Order follows the first pass list in which each drug appears: allergy, then
                // drug/drug, duplicate therapy and disease. Matching uses ScreenDrug's own
                // equality.
                return drugs.ToArray();
            }
        }


        /// <summary>
        /// Gets an array of drugs failing any screen
        /// </summary>
        public ScreenDrug[] DrugsThatFail
        {
            // Merges the four fail lists in that same order, keeping the first occurrence of each
            // drug. A drug failing several screens is listed once.
            get
            {
                List<ScreenDrug> drugs = new List<ScreenDrug>();

                foreach (ScreenDrug drug in _drugAllergy_DrugsThatFail)
                {
                    if (!drugs.Contains(drug))
                    {
                        drugs.Add(drug);
                    }
                }

                foreach (ScreenDrug drug in _drugDrug_DrugsThatFail)
                {
                    if (!drugs.Contains(drug))
                    {
                        drugs.Add(drug);
                    }
                }

                foreach (ScreenDrug drug in _duplicateTherapy_DrugsThatFail)
                {
                    if (!drugs.Contains(drug))
                    {
                        drugs.Add(drug);
                    }
                }

                foreach (ScreenDrug drug in _drugDisease_DrugsThatFail)
                {
                    if (!drugs.Contains(drug))
                    {
                        drugs.Add(drug);
                    }
                }

                return drugs.ToArray();
            }
        }
        #endregion summary groups
        #region individual groups

        /// <summary>
        /// All drugs that pass Drug Allergy
        /// </summary>
        public ScreenDrug[] DrugAllergy_DrugsThatPass
        {
            // Each individual getter returns a new array built with ToArray, so changing the
            // returned array leaves the internal list unchanged.
            get
            {
                return _drugAllergy_DrugsThatPass.ToArray();
            }
        }

        /// <summary>
        /// All drugs that fail Drug Allergy
        /// </summary>
        public ScreenDrug[] DrugAllergy_DrugsThatFail
        {
            get
            {
                return _drugAllergy_DrugsThatFail.ToArray();
            }
        }

        /// <summary>
        /// All drugs that pass Duplicate Therapy
        /// </summary>
        public ScreenDrug[] DuplicateTherapy_DrugsThatPass
        {
            get
            {
                return _duplicateTherapy_DrugsThatPass.ToArray();
            }
        }

        /// <summary>
        /// All drugs that fail Duplicate Therapy
        /// </summary>
        public ScreenDrug[] DuplicateTherapy_DrugsThatFail
        {
            get
            {
                return _duplicateTherapy_DrugsThatFail.ToArray();
            }
        }


        /// <summary>
        /// All drugs that pass Drug/Drug
        /// </summary>
        public ScreenDrug[] DrugDrug_DrugsThatPass
        {
            get
            {
                return _drugDrug_DrugsThatPass.ToArray();
            }
        }

        /// <summary>
        /// All drugs that fail Drug/Drug
        /// </summary>
        public ScreenDrug[] DrugDrug_DrugsThatFail
        {
            get
            {
                return _drugDrug_DrugsThatFail.ToArray();
            }
        }
        
        /// <summary>
        /// All drugs that pass Drug/Disease
        /// </summary>
        public ScreenDrug[] DrugDisease_DrugsThatPass
        {
            get
            {
                return _drugDisease_DrugsThatPass.ToArray();
            }
        }

        /// <summary>
        /// All drugs that fail Drug/Disease
        /// </summary>
        public ScreenDrug[] DrugDisease_DrugsThatFail
        {
            get
            {
                return _drugDisease_DrugsThatFail.ToArray();
            }
        }
        #endregion individual groups

        #region day results
        /// <summary>
        /// Returns all results in one group
        /// </summary>
        public IScreenResult[] AllScreenResults
        {
            // Concatenates the four pooled result arrays in the order allergy, drug/drug,
            // duplicate therapy, disease. Each read builds a new array.
            get
            {
                List<IScreenResult> results = new List<IScreenResult>();
                results.AddRange(DrugAllergyScreenResults);
                results.AddRange(DrugDrugScreenResults);
                results.AddRange(DuplicateTherapyScreenResults);
                results.AddRange(DrugDiseaseScreenResults);

                return results.ToArray();
            }
        }

        /// <summary>
        /// The Drug Allergy screen results
        /// </summary>
        public DrugAllergyScreenResult[] DrugAllergyScreenResults
        {
            get
            {
                return _drugAllergyScreenResults.ToArray();
            }
        }

        /// <summary>
        /// The Drug Drug screen results
        /// </summary>
        public DrugDrugScreenResult[] DrugDrugScreenResults
        {
            get
            {
                return _drugDrugScreenResults.ToArray();
            }
        }
        /// <summary>
        /// The Duplicate Therapy screen results
        /// </summary>
        public DuplicateTherapyScreenResult[] DuplicateTherapyScreenResults
        {
            get
            {
                return _duplicateTherapyScreenResults.ToArray();
            }
        }

        /// <summary>
        /// The Drug Disease screen results
        /// </summary>
        public DrugDiseaseScreenResult[] DrugDiseaseScreenResults
        {
            get
            {
                return _drugDiseaseScreenResults.ToArray();
            }
        }
        #endregion day results
        #region errors
        /// <summary>
        /// Gets whether errors are present.
        /// Call <see cref="CompareProspectiveResult.ErrorList"/> for details on errors.
        /// </summary>
        public bool HasErrors
        {
            // True when the error dictionary holds one or more entries.
            get
            {
                if (_errorList != null &&
                    _errorList.Count() > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the errors that occurred, keyed by error name.
        /// Check the <see cref="CompareProspectiveResult.HasErrors"/> property to see if errors are present.
        /// </summary>
        public Dictionary<String, Exception> ErrorList
        {
            // Returns the live dictionary rather than a copy. Compare adds its entries through
            // this property, and callers can change it too.
            get { return _errorList; }
        }
        #endregion errors 
        #endregion public properties
    }
}
