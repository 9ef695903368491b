using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening {

    /// <summary>
    /// The <c>GeriatricScreenResult</c> class represents a geriatric precaution as a result of a screen.
    /// </summary>
    [Serializable]
    public sealed class GeriatricScreenResult : IScreenResult, IComparable<GeriatricScreenResult> {
        private List<ScreenDrug> drugs;
        private GeriatricRecord geriRecord;
        private Multistring screenMessage;
        private ScreenDrug profileDrug;

        internal GeriatricScreenResult(ScreenDrug profileDrug, List<ScreenDrug> drugs, GeriatricRecord geriRecord) {
            // The drugs list is kept by reference, and the message is built once, here.
            // SetScreenDrugs does not rebuild it.
            this.drugs = drugs;
            this.geriRecord = geriRecord;
            this.profileDrug = profileDrug;
            this.screenMessage = buildScreeningMessage();
        }

        /// <exclude />
        internal void SetScreenDrugs(List<ScreenDrug> drugs) {
            this.drugs = drugs;
        }

        private Multistring buildScreeningMessage() {
            string comboDrugs = Utilities.buildScreenDrugSortedCommaString(GetDrugs(), "and");
            // The record's description, trimmed, names the ingredient in the combination-product
            // wording.
            string product = geriRecord.ToString().Trim();
            string severityLevel = geriRecord.SeverityLevelCode.GetScreenMessage().ToString();

            // here we are building the list string component that goes in parenthesis in the message
            List<string> listReference = new List<string>();
            // Only the code value "Y" counts as a list membership. This throws if a list code does
            // not resolve.
            if (geriRecord.BeersListCode.CodeValue.Equals("Y")) {
                listReference.Add("BEERS");
            }
            if (geriRecord.HedisListCode.CodeValue.Equals("Y")) {
                listReference.Add("HEDIS");
            }
            if (geriRecord.StoppListCode.CodeValue.Equals("Y")) {
                listReference.Add("STOPP");
            }
            // The list names are joined in English style. For example, one list gives " BEERS
            // listed drug ingredient", and all three give " BEERS, HEDIS, and STOPP listed drug
            // ingredient". With none, the text is " ingredient".
            string instances = " ";
            string instances1 = "";
            if (listReference.Count > 0) {
                instances = " {0} listed drug ingredient";
                if (listReference.Count == 1) {
                    instances1 = listReference[0];
                }
                else if (listReference.Count == 2) {
                    instances1 = listReference[0] + " and " + listReference[1];
                }
                else if (listReference.Count == 3) {
                    instances1 = listReference[0] + ", " + listReference[1] + ", and " + listReference[2];
                }
                instances = string.Format(instances, instances1, "");
            }
            else {
                instances = " ingredient";
            }
            // here we determine if it is a combo or not
            bool singleIngredient = true;
            // A single combination product among the drugs switches the whole message to the
            // combination wording.
            foreach (ScreenDrug s in this.drugs) {
                if (!s.IsSingleIngredient) {
                    singleIngredient = false;
                    break;
                }
            }
            Multistring screeningMessage;
            if (!singleIngredient) {
                // For example, this gives " (based on the BEERS listed drug ingredient X) ", where
                // X is the record description.
                string partOneMessage = " (based on the{0} {1}) ";
                partOneMessage = string.Format(partOneMessage, instances, product);
                screeningMessage = new Multistring(Utilities.FormatMessage("ScreeningMessage_Geriatric",
                            new object[] {
                                comboDrugs, partOneMessage, severityLevel
                            }));
            }
            else {
                // The single-ingredient form drops the product name. For example, it gives ", a
                // BEERS listed drug ingredient, " with a list, or a lone space without one.
                if (listReference.Count > 0) {
                    instances = ", a" + instances + ", ";
                }
                else {
                    instances = " ";
                }
                screeningMessage = new Multistring(Utilities.FormatMessage("ScreeningMessage_Geriatric",
                            new object[] {
                                comboDrugs, instances, severityLevel
                            }));
            }
            return screeningMessage;
        }

        /// <summary>
        /// This method returns the ScreenDrugs as an array of ScreenDrugs.<br />
        /// The ScreenDrugs are the items passed 
        /// in that matched clinical modules. It is important to note that the same item could have matched  
        /// several or all clinical modules.
        /// </summary>
        /// <returns>Returns the list of ScreenDrug objects that matched clinical modules for this ScreenResult</returns>
        public ScreenDrug[] GetDrugs() {
            return this.drugs.ToArray();
        }

        /// <summary>
        /// This method returns the GeriatricRecord that matched for  
        /// this ScreenResult.
        /// </summary>
        /// <returns>the GeriatricRecord that was matched by the input ScreenDrugs</returns>
        public GeriatricRecord GetGeriatricPrecaution() {
            return this.geriRecord;
        }

        /// <summary>
        /// This methods returns the screen message for the ScreenResult.<br />
        /// This simply provides a basic 
        /// structure to utilize the screening results. 
        /// </summary>
        /// <returns>a message describing the Geriatric matched</returns>
        public Multistring ScreenMessage {
            get { return this.screenMessage; }
        }

        /// <summary>
        /// This method returns whether or not the resulting ScreenResults objects contain duplicate data 
        /// in the drugs and/or the info. If duplicate data exists, the same 
        /// drug or allergy data may be listed more than once. If the Screen object 
        /// contains this duplicate data, the ContainsDuplicateDrugs or CountainsDuplicateInfo methods 
        /// can return true.
        /// </summary>
        public bool ContainsDuplicateDrugs { get; internal set; }
        
        /// <summary>
        /// The toString method returns a string representation of the screen message.
        /// </summary>
        /// <returns>a string representation of the screen message</returns>
        public override string ToString() {
            return this.ScreenMessage.ToString();
        }

        /// <summary>
        /// This method compares this {@link GeriatricScreenResult} to
        /// another {@link GeriatricScreenResult}.
        /// </summary>
        /// <param name="other">the other {@link GeriatricScreenResult}</param>
        /// <returns>-1 if this instance comes before the other instance;<br />
        /// 0 if the instances are equal; or <br />
        /// 1 if this instance comes after the other instance.</returns>
        public int CompareTo(GeriatricScreenResult other) {
            if (other == null) {
                return 1;
            }
            // Results are ordered by message text only.
            return this.ScreenMessage.CompareTo(other.ScreenMessage);
        }
    }
}
