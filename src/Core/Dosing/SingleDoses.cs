/*
 * Combines a not-to-exceed dose pair and a maximum single dose pair, and exposes the merged units
 * of measure and patient parameters of both. Each merged list is built on first read from the
 * not-to-exceed values, followed by any maximum single dose values not already present. Later
 * reads reuse that list.
 */
using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using System.Diagnostics.CodeAnalysis;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core.Dosing
{
    public sealed class SingleDoses : IDoseUOMs
    {
        #region Constructors
        internal SingleDoses(NotToExceeds nottoexceeds, MaxSingleDoses maxsingledose)
        {
            this.notToExceeds = nottoexceeds;
            this.maxSingleDoses = maxsingledose;
        }
        #endregion
        #region Members
        private readonly NotToExceeds notToExceeds;
        private readonly MaxSingleDoses maxSingleDoses;
        /// <summary>
        /// Filled lazily by PatientParameters; an empty list means it has not been built yet, so if
        /// both sources are empty the merge runs again on every read.
        /// </summary>
        private readonly List<PatientParameterUnit> requiredpatientparameters = new List<PatientParameterUnit>();
        private readonly List<UnitOfMeasure> uoms = new List<UnitOfMeasure>();
        #endregion
        #region Properties
        public NotToExceeds NotToExceeds
        {
            get { return notToExceeds; }
        }

        public MaxSingleDoses MaxSingleDoses
        {
            get { return maxSingleDoses; }
        }

        [SuppressMessage("Microsoft.Design", "CA1804:RemoveUnusedLocals", MessageId = "units")]
        public UnitOfMeasure[] UnitsOfMeasure
        {
            get
            {
                // Example: not-to-exceed units mg and mL with maximum single dose units mg and
                // tablet give mg, mL, tablet. Entries from NotToExceeds are added unchanged,
                // including any duplicates among them.
                if (uoms.Count == 0)
                {
                    uoms.AddRange(this.NotToExceeds.UnitsOfMeasure);
                    foreach (UnitOfMeasure units in this.MaxSingleDoses.UnitsOfMeasure)
                    {
                        if (!uoms.Contains(units))
                        {
                            uoms.Add(units);
                        }
                    }
                }

                if (uoms == null)
                {
                    return new UnitOfMeasure[0];
                }
                else
                {
                    return uoms.ToArray();
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1804:RemoveUnusedLocals", MessageId = "patientparam")]
        public PatientParameterUnit[] PatientParameters
        {
            get
            {
                // The same merge as UnitsOfMeasure, with duplicate checks based on
                // PatientParameterUnit equality.
                if (requiredpatientparameters.Count == 0)
                {
                    requiredpatientparameters.AddRange(this.NotToExceeds.PatientParameters);
                    foreach (PatientParameterUnit patientparam in this.MaxSingleDoses.PatientParameters)
                    {
                        if (!requiredpatientparameters.Contains(patientparam))
                        {
                            requiredpatientparameters.Add(patientparam);
                        }
                    }
                }
                // ToArray returns a new array each time, so callers cannot change the cached list
                // through it.
                return requiredpatientparameters.ToArray();
            }
        }
        #endregion   
    }
}
