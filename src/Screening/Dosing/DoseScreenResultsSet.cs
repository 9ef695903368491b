using System;
using System.Collections.Generic;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Screening.Dosing
{
    /// <summary>
    /// Container for an array of ingredient screen results.
    /// 
    /// Since each pair which approved by the date filter and has an associated continuum label is queued separately the system
    /// returns an array of result sets.
    /// </summary>
    public class DoseScreenResultsSet : List<DoseScreenResults>, IScreenResult
    {
        /// <summary>
        /// Object to use for disabling threading that causes exceptions
        /// </summary>
        private Object lockit = new Object();

        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        /// <param name="results"></param>
        internal DoseScreenResultsSet(DoseScreenResults[] results)
        {
            // A null array makes AddRange throw before anything is stored.
            base.AddRange(results);
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="results"></param>
        internal DoseScreenResultsSet(DoseScreenResults results)
        {
            // Stores the reference as given, which may be null; the lookups below then read
            // ScreenDrug from it.
            base.Add(results);
        }

        /// <summary>
        /// Gets the screen drugs by searching all results, theoretically this produces a complete list of distinct
        /// drugs submited for the search.  Duplicate occurances are removed.
        /// </summary>
        /// <returns>All drugs related to this result container.</returns>
        public ScreenDrug[] GetScreenDrugs()
        {
            // Distinct by ScreenDrug.Equals, in order of first appearance. The first entry is
            // added without any comparison, so a null ScreenDrug can end up in the array.
            List<ScreenDrug> drugs = new List<ScreenDrug>();
            lock (lockit)
            {
                foreach (DoseScreenResults item in this)
                {
                    if (drugs.Count == 0)
                    {
                        drugs.Add(item.ScreenDrug);
                    }
                    else
                    {
                        bool nothere = true;
                        foreach (ScreenDrug drug in drugs)
                        {
                            if (Object.Equals(drug, item.ScreenDrug))
                            {
                                nothere = false;
                            }
                        }
                        if (nothere)
                        {
                            drugs.Add(item.ScreenDrug);
                        }
                    }
                }
            }

            return drugs.ToArray();
        }

        /// <summary>
        /// The screen results sorted by screen drug.
        /// </summary>
        /// <param name="drug">The screen drug to sort by.</param>
        /// <returns>A collection of the dose screen results by drug.</returns>
        public DoseScreenResults GetResultsByScreenDrug(ScreenDrug drug)
        {
            List<DoseScreenResult> plist = new List<DoseScreenResult>();
            lock (lockit)
            {
                // With no entries, the method returns an empty collection whose ScreenDrug is
                // null.
                if (this.Count > 0)
                {
                    foreach (DoseScreenResults drugResults in this)
                    {
                        // Entries with a null ScreenDrug are skipped, so passing a null drug never
                        // matches anything.
                        if (drugResults.ScreenDrug != null && drugResults.ScreenDrug.Equals(drug))
                        {
                            foreach (DoseScreenResult res in drugResults)
                            {
                                plist.Add(res);
                            }
                        }
                    }
                }
            }
            // Every merged result comes from an entry whose drug equals the argument, so the
            // one-drug check in the constructor holds.
            return new DoseScreenResults(plist.ToArray());
        }

        #region [ IScreenResult interface implementation ]

        /// <summary>
        /// The screen drugs sorted by drug.
        /// </summary>
        /// <returns>The screen drugs which were searched for.</returns>
        public ScreenDrug[] GetDrugs()
        {
            // GetDrugs and ScreenMessage are not supported on this set; use GetScreenDrugs, or
            // read each DoseScreenResults.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The screen messages of all records combined.
        /// </summary>
        public Multistring ScreenMessage
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

    }
}
