namespace BrimeDex.DIF4.Core
{
    using BrimeDex.APIShared;
    using System;
    using System.Data;

    /// <summary>
    /// Helper class to retrieve replacement items
    /// </summary>
    internal class ReplacementItemLoader
    {
        /// <summary>
        /// Returns a list of Replacement item UnivIDs.
        /// </summary>
        /// <param name="id">The UnivID of objects to retrieve replacements.</param>
        /// <returns>List of UnivIDs.</returns>
        internal static UnivIDSet getReplacementItems(BrimeDex.APIShared.UnivID id)
        {
            UnivIDSet replacementSet = new UnivIDSet();
            // The parameter name is built from the connection's placeholder symbol, so the same
            // query text can be used with either prefix style.
            DataConnectionSQLParameter pars = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, id.ToString());
            using (DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("GetReplacements", pars, (string)null))
            {
                // An empty result gives an empty set, never null; each row's first column holds
                // one replacement ID.
                foreach (DataRow row in table.Rows)
                {
                    replacementSet.Add(new BrimeDex.APIShared.UnivID(BrimeDex.APIShared.Utils.GetString(row, 0)));
                }
            }

            return replacementSet;
        }
    }
}
