/*
 * Runs clinical screens over a patient profile and turns the hits into typed result objects. Each
 * screen checks the profile with validateProfile and groups the profile's entries by drug ID with
 * buildDrugHash, so results can flag a product listed more than once. Hits come from one of three
 * sources: drug links, a map from clinical records to drugs built by getInteractionScreenDrugsMap,
 * or stored SQL text extended with quoted IN lists of drugs and conditions. The prospective flags
 * on drugs, allergens and conditions decide what a prospectiveOnly screen keeps. PreScreen and
 * BatchScreen queue ScreenRunner objects, run them in parallel and pool their results and errors.
 * PreScreen then splits the pooled results into one result per proposed drug.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Resources;
using System.Text;
using System.Threading.Tasks;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Screening.Dosing;
using BrimeDex.DIF4.Screening.MedicarePartD;

namespace BrimeDex.DIF4.Screening {
    /// <summary>
    /// Has only static methods and no fields, so every screen works from its arguments, the profile
    /// objects and the data layer.
    /// </summary>
    public sealed class Screening {
        /// <summary>
        /// Needs a non-null profile with drugs and a non-null allergen array. It then passes the
        /// profile, the prospective flag and the module to DoseScreenResult.GetScreenResults and
        /// wraps the returned array in a DoseScreenResultsSet.
        /// </summary>
        public static DoseScreenResultsSet DoseScreen(IProfile profile, bool prospectiveOnly, DoseModule module) {
            validateProfile(profile, true, false);
            DoseScreenResults[] resultList = DoseScreenResult.GetScreenResults(profile, prospectiveOnly, module);
            return new DoseScreenResultsSet(resultList);
        }

        /// <summary>
        /// Pairs each profile drug with each allergen from GetAllergens and compares every
        /// drug-allergy link of the drug with every link of the allergen. Equal
        /// RelatedAllergenMatchUnivID text is a hit. Hits are kept in dictHits under a drug and
        /// allergen key: a later link of the same match type joins an existing entry, and a link of
        /// another type gets a new entry. With doInactiveScreening, drugs that got no hit may still
        /// be reported when their inactive-ingredient data is missing or unresearched. All results
        /// come back in one sorted array.
        /// </summary>
        public static DrugAllergyScreenResult[] DrugAllergyScreen(IProfile profile, bool prospectiveOnly, /* Screening all types of ingredient */ bool doInactiveScreening) {
            validateProfile(profile, true, false);
            // Groups profile entries by drug ID. A list longer than one marks a product that is on
            // the profile more than once, and AddDAMHit and the inactive pass attach that list to
            // their results.
            Dictionary<UnivID, List<ScreenDrug>> drugHash = buildDrugHash(new List<ScreenDrug>(profile.Drugs));
            // dictHits holds one result per key built below. addResults records the
            // drug|allergen|match strings already placed in a result, so the same link pair is not
            // attached twice.
            Dictionary<string, DrugAllergyScreenResult> dictHits = new Dictionary<string, DrugAllergyScreenResult>();
            List<string> addResults = new List<string>();
            // Holds the drug ID strings that produced a hit or an inactive result; the inactive
            // pass skips these IDs.
            Dictionary<string, int> itemsToNotProcess = new Dictionary<string, int>();

            // z is the size of dictHits before the current drug was screened, and cnt is the
            // number of entries that drug added.
            int cnt = 0;
            int z = 0;

            // validateProfile has already thrown for an empty drug list, so in practice this
            // returns early only when the profile has no allergens.
            if (profile.Drugs.Length == 0 || profile.Allergens.Length == 0)
                return new DrugAllergyScreenResult[0];

            // go through each combination of link between drug and assigned allergens in the patient for potential DAMs
            foreach (ScreenDrug drug in profile.Drugs) {
                List<DrugAllergyLink> DAMLinks1 = drug.GetDAMLinks();

                // GetAllergens runs once per drug and builds a fresh list each time, splitting
                // concept allergens into their ingredients.
                foreach (ScreenAllergen allergy in GetAllergens(profile)) {
                    List<DrugAllergyLink> DAMLinks2 = allergy.GetDAMLinks();

                    // Every link of the drug meets every link of the allergen, so a drug with 3
                    // links and an allergen with 2 gives 6 comparisons.
                    foreach (DrugAllergyLink drugLink in DAMLinks1) {
                        foreach (DrugAllergyLink allergenLink in DAMLinks2) {
                            string allergenKey;

                            // check of the links have a single hit
                            if (drugLink.RelatedAllergenMatchUnivID.ToString().Equals(allergenLink.RelatedAllergenMatchUnivID.ToString())) {
                                // check the type of ingredient being excluded
                                if (!doInactiveScreening) {
                                    // Unless doInactiveScreening is set, a pair is dropped when
                                    // the ingredient type basis code on either side is "1".
                                    if (drugLink.IngredientTypeBasisCode.CodeValue.Equals("1") || allergenLink.IngredientTypeBasisCode.CodeValue.Equals("1")) {
                                        continue;
                                    }
                                }
                                string allergenHitKey;
                                string drugAllergenHit;
                                string startsWith;
                                // For an ingredient split from a profile allergen, the keys use
                                // the profile allergen as the displayed one and add the
                                // ingredient's ID as a third key part. Example: drug D1, profile
                                // allergen A5 split into ingredient I7, and link match M give
                                // allergenKey D1|A5|I7, startsWith D1|A5 and drugAllergenHit
                                // D1|A5|M.
                                if (allergy.HasMappedAllergen) {
                                    allergenHitKey = allergy.MappedAllergen.ID.ToString();
                                    allergenKey = drug.ID.ToString() + "|" + allergenHitKey + "|" + allergy.ID.ToString();
                                    drugAllergenHit = string.Format("{0}|{1}|{2}", drug.ID, allergy.MappedAllergen.ID.ToString(), drugLink.AllergenMatch.ID.ToString());
                                    startsWith = drug.ID.ToString() + "|" + allergy.MappedAllergen.ID.ToString();
                                }
                                else {
                                    // A plain allergen has a two-part key equal to its prefix.
                                    // Example: drug D1 and allergen A5 give allergenKey and
                                    // startsWith both as D1|A5.
                                    allergenHitKey = allergy.ID.ToString();
                                    allergenKey = drug.ID.ToString() + "|" + allergenHitKey;
                                    drugAllergenHit = string.Format("{0}|{1}|{2}", drug.ID, allergy.ID.ToString(), drugLink.AllergenMatch.ID.ToString());
                                    startsWith = drug.ID.ToString() + "|" + allergy.ID.ToString();
                                }

                                // A prefix search finds any earlier result for this drug and
                                // displayed allergen, whether that result was stored under a
                                // two-part or a three-part key. The prefix ends at a key part, so
                                // allergen 1 does not find the results of allergen 12.
                                if (dictHits.Any(x => (x.Key + "|").StartsWith(startsWith + "|"))) {
                                    // ToList takes a snapshot because AddDAMHit may add to
                                    // dictHits inside the loop. Adding to a dictionary while a
                                    // live query is enumerating it would throw.
                                    List<KeyValuePair<string, DrugAllergyScreenResult>> hits = dictHits.Where(x => (x.Key + "|").StartsWith(startsWith + "|")).ToList();

                                    foreach (KeyValuePair<string, DrugAllergyScreenResult> hit in hits) {
                                        // True when a stored result whose key text ends with this
                                        // allergen's ID has a different hit type from the current
                                        // hit. This is a plain suffix test on the key string.
                                        bool altHitTypeExists = dictHits.Any(x => x.Key.EndsWith(allergy.ID.ToString()) && !x.Value.HitType.Equals(hit.Value.HitType));
                                        // The stored result's HitType equals the UnivID type of
                                        // this link's allergen match, and no competing type exists
                                        // for this allergen. The link then joins the existing
                                        // result instead of starting a new one.
                                        if (hit.Value.HitType.Equals(drugLink.AllergenMatch.ID.UnivIDType) && !altHitTypeExists) {
                                            // addResults.Contains(drugAllergenHit) keeps the same match from being added again
                                            if (!addResults.Contains(drugAllergenHit)) {
                                                hit.Value.AddDrugAllergyLink(drugLink);
                                                addResults.Add(drugAllergenHit);
                                            }
                                        }
                                        else if (hit.Key != allergenKey && !dictHits.ContainsKey(allergenKey)) {
                                            // A hit of a different type gets its own result under
                                            // allergenKey. This happens only when that key is not
                                            // the stored hit's own key and is not yet in dictHits,
                                            // because dictHits.Add inside AddDAMHit throws on a
                                            // key that is already present.
                                            AddDAMHit(prospectiveOnly, drug, allergy, drugHash, drugLink, addResults, drugAllergenHit, dictHits, allergenKey);
                                        }
                                    }
                                }
                                else {
                                    // No earlier result exists for this drug and displayed
                                    // allergen, so the hit starts a new entry. The prospective
                                    // check inside AddDAMHit still applies.
                                    AddDAMHit(prospectiveOnly, drug, allergy, drugHash, drugLink, addResults, drugAllergenHit, dictHits, allergenKey);
                                }
                            }
                        }
                    }

                }

                // creating new hits per drug, trying to determine the drug id and the amount of allergy related Drugs
                cnt = dictHits.Count - z;
                // Example: after the first drug dictHits holds 3 entries and z becomes 3. If the
                // second drug raises the count to 5, cnt is 2 and z becomes 5.
                z += cnt;
                if (cnt > 0) {
                    // Set through the indexer, as a drug ID may be on the profile more than once.
                    itemsToNotProcess[drug.ID.ToString()] = cnt;
                }
            }

            List<DrugAllergyScreenResult> retval = new List<DrugAllergyScreenResult>();

            // With doInactiveScreening, each drug with no hit is looked up in the
            // inactive-ingredient data. A drug with no lookup record, or with a
            // PercentageProductsResearched of 0, is reported through the drug-only result
            // constructor together with its duplicate list from drugHash.
            if (doInactiveScreening) {
                foreach (ScreenDrug drug in profile.Drugs) {
                    if (!itemsToNotProcess.ContainsKey(drug.ID.ToString())) {
                        // Under prospectiveOnly, this pass considers only prospective entries.
                        if (prospectiveOnly && !drug.Prospective) {
                            continue;
                        }
                        InactiveIngredientLookup inactiveIng = InactiveIngredientLookup.getInstance(drug.ID);
                        if (inactiveIng == null) {
                            DrugAllergyScreenResult drugIncExReslt = new DrugAllergyScreenResult(drug, drugHash[drug.ID].ToList());
                            drugIncExReslt.ContainsDuplicateDrugs = drugHash[drug.ID].Count > 1;
                            retval.Add(drugIncExReslt);
                            // Marking the ID makes a later profile entry with the same ID skip
                            // this pass. The ContainsKey test above ensures that Add never meets a
                            // key that is already present.
                            itemsToNotProcess.Add(drug.ID.ToString(), 1);
                        }
                        else if (inactiveIng.PercentageProductsResearched == 0) {
                            DrugAllergyScreenResult drugIncExReslt = new DrugAllergyScreenResult(drug, drugHash[drug.ID].ToList());
                            drugIncExReslt.ContainsDuplicateDrugs = drugHash[drug.ID].Count > 1;
                            retval.Add(drugIncExReslt);
                            itemsToNotProcess.Add(drug.ID.ToString(), 1);
                        }
                    }
                }
            }

            // The inactive results are added first and the hits after them. Sort then orders the
            // whole list with the result type's default comparer, so the insertion order is not
            // kept.
            retval.AddRange(dictHits.Values);
            retval.Sort();
            return retval.ToArray();
        }

        /// <summary>
        /// Adds one new result to dictHits under allergenKey and records drugAllergenHitKey in
        /// addResults. Under prospectiveOnly nothing is added unless the drug or the allergen is
        /// prospective. The result shows the mapped profile allergen when there is one, and it
        /// lists the drug's entries from drugHash when its ID appears more than once. The caller
        /// must make sure allergenKey is not yet in dictHits, because Add throws on a key that is
        /// already present.
        /// </summary>
        private static void AddDAMHit(
            bool prospectiveOnly,
            ScreenDrug drug,
            ScreenAllergen allergy,
            Dictionary<UnivID, List<ScreenDrug>> drugHash,
            DrugAllergyLink drugLink,
            List<string> addResults,
            string drugAllergenHitKey,
            Dictionary<string, DrugAllergyScreenResult> dictHits,
            string allergenKey) {
            if (prospectiveOnly) {
                if (!drug.Prospective && !allergy.Prospective)
                    return;
            }

            // For a drug listed only once, the result gets an empty list and
            // ContainsDuplicateDrugs ends up false.
            List<ScreenDrug> screenDrugs = new List<ScreenDrug>();
            if (drugHash[drug.ID].Count > 1) {
                screenDrugs = drugHash[drug.ID];

                // code to support filtering prospective products on a profile
                if (prospectiveOnly) {
                    // When only the drug side is prospective, the result lists just the
                    // prospective entries of that drug. The filtered list replaces the full one
                    // only when it has members.
                    if (drug.Prospective && !allergy.Prospective) {
                        List<ScreenDrug> prospectiveScreenDrugs = drugHash[drug.ID].Where(x => x.Prospective == true).ToList();

                        if (prospectiveScreenDrugs != null && prospectiveScreenDrugs.Count > 0) {
                            screenDrugs = prospectiveScreenDrugs;
                        }
                    }
                }
            }

            // Need to use the Mapped Allergen UnivID and Description
            // so that the system will display Allergen(Therapeutic Class) 
            // instead of Allergen(Specific)
            ScreenAllergen mappedAllergen =
                allergy.HasMappedAllergen ?
                allergy.MappedAllergen : allergy;

            // ToList gives the result its own list instead of the list stored in drugHash.
            DrugAllergyScreenResult DamResult = new DrugAllergyScreenResult(drug, mappedAllergen, drugLink, screenDrugs.ToList());
            DamResult.ContainsDuplicateDrugs = screenDrugs.Count > 1;
            addResults.Add(drugAllergenHitKey);
            dictHits.Add(allergenKey, DamResult);
        }

        /// <summary>
        /// Splits each profile allergen whose ID resolves to the drug-concept type into one
        /// allergen per ingredient. Each ingredient allergen copies the Prospective flag and points
        /// MappedAllergen back at the profile allergen; DrugAllergyScreen uses that for its keys
        /// and AddDAMHit uses it for display. Allergens of any other kind pass through unchanged.
        /// Example: profile allergen A5 with ingredients I7 and I8 yields two entries, both mapped
        /// to A5.
        /// </summary>
        private static List<ScreenAllergen> GetAllergens(IProfile profile) {
            List<ScreenAllergen> retVal = new List<ScreenAllergen>();
            foreach (ScreenAllergen s in profile.Allergens) {
                GALRITIXDrugConceptBase allergen = s.ID.GetInstance() as GALRITIXDrugConceptBase;
                if (allergen != null) {
                    foreach (var drugconceptIngedients in allergen.GetIngredients()) {
                        ScreenAllergen ingrAlergen = drugconceptIngedients.ToScreenAllergen();
                        ingrAlergen.Prospective = s.Prospective;
                        ingrAlergen.MappedAllergen = s;
                        retVal.Add(ingrAlergen);
                    }
                }
                else {
                    retVal.Add(s);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Finds drugs that share a duplicate-therapy class beyond that class's allowance. The
        /// profile needs two or more drug entries; with fewer, an empty array is returned. A class
        /// is reported when it is the not-applicable class or holds more drugs than its allowance
        /// plus one, and results covering the same drugs are merged. When nothing is found, drugs
        /// with no DPT clinical ID are gathered into one result with no class.
        /// </summary>
        public static DuplicateTherapyScreenResult[] DuplicateTherapyScreen(IProfile profile, bool prospectiveOnly, DuplicateTherapySourceCode duplicateAllowanceSource, string customAllowanceCategory = null, CustomExclusionInclusionCategories customExclusionInclusion = null) {
            validateProfile(profile, false, false);

            // A null source code falls back to CustomWithGALRITIXDefault, so callers may omit it.
            if (duplicateAllowanceSource == null) {
                duplicateAllowanceSource = DuplicateTherapySourceCode.CustomWithGALRITIXDefault;
            }

            // In this method drugHash serves only the ContainsDuplicateDrugs flags below.
            Dictionary<UnivID, List<ScreenDrug>> drugHash = buildDrugHash(new List<ScreenDrug>(profile.Drugs));

            //build a list of screen results
            List<DuplicateTherapyScreenResult> dupScreenResults = new List<DuplicateTherapyScreenResult>();
            if (profile.Drugs.Length > 1) {
                // Maps each duplicate-therapy class ID to the profile drugs linked to it, after
                // custom inclusions and exclusions are applied.
                Dictionary<UnivID, List<ScreenDrug>> interactingDrugs = getInteractionScreenDrugsMap(profile.Drugs, DuplicateTherapyClass.UnividType, customExclusionInclusion);

                // Classes with no prospective drug are dropped. removeProfiledDrugs is left false,
                // so a kept class still lists its profiled drugs next to the prospective ones.
                if (prospectiveOnly) {
                    filterForProspectiveOnly(interactingDrugs); // no change to completely-profiled interactions
                }
                
                // exclude or not custom categories
                /*All are included in the dictionary in order to find any drugs without dup ther 
                data but still exclude if requested*/
                List<UnivID> clinicalModTosExclude = getClinicalModuleUnivIDsToExclude(customExclusionInclusion, DuplicateTherapyClass.UnividType);
                // Holds one result per class that passes the exclusion and allowance tests, before
                // results with the same drugs are merged.
                List<DuplicateTherapyScreenResult> workingList = new List<DuplicateTherapyScreenResult>();
                foreach (UnivID univID in interactingDrugs.Keys) {
                    // The key is cast to DuplicateTherapyClass, so every key in the map must
                    // resolve to that type.
                    DuplicateTherapyClass dtc = (DuplicateTherapyClass)univID.GetInstance();
                    if (!clinicalModTosExclude.Contains(dtc.ID)) {

                        // The allowance depends on the custom category and source code. A null
                        // source was already replaced above by CustomWithGALRITIXDefault.
                        int mostAppropiateAllowance = dtc.GetMostAppropiateAllowance(customAllowanceCategory, duplicateAllowanceSource);

                        // The count is of list entries, so a product listed twice counts twice.
                        // Example: allowance 0 with 2 drugs gives 2 > 1 and a result. Allowance 1
                        // with 2 drugs gives 2 > 2 and no result, so allowance 1 needs 3 drugs.
                        if (dtc.Equals(DuplicateTherapyClass.NotApplicableClass) || interactingDrugs[univID].Count > mostAppropiateAllowance + 1) {
                            DuplicateTherapyScreenResult dupTherapyResult = new DuplicateTherapyScreenResult(customAllowanceCategory, interactingDrugs[univID], dtc);

                            // set flag if drug being interacted with has duplicates (dupplicated NDCs)
                            foreach (var itemScreenDrug in interactingDrugs[univID].GroupBy(x => x.ID).Select(grp => grp.First())) {
                                if (drugHash[itemScreenDrug.ID].Count > 1) {
                                    dupTherapyResult.ContainsDuplicateDrugs = true;
                                    break;
                                }
                            }

                            workingList.Add(dupTherapyResult);
                        }
                    }
                }

                //remove dupes dup ther
                Dictionary<string, List<DuplicateTherapyScreenResult>> dupTypeLookup = new Dictionary<string, List<DuplicateTherapyScreenResult>>();
                // Results are grouped by the key that Utilities.getScreenResultDrugsKey gives
                // them. Each group then becomes a single result through the list constructor, so
                // several classes with the same key are reported once.
                foreach (DuplicateTherapyScreenResult dupTherapyResult in workingList) {
                    string key = Utilities.getScreenResultDrugsKey(dupTherapyResult);
                    List<DuplicateTherapyScreenResult> workingResultList;
                    if (dupTypeLookup.ContainsKey(key))
                        workingResultList = dupTypeLookup[key];
                    else {
                        workingResultList = new List<DuplicateTherapyScreenResult>();
                        dupTypeLookup.Add(key, workingResultList);
                    }

                    workingResultList.Add(dupTherapyResult);
                }

                foreach (string key in dupTypeLookup.Keys)
                    dupScreenResults.Add(new DuplicateTherapyScreenResult(dupTypeLookup[key]));

                // if no interactions data were found let's check for dpt in the 
                //profile that could have generic interactions
                if (dupScreenResults.Count == 0) {
                    // Fallback when no class produced a result: profile entries with no clinical
                    // ID whose text starts with the DPT prefix tested below are gathered here.
                    List<ScreenDrug> workingDrugs = new List<ScreenDrug>();
                    foreach (ScreenDrug screenDrug in profile.Drugs) {
                        bool hasDPT = false;
                        foreach (UnivID univID in screenDrug.GetClinicalIds()) {
                            if (univID.ToString().StartsWith("GALRITIX.DPT")) {
                                hasDPT = true;
                                break;
                            }
                        }

                        if (!hasDPT)
                            workingDrugs.Add(screenDrug);
                    }

                    if (workingDrugs.Count > 0) {
                        // The gathered drugs form one result with a null class. It is added even
                        // when only one drug lacks the prefix.
                        DuplicateTherapyScreenResult dupTherapyResult = new DuplicateTherapyScreenResult(customAllowanceCategory, workingDrugs, (DuplicateTherapyClass)null, true);

                        // set flag if drug being interacted with has duplicates (dupplicated NDCs)
                        foreach (ScreenDrug scrntdsingdrug in workingDrugs.Distinct()) {
                            if (drugHash[scrntdsingdrug.ID].Count > 1) {
                                dupTherapyResult.ContainsDuplicateDrugs = true;
                                break;
                            }
                        }

                        dupScreenResults.Add(dupTherapyResult);
                    }
                }
            }

            // The array is empty when the profile had fewer than two drug entries or when nothing
            // qualified.
            return dupScreenResults.ToArray();
        }

        /// <summary>
        /// True when some drug is on the list more than once.
        /// </summary>
        private static bool hasRepeatedDrug(List<ScreenDrug> drugs) {
            // Example: IDs A, A, B give 3 entries against 2 distinct IDs, so the result is true.
            // IDs A, B give 2 against 2, so it is false.
            return drugs.Count > drugs.Select(x => x.ID).Distinct().Count();
        }

        /// <summary>
        /// Copies every entry of from into into, replacing an entry with the same key.
        /// </summary>
        private static void mergeInto(Dictionary<string, string> into, Dictionary<string, string> from) {
            // Example: into {x:1} and from {x:2, y:3} leave into as {x:2, y:3}. Unlike Add, a
            // repeated key does not throw.
            foreach (KeyValuePair<string, string> pair in from)
                into[pair.Key] = pair.Value;
        }

        /// <summary>
        /// Turns one profile condition into query parts. A DXID or FDBDX condition marked replaced
        /// is followed through its replacement conditions, recursing into replacements that are
        /// themselves replaced. Each final replacement adds its quoted ID to the DXID list, maps
        /// its UnivID text to the profile condition's ID so query rows can be traced back, and
        /// records the custom description under a type-code and ID key. A condition that is not
        /// replaced adds itself. The out values start empty and hold only this condition's parts;
        /// the caller appends and merges them.
        /// </summary>
        private static ScreenCondition[] getConditionReplacements(
            ScreenCondition profileCond, 
            MedicalCondition tempCond,
            string customCondDescription,
            Dictionary<string, string> replacedConditions,
            string condsList, 
            string condsExtList,
            Dictionary<string, string> customConditionDescriptions,
            out Dictionary<string, string> customConditionDescriptionsReturn,
            out Dictionary<string, string> replacedConditionsReturn,
            out string condsListReturn,
            out string condsExtListReturn) {
            ScreenCondition[] retValue = null;

            customConditionDescriptionsReturn = new Dictionary<string, string>();
            replacedConditionsReturn = new Dictionary<string, string>();
            condsListReturn = string.Empty;
            condsExtListReturn = string.Empty;

            // Only DXID and FDBDX conditions are followed through replacements. Conditions of any
            // other type go to the external clause in the final else.
            if (tempCond.MedicalConditionIDType.Equals(MedicalConditionIDType.DXID) ||
                tempCond.MedicalConditionIDType.Equals(MedicalConditionIDType.FDBDX)) {
                if (tempCond.IsReplaced) {
                    foreach (MedicalCondition replacement in tempCond.GetReplacementMedicalConditions()) {
                        if (replacement.IsReplaced) {
                            // What the recursive call returns is merged into what this level
                            // gathered for earlier replacements.
                            Dictionary<string, string> descriptionsReturn, replacementsReturn;
                            string listReturn, extListReturn;
                            // Example: profile condition 100 is replaced by 200 and 300, and 300
                            // is replaced by 400. First 200 adds '200', then the recursion for 300
                            // returns '400', so condsListReturn becomes '200','400', and both 200
                            // and 400 map back to condition 100.
                            retValue = getConditionReplacements(
                                profileCond, 
                                replacement, 
                                customCondDescription,
                                replacedConditions,
                                condsList, 
                                condsExtList,
                                customConditionDescriptions,
                                out descriptionsReturn,
                                out replacementsReturn,
                                out listReturn,
                                out extListReturn);
                            mergeInto(customConditionDescriptionsReturn, descriptionsReturn);
                            mergeInto(replacedConditionsReturn, replacementsReturn);
                            condsListReturn += listReturn;
                            condsExtListReturn += extListReturn;
                        }
                        else {
                            // The custom description is keyed by the replacement's type code and
                            // ID, so rows for the replacement show the profile condition's text.
                            if (customCondDescription != null && customCondDescription != string.Empty) {
                                customConditionDescriptionsReturn.Add(replacement.MedicalConditionIDType.CodeValue + "-" + replacement.ID.ID, customCondDescription);
                            }

                            replacedConditionsReturn.Add(replacement.ID.ToString(), profileCond.ID.ToString());
                            // escapeSqlValue doubles each single quote, so an ID containing a
                            // quote stays inside its quoted literal. Every entry ends with a
                            // comma, which the caller trims after the last one.
                            condsListReturn = condsListReturn + "'" + escapeSqlValue(replacement.ID.ID) + "',";
                        }
                    }
                }
                else {
                    // A condition that is not replaced records its own custom description and puts
                    // its own ID in the list.
                    if (customCondDescription != null && customCondDescription != string.Empty) {
                        customConditionDescriptionsReturn.Add(tempCond.MedicalConditionIDType.CodeValue + "-" + tempCond.ID.ID, customCondDescription);
                    }

                    if (tempCond.MedicalConditionIDType.Equals(MedicalConditionIDType.DXID) ||
                        tempCond.MedicalConditionIDType.Equals(MedicalConditionIDType.FDBDX)) {
                        condsListReturn = condsListReturn + "'" + escapeSqlValue(tempCond.ID.ID) + "',";
                    }
                    else {
                        condsExtListReturn = condsExtListReturn + "(f.vocabid='" + escapeSqlValue(tempCond.ID.ID) + "' and f.vocabtypeid='" + escapeSqlValue(tempCond.MedicalConditionIDType.CodeValue) + "') or ";
                    }
                }
            }
            else {
                // The custom description is keyed the same way as for replacements, using the
                // condition's own type code and ID.
                if (customCondDescription != null && customCondDescription != string.Empty) {
                    customConditionDescriptionsReturn.Add(tempCond.MedicalConditionIDType.CodeValue + "-" + tempCond.ID.ID, customCondDescription);
                }

                if (tempCond.MedicalConditionIDType.Equals(MedicalConditionIDType.DXID) ||
                    tempCond.MedicalConditionIDType.Equals(MedicalConditionIDType.FDBDX)) {
                    condsListReturn = condsListReturn + "'" + escapeSqlValue(tempCond.ID.ID) + "',";
                }
                else {
                    // Other ID types are matched by vocabulary ID and vocabulary type. Each clause
                    // ends with " or ", which the caller trims after the last one. Example: type T
                    // and ID 12 give (f.vocabid='12' and f.vocabtypeid='T') or .
                    condsExtListReturn = condsExtListReturn + "(f.vocabid='" + escapeSqlValue(tempCond.ID.ID) + "' and f.vocabtypeid='" + escapeSqlValue(tempCond.MedicalConditionIDType.CodeValue) + "') or ";
                }
            }

            return retValue;
        }

        /// <summary>
        /// Reports side effects recorded for profile drugs that relate to profile conditions. A
        /// packaged drug is screened through its dispensable generic, and replacementDrugs maps
        /// each generic back to the packaged drug. getConditionReplacements turns the conditions
        /// into a quoted DXID list and an external vocabulary clause, and each feeds its own query
        /// with optional severity and frequency filters. Every returned row is traced back to a
        /// profile drug and condition, and it becomes a SideEffectScreenResult unless the
        /// prospective test drops it.
        /// </summary>
        public static SideEffectScreenResult[] SideEffectScreen(IProfile profile, bool prospectiveOnly, SideEffectSeverityCode severityFilter = null, SideEffectFrequencyCode frequencyFilter = null) {
            validateProfile(profile, true, false);
            Dictionary<UnivID, List<ScreenDrug>> drugHash = buildDrugHash(new List<ScreenDrug>(profile.Drugs));
            List<SideEffectScreenResult> sideEffectScreenResults = new List<SideEffectScreenResult>();
            // Maps a generic's UnivID text to the ID of the first packaged profile drug that was
            // replaced by it.
            Dictionary<string, string> replacementDrugs = new Dictionary<string, string>();
            string severityFilterList = string.Empty;
            string frequencyFilterList = string.Empty;
            string drugsList = string.Empty;
            string conditionsList = string.Empty;
            string conditionsExtList = string.Empty;
            // customIndividualConditionDescriptions maps type-code and ID keys to custom text.
            // replacedConditionsReturn maps a replacement condition's UnivID text to its profile
            // condition's. conditionsHash and drugsHash index profile items by UnivID text and
            // keep the first entry for a repeated ID.
            Dictionary<string, string> customIndividualConditionDescriptions = new Dictionary<string, string>();
            Dictionary<string, string> replacedConditionsReturn = new Dictionary<string, string>();
            Dictionary<string, ScreenCondition> conditionsHash = new Dictionary<string, ScreenCondition>();
            Dictionary<string, ScreenDrug> drugsHash = new Dictionary<string, ScreenDrug>();

            List<SideEffectSeverityCode> severityNames = new List<SideEffectSeverityCode>();
            List<SideEffectFrequencyCode> frequencyNames = new List<SideEffectFrequencyCode>();
            // getFilterBySingleCode turns the single filter code into a list of codes, which is
            // then written as a quoted, comma-separated list. Example: codes A, B, C give 'A',
            // 'B', 'C', and a single code gives 'A'.
            if (severityFilter != null) {
                severityNames.AddRange(SideEffectSeverityCode.getFilterBySingleCode(severityFilter));
                for (int i = 0; i <= severityNames.Count - 1; i++) {
                    if (i < severityNames.Count - 1) {
                        severityFilterList = severityFilterList + "'" + severityNames[i].CodeValue + "', ";
                    }
                    else {
                        severityFilterList = severityFilterList + "'" + severityNames[i].CodeValue + "'";
                    }
                }
            }

            // Frequency codes are joined the same way, but without a space after each comma.
            if (frequencyFilter != null) {
                frequencyNames.AddRange(SideEffectFrequencyCode.getFilterBySingleCode(frequencyFilter));
                for (int i = 0; i <= frequencyNames.Count - 1; i++) {
                    if (i < frequencyNames.Count - 1) {
                        frequencyFilterList = frequencyFilterList + "'" + frequencyNames[i].CodeValue + "',";
                    }
                    else {
                        frequencyFilterList = frequencyFilterList + "'" + frequencyNames[i].CodeValue + "'";
                    }
                }
            }

            List<ScreenDrug> drugs = new List<ScreenDrug>();
            // Each entry is indexed in drugsHash under its own ID, while a packaged drug is
            // replaced by its dispensable generic in the query list. If two packaged drugs share a
            // generic, replacementDrugs keeps the first packaged ID and the generic is listed
            // twice.
            for (int i = 0; i <= profile.Drugs.Length - 1; i++) {
                if (!drugsHash.ContainsKey(profile.Drugs[i].ID.ToString())) {
                    drugsHash.Add(profile.Drugs[i].ID.ToString(), profile.Drugs[i]);
                }
                IUnivIDObject univObject = profile.Drugs[i].GetUnivIDObject();
                if (univObject is PackagedDrug) {
                    ScreenDrug replacementDrug = ScreenDrug.GetInstanceX((univObject as PackagedDrug).DispensableGeneric);
                    drugs.Add(replacementDrug);
                    if (!replacementDrugs.ContainsKey(replacementDrug.ID.ToString())) {
                        replacementDrugs.Add(replacementDrug.ID.ToString(), univObject.ID.ID.ToString());
                    }
                }
                else {
                    drugs.Add(profile.Drugs[i]);
                }
            }
            ScreenDrug[] arrayDrugs = drugs.ToArray();
            if (arrayDrugs.Length != 0) {
                // Example: drug IDs A and B give 'A','B' once the trailing comma is trimmed.
                for (int i = 0; i <= arrayDrugs.Length - 1; i++) {
                    drugsList = drugsList + "'" + escapeSqlValue(arrayDrugs[i].ID.ToString()) + "',";
                }
                if (drugsList.EndsWith(",")) {
                    drugsList = drugsList.TrimEnd(',');
                }
            }

            if (profile.Conditions.Length != 0) {
                for (int i = 0; i <= profile.Conditions.Length - 1; i++) {
                    // A DXID condition whose integer ID is 8269 is left out of both lists. Every
                    // other condition is indexed and expanded.
                    if (!profile.Conditions[i].ConditionType.Equals(MedicalConditionIDType.DXID) || profile.Conditions[i].ID.IDAsInt != 8269) {
                        if (!conditionsHash.ContainsKey(profile.Conditions[i].ID.ToString())) {
                            conditionsHash.Add(profile.Conditions[i].ID.ToString(), profile.Conditions[i]);
                        }

                        MedicalCondition tempCond = MedicalCondition.GetInstance(profile.Conditions[i].ID);
                        string customCondDescription = profile.Conditions[i].CustomDescription;
                        Dictionary<string, string> tempCustomIndividualConditionDescriptionsReturn = new Dictionary<string, string>();
                        Dictionary<string, string> tempCondReplacementsReturn = new Dictionary<string, string>();
                        string tempCondsList = string.Empty;
                        string tempCondsExtList = string.Empty;

                        getConditionReplacements(
                                profile.Conditions[i],
                                tempCond,
                                customCondDescription,
                                replacedConditionsReturn,
                                conditionsList,
                                conditionsExtList,
                                customIndividualConditionDescriptions,
                                out tempCustomIndividualConditionDescriptionsReturn,
                                out tempCondReplacementsReturn,
                                out tempCondsList,
                                out tempCondsExtList);

                        conditionsList += tempCondsList;
                        conditionsExtList += tempCondsExtList;

                        // Merged, so the entries of every condition remain for the lookups below.
                        mergeInto(replacedConditionsReturn, tempCondReplacementsReturn);
                        mergeInto(customIndividualConditionDescriptions, tempCustomIndividualConditionDescriptionsReturn);
                    }
                }
                // Example: '200','400', becomes '200','400'.
                if (conditionsList.EndsWith(",")) {
                    conditionsList = conditionsList.TrimEnd(',');
                }

                if (drugsList.EndsWith(",")) {
                    drugsList = drugsList.TrimEnd(',');
                }

                // Removing the last four characters strips the final " or " and keeps the closing
                // parenthesis. Example: (a) or (b) or  becomes (a) or (b).
                if (conditionsExtList.EndsWith(") or ")) {
                    conditionsExtList = conditionsExtList.Substring(0, (conditionsExtList.Length - " or ".Length));
                }
            }

            // These are fixed column positions in the rows returned by the side-effect queries,
            // and they must match the column order of the stored query text. The reads below show
            // how each column is used; for example, column 12 is read as the condition ID.
            int screenResultConditionTherapeuticExtRowIndex = 9;
            int screenFrequencyCodeRowIndex = 11;
            int screenResultDrugRowIndex = 12;
            int screenResultDrugTypeRowIndex = 13;
            int screenResultConditionExtIDRowIndex = 15;
            int screenResultDrugDescRowIndex = 16;

            // There is no query without a drug list. The DXID query and the external query run
            // independently, each only when its condition list is not empty.
            if (drugsList.Length > 0) {
                if (conditionsList.Length > 0) {
                    ScreenDrug drug = null;
                    SideEffectRecord sefr = null;
                    MedicalConditionNavigationCode mcnc = null;

                    // The stored base text is extended with and-clauses, so it must end where a
                    // further condition can follow. The filter clauses are added only when a
                    // filter was given.
                    string sqlCode = Utilities.GetSQLText("GetSideEffectScreening_BaseSQL");
                    sqlCode = sqlCode + " and a.dxid IN (" + conditionsList + ") "; // side effects related to specific medical conditions
                    sqlCode = sqlCode + "and b.drugunivid IN (" + drugsList + ") ";
                    if (severityFilter != null) {
                        sqlCode = sqlCode + "and c.severitylevelcode IN (" + severityFilterList + ") ";
                    }
                    if (frequencyFilter != null) {
                        sqlCode = sqlCode + "and c.frequencycode IN (" + frequencyFilterList + ")";
                    }
                    sqlCode += " order by a.dxid, c.sequencenumber";

                    // The DataTable is disposed when the using block ends, after every row has
                    // been turned into a result.
                    using (System.Data.DataTable resultSet = DataConnectionDIF4.GetInstance().ExecuteSQL("GetSideEffectScreenResults", sqlCode)) {
                        // These columns are made writable and widened so SetField can store the
                        // condition type code (up to 25 characters) and the drug description (up
                        // to 150) in the rows before SideEffectRecord reads them.
                        resultSet.Columns[screenResultDrugTypeRowIndex].ReadOnly = false;
                        resultSet.Columns[screenResultDrugTypeRowIndex].MaxLength = 25;

                        resultSet.Columns[screenResultDrugDescRowIndex].ReadOnly = false;
                        resultSet.Columns[screenResultDrugDescRowIndex].MaxLength = 150;

                        foreach (System.Data.DataRow row in resultSet.Rows) {
                            ScreenCondition cond = null;
                            string customDescription = string.Empty;
                            // Column 12 is read as the condition ID, and column 15 as the drug's
                            // UnivID text.
                            string conditionID = Utils.GetString(row, screenResultDrugRowIndex);

                            string conditionTypeID = MedicalConditionIDType.DXID.CodeValue; //Map all results to DXID.
                            string drugUnivID = Utils.GetString(row, screenResultConditionExtIDRowIndex);

                            bool found = false;
                            bool prosFound = false;

                            //Add new logic to have the Custom Text display, where applicable.
                            if (customIndividualConditionDescriptions.ContainsKey(conditionTypeID + "-" + conditionID)) {
                                customDescription = customIndividualConditionDescriptions[conditionTypeID + "-" + conditionID];
                            }

                            // The condition's UnivID is rebuilt from the DXID type code, a dash
                            // and the ID, which is the form the lookups use. A profile condition
                            // is found either directly or, when the row is for a replacement,
                            // through replacedConditionsReturn. Otherwise a new ScreenCondition is
                            // built from the ID.
                            UnivID tempUnivID = new UnivID(UnivIDDomain.GALRITIX, UnivIDType.GetInstance("MEDCON"), MedicalConditionIDType.DXID.CodeValue + "-" + conditionID);
                            if (conditionsHash.ContainsKey(tempUnivID.ToString())) {
                                cond = conditionsHash[tempUnivID.ToString()];
                            }
                            else {
                                if (replacedConditionsReturn.ContainsKey(tempUnivID.ToString())) {
                                    string tempProfileCondID = replacedConditionsReturn[tempUnivID.ToString()];
                                    if (conditionsHash.ContainsKey(tempProfileCondID)) {
                                        cond = conditionsHash[tempProfileCondID];
                                    }
                                }

                                if (cond == null)
                                    cond = ScreenCondition.GetInstanceX((IScreenableCondition)tempUnivID.GetInstance());
                            }

                            MedicalCondition medCond = MedicalCondition.GetInstanceX(Utils.GetString(row, screenResultConditionTherapeuticExtRowIndex), MedicalConditionIDType.DXID);
                            UnivID sideEffectDrugUnivID = new UnivID(drugUnivID);
                            // A row for a drug screened under its own ID finds its profile entry
                            // in drugsHash.
                            if (drugsHash.ContainsKey(sideEffectDrugUnivID.ToString())) {
                                drug = drugsHash[sideEffectDrugUnivID.ToString()];
                            }

                            // A row for a replacement generic is traced back to the packaged
                            // profile drug, and the row's description column gets the packaged
                            // drug's description. Otherwise the column gets the profile drug's own
                            // description.
                            if (replacementDrugs.ContainsKey(sideEffectDrugUnivID.ToString())) {
                                PackagedDrug pkgedDrugMatch = PackagedDrug.GetInstance(replacementDrugs[sideEffectDrugUnivID.ToString()]);
                                drug = drugsHash[pkgedDrugMatch.ID.ToString()];
                                row.SetField<Multistring>(screenResultDrugDescRowIndex, pkgedDrugMatch.Description);
                            }
                            else {
                                row.SetField<string>(screenResultDrugDescRowIndex, drug.Description.ToString());
                            }

                            // Replaces drug with the first profile entry that has its ID and notes
                            // whether any entry with that ID is prospective. The loop stops once
                            // both are known.
                            foreach (ScreenDrug d in profile.Drugs) {
                                if (found == false) {
                                    if (d.ID.Equals(drug.ID)) {
                                        drug = d;
                                        found = true;
                                    }
                                }
                                if (prosFound == false) {
                                    if (d.Prospective && d.ID.Equals(drug.ID)) {
                                        prosFound = true;
                                        if (found == true) 
                                            break;
                                    }
                                }
                                if (prosFound == true) {
                                    if (found == true) 
                                        break;
                                }
                            }

                            // The row's type column is overwritten with the condition's type code
                            // before SideEffectRecord reads the row.
                            row.SetField<string>(screenResultDrugTypeRowIndex, cond.ConditionType.CodeValue);
                            sefr = new SideEffectRecord(row);
                            if (drug == null) {
                                throw new Exception("ScreenDrug is null prior to creating SideEffectScreenResult.");
                            }

                            // Column 11 supplies the navigation code.
                            mcnc = MedicalConditionNavigationCode.GetInstance(Utils.GetString(row, screenFrequencyCodeRowIndex));

                            // Under prospectiveOnly, a row is kept only when some entry of the
                            // drug is prospective or the condition is prospective.
                            if (prospectiveOnly == false || prosFound == true || cond.Prospective) {
                                List<ScreenDrug> screenDrugs = drugHash[drug.ID];
                                // For a drug listed more than once, prospectiveOnly together with
                                // a non-prospective condition narrows the list to the prospective
                                // entries. When none is prospective, the list falls back to all
                                // entries.
                                if (drugHash[drug.ID].Count > 1) {
                                    // code to support filtering prospective products on a profile
                                    if (prospectiveOnly == true) {
                                        if (cond.Prospective == false) {
                                            screenDrugs = screenDrugs.Where(x => x.Prospective == true).ToList();
                                            if (screenDrugs == null || screenDrugs.Count == 0) {
                                                screenDrugs = drugHash[drug.ID];
                                            }
                                        }
                                    }
                                }

                                SideEffectScreenResult sideEffectScreenResult = new SideEffectScreenResult(drug, cond, sefr, mcnc, customDescription, screenDrugs.ToList());
                                // The flag is true when the result lists more than one entry for
                                // its drug.
                                if (screenDrugs != null) {
                                    sideEffectScreenResult.ContainsDuplicateDrugs = screenDrugs.Count > 1;
                                }

                                sideEffectScreenResults.Add(sideEffectScreenResult);
                            }
                        }
                    }
                }

                // The external query reads the condition type from column 13 of each row instead
                // of fixing it to DXID. A condition not on the profile is built new, with no
                // replacement lookup.
                if (conditionsExtList.Length > 0) {
                    ScreenDrug drug = null;
                    ScreenCondition cond = null;
                    SideEffectRecord sefr = null;
                    MedicalConditionNavigationCode mcnc = null;

                    string sqlCode = Utilities.GetSQLText("GetSideEffectExtScreening_BaseSQL");
                    sqlCode = sqlCode + " and (" + conditionsExtList + ") "; // side effects related to specific medical conditions
                    sqlCode = sqlCode + "and b.drugunivid IN (" + drugsList + ") ";

                    if (severityFilter != null) {
                        sqlCode = sqlCode + "and c.severitylevelcode IN (" + severityFilterList + ") ";
                    }

                    if (frequencyFilter != null) {
                        sqlCode = sqlCode + "and c.frequencycode IN (" + frequencyFilterList + ")";
                    }

                    sqlCode += " order by a.vocabid, a.vocabtypeid, c.sequencenumber";

                    // The table is disposed in the finally block below, so it is released even
                    // when a row throws.
                    System.Data.DataTable resultSet = DataConnectionDIF4.GetInstance().ExecuteSQL("GetSideEffectScreenResults", sqlCode);
                    try {
                        // Only the description column is written in this loop, so only that column
                        // is made writable.
                        resultSet.Columns[screenResultDrugDescRowIndex].ReadOnly = false;
                        resultSet.Columns[screenResultDrugDescRowIndex].MaxLength = 150;

                        foreach (System.Data.DataRow row in resultSet.Rows) {
                            string customDescription = string.Empty;
                            string conditionID = Utils.GetString(row, screenResultDrugRowIndex);

                            string conditionTypeID = Utils.GetString(row, screenResultDrugTypeRowIndex);
                            string drugUnivID = Utils.GetString(row, screenResultConditionExtIDRowIndex);

                            bool found = false;
                            bool prosFound = false;

                            //Add new logic to have the Custom Text display, where applicable.
                            if (customIndividualConditionDescriptions.ContainsKey(conditionTypeID + "-" + conditionID)) {
                                customDescription = customIndividualConditionDescriptions[conditionTypeID + "-" + conditionID];
                            }

                            UnivID tempUnivID = new UnivID(UnivIDDomain.GALRITIX, UnivIDType.GetInstance("MEDCON"), conditionTypeID + "-" + conditionID);

                            if (conditionsHash.ContainsKey(tempUnivID.ToString())) {
                                cond = conditionsHash[tempUnivID.ToString()];
                            }
                            else {
                                cond = ScreenCondition.GetInstanceX((IScreenableCondition)tempUnivID.GetInstance());
                            }

                            MedicalCondition medCond = MedicalCondition.GetInstanceX(Utils.GetString(row, screenResultConditionTherapeuticExtRowIndex), MedicalConditionIDType.DXID);

                            UnivID sideEffectDrugUnivID = new UnivID(drugUnivID);
                            if (drugsHash.ContainsKey(sideEffectDrugUnivID.ToString())) {
                                drug = drugsHash[sideEffectDrugUnivID.ToString()];
                            }

                            if (replacementDrugs.ContainsKey(sideEffectDrugUnivID.ToString())) {
                                PackagedDrug pkgedDrugMatch = PackagedDrug.GetInstance(replacementDrugs[sideEffectDrugUnivID.ToString()]);
                                drug = drugsHash[pkgedDrugMatch.ID.ToString()];
                                row.SetField<Multistring>(screenResultDrugDescRowIndex, pkgedDrugMatch.Description);
                            }
                            else {
                                row.SetField<string>(screenResultDrugDescRowIndex, drug.Description.ToString());
                            }

                            foreach (ScreenDrug d in profile.Drugs) {
                                if (found == false) {
                                    if (d.ID.Equals(drug.ID)) {
                                        drug = d;
                                        found = true;
                                    }
                                }
                                if (prosFound == false) {
                                    if (d.Prospective && d.ID.Equals(drug.ID)) {
                                        prosFound = true;
                                        if (found == true)
                                            break;
                                    }
                                }
                                if (prosFound == true) {
                                    if (found == true)
                                        break;
                                }
                            }

                            if (drug == null) {
                                throw new Exception("ScreenDrug is null prior to creating SideEffectScreenResult.");
                            }

                            sefr = new SideEffectRecord(row);
                            mcnc = MedicalConditionNavigationCode.GetInstance(Utils.GetString(row, screenFrequencyCodeRowIndex));

                            if (prospectiveOnly == false || prosFound == true || cond.Prospective) {
                                List<ScreenDrug> screenDrugs = drugHash[drug.ID];
                                if (drugHash[drug.ID].Count > 1) {
                                    // code to support filtering prospective products on a profile
                                    if (prospectiveOnly == true) {
                                        if (cond.Prospective == false) {
                                            screenDrugs = screenDrugs.Where(x => x.Prospective == true).ToList();
                                            if (screenDrugs == null || screenDrugs.Count == 0) {
                                                screenDrugs = drugHash[drug.ID];
                                            }
                                        }
                                    }
                                }

                                SideEffectScreenResult sideEffectScreenResult = new SideEffectScreenResult(drug, cond, sefr, mcnc, customDescription, screenDrugs.ToList());
                                if (screenDrugs != null) {
                                    sideEffectScreenResult.ContainsDuplicateDrugs = screenDrugs.Count > 1;
                                }

                                sideEffectScreenResults.Add(sideEffectScreenResult);
                            }
                        }
                    }
                    finally {
                        if (resultSet != null)
                            resultSet.Dispose();
                    }
                }
            }

            return sideEffectScreenResults.ToArray();
        }

        /// <summary>
        /// Reports contraindications between profile drugs and profile conditions in up to three
        /// queries: one over the DXID list, one over the external vocabulary clause, and, when
        /// proxyPredictorCodeFilter is given, a proxy query for drugs that no earlier row named.
        /// Packaged drugs are screened as their dispensable generics and traced back through
        /// replacementDrugs. Rows are compared within the same condition, drug description and
        /// severity: a row is reported when its navigation code is "01", or when no "01" row exists
        /// for that combination. Proxy results carry an indication drug, an indication condition
        /// and the contraindicated drug.
        /// </summary>
        public static DrugDiseaseScreenResult[] DrugDiseaseScreen(IProfile profile, bool prospectiveOnly, DrugDiseaseSeverityCode severityFilter = null, IndicationProxyPredictorCode proxyPredictorCodeFilter = null) {
            Dictionary<string, string> replacementDrugs = new Dictionary<string, string>();
            string severityFilterList = string.Empty;
            string proxyPredictorCodesNameList = string.Empty;
            string drugsList = string.Empty;
            string conditionsList = string.Empty;
            string conditionsExtList = string.Empty;
            Dictionary<string, string> customIndividualConditionDescriptions = new Dictionary<string, string>();
            Dictionary<string, string> replacedConditionsReturn = new Dictionary<string, string>();
            List<DrugDiseaseSeverityCode> severityNames = new List<DrugDiseaseSeverityCode>();
            List<IndicationProxyPredictorCode> proxyPredictorCodeNames = new List<IndicationProxyPredictorCode>();
            List<ScreenDrug> originalDrugList = new List<ScreenDrug>();
            List<DrugDiseaseScreenResult> ddScreenResults = new List<DrugDiseaseScreenResult>();
            validateProfile(profile, true, false);
            ScreenDrug[] profileDrugsList;
            Dictionary<UnivID, List<ScreenDrug>> drugHash = buildDrugHash(new List<ScreenDrug>(profile.Drugs));
            // Unlike in the side-effect screen, the list is assigned directly from
            // getFilterBySingleCode and joined with plain commas.
            if (severityFilter != null) {
                severityNames = DrugDiseaseSeverityCode.getFilterBySingleCode(severityFilter);
                for (int i = 0; i <= severityNames.Count - 1; i++) {
                    if (i < severityNames.Count - 1) {
                        severityFilterList = severityFilterList + "'" + severityNames[i].CodeValue + "',";
                    }
                    else {
                        severityFilterList = severityFilterList + "'" + severityNames[i].CodeValue + "'";
                    }
                }
            }
            // Predictor codes are joined the same way. This list is used only by the proxy query.
            if (proxyPredictorCodeFilter != null) {
                proxyPredictorCodeNames = IndicationProxyPredictorCode.getFilterBySingleCode(proxyPredictorCodeFilter);
                for (int i = 0; i <= proxyPredictorCodeNames.Count - 1; i++) {
                    if (i < proxyPredictorCodeNames.Count - 1) {
                        proxyPredictorCodesNameList = proxyPredictorCodesNameList + "'" + proxyPredictorCodeNames[i].CodeValue + "',";
                    }
                    else {
                        proxyPredictorCodesNameList = proxyPredictorCodesNameList + "'" + proxyPredictorCodeNames[i].CodeValue + "'";
                    }
                }
            }
            // The replacement generic keeps the packaged drug's Prospective flag.
            List<ScreenDrug> drugs = new List<ScreenDrug>();
            for (int i = 0; i <= profile.Drugs.Length - 1; i++) {
                IUnivIDObject univObject = profile.Drugs[i].GetUnivIDObject();
                if (univObject is PackagedDrug) {
                    ScreenDrug replacementDrug = ScreenDrug.GetInstanceX((univObject as PackagedDrug).DispensableGeneric, profile.Drugs[i].Prospective);
                    drugs.Add(replacementDrug);
                    if (!replacementDrugs.ContainsKey(replacementDrug.ID.ToString())) {
                        replacementDrugs.Add(replacementDrug.ID.ToString(), univObject.ID.ID.ToString());
                    }
                }
                else {
                    drugs.Add(profile.Drugs[i]);
                }
            }
            profileDrugsList = drugs.ToArray();
            // Starts as every screened drug. Each row of the first two queries removes its drug,
            // and the drugs left over are the ones the proxy query asks about.
            originalDrugList = new List<ScreenDrug>(profileDrugsList);

            // start building all the related lists.
            if (profileDrugsList.Length != 0) {

                // Example: generics G1 and G2 give 'G1','G2' once the trailing comma is trimmed.
                for (int i = 0; i <= profileDrugsList.Length - 1; i++) { drugsList = drugsList + "'" + escapeSqlValue(profileDrugsList[i].ID.ToString()) + "',"; }
                if (drugsList.EndsWith(",")) { drugsList = drugsList.TrimEnd(','); }
            }
            if (profile.Conditions.Length != 0) {
                for (int i = 0; i <= profile.Conditions.Length - 1; i++) {
                    // The same exclusion of DXID 8269 as in SideEffectScreen applies here.
                    if (!profile.Conditions[i].ConditionType.Equals(MedicalConditionIDType.DXID) || profile.Conditions[i].ID.IDAsInt != 8269) {
                        MedicalCondition tempCond = MedicalCondition.GetInstance(profile.Conditions[i].ID);
                        string customCondDescription = profile.Conditions[i].CustomDescription;

                        Dictionary<string, string> customIndividualConditionDescriptionsReturn2 = new Dictionary<string, string>();
                        Dictionary<string, string> replacedConditionsReturn2 = new Dictionary<string, string>();
                        string condsListReturn = string.Empty;
                        string condsExtListReturn = string.Empty;

                        getConditionReplacements(
                                profile.Conditions[i],
                                tempCond,
                                customCondDescription,
                                replacedConditionsReturn,
                                conditionsList,
                                conditionsExtList,
                                customIndividualConditionDescriptions,
                                out customIndividualConditionDescriptionsReturn2,
                                out replacedConditionsReturn2,
                                out condsListReturn,
                                out condsExtListReturn);

                        conditionsList += condsListReturn;
                        conditionsExtList += condsExtListReturn;

                        mergeInto(replacedConditionsReturn, replacedConditionsReturn2);
                        mergeInto(customIndividualConditionDescriptions, customIndividualConditionDescriptionsReturn2);
                    }
                }
                if (conditionsList.EndsWith(",")) { conditionsList = conditionsList.TrimEnd(','); }

                if (conditionsExtList.EndsWith(") or ")) {
                    conditionsExtList = conditionsExtList.Substring(0, (conditionsExtList.Length - " or ".Length));
                }
            }
            // These are column positions in the drug-disease rows, and as in the side-effect
            // screen they must match the stored query text. The reads below show each column's
            // use; for example, column 11 is read as the drug's UnivID.
            int screenResultConditionTherapeuticExtRowIndex = 5;
            int screenResultDrugRowIndex = 7;
            int ScreenResultConditionTherapeuticDxtIDCodeRowIndex = 8;
            int screenResultDDXTRowIndex = 9;
            int screenResultConditionExtIDRowIndex = 11;
            int screenResultDrugUnivIDRowIndex = 12;
            int screenResultDrugDescRowIndex = 14;
            int screenResultCondTypeRowIndex = 15;

            if (drugsList.Length > 0) {
                if (conditionsList.Length > 0) {
                    string sqlCode = Utilities.GetSQLText("GetDrugDiseaseScreening_BaseSQL");
                    sqlCode = sqlCode + " and a.dxid IN (" + conditionsList + ") ";
                    sqlCode = sqlCode + "and b.drugunivid IN (" + drugsList + ") ";
                    if (severityFilter != null) {
                        sqlCode = sqlCode + "and c.severitylevelcode IN (" + severityFilterList + ") ";
                    }
                    sqlCode += " order by a.dxid, c.sequencenumber";

                    // Columns 9, 11 and 12 are made writable and widened. Only column 12 is
                    // written in this loop, and it receives the drug description.
                    using (System.Data.DataTable resultSet = DataConnectionDIF4.GetInstance().ExecuteSQL("GetDrugDiseaseScreenResults", sqlCode)) {
                        ScreenDrug drug = null;
                        resultSet.Columns[screenResultDDXTRowIndex].ReadOnly = false;
                        resultSet.Columns[screenResultDDXTRowIndex].MaxLength = 25;
                        resultSet.Columns[screenResultConditionExtIDRowIndex].ReadOnly = false;
                        resultSet.Columns[screenResultConditionExtIDRowIndex].MaxLength = 50;
                        resultSet.Columns[screenResultDrugUnivIDRowIndex].ReadOnly = false;
                        resultSet.Columns[screenResultDrugUnivIDRowIndex].MaxLength = 150;

                        // Every row is turned into a record first, so each row can check all the
                        // others for a matching "01" row.
                        List<DrugDiseaseContraindicationRecord> ddContraRecs = new List<DrugDiseaseContraindicationRecord>();
                        foreach (System.Data.DataRow indRow in resultSet.Rows) {
                            ddContraRecs.Add(new DrugDiseaseContraindicationRecord(indRow));
                        }

                        foreach (System.Data.DataRow row in resultSet.Rows) {
                            ScreenCondition cond = null;
                            // Column 5 holds the condition ID used for the custom description key,
                            // and column 11 holds the drug's UnivID.
                            string conditionID = Utils.GetString(row, screenResultConditionTherapeuticExtRowIndex);
                            string conditionTypeID = MedicalConditionIDType.DXID.CodeValue; //Map all results to DXID.
                            string drugUnivID = Utils.GetString(row, screenResultConditionExtIDRowIndex);

                            bool found = false;
                            bool condFound = false;
                            bool condProsFound = false;
                            bool prosFound = false;

                            // The row's drug is resolved from its UnivID. A replacement generic is
                            // swapped for its packaged drug, and column 12 gets the packaged or
                            // generic description.
                            IScreenableDrug screenableDrug = (IScreenableDrug)new UnivID(drugUnivID).GetInstance();
                            drug = ScreenDrug.GetInstanceX(screenableDrug);
                            if (replacementDrugs.ContainsKey(screenableDrug.ID.ToString())) {
                                PackagedDrug pkgedDrugMatch = PackagedDrug.GetInstance(replacementDrugs[screenableDrug.ID.ToString()]);
                                drug = (ScreenDrug)ScreenDrug.GetInstanceX((IScreenableDrug)(new UnivID(pkgedDrugMatch.ID.ToString()).GetInstance()));
                                row.SetField<Multistring>(screenResultDrugUnivIDRowIndex, pkgedDrugMatch.Description);
                            }
                            else {
                                row.SetField<string>(screenResultDrugUnivIDRowIndex, drug.Description.ToString());
                            }

                            // As in SideEffectScreen, drug becomes the first profile entry with
                            // its ID, and prosFound notes whether any entry with that ID is
                            // prospective.
                            foreach (ScreenDrug d in profile.Drugs) {
                                if (found == false) {
                                    if (d.ID.Equals(drug.ID)) {
                                        drug = d;
                                        found = true;
                                    }
                                }
                                if (prosFound == false) {
                                    if (d.ID.Equals(drug.ID) && d.Prospective) {
                                        prosFound = true;
                                        if (found == true) {
                                            break;
                                        }
                                    }
                                }
                                if (prosFound == true) {
                                    if (found == true) {
                                        break;
                                    }
                                }
                            }

                            DrugDiseaseContraindicationRecord rec = new DrugDiseaseContraindicationRecord(row);

                            // A blank condition type in column 9 is treated as DXID.
                            string condTypeID = Utils.GetString(row, screenResultDDXTRowIndex);
                            if (condTypeID == null || condTypeID.Trim().Equals(string.Empty)) {
                                condTypeID = MedicalConditionIDType.DXID.CodeValue;
                            }

                            // The condition is identified by its type, a dash and column 8. A
                            // replacement condition is mapped back to its profile condition's
                            // UnivID text.
                            string condUnivID = new UnivID(UnivIDDomain.GALRITIX, UnivIDType.GetInstance("MEDCON"), condTypeID + "-" + Utils.GetString(row, ScreenResultConditionTherapeuticDxtIDCodeRowIndex)).ToString();
                            if (replacedConditionsReturn.ContainsKey(condUnivID)) {
                                condUnivID = replacedConditionsReturn[condUnivID];
                            }

                            // The first profile condition with that UnivID text becomes cond, and
                            // condProsFound notes whether any such entry is prospective.
                            foreach (ScreenCondition c in profile.Conditions) {
                                if (condFound == false) {
                                    if (c.ID.ToString() == condUnivID) {
                                        cond = c;
                                        condFound = true;
                                    }
                                }
                                if (condProsFound == false) {
                                    if (c.ID.ToString() == condUnivID && c.Prospective) {
                                        condProsFound = true;
                                        if (condFound == true) {
                                            break;
                                        }
                                    }
                                }
                                if (condProsFound == true) {
                                    if (condFound == true) {
                                        break;
                                    }
                                }
                            }

                            //Add new logic to have the Custom Text display, where applicable.
                            if (customIndividualConditionDescriptions.ContainsKey(conditionTypeID + "-" + conditionID)) {
                                cond.CustomDescription = customIndividualConditionDescriptions[conditionTypeID + "-" + conditionID];
                            }

                            // Column 7 supplies the navigation code.
                            MedicalConditionNavigationCode navCode = MedicalConditionNavigationCode.GetInstance(Utils.GetString(row, screenResultDrugRowIndex));

                            // Under prospectiveOnly, a row is kept only when the drug or the
                            // condition has a prospective entry.
                            if (prospectiveOnly == false || prosFound == true || condProsFound == true) {
                                string drugDescription = Utils.GetString(row, "drugdesc");
                                string severityCode = Utils.GetString(row, "severitylevelcode");
                                string condidID = Utils.GetString(row, ScreenResultConditionTherapeuticDxtIDCodeRowIndex);
                                // Collects the rows with navigation code "01" that share this
                                // row's condition ID, drug description and severity code.
                                List<DrugDiseaseContraindicationRecord> specificDrugContras = ddContraRecs.Where(x => { if (x.HitConditionNavigationCode.CodeValue.Equals("01")) { if (x.HitConditionId.ToString().Equals(condidID) && x.HitDrugDescription.ToString().Equals(drugDescription)) { return x.SeverityLevelCode.CodeValue.Equals(severityCode); } } return false; }).ToList();
                                List<ScreenDrug> screenDrugs = drugHash[drug.ID];
                                // Example: one condition, drug and severity have rows with codes
                                // 01 and 02. The 01 row is reported, and the 02 row is not because
                                // a matching 01 row exists. A 02 row with no 01 partner is
                                // reported.
                                if (navCode.CodeValue.Equals("01") || specificDrugContras.Count == 0) {
                                    if (drugHash[drug.ID].Count > 1) {
                                        // code to support filtering prospective products on a profile
                                        if (prospectiveOnly == true && prosFound == true) {
                                            if (cond.Prospective == false) {
                                                screenDrugs = screenDrugs.Where(x => x.Prospective == true).ToList();
                                                if (screenDrugs == null || screenDrugs.Count == 0) {
                                                    screenDrugs = drugHash[drug.ID];
                                                }
                                            }
                                        }
                                    }

                                    DrugDiseaseScreenResult ddScreenResult = new DrugDiseaseScreenResult(drug, cond, rec, navCode, screenDrugs.ToList());

                                    if (screenDrugs != null) {
                                        ddScreenResult.ContainsDuplicateDrugs = screenDrugs.Count > 1;
                                    }

                                    ddScreenResults.Add(ddScreenResult);
                                }
                            }

                            // The drug is removed by the row's screened ID, so the proxy step does
                            // not query a drug removed here.
                            originalDrugList.RemoveAll(x => x.ID.Equals(screenableDrug.ID));
                        }
                    }
                }

                // The external query reads the condition type from column 9 for the custom
                // description key. It matches profile conditions by UnivID equality, treats a
                // blank type as DXID and does not map replacements.
                if (conditionsExtList.Length > 0) {
                    string sqlCode = Utilities.GetSQLText("GetDrugDiseaseExtScreening_BaseSQL");
                    sqlCode = sqlCode + " and (" + conditionsExtList + ") ";
                    sqlCode = sqlCode + "and b.drugunivid IN (" + drugsList + ") ";
                    if (severityFilter != null) {
                        sqlCode = sqlCode + "and c.severitylevelcode IN (" + severityFilterList + ") ";
                    }
                    sqlCode += " order by a.vocabid, a.vocabtypeid, c.sequencenumber";

                    using (System.Data.DataTable resultSet = DataConnectionDIF4.GetInstance().ExecuteSQL("GetDrugDiseaseExternalScreenResults", sqlCode)) {
                        ScreenDrug drug = null;
                        ScreenDrug originalDrug = null;
                        ScreenCondition cond = null;
                        List<string> added = new List<string>();
                        resultSet.Columns[screenResultConditionExtIDRowIndex].ReadOnly = false;
                        resultSet.Columns[screenResultConditionExtIDRowIndex].MaxLength = 50;
                        resultSet.Columns[screenResultDrugUnivIDRowIndex].ReadOnly = false;
                        resultSet.Columns[screenResultDrugUnivIDRowIndex].MaxLength = 150;

                        List<DrugDiseaseContraindicationRecord> ddContraRecs = new List<DrugDiseaseContraindicationRecord>();
                        foreach (System.Data.DataRow indRow in resultSet.Rows) {
                            ddContraRecs.Add(new DrugDiseaseContraindicationRecord(indRow));
                        }

                        foreach (System.Data.DataRow row in resultSet.Rows) {
                            string conditionID = Utils.GetString(row, ScreenResultConditionTherapeuticDxtIDCodeRowIndex);
                            string conditionTypeID = Utils.GetString(row, screenResultDDXTRowIndex);
                            string drugUnivID = Utils.GetString(row, screenResultConditionExtIDRowIndex);

                            bool found = false;
                            bool condFound = false;
                            bool condProsFound = false;
                            bool prosFound = false;

                            IScreenableDrug screenableDrug = (IScreenableDrug)new UnivID(drugUnivID).GetInstance();
                            drug = ScreenDrug.GetInstanceX(screenableDrug);
                            // originalDrug keeps the screened ID before drug is swapped for the
                            // profile entry; the removal at the end of the row uses it.
                            originalDrug = drug;

                            if (replacementDrugs.ContainsKey(screenableDrug.ID.ToString())) {
                                PackagedDrug pkgedDrugMatch = PackagedDrug.GetInstance(replacementDrugs[screenableDrug.ID.ToString()]);
                                drug = (ScreenDrug)ScreenDrug.GetInstanceX((IScreenableDrug)(new UnivID(pkgedDrugMatch.ID.ToString()).GetInstance()));
                                row.SetField<Multistring>(screenResultDrugUnivIDRowIndex, pkgedDrugMatch.Description);
                            }
                            else {
                                row.SetField<string>(screenResultDrugUnivIDRowIndex, drug.Description.ToString());
                            }
                            foreach (ScreenDrug d in profile.Drugs) {
                                if (found == false) {
                                    if (d.ID.Equals(drug.ID)) {
                                        drug = d;
                                        found = true;
                                    }
                                }
                                if (prosFound == false) {
                                    if (d.ID.Equals(drug.ID) && d.Prospective) {
                                        prosFound = true;
                                        if (found == true) break;
                                    }
                                }
                                if (prosFound == true) {
                                    if (found == true) break;
                                }
                            }

                            string conditionTypeIDTemp = Utils.GetString(row, screenResultDDXTRowIndex);
                            if (Utils.GetString(row, screenResultDDXTRowIndex).Equals(string.Empty)) {
                                conditionTypeIDTemp = MedicalConditionIDType.DXID.CodeValue;
                            }
                            UnivID tempUnivID = new UnivID(UnivIDDomain.GALRITIX, UnivIDType.GetInstance("MEDCON"), conditionTypeIDTemp + "-" + Utils.GetString(row, ScreenResultConditionTherapeuticDxtIDCodeRowIndex));
                            foreach (ScreenCondition c in profile.Conditions) {
                                if (condFound == false) {
                                    if (c.ID.Equals(tempUnivID)) {
                                        cond = c;
                                        condFound = true;
                                    }
                                }
                                if (condProsFound == false) {
                                    if (c.ID.Equals(tempUnivID) && c.Prospective) {
                                        condProsFound = true;
                                        if (condFound == true) break;
                                    }
                                }
                                if (condProsFound == true) {
                                    if (condFound == true) break;
                                }
                            }

                            if (customIndividualConditionDescriptions.ContainsKey(conditionTypeID + "-" + conditionID)) {
                                cond.CustomDescription = customIndividualConditionDescriptions[conditionTypeID + "-" + conditionID];
                            }

                            MedicalConditionNavigationCode navCode = MedicalConditionNavigationCode.GetInstance(Utils.GetString(row, screenResultDrugRowIndex));
                            DrugDiseaseContraindicationRecord rec = new DrugDiseaseContraindicationRecord(row);

                            if (prospectiveOnly == false || prosFound == true || condProsFound == true) {
                                string drugDescription = Utils.GetString(row, "drugdesc");
                                string severityCode = Utils.GetString(row, "severitylevelcode");
                                string condidID = Utils.GetString(row, ScreenResultConditionTherapeuticDxtIDCodeRowIndex);
                                List<DrugDiseaseContraindicationRecord> specificDrugContras = ddContraRecs.Where(x => { if (x.HitConditionNavigationCode.CodeValue.Equals("01")) { if (x.HitConditionId.ToString().Equals(condidID) && x.HitDrugDescription.ToString().Equals(drugDescription)) { return x.SeverityLevelCode.CodeValue.Equals(severityCode); } } return false; }).ToList();
                                if (navCode.CodeValue.Equals("01") || specificDrugContras.Count == 0) {
                                    List<ScreenDrug> screenDrugs = drugHash[drug.ID];
                                    if (drugHash[drug.ID].Count > 1) {
                                        // code to support filtering prospective products on a profile
                                        if (prospectiveOnly == true && prosFound == true) {
                                            if (cond.Prospective == false) {
                                                screenDrugs = screenDrugs.Where(x => x.Prospective == true).ToList();
                                                if (screenDrugs == null || screenDrugs.Count == 0) {
                                                    screenDrugs = drugHash[drug.ID];
                                                }
                                            }
                                        }
                                    }

                                    DrugDiseaseScreenResult ddScreenResult = new DrugDiseaseScreenResult(drug, cond, rec, navCode, screenDrugs.ToList());

                                    if (screenDrugs != null) {
                                        ddScreenResult.ContainsDuplicateDrugs = screenDrugs.Count > 1;
                                    }

                                    ddScreenResults.Add(ddScreenResult);
                                    added.Add(drug.ID.ToString() + "|" + cond.ID.ToString() + "|" + navCode.ToString());
                                }
                            }

                            // Removed by the ID of the screened drug (the generic of a packaged
                            // drug), the ID the proxy candidates hold.
                            originalDrugList.RemoveAll(x => x.ID.Equals(originalDrug.ID));
                        }
                    }
                }

                string queryDrugsList = string.Empty;

                // The proxy step runs only when a predictor filter is given and only for drugs
                // that no earlier row named.
                if (proxyPredictorCodeFilter != null && originalDrugList.Count > 0) {
                    for (int i = 0; i <= originalDrugList.Count - 1; i++) {
                        queryDrugsList = queryDrugsList + "'" + escapeSqlValue(originalDrugList[i].ID.ToString()) + "',";
                    }
                    if (queryDrugsList.EndsWith(",")) {
                        queryDrugsList = queryDrugsList.TrimEnd(',');
                    }

                    if (queryDrugsList.Length > 0) {
                        // b.drugunivid ranges over every screened drug, and e.drugunivid ranges
                        // over the drugs left over. Rows are filtered by the predictor codes and,
                        // when a severity filter is given, by severity.
                        string sqlCode = Utilities.GetSQLText("GetDrugDiseaseProxyScreening_BaseSQL");
                        sqlCode = sqlCode + " and b.drugunivid IN (" + drugsList + ") ";
                        sqlCode = sqlCode + "and e.drugunivid IN (" + queryDrugsList + ") ";
                        sqlCode = sqlCode + "and f.predictorcode IN (" + proxyPredictorCodesNameList + ") ";
                        if (severityFilter != null) {
                            sqlCode = sqlCode + "and a.severitylevelcode IN (" + severityFilterList + ") ";
                        }
                        sqlCode += "order by a.ddxcn, a.sequencenumber, d.navcode, a.dxid";
                        using (System.Data.DataTable resultSet = DataConnectionDIF4.GetInstance().ExecuteSQL("GetDrugDiseaseProxy_ScreenResults", sqlCode)) {

                            // Notes whether the profile has any prospective drug. Without one,
                            // prospectiveOnly drops every proxy row, because matchProspDrug stays
                            // false.
                            List<ScreenDrug> profileProspectiveDrugs = profile.Drugs.Where(x => x.Prospective == true).ToList();
                            bool prospDragExists = profileProspectiveDrugs != null && profileProspectiveDrugs.Count > 0;

                            ScreenDrug drug = null;
                            ScreenCondition cond = null;
                            ScreenDrug indDrug = null;
                            ScreenCondition indCond = null;
                            List<string> added = new List<string>();
                            resultSet.Columns[screenResultConditionExtIDRowIndex].ReadOnly = false;
                            resultSet.Columns[screenResultConditionExtIDRowIndex].MaxLength = 50;
                            resultSet.Columns[screenResultDrugUnivIDRowIndex].ReadOnly = false;
                            resultSet.Columns[screenResultDrugUnivIDRowIndex].MaxLength = 150;

                            foreach (System.Data.DataRow row in resultSet.Rows) {
                                string tempConditionID = Utils.GetString(row, ScreenResultConditionTherapeuticDxtIDCodeRowIndex);
                                string tempConditionTypeID = Utils.GetString(row, screenResultDDXTRowIndex);
                                bool matchProspDrug = false;

                                // Each row names two drugs and an indication condition: indDrug
                                // from column 11, drug from column 14, and indCond as a DXID from
                                // column 15.
                                indDrug = (ScreenDrug)ScreenDrug.GetInstanceX((IScreenableDrug)(new UnivID(Utils.GetString(row, screenResultConditionExtIDRowIndex)).GetInstance()));
                                drug = (ScreenDrug)ScreenDrug.GetInstanceX((IScreenableDrug)(new UnivID(Utils.GetString(row, screenResultDrugDescRowIndex)).GetInstance()));
                                indCond = ScreenCondition.GetInstanceX((IScreenableCondition)new UnivID(UnivIDDomain.GALRITIX, UnivIDType.GetInstance("MEDCON"), MedicalConditionIDType.DXID.CodeValue + "-" + Utils.GetString(row, screenResultCondTypeRowIndex)).GetInstance());

                                // At most one side is swapped for its packaged profile drug, with
                                // indDrug checked first, and column 12 gets the matching
                                // description.
                                if (replacementDrugs.ContainsKey(indDrug.ID.ToString())) {
                                    PackagedDrug pkgedDrugMatch = PackagedDrug.GetInstance(replacementDrugs[indDrug.ID.ToString()]);
                                    indDrug = (ScreenDrug)ScreenDrug.GetInstanceX((IScreenableDrug)(new UnivID(pkgedDrugMatch.ID.ToString()).GetInstance()));
                                    row.SetField<Multistring>(screenResultDrugUnivIDRowIndex, pkgedDrugMatch.Description);
                                }
                                else if (replacementDrugs.ContainsKey(drug.ID.ToString())) {
                                    PackagedDrug pkgedDrugMatch = PackagedDrug.GetInstance(replacementDrugs[drug.ID.ToString()]);
                                    drug = (ScreenDrug)ScreenDrug.GetInstanceX((IScreenableDrug)(new UnivID(pkgedDrugMatch.ID.ToString()).GetInstance()));
                                    row.SetField<Multistring>(screenResultDrugUnivIDRowIndex, pkgedDrugMatch.Description);
                                }
                                else {
                                    row.SetField<string>(screenResultDrugUnivIDRowIndex, indDrug.Description.ToString());
                                }

                                // Under prospectiveOnly, a row is kept when either of its drugs
                                // matches a prospective profile entry.
                                if (prospectiveOnly && prospDragExists) {
                                    foreach (ScreenDrug d in profile.Drugs) {
                                        if (d.Prospective) {
                                            if (d.ID.Equals(indDrug.ID) || d.ID.Equals(drug.ID)) {
                                                matchProspDrug = true;
                                            }
                                        }
                                    }
                                }
                                if (prospectiveOnly == false || matchProspDrug == true) {
                                    // The contraindicated condition is read from column 5 as a
                                    // DXID.
                                    cond = ScreenCondition.GetInstanceX((IScreenableCondition)new UnivID(UnivIDDomain.GALRITIX, UnivIDType.GetInstance("MEDCON"), MedicalConditionIDType.DXID.CodeValue + "-" + Utils.GetString(row, screenResultConditionTherapeuticExtRowIndex)).GetInstance());
                                    if (customIndividualConditionDescriptions.ContainsKey(tempConditionTypeID + "-" + tempConditionID)) {
                                        cond.CustomDescription = customIndividualConditionDescriptions[tempConditionTypeID + "-" + tempConditionID];
                                    }
                                    MedicalConditionNavigationCode navCode = MedicalConditionNavigationCode.GetInstance(Utils.GetString(row, screenResultDrugRowIndex));
                                    DrugDiseaseContraindicationRecord rec = new DrugDiseaseContraindicationRecord(row);

                                    // conditionsList is the quoted DXID IN list. Rows whose
                                    // quoted indication condition ID appears in it are skipped.
                                    if (!conditionsList.Contains("'" + escapeSqlValue(indCond.ID.ID) + "'")) {
                                        List<ScreenDrug> indDrugs = drugHash[indDrug.ID];
                                        List<ScreenDrug> conDrugs = drugHash[drug.ID];
                                        // Only the indication drug's list is narrowed, and only
                                        // when that drug is prospective and the condition is not.
                                        // conDrugs keeps every entry of the contraindicated drug.
                                        if (drugHash[indDrug.ID].Count > 1) {
                                            // code to support filtering prospective products on a profile
                                            if (prospectiveOnly == true && indDrug.Prospective == true && cond.Prospective == false) {
                                                List<ScreenDrug> prospectiveIndDrugs = drugHash[indDrug.ID].Where(x => x.Prospective == true).ToList();
                                                if (prospectiveIndDrugs != null && prospectiveIndDrugs.Count > 0) {
                                                    indDrugs = prospectiveIndDrugs;
                                                }
                                            }
                                        }

                                        // The result carries the indication drug, the condition
                                        // and the indication drug's entries, plus the
                                        // contraindicated drug, the indication condition and the
                                        // contraindicated drug's entries. The flag counts only the
                                        // indication drug's entries.
                                        DrugDiseaseScreenResult ddScreenResult = new DrugDiseaseScreenResult(indDrug, cond, rec, navCode, indDrugs, drug, indCond, conDrugs);
                                        if (indDrugs != null) {
                                            ddScreenResult.ContainsDuplicateDrugs = indDrugs.Count > 1;
                                        }
                                        ddScreenResults.Add(ddScreenResult);
                                        added.Add(indCond.ID.ToString() + "|" + drug.ID.ToString());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return ddScreenResults.ToArray();
        }

        /// <summary>
        /// Looks for interactions in each ordered pair of profile entries with different IDs; under
        /// prospectiveOnly a pair needs a prospective side. A first-drug link and a second-drug
        /// link form a hit when the first link's record is not excluded, its integer ID is below
        /// 16001, and its interacting record is the second link's record. Each hit is stored once
        /// under the first ID, second ID and record ID joined together. The reversed pair therefore
        /// gets its own key, and a repeated profile entry of the same pair adds nothing.
        /// </summary>
        public static DrugDrugScreenResult[] DrugDrugScreen(IProfile profile, bool prospectiveOnly, DrugDrugSeverityCode severityFilter = null, string customSeverityCategory = null, CustomExclusionInclusionCategories customExclusionInclusion = null, bool doInactiveIngredientScreening = false) {
            validateProfile(profile, true, false);
            Dictionary<UnivID, List<ScreenDrug>> drugHash = buildDrugHash(new List<ScreenDrug>(profile.Drugs));
            List<DrugDrugSeverityCode> severityNames = new List<DrugDrugSeverityCode>();
            Dictionary<String, DrugDrugScreenResult> retValDict = new Dictionary<String, DrugDrugScreenResult>();
            // getFilterBySingleCode turns the single severity code into the list of codes a hit
            // may have.
            if (severityFilter != null) {
                severityNames = DrugDrugSeverityCode.getFilterBySingleCode(severityFilter);
            }

            // build exlusion IDs list
            List<UnivID> clinicalModTosExclude = getClinicalModuleUnivIDsToExclude(customExclusionInclusion, DrugDrugRecord.UnividType);

            // iterate through profiled items.
            if (profile.Drugs.Length != 0) {
                foreach (ScreenDrug firstDrug in profile.Drugs) {
                    // get links List
                    List<DrugDrugLink> ddLinks1 = firstDrug.GetDDIMLinks();
                    // With inactive-ingredient screening, the inactive links are appended after
                    // the active ones.
                    if (doInactiveIngredientScreening) {
                        List<DrugDrugLink> ddInactiveLinks = firstDrug.GetDDIMInactiveLinks();
                        foreach (DrugDrugLink addLink in ddInactiveLinks) {
                            ddLinks1.Add(addLink);
                        }
                    }
                    // do a comparison with each of the other items based upon the prospective flag.
                    foreach (ScreenDrug secondDrug in profile.Drugs) {
                        // test for prospectiveOnly and at least one item being prospective
                        if (prospectiveOnly == false || firstDrug.Prospective == true || secondDrug.Prospective == true) {
                            // test that the items are not the same as this is a comparison
                            if (firstDrug.ID.Equals(secondDrug.ID) == false) {
                                // run over the first items link to see if they match with the second items links
                                foreach (DrugDrugLink ddLinks1DrugDrugLinkItem in ddLinks1) {
                                    // get links List
                                    List<DrugDrugLink> ddLinks2 = secondDrug.GetDDIMLinks();
                                    // The second drug's links are fetched again for each link of
                                    // the first drug.
                                    if (doInactiveIngredientScreening) {
                                        List<DrugDrugLink> ddInactiveLinks = secondDrug.GetDDIMInactiveLinks();
                                        foreach (DrugDrugLink addLink in ddInactiveLinks) {
                                            ddLinks2.Add(addLink);
                                        }
                                    }
                                    foreach (DrugDrugLink ddLinks2DrugDrugLinkItem in ddLinks2) {
                                        if (clinicalModTosExclude.Contains(ddLinks1DrugDrugLinkItem.InteractionRecord.ID) == false) {
                                            // Only records whose integer ID is below 16001 take
                                            // part in matching.
                                            if (ddLinks1DrugDrugLinkItem.InteractionRecord.ID.IDAsInt < 16001) {
                                                // A hit needs the first link's interacting record to
                                                // be the second link's record; a one-way record has none.
                                                if (ddLinks1DrugDrugLinkItem.InteractionRecord.GetInteractingRecord() != null && ddLinks1DrugDrugLinkItem.InteractionRecord.GetInteractingRecord().ID.Equals(ddLinks2DrugDrugLinkItem.InteractionRecord.ID)) {
                                                    // The key is checked before the severity test, so a
                                                    // pair already stored is not built a second time.
                                                    if (!retValDict.ContainsKey(firstDrug.ID.ToString() + secondDrug.ID.ToString() + ddLinks1DrugDrugLinkItem.InteractionRecord.ID.ToString())) {
                                                        // If filtering by a severity, check
                                                        if (severityFilter == null ||
                                                            (severityFilter != null && severityNames.Contains(ddLinks1DrugDrugLinkItem.InteractionRecord.SeverityLevelCode))) {
                                                            // screenDrugHash stays empty unless one of the two
                                                            // drugs is listed more than once. In that case it
                                                            // holds the entries of both drugs, keyed by ID text.
                                                            Dictionary<String, List<ScreenDrug>> screenDrugHash = new Dictionary<String, List<ScreenDrug>>();
                                                            String retValDictKey = firstDrug.ID.ToString() + secondDrug.ID.ToString() + ddLinks1DrugDrugLinkItem.InteractionRecord.ID.ToString();

                                                            if (drugHash[firstDrug.ID].Count > 1 || drugHash[secondDrug.ID].Count > 1) {
                                                                // A drug's list is narrowed to its prospective
                                                                // entries only when that drug is prospective and the
                                                                // other is not. An empty narrowed list falls back to
                                                                // all entries.
                                                                List<ScreenDrug> scrnSingleDrugsList = drugHash[firstDrug.ID];
                                                                // code to support filtering prospective products on a profile
                                                                if (firstDrug.Prospective == true && secondDrug.Prospective == false) {
                                                                    scrnSingleDrugsList = drugHash[firstDrug.ID].Where(x => x.Prospective == true).ToList();
                                                                }

                                                                screenDrugHash.Add(firstDrug.ID.ToString(), scrnSingleDrugsList != null && scrnSingleDrugsList.Count > 0 ? scrnSingleDrugsList.ToList() : drugHash[firstDrug.ID]);

                                                                List<ScreenDrug> scrnDblDrugsList = drugHash[secondDrug.ID];
                                                                // code to support filtering prospective products on a profile
                                                                if (firstDrug.Prospective == false && secondDrug.Prospective == true) {
                                                                    scrnDblDrugsList = drugHash[secondDrug.ID].Where(x => x.Prospective == true).ToList();
                                                                }

                                                                screenDrugHash.Add(secondDrug.ID.ToString(), scrnDblDrugsList != null && scrnDblDrugsList.Count > 0 ? scrnDblDrugsList.ToList() : drugHash[secondDrug.ID]);
                                                            }

                                                            // The last argument is true only when both links are
                                                            // inactive-ingredient links.
                                                            DrugDrugScreenResult ddScreenResult = new DrugDrugScreenResult(firstDrug, secondDrug, ddLinks1DrugDrugLinkItem, ddLinks2DrugDrugLinkItem, customSeverityCategory, screenDrugHash, ddLinks1DrugDrugLinkItem.isInactiveIngredientLink && ddLinks2DrugDrugLinkItem.isInactiveIngredientLink);

                                                            // Example: A listed twice and B listed once fill
                                                            // screenDrugHash with A's 2 entries, so the flag is
                                                            // true. With each drug listed once the hash is empty
                                                            // and the flag is false.
                                                            ddScreenResult.ContainsDuplicateDrugs = screenDrugHash != null && screenDrugHash.Count != 0 && (screenDrugHash[firstDrug.ID.ToString()].Count > 1 || screenDrugHash[secondDrug.ID.ToString()].Count > 1);

                                                            retValDict.Add(retValDictKey, ddScreenResult);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            List<DrugDrugScreenResult> retList = new List<DrugDrugScreenResult>();
            retList.AddRange(retValDict.Values);

            return retList.ToArray();
        }

        /// <summary>
        /// Reports drug-food records linked to profile drugs, after custom exclusions and an
        /// optional significance filter. Under prospectiveOnly, records without a prospective drug
        /// are dropped and profiled drugs are removed from the lists of the records kept. When one
        /// of a result's drugs is listed more than once, the result's drug list is replaced by all
        /// entries of its drugs.
        /// </summary>
        public static DrugFoodScreenResult[] DrugFoodScreen(IProfile profile, bool prospectiveOnly, DrugFoodSignificanceCode significanceFilter = null, CustomExclusionInclusionCategories customExclusionInclusion = null) {
            validateProfile(profile, false, false);

            Dictionary<UnivID, List<ScreenDrug>> drugHash = buildDrugHash(new List<ScreenDrug>(profile.Drugs));

            List<DrugFoodSignificanceCode> significanceCodes = new List<DrugFoodSignificanceCode>();
            // The filter code itself always matches. By its text, "Significant" also accepts the
            // more and most significant codes, "More significant" also accepts the most
            // significant code, and any other code matches only itself.
            if (significanceFilter != null) {
                significanceCodes.Add(significanceFilter);
                switch (significanceFilter.ToString()) {
                    case "Significant":
                        significanceCodes.Add(DrugFoodSignificanceCode.MoreSignificant);
                        significanceCodes.Add(DrugFoodSignificanceCode.MostSignificant);
                        break;
                    case "More significant":
                        significanceCodes.Add(DrugFoodSignificanceCode.MostSignificant);
                        break;
                }
            }

            //build a list of screen results
            List<DrugFoodScreenResult> dfScreenResults = new List<DrugFoodScreenResult>();

            Dictionary<UnivID, List<ScreenDrug>> interactingDrugs = getInteractionScreenDrugsMap(profile.Drugs, DrugFoodRecord.UnividType, customExclusionInclusion);

            if (prospectiveOnly) {
                // removeProfiledDrugs is true, so each record kept lists only prospective entries.
                filterForProspectiveOnly(interactingDrugs, true);
            }
            
             // exclude or not custom categories
            List<UnivID> clinicalModTosExclude = getClinicalModuleUnivIDsToExclude(customExclusionInclusion, DrugFoodRecord.UnividType);

            foreach (UnivID univID in interactingDrugs.Keys) {
                // The key must resolve to a DrugFoodRecord for the cast to succeed.
                DrugFoodRecord drfr = (DrugFoodRecord)univID.GetInstance();
                if (clinicalModTosExclude.Contains(drfr.ID) == false) {
                    // A record passes when no filter is given or when its significance code is in
                    // the expanded list.
                    if (significanceFilter == null || significanceCodes.Contains(drfr.SignificanceCode)) {
                        DrugFoodScreenResult dfScreenResult = new DrugFoodScreenResult(interactingDrugs[univID], drfr);

                        // The entries of every drug are gathered into dupDrugs, which replaces the
                        // result's drug list when a drug is on it more than once.
                        List<ScreenDrug> profiledDrugs = interactingDrugs[univID].GroupBy(x => x.ID).Select(grp => grp.First()).ToList();

                        if (profiledDrugs.Count > 0) {
                            List<ScreenDrug> dupDrugs = new List<ScreenDrug>();
                            foreach (ScreenDrug sd in profiledDrugs) {
                                // A repeated ID contributes all its entries, or under
                                // prospectiveOnly only its prospective entries when it has any.
                                if (drugHash[sd.ID].Count > 1) {
                                    List<ScreenDrug> lstProspDrugs = drugHash[sd.ID];

                                    // code to support filtering prospective products on a profile
                                    if (prospectiveOnly) {
                                        lstProspDrugs = drugHash[sd.ID].Where(x => x.Prospective == true).ToList();
                                        if (lstProspDrugs == null || lstProspDrugs.Count == 0)
                                            lstProspDrugs = drugHash[sd.ID];
                                    }

                                    dupDrugs.AddRange(lstProspDrugs);
                                }
                                else {
                                    dupDrugs.Add(sd);
                                }
                            }

                            // Example: a record lists A and B, and A is on the profile twice.
                            // dupDrugs then holds A, A, B, which is 3 entries against 2 distinct
                            // drugs, so the flag is set and the list is replaced.
                            if (dupDrugs.Count > profiledDrugs.Count) {
                                dfScreenResult.ContainsDuplicateDrugs = true;
                                dfScreenResult.SetScreenDrugs(dupDrugs);
                            }
                        }

                        dfScreenResults.Add(dfScreenResult);
                    }
                }
            }

            return dfScreenResults.ToArray();
        }

        /// <summary>
        /// Reports geriatric records linked to profile drugs. getInteractionScreenDrugsMap looks up
        /// a packaged drug through its dispensable generic but keeps the profile entry in the map.
        /// Exclusions, the severity filter and prospective filtering follow the drug-food screen,
        /// and a record's drug list is widened to all entries when one of its drugs is listed more
        /// than once.
        /// </summary>
        public static GeriatricScreenResult[] GeriatricScreen(IProfile profile, bool prospectiveOnly, GeriatricSeverityCode severityFilter = null, CustomExclusionInclusionCategories customExclusionInclusion = null) {
            validateProfile(profile, false, false);

            Dictionary<UnivID, List<ScreenDrug>> drugHash = buildDrugHash(new List<ScreenDrug>(profile.Drugs));

            //build a list of screen results
            List<GeriatricScreenResult> geriatScreenResults = new List<GeriatricScreenResult>();

            ScreenDrug scrnDrg = null;

            List<GeriatricSeverityCode> severityNames = new List<GeriatricSeverityCode>();
            Dictionary<string, string> replacementDrugs = new Dictionary<string, string>();

            if (severityFilter != null) {
                severityNames = GeriatricSeverityCode.getFilterBySingleCode(severityFilter);
            }

            Dictionary<UnivID, List<ScreenDrug>> interactingDrugs = getInteractionScreenDrugsMap(profile.Drugs, GeriatricRecord.UnividType, customExclusionInclusion);

            if (prospectiveOnly) {
                filterForProspectiveOnly(interactingDrugs, true);
            }

            // exclude or not custom categories
            List<UnivID> clinicalModTosExclude = getClinicalModuleUnivIDsToExclude(customExclusionInclusion, GeriatricRecord.UnividType);

            foreach (UnivID univID in interactingDrugs.Keys) {
                GeriatricRecord ir = (GeriatricRecord)univID.GetInstance();
                // The first linked drug is the result's profile drug; the result's list holds
                // every linked drug.
                ScreenDrug workingDrug = interactingDrugs[univID][0];

                if (replacementDrugs.ContainsKey(workingDrug.ID.ToString())) {
                    scrnDrg = (ScreenDrug)ScreenDrug.GetInstanceX((IScreenableDrug)(new UnivID(PackagedDrug.GetInstance(replacementDrugs[workingDrug.ID.ToString()]).ID.ToString()).GetInstance()));
                }
                else {
                    scrnDrg = workingDrug;
                }

                // check the element id is not on the excluded list
                if (clinicalModTosExclude.Contains(ir.ID) == false) {
                    if (severityFilter == null || severityNames.Contains(ir.SeverityLevelCode)) {
                        GeriatricScreenResult geriatScreenResult = new GeriatricScreenResult(scrnDrg, interactingDrugs[univID], ir);
                        // Every distinct drug adds its whole list from drugHash, so a drug listed
                        // once adds one entry. hasRepeatedDrug then tells whether any ID repeats.
                        List<ScreenDrug> profiledDrugs = new List<ScreenDrug>(interactingDrugs[univID].Count);

                        // set flag if drug being interacted with has duplicates (dupplicated NDCs)
                        foreach (ScreenDrug prospDrg in interactingDrugs[univID].GroupBy(x => x.ID).Select(grp => grp.First())) {
                            List<ScreenDrug> lstProspDrugs = drugHash[prospDrg.ID];

                            // code to support filtering prospective products on a profile
                            if (prospectiveOnly) {
                                lstProspDrugs = drugHash[prospDrg.ID].Where(x => x.Prospective == true).ToList();
                                if (lstProspDrugs == null || lstProspDrugs.Count == 0) {
                                    lstProspDrugs = drugHash[prospDrg.ID];
                                }
                            }

                            profiledDrugs.AddRange(lstProspDrugs);
                        }

                        if (hasRepeatedDrug(profiledDrugs)) {
                            geriatScreenResult.ContainsDuplicateDrugs = true;
                            geriatScreenResult.SetScreenDrugs(profiledDrugs);
                        }

                        geriatScreenResults.Add(geriatScreenResult);
                    }
                }
            }
            return geriatScreenResults.ToArray();
        }

        /// <summary>
        /// Reports lactation records linked to profile drugs, using the same exclusion, severity
        /// and prospective rules as the drug-food screen. A key that resolves to no record is
        /// skipped.
        /// </summary>
        public static LactationScreenResult[] LactationScreen(IProfile profile, bool prospectiveOnly, LactationSeverityCode severityFilter = null, CustomExclusionInclusionCategories customExclusionInclusion = null) {
            validateProfile(profile, false, false);

            Dictionary<UnivID, List<ScreenDrug>> drugHash = buildDrugHash(new List<ScreenDrug>(profile.Drugs));

            //build a list of screen results
            List<LactationScreenResult> lactScreenResults = new List<LactationScreenResult>();

            List<LactationSeverityCode> severityNames = new List<LactationSeverityCode>();

            if (severityFilter != null) {
                severityNames = LactationSeverityCode.getFilterBySingleCode(severityFilter);
            }

            Dictionary<UnivID, List<ScreenDrug>> interactingDrugs = getInteractionScreenDrugsMap(profile.Drugs, LactationRecord.UnividType, customExclusionInclusion);

            if (prospectiveOnly) {
                filterForProspectiveOnly(interactingDrugs, true);
            }

            // exclude or not custom categories
            List<UnivID> clinicalModTosExclude = getClinicalModuleUnivIDsToExclude(customExclusionInclusion, LactationRecord.UnividType);

            foreach (UnivID univID in interactingDrugs.Keys) {
                LactationRecord ir = (LactationRecord)univID.GetInstance();

                // check the element id is not on the excluded list
                if (ir != null && clinicalModTosExclude.Contains(ir.ID) == false) {
                    if (severityFilter == null || severityNames.Contains(ir.SeverityLevelCode)) {
                        LactationScreenResult lactScreenResult = new LactationScreenResult(interactingDrugs[univID], ir);

                        // The entries of every drug are gathered, and replace the result's drug list
                        // when a drug is on it more than once.
                        List<ScreenDrug> profiledDrugs = new List<ScreenDrug>(interactingDrugs[univID].Count);
                        // A drug listed once adds itself, and a repeated drug adds all its entries
                        // (under prospectiveOnly, its prospective ones when it has any).
                        // hasRepeatedDrug is therefore true only when some ID was expanded to two
                        // or more entries.
                        foreach (ScreenDrug screenDrug in interactingDrugs[univID].GroupBy(x => x.ID).Select(grp => grp.First())) {
                            // set flag if drug being interacted with has duplicates (dupplicated NDCs)
                            if (drugHash[screenDrug.ID].Count > 1) {
                                List<ScreenDrug> lstProspDrugs = drugHash[screenDrug.ID];
								
                                // code to support filtering prospective products on a profile
                                if (prospectiveOnly) {
                                    lstProspDrugs = drugHash[screenDrug.ID].Where(x => x.Prospective == true).ToList();
                                    if (lstProspDrugs == null || lstProspDrugs.Count == 0) {
                                        lstProspDrugs = drugHash[screenDrug.ID];
                                    }
                                }

                                profiledDrugs.AddRange(lstProspDrugs);
                            }
                            else {
                                profiledDrugs.Add(screenDrug);
                            }
                        }

                        if (hasRepeatedDrug(profiledDrugs)) {
                            lactScreenResult.ContainsDuplicateDrugs = true;
                            lactScreenResult.SetScreenDrugs(profiledDrugs);
                        }

                        lactScreenResults.Add(lactScreenResult);
                    }
                }
            }

            return lactScreenResults.ToArray();
        }

        /// <summary>
        /// Reports pregnancy records linked to profile drugs, following the same pattern as the
        /// lactation screen.
        /// </summary>
        public static PregnancyScreenResult[] PregnancyScreen(IProfile profile, bool prospectiveOnly, PregnancySeverityCode severityFilter = null, CustomExclusionInclusionCategories customExclusionInclusion= null) {
            validateProfile(profile, false, false);

            Dictionary<UnivID, List<ScreenDrug>> drugHash = buildDrugHash(new List<ScreenDrug>(profile.Drugs));

            //build a list of screen results
            List<PregnancyScreenResult> pregScreenResults = new List<PregnancyScreenResult>();

            List<PregnancySeverityCode> severityNames = new List<PregnancySeverityCode>();

            if (severityFilter != null) {
                severityNames = PregnancySeverityCode.getFilterBySingleCode(severityFilter);
            }

            Dictionary<UnivID, List<ScreenDrug>> interactingDrugs = getInteractionScreenDrugsMap(profile.Drugs, PregnancyRecord.UnividType, customExclusionInclusion);

            if (prospectiveOnly) {
                filterForProspectiveOnly(interactingDrugs, true);
            }

            // exclude or not custom categories
            List<UnivID> clinicalModTosExclude = getClinicalModuleUnivIDsToExclude(customExclusionInclusion, PregnancyRecord.UnividType);

            foreach (UnivID univID in interactingDrugs.Keys) {
                PregnancyRecord ir = (PregnancyRecord)univID.GetInstance();
                if (clinicalModTosExclude.Contains(ir.ID) == false) {
                    if (severityFilter == null || severityNames.Contains(ir.SeverityLevelCode)) {
                        PregnancyScreenResult pregScreenResult = new PregnancyScreenResult(interactingDrugs[univID], ir);
                        // The capacity is only a size hint. The list gets the entries of every drug.
                        List<ScreenDrug> profiledDrugs = new List<ScreenDrug>(interactingDrugs[univID].Count);
                        foreach (ScreenDrug screenDrug in interactingDrugs[univID].GroupBy(x => x.ID).Select(grp => grp.First())) {
                            // set flag if drug being interacted with has duplicates (dupplicated NDCs)
                            if (drugHash[screenDrug.ID].Count > 1) {
                                List<ScreenDrug> lstProspDrugs = drugHash[screenDrug.ID];
								
                                // code to support filtering prospective products on a profile
                                if (prospectiveOnly) {
                                    lstProspDrugs = drugHash[screenDrug.ID].Where(x => x.Prospective == true).ToList();
                                    if (lstProspDrugs == null || lstProspDrugs.Count == 0) {
                                        lstProspDrugs = drugHash[screenDrug.ID];
                                    }
                                }
								
                                profiledDrugs.AddRange(lstProspDrugs);
                            }
                            else {
                                profiledDrugs.Add(screenDrug);
                            }
                        }

                        if (hasRepeatedDrug(profiledDrugs)) {
                            pregScreenResult.ContainsDuplicateDrugs = true;
                            pregScreenResult.SetScreenDrugs(profiledDrugs);
                        }

                        pregScreenResults.Add(pregScreenResult);
                    }
                }
            }
            return pregScreenResults.ToArray();
        }

        /// <summary>
        /// Works like the pregnancy screen, for pediatric records, with one more rule: a record
        /// counts only when the patient's age in days falls inside its age range, both ends
        /// included. A missing age throws before any lookup.
        /// </summary>
        public static PediatricScreenResult[] PediatricScreen(IProfile profile, bool prospectiveOnly, PediatricSeverityCode severityFilter = null, CustomExclusionInclusionCategories customExclusionInclusion = null) {
            validateProfile(profile, false, false);

            if (profile.Age == null) {
                throw new ArgumentException("Patient age is required to perform pediatric screening.");
            }

            Dictionary<UnivID, List<ScreenDrug>> drugHash = buildDrugHash(new List<ScreenDrug>(profile.Drugs));

            //build a list of screen results
            List<PediatricScreenResult> pedScreenResults = new List<PediatricScreenResult>();

            List<PediatricSeverityCode> severityNames = new List<PediatricSeverityCode>();

            if (severityFilter != null) {
                severityNames = PediatricSeverityCode.getFilterBySingleCode(severityFilter);
            }

            Dictionary<UnivID, List<ScreenDrug>> interactingDrugs = getInteractionScreenDrugsMap(profile.Drugs, PediatricRecord.UnividType, customExclusionInclusion);

            if (prospectiveOnly) {
                filterForProspectiveOnly(interactingDrugs, true);
            }

            // exclude or not custom categories
            List<UnivID> clinicalModTosExclude = getClinicalModuleUnivIDsToExclude(customExclusionInclusion, PediatricRecord.UnividType);

            foreach (UnivID univID in interactingDrugs.Keys) {
                PediatricRecord ir = (PediatricRecord)univID.GetInstance();
                if (clinicalModTosExclude.Contains(ir.ID) == false) {
                    if (severityFilter == null || severityNames.Contains(ir.SeverityLevelCode)) {
                        // Example: a range of 0 to 365 days matches patients aged 0 and 365 days,
                        // but not a patient aged 366 days.
                        PediatricPatientAgeRange pedAgeRange = ir.AgeRange;

                        //only add patient age within good age ranges
                        if (profile.Age.AgeInDays >= pedAgeRange.AgeLowInDays && profile.Age.AgeInDays <= pedAgeRange.AgeHighInDays) {
                            PediatricScreenResult pedScreenResult = new PediatricScreenResult(interactingDrugs[univID], ir);
                            List<ScreenDrug> profiledDrugs = new List<ScreenDrug>(interactingDrugs[univID].Count);
                            foreach (ScreenDrug screenDrug in interactingDrugs[univID].GroupBy(x => x.ID).Select(grp => grp.First())) {
                                // set flag if drug being interacted with has duplicates (dupplicated NDCs)
                                if (drugHash[screenDrug.ID].Count > 1) {
                                    List<ScreenDrug> lstProspDrugs = drugHash[screenDrug.ID];

                                    // code to support filtering prospective products on a profile
                                    if (prospectiveOnly) {
                                        lstProspDrugs = drugHash[screenDrug.ID].Where(x => x.Prospective == true).ToList();
                                        if (lstProspDrugs == null || lstProspDrugs.Count == 0) {
                                            lstProspDrugs = drugHash[screenDrug.ID];
                                        }
                                    }

                                    profiledDrugs.AddRange(lstProspDrugs);
                                }
                                else {
                                    profiledDrugs.Add(screenDrug);
                                }
                            }

                            if (hasRepeatedDrug(profiledDrugs)) {
                                pedScreenResult.ContainsDuplicateDrugs = true;
                                pedScreenResult.SetScreenDrugs(profiledDrugs);
                            }

                            pedScreenResults.Add(pedScreenResult);
                        }
                    }
                }
            }

            return pedScreenResults.ToArray();
        }

        /// <summary>
        /// Throws ArgumentNullException for null data, filter or profile, passing a message read
        /// from resources. Every allergen, condition and drug already on the profile must be
        /// non-prospective, because PreScreen treats the proposed drugs as the prospective items
        /// and runs every runner it builds with prospectiveOnly set.
        /// </summary>
        private static void validateInput(PreScreenData data, PreScreenFilter filter) {
            if (data == null)
                throw new ArgumentNullException(Utilities.GetResourceMessageString("PreScreen_NullPreScreenData"));

            if (filter == null)
                throw new ArgumentNullException(Utilities.GetResourceMessageString("PreScreen_NullPreScreenFilter"));

            if (data.Profile == null)
                throw new ArgumentNullException(Utilities.GetResourceMessageString("PreScreen_NullProfile"));
            else {
                if (data.Profile.Allergens != null && data.Profile.Allergens.Count() > 0) {
                    foreach (ScreenAllergen allergen in data.Profile.Allergens) {
                        if (allergen.Prospective == true)
                            throw new ArgumentException(Utilities.GetResourceMessageString("PreScreen_ProspectiveScreenItemOnProfile"));
                    }
                }

                if (data.Profile.Conditions != null && data.Profile.Conditions.Count() > 0) {
                    foreach (ScreenCondition cond in data.Profile.Conditions) {
                        if (cond.Prospective == true)
                            throw new ArgumentException(Utilities.GetResourceMessageString("PreScreen_ProspectiveScreenItemOnProfile"));
                    }
                }

                if (data.Profile.Drugs != null && data.Profile.Drugs.Count() > 0) {
                    foreach (ScreenDrug drug in data.Profile.Drugs) {
                        if (drug.Prospective == true)
                            throw new ArgumentException(Utilities.GetResourceMessageString("PreScreen_ProspectiveScreenItemOnProfile"));
                    }
                }
            }
        }

        /// <summary>
        /// Screens each proposed drug against a profile. Drug-drug, drug-food, pediatric,
        /// lactation, geriatric, pregnancy and duplicate-therapy screens get one profile copy per
        /// proposed drug. Drug-allergy, side-effect, drug-disease and the two dose-total screens
        /// run once on a copy that holds every proposed drug. All runners run in parallel, their
        /// results are pooled in prescreenResult, and the finally block splits the pool into one
        /// PreScreenResult per proposed drug. All of those results share one error list.
        /// </summary>
        public static PreScreenResult[] PreScreen(PreScreenData preScreenData, PreScreenFilter filter) {
            // validate input
            validateInput(preScreenData, filter);

            int errorCnt = 0;

            List<PreScreenResult> results = new List<PreScreenResult>();

            GALRITIXProfile originalProfile = preScreenData.Profile;

            PreScreenResult prescreenResult = new PreScreenResult();
            prescreenResult.Profile = originalProfile;

            // This copy gets every proposed drug, and the shared screens run once over it.
            GALRITIXProfile prescreeningProfile = GALRITIXProfile.CopyTo(originalProfile);

            // The caller's drugs are marked prospective for the screens only; each gets its own
            // value back before this method returns.
            bool[] wasProspective = preScreenData.DrugsToPreScreen.Select(d => d.Prospective).ToArray();
            foreach (ScreenDrug newProspectiveDrug in preScreenData.DrugsToPreScreen) {
                newProspectiveDrug.Prospective = true;
                prescreeningProfile.AddDrug(newProspectiveDrug);
            }

            // The capacity is only a size hint; the per-drug screens add one runner per proposed
            // drug.
            List<ScreenRunner> runnerQueue = new List<ScreenRunner>(filter.Count);

            foreach (ScreenType screenFilter in filter) {
                if (screenFilter.Equals(ScreenType.DrugDrug)) {
                    // A runner's tag is the proposed drug's position, the same position the split
                    // in the finally block uses as tagKey.
                    int i = 0;
                    foreach (ScreenDrug newProspectiveDrug in preScreenData.DrugsToPreScreen) {
                        GALRITIXProfile individualDrugScreeningProfile = GALRITIXProfile.CopyTo(originalProfile);

                        newProspectiveDrug.Prospective = true;
                        individualDrugScreeningProfile.AddDrug(newProspectiveDrug);

                        // Every per-drug runner gets prospectiveOnly as true. The proposed drug is
                        // the only prospective item on its copy, so only hits involving it are
                        // reported.
                        DrugDrugScreenRunner dIMRunner = new DrugDrugScreenRunner(individualDrugScreeningProfile, true, preScreenData.DrugDrugSeverityFilter, preScreenData.DrugDrugCustomSeverityCategory, preScreenData.DrugDrugCustomExclusionInclusion, preScreenData.DrugDrugDoInactiveIngredientScreening);
                        dIMRunner.Tag = i.ToString();
                        runnerQueue.Add(dIMRunner);
                        i++;
                    }
                }
                else if (screenFilter.Equals(ScreenType.DrugFood)) {
                    // individual DFI runners to compare new drug to all profiled clinicals
                    foreach (ScreenDrug newProspectiveDrug in preScreenData.DrugsToPreScreen) {
                        // These copies are made with CopyTo's three extra arguments, while the
                        // drug-drug and duplicate-therapy copies use the one-argument form.
                        GALRITIXProfile individualDrugScreeningProfile = GALRITIXProfile.CopyTo(originalProfile, false, true, true);

                        newProspectiveDrug.Prospective = true;
                        individualDrugScreeningProfile.AddDrug(newProspectiveDrug);

                        DrugFoodScreenRunner dFIRunner = new DrugFoodScreenRunner(individualDrugScreeningProfile, true, preScreenData.DrugFoodSignificanceFilter, preScreenData.DrugFoodCustomExclusionInclusion);
                        runnerQueue.Add(dFIRunner);
                    }
                }
                else if (screenFilter.Equals(ScreenType.DrugAllergy)) {
                    // Without allergens no runner is queued, and a single
                    // NO_SCREEN_ALLERGENS_FOUND error is recorded instead.
                    if (originalProfile.Allergens == null || originalProfile.Allergens.Length == 0) {
                        if (!prescreenResult.ErrorList.ContainsKey("NO_SCREEN_ALLERGENS_FOUND")) {
                            lock (prescreenResult.ErrorList) {
                                if (!prescreenResult.ErrorList.ContainsKey("NO_SCREEN_ALLERGENS_FOUND")) {
                                    prescreenResult.ErrorList.Add("NO_SCREEN_ALLERGENS_FOUND", new ArgumentException("No screen allergens were found in the profile"));
                                }
                            }
                        }
                    }
                    else {
                        // The allergy runner screens once over all proposed drugs, and its results
                        // are assigned to drugs later by drug membership.
                        runnerQueue.Add(new DrugAllergyScreenRunner(prescreeningProfile, true, preScreenData.DrugAllergyDoInactiveScreening));
                    }
                }
                else if (screenFilter.Equals(ScreenType.Pediatric)) {
                    // individual PDI runners to compare new drug to all profiled clinicals
                    foreach (ScreenDrug newProspectiveDrug in preScreenData.DrugsToPreScreen) {
                        GALRITIXProfile individualDrugScreeningProfile = GALRITIXProfile.CopyTo(originalProfile, false, true, true);
                        newProspectiveDrug.Prospective = true;
                        individualDrugScreeningProfile.AddDrug(newProspectiveDrug);
                        PediatricScreenRunner pdiRunner = new PediatricScreenRunner(individualDrugScreeningProfile, true, preScreenData.PediatricSeverityFilter, preScreenData.PediatricCustomExclusionInclusion);
                        runnerQueue.Add(pdiRunner);
                    }
                }
                else if (screenFilter.Equals(ScreenType.Lactation)) {
                    // individual runners to compare new drug to all profiled clinicals
                    foreach (ScreenDrug newProspectiveDrug in preScreenData.DrugsToPreScreen) {
                        GALRITIXProfile individualDrugScreeningProfile = GALRITIXProfile.CopyTo(originalProfile, false, true, true);
                        newProspectiveDrug.Prospective = true;
                        individualDrugScreeningProfile.AddDrug(newProspectiveDrug);
                        LactationScreenRunner ladiRunner = new LactationScreenRunner(individualDrugScreeningProfile, true, preScreenData.LactationSeverityFilter, preScreenData.LactationCustomExclusionInclusion);
                        runnerQueue.Add(ladiRunner);
                    }
                }
                else if (screenFilter.Equals(ScreenType.Geriatric)) {
                    // individual runners to compare new drug to all profiled clinicals
                    foreach (ScreenDrug newProspectiveDrug in preScreenData.DrugsToPreScreen) {
                        GALRITIXProfile individualDrugScreeningProfile = GALRITIXProfile.CopyTo(originalProfile, false, true, true);
                        newProspectiveDrug.Prospective = true;
                        individualDrugScreeningProfile.AddDrug(newProspectiveDrug);
                        GeriatricScreenRunner gadiRunner = new GeriatricScreenRunner(individualDrugScreeningProfile, true, preScreenData.GeriatricSeverityFilter, preScreenData.GeriatricCustomExclusionInclusion);
                        runnerQueue.Add(gadiRunner);
                    }
                }
                else if (screenFilter.Equals(ScreenType.DuplicateTherapy)) {
                    int i = 0;
                    foreach (ScreenDrug newProspectiveDrug in preScreenData.DrugsToPreScreen) {
                        GALRITIXProfile individualDrugScreeningProfile = GALRITIXProfile.CopyTo(originalProfile);

                        newProspectiveDrug.Prospective = true;
                        individualDrugScreeningProfile.AddDrug(newProspectiveDrug);

                        DuplicateTherapyScreenRunner dupTherapyScreenRunner = new DuplicateTherapyScreenRunner(individualDrugScreeningProfile, true, preScreenData.DuplicateTherapySourceCode, preScreenData.DuplicateTherapyCustomAllowance, preScreenData.DuplicateTherapyCustomExclusionInclusion);
                        dupTherapyScreenRunner.Tag = i.ToString();
                        runnerQueue.Add(dupTherapyScreenRunner);
                        i++;
                    }
                }
                else if (screenFilter.Equals(ScreenType.Pregnancy)) {
                    // individual runners to compare new drug to all profiled clinicals
                    foreach (ScreenDrug newProspectiveDrug in preScreenData.DrugsToPreScreen) {
                        GALRITIXProfile individualDrugScreeningProfile = GALRITIXProfile.CopyTo(originalProfile, false, true, true);
                        newProspectiveDrug.Prospective = true;
                        individualDrugScreeningProfile.AddDrug(newProspectiveDrug);
                        PregnancyScreenRunner preDIRunner = new PregnancyScreenRunner(individualDrugScreeningProfile, true, preScreenData.PregnancySeverityFilter, preScreenData.PregnancyCustomExclusionInclusion);
                        runnerQueue.Add(preDIRunner);
                    }
                }
                else if (screenFilter.Equals(ScreenType.SideEffect)) {
                    runnerQueue.Add(new SideEffectScreenRunner(prescreeningProfile, true, preScreenData.SideEffectSeverityFilter, preScreenData.SideEffectFrequencyFilter));
                }
                else if (screenFilter.Equals(ScreenType.DrugDisease)) {
                    // Without conditions no runner is queued, and a single
                    // NO_SCREEN_CONDITIONS_FOUND error is recorded instead.
                    if (prescreeningProfile.Conditions == null || prescreeningProfile.Conditions.Length == 0) {
                        if (!prescreenResult.ErrorList.ContainsKey("NO_SCREEN_CONDITIONS_FOUND")) {
                            lock (prescreenResult.ErrorList) {
                                if (!prescreenResult.ErrorList.ContainsKey("NO_SCREEN_CONDITIONS_FOUND")) {
                                    prescreenResult.ErrorList.Add("NO_SCREEN_CONDITIONS_FOUND", new ArgumentException("No screen conditions were found in the profile"));
                                }
                            }
                        }
                    }
                    else {
                        runnerQueue.Add(new DrugDiseaseScreenRunner(prescreeningProfile, true, preScreenData.DrugDiseaseSeverityFilter));
                    }
                }
                else if (screenFilter.Equals(ScreenType.AcetaminophenDailyMax)) {
                    // Dose total screens total the profile with every proposed drug.
                    runnerQueue.Add(new AcetaminophenDailyMaxScreenRunner(prescreeningProfile, preScreenData.AcetaminophenDailyAccumulationThreshold));
                }
                else if (screenFilter.Equals(ScreenType.MorphineEquivalentDose)) {
                    runnerQueue.Add(new MorphineEquivalentDoseScreenRunner(prescreeningProfile, preScreenData.MorphineEquivalentDailyAccumulationThreshold));
                }
            }

            try {
                // Runs every runner in parallel and returns once all have finished. If a Run call
                // throws, Parallel.ForEach throws an AggregateException, which the catch below
                // records, and none of the pooled result arrays is assigned.
                System.Threading.Tasks.Parallel.ForEach(runnerQueue, (ScreenRunner runner) => {
                    runner.Run();
                });

                List<DrugDrugScreenResult> drugDrugResults = new List<DrugDrugScreenResult>();
                List<DrugFoodScreenResult> drugFoodResults = new List<DrugFoodScreenResult>();
                List<DrugAllergyScreenResult> drugAllergyResults = new List<DrugAllergyScreenResult>();
                List<PediatricScreenResult> pediatricResults = new List<PediatricScreenResult>();
                List<GeriatricScreenResult> geriatricResults = new List<GeriatricScreenResult>();
                List<LactationScreenResult> lactationResults = new List<LactationScreenResult>();
                List<PregnancyScreenResult> pregnancyResults = new List<PregnancyScreenResult>();
                List<DuplicateTherapyScreenResult> duplicateTherapyResults = new List<DuplicateTherapyScreenResult>();
                List<SideEffectScreenResult> sideEffectResults = new List<SideEffectScreenResult>();
                List<DrugDiseaseScreenResult> drugDiseaseResults = new List<DrugDiseaseScreenResult>();
                AcetaminophenDailyMaxResult acetaminophenDailyMaxResult = null;
                MorphineEquivalentDoseResult morphineEquivalentDoseResult = null;

                foreach (ScreenRunner sr in runnerQueue) {
                    if (sr.ErrorList.Count > 0) {
                        foreach (KeyValuePair<string, Exception> errorSet in sr.ErrorList) {
                            // The per-drug runners of one screen report under the same key; the
                            // last one is kept, as in the runners.
                            prescreenResult.ErrorList[errorSet.Key] = errorSet.Value;
                        }
                    }

                    // Each runner's typed array is cast back and pooled. A failed cast or add is
                    // recorded as a numbered OVERALL_PRESCREEN_ERROR entry and does not stop the
                    // loop.
                    if (sr.ScreenResults != null) {
                        if (sr is DrugDrugScreenRunner) {
                            try {
                                drugDrugResults.AddRange((DrugDrugScreenResult[])sr.ScreenResults);
                            }
                            catch (Exception ex) {
                                errorCnt++;
                                prescreenResult.ErrorList.Add("OVERALL_PRESCREEN_ERROR_" + errorCnt, ex);
                            }
                        }
                        else if (sr is DrugFoodScreenRunner) {
                            try {
                                drugFoodResults.AddRange((DrugFoodScreenResult[])sr.ScreenResults);
                            }
                            catch (Exception ex) {
                                errorCnt++;
                                prescreenResult.ErrorList.Add("OVERALL_PRESCREEN_ERROR_" + errorCnt, ex);
                            }
                        }
                        else if (sr is DrugAllergyScreenRunner) {
                            try {
                                drugAllergyResults.AddRange((DrugAllergyScreenResult[])sr.ScreenResults);
                            }
                            catch (Exception ex) {
                                errorCnt++;
                                prescreenResult.ErrorList.Add("OVERALL_PRESCREEN_ERROR_" + errorCnt, ex);
                            }
                        }
                        else if (sr is PediatricScreenRunner) {
                            try {
                                pediatricResults.AddRange((PediatricScreenResult[])sr.ScreenResults);
                            }
                            catch (Exception ex) {
                                errorCnt++;
                                prescreenResult.ErrorList.Add("OVERALL_PRESCREEN_ERROR_" + errorCnt, ex);
                            }
                        }
                        else if (sr is GeriatricScreenRunner) {
                            try {
                                geriatricResults.AddRange((GeriatricScreenResult[])sr.ScreenResults);
                            }
                            catch (Exception ex) {
                                errorCnt++;
                                prescreenResult.ErrorList.Add("OVERALL_PRESCREEN_ERROR_" + errorCnt, ex);
                            }
                        }
                        else if (sr is LactationScreenRunner) {
                            try {
                                lactationResults.AddRange((LactationScreenResult[])sr.ScreenResults);
                            }
                            catch (Exception ex) {
                                errorCnt++;
                                prescreenResult.ErrorList.Add("OVERALL_PRESCREEN_ERROR_" + errorCnt, ex);
                            }
                        }
                        else if (sr is PregnancyScreenRunner) {
                            try {
                                pregnancyResults.AddRange((PregnancyScreenResult[])sr.ScreenResults);
                            }
                            catch (Exception ex) {
                                errorCnt++;
                                prescreenResult.ErrorList.Add("OVERALL_PRESCREEN_ERROR_" + errorCnt, ex);
                            }
                        }
                        else if (sr is DuplicateTherapyScreenRunner) {
                            try {
                                duplicateTherapyResults.AddRange((DuplicateTherapyScreenResult[])sr.ScreenResults);
                            }
                            catch (Exception ex) {
                                errorCnt++;
                                prescreenResult.ErrorList.Add("OVERALL_PRESCREEN_ERROR_" + errorCnt, ex);
                            }
                        }
                        else if (sr is SideEffectScreenRunner) {
                            try {
                                sideEffectResults.AddRange((SideEffectScreenResult[])sr.ScreenResults);
                            }
                            catch (Exception ex) {
                                errorCnt++;
                                prescreenResult.ErrorList.Add("OVERALL_PRESCREEN_ERROR_" + errorCnt, ex);
                            }
                        }
                        else if (sr is DrugDiseaseScreenRunner) {
                            try {
                                drugDiseaseResults.AddRange((DrugDiseaseScreenResult[])sr.ScreenResults);
                            }
                            catch (Exception ex) {
                                errorCnt++;
                                prescreenResult.ErrorList.Add("OVERALL_PRESCREEN_ERROR_" + errorCnt, ex);
                            }
                        }
                        else if (sr is AcetaminophenDailyMaxScreenRunner) {
                            try {
                                // Only a one-element result array fills the dose total; any other
                                // length leaves it null.
                                if (sr.ScreenResults.Length == 1)
                                    acetaminophenDailyMaxResult = sr.ScreenResults[0] as AcetaminophenDailyMaxResult;
                            }
                            catch (Exception ex) {
                                errorCnt++;
                                prescreenResult.ErrorList.Add("OVERALL_PRESCREEN_ERROR_" + errorCnt, ex);
                            }
                        }
                        else if (sr is MorphineEquivalentDoseScreenRunner) {
                            try {
                                if (sr.ScreenResults.Length == 1)
                                    morphineEquivalentDoseResult = sr.ScreenResults[0] as MorphineEquivalentDoseResult;
                            }
                            catch (Exception ex) {
                                errorCnt++;
                                prescreenResult.ErrorList.Add("OVERALL_PRESCREEN_ERROR_" + errorCnt, ex);
                            }
                        }
                    }
                }

                // Set DrugDrug results onto prescreenResult
                prescreenResult.DrugDrugScreenResults = drugDrugResults.ToArray();
                prescreenResult.DrugFoodScreenResults = drugFoodResults.ToArray();
                prescreenResult.DrugAllergyScreenResults = drugAllergyResults.ToArray();
                prescreenResult.PediatricScreenResults = pediatricResults.ToArray();
                prescreenResult.GeriatricScreenResults = geriatricResults.ToArray();
                prescreenResult.LactationScreenResults = lactationResults.ToArray();
                prescreenResult.PregnancyScreenResults = pregnancyResults.ToArray();
                prescreenResult.DuplicateTherapyScreenResults = duplicateTherapyResults.ToArray();
                prescreenResult.SideEffectScreenResults = sideEffectResults.ToArray();
                prescreenResult.DrugDiseaseScreenResults = drugDiseaseResults.ToArray();
                prescreenResult.AcetaminophenDailyMaxResult = acetaminophenDailyMaxResult;
                prescreenResult.MorphineEquivalentDoseResult = morphineEquivalentDoseResult;
            }
            catch (Exception ex) {
                errorCnt++;
                prescreenResult.ErrorList.Add("OVERALL_PRESCREEN_ERROR_" + errorCnt, ex);
            }
            finally {
                //resort through x results to assign items only related to the individual item to prescreenResult.DrugDrugScreenResults
                int cnt = 0;
                // Runs even after an error, so every proposed drug gets a PreScreenResult. cnt is
                // the drug's position and matches the Tag given to the drug-drug and
                // duplicate-therapy runners.
                foreach (ScreenDrug scrnDrug in preScreenData.DrugsToPreScreen) {
                    string tagKey = cnt.ToString();

                    PreScreenResult prescreenIndividualResult = new PreScreenResult();
                    prescreenIndividualResult.Profile = originalProfile;
                    prescreenIndividualResult.ScreenDrug = scrnDrug;

                    #region Set DrugDrug related Results
                    List<DrugDrugScreenResult> relatedDrugDrugScreenResults = new List<DrugDrugScreenResult>();
                    if (prescreenResult.DrugDrugScreenResults != null) {
                        foreach (DrugDrugScreenResult drugDrugScreenResult in prescreenResult.DrugDrugScreenResults) {
                            // A drug-drug result belongs to the proposed drug when that drug is
                            // either drug of the pair.
                            if (drugDrugScreenResult.GetDrug1().Equals(scrnDrug) || drugDrugScreenResult.GetDrug2().Equals(scrnDrug)) {
                                relatedDrugDrugScreenResults.Add(drugDrugScreenResult);
                            }
                        }

                        // A property is set only when something matched, so a drug with no match
                        // keeps the default value of a new PreScreenResult.
                        if (relatedDrugDrugScreenResults.Count > 0) {
                            prescreenIndividualResult.DrugDrugScreenResults = relatedDrugDrugScreenResults.ToArray();
                        }
                    }
                    #endregion
                    #region Set DrugDisease related Results
                    List<DrugDiseaseScreenResult> relatedDrugDiseaseScreenResults = new List<DrugDiseaseScreenResult>();
                    if (prescreenResult.DrugDiseaseScreenResults != null) {
                        foreach (DrugDiseaseScreenResult drugDiseaseScreenResult in prescreenResult.DrugDiseaseScreenResults) {
                            // Results of the other screens match when the result's drug list
                            // contains the proposed drug, compared by ScreenDrug equality.
                            if (drugDiseaseScreenResult.GetDrugs().Contains(scrnDrug)) {
                                relatedDrugDiseaseScreenResults.Add(drugDiseaseScreenResult);
                            }
                        }

                        if (relatedDrugDiseaseScreenResults.Count > 0) {
                            prescreenIndividualResult.DrugDiseaseScreenResults = relatedDrugDiseaseScreenResults.ToArray();
                        }
                    }
                    #endregion
                    #region Set DuplicateTherapy related Results
                    List<DuplicateTherapyScreenResult> relatedDuplicateTherapyScreenResults = new List<DuplicateTherapyScreenResult>();
                    if (prescreenResult.DuplicateTherapyScreenResults != null) {
                        foreach (DuplicateTherapyScreenResult duplicateTherapyScreenResult in prescreenResult.DuplicateTherapyScreenResults) {
                            // Duplicate-therapy results are assigned by Tag, compared with the
                            // text of the drug's position.
                            if (duplicateTherapyScreenResult.Tag.Equals(tagKey)) {
                                relatedDuplicateTherapyScreenResults.Add(duplicateTherapyScreenResult);
                            }
                        }

                        if (relatedDuplicateTherapyScreenResults.Count > 0) {
                            prescreenIndividualResult.DuplicateTherapyScreenResults = relatedDuplicateTherapyScreenResults.ToArray();
                        }
                    }
                    #endregion
                    #region Set DrugAllergy related Results
                    List<DrugAllergyScreenResult> relatedDrugAllergyScreenResults = new List<DrugAllergyScreenResult>();
                    if (prescreenResult.DrugAllergyScreenResults != null) {
                        foreach (DrugAllergyScreenResult drugAllergyScreenResult in prescreenResult.DrugAllergyScreenResults) {
                            if (drugAllergyScreenResult.GetDrugs().Contains(scrnDrug)) {
                                relatedDrugAllergyScreenResults.Add(drugAllergyScreenResult);
                            }
                        }

                        if (relatedDrugAllergyScreenResults.Count > 0) {
                            prescreenIndividualResult.DrugAllergyScreenResults = relatedDrugAllergyScreenResults.ToArray();
                        }
                    }
                    #endregion
                    #region Set DrugFood related Results
                    List<DrugFoodScreenResult> relatedDrugFoodScreenResults = new List<DrugFoodScreenResult>();
                    if (prescreenResult.DrugFoodScreenResults != null) {
                        foreach (DrugFoodScreenResult drugFoodScreenResult in prescreenResult.DrugFoodScreenResults) {
                            if (drugFoodScreenResult.GetDrugs().Contains(scrnDrug)) {
                                relatedDrugFoodScreenResults.Add(drugFoodScreenResult);
                            }
                        }

                        if (relatedDrugFoodScreenResults.Count > 0) {
                            prescreenIndividualResult.DrugFoodScreenResults = relatedDrugFoodScreenResults.ToArray();
                        }
                    }
                    #endregion
                    #region Set Geriatric related Results
                    List<GeriatricScreenResult> relatedGeriatricScreenResults = new List<GeriatricScreenResult>();
                    if (prescreenResult.GeriatricScreenResults != null) {
                        foreach (GeriatricScreenResult geriatricScreenResult in prescreenResult.GeriatricScreenResults) {
                            if (geriatricScreenResult.GetDrugs().Contains(scrnDrug)) {
                                relatedGeriatricScreenResults.Add(geriatricScreenResult);
                            }
                        }

                        if (relatedGeriatricScreenResults.Count > 0) {
                            prescreenIndividualResult.GeriatricScreenResults = relatedGeriatricScreenResults.ToArray();
                        }
                    }
                    #endregion
                    #region Set Lactation related Results
                    List<LactationScreenResult> relatedLactationScreenResults = new List<LactationScreenResult>();
                    if (prescreenResult.LactationScreenResults != null) {
                        foreach (LactationScreenResult lactationScreenResult in prescreenResult.LactationScreenResults) {
                            if (lactationScreenResult.GetDrugs().Contains(scrnDrug)) {
                                relatedLactationScreenResults.Add(lactationScreenResult);
                            }
                        }

                        if (relatedLactationScreenResults.Count > 0) {
                            prescreenIndividualResult.LactationScreenResults = relatedLactationScreenResults.ToArray();
                        }
                    }
                    #endregion
                    #region Set Pediatric related Results
                    List<PediatricScreenResult> relatedPediatricScreenResults = new List<PediatricScreenResult>();
                    if (prescreenResult.PediatricScreenResults != null) {
                        foreach (PediatricScreenResult pedScreenResult in prescreenResult.PediatricScreenResults) {
                            if (pedScreenResult.GetDrugs().Contains(scrnDrug)) {
                                relatedPediatricScreenResults.Add(pedScreenResult);
                            }
                        }

                        if (relatedPediatricScreenResults.Count > 0) {
                            prescreenIndividualResult.PediatricScreenResults = relatedPediatricScreenResults.ToArray();
                        }
                    }
                    #endregion
                    #region Set Pregnancy related Results
                    List<PregnancyScreenResult> relatedPregnancyScreenResults = new List<PregnancyScreenResult>();
                    if (prescreenResult.PregnancyScreenResults != null) {
                        foreach (PregnancyScreenResult pregScreenResult in prescreenResult.PregnancyScreenResults) {
                            if (pregScreenResult.GetDrugs().Contains(scrnDrug)) {
                                relatedPregnancyScreenResults.Add(pregScreenResult);
                            }
                        }

                        if (relatedPregnancyScreenResults.Count > 0) {
                            prescreenIndividualResult.PregnancyScreenResults = relatedPregnancyScreenResults.ToArray();
                        }
                    }
                    #endregion
                    #region Set SideEffect related Results
                    List<SideEffectScreenResult> relatedSideEffectScreenResults = new List<SideEffectScreenResult>();
                    if (prescreenResult.SideEffectScreenResults != null) {
                        foreach (SideEffectScreenResult sideEffectScreenResult in prescreenResult.SideEffectScreenResults) {
                            if (sideEffectScreenResult.GetDrugs().Contains(scrnDrug)) {
                                relatedSideEffectScreenResults.Add(sideEffectScreenResult);
                            }
                        }

                        if (relatedSideEffectScreenResults.Count > 0) {
                            prescreenIndividualResult.SideEffectScreenResults = relatedSideEffectScreenResults.ToArray();
                        }
                    }
                    #endregion
                    #region Set AcetaminophenDailyMax related Results
                    // The single pooled dose total goes to each proposed drug that is a packaged
                    // drug with acetaminophen dosing data.
                    if (prescreenResult.AcetaminophenDailyMaxResult != null) {
                        PackagedDrug scrnDrugNDC = scrnDrug.GetUnivIDObject() as PackagedDrug;
                        if (scrnDrugNDC != null) {
                            if (scrnDrugNDC.GetAcetaminophenDosing() != null) {
                                prescreenIndividualResult.AcetaminophenDailyMaxResult = prescreenResult.AcetaminophenDailyMaxResult;
                            }
                        }
                    }
                    #endregion
                    #region Set MorphineEquivalentDose related Results
                    if (prescreenResult.MorphineEquivalentDoseResult != null) {
                        PackagedDrug scrnDrugNDC = scrnDrug.GetUnivIDObject() as PackagedDrug;
                        if (scrnDrugNDC != null) {
                            if (scrnDrugNDC.GetMorphineEquivalentDosing() != null) {
                                prescreenIndividualResult.MorphineEquivalentDoseResult = prescreenResult.MorphineEquivalentDoseResult;
                            }
                        }
                    }
                    #endregion
                    // Every individual result shares the same error dictionary, so errors are not
                    // split by drug.
                    prescreenIndividualResult.ErrorList = prescreenResult.ErrorList;
                    results.Add(prescreenIndividualResult);
                    cnt++;
                }
            }

            // Restores each proposed drug's Prospective flag in the order the flags were saved.
            int k = 0;
            foreach (ScreenDrug proposedDrug in preScreenData.DrugsToPreScreen)
                proposedDrug.Prospective = wasProspective[k++];
            return results.ToArray();
        }

        /// <summary>
        /// Screens each profile on its own with the screens the filter names, using the per-screen
        /// options in data. A null profile yields a result holding only a NO_PROFILE_FOUND error. A
        /// profile without drugs gets a single NO_SCREEN_DRUGS_FOUND error and no runners. Each
        /// profile's runners run in parallel while the profiles are handled one after another, and
        /// each runner's array goes to the matching setter on the result.
        /// </summary>
        public static BatchScreenResult[] BatchScreen(BatchScreenData data, BatchScreenFilter filter) {
            int errorCnt = 0;

            List<BatchScreenResult> results = new List<BatchScreenResult>();

            foreach (GALRITIXProfile profile in data.Profiles) {
                BatchScreenResult result = new BatchScreenResult();

                if (profile == null) {
                    if (!result.ErrorList.ContainsKey("NO_PROFILE_FOUND")) {
                        result.ErrorList.Add("NO_PROFILE_FOUND", new ArgumentException("Profile can not be null."));
                    }
                    results.Add(result);
                    continue;
                }

                result.Profile = profile;

                LinkedList<ScreenRunner> runnerQueue = new LinkedList<ScreenRunner>();

                foreach (string s in filter.GetScreeningToPerform()) {
                    // The drug check sits inside the loop, so it runs for every requested screen
                    // but records its error only once.
                    if (profile.Drugs == null || profile.Drugs.Length == 0) {
                        if (!result.ErrorList.ContainsKey("NO_SCREEN_DRUGS_FOUND")) {
                            lock (result.ErrorList) {
                                if (!result.ErrorList.ContainsKey("NO_SCREEN_DRUGS_FOUND")) {
                                    result.ErrorList.Add("NO_SCREEN_DRUGS_FOUND", new ArgumentException("No screen drugs were found in the profile"));
                                }
                            }
                        }
                        continue;
                    }
                    if (s == BatchScreenFilter.DrugDrug) {
                        runnerQueue.AddLast(new DrugDrugScreenRunner(profile, data.DrugDrugProspectiveOnly, data.DrugDrugSeverityFilter, data.DrugDrugCustomSeverityCategory, data.DrugDrugCustomExclusionInclusion, data.DrugDrugDoInactiveIngredientScreening));
                    }
                    else if (s == BatchScreenFilter.DrugFood) {
                        runnerQueue.AddLast(new DrugFoodScreenRunner(profile, data.DrugFoodProspectiveOnly, data.DrugFoodSignificanceFilter, data.DrugFoodCustomExclusionInclusion));
                    }
                    else if (s == BatchScreenFilter.DrugAllergy) {
                        // Drug-allergy and drug-disease runners are queued only when the profile
                        // has allergens or conditions respectively; otherwise one error of that
                        // kind is recorded.
                        if (profile.Allergens == null || profile.Allergens.Length == 0) {
                            if (!result.ErrorList.ContainsKey("NO_SCREEN_ALLERGENS_FOUND")) {
                                lock (result.ErrorList) {
                                    if (!result.ErrorList.ContainsKey("NO_SCREEN_ALLERGENS_FOUND")) {
                                        result.ErrorList.Add("NO_SCREEN_ALLERGENS_FOUND", new ArgumentException("No screen allergens were found in the profile"));
                                    }
                                }
                            }
                        }
                        else {
                            runnerQueue.AddLast(new DrugAllergyScreenRunner(profile, data.DrugAllergyProspectiveOnly, data.DrugAllergyDoInactiveScreening));
                        }
                    }
                    else if (s == BatchScreenFilter.Pediatric) {
                        runnerQueue.AddLast(new PediatricScreenRunner(profile, data.PediatricProspectiveOnly, data.PediatricSeverityFilter, data.PediatricCustomExclusionInclusion));
                    }
                    else if (s == BatchScreenFilter.Lactation) {
                        runnerQueue.AddLast(new LactationScreenRunner(profile, data.LactationProspectiveOnly, data.LactationSeverityFilter, data.LactationCustomExclusionInclusion));
                    }
                    else if (s == BatchScreenFilter.Geriatric) {
                        runnerQueue.AddLast(new GeriatricScreenRunner(profile, data.GeriatricProspectiveOnly, data.GeriatricSeverityFilter, data.GeriatricCustomExclusionInclusion));
                    }
                    else if (s == BatchScreenFilter.DuplicateTherapy) {
                        runnerQueue.AddLast(new DuplicateTherapyScreenRunner(profile, data.DuplicateTherapyProspectiveOnly, data.DuplicateTherapySourceCode, data.DuplicateTherapyCustomAllowance, data.DuplicateTherapyCustomExclusionInclusion));
                    }
                    else if (s == BatchScreenFilter.Pregnancy) {
                        runnerQueue.AddLast(new PregnancyScreenRunner(profile, data.PregnancyProspectiveOnly, data.PregnancySeverityFilter, data.PregnancyCustomExclusionInclusion));
                    }
                    else if (s == BatchScreenFilter.SideEffect) {
                        runnerQueue.AddLast(new SideEffectScreenRunner(profile, data.SideEffectProspectiveOnly, data.SideEffectSeverityFilter, data.SideEffectFrequencyFilter));
                    }
                    else if (s == BatchScreenFilter.DrugDisease) {
                        if (profile.Conditions == null || profile.Conditions.Length == 0) {
                            if (!result.ErrorList.ContainsKey("NO_SCREEN_CONDITIONS_FOUND")) {
                                lock (result.ErrorList) {
                                    if (!result.ErrorList.ContainsKey("NO_SCREEN_CONDITIONS_FOUND")) {
                                        result.ErrorList.Add("NO_SCREEN_CONDITIONS_FOUND", new ArgumentException("No screen conditions were found in the profile"));
                                    }
                                }
                            }
                        }
                        else {
                            runnerQueue.AddLast(new DrugDiseaseScreenRunner(profile, data.DrugDiseaseProspectiveOnly, data.DrugDiseaseSeverityFilter));
                        }
                    }
                    else if (s == BatchScreenFilter.Dosing) {
                        runnerQueue.AddLast(new DosingScreenRunner(profile, data.DosingProspectiveOnlyFlag, data.DoseModule));
                    }
                    else if (s == BatchScreenFilter.AcetaminophenDailyMax) {
                        runnerQueue.AddLast(new AcetaminophenDailyMaxScreenRunner(profile, data.AcetaminophenDailyAccumulationThreshold));
                    }
                    else if (s == BatchScreenFilter.MorphineEquivalentDose) {
                        runnerQueue.AddLast(new MorphineEquivalentDoseScreenRunner(profile, data.MorphineEquivalentDailyAccumulationThreshold));
                    }
                }

                try {
                    // Runs the profile's runners in parallel. An exception from a runner surfaces
                    // as an AggregateException, which the catch below records as
                    // OVERALL_BATCH_SCREEN_ERROR_n.
                    System.Threading.Tasks.Parallel.ForEach(runnerQueue, (ScreenRunner runner) => {
                        runner.Run();
                    });

                    int cp = 0;
                    foreach (ScreenRunner screenRunner in runnerQueue) {
                        if (screenRunner.ProcessComplete) {
                            cp++;
                        }
                        if (cp == runnerQueue.Count) {
                            break;
                        }
                    }

                    foreach (ScreenRunner sr in runnerQueue) {
                        if (sr.ErrorList.Count > 0) {
                            foreach (KeyValuePair<string, Exception> errorSet in sr.ErrorList) {
                                result.ErrorList.Add(errorSet.Key, errorSet.Value);
                            }
                        }

                        if (sr.ScreenResults != null) {
                            if (sr is DrugDrugScreenRunner) {
                                result.SetDrugDrugScreenResults(new List<DrugDrugScreenResult>((DrugDrugScreenResult[])sr.ScreenResults));
                            }
                            else if (sr is DrugFoodScreenRunner) {
                                result.SetDrugFoodScreenResults(new List<DrugFoodScreenResult>((DrugFoodScreenResult[])sr.ScreenResults));
                            }
                            else if (sr is DrugAllergyScreenRunner) {
                                result.SetDrugAllergyScreenResults(new List<DrugAllergyScreenResult>((DrugAllergyScreenResult[])sr.ScreenResults));
                            }
                            else if (sr is PediatricScreenRunner) {
                                result.SetPediatricScreenResults(new List<PediatricScreenResult>((PediatricScreenResult[])sr.ScreenResults));
                            }
                            else if (sr is GeriatricScreenRunner) {
                                result.SetGeriatricScreenResults(new List<GeriatricScreenResult>((GeriatricScreenResult[])sr.ScreenResults));
                            }
                            else if (sr is LactationScreenRunner) {
                                result.SetLactationScreenResults(new List<LactationScreenResult>((LactationScreenResult[])sr.ScreenResults));
                            }
                            else if (sr is PregnancyScreenRunner) {
                                result.SetPregnancyScreenResults(new List<PregnancyScreenResult>((PregnancyScreenResult[])sr.ScreenResults));
                            }
                            else if (sr is DuplicateTherapyScreenRunner) {
                                result.SetDuplicateTherapyScreenResults(new List<DuplicateTherapyScreenResult>((DuplicateTherapyScreenResult[])sr.ScreenResults));
                            }
                            else if (sr is SideEffectScreenRunner) {
                                result.SetSideEffectScreenResults(new List<SideEffectScreenResult>((SideEffectScreenResult[])sr.ScreenResults));
                            }
                            else if (sr is DrugDiseaseScreenRunner) {
                                result.SetDrugDiseaseScreenResults(new List<DrugDiseaseScreenResult>((DrugDiseaseScreenResult[])sr.ScreenResults));
                            }
                            else if (sr is DosingScreenRunner) {
                                // Dosing, acetaminophen and morphine runners return their single
                                // result as element 0.
                                result.SetDoseScreenResults((DoseScreenResultsSet)sr.ScreenResults[0]);
                            }
                            else if (sr is AcetaminophenDailyMaxScreenRunner) {
                                result.SetAcetaminophenDailyMaxResults((AcetaminophenDailyMaxResult)sr.ScreenResults[0]);
                            }
                            else if (sr is MorphineEquivalentDoseScreenRunner) {
                                result.SetMorphineEquivalentDoseResults((MorphineEquivalentDoseResult)sr.ScreenResults[0]);
                            }
                        }
                    }
                }
                catch (Exception ex) {
                    errorCnt++;
                    result.ErrorList.Add("OVERALL_BATCH_SCREEN_ERROR_" + errorCnt, ex);
                }

                results.Add(result);
            }

            return results.ToArray();
        }

        /// <summary>
        /// Hands the comparison to CompareProspectiveResult.Compare without validating the profile
        /// here.
        /// </summary>
        public static BrimeDex.DIF4.Screening.CompareProspectiveResult CompareProspective(IProfile profile, List<ScreenDrug> prospectiveDrugs, CompareProspectiveFilter filter) {
            return CompareProspectiveResult.Compare(profile, prospectiveDrugs, filter);
        }

        /// <summary>
        /// Requires a profile with drugs. A null thresholdAmount is passed on unchanged.
        /// </summary>
        public static AcetaminophenDailyMaxResult AcetaminophenDailyMaxScreen(IProfile profile, MeasuredAmount thresholdAmount = null) {
            validateProfile(profile, false, false);
            return AcetaminophenDailyMaxResult.acetaminophenScreen(profile, thresholdAmount);
        }

        /// <summary>
        /// Applies the same checks as the acetaminophen screen, for the morphine-equivalent total.
        /// </summary>
        public static MorphineEquivalentDoseResult MorphineEquivalentDoseScreen(IProfile profile, MeasuredAmount thresholdAmount = null) {
            validateProfile(profile, false, false);
            return MorphineEquivalentDoseResult.morphineScreen(profile, thresholdAmount);
        }

        #region Utility Methods
        /// <summary>
        /// Builds a map from each clinical record ID of the given module type to the profile drugs
        /// that link to it. Any key whose list holds two or more drugs is a candidate interaction
        /// or duplicate. Custom inclusion records add a clinical ID to a specific drug, and custom
        /// exclusion records remove a specific drug and clinical pair.
        /// </summary>
        private static Dictionary<UnivID, List<ScreenDrug>> getInteractionScreenDrugsMap(ScreenDrug[] profileDrugs, UnivIDType univIDType, CustomExclusionInclusionCategories customExclusionInclusion) {
            Dictionary<UnivID, List<ScreenDrug>> interactingProfileDrugsMap = new Dictionary<UnivID, List<ScreenDrug>>();

            // exclude or not custom categories
            List<CustomClinicalDrugRecord> screenExcludeTypeDrugs = new List<CustomClinicalDrugRecord>();
            List<CustomClinicalDrugRecord> screenIncludeTypeDrugs = new List<CustomClinicalDrugRecord>();
            if (customExclusionInclusion != null) {
                if (customExclusionInclusion.DrugExclusionCategory != null || customExclusionInclusion.DrugInclusionCategory != null) {
                    // Custom records are loaded only when an inclusion or exclusion drug category
                    // is given. A record with IncludeDrug set and the inclusion category adds a
                    // clinical ID to its drug. A record without IncludeDrug and with the exclusion
                    // category removes one drug and clinical pair.
                    List<CustomClinicalDrugRecord> databaseCustomClinicalDrugRecords = CustomClinicalDrugRecord.GetCustomClinicalDrugRecords(null, univIDType, null).ToList();
                    foreach (CustomClinicalDrugRecord ccdr in databaseCustomClinicalDrugRecords) {
                        if (ccdr.IncludeDrug == true && customExclusionInclusion.DrugInclusionCategory != null && customExclusionInclusion.DrugInclusionCategory.Equals(ccdr.Category)) {
                            screenIncludeTypeDrugs.Add(ccdr);
                        }

                        if (ccdr.IncludeDrug == false && customExclusionInclusion.DrugExclusionCategory != null && customExclusionInclusion.DrugExclusionCategory.Equals(ccdr.Category)) {
                            screenExcludeTypeDrugs.Add(ccdr);
                        }
                    }
                }
            }

            foreach (ScreenDrug compareProfiledDrug in profileDrugs) {
                ScreenDrug workingDrug = compareProfiledDrug;

                // For geriatric records a packaged drug is looked up through its dispensable
                // generic, keeping its Prospective flag. The map still lists the profile entry, so
                // results name the drug as it is on the profile.
                if (univIDType.Equals(GeriatricRecord.UnividType) && compareProfiledDrug.ID.UnivIDType.Equals(PackagedDrug.UnividType)) {
                    workingDrug = ScreenDrug.GetInstanceX((IScreenableDrug)((PackagedDrug)compareProfiledDrug.GetUnivIDObjectX()).DispensableGeneric, compareProfiledDrug.Prospective);
                }

                foreach (UnivID clinical in getDrugClinicals(workingDrug, univIDType, screenIncludeTypeDrugs)) {
                    // Exclusions are compared against the drug used for the lookup, which for a
                    // geriatric packaged drug is the generic.
                    if (isExcludeDrugClinical(workingDrug, clinical, screenExcludeTypeDrugs) == false) {
                        List<ScreenDrug> ddldrugList;
                        if (interactingProfileDrugsMap.ContainsKey(clinical))
                            ddldrugList = interactingProfileDrugsMap[clinical];
                        else {
                            ddldrugList = new List<ScreenDrug>();
                            interactingProfileDrugsMap.Add(clinical, ddldrugList);
                        }
                        // Repeated profile entries each add themselves, so a record's list can
                        // hold the same ID several times.
                        ddldrugList.Add(compareProfiledDrug);
                    }
                }
            }

            return interactingProfileDrugsMap;
        }

        /// <summary>
        /// True when any exclusion record names both this drug ID and this clinical ID; it scans
        /// the list from the start.
        /// </summary>
        private static bool isExcludeDrugClinical(ScreenDrug drug, UnivID clinicalID, List<CustomClinicalDrugRecord> excludedDrugs) {
            foreach (CustomClinicalDrugRecord ccdr in excludedDrugs) {
                if (ccdr.Drug.Equals(drug.ID) && ccdr.ClinicalModule.Equals(clinicalID)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Extends the drug's clinical set with every module included for this drug, skipping any
        /// module already present so the set gains no repeats.
        /// </summary>
        private static UnivIDSet getDrugClinicals(ScreenDrug drug, UnivIDType univIDType, List<CustomClinicalDrugRecord> includedDrugs) {
            // GetClinicalIds gives the drug's clinical IDs of the module type. Inclusion records
            // for other drugs are ignored.
            UnivIDSet clinicals = drug.GetClinicalIds(univIDType);
            foreach (CustomClinicalDrugRecord ccdr in includedDrugs) {
                if (ccdr.Drug.Equals(drug.ID) && clinicals.Contains(ccdr.ClinicalModule) == false) {
                    clinicals.Add(ccdr.ClinicalModule);
                }
            }
            return clinicals;
        }

        /// <summary>
        /// Drops every record that has no prospective drug. With removeProfiledDrugs it also strips
        /// the non-prospective drugs from the records it keeps. Example: A profiled and B
        /// prospective give [B] with removal or [A, B] without it, and A and C both profiled drop
        /// the record.
        /// </summary>
        private static void filterForProspectiveOnly(Dictionary<UnivID, List<ScreenDrug>> dict, bool removeProfiledDrugs = false) {
            // Enumerable.Reverse buffers the keys before yielding them, so removing a key inside
            // the loop does not break the enumeration.
            foreach (UnivID ddTypeKey in dict.Keys.Reverse()) {
                bool hasProspectiveDrug = false;
                // The explicit type argument selects LINQ's Reverse, which copies the list first,
                // instead of List.Reverse, which reverses in place and returns nothing. That copy
                // lets Remove run during the loop. Remove takes out the first equal entry.
                foreach (ScreenDrug screenDrug in dict[ddTypeKey].Reverse<ScreenDrug>()) {
                    if (screenDrug.Prospective) {
                        hasProspectiveDrug = true;
                    }
                    else {
                        if (removeProfiledDrugs) {
                            dict[ddTypeKey].Remove(screenDrug);
                        }
                    }
                }

                if (!hasProspectiveDrug) {
                    dict.Remove(ddTypeKey);
                }
            }
        }

        /// <summary>
        /// Lists the clinical record IDs that the category's ExclusionCategory excludes for the
        /// given module type. With no category, or no exclusion category, the list is empty and
        /// nothing is excluded.
        /// </summary>
        private static List<UnivID> getClinicalModuleUnivIDsToExclude(CustomExclusionInclusionCategories category, UnivIDType moduleType) {
            List<UnivID> clinicalModTosExclude = new List<UnivID>();
            if (category != null && category.ExclusionCategory != null) {
                List<CustomClinicalExclusionRecord> ccClinRecords = CustomClinicalExclusionRecord.GetExcludedClinicalModules(category.ExclusionCategory, moduleType).ToList();
                foreach (CustomClinicalExclusionRecord indCCEdrug in ccClinRecords) {
                    clinicalModTosExclude.Add(indCCEdrug.GetExcludedModule().ID);
                }
            }

            return clinicalModTosExclude;
        }

        /// <summary>
        /// Returns the drugs with each packaged drug replaced by its dispensable generic, which
        /// keeps the Prospective flag. It fills replacementDrugs from the generic's UnivID text to
        /// the first packaged drug's ID, the same mapping the screens above build inline.
        /// </summary>
        private static ScreenDrug[] getDispensableGenericEquivalents(ScreenDrug[] drugsList, out Dictionary<string, string> replacementDrugs) {
            List<ScreenDrug> masterList = new List<ScreenDrug>();
            replacementDrugs = new Dictionary<string, string>();

            for (int i = 0; i <= drugsList.Length - 1; i++) {
                IUnivIDObject univObject = drugsList[i].GetUnivIDObject();
                if (univObject is PackagedDrug) {
                    ScreenDrug replacementDrug = ScreenDrug.GetInstanceX((univObject as PackagedDrug).DispensableGeneric, drugsList[i].Prospective);
                    masterList.Add(replacementDrug);
                    if (!replacementDrugs.ContainsKey(replacementDrug.ID.ToString())) {
                        replacementDrugs.Add(replacementDrug.ID.ToString(), univObject.ID.ID.ToString());
                    }
                }
                else {
                    masterList.Add(drugsList[i]);
                }
            }

            return masterList.ToArray();
        }

        /// <summary>
        /// Gives the packaged drug's description for a replacement generic's UnivID text, or an
        /// empty string when the ID is not in replacementDrugs.
        /// </summary>
        private static String getReplacementDescription(String item, Dictionary<String, String> replacementDrugs) {
            if (replacementDrugs.ContainsKey(item)) {
                PackagedDrug pkgedDrugMatch = PackagedDrug.GetInstance(replacementDrugs[item]);
                ScreenDrug replacement = (ScreenDrug)ScreenDrug.GetInstanceX((IScreenableDrug)(new UnivID(pkgedDrugMatch.ID.ToString()).GetInstance()));
                return pkgedDrugMatch.Description.ToString();
            }
            else {
                return string.Empty;
            }
        }

        /// <summary>
        /// Example: O'X becomes O''X, and null becomes an empty string, so a missing value produces
        /// an empty quoted literal.
        /// </summary>
        private static string escapeSqlValue(object value) {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Throws ArgumentException with a resource message for a null profile or an empty drug
        /// list and, when asked, for a null allergen or condition array. An empty allergen or
        /// condition array passes.
        /// </summary>
        private static void validateProfile(IProfile profile, bool validateAllergens, bool validateConditions) {
            // validate parameters
            if (profile == null) {
                throw new ArgumentException(Utilities.GetResourceMessageString("Screening_NullProfile"));
            }
            if (profile.Drugs == null || profile.Drugs.Count() == 0) {
                throw new ArgumentException(Utilities.GetResourceMessageString("Screening_NullProfileDrugs"));
            }

            if (validateAllergens && profile.Allergens == null) {
                throw new ArgumentException(Utilities.GetResourceMessageString("Screening_NullProfileAllergens"));
            }

            if (validateConditions && profile.Conditions == null) {
                throw new ArgumentException(Utilities.GetResourceMessageString("Screening_NullProfileConds"));
            }
        }

        /// <summary>
        /// Groups drugs by ID in input order. Example: entries A1, B, A2, where A1 and A2 share ID
        /// A, give A: [A1, A2] and B: [B]. Callers read these lists to find products listed more
        /// than once.
        /// </summary>
        private static Dictionary<UnivID, List<ScreenDrug>> buildDrugHash(List<ScreenDrug> drugs) {
            Dictionary<UnivID, List<ScreenDrug>> drugHash = new Dictionary<UnivID, List<ScreenDrug>>();

            List<ScreenDrug> drugDupesList = null;

            foreach (ScreenDrug drug in drugs) {
                drugDupesList = new List<ScreenDrug>();
                if (!drugHash.ContainsKey(drug.ID)) {
                    drugDupesList.Add(drug);
                    drugHash.Add(drug.ID, drugDupesList);
                }
                else {
                    drugHash[drug.ID].Add(drug);
                }
            }

            return drugHash;
        }
        #endregion
    }
}
