/*
 * Pairs a metric dose threshold with a form-based one and exposes the merged units of measure of
 * both, plus the patient parameters those units require. The constructor builds the unit list
 * once, and PatientParameters fills its own list from that unit list on a later read.
 */
using System;
using System.Collections.Generic;

using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core.Dosing {
    public sealed class DoseThresholds : IDoseUOMs {
        public DoseThreshold Metric {
            get { return this.metric; }
        }

        public DoseThreshold Form {
            get { return this.form; }
        }

        internal DoseThresholds(DoseThreshold metric, DoseThreshold form) {
            this.metric = metric;
            this.form = form;
            this.uoms = new List<UnitOfMeasure>();

            // Either threshold may be null; a null one adds no units, so two nulls give an empty
            // unit list.
            if (metric != null) {
                this.uoms.AddRange(metric.UnitsOfMeasure);
            }

            if (form != null) {
                // Form units are appended only if absent, so a unit found in both thresholds
                // appears once, at its metric position.
                foreach (UnitOfMeasure unit in form.UnitsOfMeasure) {
                    if (!this.uoms.Contains(unit)) this.uoms.Add(unit);
                }
            }

            this.patientparams = new List<PatientParameterUnit>();
        }

        public PatientParameterUnit[] PatientParameters {
            get {
                // The list is filled only while it is empty; each unit that requires a patient
                // parameter maps to a PatientParameterUnit, and duplicates are skipped.
                if (this.patientparams.Count == 0) {
                    foreach (UnitOfMeasure uom in this.UnitsOfMeasure) {
                        if (uom.IsPatientParameterRequired) {
                            PatientParameterUnit param = PatientParameterUnit.GetInstanceX(uom);
                            if (uom.IsPatientParameterRequired && !patientparams.Contains(param)) {
                                patientparams.Add(param);
                            }
                        }
                    }
                }

                return this.patientparams.ToArray();
            }
        }

        public UnitOfMeasure[] UnitsOfMeasure {
            get { return this.uoms.ToArray(); }
        }

        private List<PatientParameterUnit> patientparams;
        private List<UnitOfMeasure> uoms;

        private readonly DoseThreshold form;
        private readonly DoseThreshold metric;
    }
}
