#pragma warning disable 1591
using System;
using System.Linq;
using System.Collections.Generic;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Screening.Dosing;
using System.Text;

namespace BrimeDex.DIF4.Core.Dosing
{
	/// <summary>
	/// Represents an administration of a drug.
	/// </summary>
	[Serializable]
	public sealed class DrugDose : IEquatable<DrugDose>
	{
		// Instance variabless

		private DosingFrequencyInterval frequencyInterval;
		/// <summary>
		/// These fields are set only in the constructor, so the error lists built by dovalidation
		/// stay in step with them for the life of the object.
		/// </summary>
		private Duration durationSpan;
		private DoseAmount singleDoseAmount;
		private DoseType doseType;
		private ClinicalRoute clinicalRoute;
		private MedicalCondition medicalCondition;
        private DoseAmount previouslyAdministeredAmount;

		/// <summary>
		/// MinMax errors are collected here and DRC errors in drcErrors; GetValidationErrors
		/// returns one list or the other by module.
		/// </summary>
		private List<DosingMessage> minMaxErrors = new List<DosingMessage>();
		private List<DosingMessage> drcErrors = new List<DosingMessage>();

		/// <summary>
		/// Runs once from the constructor. The order matters: only errors added before the AddRange
		/// into minMaxErrors reach the MinMax list, so MinMax sees just the missing single dose and
		/// its own continuous-with-frequency check, while DRC sees every check.
		/// </summary>
		private void dovalidation()
		{
			List<DosingMessage> errors = new List<DosingMessage>();

			// These are errors specific to the data presented for a structured sig.
			// And some of these are minimal requirements for Dosing

			if (singleDoseAmount == null || singleDoseAmount.IsNull)
			{
                // A missing amount and an amount whose IsNull is set count the same.
                errors.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_SingleDoseRequired"),
                    DosingMessageType.MissingOrderInformation_SingleDoseRequired));
			}

			// For MinMax, "continuous" means the dose unit converts to a rate. For DRC it means
			// the route is continuous. The two checks can therefore disagree.
			if (HasFrequency && IsContinuous(DoseModule.MinMax))
				minMaxErrors.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_ContinuousInfusionWithFrequencyError_MinMax"),
                DosingMessageType.ScreeningInputError_Dosing_ContinuousInfusionWithFrequencyError));

			// This copies the errors gathered so far. Later additions to errors never reach
			// minMaxErrors.
			minMaxErrors.AddRange(errors);

			// A zero amount is rejected as well as a negative one. This check still runs when
			// IsNull is set, because only null is guarded here.
			if (singleDoseAmount != null && singleDoseAmount.Amount <= 0)
				errors.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_NegativeDoseAmount_DoseScreen"),
                DosingMessageType.ScreeningInputError_DosingAmountMustBeGreaterThanZero));

			// A continuous route needs a rate-based unit, such as an amount per hour.
			if (clinicalRoute != null && clinicalRoute.IsContinuous && !isContinuousUnit())
				errors.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_ContinuousWithNonRateBaseDoseAmount"),
                    DosingMessageType.ScreeningInputError_ContinuousWithNonRateBaseDoseAmount));

			// The reverse case: a rate unit without a continuous route.
			if (!IsContinuous(DoseModule.DRC) && singleDoseAmount != null && isContinuousUnit())
				errors.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_IntermittentWithRateBasedDoseAmount"),
                    DosingMessageType.ScreeningInputError_IntermittentWithRateBasedDoseAmount));

			// A continuous route with a rate unit and a frequency is reported as conflicting
			// input.
			if (singleDoseAmount != null &&
				!singleDoseAmount.IsNull &&
				ClinicalRoute != null &&
				clinicalRoute.IsContinuous &&
				isContinuousUnit() && HasFrequency)
				errors.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_ContinuousInfusionWithFrequencyError"),
                    DosingMessageType.ScreeningInputError_Dosing_ContinuousInfusionWithFrequencyError));

			if (ClinicalRoute == null)
				errors.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_ClinicalRouteRequired"),
                DosingMessageType.MissingOrderInformation_ClinicalRouteRequired));

			if (DoseType == null)
				errors.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_DoseTypeRequired"),
                DosingMessageType.MissingOrderInformation_DoseTypeRequired));

            // A zero previous amount passes both checks. A negative one fails the sign check and
            // may also fail the unit check.
            if (previouslyAdministeredAmount != null)
            {
                if (previouslyAdministeredAmount.Amount < 0)
                    errors.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_PreviouslyAdministeredAmountNegativeAmount"),
                        DosingMessageType.ScreeningInputError_Dosing_PreviouslyAdministeredAmount_GreaterThanZero));

                if (previouslyAdministeredAmount.Amount != 0)
                {
                    // A previous amount must be a plain quantity: not a rate, not a ratio, and not
                    // dependent on weight or body surface area.
                    if (isPreviousAmountContinuous() || previouslyAdministeredAmount.Unit.IsRatio || previouslyAdministeredAmount.Unit.IsPatientParameterRequired)
                        errors.Add(new DosingMessage(Utilities.GetResourceMessageString("ScreenMessage_Dosing_Dosing_PreviouslyAdministeredAmount_UnitError"),
                            DosingMessageType.ScreeningInputError_Dosing_PreviouslyAdministeredAmount_UnitError));
                }
            }
            // All DRC errors, including the missing single dose, end up here.
            drcErrors.AddRange(errors);

        }

		/// <summary>
		/// Provides a string representation of the class.
		/// </summary>
		/// <remarks>
		/// This is used in the Medication Details screen.
		/// Example: (10 mL, 60 mg) every 60 minutes for 30 days
		/// </remarks>
		/// <returns>A string representation of the administration.</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			if (DoseAmount != null)
				sb.AppendFormat("{0}", DoseAmount);

			if (HasFrequency)
			{
				if (string.IsNullOrWhiteSpace(frequencyInterval.SigCode))
				{
					// When there is no sig code, the text comes from the DosesPerDay value and its
					// resource format.
					if (frequencyInterval.DosesPerDay.Amount == 1.00M)
					{
                        sb.AppendFormat(string.Format(
                            " {0}", Utilities.GetResourceMessageString("DosingFrequencyInterval_ToStringSingular")), frequencyInterval.DosesPerDay.Amount);

					}
					else
					{
						sb.AppendFormat(" {0}", string.Format(
							Utilities.GetResourceMessageString("DosingFrequencyInterval_ToStringSingular"),
							frequencyInterval.DosesPerDay));
					}
				}
				else
				{
					sb.AppendFormat(" {0}", frequencyInterval.SigCode);
				}
			}

			if (HasDuration)
				sb.AppendFormat(" for {0}", Duration);

			return sb.ToString();
		}

		/// <summary>
		/// Checks the validity of the dose using one of the <see cref="BrimeDex.DIF4.Core.DoseModule"/> values.
		/// </summary>
		/// <param name="module">The module to validate against.</param>
		/// <returns>True if the dose is valid for the module provided.</returns>
		public bool IsValid(DoseModule module)
		{
			// DRC needs an amount, a route and a dose type. MinMax needs only an amount. Both also
			// need an empty error list for that module. Any other module value returns false.
			return
				(singleDoseAmount != null && !singleDoseAmount.IsNull &&
					clinicalRoute != null &&
					doseType != null &&
					module == DoseModule.DRC &&
					GetValidationErrors(DoseModule.DRC).Count == 0)
				||
				(singleDoseAmount != null && !singleDoseAmount.IsNull &&
					module == DoseModule.MinMax &&
					GetValidationErrors(DoseModule.MinMax).Count == 0);
		}

		#region IEquatable code
		/// <summary>
		/// Determines whether the specified <see cref="DrugDose"/> is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="DrugDose"/> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="DrugDose"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(DrugDose other)
		{
			// Each field matches when both sides are null or both are equal. A MedicalCondition
			// defaulted by the constructor therefore equals an explicitly passed
			// AllCommonIndications.
			if (other == null)
				return false;
			else
				return
					((DoseAmount == null && other.singleDoseAmount == null) ||
						(DoseAmount != null && other.DoseAmount != null && DoseAmount.Equals(other.DoseAmount)))
					&&
					((ClinicalRoute == null && other.ClinicalRoute == null) ||
						(ClinicalRoute != null && other.ClinicalRoute != null && ClinicalRoute.Equals(other.ClinicalRoute)))
					&&
					((DoseType == null && other.DoseType == null) ||
						(DoseType != null && other.DoseType != null && DoseType.Equals(other.DoseType)))
					&&
					((Duration == null && other.Duration == null) ||
						(Duration != null && other.Duration != null && Duration.Equals(other.Duration)))
					&&
					((Frequency == null && other.Frequency == null) ||
						(Frequency != null && other.Frequency != null && Frequency.Equals(other.Frequency)))
					&&
                    ((PreviouslyAdministeredAmount == null && other.PreviouslyAdministeredAmount == null) ||
                        (PreviouslyAdministeredAmount != null && other.PreviouslyAdministeredAmount != null && PreviouslyAdministeredAmount.Equals(other.PreviouslyAdministeredAmount)))
                    &&
					((MedicalCondition == null && other.MedicalCondition == null) ||
						(MedicalCondition != null && other.MedicalCondition != null && MedicalCondition.Equals(other.MedicalCondition)));
		}
		#endregion

		/// <summary>
		/// Returns a collection of validation errors associated with this object.
		/// </summary>
		/// <returns></returns>
		public DosingMessages GetValidationErrors(DoseModule module)
		{
			// Every module other than DRC gets the MinMax errors.
			if (module != DoseModule.DRC)
				return new DosingMessages(minMaxErrors.ToArray());
			else
				return new DosingMessages(drcErrors.ToArray());
		}

		/// <summary>
		/// A unit counts as continuous when any unit it converts to is a rate.
		/// </summary>
		private static bool isContinuousUnitOfMeasure(UnitOfMeasure uom)
		{
			foreach (UnitOfMeasure cuom in uom.GetConvertibleUnitsOfMeasure())
				if (cuom.IsRate)
					return true;
			return false;
		}

		private bool isContinuousUnit()
		{
			if (DoseAmount == null || DoseAmount.IsNull)
				return false;
			else
				return isContinuousUnitOfMeasure(this.DoseAmount.Unit);
		}

        private bool isPreviousAmountContinuous()
        {
            if (!HasPreviouslyAdministeredAmount)
            {
                return false;
            }
            return isContinuousUnitOfMeasure(previouslyAdministeredAmount.Unit);
        }

        /// <summary>
        /// True if a continuous unit has been provided.
        /// </summary>
        /// <returns>True or false.</returns>
        public bool IsContinuous(DoseModule module)
		{
			if (module == DoseModule.DRC)
				return
					clinicalRoute != null && clinicalRoute.IsContinuous;
			else
				return isContinuousUnit();
		}

		/// <summary>
		/// True of the <see cref="DoseAmount.Unit"/> is <see cref="DoseUnitType.DosingFormUnit"/>
		/// </summary>
		public bool IsDoseFormUnit
		{
			get { return
					DoseAmount != null &&
					DoseAmount.Unit.DoseUnitType.Equals(DoseUnitType.DosingFormUnit); }
		}

		/// <summary>
		/// True if a <see cref="DosingFrequencyInterval"/> has been supplied.
		/// </summary>
		public bool HasFrequency
		{
			get { return Frequency != null; }
		}

		/// <summary>
		/// True if a <see cref="Duration"/> has been supplied.
		/// </summary>
		public bool HasDuration
		{
			get { return Duration != null; }
		}

        /// <summary>
        /// True if a <see cref="PreviouslyAdministeredAmount"/> has been supplied.
        /// </summary>
        public bool HasPreviouslyAdministeredAmount
        {
            // A zero or negative amount counts as not supplied.
            get { return PreviouslyAdministeredAmount != null && PreviouslyAdministeredAmount.Amount > 0; }
        }

		/// <summary>
		/// Gets the administration frequency.
		/// </summary>
		/// <value>An instance of type <see cref="DosingFrequencyInterval"/>.</value>
		public DosingFrequencyInterval Frequency
		{
			get {return frequencyInterval;}
		}

		/// <summary>
		/// Gets the duration.
		/// </summary>
		/// <value>An instance of type <see cref="Duration"/>.</value>
		public Duration Duration
		{
			get {return durationSpan;}
		}

		/// <summary>
		/// Gets the dosing amount used.
		/// </summary>
		/// <value>An instance of type <see cref="DoseAmount"/>.</value>
		public DoseAmount DoseAmount
		{
			get { return singleDoseAmount; }
		}

		/// <summary>
		/// Gets the type of administration.
		/// </summary>
		/// <value>An instance of type <see cref="DoseType"/>.</value>
		public DoseType DoseType
		{
			get { return doseType; }
		}

		/// <summary>
		/// Gets the clinical route of administration.
		/// </summary>
		/// <value>An instance of type <see cref="ClinicalRoute"/>.</value>
		public ClinicalRoute ClinicalRoute
		{
			get { return clinicalRoute; }
		}

		/// <summary>
		/// Gets the medical condition associated with the administration.
		/// </summary>
		/// <value>An instance of type <see cref="MedicalCondition"/>.</value>
		public MedicalCondition MedicalCondition
		{
			get { return medicalCondition; }
		}

        /// <summary>
        /// Gets the previously administered amount.
        /// </summary>
        /// <value>An instance of type <see cref="DoseAmount"/>.</value>
        public DoseAmount PreviouslyAdministeredAmount
        {
            get { return previouslyAdministeredAmount; }
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="DrugDose"/> class.
		/// </summary>
        /// <param name="singleadmininstrationamount">The single administration amount.</param>
        /// <param name="dosetype">The type of Sig administration.</param>
        /// <param name="clinicalroute">The clinical route of administration.</param>
        /// <param name="frequencyinterval">The administration frequency.</param>
        /// <param name="durationspan">The treatment duration.</param>
        /// <param name="medicalcondition">The medical condition associated with the administration.</param>
        /// <param name="previouslyadministeredamount">The previously administered amount.</param>
		public DrugDose(
			DoseAmount singleadmininstrationamount,
			DoseType dosetype,
			ClinicalRoute clinicalroute,
			DosingFrequencyInterval frequencyinterval = null,
			Duration durationspan = null,
			MedicalCondition medicalcondition = null,
            DoseAmount previouslyadministeredamount = null)
		{
			this.singleDoseAmount = singleadmininstrationamount;
			this.doseType = dosetype;
			this.clinicalRoute = clinicalroute;
			this.frequencyInterval = frequencyinterval;
			this.durationSpan = durationspan;
            this.previouslyAdministeredAmount = previouslyadministeredamount;

            // Just use all common indications when one isnt provided
            this.medicalCondition = medicalcondition ?? MedicalCondition.AllCommonIndications;

			// Perform the validation
			dovalidation();
		}
	}
}
#pragma warning restore 1591
