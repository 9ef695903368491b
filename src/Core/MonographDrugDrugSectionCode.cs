// Domain: MonographDrugDrugSectionCode
// Stereotype: coreentity
// Version: 4.4.9
using BrimeDex.APIShared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Wraps a lookup code as a drug-drug monograph section code and records which text version,
    /// professional or consumer, it was looked up under.
    /// </summary>
    public sealed class MonographDrugDrugSectionCode : MonographSectionCode
    {
        /// <summary>
        /// Code type searched when the text version is anything other than ConsumerText, including
        /// a null version, which falls back to ProfessionalText.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID_PRO = 159;
        /// <summary>
        /// Code type searched only when the text version equals TextVersionCode.ConsumerText.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID_CON = 168;
        private TextVersionCode _textVersion = TextVersionCode.ProfessionalText;

        /// <summary>
        /// The constructor replaces the field's ProfessionalText default with tv, so a null tv also
        /// ends up as ProfessionalText.
        /// </summary>
        private MonographDrugDrugSectionCode(GALRITIXCode code, TextVersionCode tv)
            : base(code)
        {
            if (tv == (GALRITIXCode)null)
            {
                tv = TextVersionCode.ProfessionalText;
            }

            _textVersion = tv;
        }

        /// <summary>
        /// Picks the code type from the version and returns null when the lookup finds nothing. For
        /// example, ("T", ConsumerText) looks up "T" under type 168 and returns an instance whose
        /// TextVersion is ConsumerText.
        /// </summary>
        public static MonographDrugDrugSectionCode GetInstance(string codeValue, TextVersionCode versionCode)
        {
            GALRITIXCode galritixCode = null;

            // The null default must come before the Equals call below, which would otherwise be
            // made on a null reference.
            if (versionCode == (GALRITIXCode)null)
            {
                versionCode = TextVersionCode.ProfessionalText;
            }

            if (versionCode.Equals(TextVersionCode.ConsumerText))
            {
                galritixCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID_CON, codeValue);
            }
            else
            {
                galritixCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID_PRO, codeValue);
            }

            // A missing code gives null rather than an exception, so callers such as
            // MonographDrugDrug.load must handle a null result.
            if (galritixCode != (GALRITIXCode)null)
            {
                return new MonographDrugDrugSectionCode(galritixCode, versionCode);
            }

            return null;
        }

        /// <summary>
        /// Throwing variant: unlike GetInstance it never checks for null and always builds an
        /// instance from whatever GALRITIXCode.GetInstanceX returns.
        /// </summary>
        public static MonographDrugDrugSectionCode GetInstanceX(string codeValue, TextVersionCode versionCode)
        {
            GALRITIXCode galritixCode = null;

            if (versionCode == (GALRITIXCode)null)
            {
                versionCode = TextVersionCode.ProfessionalText;
            }

            // Same choice of code type as GetInstance; only the lookup call differs.
            if (versionCode.Equals(TextVersionCode.ConsumerText))
            {
                galritixCode = GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID_CON, codeValue);
            }
            else
            {
                galritixCode = GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID_PRO, codeValue);
            }

            return new MonographDrugDrugSectionCode(galritixCode, versionCode);
        }

        /// <summary>
        /// The overload without a version always searches the professional code type and tags the
        /// result ProfessionalText.
        /// </summary>
        public static MonographDrugDrugSectionCode GetInstance(string codeValue)
        {
            GALRITIXCode galritixCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID_PRO, codeValue);

            if (galritixCode != (GALRITIXCode)null)
            {
                return new MonographDrugDrugSectionCode(galritixCode, TextVersionCode.ProfessionalText);
            }

            return null;
        }

        /// <summary>
        /// Professional-only counterpart of GetInstanceX, with no null default needed because the
        /// version is fixed.
        /// </summary>
        public static MonographDrugDrugSectionCode GetInstanceX(string codeValue)
        {
            return new MonographDrugDrugSectionCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID_PRO, codeValue), TextVersionCode.ProfessionalText);
        }

        /// <summary>
        /// Returns one instance per item of the chosen code type, in the order GetItems supplies
        /// them. A null version lists the professional codes.
        /// </summary>
        public static MonographDrugDrugSectionCode[] GetAll(TextVersionCode version = null)
        {
            List<MonographDrugDrugSectionCode> results = new List<MonographDrugDrugSectionCode>();

            if (version == (GALRITIXCode)null)
            {
                version = TextVersionCode.ProfessionalText;
            }

            // This empty array is overwritten by one of the two branches below.
            GALRITIXCode[] galritixCodes = new GALRITIXCode[0];

            if (version.Equals(TextVersionCode.ConsumerText))
            {
                galritixCodes = GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID_CON);
            }
            else
            {
                galritixCodes = GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID_PRO);
            }

            foreach (GALRITIXCode galritixCode in galritixCodes)
            {
                MonographDrugDrugSectionCode instance = new MonographDrugDrugSectionCode(galritixCode, version);

                if (instance != (GALRITIXCode)null)
                {
                    results.Add(instance);
                }
            }

            return results.ToArray();
        }

        /// <summary>
        /// Concatenates both code types, consumer codes first and then professional codes, each
        /// tagged with its own version. A code value present in both lists appears twice, told
        /// apart only by TextVersion.
        /// </summary>
        public static MonographDrugDrugSectionCode[] GetAll()
        {
            List<MonographDrugDrugSectionCode> results = new List<MonographDrugDrugSectionCode>();

            MonographDrugDrugSectionCode instance;

            foreach (GALRITIXCode galritixCode in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID_CON))
            {
                instance = new MonographDrugDrugSectionCode(galritixCode, TextVersionCode.ConsumerText);

                if (instance != (GALRITIXCode)null)
                {
                    results.Add(instance);
                }
            }

            foreach (GALRITIXCode galritixCode in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID_PRO))
            {
                instance = new MonographDrugDrugSectionCode(galritixCode, TextVersionCode.ProfessionalText);

                if (instance != (GALRITIXCode)null)
                {
                    results.Add(instance);
                }
            }

            return results.ToArray();
        }


        //TYPE - CATEGORYCODE - BEG
        /// <summary>
        /// Gets the category code of this section code.
        /// </summary>
        public override string CategoryCode
        {
            // The same value is returned for every instance, whatever its text version.
            get
            {
                return "DDIM";
            }
        }
        //TYPE - CATEGORYCODE - END

        public static MonographDrugDrugSectionCode TitleProfessional = GetInstance("T", TextVersionCode.ProfessionalText);
        /// <summary>
        /// These fields are filled once when the type initializes, through GetInstance, so each is
        /// null if its code is not found. Disclaimer exists only in the consumer version.
        /// </summary>
        public static MonographDrugDrugSectionCode TitleConsumer = GetInstance("T", TextVersionCode.ConsumerText);
        public static MonographDrugDrugSectionCode Disclaimer = GetInstance("Z", TextVersionCode.ConsumerText);

        /// <summary>
        /// The version fixed at construction. Code value alone does not tell a consumer code from a
        /// professional one.
        /// </summary>
        public TextVersionCode TextVersion
        {
            get { return _textVersion; }
        }
    }
}
