using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core.Dosing
{
	/// <summary>
	/// Dose Pair is a base class.
	/// </summary>
	public abstract class DosePair : IDoseUOMs
	{
		/// <summary>
		/// The metric amount
		/// </summary>
		protected DoseAmount metric;

		/// <summary>
		/// The form amount.
		/// </summary>
		protected DoseAmount form;

		/// <summary>
		/// Metric value and unit of measure.
		/// This amount represents the base metric amount.  All dosing output
		/// will be less than or equal to this amount.
		/// </summary>
		public virtual DoseAmount Metric
		{
			get
			{
				return metric;
			}
		}

		/// <summary>
		/// Form value and unit of measure.
		/// This amount represents the base form amount.  All dosing output
		/// will be less than or equal to this amount.
		/// </summary>
		public virtual DoseAmount Form
		{
			get
			{
				return form;
			}
		}

		/// <summary>
		/// Contains the metric form Unit of Measure that will always be populated
		/// </summary>
		readonly List<UnitOfMeasure> uoms = new List<UnitOfMeasure>();

		/// <summary>
		/// Get the units of measure
		/// </summary>
		public virtual UnitOfMeasure[] UnitsOfMeasure
		{
			get
			{
				// The list is filled on first read and then cached; metric and form set after that
				// first read are never picked up. The filling is not thread-safe.
				if (uoms.Count == 0)
				{
					if (metric != null && metric.Unit != null)
					{
						uoms.Add(metric.Unit);
					}
					if (form != null && form.Unit != null)
					{
						// Metric and form in the same unit yield that unit once.
						if (!uoms.Contains(form.Unit))
						{
							uoms.Add(form.Unit);
						}
					}
				}

				return uoms.ToArray();
			}
		}

		/// <summary>
		/// Contains the patient parameter unit that will only be populated if required
		/// </summary>
		readonly List<PatientParameterUnit> requiredpatientparams = new List<PatientParameterUnit>();

		/// <summary>
		/// Get the required patient parameters.
		/// </summary>
		public virtual PatientParameterUnit[] PatientParameters
		{
			get
			{
				// An empty result is not cached, so a pair with no parameter units searches again
				// on every read.
				if (requiredpatientparams.Count == 0)
				{
					// pull the unit of measure required patient parameters
					foreach (UnitOfMeasure uom in UnitsOfMeasure)
					{
						if (uom.IsPatientParameterRequired)
						{
							// GetInstanceX may return instances that compare equal for different
							// units; Contains keeps only one of each.
							PatientParameterUnit patientParameterUnit = PatientParameterUnit.GetInstanceX(uom);
							if (!requiredpatientparams.Contains(patientParameterUnit))
							{
								requiredpatientparams.Add(patientParameterUnit);
							}
						}
					}
				}

				return requiredpatientparams.ToArray();
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DosePair"/> class.
		/// </summary>
		protected DosePair()
		{
		}
	}
}
