using System;
using System.Data;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// This object represents a 1-to-multiple relationship between most contraindication objects in MCX. 
    /// For example, a monograph id, drug concept id, patient factor id, or even another contraindication may be related to a contraindication.
    /// This particular object represents the relationship between a Contraindication,
    /// NCI, or DX concept to other Contraindication, NCI, or DX concepts.
    /// </summary>
    public class MedicalConditionMedicalConditionLink
    {
        #region Constructor
        /// <summary>
        /// Creates the link from a data row
        /// </summary>
        /// <param name="row">Data Row containing the requested link information</param>
        public MedicalConditionMedicalConditionLink(DataRow row) 
        {
            // Columns are read by position: source ID, source type, DX ID, clinical code and
            // navigation code. The last three must convert to Int32.
            this.sourceConditionId = row[0].ToString();
            this.sourceConditionType = row[1].ToString();
            this.DXID = Convert.ToInt32(row[2]);
            this.ClinicalCode = Convert.ToInt32(row[3]);
            this.NavigationCode = Convert.ToInt32(row[4]);
        }

        #endregion

        #region Properties
        public String sourceConditionId
        {
            get;set;
        }

        public String sourceConditionType
        {
            get;set;
        }

        public Int32 DXID
        {
            get;set;
        }

        public Int32 NavigationCode
        {
            get;set;
        }

        public Int32 ClinicalCode
        {
            get;set;
        }
        #endregion
    }
}
