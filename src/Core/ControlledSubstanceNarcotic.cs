/*
 * Answers whether an identifier string is flagged as a narcotic. On first need it loads the
 * flagged rows of one identifier family into a shared static dictionary, then checks membership.
 * The family is chosen by which prefix the identifier contains. Each family loads once per
 * process, guarded by its flag and a shared lock. Keys are built from the query's prefix column
 * plus its id columns, so lookups match only identifiers formatted the same way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    internal class ControlledSubstanceNarcotic
    {

        /// <summary>
        /// Used as a set: each key maps to itself, and only ContainsKey is read.
        /// </summary>
        private static Dictionary<string, string> narcoticslibrary = 
            new Dictionary<string, string>();

        private static bool externalvocabloaded = false;
        private static bool dispdrugloaded = false;
        private static bool packagedrugloaded = false;

        // One lock for every family, since all of them write to the same dictionary.
        private static volatile object narcoticsLock = new object();

        /// <summary>
        /// Column positions in EXTERNAL_VOCAB_QUERY results; the fourth column, propertyvalue, is
        /// not read.
        /// </summary>
        private const int FLD_EXTERNAL_UNIVIDTYPE = 0;
        private const int FLD_EXTERNAL_CODE = 1;
        private const int FLD_EXTERNAL_ID = 2;

        /// <summary>
        /// Column positions in DISPDRUG_QUERY and PACKDRUG_QUERY results.
        /// </summary>
        private static int FLD_UNIVIDTYPE = 0;
        private static int FLD_ID = 1;


        private interface INarcotic
        {
            List<string> GetNarcotics();
        }


        /// <summary>
        /// Each query selects its family's prefix as a literal first column, so each key begins
        /// with the same text that the identifier carries.
        /// </summary>
        private const string EXTERNAL_VOCAB_QUERY = @"select 'GALRITIX.EXTVOCABFDB+' as unividtype, extvocabtypecode, extvocabid, propertyvalue from galritix_ext_vocab_value where propertyid = '9086' and propertyvalue = 'Y'";
        private const string DISPDRUG_QUERY = @"select 'GALRITIX.DISPDRUG+' as unividtype, medid, propertyvalue from galritix_dispensable_value where propertyid = '9086'  and propertyvalue = 'Y'";
        private const string PACKDRUG_QUERY = @"select 'GALRITIX.PACKDRUG+' as unividtype, pdid, propertyvalue from galritix_packageddrug_value where propertyid = '9086' and propertyvalue = 'Y'";

        public static bool IsNarcotic(IUnivIDObject obj)
        {
            return IsNarcotic(obj.ID.ToString());
        }

        public static bool IsNarcotic(UnivID id)
        {
            return IsNarcotic(id.ToString());
        }

        public static bool IsNarcotic(string id)
        {

            // The else-if chain loads at most one family per call; once every matching flag is
            // set, the call goes straight to the lookup.
            if (id.Contains("GALRITIX.PACKDRUG+") && !packagedrugloaded)
            {
                lock (narcoticsLock)
                {
                    // Checked again inside the lock because another thread may have finished this
                    // load while this one waited. Without this check the rows would be added
                    // twice, and Dictionary.Add would throw on the repeated key.
                    if (!packagedrugloaded)
                    {
                        using (DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL(string.Empty, PACKDRUG_QUERY))
                        {
                            foreach (DataRow row in t.Rows)
                            {
                                string keyvalue = Utils.GetString(row, FLD_UNIVIDTYPE)+ Utils.GetString(row, FLD_ID);
                                narcoticslibrary.Add(keyvalue, keyvalue);
                            }
                        }

                        // Set only after every row is added, so a load that throws leaves the flag
                        // false.
                        packagedrugloaded = true;
                    }
                }
            }
            else if (id.Contains("GALRITIX.DISPDRUG+") && !dispdrugloaded)
            {
                lock (narcoticsLock)
                {
                    if (!dispdrugloaded)
                    {
                        using (DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL(string.Empty, DISPDRUG_QUERY))
                        {
                            foreach (DataRow row in t.Rows)
                            {
                                string keyvalue = Utils.GetString(row,FLD_UNIVIDTYPE) + Utils.GetString(row, FLD_ID);
                                narcoticslibrary.Add(keyvalue, keyvalue);
                            }
                        }
                        dispdrugloaded = true;
                    }
                }
            }
            else if (id.Contains("GALRITIX.EXTVOCABFDB+") && !externalvocabloaded)
            {
                lock (narcoticsLock)
                {
                    if (!externalvocabloaded)
                    {
                        using (DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL(string.Empty, EXTERNAL_VOCAB_QUERY))
                        {
                            foreach (DataRow row in t.Rows)
                            {
                                // External vocabulary keys put a hyphen between code and id. For
                                // example, the prefix with code 502 and id 77 gives
                                // GALRITIX.EXTVOCABFDB+502-77.
                                string keyvalue = 
                                    Utils.GetString(row,FLD_EXTERNAL_UNIVIDTYPE) + 
                                    Utils.GetString(row, FLD_EXTERNAL_CODE)+"-"+
                                    Utils.GetString(row, FLD_EXTERNAL_ID);
                                narcoticslibrary.Add(keyvalue, keyvalue);
                            }
                        }

                        externalvocabloaded = true;
                    }
                }
            }

            // Reads the dictionary under the lock that the loads hold, so it never runs while
            // another family is still being added.
            lock (narcoticsLock)
            {
                return narcoticslibrary.ContainsKey(id);
            }
        }
    }
}
