using System;
using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core.Dosing
{
    /// <summary>
    /// Object which identifies a Dosing Warning returned as a part
    /// of the results of a Dosing Warning Check.
    /// </summary>
    [Serializable()]
    public sealed class DosingWarningCode : GALRITIXCode
    {
        #region Members

        /// <summary>
        /// Code type under which dosing warning codes are stored in the shared code table.
        /// </summary>
        const int GALRITIX_CODETYPE_ID = 512;

        #endregion
        
        #region Constructors
        DosingWarningCode(GALRITIXCode code) : base(code) { }
        #endregion
        
        #region get methods
        /// <summary>
        /// Returns null for an unknown value, while GetInstanceX defers failure handling to
        /// GALRITIXCode.GetInstanceX.
        /// </summary>
        public new static DosingWarningCode GetInstance(String codeValue)
        {
            GALRITIXCode item = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (item != null)
            {
                return new DosingWarningCode(item);
            }
            return null;
        }

        public new static DosingWarningCode GetInstanceX(String codeValue)
        {
            return new DosingWarningCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Each call wraps every code of this type in new instances; nothing is cached here.
        /// </summary>
        public new static DosingWarningCode[] GetAll()
        {
            List<DosingWarningCode> codes = new List<DosingWarningCode>();
            foreach (GALRITIXCode item in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                codes.Add(new DosingWarningCode(item));
            }
            return codes.ToArray();
        }
        #endregion 
    }
}
