/*
 * Wraps GALRITIX codes of code type 511 as renal dosing adjustment codes. GetInstance returns null
 * when no code matches, GetInstanceX leaves failure handling to GALRITIXCode.GetInstanceX, and
 * GetAll wraps each item of the type in a new object.
 */
using System;
using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core.Dosing
{
    [Serializable()]
    public sealed class RenalDosingAdjustmentCode : GALRITIXCode
    {
        #region Members

        /// <summary>
        /// The code type that scopes every lookup in this class, so codes of other types are never
        /// returned.
        /// </summary>
        const int GALRITIX_CODETYPE_ID = 511;

        #endregion

        #region Constructors
        RenalDosingAdjustmentCode(GALRITIXCode code) : base(code) { }
        #endregion
        
        #region get methods
        public new static RenalDosingAdjustmentCode GetInstance(String codeValue)
        {
            GALRITIXCode item = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (item != null)
            {
                return new RenalDosingAdjustmentCode(item);
            }
            return null;
        }

        public new static RenalDosingAdjustmentCode GetInstanceX(String codeValue)
        {
            return new RenalDosingAdjustmentCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        public new static RenalDosingAdjustmentCode[] GetAll()
        {
            List<RenalDosingAdjustmentCode> codes = new List<RenalDosingAdjustmentCode>();
            foreach (GALRITIXCode item in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                codes.Add(new RenalDosingAdjustmentCode(item));
            }
            return codes.ToArray();
        }
        #endregion 
    }
}
