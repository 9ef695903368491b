using System;
using System.Data;
using System.Collections.Generic;
namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// The Drug Schedule Class is a simple DTO that can found in the DrugScheduleResult class.  It represents exactly one state or one federal schedule.  You can check
    /// for the type by calling ScheduleType.
    /// </summary>
    [Serializable]
    public abstract class DrugSchedule
    {
        #region Private Members
        private DrugScheduleCode scheduleCode = null;
        private bool isExternal = false;
        private string startDate = null;
        private string endDate = null;
        private DateTime? startCalculatedDate = null;
        private DateTime? endCalculatedDate = null;
        private DrugScheduleType scheduleType;

        internal APIShared.UnivID univID = null;
        internal object lockit = new object();
        protected string narcoticIndicator = "";
        const int MOSTRESTRICTIVECODE = 1;
        #endregion

        #region Constructors
        /// <summary>
        /// This is protected, because each of the drug schedule types inherit from it, and have their own constructors.
        /// </summary>
        /// <param name="row">Data Row</param>
        /// <param name="FLD_STARTDATE">Start Date Column</param>
        /// <param name="FLD_ENDDATE">End Date Column</param>
        /// <param name="FLD_SCHEDULECODE">Schedule Code Column</param>
        /// <param name="type">What Schedule is This</param>
        protected DrugSchedule(DataRow row, int FLD_STARTDATE, int FLD_ENDDATE, int FLD_SCHEDULECODE, int FLD_NARCOTIC_IND, DrugScheduleType type)
        {
            // Column 0 of every row is expected to hold the universal ID. Subclasses pass only the
            // date, code and narcotic column indexes.
            univID = new APIShared.UnivID(APIShared.Utils.GetString(row, 0));

            // GetInstanceX throws if the row's schedule code is not in the code table, so a row
            // with an unknown code cannot produce a DrugSchedule.
            scheduleCode = DrugScheduleCode.GetInstanceX(APIShared.Utils.GetString(row, FLD_SCHEDULECODE));
            
            // A hyphen in the ID is what marks an external drug. GetExternalVocab relies on this
            // same hyphen to split out the entry ID.
            isExternal = univID.ToString().Contains("-");

            startDate = APIShared.Utils.GetString(row, FLD_STARTDATE);
            endDate = APIShared.Utils.GetString(row, FLD_ENDDATE);

            // Blank date strings leave the calculated dates null. Equals compares these nullable
            // values, so two rows that both have blank dates count as equal on dates.
            if (!string.IsNullOrWhiteSpace(this.StartDate))
                startCalculatedDate = Core.Utilities.convertToDateTime(this.StartDate);

            if (!string.IsNullOrWhiteSpace(this.EndDate))
                endCalculatedDate = Core.Utilities.convertToDateTime(this.EndDate);

            scheduleType = type;
            narcoticIndicator = APIShared.Utils.GetString(row, FLD_NARCOTIC_IND);
        }

        #endregion

        internal void SetNarcoticIndicator(string narcInd)
        {
            // This overwrites the indicator read from the row, which changes IsNarcotic and
            // CalculatedScheduleCodeValue afterward.
            narcoticIndicator = narcInd;
        }
        /// <summary>
        /// Equality checking (for Distinct Command
        /// </summary>
        /// <param name="other">Object to Check Agaisnt</param>
        /// <returns>True or False</returns>
        protected virtual bool Equals(DrugSchedule other)
        {
            // The runtime type is part of equality, so a federal and a state schedule with
            // identical fields are never equal. Comparing CalculatedScheduleCodeValue makes the
            // narcotic flag matter for schedules 2 and 3.
            if (other != null && univID.Equals(other.univID) && GetType().Equals(other.GetType()))
                if (Start.Equals(other.Start))
                    if (End.Equals(other.End) && ScheduleCode.Equals(other.ScheduleCode))
                        return CalculatedScheduleCodeValue.Equals(other.CalculatedScheduleCodeValue);
            return false;
        }

        /// <summary>
        /// Calculated Start Date Var Char - Start System Date
        /// </summary>
        internal DateTime? Start { get { return startCalculatedDate; } }
        /// <summary>
        /// Calcualted End Date Var Char - End System Date
        /// </summary>
        internal DateTime? End { get { return endCalculatedDate; } }
        /// <summary>
        /// The Start Date
        /// </summary>
        /// <returns>YYYY/MM/DD</returns>
        public string StartDate { get { return startDate; } }
        /// <summary>
        /// The End Date
        /// </summary>
        /// <returns>YYYY/MM/DD</returns>
        public string EndDate { get { return endDate; } }
        /// <summary>
        /// Empty Constructor -  This is an object taken from a Container Object.
        /// </summary>
        public DrugSchedule() { }

        /// <summary>
        /// External Codes are for externally defined drugs
        /// </summary>
        public bool DrugIsExternallyDefined { get { return isExternal; } }

        /// <summary>
        /// Is this an GALRITIX Drug (if not isExternallyDefined Must Be TRUE)
        /// </summary>
        public IFDBDrugConcept Drug
        {
            get
            {
                // Drug and ExternalDrug are mutually exclusive. Exactly one of them can be
                // non-null for a given ID, decided by the hyphen test.
                if (!DrugIsExternallyDefined)
                    return APIShared.CodeDescription.GetInstance(univID) as IFDBDrugConcept;
                return null;
            }
        }

        /// <summary>
        /// This returns the external drug if there is one.
        /// </summary>
        public ExternalVocabularyGALRITIXAssociated ExternalDrug
        {
            get
            {
                if (DrugIsExternallyDefined)
                    return GetExternalVocab(univID);
                return null;
            }
        }

        /// <summary>
        /// Is this a Federal or State Schedule?
        /// </summary>
        public DrugScheduleType ScheduleType { get { return scheduleType; } }

        /// <summary>
        /// Assumes the caller knows that this is a Federal Drug Schedule, and explicitly casts the object as is.  This avoids using the is-keyword and the cast-keyword
        /// before assigning.  Throws an exception in the event explicit casting is not possible.
        /// </summary>
        /// <returns>Instance of the FederalDrugSchedule</returns>
        public FederalDrugSchedule ToFederalScheduleX()
        {
            if (ScheduleType != DrugScheduleType.FederalSchedule)
                throw new Exception("This is a state schedule and cannot be cast to a federal schedule.");
            return (this as FederalDrugSchedule);
        }
        /// <summary>        
        /// Assumes the caller knows that this is a State Drug Schedule, and explicitly casts the object as is.  This avoids using the is-keyword and the cast-keyword
        /// before assigning.  Throws an exception in the event explicit casting is not possible.
        /// </summary>
        /// <returns>Instance of the StateDrugSchedule</returns>
        public StateDrugSchedule ToStateScheduleX()
        {
            if (ScheduleType != DrugScheduleType.StateSchedule)
                throw new Exception("This is a federal schedule and cannot be cast to a state schedule.");
            return (this as StateDrugSchedule);
        }

        /// <summary>
        /// Internal method used to create the external drug ID associated.
        /// </summary>
        /// <param name="univid">Universal ID</param>
        /// <returns>An instance of the external vocab.</returns>
        internal static ExternalVocabularyGALRITIXAssociated GetExternalVocab(APIShared.UnivID univid)
        {
            String id = univid.ToString();

            // The entry ID is everything after the first hyphen. The vocabulary type is the text
            // between the first plus sign and the next hyphen after it. For example, in
            // "x+ABC-123" the vocabulary type is "ABC" and the entry ID is "123". If there is no
            // plus sign, IndexOf returns -1 and the whole string is searched from the start.
            String entry_id = id.Substring(id.IndexOf('-') + 1);
            String vocabtype = id.Substring(id.IndexOf('+') + 1);
            vocabtype = vocabtype.Substring(0, vocabtype.IndexOf('-'));

            return ExternalVocabularyGALRITIXAssociated.GetInstanceX(entry_id, ExternalVocabularyTypeCode.GetInstance(vocabtype));
        }

        /// <summary>
        /// The Returned Code - This Will take a given extrenal drug code, check for a state or federal narcotic designation.
        /// STATE may also mean federal if federal overrides the given state schedule.
        /// </summary>
        public DrugScheduleCode ScheduleCode { get { return scheduleCode; } }

        /// <summary>
        /// If this is not a narcotic, this returns with a N next to 2 or 3 [2N,3N]
        /// </summary>
        public string CalculatedScheduleCodeValue { get { return (!IsNarcotic && (ScheduleCode.Equals(DrugScheduleCode.Schedule2) || ScheduleCode.Equals(DrugScheduleCode.Schedule3))) ? scheduleCode.CodeValue + "N" : scheduleCode.CodeValue; } }
        /// <summary>
        /// Returns true if narcotic for the given scenario
        /// </summary>
        public virtual bool IsNarcotic { get { return narcoticIndicator == "Y"; } }

        #region Static Methods

        /// <summary>
        /// Returns the most restrictive drug schedule code for the given file sources.
        /// </summary>
        /// <param name="id">Universal ID</param>
        /// <param name="states">State List</param>
        /// <param name="startdate">For Locality Date Firltering</param>
        /// <param name="enddate">For Locality Date Filtering</param>
        /// <returns>Most Restrictive Drug Scheduleing</returns>
        internal static DrugScheduleCode GetMostRestrictiveScheduleCode(APIShared.UnivID id, List<GALRITIXStateCode> states, DateTime? startdate = null, DateTime? enddate = null)
        {
            // Federal schedules are scanned before state ones, so on a tie the federal code object
            // is the one returned, because the comparison is strictly greater-than.
            FederalDrugSchedule[] fschedule = FederalDrugSchedule.GetInstance(id, startdate, enddate);
            StateDrugSchedule[] sschedule = StateDrugSchedule.GetInstance(id, startdate, enddate, states);
            DrugScheduleCode sc = null;

            // Int32.MaxValue is the sentinel for "nothing seen yet". If neither source yields a
            // row, sc stays null and the method returns null rather than a code.
            int minGALRITIXCodeValue = Int32.MaxValue;

            if (fschedule != null)
                foreach (var item in fschedule)
                {
                    // Schedule code values must parse as integers. A non-numeric code value makes
                    // Convert.ToInt32 throw a FormatException. A null code value converts to 0,
                    // and 0 then counts as more restrictive than schedule 1.
                    int scval = Convert.ToInt32(item.ScheduleCode.CodeValue);
                    if (minGALRITIXCodeValue > scval)
                    {
                        minGALRITIXCodeValue = scval;
                        sc = item.ScheduleCode;
                        // Schedule 1 is the lowest value, so nothing can beat it. Returning here
                        // skips the remaining rows and the state query's results altogether.
                        if (scval == MOSTRESTRICTIVECODE)
                            return sc;                        
                    }
                }

            // This check is redundant after the early returns above, because reaching this line
            // means no federal row was schedule 1. It still protects against the early return ever
            // being removed.
            if (sschedule != null && minGALRITIXCodeValue != MOSTRESTRICTIVECODE)
                foreach (var item in sschedule)
                {
                    // State codes are compared against the running federal minimum. For example,
                    // federal 3 and state 2 gives state 2, while federal 2 and state 3 keeps
                    // federal 2.
                    int scval = Convert.ToInt32(item.ScheduleCode.CodeValue);
                    if (minGALRITIXCodeValue > scval)
                    {
                        minGALRITIXCodeValue = scval;
                        sc = item.ScheduleCode;
                        if (scval == MOSTRESTRICTIVECODE)
                            return sc;                        
                    }
                }


            return sc;
        }

        /// <summary>
        /// Returns the most restrictive drug schedules for the given file sources in the collection.  This method holds all drug schedules that share that code.  This is useful when analyzing federal and state schedules to find schedules
        /// that have the same value, versus the fact that one may be state, and the other is federal.  Remember multiple schedules may have the come code, but from different sources [state or federal].
        /// </summary>
        /// <param name="id">Universal ID</param>
        /// <param name="states">State List</param>
        /// <param name="startdate">For Locality Date Filtering</param>
        /// <param name="enddate">For Locality Date Filtering</param>
        /// <returns>Most Restrictive Drug Schedules</returns>
        internal static DrugSchedule[] GetMostRestrictiveSchedules(APIShared.UnivID id, List<GALRITIXStateCode> states, DateTime? startdate = null, DateTime? enddate = null)
        {
            // Two passes are made. The first pass finds the lowest code value across both sources.
            // The second pass collects every schedule that carries that value. Both arrays are
            // fetched once and reused, so the two passes see the same rows.
            FederalDrugSchedule[] fschedules = FederalDrugSchedule.GetInstance(id, startdate, enddate);
            StateDrugSchedule[] sschedules = StateDrugSchedule.GetInstance(id, startdate, enddate, states);

            List<DrugSchedule> temp = new List<DrugSchedule>();

            int minGALRITIXCodeValue = Int32.MaxValue;

            if (fschedules != null)
                foreach (var item in fschedules)
                {
                    int scval = Convert.ToInt32(item.ScheduleCode.CodeValue);
                    if (minGALRITIXCodeValue > scval)
                    {
                        minGALRITIXCodeValue = scval;
                        // Breaking here only stops the search for the minimum. The collection
                        // passes below still gather every schedule 1 row from both sources.
                        if (scval == MOSTRESTRICTIVECODE)
                            break;
                    }
                }

            // The state rows are still collected below even when a federal row was already
            // schedule 1. This scan is skipped only because no state value can be lower than 1.
            if (sschedules != null && minGALRITIXCodeValue != MOSTRESTRICTIVECODE)
                foreach (var item in sschedules)
                {
                    int scval = Convert.ToInt32(item.ScheduleCode.CodeValue);
                    if (minGALRITIXCodeValue > scval)
                    {
                        minGALRITIXCodeValue = scval;
                        if (scval == MOSTRESTRICTIVECODE)
                            break;
                    }
                }

            // Federal matches are added before state matches, so the result lists federal rows
            // first. If both inputs are null or empty, the minimum stays Int32.MaxValue, nothing
            // matches, and an empty array is returned.
            if (fschedules != null)
                foreach (var item in fschedules)
                    if (minGALRITIXCodeValue == Convert.ToInt32(item.ScheduleCode.CodeValue))
                        temp.Add(item);

            if (sschedules != null)
                foreach (var item in sschedules)
                    if (minGALRITIXCodeValue == Convert.ToInt32(item.ScheduleCode.CodeValue))
                        temp.Add(item);

            return temp.ToArray();
        }
        #endregion        

        /// <summary>
        /// Federal or State Schedule Type
        /// </summary>
        public enum DrugScheduleType { 
            /// <summary>
            /// Members rely on default values: StateSchedule is 0, so an uninitialised
            /// scheduleType, as left by the empty constructor, reads as state.
            /// </summary>
            StateSchedule,
            FederalSchedule
        }
    }
}
