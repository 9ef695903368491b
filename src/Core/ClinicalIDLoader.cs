using System;
using System.Collections.Generic;
using System.Text;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Screening;
using System.Data;


namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// This class is used to load
    /// all of the alert info screening objects
    /// that are linked to a core DIF object in 
    /// the legacy database
    /// </summary>
    internal static class ClinicalIDLoader
    {
        /// <summary>
        /// This method is used to load all the
        /// clinical IDs related to a product
        /// These ids should be used to indentify
        /// warnings for screening
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal static UnivIDSet loadDrugClinicalIDs(UnivID id)
        {
            // An id with no linked rows gives an empty set, not null.
            UnivIDSet clinicalIDs = new UnivIDSet();
            // The id goes in as a string parameter named from the connection's parameter symbol,
            // so the same query text fits each provider.
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.String, id.ToString());
            using (DataTable rs = DataConnectionDIF4.GetInstance().ExecuteSQL("GetClinicalIDs", param))
            {

                foreach (DataRow row in rs.Rows)
                {
                    // Only the first column of each row is read as the clinical id.
                    clinicalIDs.Add(new UnivID(Utils.GetString(row, 0)));
                }
            }


            return clinicalIDs;
        }

        /// <summary>
        /// This method is used to take a set of UnivIDs and return
        /// Duplicate therapy class objects
        /// These ids should be used to indentify
        /// warnings for screening
        /// </summary>
        /// <param name="set"></param>
        /// <returns></returns>
        internal static DuplicateTherapyClass[] getDTClasses(UnivIDSet set)
        {
            //first we trim out the duplicate therapy class records
            UnivIDSet query = new UnivIDSet();
            foreach (UnivID id in set)
            {
                // Only ids whose type matches the duplicate therapy class type are kept; all other
                // screening ids in the set are ignored.
                if (id.UnivIDType == DuplicateTherapyClass.UnividType)
                {
                    query.Add(id);
                }
            }

            //now we have an array of known duplicate therapy classes
            DuplicateTherapyClass[] records = new DuplicateTherapyClass[query.Count];
            // The array is sized to the filtered set's count before copying, so GetInstances must
            // yield exactly one instance for each id.
            query.GetInstances().CopyTo(records, 0);
            return records;
        }

        

        /// <summary>
        /// Picks the patient education monograph ids out of a mixed set of clinical ids and returns
        /// their instances; an empty set gives an empty array.
        /// </summary>
        internal static MonographPatientEducation[] GetPatientEducationMonographs(UnivIDSet set)
        {
            UnivIDSet query = new UnivIDSet();
            foreach (UnivID id in set)
            {
                if (id.UnivIDType == MonographPatientEducation.UnividType)
                {
                    query.Add(id);
                }

            }
            

            //now we have an array of known monograph records
            MonographPatientEducation[] records = new MonographPatientEducation[query.Count];
            // The array length comes from query.Count, so the instance collection must match it in
            // size for CopyTo to fit.
            query.GetInstances().CopyTo(records, 0);
            return records;
        }
        
        /// <summary>
        /// This method is used to take a set of UnivIDs and return
        /// drug food records
        /// These ids should be used to indentify
        /// warnings for screening
        /// </summary>
        /// <param name="set"></param>
        /// <returns></returns>
        internal static DrugFoodRecord[] getDFRecords(UnivIDSet set)
        {
            //first we trim out the drug food records
            UnivIDSet query = new UnivIDSet();
            foreach (UnivID id in set)
            {
                // The input holds ids of several screening types; only drug food record ids go on
                // to GetInstances.
                if (id.UnivIDType == DrugFoodRecord.UnividType)
                {
                    query.Add(id);
                }
            }
            

            //now we have an array of known drug food records
            DrugFoodRecord[] records = new DrugFoodRecord[query.Count];
            query.GetInstances().CopyTo(records, 0);
            return records;
        }


        /// <summary>
        /// This method is used to take a set of UnivIDs and return
        /// drug drug records
        /// These ids should be used to indentify
        /// warnings for screening
        /// </summary>
        /// <param name="set"></param>
        /// <returns></returns>
        internal static DrugDrugRecord[] getDDIMRecords(UnivIDSet set)
        {
            //first we trim out the drug drug records
            UnivIDSet query = new UnivIDSet();
            foreach (UnivID id in set)
            {
                // Only drug drug record ids are kept, so the cast from instances to this array
                // type holds.
                if (id.UnivIDType == DrugDrugRecord.UnividType)
                {
                    query.Add(id);
                }
            }

            //now we have an array of known drug drug records
            DrugDrugRecord[] records = new DrugDrugRecord[query.Count];
            query.GetInstances().CopyTo(records, 0);
            return records;
        }

        /// <summary>
        /// This method is used to take a set of UnivIDs and return
        /// geriatric records
        /// These ids should be used to indentify
        /// warnings for screening
        /// </summary>
        /// <param name="set"></param>
        /// <returns></returns>
        internal static GeriatricRecord[] getGeriatricRecords(UnivIDSet set)
        {
            //we have a list of unid ids
            //these are screen records
            //we are only intrested in the geriatric records
            UnivIDSet query = new UnivIDSet();
            foreach (UnivID id in set)
            {
                // Screening ids of other types are skipped here and read by their own loader
                // methods.
                if (id.UnivIDType ==  GeriatricRecord.UnividType)
                {
                    query.Add(id);
                }
            }

            //now we have an array of geriatric records
            GeriatricRecord[] records =  new GeriatricRecord[query.Count];
            query.GetInstances().CopyTo(records, 0);
            return records;
        }

        /// <summary>
        /// This method is used to take a set of UnivIDs and return
        /// lactation records
        /// These ids should be used to indentify
        /// warnings for screening
        /// </summary>
        /// <param name="set"></param>
        /// <returns></returns>
        internal static LactationRecord[] getLactationRecords(UnivIDSet set)
        {
            //we have a list of unid ids
            //these are screen records
            //we are only intrested in the lactation records
            UnivIDSet query = new UnivIDSet();
            foreach (UnivID id in set)
            {
                // Filters by type before building instances, so lactation records are the only
                // ones created from this set.
                if (id.UnivIDType == LactationRecord.UnividType)
                {
                    query.Add(id);
                }
            }

            //now we have an array of lactation records
            LactationRecord[] records = new LactationRecord[query.Count];
            query.GetInstances().CopyTo(records, 0);
            return records;
        }

        /// <summary>
        /// This method is used to take a set of UnivIDs and return
        /// pregnancy records
        /// These ids should be used to indentify
        /// warnings for screening
        /// </summary>
        /// <param name="set"></param>
        /// <returns></returns>
        internal static PregnancyRecord[] getPregnancyRecords(UnivIDSet set)
        {
            //we have a list of unid ids
            //these are screen records
            //we are only intrested in the pregnancy records
            UnivIDSet query = new UnivIDSet();
            foreach (UnivID id in set)
            {
                // Ids of any other type in the set are dropped silently, not reported.
                if (id.UnivIDType == PregnancyRecord.UnividType)
                {
                    query.Add(id);
                }
            }

            //now we have an array of pregnancy records
            PregnancyRecord[] records = new PregnancyRecord[query.Count];
            query.GetInstances().CopyTo(records, 0);
            return records;
        }

        /// <summary>
        /// This method is used to take a set of UnivIDs and return
        /// pediatric records
        /// These ids should be used to indentify
        /// warnings for screening
        /// </summary>
        /// <param name="set"></param>
        /// <returns></returns>
        internal static PediatricRecord[] getPediatricRecords(UnivIDSet set)
        {
            //we have a list of unid ids
            //these are screen records
            //we are only intrested in the pediatric records
            UnivIDSet query = new UnivIDSet();
            foreach (UnivID id in set)
            {
                // Same filter pattern as the other loaders; an input with no pediatric ids gives
                // an empty array.
                if (id.UnivIDType == PediatricRecord.UnividType)
                {
                    query.Add(id);
                }
            }

            //now we have an array of pediatric records
            PediatricRecord[] records = new PediatricRecord[query.Count];
            query.GetInstances().CopyTo(records, 0);
            return records;
        }

        /// <summary>
        /// This method is used to take a UnivID for a screen drug
        /// and return a list of all the associated drugallergy links
        /// </summary>
        /// <param name="id">The specified drug id</param>
        /// <returns>A list of all the drugallergy links associated with the drug id</returns>
        internal static List<DrugAllergyLink> loadDrugAllergyLinksForScreenDrug(UnivID id)
        {
            List<DrugAllergyLink> output = new List<DrugAllergyLink>();
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.String, id.ToString());
            using (DataTable rs = DataConnectionDIF4.GetInstance().ExecuteSQL("GetDrugAllergyLinksForScreenDrug", param))
            {

                foreach (DataRow row in rs.Rows)
                {

                    // Each link is built straight from its row, so the row layout must match what
                    // DrugAllergyLink reads.
                    output.Add(new DrugAllergyLink(row));
                }
            }
            

            //now sort our drug allergy links
            output.Sort();

            return output;
        }


        /// <summary>
        /// This method is used to take a UnivID for a allergen
        /// and return a list of all the associated drugallergy links
        /// </summary>
        /// <param name="id">The specified allergen id</param>
        /// <returns>A list of all the drugallergy links associated with the allergen id</returns>
        internal static List<DrugAllergyLink> loadDrugAllergyLinksForAllergen(UnivID id)
        {
            List<DrugAllergyLink> output = new List<DrugAllergyLink>();
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.String, id.ToString());
            using (DataTable rs = DataConnectionDIF4.GetInstance().ExecuteSQL("GetDrugAllergyLinksForScreenAllergen", param))
            {

                foreach (DataRow row in rs.Rows)
                {

                    output.Add(new DrugAllergyLink(row));
                }

            }

            //now sort our drug allergy links
            output.Sort();

            return output;
        }

        /// <summary>
        /// This method is used to take a UnivID for a screen drug
        /// and return a list of all the associated drugdrug links
        /// </summary>
        /// <param name="id">The specified screen drug id</param>
        /// <returns>A list of all the drugdrug links associated with the screen drug</returns>
        internal static List<DrugDrugLink> loadDrugDrugLinks(UnivID id)
        {
            List<DrugDrugLink> output = new List<DrugDrugLink>();
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.String, id.ToString());
            using (DataTable rs = DataConnectionDIF4.GetInstance().ExecuteSQL("GetDrugDrugLinks", param))
            {
                foreach (DataRow row in rs.Rows)
                {
                    // Unlike the allergy links, these links are returned unsorted, in the order
                    // the query gives.
                    output.Add( new DrugDrugLink(row));
                }
            }
           

            return output;
        }

        /// <summary>
        /// This method is used to take a UnivID for a screen drug
        /// and return a list of all the associated inactive ingredient drugdrug links
        /// </summary>
        /// <param name="id">The specified screen drug id</param>
        /// <returns>A list of all the drugdrug links associated with the screen drug where the links contain inactive ingredients</returns>
        internal static List<DrugDrugLink> loadDrugDrugInactiveLinks(UnivID id)
        {
            List<DrugDrugLink> output = new List<DrugDrugLink>();
            DataConnectionSQLParameter param = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.String, id.ToString());
            using (DataTable rs = DataConnectionDIF4.GetInstance().ExecuteSQL("GetDrugDrugInactiveLinks", param))
            {

                foreach (DataRow row in rs.Rows)
                {
                    DrugDrugLink link = new DrugDrugLink(row);
                    // The flag is set after construction because the row does not carry it; it
                    // tells these links apart from those of loadDrugDrugLinks.
                    link.isInactiveIngredientLink = true;
                    output.Add(link);
                }
            }
            

            return output;
        }
    }
}
