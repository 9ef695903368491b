using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Resources;
using System.Globalization;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;

using BrimeDex.DIF4.Core.Properties;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Interoperability;
using BrimeDex.DIF4.Screening;
using System.IO;


namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// This fields of this class should always be available via any GALRITIX instance that is created.
    /// </summary>
    public sealed class Utilities
    {

        private Utilities() { }

        /// <summary>
        /// Test for null or empty strings.
        /// </summary>
        /// <param name="test">The test.</param>
        /// <returns></returns>
        internal static bool isNullOrEmpty(string test)
        {
            if (test == null || test.Length <= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Some log messages will be issued when creating the GALRITIX class.
        /// </summary>
        private static readonly ResourceManager RES = new ResourceManager(
                              "BrimeDex.DIF4.Core.PRILAVELMessages",
                              Assembly.GetAssembly(typeof(BrimeDex.DIF4.Core.Utilities)));

        internal static string GetResourceMessageString(string name)
        {
            string result = string.Empty;
            result = RES.GetString(name);
            if (string.IsNullOrEmpty(result))
            {
                // A missing or empty resource is reported as an error rather than returned as
                // blank text, so every message name must exist in PRILAVELMessages.
                throw new NullReferenceException(
                    string.Format("The resource {0} does not exist in {1}.", name,
                    RES.BaseName));
            }
            return result;
        }

        internal static int DosingClinicalRounding
        {
            get
            {
                return 5;
            }
        }

        internal const int ClinicalRounding = 5;

        internal static string FormatMessage(string name, params object[] args)
        {
            return string.Format(GetResourceMessageString(name), args);
        }

        public static string FormatMessage(IFormatProvider provider, string name, params object[] args)
        {
            string result = GetResourceMessageString(name);
            return string.Format(provider, result, args);
        }
        internal static readonly System.Resources.ResourceManager SQLResourceManager = new System.Resources.ResourceManager(
                              "BrimeDex.DIF4.Core.PRILAVELSQL",
                              Assembly.GetAssembly(typeof(DataConnectionDIF4)));


        internal static Dictionary<string, string> SqlByAccount = new Dictionary<string, string>();
        internal static bool isSqlByAccountLoaded = false;



        static List<string> messages = new List<string>();
        static TextWriter messagelog = null;

        private static void LogMessages(string name, string temp, string msg)
        {
            if (messagelog == null)
            {
                messagelog = new StreamWriter("Messages.csv", true);
            }
            // The file is opened in append mode, relative to the current working directory, and
            // stays open for the life of the process.
            messagelog.WriteLine(name + ", " + temp + ", " + msg);
            messages.Add(name);
            messagelog.Flush();
            messagelog.Flush();
        }

        private class MessageLogger
        {
            private MessageLogger()
            {
                messages = new List<string>();
                messagelog = new StreamWriter("Messages.txt", true);
            }

            private static MessageLogger logger;
            private static MessageLogger getInstance()
            {
                if (logger == null)
                {
                    logger = new MessageLogger();
                }
                return logger;
            }

            private TextWriter messagelog;
            private List<string> messages = new List<string>();

            public static void LogMessage(string name, string msg)
            {
                MessageLogger thisMessage = getInstance();
            }
            public static void StartLogMessageThread(string name, string msg)
            {
            }

        }


        /// <summary>
        /// Gets the GALRITIX API default LRU cache size, from config file.
        /// <remarks>
        /// This method may disappear in a future release.
        /// </remarks>
        /// </summary>
        /// <value>The GALRITIX API default LRU cache size.</value>
        public static int APIDefaultLRUCacheSize
        {
            get
            {
                int size = 0;
                // A setting that is missing, not numeric, or zero gives the default of 250.
                // Negative values are passed through as they are.
                Int32.TryParse(Config.GetSetting("GALRITIXCacheSize"), out size);
                if (size == 0)
                {
                    return 250;
                }
                return size;
            }
        }

        /// <summary>
        /// Special routine to eliminate duplication of data when returning generic list.
        /// 5/21/2012
        /// </summary>
        /// <param name="drug"></param>
        /// <param name="processedUnivIDs"></param>
        /// <returns></returns>
        internal static bool genericSearchKeepThisItem(INameTypeCode drug, List<UnivID> processedUnivIDs)
        {
            // Only items of type Both are checked against the ids already processed. Every other
            // name type is always kept. The id is read through IUnivIDObject, so a Both item must
            // implement it.
            if (drug.NameTypeCode.Equals(DrugNameTypeCode.Both))
            {
                if (!processedUnivIDs.Contains((drug as IUnivIDObject).ID))
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Special routine to see if generic name derived from unique id.
        /// also used for desc, they need to be encapsulated in a *Desc variable and a *code variable after the call.
        /// 5/21/2012
        /// </summary>
        /// <param name="id"></param>
        /// <param name="desc"></param>
        /// <param name="dbNameTypeCode"></param>
        internal static string genericSearchGetNameTypeCode(UnivID id, string dbNameTypeCode, string desc)
        {

            //recalculating based on the branded generic list... 
            string nameTypeCode = dbNameTypeCode;
            // The branded-generic lookup overrides the database code. A match always reports Both,
            // whatever dbNameTypeCode said.
            if (IsBrandedGenericNameTypeCodeLoader.isBrandedGenericDrug(id, desc))
            {
                nameTypeCode = DrugNameTypeCode.Both.CodeValue;
            }

            return nameTypeCode;
        }

        /// <summary>
        /// Retrieves the appropriate strength from the from and arrayList of {IngredientStrength, IngredientStrengthTypeCode}
        /// </summary>
        /// <param name="drug">The drug.</param>
        /// <param name="strTypeCode">The requested strength type code.</param>
        /// <param name="doseAsIngredient">The dose-as ingredient.</param>
        /// <returns></returns>
        internal static object[] GetMostAppropiateNDDFIngredientStrength(IDispensable drug, IngredientStrengthTypeCode strTypeCode, IHICSeqNo doseAsIngredient)
        {
            // Slot layout for every return: 0 = strength to report, 1 = the type code it was
            // resolved as, 2 = the NDDF HIC seq no, 3 = amount used to calculate, 4 = amount used
            // to display. A range strength puts RangeMin in 3 and RangeMax in 4. This default is
            // returned whenever nothing usable is found, so callers must handle a null in slot 0.
            object[] result = new object[] { null, IngredientStrengthTypeCode.NotSpecified, null, null, null };
            if (drug == null)
            {
                return result;
            }

            IngredientStrength ingdstrength = drug.GetNDDFIngredientStrength(doseAsIngredient);
            if (ingdstrength == null)
            {
                return result;
            }

            IngredientStrengthTypeCode tempIngredientStrengthTypeCode = strTypeCode;
            // A null requested type means "whatever the ingredient carries", so the ingredient's
            // own type code is used from here on and is reported back in slot 1.
            if (strTypeCode == null)
            {
                tempIngredientStrengthTypeCode = ingdstrength.StrengthTypeCode;
            }
            //resolve elemental strength when it does not exist
            MeasuredAmount strObject = ingdstrength.GetAppropriateStrength(tempIngredientStrengthTypeCode);
            if (strObject != null)
            {
                return new object[]{
                    strObject,
                    tempIngredientStrengthTypeCode,
                    ingdstrength.NDDFHICSeqNo,
                    strObject,
                    strObject

                };
            }
            // An Elemental request with no elemental value falls back to Base. Slot 1 then says
            // Base, so callers can see the substitution.
            if (tempIngredientStrengthTypeCode.Equals(IngredientStrengthTypeCode.Elemental))
            {
                strObject = ingdstrength.GetAppropriateStrength(IngredientStrengthTypeCode.Base);
                if (strObject != null)
                {
                    return new object[]{
                        strObject,
                        IngredientStrengthTypeCode.Base,
                        ingdstrength.NDDFHICSeqNo,
                        strObject, //use to calculate
                        strObject  //use to display
                    };
                }
            }

            //things get a little convoluted for flat strengths - 
            //the expected upstream behavior based on version 1.0 of this software is:
            //A) If a flat strength is received as the requested ingredient (strength type code = null) - return the flat ingredient strength.
            //B) If a request is made for any kind of strength OTHER than NULL - like Elemental or Base, return the flat ingredient strength.
            //This is basically the "downstreaming" behavior that means a strength from higher up the variant chain 
            //is selected if a strength is not present on that specific variant.

            if (ingdstrength.Strength != null && ingdstrength.Strength.Amount > 0)
            {
                return new object[]{
                    ingdstrength.Strength,
                    ingdstrength.StrengthTypeCode,
                    ingdstrength.NDDFHICSeqNo,
                    ingdstrength.Strength,
                    ingdstrength.Strength
                    };
            }
            // A pure range strength has no flat value, so slot 0 stays null and only slots 3 and 4
            // carry amounts. Both ends must be positive, because a zero bound is read as null by
            // GetIngredientStrengthFromDataRow.
            if (ingdstrength.Strength == null && ingdstrength.RangeMin != null && ingdstrength.RangeMin.Amount > 0 && ingdstrength.RangeMax != null && ingdstrength.RangeMax.Amount > 0)
            {
                return new object[]{
                    ingdstrength.Strength,
                    ingdstrength.StrengthTypeCode,
                    ingdstrength.NDDFHICSeqNo,
                    ingdstrength.RangeMin,
                    ingdstrength.RangeMax
                    };
            }


            return result;

        }

        /// <summary>
        /// Converts a data row to Ingredient stregth and adds it to the exisiting array list.
        /// </summary>
        /// <param name="dataRows">The data rows.</param>
        /// <returns></returns>
        internal static List<IngredientStrength> GetIngredientStrengthFromDataRow(DataRowCollection dataRows)
        {
            List<IngredientStrength> list = new List<IngredientStrength>();
            foreach (DataRow row in dataRows)
            {
                #region Get IngredientStrength Values

                // Column order is fixed by the SQL: 0 univ id, 1 HIC, 2 status, 3/4 strength and
                // unit, 5 type, 6/7 range min and unit, 8/9 base strength and unit, 10 base type,
                // 11/12 range max and unit, 13 base range max, 14 total range max.
                UnivID Univid = new UnivID(UnivIDDomain.GALRITIX, DispensableGeneric.UnividType, Utils.GetInt32(row, 0));
                IHICSeqNo hic3 = Ingredient.GetInstance(Utils.GetInt32(row, 1));
                IngredientStrengthStatusCode statusCode = IngredientStrengthStatusCode.GetInstance(Utils.GetInt32(row, 2));

                // the values are not rounded, so that a low limit like 0.00008 does not become 0.0001
                decimal value = Utils.GetDecimal(row, 3);
                // A stored zero becomes a null amount, not a zero amount. Every strength and range
                // column below follows the same rule, so a zero in the data means "not present".
                MeasuredAmount strength = (decimal.ToDouble(value) == 0) ? null : new MeasuredAmount(value, UnitOfMeasure.GetInstance(Utils.GetInt32(row, 4)));
                IngredientStrengthTypeCode strengthTypeCode = IngredientStrengthTypeCode.GetInstance(Utils.GetInt32(row, 5));
                decimal valuebase = Utils.GetDecimal(row, 8);
                MeasuredAmount strengthbase = (decimal.ToDouble(valuebase) == 0) ? null : new MeasuredAmount(valuebase, UnitOfMeasure.GetInstance(Utils.GetInt32(row, 9)));
                IngredientStrengthTypeCode strengthTypeCodebase = IngredientStrengthTypeCode.GetInstance(Utils.GetInt32(row, 10));
                decimal rangevaluemin = Utils.GetDecimal(row, 6);
                MeasuredAmount rangeStrengthMin = (decimal.ToDouble(rangevaluemin) == 0) ? null : new MeasuredAmount(rangevaluemin, UnitOfMeasure.GetInstance(Utils.GetInt32(row, 7)));
                decimal rangevaluemax = Utils.GetDecimal(row, 11);
                MeasuredAmount rangeStrengthmax = (decimal.ToDouble(rangevaluemax) == 0) ? null : new MeasuredAmount(rangevaluemax, UnitOfMeasure.GetInstance(Utils.GetInt32(row, 12)));
                decimal rangevaluemaxbase = Utils.GetDecimal(row, 13);
                // Both the base and the total range maximum take their unit from column 4, the
                // flat strength unit, not from a unit column of their own.
                MeasuredAmount rangeStrengthbasemax = (decimal.ToDouble(rangevaluemaxbase) == 0) ? null : new MeasuredAmount(rangevaluemaxbase, UnitOfMeasure.GetInstance(Utils.GetInt32(row, 4)));
                decimal rangevaluemaxtotal = Utils.GetDecimal(row, 14);
                MeasuredAmount rangeStrengthtotalmax = (decimal.ToDouble(rangevaluemaxtotal) == 0) ? null : new MeasuredAmount(rangevaluemaxtotal, UnitOfMeasure.GetInstance(Utils.GetInt32(row, 4)));

                #endregion

                #region construct ingredient and add it to the list
                IngredientStrength ingstrength = new IngredientStrength(Univid, hic3, statusCode,
                    strength,
                    rangeStrengthMin,
                    strengthTypeCode,
                    strengthbase,
                    strengthTypeCodebase,
                    rangeStrengthmax,
                    rangeStrengthbasemax,
                    rangeStrengthtotalmax);

                list.Add(ingstrength);
                #endregion
            }
            return list;
        }



        /// <summary>
        /// Converts a string to proper AHFS number 
        /// by removing the periods and adding zeros 
        /// the right such that the length is 8 characters.
        /// </summary>
        /// <param name="ahfsclass">The ahfsclass.</param>
        /// <returns></returns>
        internal static string UnformatAHFSClassID(string ahfsclass)
        {
            ahfsclass.IndexOf(":");
            // The text must contain ':'. Without one, IndexOf returns -1 and Substring throws. For
            // example "8:12.06" gives "08" + "1206", padded to "08120600".
            string firstSeg = ahfsclass.Substring(0, ahfsclass.IndexOf(":"));
            if (firstSeg.Length == 1)
            {
                firstSeg = "0" + firstSeg;
            }
            string secondSeg = ahfsclass.Substring(ahfsclass.IndexOf(":") + 1);
            secondSeg = secondSeg.Replace(".", "");
            ahfsclass = firstSeg + secondSeg;
            // PadRight only lengthens, so input that is already longer than 8 characters is kept
            // at its full length.
            ahfsclass = ahfsclass.PadRight(8, '0');
            return ahfsclass;
        }

        #region Desciption Support

        /// <summary>
        /// Builds and returns a comma seperated list for standard alpha delimted desciptions.
        /// When there is only one item its returned as is, when there are two the description
        /// will be item1 + " " + strAndOr + " " + item2. When there are more than 2 then the items
        /// will be sorted by desc before returning with the following format:
        /// item1, ite2, ite3 + " " + strAndOr + " " + item4.
        /// </summary>
        /// <param name="objects"></param>
        /// <param name="strAndOr"></param>
        /// <returns></returns>
        internal static string buildSortedCommaString(object[] objects, string strAndOr = "and")
        {
            List<string> list = new List<string>();

            foreach (object item in objects)
            {
                list.Add(item.ToString());
            }

            //Sort the items
            list.Sort();

            // An empty array drops through to the builder and yields an empty string. Three items
            // give "a, b, and c", with a comma before the conjunction. Sorting is ordinal by
            // culture-sensitive string compare, so the input order is lost.
            if (list.Count == 1)
                return list[0];

            if (list.Count == 2)
                return list[0] + " " + strAndOr + " " + list[1];

            StringBuilder desc = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                {
                    if (i < list.Count - 1)
                        desc.Append(", ");
                    else
                        desc.Append(", " + strAndOr + " ");
                }
                desc.Append(list[i].ToString());
            }

            return desc.ToString();
        }

        internal static string buildScreenDrugSortedCommaString(BrimeDex.DIF4.Screening.ScreenDrug[] screenDrugs, string strAndOr = "and")
        {
            List<string> list = new List<string>();

            foreach (BrimeDex.DIF4.Screening.ScreenDrug item in screenDrugs)
            {
                //Incorporate Drug.CustomDescription over desc.
                if (item.CustomDescription != string.Empty)
                {
                    list.Add(item.CustomDescription.ToString());
                }
                else
                {
                    list.Add(item.ToString());
                }

            }

            //Sort the items
            list.Sort();

            if (list.Count == 1)
                return list[0];

            if (list.Count == 2)
                return list[0] + " " + strAndOr + " " + list[1];

            StringBuilder desc = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                {
                    if (i < list.Count - 1)
                        desc.Append(", ");
                    else
                        desc.Append(", " + strAndOr + " ");
                }
                desc.Append(list[i].ToString());
            }

            return desc.ToString();
        }

        internal static string buildNoDupScreenDrugSortedCommaString(BrimeDex.DIF4.Screening.ScreenDrug[] screenDrugs, string strAndOr = "and")
        {
            List<string> list = new List<string>();

            foreach (BrimeDex.DIF4.Screening.ScreenDrug item in screenDrugs)
            {
                //Incorporate Drug.CustomDescription over desc.
                if (item.CustomDescription != string.Empty)
                {
                    list.Add(item.CustomDescription.ToString());
                }
                else
                {
                    list.Add(item.ToString());
                }
            }

            // Duplicates are removed before sorting and counting. For example two drugs that both
            // read "aspirin" give a single item, returned as is.
            List<string> uniqueList = list.Distinct().ToList();
            //Sort the items

            uniqueList.Sort();



            if (uniqueList.Count == 1)
                return uniqueList[0];

            if (uniqueList.Count == 2)
                return uniqueList[0] + " " + strAndOr + " " + uniqueList[1];

            StringBuilder desc = new StringBuilder();
            for (int i = 0; i < uniqueList.Count; i++)
            {
                if (i > 0)
                {
                    if (i < uniqueList.Count - 1)
                        desc.Append(", ");
                    else
                        desc.Append(", " + strAndOr + " ");
                }
                desc.Append(uniqueList[i].ToString());
            }

            return desc.ToString();
        }
        #endregion

        /// <summary>
        /// Get the drugkeys for this screenresult
        /// </summary>
        /// <param name="screenResult"></param>
        /// <returns></returns>
        internal static string getScreenResultDrugsKey(BrimeDex.DIF4.Screening.IScreenResult screenResult)
        {

            StringBuilder builder = new StringBuilder();
            ScreenDrug[] drugs = screenResult.GetDrugs();
            // Sorting first makes the key independent of the order of the drugs in the result.
            // Note that this sorts the array returned by GetDrugs in place.
            Array.Sort(drugs);
            foreach (ScreenDrug dr in drugs)
            {
                builder.Append(dr.ID.ID + "|");
            }
            return builder.ToString();
        }

        /// <summary>
        /// converts a raw 8 digit pattern (YYYYMMDD) - and convert it to a date time value
        /// </summary>
        /// <param name="raw">the input string to convert</param>
        /// <returns>the converted date time value</returns>
        internal static DateTime convertToDateTime(string raw)
        {
            // Exactly eight digits in the form yyyyMMdd are accepted. Any other shape throws
            // FormatException.
            return DateTime.ParseExact(raw, "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Retrieves the SQL text for the APIShared.
        /// </summary>
        /// <param name="sqlName">Name of the SQL.</param>
        /// <returns></returns>
        internal static string GetSQLText(string sqlName)
        {
            return APIShared.Utils.GetSQLText(sqlName, Utilities.SQLResourceManager);
        }

        /// <summary>
        /// Checking the states.
        /// </summary>
        /// <param name="states"></param>
        /// <returns></returns>
        public static List<GALRITIXStateCode> CheckForDuplicateStates(List<GALRITIXStateCode> states)
        {
            if (states != null && states.Count >= 1)
            {
                states.RemoveAll(delegate (GALRITIXStateCode item) { return item == null; });
                // Rows with the same CodeValue collapse to the first one in that group. The result
                // is ordered by CodeValue descending, for example codes {"NY","CA","NY"} become
                // {"NY","CA"}.
                states = states.OrderByDescending(o => o.CodeValue).GroupBy(o => o.CodeValue).Select(g => g.First()).ToList();

            }
            else
            {
                // A null or empty input always yields a new empty list, never null.
                states = new List<GALRITIXStateCode>();
            }
            return states;
        }

        /// <summary>
        /// Retrieves and array of IPatientParameters from the given profile.
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        internal static IPatientParameter[] GetPatientParameters(IProfile profile)
        {
            List<IPatientParameter> list = new List<IPatientParameter>();

            if (profile != null)
            {
                if (profile.Weight != null)
                {
                    list.Add(profile.Weight);
                }
                if (profile.BSA != null)
                {
                    list.Add(profile.BSA);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Gets the GALRITIX APILocale
        /// </summary>
        /// <value>The API culture.</value>
        public static CultureInfo APILocale
        {
            get
            {
                return getAPILocale(1);
            }
        }

        public static CultureInfo getAPILocale(int id) {
            CultureInfo cultureInfo = null;
            // Ids 1 to 3 are the only ones mapped. Any other id returns null, and APILocale always
            // uses 1.
            switch (id)
            {
                case 1:
                    cultureInfo = new CultureInfo("en-US");
                    break;
                case 2:
                    cultureInfo = new CultureInfo("es-US");
                    break;
                case 3:
                    cultureInfo = new CultureInfo("fr");
                    break;
            }
            return cultureInfo;
        }





        /// <summary>
        /// Gets all the univ ID types.
        /// </summary>
        /// <returns></returns>
        public static UnivIDType[] GetAllUnivIDTypes()
        {
            return UnivIDType.GetAllUnivIDTypes();
        }

    }
}
