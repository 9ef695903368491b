// Stereotype: coreentity
// Version: 4.4.9 (API v5) DNA:847-245-733
using System;
using System.Collections.Generic;
using System.Linq;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Represents a section where related information is presented in an GALRITIX Monograph.
    /// </summary>
    public sealed class MonographPatientEducationSectionCode : MonographSectionCode
    {
        private const int GALRITIX_CODETYPE_ID = 156;

        private MonographPatientEducationSectionCode(GALRITIXCode code)
            : base(code)
        {
        }

        /// <summary>
        /// Gets an instance of the <see cref="MonographPatientEducationSectionCode"/> class.
        /// </summary>
        /// <param name="codeValue">The <see cref="CodeType.CodeValue"/> of the desired instance.</param>
        /// <returns>An instance of <see cref="MonographPatientEducationSectionCode"/>, or
        /// <b>null</b> if <paramref name="codeValue"/> is not valid.</returns>
        public static MonographPatientEducationSectionCode GetInstance(string codeValue)
        {
            // Returns null when the code value is not found in code type 156.
            GALRITIXCode galritixCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);

            if (galritixCode != (GALRITIXCode)null)
            {
                return new MonographPatientEducationSectionCode(galritixCode);
            }

            return null;
        }

        /// <summary>
        /// Throwing variant that builds an instance from GALRITIXCode.GetInstanceX without a null check.
        /// </summary>
        public static MonographPatientEducationSectionCode GetInstanceX(string codeValue)
        {
                return new MonographPatientEducationSectionCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Gets all acceptable instances of <see cref="MonographPatientEducationSectionCode"/>.
        /// </summary>
        /// <returns>An array of the acceptable instances of <see cref="MonographPatientEducationSectionCode"/>.</returns>
        public static MonographPatientEducationSectionCode[] GetAll()
        {
            List<MonographPatientEducationSectionCode> results = new List<MonographPatientEducationSectionCode>();

            // Every code of type 156 is wrapped, with no filtering.
            foreach (GALRITIXCode galritixCode in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                results.Add(new MonographPatientEducationSectionCode(galritixCode));
            }

            return results.ToArray();
        }

        //TYPE - CATEGORYCODE - BEG
		/// <summary>
		/// Gets the category code of this section code.
		/// </summary>	
        public override string CategoryCode
        {
            get
            {
                // Fixed category shared by every patient education section code.
                return "PEM";
            }
        }
		//TYPE - CATEGORYCODE - END

        public static MonographPatientEducationSectionCode Title = GetInstance("T");
        public static MonographPatientEducationSectionCode Disclaimer = GetInstance("Z");
    }
}
