/*
 * Pairs a sequence number with a brand-name drug id, and turns a list of such links into drug
 * objects, keeping the list's order.
 */
using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core {
    
    /// <summary>Summary description for BrandNameDrugLink</summary>
    internal class BrandNameDrugLink {

        private int sequenceNumber;
        private UnivID brandNameDrugUnivID;

        static BrandNameDrugLink() {
            // instantiate PackagedDrug.UnividType to make sure necessary DiF4 initializations are done
            UnivIDType univIDType = PackagedDrug.UnividType;
        }

        internal BrandNameDrugLink(int seqNumber, string univID) {
            sequenceNumber = seqNumber;
            this.brandNameDrugUnivID = new UnivID(univID);
            
        }

       

        /// <summary>
        /// With no search term every link is resolved; with one, only links whose sequence number
        /// equals the term's are kept.
        /// </summary>
        internal static IUnivIDObject[] GetDrugInstances(List<BrandNameDrugLink> items, GenericDrugConceptSearchTerm filterForSearchTerm = null) {
            List<IUnivIDObject> branddrugs = new List<IUnivIDObject>();
            foreach (BrandNameDrugLink item in items) {
                if (filterForSearchTerm != null) {
                    // Example: for links numbered 1, 2, 2 and a term numbered 2, the last two
                    // links are resolved and the first is skipped.
                    if (!filterForSearchTerm.SequenceNumber.Equals(item.sequenceNumber)) continue; // Filtered out if it doesn't match
                }
                branddrugs.Add(item.brandNameDrugUnivID.GetInstance());
            }
            return branddrugs.ToArray();
        }
    }

}
