/*
 * Holds drug schedule records and narrows them by date. GetCurrent passes the present moment as
 * both bounds to ScheduleDateLogicFilter, which keeps each record that retainthisItemDate accepts.
 * The typed array methods then cast the kept records to federal or state schedules.
 */
using System;
using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    internal class ControlledSubstanceCollection: List<DrugSchedule>
    {
        public ControlledSubstanceCollection() { }

        public ControlledSubstanceCollection(List<DrugSchedule> items) : 
            base(items)
        {
        }

        public ControlledSubstanceCollection GetCurrent()
        {
            // Using one moment for both bounds keeps records that start at or before now and end
            // at or after now; a missing start or end counts as open.
            DateTime dt = DateTime.Now;
            return ScheduleDateLogicFilter(dt, dt);
        }

        public FederalDrugSchedule[] ToFederalDrugScheduleArray()
        {
            List<FederalDrugSchedule> rv = new List<FederalDrugSchedule>();
            // The typed foreach casts each element, so every item must be a FederalDrugSchedule or
            // an InvalidCastException is thrown; the state version below has the same rule.
            foreach (FederalDrugSchedule schedule in this)
            {
                rv.Add(schedule);
            }
            return rv.ToArray();
        }

        public StateDrugSchedule[] ToStateDrugScheduleArray()
        {
            List<StateDrugSchedule> rv = 
                new List<StateDrugSchedule>();
            foreach (StateDrugSchedule schedule in this)
            {
                rv.Add(schedule);
            }
            return rv.ToArray();
        }

        public ControlledSubstanceCollection 
            ScheduleDateLogicFilter(DateTime? startdate, 
            DateTime? enddate)
        {

            if (startdate == null && enddate == null)
            {
                // With no bounds this same instance is returned, not a copy, so changes to the
                // result also change this collection.
                return this;
            }

            ControlledSubstanceCollection rv =
                new ControlledSubstanceCollection();
            foreach (DrugSchedule item in this.ToArray())
            {

                if (retainthisItemDate(item.Start, item.End, 
                    startdate, enddate))
                {
                    rv.Add(item);
                }                
            } //end foreach

            return rv;
        }

        private static bool isNull(DateTime? date)
        {
             return (date == null);
        }

        internal static void validateDate(DateTime? startdate, DateTime? enddate)
        {
            // An end of DateTime.MinValue is treated as no end, so a later start is allowed with
            // it.
            if (startdate.HasValue && enddate.HasValue)
                if (startdate > enddate && enddate != DateTime.MinValue)
                    throw new ArgumentOutOfRangeException(
                        string.Format(
                        "The start date of {0} must be less than the end date of {1}",
                            startdate, enddate)
                        );
        }

        internal static bool retainthisItemDate(DateTime? recordstart, 
            DateTime? recordend, DateTime? userstart, DateTime? userend)
        {

           if (!isNull(userstart) && !isNull(userend))
           { //user wants user date 1 and user date 2

               // Overlap test with inclusive ends: a record spanning days 5 to 12, checked against
               // a request for days 10 to 20, neither ends before 10 nor starts after 20, so it is
               // kept. A null record bound makes its comparison false, so that bound never
               // excludes the record.
               if (recordend < userstart.Value) { }
               else if (recordstart > userend.Value) { }
               else  { return true; }
           }
           else if (!isNull(userstart))
           {//user wants user date 1 and end of the record.
               if (isNull(recordend)) { return true; }
               else if (userstart.Value <= recordend.Value) { return true; }
           }
           else
           {//user wants start of the record and user date 2; a record with no start counts as started.
               if (isNull(recordstart) || recordstart.Value <= userend) { return true; }
           }

                return false;
            
        }
    }
}
