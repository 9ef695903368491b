/*
 * Defines concept-type filter values as static instances of a class with a private constructor, so
 * no other values can be created. ToString yields each instance's identifier string, and GetAll
 * hands out a fresh array of them.
 */
using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// This object represents a Filter for Controlled Substance Concepts being
    /// returned. You would set up a List with the Types you are interested in.
    /// </summary>
    public class ControlledSubstanceConceptType
    {
        /// <summary>
        /// Each instance pairs an identifier string, returned by ToString, with a display name.
        /// Compare instances by reference, since the class does not override Equals.
        /// </summary>
        public static readonly ControlledSubstanceConceptType
            RxNormSemanticBrandedDrug = new ControlledSubstanceConceptType("GALRITIX.EXTVOCABFDB+502", "RxNormSemanticBrandedDrug");
        public static readonly ControlledSubstanceConceptType
            RxNormSemanticClinicalDrug = new ControlledSubstanceConceptType("GALRITIX.EXTVOCABFDB+501", "RxNormSemanticClinicalDrug");
        public static readonly ControlledSubstanceConceptType
            RxNormBrandedPack = new ControlledSubstanceConceptType("GALRITIX.EXTVOCABFDB+504", "RxNormBrandedPack"); 
        public static readonly ControlledSubstanceConceptType
            RxNormGenericPack  = new ControlledSubstanceConceptType("GALRITIX.EXTVOCABFDB+503", "RxNormGenericPack") ;
        public static readonly ControlledSubstanceConceptType
            DispensableDrug = new ControlledSubstanceConceptType("GALRITIX.DISPDRUG", "DispensableDrug") ;
        public static readonly ControlledSubstanceConceptType
            DispensableGeneric = new ControlledSubstanceConceptType("GALRITIX.DISPGEN", "DispensableGeneric");
        public static readonly ControlledSubstanceConceptType
            PackagedDrug = new ControlledSubstanceConceptType("GALRITIX.PACKDRUG", "PackagedDrug");

        private string univid { get; set; }
        private string name { get; set; }

        private ControlledSubstanceConceptType(string univid, string name)
        {
            this.univid = univid;
            this.name = name;
        }

        /// <summary>
        /// Returns the identifier, not the name, so formatting an instance yields the identifier
        /// rather than the display name.
        /// </summary>
        public override string ToString()
        {
            return univid.ToString();
        }

        /// <summary>
        /// Builds a new array on each call, in the order added below, so a caller can change it
        /// without touching the static instances.
        /// </summary>
        public static ControlledSubstanceConceptType[] GetAll()
        {
            List<ControlledSubstanceConceptType> rv = new List<ControlledSubstanceConceptType>();
            rv.Add(RxNormSemanticBrandedDrug);
            rv.Add(RxNormSemanticClinicalDrug);
            rv.Add(RxNormBrandedPack);
            rv.Add(RxNormGenericPack);
            rv.Add(DispensableDrug);
            rv.Add(PackagedDrug);

            return rv.ToArray();
        }

    }
}
