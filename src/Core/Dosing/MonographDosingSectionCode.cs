/*
 * Wraps GALRITIX codes of code type 505 as dosing monograph section codes. GetInstance returns
 * null for an unknown value, GetInstanceX leaves failure handling to GALRITIXCode.GetInstanceX,
 * and GetAll lists every code of the type. Each lookup creates a new wrapper object.
 */
using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Dosing;

namespace BrimeDex.DIF4.Core.Dosing
{
    /// <summary>
    /// Defines a section used within a Dosing Monograph.
    /// </summary>
    public sealed class MonographDosingSectionCode : MonographSectionCode
    {
        #region Members
        const int GALRITIX_CODETYPE_ID = 505;

        /// <summary>
        /// Resolved once when the type is initialized; it is null if code "19" is not found,
        /// because GetInstance returns null in that case.
        /// </summary>
        public static readonly MonographDosingSectionCode Title = MonographDosingSectionCode.GetInstance("19");

        #endregion

        #region Constructors
        MonographDosingSectionCode(GALRITIXCode code) : base(code) { }
        #endregion
        
        #region get methods
        public new static MonographDosingSectionCode GetInstance(String codeValue)
        {
            GALRITIXCode item = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (item != null)
            {
                return new MonographDosingSectionCode(item);
            }
            return null;
        }

        public new static MonographDosingSectionCode GetInstanceX(String codeValue)
        {
            return new MonographDosingSectionCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        public new static MonographDosingSectionCode[] GetAll()
        {
            List<MonographDosingSectionCode> codes = new List<MonographDosingSectionCode>();
            foreach (GALRITIXCode item in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                codes.Add(new MonographDosingSectionCode(item));
            }
            return codes.ToArray();
        }
        #endregion

        #region Properties
        /// <summary>
        /// A fixed category shared by every dosing section code, whatever its code value.
        /// </summary>
        public override string CategoryCode
        {
            get
            {
                return "DoseRangeCheck";
            }
        }
        #endregion
    }
}
