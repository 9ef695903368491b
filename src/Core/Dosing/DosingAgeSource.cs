using System;
using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core.Dosing
{
    /// <summary>
    /// Object which identifies a Dosing Age Source which determines what source should 
    /// be used to calculate patient age based on the source data supplied for the patient.
    /// </summary>
    [Serializable()]
    public sealed class DosingAgeSource : GALRITIXCode
    {
        #region Members

        /// <summary>
        /// Code type under which dosing age source codes are stored.
        /// </summary>
        const int GALRITIX_CODETYPE_ID = 513;

        #endregion
        
        #region Constructors
        DosingAgeSource(GALRITIXCode code) : base(code) { }
        #endregion
        
        #region get methods
        /// <summary>
        /// Returns null when the value is not a known age source.
        /// </summary>
        public new static DosingAgeSource GetInstance(String codeValue)
        {
            GALRITIXCode item = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (item != null)
            {
                return new DosingAgeSource(item);
            }
            return null;
        }

        public new static DosingAgeSource GetInstanceX(String codeValue)
        {
            return new DosingAgeSource(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Wraps every stored age source in a new instance on each call; nothing is cached here.
        /// </summary>
        public new static DosingAgeSource[] GetAll()
        {
            List<DosingAgeSource> codes = new List<DosingAgeSource>();
            foreach (GALRITIXCode item in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                codes.Add(new DosingAgeSource(item));
            }
            return codes.ToArray();
        }
        #endregion 
    }
}
