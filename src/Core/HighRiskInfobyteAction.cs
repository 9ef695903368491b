/*
 * Extends HighRiskAction with the columns specific to infobyte actions, reading positions 3 to 7
 * of the same row that is passed to the base constructor. Actor and medical cycle are stored raw
 * and turned into code objects on each read.
 */
using System.Data;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    public class HighRiskInfobyteAction : HighRiskAction
    {
        private const int RISK_ID = 3;
        private const int INFO_BYTE_ID = 4;
        private const int SEQUENCE_NUMBER = 5;
        private const int RISK_MED_CYCLE_ID = 6;
        private const int ACTOR_ID              = 7;

        private int sequenceNumber;
        private string riskMedicalCycle;
        private int actorID;
        private int riskID;
        private int infoByteID;
        private object lockit = new object();
        
        internal HighRiskInfobyteAction(System.Data.DataRow row) : base(row)
        {
            this.sequenceNumber = Utils.GetInt32(row, SEQUENCE_NUMBER);
            this.riskMedicalCycle = Utils.GetString(row, RISK_MED_CYCLE_ID);
            this.actorID = Utils.GetInt32(row, ACTOR_ID);
            this.riskID = Utils.GetInt32(row, RISK_ID);
            this.infoByteID = Utils.GetInt32(row, INFO_BYTE_ID);
        }

        public int InfoByteID
        {
            get
            {
                return this.infoByteID;
            }
        }

        public int RiskID
        {
            get
            {
                return this.riskID;
            }
        }
        public HighRiskActorCode Actor
        {
            get
            {
                // The numeric actor id is passed as text, so 7 becomes "7", and a new lookup runs
                // on every read.
                return HighRiskActorCode.GetInstance(this.actorID.ToString());
            }
        }
        public int SequenceNumber
        {
            get
            {
                return sequenceNumber;
            }
        }
        public HighRiskMedicalCycleCode MedicalCycleDescription
        {
            get
            {
                // The stored string is passed unchanged, so a blank cell reaches the lookup
                // exactly as read.
                return HighRiskMedicalCycleCode.GetInstance(riskMedicalCycle);
            }
        }

    }
}
