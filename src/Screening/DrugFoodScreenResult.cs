using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening {
    /// <summary>
    /// The <c>DrugFoodScreenResults</c> class represents a collection of interactions between a drug and a food as a result of a screen.
    /// </summary>
    [Serializable]
    public sealed class DrugFoodScreenResult : IScreenResult, IComparable<DrugFoodScreenResult> {

        private List<ScreenDrug> drugs;
        private DrugFoodRecord dfRecord;
        private Multistring screenMessage;

        /// <exclude />
        internal DrugFoodScreenResult(List<ScreenDrug> drugs, DrugFoodRecord dfRecord) {
            // The drugs list is kept by reference, not copied, so later changes to the caller's
            // list show up in GetDrugs.
            this.drugs = drugs;
            this.dfRecord = dfRecord;
            // The message is built once, here. Replacing the drugs later through SetScreenDrugs
            // does not rebuild it.
            this.screenMessage = buildScreeningMessage();
        }

        /// <exclude />
        internal void SetScreenDrugs(List<ScreenDrug> drugs) {
            this.drugs = drugs;
        }

        private Multistring buildScreeningMessage() {
            string comboDrugs = Utilities.buildScreenDrugSortedCommaString(GetDrugs(), "and");
            // This throws if the record has no clinical result, because ClinicalResult returns
            // null for empty text.
            string clinicalResult = dfRecord.ClinicalResult.ToString();
            // One trailing period is dropped so the message template can supply its own
            // punctuation. For example, "Increased absorption." becomes "Increased absorption".
            if (clinicalResult.EndsWith(".")) {
                clinicalResult = clinicalResult.Remove(clinicalResult.Length - 1);
            }
            return new Multistring(Utilities.FormatMessage("ScreeningMessage_DrugFood", new object[] {
                    comboDrugs, clinicalResult}));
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
        /// This method returns the DrugFoodRecord that matched for  
        /// this ScreenResult.
        /// </summary>
        /// <returns>the DrugFoodRecord that was matched by the input ScreenDrugs</returns>
        public DrugFoodRecord GetDrugFoodInteraction() {
            return this.dfRecord;
        }

        /// <summary>
        /// This methods returns the screen message for the ScreenResult.<br />
        /// This simply provides a basic 
        /// structure to utilize the screening results. 
        /// </summary>
        /// <returns>a message describing the BrimeDex precaution matched</returns>
        public Multistring ScreenMessage {
            get { return this.screenMessage; }
        }

        /// <summary>
        /// This method returns whether or not the resulting ScreenResults objects contain duplicate data 
        /// in the drugs and/or the interaction data. If duplicate data exists, the same 
        /// drug or interaction data may be listed more than once. If the Screen object 
        /// contains this duplicate data, the containsDuplicateDrugs or CountainsDuplicateInfo methods 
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
        /// This method compares this {@link DrugFoodScreenResult} to
        /// another {@link DrugFoodScreenResult}.
        /// </summary>
        /// <param name="other">the other {@link DrugFoodScreenResult}</param>
        /// <returns>-1 if this instance comes before the other instance;<br />
        /// 0 if the instances are equal; or <br />
        /// 1 if this instance comes after the other instance.</returns>
        public int CompareTo(DrugFoodScreenResult other) {
            if (other == null) {
                return 1;
            }
            // Results are ordered by message text only, so two results with the same message
            // compare equal.
            return this.ScreenMessage.CompareTo(other.ScreenMessage);
        }
    }

    /// <exclude />
    /// <summary>
    /// class represents the different types of Food-Drug significance code.
    /// </summary>
    [Serializable]
    public sealed class DrugFoodSignificanceCode : Core.GALRITIXCode {

        /// <summary>
        /// Code type 16 selects the drug-food significance code family in the code lookup. The
        /// values "1" to "3" are looked up within it.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 16;
        private const string GALRITIX_CODEVALUE_MOSTSIGNIFICANT = "1";
        private const string GALRITIX_CODEVALUE_MORESIGNIFICANT = "2";
        private const string GALRITIX_CODEVALUE_SIGNIFICANT = "3";

        /// <exclude />
        private DrugFoodSignificanceCode(GALRITIXCode code)
            : base(code) {
        }

        /// <exclude />
        public static DrugFoodSignificanceCode GetInstance(string codeValue) {
            // An unknown value gives null here, while GetInstanceX passes the lookup straight
            // through.
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (code != null) {
                return new DrugFoodSignificanceCode(code);
            }
            return null;
        }

        /// <exclude />
        public static DrugFoodSignificanceCode GetInstanceX(string codeValue) {
            return new DrugFoodSignificanceCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <exclude />
        public static DrugFoodSignificanceCode[] GetAll() {
            List<DrugFoodSignificanceCode> returnList = new List<DrugFoodSignificanceCode>();
            foreach (GALRITIXCode c in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID)) {
                returnList.Add(new DrugFoodSignificanceCode(c));
            }
            return returnList.ToArray();
        }

        /// <summary>
        /// More Significant: Use in conjunction with administering the drug.
        /// </summary>
        public static readonly DrugFoodSignificanceCode MoreSignificant = GetInstance(GALRITIX_CODEVALUE_MORESIGNIFICANT);

        /// <summary>
        /// Most Significant: Avoid.
        /// </summary>
        public static readonly DrugFoodSignificanceCode MostSignificant = GetInstance(GALRITIX_CODEVALUE_MOSTSIGNIFICANT);

        /// <summary>
        /// Significant: Separate by 2 hours. 
        /// </summary>
        public static readonly DrugFoodSignificanceCode Significant = GetInstance(GALRITIX_CODEVALUE_SIGNIFICANT);
    }
}
