/*
 * Search filter for state drug schedules. It adds state/federal comparison codes, schedule codes,
 * states and a narcotic choice to the shared monitor filter. Search runs one query through
 * StateDrugSchedule.Search. When more drugs are included than DrugLimit allows, it instead splits
 * them into several smaller filters, runs those in parallel and concatenates their results.
 */
using BrimeDex.APIShared;
using System.Text;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrimeDex.DIF4.Core
{
    public class StateDrugScheduleSearchFilter : ScheduleMonitorSearchFilter,
        IControlledSubstanceScheduleSearch, IMonitorScheduleStateSearch
    {
        /// <summary>
        /// When unset, the getter returns a new empty list each time, so items added to that list
        /// are not kept.
        /// </summary>
        public List<StateFederalDIFCode> StateFederalDIFCodesToInclude
        {
            get
            {
                return stateFederalDIFCodeInclude ?? new List<StateFederalDIFCode>();
            }
            set
            {
                stateFederalDIFCodeInclude = value;
            }
        }
        public List<DrugScheduleCode> ScheduleCodeInclude
        {
            get
            {
                return schedules ?? new List<DrugScheduleCode>();
            }
            set
            {
                schedules = value;
            }
        }
        public List<GALRITIXStateCode> States
        {
            get
            {
                return states ?? new List<GALRITIXStateCode>();
            }
            set
            {
                states = value;
            }
        }

        /// <summary>
        /// Tells the shared builder to filter on the state schedule column.
        /// </summary>
        internal void buildSchedules(ref StringBuilder sb)
        {
            buildSchedules(ref sb, "stateschedule_cd");
        }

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

        internal StateDrugSchedule[] Search()
        {
            // Above DrugLimit, the drug list is split into several queries.
            if (DrugsToInclude.Count > ScheduleMonitorSearchFilter.DrugLimit)
            {
                return complexSearch();
            }
            return StateDrugSchedule.Search(this).ToArray();
        }

        private StateDrugSchedule[] complexSearch()
        {
            List<StateDrugSchedule> rv = new List<StateDrugSchedule>();
            List<StateDrugScheduleSearchFilter> searches = new List<StateDrugScheduleSearchFilter>();
            StateDrugScheduleSearchFilter filter = null;
            // Distinct drugs are grouped into filters of DrugLimit each; with a limit of 100, 250
            // drugs would give filters of 100, 100 and 50.
            foreach (IUnivIDObject id in getDistinctDrugsToInclude())
            {
                if (filter == null)
                {
                    filter = getbaseelements();
                }
                filter.DrugsToInclude.Add(id);
                if (filter.DrugsToInclude.Count == ScheduleMonitorSearchFilter.DrugLimit)
                {
                    searches.Add(filter);
                    filter = null;
                }
            }
            if (filter != null)
            {
                searches.Add(filter);
            }
            // Concept types get one extra filter of their own, without any drugs.
            if (ConceptTypesInclude != null && ConceptTypesInclude.Count > 0)
            {
                filter = getbaseelements();
                filter.ConceptTypesInclude.AddRange(ConceptTypesInclude.ToArray());
                searches.Add(filter);
            }

            // The result order across sub-searches is not fixed; the lock serializes AddRange
            // because List is not thread-safe.
            Parallel.ForEach(searches, searchFilter =>
            {
                List<StateDrugSchedule> rs = StateDrugSchedule.Search(searchFilter);
                lock (rv)
                {
                    rv.AddRange(rs);
                }
            });

            return rv.ToArray();

        }

        private StateDrugScheduleSearchFilter getbaseelements()
        {
            // The comparison codes are copied into a new list, so the sub-filters do not share a
            // list with this filter.
            StateDrugScheduleSearchFilter retval = (StateDrugScheduleSearchFilter)
                    getBaseElements(new StateDrugScheduleSearchFilter());
            if (StateFederalDIFCodesToInclude != null)
            {
                retval.StateFederalDIFCodesToInclude = new List<StateFederalDIFCode>(
                    StateFederalDIFCodesToInclude.ToArray());
            }
            return retval;
        }
    }
}
