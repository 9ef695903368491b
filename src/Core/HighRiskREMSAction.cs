using System.Data;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Provides access to FDA REMS (Risk Evaluation and Mitigation Strategy) 
    /// information for medications with safety related risks
    /// </summary>
    public class HighRiskREMSAction : HighRiskAction
    {
        #region Constants
        /// <summary>
        /// Column ordinals follow the three used by HighRiskAction, so the row must have at least
        /// eight columns in this order.
        /// </summary>
        private const int RISK_ID = 3;
        private const int MITIGATION_SEQUENCE_NUMBER = 4;
        private const int RISK_ACTOR_ID = 5;
        private const int RISK_MED_CYCLE_ID = 6;
        private const int RISK_ADDITIONAL_TEXT_ID = 7;
        #endregion

        #region Constructor
        public HighRiskREMSAction(DataRow row) : base(row) 
        {
            riskID = Utils.GetInt32(row, RISK_ID);
            riskActorID = Utils.GetInt32(row, RISK_ACTOR_ID);
            mitSequenceNum = Utils.GetInt32(row, MITIGATION_SEQUENCE_NUMBER);
            // The cycle code is kept as text and resolved on each read of MedicalCycleDescription.
            riskMedicalCycle = Utils.GetString(row, RISK_MED_CYCLE_ID);
            riskAddText = Utils.GetString(row, RISK_ADDITIONAL_TEXT_ID);
        }
        #endregion
 
        #region Properties
        private object lockit = new object();
        private int riskID;
        private int mitSequenceNum;
        private int riskActorID;
        private string riskMedicalCycle = string.Empty;
        private string riskAddText = string.Empty;

        /// <summary>
        /// Unique risk ID identifying the row of data retrieved
        /// </summary>
        public int RiskID
        {
            get
            {
                return riskID;
            }
        }

        /// <summary>
        /// A sequence number assigned to establish an order of mitigation steps.
        /// </summary>
        public int SequenceNumber
        {
            get
            {
                return mitSequenceNum;
            }
        }

        /// <summary>
        /// Mitigation step text information. This generally contains the 
        /// official description of the step used by the mitigation source.  Some
        /// string may contain additional text following the official step text in
        /// the AdditionalText property
        /// </summary>
        public string AdditionalText
        {
            get
            {
                return riskAddText;
            }
        }

        /// <summary>
        /// Mitigation medical cycle description.  Describes the referenced 
        /// mitigation step's applicable medical cycle steps (e.g. Prescribing, 
        /// Dispensing, Administration)
        /// </summary>
        public HighRiskMedicalCycleCode MedicalCycleDescription
        {
            get
            {
                // Makes a fresh database lookup on every read; the result is null for an empty or
                // unknown code.
                return HighRiskMedicalCycleCode.GetInstance(riskMedicalCycle);
            }
        }

        /// <summary>
        /// Mitigation actor description. Describes the person(s) performing 
        /// the referenced mitigation step
        /// </summary>
        public HighRiskActorCode Actor
        {
            get
            {
                // The actor is resolved from its integer ID turned into text, with a new lookup on
                // every read.
                return HighRiskActorCode.GetInstance(riskActorID.ToString());
            }
        }
        #endregion
    }
}
