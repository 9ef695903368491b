using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Data;

using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Represents a Lactation Precaution
    /// </summary>
    [Serializable()]
    public sealed class LactationRecord : CodeDescription
    {
        /// <summary>
        /// UnivIDType for Lactation Record
        /// </summary>
        public static readonly UnivIDType UnividType;

        /// <summary>
        /// The row is read by position; these indexes must match the column order returned by
        /// LactationRecord_LoadAll.
        /// </summary>
        private const int FLD_LACTCODE = 0;
        private const int FLD_DESCRIPTION = 1;
        private const int FLD_SEVERITYLEVELCODE = 2;
        private const int FLD_EXCREFFECTCODE = 3;
        private const int FLD_LACTEFFECTCODE = 4;
        private const int FLD_NARRATIVE = 5;

        /// <summary>
        /// Code-type IDs passed to GALRITIXCode.GetInstance to resolve the stored effect codes.
        /// </summary>
        private const int GALRITIX_EXCRETION_EFFECT_CODETYPE_ID = 90;
        private const int GALRITIX_LACTATION_EFFECT_CODETYPE_ID = 91;

        private string severityLevelCode;
        private string excretionEffectCode;
        private string description;
        private string lactationEffectCode;
        private Multistring narrative;

        /// <summary>
        /// Filled on the first GetDrugs call and then reused. An empty result is queried again on
        /// the next call.
        /// </summary>
        private volatile List<string> drugIDs = new List<string>(); //may have more than 1 drug per precaution
        private static readonly object lockit = new object();

        static LactationRecord()
        {
            UnividType = UnivIDType.Register("LACT", "Lactation Precaution", new Factory(), tableBased: true);

            Cache.Register(UnividType, new MyCache());
        }
        private LactationRecord(DataRow row)
            : base(UnividType, row)
        {
            severityLevelCode = Utils.GetString(row, FLD_SEVERITYLEVELCODE);
            // Throws if the description column gives back null.
            description = Utils.GetString(row, FLD_DESCRIPTION).ToString();
            excretionEffectCode = Utils.GetString(row, FLD_EXCREFFECTCODE);
            lactationEffectCode = Utils.GetString(row, FLD_LACTEFFECTCODE);
            string s = Utils.GetString(row, FLD_NARRATIVE);
            // Narrative stays null when the column is null or empty.
            if( !string.IsNullOrEmpty(s) )
                narrative = new Multistring(s, Utilities.APILocale, false, MultistringType.LongDescription);
        }

        /// <summary>
        /// Returns the cache for the class
        /// </summary>
        /// <returns></returns>
        private static ICache getCache()
        {
            return Cache.GetCache(UnividType);
        }

        /// <summary>
        /// Obtain a Lactation Precaution from the provided instance
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>Lactation Precaution instance</returns>
        public static LactationRecord GetInstance(int id)
        {
            return (LactationRecord)GetInstance(UnividType, id);
        }

        /// <summary>
        /// Obtain a Lactation Precaution from the provided instance
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>Lactation Precaution instance</returns>
        public static LactationRecord GetInstanceX(int id)
        {
            return (LactationRecord)GetInstanceX(UnividType, id);
        }

        /// <summary>
        /// Narrative statement describing a longer description of the precaution
        /// </summary>
        /// <value>Multistring value containing narrative statement</value>
        public Multistring Narrative { get { return narrative; } }

        /// <summary>
        /// The level of effect on the excretion of the drug into breast milk.
        /// </summary>
        /// <value>GALRITIXCode value containing the excretion effect code</value>
        public GALRITIXCode ExcretionEffectCode { get { return GALRITIXCode.GetInstance(GALRITIX_EXCRETION_EFFECT_CODETYPE_ID, excretionEffectCode); } }

        /// <summary>
        /// The level of confidence that a lactation precaution exists for the drug.
        /// </summary>
        /// <value>GALRITIXCode value containing the lactation effect code</value>
        public GALRITIXCode LactationEffectCode { get { return GALRITIXCode.GetInstance(GALRITIX_LACTATION_EFFECT_CODETYPE_ID, lactationEffectCode); } }

        /// <summary>
        /// Value declaring the severity level associated with the precaution - value of 0 or higher
        /// </summary>
        /// <value>LactationSeverityCode value containing the severity level code</value>
        public LactationSeverityCode SeverityLevelCode { get { return severityLevelCode == null ? null : LactationSeverityCode.GetInstance(severityLevelCode); } }


        /// <summary>
        /// Child drugs by drug type involved in a given Lactation Precaution
        /// </summary>
        /// <param name="drugType">Type of Drug</param>
        /// <returns>Array of Drugs</returns>
        public IUnivIDObject[] GetDrugs(UnivIDType drugType)
        {
            List<IUnivIDObject> l = new List<IUnivIDObject>();

            // The lock covers only the one-time fill. A failing query leaves the list empty, so
            // the next call tries again.
            lock (lockit)
            {
                if (drugIDs.Count == 0)
                {
                    DataConnectionSQLParameter p = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString());
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("LactationRecord_GetDrugs", p))
                    {
                        foreach (DataRow r in dt.Rows)
                        {
                            drugIDs.Add(Utils.GetString(r, 0));
                        }
                    }
                }
            }
            if (drugType != null)
            {
                foreach (string drugID in drugIDs)
                {
                    // Selection is by substring match of the type name in the ID text. A null
                    // drugType returns an empty array after the cache is loaded.
                    if (drugID.Contains(drugType.ToString()))
                    {
                        UnivID udi = new UnivID(drugID);
                        IUnivIDObject o = udi.GetInstance();

                        if (o != null)
                            l.Add(o);
                    }
                }
            }

            return l.ToArray();
        }

        /// <summary>
        /// Lactation Record Cache
        /// </summary>
        private sealed class MyCache : AllOrNoneUnivIDCache
        {
            internal MyCache() : base(UnivIDDomain.GALRITIX, UnividType) { }
        }

        /// <summary>
        /// Lactation Record Factory
        /// </summary>
        private sealed class Factory : AllOrNoneFactory
        {
            /// <summary>
            /// UnivID Domain Override from base Factory
            /// </summary>
            public override UnivIDDomain UnivIDDomain
            {
                get { return UnivIDDomain.GALRITIX; }
            }

            protected override IUnivIDObject GetInstance(DataRow row)
            {
                return new LactationRecord(row);
            }

            protected override string GetLoadAllSQL()
            {
                return "LactationRecord_LoadAll";
            }

            protected override UnivIDType GetUnivIDType()
            {
                return UnividType;
            }

            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }
    }
}
