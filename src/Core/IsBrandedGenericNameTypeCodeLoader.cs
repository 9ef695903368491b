/*
 * Decides whether a drug description names a branded generic by checking it against upper-cased
 * strings read from a query picked by the drug ID's type. Each of the four generic types has its
 * own static list, filled on first use and reused on later calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BrimeDex.APIShared;
using System.Data;
using System.Data.Common;

namespace BrimeDex.DIF4.Core
{
    class IsBrandedGenericNameTypeCodeLoader
    {
        static List<string> genDrugIDs = new List<string>();
        static List<string> rtgenIDs = new List<string>();
        static List<string> rtdfgenIDs = new List<string>();
        static List<string> dipsgenIDs = new List<string>();

        /// <summary>
        /// A null description returns false before the ID type is checked. Matching ignores case:
        /// "advil" and a stored "Advil" both become "ADVIL".
        /// </summary>
        internal static bool isBrandedGenericDrug(UnivID drugID, string drugDesc)
        {
            if (drugDesc == null)
            {
                return false;
            }

            List<string> names = null;
            string loader = null;
            if (drugID.UnivIDType.Equals(GenericDrug.UnividType))
            {
                names = genDrugIDs;
                loader = "GenericDrug_BrandedGenericDrugIDs";
            }
            else if (drugID.UnivIDType.Equals(RoutedGeneric.UnividType))
            {
                names = rtgenIDs;
                loader = "RoutedGeneric_BrandedGenericDrugIDs";
            }
            else if (drugID.UnivIDType.Equals(RoutedDoseFormGeneric.UnividType))
            {
                names = rtdfgenIDs;
                loader = "RoutedDoseFormGeneric_BrandedGenericDrugIDs";
            }
            else if (drugID.UnivIDType.Equals(DispensableGeneric.UnividType))
            {
                names = dipsgenIDs;
                loader = "DispensableGeneric_BrandedGenericDrugIDs";
            }

            // A list is loaded only while it is empty, so a query that yields no rows is run again
            // on every call for that type.
            if (names.Count == 0)
            {
                names.AddRange(loadIDs(loader));
            }

            return names.Contains(drugDesc.ToUpper());

        }

        /// <summary>
        /// SQLName names a query run through the shared DIF4 connection; only column 0 of each row
        /// is kept, upper-cased to match isBrandedGenericDrug's lookup.
        /// </summary>
        private static List<string> loadIDs(string SQLName)
        {

            List<string> nameIDs = new List<String>();

            DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL(SQLName);
            foreach (DataRow row in table.Rows)
            {
                nameIDs.Add(Utils.GetString(row, 0).ToUpper());
            }

            return nameIDs;

        }
    }

}
