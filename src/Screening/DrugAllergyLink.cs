using System;
using System.Data;
using System.Collections.Generic;
using BrimeDex.DIF4.Core;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Encapsulates a Drug to Allergy in a screening.
    /// </summary>
    public sealed class DrugAllergyLink : IComparable<DrugAllergyLink>
    {
        /// <summary>
        /// The index of the field that has the UnivID of the allergen/group/sensitivity
        /// </summary>
        private const int FLD_HITVAL_UNIVID = 0;

        /// <summary>
        /// The index of the field that has the UnivID of the drug, ingredient or group.
        /// </summary>
        private const int FLD_RELATED_HITVAL_UNIVID = 1;

        /// <summary>
        /// The index of the field that has the UnivID of the interacting ingredients.
        /// </summary>
        private const int FLD_INTERACTINGHICS = 2;

        /// <summary>
        /// The index of the field that has the code for types of active products.
        /// </summary>
        private const int FLD_ACTIVEPRODUCTSCODE = 3;

        /// <summary>
        /// The index of the field that has the code for whether the cross sensitivity is offset by an ingredient.
        /// </summary>
        private const int FLD_INGREDIENTHITTYPECODE = 4;

        /// <summary>
        /// Galritix code type of all possible Active Product existence codes for a Drug-Allergy link.
        /// </summary>
        private const int GALRITIX_CODETYPE_ACTIVE_PRODUCT_EXISTENCE = 154;

        /// <summary>
        /// Galritix code type for whether the allergy is triggered by an allergen or a cross-sensitivity,
        /// and if a cross-sensitivity, if the active ingredient is acting as the crosser for the sensitivity.
        /// </summary>
        private const int GALRITIX_CODETYPE_INGREDIENT_TYPE_BASIS_CODE = 155;

        /// <summary>
        /// UnivID of the allergen/group/sensitivity that triggered this Drug-Allergy link.
        /// </summary>
        private UnivID hitValueUnivID;

        /// <summary>
        /// The UnivIDs of the drug, ingredient or group that is related to the HitValueUnivID.
        /// </summary>
        private UnivID relatedHitValueUnivID;

        /// <summary>
        /// UnivID of the interacting ingredients.
        /// </summary>
        private string hitInteractingIngredients;

        /// <summary>
        /// A code for types of active products.
        /// </summary>
        private string activeProductsCode;

        /// <summary>
        /// A code for whether the cross sensitivity is offset by an ingredient.
        /// </summary>
        private string ingredientHitTypeCode;

        /// <summary>
        /// Private constructor is accessed by ScreeningEngine.
        /// </summary>
        /// <param name="row">the row from the database.</param>
        internal DrugAllergyLink(DataRow row)
        {
            hitValueUnivID = new UnivID(Utils.GetString(row, FLD_HITVAL_UNIVID));
            relatedHitValueUnivID = new UnivID(Utils.GetString(row, FLD_RELATED_HITVAL_UNIVID));
            hitInteractingIngredients = Utils.GetString(row, FLD_INTERACTINGHICS);
            activeProductsCode = Utils.GetString(row, FLD_ACTIVEPRODUCTSCODE);
            ingredientHitTypeCode = Utils.GetString(row, FLD_INGREDIENTHITTYPECODE);
            // Built eagerly here, so the lazy null check in IngredientTypeBasisCode runs only when
            // this lookup returns null.
            this._ingredientTypeBasisCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_INGREDIENT_TYPE_BASIS_CODE, ingredientHitTypeCode);
            // Loaded eagerly, so building a link throws if the hit id does not resolve.
            this._allergenMatch = hitValueUnivID.GetInstanceX();
        }

        /// <summary>
        /// Returns the UnivID of the Drug, Ingredient, Sensitivity or Group that is related to the HitValueUnivID.
        /// </summary>
        internal UnivID RelatedAllergenMatchUnivID
        {
            get
            {
                return this.relatedHitValueUnivID;
            }
        }

        /// <summary>
        /// Gets a relative score for the type of hit id.
        /// </summary>
        /// <param name="idType">The idtype to match up.</param>
        /// <returns>A number to use for relative comparision.  Lower is better.</returns>
        private static int getHitTypeScore(UnivIDType idType)
        {
            // Ordering used by CompareTo when two hit ids differ: an ingredient ranks before a
            // group, which ranks before a cross-sensitivity, which ranks before anything else.
            if (Ingredient.UnividType.Equals(idType)) return 1;

            if (AllergenGroup.UnividType.Equals(idType)) return 2;

            if (AllergenGroupXSensitivity.UnividType.Equals(idType)) return 3;

            return 99;
        }

        /// <summary>
        /// The allergen, group or sensitivity that triggered this Drug-Allergy link.
        /// </summary>
        private BrimeDex.APIShared.IUnivIDObject _allergenMatch = null;

        /// <summary>
        /// Gets the allergen, group or sensitivity that triggered this Drug-Allergy link.
        /// </summary>
        public BrimeDex.APIShared.IUnivIDObject AllergenMatch
        {
            get
            {
                if (this._allergenMatch == null)
                {
                    this._allergenMatch = this.hitValueUnivID.GetInstanceX();
                }
                return this._allergenMatch;
            }
        }

        /// <summary>
        /// The interacting ingredients.
        /// </summary>
        public Ingredient[] InteractingIngredients
        {
            get
            {
                List<Ingredient> ingList = new List<Ingredient>();
                if (string.IsNullOrEmpty(this.hitInteractingIngredients) == false)
                {
                    // The field holds ingredient ids separated by semicolons; entries that do not
                    // parse as numbers or do not resolve are skipped.
                    string[] ing = this.hitInteractingIngredients.Split(';');
                    foreach (string ingid in ing)
                    {
                        int id = 0;
                        if (int.TryParse(ingid, out id))
                        {
                            Ingredient newIng = Ingredient.GetInstance(id);
                            if (newIng != null)
                            {
                                ingList.Add(newIng);
                            }
                        }
                    }
                }
                return ingList.ToArray();
            }
        }

        /// <summary>
        /// Returns the code for whether the set of active ingredients is a unique set.
        /// </summary>
        public BrimeDex.DIF4.Core.GALRITIXCode ActiveProductsExistenceCode
        {
            get
            {
                return GALRITIXCode.GetInstance(DrugAllergyLink.GALRITIX_CODETYPE_ACTIVE_PRODUCT_EXISTENCE, this.activeProductsCode);
            }
        }

        /// <summary>
        /// Returns the code for whether the cross sensitivity is offset by an ingredient.
        /// </summary>
        private BrimeDex.DIF4.Core.GALRITIXCode _ingredientTypeBasisCode = null;

        /// <summary>
        /// Returns the code for whether the cross sensitivity is offset by an ingredient.
        /// </summary>
        public BrimeDex.DIF4.Core.GALRITIXCode IngredientTypeBasisCode
        {
            get
            {
                if (this._ingredientTypeBasisCode == null)
                {
                    this._ingredientTypeBasisCode = GALRITIXCode.GetInstance(DrugAllergyLink.GALRITIX_CODETYPE_INGREDIENT_TYPE_BASIS_CODE, this.ingredientHitTypeCode);
                }
                return this._ingredientTypeBasisCode;
            }
        }

        /// <summary>
        /// Converts to a string.
        /// </summary>
        /// <returns>A string.</returns>
        public override string ToString()
        {
            return this.AllergenMatch.ToString();
        }

        /// <summary>
        /// Compares two instances to each other to determine if this instance is less, equal, 
        /// or greater than the other instance.
        /// </summary>
        /// <param name="obj">instance to compare to.</param>
        /// <returns>-1.  0, or 1 depending on lt, eq, gt spec above.</returns>
        public int CompareTo(DrugAllergyLink obj)
        {
            if (obj == null)
            {
                return 1;
            }
            // Two different hits are ordered first by hit type score and only then by id; an equal
            // id falls through to the codes.
            int s = hitValueUnivID.CompareTo(obj.hitValueUnivID);
            if (s != 0) // if not same match
            {
                int mscore = getHitTypeScore(hitValueUnivID.UnivIDType); // which hit is better?
                int oscore = getHitTypeScore(obj.hitValueUnivID.UnivIDType);
                if (mscore < oscore)
                {
                    return -1;
                }
                else if (mscore > oscore)
                {
                    return 1;
                }
                else
                {
                    return s; // else return univ compare.
                }
            }
            // Throws if this link's code lookup returns null.
            s = this.ActiveProductsExistenceCode.CompareTo(obj.ActiveProductsExistenceCode);
            if (s != 0)
            {
                return s;
            }
            s = this.IngredientTypeBasisCode.CompareTo(obj.IngredientTypeBasisCode);
            if (s != 0)
            {
                return s;
            }
            // Assumes that the allergen object implements IComparable; the cast throws otherwise.
            s = ((IComparable)this.AllergenMatch).CompareTo(obj.AllergenMatch);
            return s;
        }

    }
}
