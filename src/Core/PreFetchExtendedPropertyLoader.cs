/*
 * Loads extended properties in bulk for drug concepts that have not loaded them yet. Their IDs are
 * collected into batches of up to 500, and each batch is put into the {0} slot of a named SQL
 * template. The result rows are grouped by the value in the key column. A second pass then hands
 * each still-unloaded concept its own rows, or an empty list, through
 * LoadExternalPropertiesFromDataRows. Objects that are not GALRITIXDrugConceptBase are skipped in
 * both passes.
 */
using BrimeDex.APIShared;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace BrimeDex.DIF4.Core
{
    static class PreFetchExtendedPropertyLoader
    {
        internal static void PreFetchExtendedProperties(
            List<IUnivIDObject> drugConcepts, string sqlName, int keyFieldIndex, bool isIDNumeric)
        {

            StringBuilder ids = new StringBuilder();
            int batchsize = 500;
            int counter = 0;
            Dictionary<string, List<DataRow>> datarows = new Dictionary<string, List<DataRow>>();

            foreach (IUnivIDObject drugconcept in drugConcepts)
            {
                GALRITIXDrugConceptBase fdbconcept = drugconcept as GALRITIXDrugConceptBase;
                if (fdbconcept != null)
                {
                    if (!fdbconcept.ExtendedPropertiesLoaded)
                    {
                        if (isIDNumeric)
                        {
                            // Numeric IDs are listed bare, for example "12,34,".
                            ids.Append(drugconcept.ID.ID).Append(",");
                        }
                        else
                        {
                            // Text IDs are quoted and any embedded quote is doubled, so O'Neil
                            // becomes 'O''Neil', and a null ID becomes ''.
                            ids.Append("'").Append((drugconcept.ID.ID ?? String.Empty).Replace("'", "''")).Append("',");
                        }

                        counter++;
                    }
                    // Only unloaded concepts advance the counter, so a batch always holds 500 IDs
                    // that really need loading.
                    if (counter >= batchsize)
                    {

                        // Drops the trailing comma left by the last appended ID.
                        ids.Remove(ids.Length - 1, 1);
                        String sql = string.Format(Utilities.GetSQLText(sqlName), ids.ToString());

                        
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("ExtendedPropertiesBulkLoad", sql))
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                // Rows are keyed by the string form of this column, which must
                                // equal the concept's ID.ID string for the second pass to find
                                // them.
                                string key = row[keyFieldIndex].ToString();
                                if (datarows.ContainsKey(key))
                                {
                                    datarows[key].Add(row);
                                }
                                else
                                {
                                    datarows.Add(key,new List<DataRow>());

                                    datarows[key].Add(row);
                                }
                            }
                        }
                        // Resetting both the counter and the builder starts a fresh batch, so no
                        // ID is sent twice.
                        counter = 0;
                        ids.Clear();
                    }
                }

            }


            // Flushes the last partial batch; for example, 1,203 unloaded concepts give two full
            // batches in the loop and 203 IDs here.
            if (counter > 0 && counter < batchsize)
            {
                ids.Remove(ids.Length - 1, 1);
               String sql = string.Format(Utilities.GetSQLText(sqlName), ids.ToString());

               using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("ExtendedPropertiesBulkLoad", sql))
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                string key = row[keyFieldIndex].ToString();
                                if (datarows.ContainsKey(key))
                                {
                                    datarows[key].Add(row);
                                }
                                else
                                {
                                    datarows.Add(key,new List<DataRow>());

                                    datarows[key].Add(row);
                                }
                            }
                        }
               
            }



            foreach (IUnivIDObject drugconcept in drugConcepts)
            {
                GALRITIXDrugConceptBase fdbconcept = drugconcept as GALRITIXDrugConceptBase;
                if (fdbconcept != null)
                {
                    if (!fdbconcept.ExtendedPropertiesLoaded)
                    {
                        // A concept with no result rows still gets an empty list, so its load is
                        // carried out instead of skipped.
                        List<DataRow> rows = datarows.ContainsKey(drugconcept.ID.ID) ? datarows[drugconcept.ID.ID] : new List<DataRow>();
                        fdbconcept.LoadExternalPropertiesFromDataRows(rows);
                    }
                }
            }
        }
    }
}
