/*
 * Holds one drug-allergy screening hit and the message shown for it. It is built in one of two
 * ways: from a drug, an allergen and a first link, or from a drug alone to flag that inactive
 * ingredients were not reviewed. The second form has no allergen or links and is informational
 * only. Each change to the drug list or the links calls buildScreeningMessage again. That method
 * gets interacting and replacement names from messageIngredientDesc and picks a resource template
 * by the hit type of the first link. Results sort by their message text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
//HANDLE OBSOLETE WARNINGS
#pragma warning disable 0612
namespace BrimeDex.DIF4.Screening
{
	/// <summary>
	/// Stores the results for a drug screen for allergies.
	/// </summary>
	[Serializable]
	public sealed class DrugAllergyScreenResult : IScreenResult, IComparable<IScreenResult>
	{
		/// <summary>
		/// Primary drug, returned only by the obsolete GetDrug; the message is built from the drugs
		/// list instead.
		/// </summary>
		private ScreenDrug drug;
		private List<ScreenDrug> drugs = new List<ScreenDrug>();
		private ScreenAllergen allergy;
		private List<DrugAllergyLink> drugAllergyLinks = new List<DrugAllergyLink>();
		private bool noInactiveReviewed;
		private Multistring screenMessage;

		#region Constructors
		internal DrugAllergyScreenResult(ScreenDrug drug, ScreenAllergen allergy, DrugAllergyLink drugLink, List<ScreenDrug> duplicateDrugs = null)
		{
			this.drug = drug;
			// A null or empty duplicate list falls back to a one-item list holding the primary
			// drug, so after construction GetDrugs and the message have at least that drug.
			this.drugs = duplicateDrugs != null && duplicateDrugs.Count > 0 ? duplicateDrugs : new List<ScreenDrug>() { drug };
			this.allergy = allergy;
			// The first link decides HitType, so it must be in the list before the message is
			// built below.
			this.drugAllergyLinks.Add(drugLink);
			noInactiveReviewed = false;
			// Built last, after every field it reads has been set.
			this.screenMessage = this.buildScreeningMessage();
		}

        internal DrugAllergyScreenResult(ScreenDrug drug, List<ScreenDrug> duplicateDrugs = null)
		{
			this.drug = drug;
            this.drugs = duplicateDrugs != null && duplicateDrugs.Count > 0 ? duplicateDrugs : new List<ScreenDrug>() { drug };
			// With noInactiveReviewed set, buildScreeningMessage never reads the allergen or the
			// links, so a null allergen and an empty list are enough here.
			this.allergy = null;
			this.drugAllergyLinks = new List<DrugAllergyLink>();
			this.noInactiveReviewed = true;
			this.screenMessage = this.buildScreeningMessage();
		}

        /// <summary>
        /// Rebuilds the cached screen message, so the drug list shown in ScreenMessage
        /// matches the drugs set here.
        /// </summary>
        internal void SetScreenDrugs(List<ScreenDrug> drugs)
        {
            // The list object is stored as passed. Later changes the caller makes to it show in
            // GetDrugs, but not in the message until this is called again.
            this.drugs = drugs;
            this.screenMessage = this.buildScreeningMessage();
        }

		internal void AddDrugAllergyLink(DrugAllergyLink drugLink)
		{
			// Links are appended in order. HitType still comes from the first one, while
			// messageIngredientDesc collects names from all of them.
			this.drugAllergyLinks.Add(drugLink);
			this.screenMessage = this.buildScreeningMessage();
		}

		internal UnivIDType HitType
		{
			// Type of the first link's matched allergen ID, or null when there are no links. It
			// picks the message branch and decides how messageIngredientDesc reads the links.
			get { return this.drugAllergyLinks.Count > 0 ? this.drugAllergyLinks[0].AllergenMatch.ID.UnivIDType : null; }
		}

		//this is the method that builds the screening message
		private Multistring buildScreeningMessage()
		{
			string screenMessage;
			// Inactive-not-reviewed results use a fixed message with no arguments.
			if (this.noInactiveReviewed)
			{
			screenMessage = Utilities.FormatMessage("ScreeningMessage_DAM_InactiveNotReviewed");
			}
			else
			{
				// The drug names from GetDrugs go to the helper with "and" as the joining word.
				string drugDesc = Utilities.buildNoDupScreenDrugSortedCommaString(this.GetDrugs(), "and");
                
				string allergyDesc = this.allergy.Description.ToString();

                string interactingIngred, replacementIngred;

				string reactionText = string.Empty;
                string dupDrugSk = "";
                // The _MultipleDescriptions suffix applies when more than one drug remains and the
                // joined text holds " and ". Only the WithIngredient template below uses it.
                // Example: drugs joined as "X and Y" select
                // ScreeningMessage_DAM_WithIngredient_MultipleDescriptions.
                if (this.GetDrugs().Length > 1 && drugDesc.Contains(" and "))
                {
                    dupDrugSk = "_MultipleDescriptions";
                }

				// Example: severity "severe" and reaction "rash" give " in which severe rash was
				// experienced". With no severity that word is left out, and with no reaction the
				// text stays empty. No period is added here.
				if (!string.IsNullOrEmpty(this.allergy.Reaction))
				{
					//"... in which (severe|mild|moderate) reaction was experienced."
					reactionText = " in which " + (string.IsNullOrEmpty(this.allergy.ReactionSeverity) ? string.Empty : (this.allergy.ReactionSeverity + " ")) + this.allergy.Reaction + " was experienced";
				}

				// A custom allergy description, when present, replaces the coded one.
				if (!string.IsNullOrEmpty(this.allergy.CustomDescription)) allergyDesc = this.allergy.CustomDescription;

				//interactingIngred and replacementIngred inititialize strings that will be used to format the message
                this.messageIngredientDesc(out interactingIngred, out replacementIngred);

				string hitTypeDescription;

				// HitType is dereferenced here, so this path needs at least one link in the list.
				if (this.HitType.Equals(Ingredient.UnividType))
				{
					//ingredient
					hitTypeDescription = Utilities.GetResourceMessageString("ScreeningMessage_DAM_HitTypeDesc_Ingredient");

					// With no interacting names, a replacement name selects the replacement
					// template; otherwise the plain ScreeningMessage_DAM template is used.
					if (string.IsNullOrEmpty(interactingIngred))
					{
						//there is no ingredient listed in the interactingIngred variable
						if (!string.IsNullOrEmpty(replacementIngred))
						{
							//there is an ingredient listed in the replacementIngred variable
							screenMessage = Utilities.FormatMessage("ScreeningMessage_DAM_WithIngredientReplacement",
                                drugDesc,
                                hitTypeDescription,
								allergyDesc,
								replacementIngred,
								reactionText
							);
						}
						else
						{
							//there are no ingredient links for the drugAllergy interaction
							screenMessage = Utilities.FormatMessage("ScreeningMessage_DAM",
                                drugDesc,
								hitTypeDescription,
								allergyDesc,
								reactionText
							);
						}
					}
					else
					{
						//there is an ingredient listed in the interactingIngred variable
						screenMessage = Utilities.FormatMessage("ScreeningMessage_DAM_WithIngredient" + dupDrugSk, drugDesc,
                            hitTypeDescription,
							allergyDesc,
							interactingIngred,
							reactionText
						);
					}
				}
				else if (this.HitType.Equals(AllergenGroup.UnividType))
				{
					//Allergen Group
					hitTypeDescription = Utilities.GetResourceMessageString("ScreeningMessage_DAM_HitTypeDesc_AllergenGroup");

					if (!string.IsNullOrEmpty(interactingIngred))
					{
						// The argument order differs from the ingredient templates: reaction text
						// comes before the group names. The order here must follow this template's
						// placeholders.
						screenMessage = Utilities.FormatMessage("ScreeningMessage_DAM_AllergenGroup",
                            drugDesc,
							allergyDesc,
							reactionText,
							interactingIngred
						);
					}
					else
					{
						screenMessage = Utilities.FormatMessage("ScreeningMessage_DAM",
                            drugDesc,
							hitTypeDescription,
							allergyDesc,
							reactionText
						);
					}
				}
                else                 
				{
					//Cross sensitive Group
					hitTypeDescription = Utilities.GetResourceMessageString("ScreeningMessage_DAM_HitTypeDesc_XSensitivity");
					
                    // Any hit type that is neither an ingredient nor an allergen group lands in
                    // this branch. With no interacting names it falls back to the plain template,
                    // using the cross-sensitivity hit description.
                    if (!string.IsNullOrEmpty(interactingIngred))
					{
						// Cross Sensitivity with at least one ingredient
						screenMessage = Utilities.FormatMessage("ScreeningMessage_DAM_CrossSensitivityGroup",
                            drugDesc,
							allergyDesc,
							reactionText,
							interactingIngred
						);
					}
					else
					{
						screenMessage = Utilities.FormatMessage("ScreeningMessage_DAM",
                            drugDesc,
							hitTypeDescription,
							allergyDesc,
							reactionText
						);
					}
				}
			}

			return new Multistring(screenMessage);
		}

        /// <summary>
        /// Fills the two name strings used by the message. For an ingredient hit where the allergen
        /// is itself an ingredient, only replacement names are collected, and only when its status
        /// code is Replaced. For other ingredient hits, the matched allergen of every link becomes
        /// an interacting name. Allergen-group and cross-sensitivity hits collect their matched
        /// groups and never give a replacement. Any other hit type gathers the
        /// InteractingIngredients of every link.
        /// </summary>
        private void messageIngredientDesc(out string interactingIngred, out string replacementIngred)
        {
            List<Ingredient> interactingIngredientList = new List<Ingredient>();
            // Starts empty, so the replacement string is built from no items unless a replaced
            // allergen fills it.
            Ingredient[] replacementIngredientArray = new Ingredient[] { };

            if (this.HitType.Equals(Ingredient.UnividType))
            {
                //if the hit is an ingredient
                if (this.allergy.ID.UnivIDType.Equals(Ingredient.UnividType))
                {
                    //if the allergy is a replaced ingredient, show the 'the active'
                    var ingredAllergy = Ingredient.GetInstance((Int32)this.allergy.ID.IDAsInt);
                    // Only a Replaced status yields replacement ingredients. Any other status
                    // leaves both strings built from empty collections.
                    if (ingredAllergy.StatusCode.CodeValue == StatusCodeAllergenGroup.Replaced.CodeValue)
                    {
                        replacementIngredientArray = ingredAllergy.GetReplacementIngredients();
                    }
                }
                else
                {
                    foreach (var drugAllergyLink in drugAllergyLinks)
                    {
                        // The cast relies on each link's match being an ingredient, as the first
                        // link's HitType indicates.
                        var allergen = (Ingredient)drugAllergyLink.AllergenMatch;
                        interactingIngredientList.Add(allergen);
                    }
                }

                interactingIngred = Utilities.buildSortedCommaString(interactingIngredientList.ToArray(), "and");
                replacementIngred = Utilities.buildSortedCommaString(replacementIngredientArray, "and");
            }
            else if (this.HitType.Equals(AllergenGroup.UnividType))
            {
                List<AllergenGroup> interAllergenGroupList = new List<AllergenGroup>();
                foreach (var drugAllergyLink in drugAllergyLinks)
                {
                    var allergen = (AllergenGroup)drugAllergyLink.AllergenMatch;
                    interAllergenGroupList.Add(allergen);
                }
                interactingIngred = Utilities.buildSortedCommaString(interAllergenGroupList.ToArray(), "and");
                // Group hits never carry a replacement name.
                replacementIngred = "";
            }
            else if (this.HitType.Equals(AllergenGroupXSensitivity.UnividType))
            {
                List<AllergenGroupXSensitivity> interAllergenXSgenList = new List<AllergenGroupXSensitivity>();
                foreach (var drugAllergyLink in drugAllergyLinks)
                {
                    var allergen = (AllergenGroupXSensitivity)drugAllergyLink.AllergenMatch;
                    interAllergenXSgenList.Add(allergen);
                }
                interactingIngred = Utilities.buildSortedCommaString(interAllergenXSgenList.ToArray(), "and");
                replacementIngred = "";
            }
            else
            {
                //else not a TRUE HIT and we will process the links for links Ingredient Links
                foreach (var drugAllergyLink in drugAllergyLinks)
                {
                    // Here the names come from each link's InteractingIngredients rather than from
                    // the matched allergen.
                    interactingIngredientList.AddRange(drugAllergyLink.InteractingIngredients);
                }
                interactingIngred = Utilities.buildSortedCommaString(interactingIngredientList.ToArray(), "and");
                replacementIngred = Utilities.buildSortedCommaString(replacementIngredientArray, "and");
            }
        }
		#endregion

		#region Public Methods

        [Obsolete("GetDrug() is deprecated, please use ScreenDrug[] GetDrugs() instead.")]
        public ScreenDrug GetDrug()
        {
            return this.drug;
        }

		public ScreenDrug[] GetDrugs()
		{
			// Returns a new array, so callers cannot change the stored list through it.
			return this.drugs.ToArray();
		}

		public ScreenAllergen GetAllergen()
		{
			return this.allergy;
		}

		/// <summary>
		/// Gets a list of all the sub-elements/further details of the screen result
		/// </summary>
		public DrugAllergyLink[] GetDrugAllergyLinks()
		{
			return this.drugAllergyLinks.ToArray();
		}
		#endregion
		#region Object Overrides
		public override string ToString()
		{
			return this.ScreenMessage.ToString();
		}
		#endregion

		#region Public Properties (Filter Properties)
		/// <summary>
		/// True only for the inactive-not-reviewed form built by the drug-only constructor.
		/// </summary>
		public Boolean IsInformationalResultOnly
		{
			get
			{
				if (this.noInactiveReviewed)
				{
					return true;
				}
				return false;
			}
		}
		#endregion
		#region result data (generic)
		/// <summary>
		/// Gets the screening message for this result.
		/// </summary>
		public Multistring ScreenMessage
		{
			get { return this.screenMessage; }
		}

		public Boolean ContainsDuplicateDrugs { get; internal set; }

		#endregion
		#region IComparable<IScreenResult> Members

		public int CompareTo(IScreenResult other)
		{
			// A null other makes this result compare greater. Otherwise results are ordered by
			// message text, so results with the same message compare equal.
			if (other == null) return 1;
			return this.ScreenMessage.CompareTo(other.ScreenMessage);
		}

		#endregion
	}
}
