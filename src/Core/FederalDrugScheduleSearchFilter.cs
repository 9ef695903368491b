/*
 * Holds federal schedule search criteria and runs the search. When the drug list is within
 * DrugLimit, Search sends the whole filter to FederalDrugSchedule.Search. Otherwise complexSearch
 * splits the drugs into chunks, each a new filter seeded by getbaseelements, runs the chunks in
 * parallel and merges their results into one array.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// This class specifically defines a filter for Federal Drug Schedules.
    /// </summary>
    public sealed class FederalDrugScheduleSearchFilter : ScheduleMonitorSearchFilter, IControlledSubstanceScheduleSearch
    {
        /// <summary>
        /// Gets or sets the list of schedules to include.
        /// </summary>
        public List<DrugScheduleCode> ScheduleCodeInclude
        {
            get
            {
                if (schedules != null)
                {
                    return schedules;
                }

                // A missing list yields a new empty list that is not stored, so items added to it
                // are lost; assign the property to keep them.
                return new List<DrugScheduleCode>();
            }
            set
            {
                schedules = value;
            }
        }

        /// <summary>
        /// Gets or sets the narcotic inclusion value to use in the
        /// search results.
        /// </summary>
        public ControlledSubstanceNarcoticInclusion NarcoticInclusion
        {
            get
            {
                return narcoInclusion;
            }
            set
            {
                narcoInclusion = value;
            }
        }


        internal FederalDrugSchedule[] Search()
        {
            // Only a count strictly above DrugLimit is split; exactly DrugLimit drugs still go in
            // one query.
            if (DrugsToInclude.Count > DrugLimit)
            {
                return complexSearch();
            }
            else
            {
                return FederalDrugSchedule.Search(this).ToArray();
            }
        }


        private FederalDrugSchedule[] complexSearch()
        {
            List<FederalDrugSchedule> rv = new List<FederalDrugSchedule>();

            List<FederalDrugScheduleSearchFilter> filters =
                new List<FederalDrugScheduleSearchFilter>();

            #region Load query chunks into list of filters
            FederalDrugScheduleSearchFilter filter = null;
            // With DrugLimit 100 and 250 distinct drugs, filters fill to 100, 100 and a trailing
            // 50, giving three filters.
            foreach (IUnivIDObject obj in getDistinctDrugsToInclude())
            {
                if (filter == null)
                {
                    filter = getbaseelements();
                }
                filter.DrugsToInclude.Add(obj);
                if (filter.DrugsToInclude.Count == DrugLimit)
                {
                    filters.Add(filter);
                    filter = null;
                }
            }

            //get the trailing requests
            if (filter != null)
            {
                filters.Add(filter);
            }

            // Concept types get one extra filter that carries no drugs, so they are searched apart
            // from the drug chunks.
            if (ConceptTypesInclude != null &&
                 ConceptTypesInclude.Count > 0)
            {
                filter = getbaseelements();
                filter.ConceptTypesInclude.AddRange(
                ConceptTypesInclude.ToArray());
                filters.Add(filter);
            }
            #endregion

            // Chunks run concurrently and finish in any order, so result order is not fixed, and
            // rows returned by more than one filter are not removed. The lock is needed because
            // List is not safe for concurrent AddRange. Any failure surfaces as an
            // AggregateException.
            Parallel.ForEach(filters, (FederalDrugScheduleSearchFilter fltr) =>
            {
                List<FederalDrugSchedule> temp = FederalDrugSchedule.Search(fltr);
                lock (rv)
                {
                    rv.AddRange(temp);
                }
            });

            return rv.ToArray();
        }


        private FederalDrugScheduleSearchFilter getbaseelements()
        {
            return (FederalDrugScheduleSearchFilter)
                (object)getBaseElements(new FederalDrugScheduleSearchFilter());
        }
    }
}
