/*
 * Loads patient counseling messages and their drug links from the database. The Factory,
 * registered for the CMM type, parses the language code and message number out of an identifier,
 * loads one row and caches one shared message per identifier. GetInstance and GetInstanceX build
 * that identifier, fetch the shared message and return a shallow copy carrying the caller's drug
 * and that drug's description, so the cached instance has no drug set.
 * PatientCounselingMessageLoader groups the messages of one drug by language, and GetDrugLink
 * queries a link row on each call without caching.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <remarks/>
    internal class PatientCounselingMessageLoader
    {
        private const int FLD_CMM_ID = 0;
        private const int FLD_CMM_LANG = 1;

        /// <summary>
        /// Runs one query for the drug. For each row it looks up the language and message and
        /// appends to that language's list, creating the list on the first row of each language, so
        /// rows keep query order within a language. A message that isn't found is added as null.
        /// </summary>
        protected internal static Dictionary<LanguageTypeCode, List<PatientCounselingMessage>> getPatientCounselingMessages(UnivID ID)
        {
            Dictionary<LanguageTypeCode, List<PatientCounselingMessage>> result = new Dictionary<LanguageTypeCode, List<PatientCounselingMessage>>();

                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("GetPatientCounselingMessages", new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, ID.ToString()), null))
                {
                  foreach (DataRow row in dt.Rows)
                  {
                    LanguageTypeCode lang = LanguageTypeCode.GetInstance(Utils.GetString(row, FLD_CMM_LANG));
                    if (result.ContainsKey(lang))
                    {
                    result[lang].Add(PatientCounselingMessage.GetInstance(Utils.GetInt32(row, FLD_CMM_ID), ID, lang));
                    }
                    else
                    {
                    result.Add(lang, new List<PatientCounselingMessage>() { PatientCounselingMessage.GetInstance(Utils.GetInt32(row, FLD_CMM_ID), ID, lang) });
                    }
                    
                  }


                }

            // A drug with no rows gives an empty dictionary, not null.
            return result;

        }
    }

    /// <remarks/>
    public class PatientCounselingMessageDrugLink : IComparable<PatientCounselingMessageDrugLink>
    {

        /// <summary>
        /// Column positions in the rows of PatientCounselingMessage_GetDrugLink.
        /// </summary>
        private const int FLD_DRUG_ID = 0;
        private const int FLD_LANG_ID = 1;
        private const int FLD_CMMID = 2;
        private const int FLD_PRIORITY = 3;

        private string drugUnivID;
        private int languageID;
        private int cmmID;
        
        private int priority;

        static PatientCounselingMessageDrugLink()
        {
        }

        /// <remarks/>
        public PatientCounselingMessageDrugLink(DataRow row)
        {

            drugUnivID = Utils.GetString(row, FLD_DRUG_ID);
            languageID = Utils.GetInt32(row, FLD_LANG_ID);
            cmmID = Utils.GetInt32(row, FLD_CMMID);
            priority = Utils.GetInt32(row, FLD_PRIORITY);

        }

        /// <remarks/>
        public UnivID DrugUnivID
        {
        get
        {
           // Builds a new UnivID from the stored text on each read.
           return new UnivID(drugUnivID);
        }
        }

        /// <remarks/>
        public int ID
        {
            get
            {
                return cmmID;
            }
        }

        /// <remarks/>
        public int LanguagePreference
        {
            get
            {
                return languageID;
            }
        }

        /// <remarks/>
        public int Priority
        {
            get
            {
                return priority;
            }
        }

   
        /// <summary>
        /// Orders by drug numeric ID, then by message ID.
        /// </summary>
        public int CompareTo(PatientCounselingMessageDrugLink item)
        {
            //get a possitive value ( 1) in order to put the odbject at the end of the list
            int result = 1;
            if (item != null)
            {
                // Example: with both drug IDs at 7 and message IDs 3 and 5, the result is
                // negative, so message 3 sorts first.
                result = DrugUnivID.IDAsInt.CompareTo(item.DrugUnivID.IDAsInt);
              
                if (result == 0)
                    result = ID.CompareTo(item.ID);
            }

            return result;
        }



    }

    /// <remarks/>
    [Serializable()]
    public sealed class PatientCounselingMessage : CodeDescription, IUnivIDObject, IComparable
    {
        /// <remarks/>
        public static readonly UnivIDTypeSearchable UnividType;

        /// <summary>
        /// Column positions in the rows of PatientCounselingMessage_Load.
        /// </summary>
        private const int FLD_CMM_ID = 0;
        private const int FLD_LANG_ID = 1;
        private const int FLD_PROF_MSG1 = 2;
        private const int FLD_PROF_MSG2 = 3;
        private const int FLD_PAT_MSG1 = 4;
        private const int FLD_PAT_MSG2 = 5;

        private object lockit = new object();


        private int cmmID;
        private string patientText1;
        private string patientText2;
        private string professionalText1;
        private string professionalText2;
        private int languageID;
        private UnivID drugID;
        private Multistring description;
        private UnivID id;

        /// <summary>
        /// Besides the base fields read from the row, builds the message's own identifier in the
        /// TYPE+language-message pattern that the factory parses; the ID property returns this
        /// identifier.
        /// </summary>
        private PatientCounselingMessage(DataRow row)
            : base(UnividType, row)
        {

            cmmID = Utils.GetInt32(row, FLD_CMM_ID);
            patientText1 = Utils.GetString(row, FLD_PAT_MSG1);
            patientText2 = Utils.GetString(row, FLD_PAT_MSG2);
            professionalText1 = Utils.GetString(row, FLD_PROF_MSG1);
            professionalText2 = Utils.GetString(row, FLD_PROF_MSG2);
            languageID = Utils.GetInt32(row, FLD_LANG_ID);

            id = new UnivID(UnividType + "+" + Utils.GetString(row, FLD_LANG_ID) + "-" + Utils.GetString(row, FLD_CMM_ID));

        }

        static PatientCounselingMessage()
        {
            // Registers the CMM type with a Factory so UnivID lookups of that type resolve here,
            // plus a UnivID cache for messages.
            UnividType = UnivIDTypeSearchable.Register("CMM", "Patient Counseling Message", true, false, new Factory());
            Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
        }

        private static ICache getCache()
        {
            return Cache.GetCache(UnividType);
        }

        /// <remarks/>
        public static PatientCounselingMessage GetInstance(int id, UnivID drugid, LanguageTypeCode languagePreference)
        {
            PatientCounselingMessage item = null;

            // A null language falls back to US English, the same as in GetInstanceX.
            if ((GALRITIXCode)languagePreference == null)
                languagePreference = LanguageTypeCode.US_English;

            // Example: language code 1 and id 42 give CMM+1-42; the factory reads 1 as the
            // language and the ID part as the message number.
            UnivID univID = new UnivID("CMM+" + languagePreference.CodeValue + "-" + id.ToString());

            // The cached instance is shared, so each call sets its drug on its own copy.
            item = (PatientCounselingMessage)univID.GetInstance();
            if (item != null)
            {
                // MemberwiseClone is shallow: the copy shares the text strings with the cached
                // message but gets its own drugID and description fields.
                item = (PatientCounselingMessage)item.MemberwiseClone();
                item.drugID = drugid;
                // drugid must be non-null whenever the message is found; that drug's description
                // becomes the message's description.
                item.description = CodeDescription.GetInstanceX(drugid.UnivIDType, drugid.ID).Description;
            }
            return item;
        }

        /// <remarks/>
        public static PatientCounselingMessage GetInstanceX(int id, UnivID drugid, LanguageTypeCode languagePreference)
        {
            PatientCounselingMessage item = null;

            if ((GALRITIXCode)languagePreference == null)
                languagePreference = LanguageTypeCode.US_English;

            UnivID univID = new UnivID("CMM+" + languagePreference.CodeValue + "-" + id.ToString());


            try
            {
                // Unlike GetInstance, a failed lookup is not mapped to null; an
                // IDNotFoundException caught below is rethrown unchanged.
                item = (PatientCounselingMessage)((PatientCounselingMessage)univID.GetInstanceX()).MemberwiseClone();
                item.drugID = drugid;
                item.description = CodeDescription.GetInstanceX(drugid.UnivIDType, drugid.ID).Description;

            }
            catch (IDNotFoundException)
            {
                throw;
            }
            return item;
        }

        /// <remarks/>
        public PatientCounselingMessageDrugLink GetDrugLink()
        {
            // Queries on every call with no caching. It uses drugID, so it needs a copy from
            // GetInstance or GetInstanceX, not the cached original, whose drugID is unset.
            PatientCounselingMessageDrugLink result = null;


            List<DataConnectionSQLParameter> parlist = new List<DataConnectionSQLParameter>();
            parlist.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, cmmID));
            parlist.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.String, drugID.ToString()));
            parlist.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par3", DbType.Int32, languageID));

            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("PatientCounselingMessage_GetDrugLink", parlist, null))
            {

                // Only the first row is used; no rows gives null.
                if (dt.Rows.Count > 0)
                {
                    result = new PatientCounselingMessageDrugLink(dt.Rows[0]);
                }
             
            }
         return result;

        }


        /// <remarks/>
        public override UnivID ID
        {
            // Returns the identifier built in the constructor rather than one from the base class.
            get
            {
                return  id;
            }
        }


        /// <remarks/>
        public override Multistring Description
        {
            get
            {
                return description;
            }
        }

        /// <remarks/>
        public string PatientText1
        {
            get
            {
                return patientText1;
            }
        }

        /// <remarks/>
        public string PatientText2
        {
            get
            {
                return patientText2;
            }
        }

        /// <remarks/>
        public string ProfessionalText1
        {
            get
            {
                return professionalText1;
            }
        }

        /// <remarks/>
        public string ProfessionalText2
        {
            get
            {
                return professionalText2;
            }
        }

        /// <remarks/>
        public LanguageTypeCode LanguagePreference
        {
            get
            {
                return LanguageTypeCode.GetInstance(languageID.ToString());
            }
        }

        private sealed class Factory : UnivIDObjectFactory
        {
            /// <remarks/>
            public override UnivIDDomain UnivIDDomain
            {
                get
                {
                    return UnivIDDomain.GALRITIX;
                }
            }

            /// <remarks/>
            public override IUnivIDObject GetInstance(UnivID univID)
            {
                if (!univID.Domain.Equals(UnivIDDomain))
                    return null;

                // The cache holds the original message with no drug set, keyed by identifier;
                // GetInstance then copies it.
                PatientCounselingMessage item = (PatientCounselingMessage)getCache().GetItem(univID);

                if (item == null)
                {


                    // Takes the language as the text between the first + and the first -; for
                    // CMM+1-42 that is 1.
                    int startIndex = (univID.ToString().IndexOf("+") + 1);
                    int endIndex = (univID.ToString().IndexOf("-"));

                    string languageId = univID.ToString().Substring(startIndex, endIndex - startIndex);
                    string rid = univID.ID;


                    List<DataConnectionSQLParameter> parlist = new List<DataConnectionSQLParameter>();
                    // Both parts must be numeric, or Convert.ToInt32 throws FormatException.
                    parlist.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, Convert.ToInt32(rid)));
                    parlist.Add(new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", DbType.Int32, Convert.ToInt32(languageId)));


                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("PatientCounselingMessage_Load", parlist, null))
                    {
                        // Only a found row is cached; otherwise null is returned and the next
                        // request queries again.
                        if (dt.Rows.Count > 0)
                        {
                            getCache().Put(item = new PatientCounselingMessage(dt.Rows[0]));
                        }
                    }
                }

                return item;
            }
        }


    }

}
