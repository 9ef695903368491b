using System;
using System.Collections.Generic;
using System.Linq;
using BrimeDex.DIF4.Core;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core.Dosing;
using System.Xml.Schema;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Drug entered for screening. Clinical IDs, single-ingredient flag and dispensable generics
    /// are captured once when it is built, while the link arrays load on first use and are then
    /// kept for the life of the instance.
    /// </summary>
    [Serializable()]
    public class ScreenDrug : CodeDescription, ISingleIngredient, IEquatable<ScreenDrug>
    {

        private static readonly object lockit = new object();
        
        private UnivIDSet clinicalIDs;
        private volatile System.Collections.Generic.List<DrugAllergyLink> drugAllergyLinks=new List<DrugAllergyLink>();
        private DrugAllergyLink[] damLinks;
    
        private DrugDrugLink[] ddimLinks;

        private DrugDrugLink[] ddimInactiveLinks;    
    
        private string customDescription = String.Empty;
        private bool prospective;
        private bool singleIngredientInd;
        private DispensableGeneric[] dispensablegenerics;
        private IScreenableDrug _drug;
        private object _tag;
        private RenalDosingAdjustmentCode preferredRenalAdjustmentCode = null;

        //the core constructor
        private ScreenDrug(IScreenableDrug drug, bool prospectiveDrug)
            : base(drug.ID, drug.Description)
        {
            // This snapshot is what GetClinicalIds(UnivIDType) filters. The parameterless
            // GetClinicalIds asks the wrapped drug again instead.
            this.clinicalIDs = drug.GetClinicalIds();
            this.prospective = prospectiveDrug;
            // The drug must also implement IFDBDrugConcept, or this cast throws and no instance is
            // created.
            this.singleIngredientInd = ((IFDBDrugConcept)drug).IsSingleIngredient;
            this.dispensablegenerics = ((IFDBDrugConcept)drug).GetDispensableGenerics();
            this._drug = drug;
        }

        //method used internally
        internal UnivIDSet GetClinicalIds(UnivIDType clinicalType)
        {
            // An empty set comes back when no captured ID has the requested type.
            UnivIDSet set = new UnivIDSet();
            foreach (UnivID id in clinicalIDs)
            {
                if (id.UnivIDType.Equals(clinicalType))
                {
                   set.Add(id);
                }
            }
            return set;         
        }
        //method used internally
        internal UnivIDSet GetClinicalIds()
        {
            return _drug.GetClinicalIds();            
        }

        //method used internally
        internal System.Collections.Generic.List<DrugAllergyLink> GetDAMLinks()
        {
            // An empty array counts as loaded. Only a null field triggers a new load.
            if (damLinks == null)
            {
                damLinks = getDrugAllergyLinks();
            }
            // Returns a fresh list each time, so callers can add or remove items without touching
            // the cached array.
            return new List<DrugAllergyLink>(damLinks);            
        }

        //method used internally
        internal System.Collections.Generic.List<DrugDrugLink> GetDDIMLinks()
        {
            if (ddimLinks == null)
            {
                // Drug-drug links come from the wrapped drug and are fetched once per instance.
                ddimLinks = _drug.GetDrugDrugLinks();
            }
            return new List<DrugDrugLink>(ddimLinks);
        }

        //method used internally
        internal System.Collections.Generic.List<DrugDrugLink> GetDDIMInactiveLinks()
        {
            if (ddimInactiveLinks == null)
            {
                // Inactive links are cached apart from the active ones, so one being loaded never
                // loads the other.
                ddimInactiveLinks = _drug.GetDrugDrugInactiveLinks();
            }
            return new List<DrugDrugLink>(ddimInactiveLinks);             
        }
        /// <summary>
        /// Loads the drug allergy links for this ScreenDrug
        /// </summary>
        /// <returns></returns>
        private DrugAllergyLink[] getDrugAllergyLinks()
        {
            // The lock object is static, so every ScreenDrug instance waits on this one lock while
            // its allergy links load.
            lock (lockit)
            {
                // Loads only while the list is empty. If the loader returns no links, the next
                // call loads again.
                if (drugAllergyLinks.Count == 0)
                {
                    drugAllergyLinks = ClinicalIDLoader.loadDrugAllergyLinksForScreenDrug(this.ID);
                }
            }
            return drugAllergyLinks.ToArray();
        }

        #region Static Factories
        //this is here purely to make the compiler happy.
        /// <summary>
        /// This method is not valid in this context.  Use <see cref="GetInstanceX(UnivID)"/> instead
        /// </summary>
        /// <param name="id"></param>
        public static IUnivIDObject GetInstance(UnivID id)
        {
            // Every UnivID-based factory always throws. Instances come only from the
            // IScreenableDrug overloads.
            throw new InvalidOperationException("GetInstance(UnivID) is not valid in this context. Use one of the Overloaded \"GetInstanceX\" methods instead");
        }

        public static IUnivIDObject GetInstanceX(UnivID id)
        {
            throw new InvalidOperationException("GetInstance(UnivID) is not valid in this context. Use one of the Overloaded \"GetInstanceX\" methods instead");
        }
        //this is here purely to make the compiler happy.
        /// <summary>
        /// This method is not valid in this context.  Use <see cref="GetInstanceX(UnivIDType, string)"/> instead
        /// </summary>
        /// <param name="id"></param>
        public static IUnivIDObject GetInstance(UnivIDType type, string id)
        {
            throw new InvalidOperationException("GetInstance(UnivIDType, String) is not valid in this context. Use one of the Overloaded \"GetInstanceX\" methods instead");
        }

        public static IUnivIDObject GetInstanceX(UnivIDType type, int id)
        {
            throw new InvalidOperationException("GetInstanceX(UnivIDType, int) is not valid in this context. Use one of the Overloaded \"GetInstanceX\" methods instead");
        }
        public static IUnivIDObject GetInstanceX(UnivIDType type, string id)
        {
            throw new InvalidOperationException("GetInstanceX(UnivIDType, String) is not valid in this context. Use one of the Overloaded \"GetInstanceX\" methods instead");
        }

        public static ScreenDrug GetInstanceX(IScreenableDrug drug, bool prospective=false)
        {
            // A null drug is reported as ArgumentException naming "drug", not as
            // ArgumentNullException.
            if (drug == null)
            {
                throw new ArgumentException(Utilities.GetResourceMessageString("ScreenDrug_NullScreenableDrug"), "drug");
            }
            return new ScreenDrug(drug, prospective);
        }

        public static ScreenDrug[] GetInstanceX(IScreenableDrug[] drugs, bool prospective=false)
        {
            if (drugs == null)
            {
                throw new ArgumentException(Utilities.GetResourceMessageString("ScreenDrugs_NullScreenableDrugs"), "drugs");
            }
            List<ScreenDrug> sdl = new List<ScreenDrug>();
            // One null element rejects the whole array, so no partial result is ever returned. An
            // empty array yields an empty result.
            foreach (IScreenableDrug sd in drugs)
            {
                if (sd == null)
                {
                    throw new ArgumentException(Utilities.GetResourceMessageString("ScreenDrugs_NullScreenableDrugs"), "drugs");
                }
                // Every drug in the batch gets the same prospective flag.
                sdl.Add(new ScreenDrug(sd, prospective));
            }
            return sdl.ToArray();
        }

        #endregion

        /// <summary>
        /// Designates this drug as either a prospective drug (the default) 
        /// or a drug profile.  All the studies for Clinical Drug Interactions
        /// and Drug-Drug Interactions factor this heavily into the results.
        /// </summary>
        public bool Prospective
        {
            get { return prospective; }                 
            // Prospective can change after construction, and Equals reads its current value.
            set { prospective = value; }                
        } // Prospective
        
        /// <summary>
        /// Allows you to specify a custom description for this ScreenDrug.
        /// </summary>
        /// <remarks>For instance, you may want to combine two products together.
        /// However, you will still want to submit the original clinical IDs,
        /// so the API internally uses the newly created concept's Clinical IDs.
        /// <para>You can then use this property to give this new screen drug
        /// a new description.</para></remarks>
        public string CustomDescription
        {
            get { return customDescription; }            
            set { customDescription = value; }
          
        } // CustomDescription



        public IUnivIDObject GetUnivIDObject()
        {
            return this.ID.GetInstance();
        }

        public IUnivIDObject GetUnivIDObjectX()
        {
            return this.ID.GetInstanceX();
        }

       
       /// <summary>
        /// For a given ScreenDrug, tests whether that drug is a single concept or is a combination of drugs
       /// </summary>
        public bool IsSingleIngredient
        {
            get { return this.singleIngredientInd; }
        } // IsSingleIngredient

        #region Dosing Support
        /// <summary>
        /// Gets or sets the exact dosing details that are to be used throughout the screen.
        /// </summary>
        public DrugDose Dosing
        {
            get;
            set;
        } // Dosing

        /// <summary>
        /// Gets whether dosing details have been set on this instance.
        /// </summary>
        /// <returns>true if dosing details have been set, otherwise false.</returns>
        public bool HasDosing
        {
            // Dosing is the only thing this checks, so assigning null clears it.
            get { return this.Dosing != null; }
        } // HasDosing

        /// <summary>
        /// Gets or sets the preferred renal adjustment code
        /// </summary>
        /// <remarks>If exact instructions are provided for screening, and the drug is in the renal category, 
        /// you may desire to use your own KDOQI value instead of their default.
        /// Since all our drugs are multi-phasic, you will need to designate the applicable KDOQI level.
        /// </remarks>
        public RenalDosingAdjustmentCode PreferredRenalDoseAdjustmentCode
        {
            get
            {
                return preferredRenalAdjustmentCode;
            }
            set { preferredRenalAdjustmentCode = value; }
        } // PreferredRenalDoseAdjustmentCode

        /// <summary>
        /// Gets whether or not a preferred renal adjustment code has been set
        /// </summary>
        public bool HasPreferredRenalAdjustmentCode
        {
            // Null means no preferred code, and Equals then needs the other drug to have none as
            // well.
            get { return PreferredRenalDoseAdjustmentCode != null; }
        } // HasPreferredRenalAdjustmentCode
        #endregion

        /// <summary>
        /// Allows you to store anything you like with an instance of ScreenDrug.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        } // Tag

        /// <summary>
        /// Returns true if the two ScreenDrug instances are equal (that is, if they have the same value).
        /// </summary>
        /// <param name="other">The ScreenDrug instance to compare this instance to.</param>
        public bool Equals(ScreenDrug other)
        {
            //Null *not* equal.
            if (object.ReferenceEquals(other, null))
            {
                return false;
            }
            // Drugs with different IDs are never equal, whatever their other settings.
            if (!this.ID.Equals(other.ID))
            {
                return false;
            }
            // Dosing counts only when both sides have it. One with dosing and one without are
            // unequal.
            if (this.HasDosing != other.HasDosing)
            {
                return false;
            }
            else if (this.HasDosing == true && other.HasDosing == true)
            {
                if (!this.Dosing.Equals(other.Dosing))
                {
                    return false;
                }
            }
            // The renal code follows the same rule as dosing: both absent, or both present and
            // equal.
            if (this.HasPreferredRenalAdjustmentCode != other.HasPreferredRenalAdjustmentCode)
            {
                return false;
            }
            else if (this.HasPreferredRenalAdjustmentCode == true && other.HasPreferredRenalAdjustmentCode == true)
            {
                if (!this.PreferredRenalDoseAdjustmentCode.Equals(other.PreferredRenalDoseAdjustmentCode))
                {
                    return false;
                }
            }
            // String inequality compares values, so two separately built descriptions with the
            // same text still match.
            if (this.CustomDescription != other.CustomDescription)
            {
                return false;
            }
            if (this.Prospective != other.Prospective)
            {
                return false;
            }
            // Tag has static type object, so this compares references. Two equal values in
            // different boxes count as different.
            if (this.Tag != other.Tag)
            {
                return false;
            }
            return true;
        } // Equals(ScreenDrug)

        public class DosingValidation
        {
            public DosingValidation() {}
             public bool IsValidConceptLevel { get; internal set; }
            public bool IsLinkedToOnlyOneClinForm { get; internal set; }

            public bool IsValidForDosing
            {
                get
                {                    
                    // A concept is usable for dosing only when both checks pass.
                    return IsValidConceptLevel && IsLinkedToOnlyOneClinForm;
                }
            }

        }
        /// <summary>
        /// Test a dosing drug to see if it is actually valid for dosing.
        /// The drug must be a Dispensable Generic (DISPGEN), Dispensable Drug (DISPDRUG) or Packaged Drug (PACKDRUG) concept.
        /// <para>The second part is that the concept must only be linked to <strong>one</strong> dispensable generic.  
        /// This is necessary for the API to be able to link the dosing instructions to the proper underlying drug.  DISPGEN is by 
        /// definition linked to a single drug; the other concepts are checked.</para>
        /// </summary>
        public DosingValidation IsConceptValidForDosing
        {
            get
            {
                DosingValidation dv = new DosingValidation();
                
                // The test reads the text form of the concept ID, so it depends on the
                // GALRITIX.PACKDRUG, GALRITIX.DISPDRUG and GALRITIX.DISPGEN prefixes.
                string t = this.GetUnivIDObject().ID.ToString();
                if (t.StartsWith("GALRITIX.PACKDRUG") || t.StartsWith("GALRITIX.DISPDRUG") || t.StartsWith("GALRITIX.DISPGEN"))
                {
                    dv.IsValidConceptLevel = true;
                    //DispGen is tied to one and only one drug.  no need for checks here.
                    //all others here need to verify that they truly are just a 1:1 mapping...drug:screendrug
                    if (t.StartsWith("GALRITIX.DISPGEN"))
                    {
                        // A DISPGEN concept is taken as linked to exactly one dispensable generic
                        // without a lookup.
                        dv.IsLinkedToOnlyOneClinForm = true;
                    }
                    //we need to deal with the other two types
                    else
                    {
                        // PACKDRUG and DISPDRUG qualify only with exactly one dispensable generic.
                        // Zero or several both fail.
                        if ((this.GetUnivIDObject() as IFDBDrugConcept).GetDispensableGenerics().Length == 1)
                        {
                            dv.IsLinkedToOnlyOneClinForm = true;
                        }
                        else
                        {
                            dv.IsLinkedToOnlyOneClinForm = false;
                        }
                    }
                }
                else
                {
                    // Any other concept level fails both checks.
                    dv.IsValidConceptLevel = false;
                    dv.IsLinkedToOnlyOneClinForm = false;
                }
                return dv;
            }
        }
    } // ScreenDrug
} // BrimeDex.DIF4.Screening
