using System;
using System.Collections.Generic;
using System.Linq;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// An extension of GALRITIXCode specific to the Drug Food Interaction Monograph
    /// </summary>
    public sealed class MonographDrugFoodSectionCode : MonographSectionCode
    {
        /// <summary>
        /// Professional and consumer section codes live under separate code types, and the text
        /// version picks between them.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID_PRO = 160;
        private const int GALRITIX_CODETYPE_ID_CON = 169;

        /// <summary>
        /// Defaults to professional text; the constructor always overwrites it.
        /// </summary>
        TextVersionCode _textVersion = TextVersionCode.ProfessionalText;

        //These are singleton codes - new instances are not created for common codes
        public static MonographDrugFoodSectionCode  TitleProfessional = GetInstance("T",TextVersionCode.ProfessionalText);
        /// <summary>
        /// The same code value "T" gives two different titles, one per text version, because it is
        /// looked up under a different code type.
        /// </summary>
        public static MonographDrugFoodSectionCode  TitleConsumer =GetInstance("T",TextVersionCode.ConsumerText);
        public static MonographDrugFoodSectionCode  Disclaimer =GetInstance("Z",TextVersionCode.ConsumerText);

        /// <summary>
        /// Info constructor takes an GALRITIX Code as it's argument
        /// If the passed value doesn't correspond to one of the
        /// GALRITIX-defined codes, any calling of this method will fail.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="tv"></param>
        private MonographDrugFoodSectionCode(GALRITIXCode code, TextVersionCode tv)
            : base(code)
        {
            // A null text version falls back to professional text, the same default the lookup
            // methods use.
            if (tv == null)
                tv = TextVersionCode.ProfessionalText;
            _textVersion = tv;
        }

        /// <summary>
        /// Gets an instance of the defined code set by Code Value.
        /// If the defined code is not in the static repository, it will return a null reference.
        /// </summary>
        /// <param name="codeValue">Specifies the Value of the code to return</param>
        /// <param name="textVersion">Indicates the text version code</param>
        /// <returns>A GALRITIXCode instance for the defined code</returns>
        public static MonographDrugFoodSectionCode GetInstance(string codeValue,TextVersionCode textVersion)
        {
            GALRITIXCode c = null;
            if (textVersion==null)
                textVersion = TextVersionCode.ProfessionalText;
            // Only the consumer text version picks the consumer code type; any other version uses
            // the professional type.
            if (textVersion.Equals(TextVersionCode.ConsumerText))
                c = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID_CON, codeValue);
            else
                c = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID_PRO, codeValue);
            // An unknown code value gives null instead of an instance wrapping a null code.
            if (c != null) return new MonographDrugFoodSectionCode(c, textVersion);
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets an instance of the defined code set by Code Value.
        /// If the defined code is not in the static repository, it will attempt to look up the description in the database (less optimal for performance)
        /// </summary>
        /// <param name="codeValue">Specifies the Value of the code to return</param>
        /// <param name="textVersion">Indicates the text version code</param>
        /// <returns>A GALRITIXCode instance for the defined code</returns>
        public static MonographDrugFoodSectionCode GetInstanceX(string codeValue, TextVersionCode textVersion)
        {
            GALRITIXCode c = null;
            if (textVersion == null)
                textVersion = TextVersionCode.ProfessionalText;
            if (textVersion.Equals(TextVersionCode.ConsumerText))
                c = GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID_CON, codeValue);
            else
                c = GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID_PRO, codeValue);
            // No null check here, unlike GetInstance; the X lookup may go to the database for
            // codes not held in memory.
            return new MonographDrugFoodSectionCode(c, textVersion);
        }

        /// <summary>
        /// Gets an instance of the defined code set by Code Value.
        /// If the defined code is not in the static repository, it will return a null reference.
        /// </summary>
        /// <param name="codeValue">Specifies the Value of the code to return</param>
        /// <returns>A GALRITIXCode instance for the defined code</returns>
        public static MonographDrugFoodSectionCode GetInstance(string codeValue)
        {
            // This overload always uses professional text.
            GALRITIXCode c = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID_PRO, codeValue);
            if (c != null)
            {
                return new MonographDrugFoodSectionCode(c, TextVersionCode.ProfessionalText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets an instance of the defined code set by Code Value.
        /// If the defined code is not in the static repository, 
        /// it will attempt to look up the description in the database (less optimal for performance)
        /// </summary>
        /// <param name="codeValue">Specifies the Value of the code to return</param>
        /// <returns>A GALRITIXCode instance for the defined code</returns>
        public static MonographDrugFoodSectionCode GetInstanceX(string codeValue)
        {
            // Professional text only, and the result of the X lookup is wrapped without a null
            // check.
            return new MonographDrugFoodSectionCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID_PRO, codeValue), TextVersionCode.ProfessionalText);
        }

        /// <summary>
        /// Fetches all the possible instances of this type of code defined by its CodeCategoryID list.
        /// </summary>
        /// <returns></returns>
        public static MonographDrugFoodSectionCode[] GetAll(TextVersionCode version=null)
        {
            List<MonographDrugFoodSectionCode> codes = new List<MonographDrugFoodSectionCode>();
            // A null version means professional codes only.
            if (version == null)
                version = TextVersionCode.ProfessionalText;
            MonographDrugFoodSectionCode c;
            var itemCodes = new GALRITIXCode[0];
            if(version.Equals(TextVersionCode.ConsumerText))
                itemCodes = GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID_CON);
            else
                itemCodes = GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID_PRO);
            foreach (GALRITIXCode ic in itemCodes)
            {
                c = new MonographDrugFoodSectionCode(ic,version);
                // A constructor call never gives null, so every item code is added.
                if (c != null)
                    codes.Add(c);
            }
            return codes.ToArray();
        }

        /// <summary>
        /// Fetches all the possible instances of this type of code defined by its CodeCategoryID list.
        /// </summary>
        /// <returns></returns>
        public static MonographDrugFoodSectionCode[] GetAll()
        {
            List<MonographDrugFoodSectionCode> codes = new List<MonographDrugFoodSectionCode>();
            List<MonographDrugFoodSectionCode> pc = new List<MonographDrugFoodSectionCode>();
            List<MonographDrugFoodSectionCode> cc = new List<MonographDrugFoodSectionCode>();
            MonographDrugFoodSectionCode c;
            // Consumer codes are read first but still placed after the professional ones in the
            // result.
            var itemCodes = GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID_CON);
            foreach (GALRITIXCode ic in itemCodes)
            {
                c = new MonographDrugFoodSectionCode(ic,TextVersionCode.ConsumerText);
                if (c != null)
                    cc.Add(c);
            }
            itemCodes = GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID_PRO);
            foreach (GALRITIXCode ic in itemCodes)
            {
                c = new MonographDrugFoodSectionCode(ic, TextVersionCode.ProfessionalText);
                if (c != null)
                    pc.Add(c);
            }
            // The result order is every professional code, then every consumer code.
            codes.AddRange(pc);
            codes.AddRange(cc);
            return codes.ToArray();
        }

        /// <summary>
        /// Gets the monograph category code of this section code
        /// </summary>
        public override string CategoryCode
        {
            get
            {
                // Fixed category for the drug food interaction monograph; it overrides the base
                // value.
                return "DFIM";
            }
        }

        public TextVersionCode  TextVersion
        {
            get
            {
                return _textVersion;
            }
        }
    }

    /// <summary>
    /// An extension of GALRITIXCode specific to Monographs
    /// </summary>
    public class MonographSectionCode : GALRITIXCode
    {
        /// <summary>
        /// Info constructor takes an GALRITIX Code as it's argument
        /// If the passed value doesn't correspond to one of the
        /// GALRITIX-defined codes, any calling of this method will fail.
        /// </summary>
        /// <param name="code"></param>
        internal MonographSectionCode(GALRITIXCode code)
            : base(code)
        {
        }

        /// <summary>
        /// Gets the monograph category code of this section code
        /// </summary>
        public virtual String CategoryCode
        {
            get
            {
                // The base has no category of its own; subclasses return their own code.
                return "UNDEFINED";//filled in by the child Monograph Code classes
            }
        }
    }
}
