/*
 * Adds monitor list types and settable states to the shared schedule and monitor criteria, and
 * runs monitor searches from them. A search with at most DrugLimit drugs becomes one query. Larger
 * drug lists are split into copies of this filter, each holding up to DrugLimit distinct drugs,
 * plus one more copy for the concept types. Those copies are queried in parallel and their results
 * merged into one array.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    public sealed class PDMPMonitorSearchFilter : ScheduleMonitorSearchFilter, IMonitorScheduleStateSearch
    {
        /// <summary>
        /// List of pdmp list types provided for the search
        /// </summary>
        public List<PDMPListTypeCode> PDMPListTypeInclude 
        {
            // When the backing field is null, each read returns a new empty list, so items added
            // to it are not kept. Callers must assign a list through the setter.
            get
            {
                if (_pdmpListTypeInclude != null)
                    return _pdmpListTypeInclude;
                return new List<PDMPListTypeCode>();
            }
            set
            {
                _pdmpListTypeInclude = value;
            }
        }

        /// <summary>
        /// States to include in the search
        /// </summary>
        public List<GALRITIXStateCode> States 
        {
            // Reads and writes the base class's states field, so buildStates and isAllStates see
            // the values set here.
            get
            {
                if (states != null)
                    return states;
                return new List<GALRITIXStateCode>();
            }
            set
            {
                states = value;
            }
        }

        internal PDMPMonitor[] Search()
        {
            // Beyond DrugLimit drugs, the query is split into batches to bound the size of the IN
            // list.
            if (DrugsToInclude.Count > DrugLimit)
                return complexSearch();
            return PDMPMonitor.Search(this).ToArray();
        }

        /// <summary>
        /// For example, with DrugLimit 500 and 1200 distinct drugs, this makes filters of 500, 500
        /// and 200 drugs. The copies start with no drugs and no concept types.
        /// </summary>
        private PDMPMonitor[] complexSearch()
        {

            List<PDMPMonitor> rv = new List<PDMPMonitor>();
            List<PDMPMonitorSearchFilter> done = new List<PDMPMonitorSearchFilter>();
            PDMPMonitorSearchFilter cur = null;
            foreach (IUnivIDObject item in getDistinctDrugsToInclude())
            {
                if (cur == null)
                    cur = this.copy();
                cur.DrugsToInclude.Add(item);
                if (cur.DrugsToInclude.Count == DrugLimit)
                {
                    done.Add(cur);
                    cur = null;
                }
            }

            if (cur != null) // finish off the last one
            {
                done.Add(cur);
            }

            // Concept types go into one separate filter with no drugs. Drugs matching a
            // concept-type prefix were already left out of the batches by
            // getDistinctDrugsToInclude.
            if (ConceptTypesInclude != null && ConceptTypesInclude.Count > 0)
            {
                cur = this.copy();
                cur.ConceptTypesInclude.AddRange(ConceptTypesInclude.ToArray());
                done.Add(cur);
            }

            // Each batch runs its own query on a worker thread. The lock serializes the appends to
            // the shared list, and the order of the merged results is not fixed.
            Parallel.ForEach(done, (filter) =>
            {
                List<PDMPMonitor> set = PDMPMonitor.Search(filter);

                lock (rv)
                {
                    rv.AddRange(set);
                }
            });
            return rv.ToArray();
        }

        /// <summary>
        /// Makes a copy of the Filter
        /// </summary>
        /// <returns></returns>
        private PDMPMonitorSearchFilter copy()
        {
            // getBaseElements copies dates, narcotic inclusion, states, schedules and date search
            // type. Drugs and concept types are left empty for the caller to fill.
            PDMPMonitorSearchFilter rv = (PDMPMonitorSearchFilter)this.getBaseElements(new PDMPMonitorSearchFilter());

            if (this.PDMPListTypeInclude != null)
                rv.PDMPListTypeInclude.AddRange(this.PDMPListTypeInclude.ToArray());

            if (this.States != null)
                rv.States.AddRange(this.States.ToArray());

            return rv;
        }

        /// <summary>
        /// Starts as an empty list, so the getter returns this same list until a setter replaces
        /// it.
        /// </summary>
        private List<PDMPListTypeCode> _pdmpListTypeInclude = new List<PDMPListTypeCode>();
    }
}
