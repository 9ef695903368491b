// Stereotype: coreentity
// Version: 4.4.9 (API v5) DNA:847-245-733
using System;
using System.Collections.Generic;
using System.Linq;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Category code indicating wether the text is for consumer or professional use.
    /// </summary>
    public sealed class TextVersionCode : GALRITIXCode
    {
        private const int GALRITIX_CODETYPE_ID = 17;
        private const string GALRITIX_CODEVALUE_PROFESSIONALTEXT = "P";
        private const string GALRITIX_CODEVALUE_CONSUMERTEXT = "C";

        /// <summary>
        /// Prevents a default instance of the <see cref="TextVersionCode"/> class from being created.
        /// </summary>
        private TextVersionCode(GALRITIXCode code)
            : base(code)
        {
        }

        /// <summary>
        /// Gets an instance of the <see cref="TextVersionCode"/> class.
        /// </summary>
        /// <param name="codeValue">The <see cref="CodeType.CodeValue"/> of the desired instance.</param>
        /// <returns>An instance of <see cref="TextVersionCode"/>, or
        /// <b>null</b> if <paramref name="codeValue"/> is not valid.</returns>
        public static TextVersionCode GetInstance(string codeValue)
        {
            // Returns null for an unknown code value instead of throwing.
            GALRITIXCode galritixCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);

            if (galritixCode != (GALRITIXCode)null)
            {
                return new TextVersionCode(galritixCode);
            }

            return null;
        }

        /// <summary>
        /// Gets an instance of the <see cref="TextVersionCode"/> class.
        /// </summary>
        /// <param name="codeValue">The <see cref="CodeType.CodeValue"/> of the desired instance.</param>
        /// <returns>An instance of <see cref="TextVersionCode"/>.</returns>
        /// <exception cref="BrimeDex.APIShared.IDNotFoundException">Thrown when <paramref name="codeValue"/> is not valid.</exception>
        public static TextVersionCode GetInstanceX(string codeValue)
        {
            // Throwing variant that never returns null.
            return new TextVersionCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Gets all acceptable instances of <see cref="TextVersionCode"/>.
        /// </summary>
        /// <returns>An array of the acceptable instances of <see cref="TextVersionCode"/>.</returns>
        public static TextVersionCode[] GetAll()
        {
            List<TextVersionCode> results = new List<TextVersionCode>();

            foreach (GALRITIXCode galritixCode in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                results.Add(new TextVersionCode(galritixCode));
            }

            return results.ToArray();
        }

        /// <summary>
        /// Professional Text.
        /// </summary>
        public static readonly TextVersionCode ProfessionalText = GetInstance(GALRITIX_CODEVALUE_PROFESSIONALTEXT);

        /// <summary>
        /// Consumer Text.
        /// </summary>
        public static readonly TextVersionCode ConsumerText = GetInstance(GALRITIX_CODEVALUE_CONSUMERTEXT);
    }
}
