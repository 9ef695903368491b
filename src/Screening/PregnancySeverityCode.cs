using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Descriptor class for Codes used to express Pregnancy Severity. Quick access properties are available for
    /// the Pregnancy Severity Codes that are found in the Reference Tables of the DIF 4 API database.
    /// </summary>
    [Serializable]
    public sealed class PregnancySeverityCode : GALRITIXCode
    {
        /// <summary>
        /// Code type id passed to every lookup in this class. Several of the values below are
        /// shared, so differently named fields can wrap the same database code: "1", "A", "B", "C",
        /// "D", "X" and "3" each appear more than once.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 93;
        private const string GALRITIX_CODEVALUE_FDBCONTRAINDICATED = "1";
        private const string GALRITIX_CODEVALUE_CONTRAINDICATED = "1";
        private const string GALRITIX_CODEVALUE_FDBONLYWHENNECESSARY = "2";
        private const string GALRITIX_CODEVALUE_SAFEFORUSE = "A";
        private const string GALRITIX_CODEVALUE_NOKNOWNRISK = "A";
        private const string GALRITIX_CODEVALUE_FDANOKNOWNRISK = "A";
        private const string GALRITIX_CODEVALUE_POSSIBLYSAFE = "B";
        private const string GALRITIX_CODEVALUE_UNKNOWNRISK = "B";
        private const string GALRITIX_CODEVALUE_FDAUNKNOWNRISK = "B";
        private const string GALRITIX_CODEVALUE_ONLYWHENNECESSARY = "C";
        private const string GALRITIX_CODEVALUE_FDAASSESSRISKBENEFIT = "C";
        private const string GALRITIX_CODEVALUE_NOTRECOMMENDED = "D";
        private const string GALRITIX_CODEVALUE_FDAKNOWNORTHEORYRISK = "D";
        private const string GALRITIX_CODEVALUE_ABSOLUTECONTRAINDICATION = "X";
        private const string GALRITIX_CODEVALUE_FDACONTRAINDICATION = "X";
        private const string GALRITIX_CODEVALUE_GENERALLYNOTRECOMMENDED = "3";
        private const string GALRITIX_CODEVALUE_KNOWNORTHEORYRISK = "3";
        private const string GALRITIX_CODEVALUE_ASSESSRISKBENEFIT = "4";
        private const string GALRITIX_CODEVALUE_NOKNOWNFETALNOEONATALRISK = "5";

        /// <summary>
        /// PregnancySeverityCode (1) to indicate data is obtained from the First Databank dataset.
        /// </summary>
        [Obsolete("This PregnancySeverityCode should not be used for new implementations, instead use Contraindicated")]
        public static readonly PregnancySeverityCode GALRITIXContraindicated = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_FDBCONTRAINDICATED);

        /// <summary>
        /// Uses the same value "1" as GALRITIXContraindicated, so both fields resolve to the same
        /// underlying code.
        /// </summary>
        public static readonly PregnancySeverityCode Contraindicated = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_CONTRAINDICATED);

        /// <summary>
        /// PregnancySeverityCode (2) to indicate data is obtained from the First Databank dataset.
        /// </summary>
        [Obsolete("This PregnancySeverityCode should not be used for new implementations, instead use NoKnownFetalNeoNatalRisk")]
        public static readonly PregnancySeverityCode GALRITIXOnlyWhenNecessary = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_FDBONLYWHENNECESSARY);

        /// <summary>
        /// PregnancySeverityCode (A) to indicate data is obtained from the First Databank dataset.
        /// </summary>
        [Obsolete("This PregnancySeverityCode should not be used for new implementations, instead use NoKnownFetalNeoNatalRisk")]
        public static readonly PregnancySeverityCode SafeForUse = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_SAFEFORUSE);

        /// <summary>
        /// PregnancySeverityCode (A) to indicate data is obtained from the First Databank dataset.
        /// </summary>
        [Obsolete("This PregnancySeverityCode should not be used for new implementations, instead use NoKnownFetalNeoNatalRisk")]
        public static readonly PregnancySeverityCode NoKnownRisk = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_NOKNOWNRISK);

        /// <summary>
        /// PregnancySeverityCode (A) to indicate data is obtained from the First Databank dataset.
        /// </summary>
        public static readonly PregnancySeverityCode FDANoKnownRisk = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_FDANOKNOWNRISK);

        /// <summary>
        /// PregnancySeverityCode (B) to indicate data is obtained from the First Databank dataset.
        /// </summary>
        [Obsolete("This PregnancySeverityCode should not be used for new implementations, instead use AssessRiskBenefit")]
        public static readonly PregnancySeverityCode PossiblySafe = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_POSSIBLYSAFE);

        /// <summary>
        /// PregnancySeverityCode (B) to indicate data is obtained from the First Databank dataset.
        /// </summary>
        [Obsolete("This PregnancySeverityCode should not be used for new implementations, instead use AssessRiskBenefit")]
        public static readonly PregnancySeverityCode UnknownRisk = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_UNKNOWNRISK);

        /// <summary>
        /// PregnancySeverityCode (B) to indicate data is obtained from the First Databank dataset.
        /// </summary>
        public static readonly PregnancySeverityCode FDAUnknownRisk = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_FDAUNKNOWNRISK);

        [Obsolete("This PregnancySeverityCode should not be used for new implementations, instead use FDAAssessRiskBenefit")]
        public static readonly PregnancySeverityCode OnlyWhenNecessary = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_ONLYWHENNECESSARY);

        /// <summary>
        /// PregnancySeverityCode (C) to indicate data is obtained from the First Databank dataset.
        /// </summary>
        public static readonly PregnancySeverityCode FDAAssessRiskBenefit = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_FDAASSESSRISKBENEFIT);

        /// <summary>
        /// PregnancySeverityCode (D) to indicate data is obtained from the First Databank dataset.
        /// </summary>
        [Obsolete("This PregnancySeverityCode should not be used for new implementations, instead use KnownOrTheoryRisk")]
        public static readonly PregnancySeverityCode NotRecommended = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_NOTRECOMMENDED);

        /// <summary>
        /// PregnancySeverityCode (D) to indicate data is obtained from the First Databank dataset.
        /// </summary>
        public static readonly PregnancySeverityCode FDAKnownOrTheoryRisk = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_FDAKNOWNORTHEORYRISK);

        /// <summary>
        /// PregnancySeverityCode (X) to indicate data is obtained from the First Databank dataset.
        /// </summary>
        [Obsolete("This PregnancySeverityCode should not be used for new implementations, instead use Contraindicated")]
        public static readonly PregnancySeverityCode AbsoluteContraindication = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_ABSOLUTECONTRAINDICATION);

        /// <summary>
        /// PregnancySeverityCode (X) to indicate data is obtained from the First Databank dataset.
        /// </summary>
        public static readonly PregnancySeverityCode FDAContraindicated = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_FDACONTRAINDICATION);

        [Obsolete("This PregnancySeverityCode should not be used for new implementations, instead use KnownOrTheoryRisk")]
        public static readonly PregnancySeverityCode GenerallyNotRecommended = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_GENERALLYNOTRECOMMENDED);

        public static readonly PregnancySeverityCode KnownOrTheoryRisk = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_KNOWNORTHEORYRISK);

        public static readonly PregnancySeverityCode AssessRiskBenefit = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_ASSESSRISKBENEFIT);

        public static readonly PregnancySeverityCode NoKnownFetalNeoNatalRisk = PregnancySeverityCode.GetInstance(GALRITIX_CODEVALUE_NOKNOWNFETALNOEONATALRISK);

        /// <summary>
        /// Our description of this type.
        /// </summary>
        private Multistring fullDescription;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="code">GALRITIXCode to use for setting the backing values of this class.</param>
        private PregnancySeverityCode(GALRITIXCode code)
            : base(code)
        {
        }

        /// <summary>
        /// Looks up the code with this instance's CodeValue under code type 1093 rather than this
        /// class's type, and returns its text. What happens when that value is absent there depends
        /// on GALRITIXCode.GetInstance.
        /// </summary>
        internal string GetScreenMessage()
        {
            return GALRITIXCode.GetInstance(1093, CodeValue).ToString();
        }

        /// <summary>
        /// Returns every code at least as severe as the given one. The ladder from most to least
        /// severe is X/1, then D/3, then C, then B/4, then A/5/2. For example "C" yields ten
        /// entries: the eight from the two stricter groups plus OnlyWhenNecessary and
        /// FDAAssessRiskBenefit. A null argument or an unmatched value yields an empty list, never
        /// null.
        /// </summary>
        internal static List<PregnancySeverityCode> getFilterBySingleCode(PregnancySeverityCode aCode)
        {
            List<PregnancySeverityCode> ret = new List<PregnancySeverityCode>();

            if (aCode != null)
            {
                // The switch works on the string value, so aliases with the same value, such as
                // "X" and "1", share a case. The list can hold several instances with equal
                // CodeValue. It can also hold nulls if a static field's lookup found no row.
                switch (aCode.CodeValue.ToString())
                {
                    // Most severe group: only contraindicated codes match.
                    case GALRITIX_CODEVALUE_ABSOLUTECONTRAINDICATION:
                    case GALRITIX_CODEVALUE_FDBCONTRAINDICATED:
                        ret.Add(GALRITIXContraindicated);
                        ret.Add(Contraindicated);
                        ret.Add(AbsoluteContraindication);
                        ret.Add(FDAContraindicated);
                        break;

                    case GALRITIX_CODEVALUE_NOTRECOMMENDED:
                    case GALRITIX_CODEVALUE_GENERALLYNOTRECOMMENDED:
                        ret.Add(GALRITIXContraindicated);
                        ret.Add(Contraindicated);
                        ret.Add(AbsoluteContraindication);
                        ret.Add(FDAContraindicated);
                        ret.Add(NotRecommended);
                        ret.Add(FDAKnownOrTheoryRisk);
                        ret.Add(GenerallyNotRecommended);
                        ret.Add(KnownOrTheoryRisk);
                        break;

                    case GALRITIX_CODEVALUE_ONLYWHENNECESSARY:
                        ret.Add(GALRITIXContraindicated);
                        ret.Add(Contraindicated);
                        ret.Add(AbsoluteContraindication);
                        ret.Add(FDAContraindicated);
                        ret.Add(NotRecommended);
                        ret.Add(FDAKnownOrTheoryRisk);
                        ret.Add(GenerallyNotRecommended);
                        ret.Add(KnownOrTheoryRisk);
                        ret.Add(OnlyWhenNecessary);
                        ret.Add(FDAAssessRiskBenefit);
                        break;

                    case GALRITIX_CODEVALUE_POSSIBLYSAFE:
                    case GALRITIX_CODEVALUE_ASSESSRISKBENEFIT:
                        ret.Add(GALRITIXContraindicated);
                        ret.Add(Contraindicated);
                        ret.Add(AbsoluteContraindication);
                        ret.Add(FDAContraindicated);
                        ret.Add(NotRecommended);
                        ret.Add(FDAKnownOrTheoryRisk);
                        ret.Add(GenerallyNotRecommended);
                        ret.Add(KnownOrTheoryRisk);
                        ret.Add(OnlyWhenNecessary);
                        ret.Add(FDAAssessRiskBenefit);
                        ret.Add(PossiblySafe);
                        ret.Add(UnknownRisk);
                        ret.Add(FDAUnknownRisk);
                        ret.Add(AssessRiskBenefit);
                        break;

                    // Least severe group: every named code is included, which matches everything.
                    case GALRITIX_CODEVALUE_SAFEFORUSE:
                    case GALRITIX_CODEVALUE_NOKNOWNFETALNOEONATALRISK:
                    case GALRITIX_CODEVALUE_FDBONLYWHENNECESSARY:
                        ret.Add(GALRITIXContraindicated);
                        ret.Add(Contraindicated);
                        ret.Add(AbsoluteContraindication);
                        ret.Add(FDAContraindicated);
                        ret.Add(NotRecommended);
                        ret.Add(FDAKnownOrTheoryRisk);
                        ret.Add(GenerallyNotRecommended);
                        ret.Add(KnownOrTheoryRisk);
                        ret.Add(OnlyWhenNecessary);
                        ret.Add(FDAAssessRiskBenefit);
                        ret.Add(PossiblySafe);
                        ret.Add(UnknownRisk);
                        ret.Add(FDAUnknownRisk);
                        ret.Add(AssessRiskBenefit);
                        ret.Add(GALRITIXOnlyWhenNecessary);
                        ret.Add(SafeForUse);
                        ret.Add(NoKnownRisk);
                        ret.Add(FDANoKnownRisk);
                        ret.Add(NoKnownFetalNeoNatalRisk);
                        break;

                    // Values outside the ten handled above give no filter entries at all.
                    default:
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns a Multistring description of this instance. In a multi-locale environment, this method will attempt
        /// to fetch this instance's description in the current locale (Culture). 
        /// </summary>
        /// <returns>The Multistring description of this instance.</returns>
        public Multistring GetFullDescription()
        {
            // Lazily cached per instance. There is no lock, so concurrent first calls may each
            // query the database; the last assignment wins, and the text is the same either way.
            if (fullDescription == null)
            {
                StringBuilder sb = new StringBuilder();
                BrimeDex.APIShared.DataConnectionSQLParameter dbsqlpar1 = new BrimeDex.APIShared.DataConnectionSQLParameter(
                    DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, CodeValue);
                DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("PregnancySeverityCode_GetFullDescription", dbsqlpar1, null);

                // Joins the first column of each row with single spaces and trims the trailing
                // one. For rows "Avoid" and "use" the result is "Avoid use". Zero rows give an
                // empty Multistring.
                foreach (DataRow dr in dt.Rows)
                {
                    sb.Append(Utils.GetString(dr, 0));
                    sb.Append(" ");
                }

                fullDescription = new Multistring(sb.ToString().Trim());
                dt.Dispose();
            }

            return fullDescription;
        }

        /// <summary>
        /// Obtain an instance of PregnancySeverityCode for the code represented by the internal code value. 
        /// </summary>
        /// <param name="codeValue">The internal code value.</param>
        /// <returns>An applicable instance of this class, or null if that code value is not around.</returns>
        public static PregnancySeverityCode GetInstance(string codeValue)
        {
            // Returns null when the type/value pair is not found. Because the static fields are
            // built through this method, a missing row leaves the matching field null.
            GALRITIXCode galritixCode = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);

            if (galritixCode != null)
            {
                return new PregnancySeverityCode(galritixCode);
            }

            return null;
        }

        /// <summary>
        /// Obtain an instance of PregnancySeverityCode for the code represented by the internal code value. The publicly
        /// exposed constants of this class provide references to many of these code instances.
        /// </summary>
        /// <param name="codeValue">The internal code value.</param>
        /// <returns>An applicable instance of this class, or the UnknownCode instance if the code value
        /// is not valid.</returns>
        public static PregnancySeverityCode GetInstanceX(string codeValue)
        {
            // Always wraps whatever GetInstanceX returns and never returns null itself, unlike
            // GetInstance.
            return new PregnancySeverityCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

        /// <summary>
        /// Obtain an array of all of the PregnancySeverityCodes in the DIF4 API database. 
        /// </summary>
        /// <returns>An array of codes.</returns>
        public static PregnancySeverityCode[] GetAll()
        {
            List<PregnancySeverityCode> pscs = new List<PregnancySeverityCode>();

            // Each call builds new wrappers that are distinct objects from the static fields, so
            // compare instances by CodeValue, not by reference.
            foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                pscs.Add(new PregnancySeverityCode(code));
            }

            return pscs.ToArray();
        }
    }
}
