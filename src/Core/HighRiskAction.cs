using System;
using System.Data;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{

    /// <summary>
    /// Provides access to information about medication risk actions.
    /// </summary>
    public class HighRiskAction
    {
        #region Constants
        private const int ACTION_ID = 0;
        private const int ACTION_DESC = 1;
        private const int ACTION_PARENT_ID = 2;
        #endregion

        #region Constructor
        internal HighRiskAction(DataRow row)
        {
            actionID = Utils.GetInt32(row, ACTION_ID);
            parentActionID = Utils.GetInt32(row, ACTION_PARENT_ID);
            actionDesc = Utils.GetString(row, ACTION_DESC);
        }
        #endregion

        #region Properties
        private object lockit = new object();
        private int actionID;
        private string actionDesc;
        private int parentActionID;

        #endregion

        #region Private Methods
        private HighRiskAction getActionByParentID(int actionparentid)
        {
            HighRiskAction rv = null;

            // The parameter takes parentActionID from this instance; the argument passed in is not
            // used.
            DataConnectionSQLParameter parm0 =
              new DataConnectionSQLParameter(
              DataConnectionDIF4.DataConnection.PSParameterSymbol +
              "par1",
              DbType.Int32,
              this.parentActionID);

            // Only the first row is used when more than one comes back.
            using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("HighRisk_Action_Load", parm0))
            {
                if (dt.Rows.Count > 0)
                    rv = new HighRiskAction(dt.Rows[0]);
            }


            return rv;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the ActionID represented by this object instance. 
        /// </summary>
        public int ActionID
        {
            get
            {
                return actionID;
            }
        }

        /// <summary>
        /// Returns the parent ActionID represented by this object instance.
        /// </summary>
        public int ParentActionID
        {
            get
            {
                return parentActionID;
            }
        }
        
        /// <summary>
        /// Returns the Description for this instance of HighRiskAction 
        /// </summary>
        public string Description
        {
            get
            {
                return actionDesc;
            }
        }

        /// <summary>
        /// Returns the parent HighRiskAction for this HighRiskAction
        /// instance.
        /// </summary>
        /// <returns>Parent HighRiskAction if one exists, or null.</returns>
        public HighRiskAction GetParentAction()
        {
            // Returns null when the stored procedure returns no rows.
            return getActionByParentID(parentActionID);
        }
        #endregion
    }
}
