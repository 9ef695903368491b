#pragma warning disable 1591
using System;
using BrimeDex.APIShared;
using System.Data;
using BrimeDex.DIF4.Screening;
using BrimeDex.APIShared.Content;
using System.Linq;
using System.Collections.Generic;

namespace BrimeDex.DIF4.Core.Dosing
{
	/// <summary>
	/// A class used to assist in the requirment of patient parameters based on a selected unit of dosing measure.
	/// </summary>
	public sealed class PatientParameterUnit : GALRITIXCode
	{
		private const int GALRITIX_CODETYPE_ID = 180;

		private readonly UnitOfMeasure unit;

		/// <summary>
		/// Weight = 1
		/// </summary>
		public static readonly PatientParameterUnit WeightRequired;

		/// <summary>
		/// Meter²	= 2
		/// </summary>
		public static readonly PatientParameterUnit BSARequired;

		/// <summary>
		/// A copy of BSARequired to help with pediatric considerations.
		/// </summary>
		private static readonly PatientParameterUnit BSARequiredPediatric;

		/// <summary>
		/// The unit of measure for weight.
		/// </summary>
		public static readonly UnitOfMeasure WeightRequiredUnit;

		/// <summary>
		/// The UOM for BSA.
		/// </summary>
		public static readonly UnitOfMeasure BSARequiredUnit;

		private PatientParameterUnit(GALRITIXCode code) : base(code)
		{
			// The unit is looked up from the code's own value.
			unit = UnitOfMeasure.GetPatientParameterByID(code.CodeValue);
		}


		/// <summary>
		/// Initializes the <see cref="PatientParameterUnit"/> class.
		/// </summary>
		/// <exception cref="T:System.Data.RowNotInTableException">Thrown if one of the three codes are not found.</exception>
		static PatientParameterUnit()
		{
			// Codes 1, 2 and 5 must exist when the type loads, or type initialization fails. In
			// that case every later use of this class throws TypeInitializationException.
			try
			{
				WeightRequired = getInstanceX(Convert.ToString(1));
				BSARequired = getInstanceX(Convert.ToString(2));
				// Code 5 counts as a BSA requirement everywhere BSARequired is checked.
				BSARequiredPediatric = getInstanceX(Convert.ToString(5));
				WeightRequiredUnit = UnitOfMeasure.Kilogram;
				BSARequiredUnit = UnitOfMeasure.MeterSquared;
			}
			catch (IDNotFoundException e)
			{
				throw new RowNotInTableException(
					string.Format("It appears that the galritix_codedefinition is empty or missing a key value. Code {0} is required for this application!", e.UnivID), e);
			}
		}

		/// <summary>
		/// Gets the unit.
		/// </summary>
		/// <value>The unit.</value>
		public UnitOfMeasure Unit
		{
			get { return this.unit; }
		}

		/// <summary>
		/// Gets an instance of the class for a particular unit.
		/// </summary>
		/// <param name="uom">The unit of measure.</param>
		/// <returns>An instance of the class or null if not applicable.</returns>
		public static PatientParameterUnit GetInstance(UnitOfMeasure uom)
		{
			// Returns null when the unit needs no patient parameter or the code is not found.
			if (uom != null && uom.IsPatientParameterRequired)
				return getInstance(uom.RequiredPatientParameterCode.ToString());
			else
				return null;
		}

		private static PatientParameterUnit getInstance(string codeValue)
		{
			GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
			if (code != null)
				return new PatientParameterUnit(code);
			return null;
		}

		/// <summary>
		/// Gets an item or return null if not found.
		/// </summary>
		/// <param name="uom">The uom.</param>
		/// <returns></returns>
		public static PatientParameterUnit GetInstanceX(UnitOfMeasure uom)
		{
			// A unit that needs no parameter looks up an empty code value.
			if (uom == null || !uom.IsPatientParameterRequired)
				return getInstanceX(string.Empty);
			else
				return getInstanceX(uom.RequiredPatientParameterCode.ToString());
		}
		private static PatientParameterUnit getInstanceX(string codeValue) { return new PatientParameterUnit(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue)); }

		/// <summary>
		/// Gets all.
		/// </summary>
		/// <returns></returns>
		public static PatientParameterUnit[] GetAll()
		{
			var items = new List<PatientParameterUnit>();
			foreach (GALRITIXCode code in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
				items.Add(new PatientParameterUnit(code));

			return items.ToArray();
		}

		/// <summary>
		/// Returns true 
		/// if this unit of measure is null or not
		/// requiring of a patient parameter or if the patient parameter required is not null or has a measurement null or empty string: otherwise, 
		/// <c>false</c>.
		/// </summary>
		/// <param name="profile">The profile.</param>
		/// <returns>True if requirement matches.</returns>
		public bool HasRequiredField(IProfile profile)
		{
			if (profile == null)
				return false;

			// A code that is neither BSA nor weight is treated as satisfied.
			if (this.Equals(BSARequired) || this.Equals(BSARequiredPediatric))
				return profile.BSA != null && !profile.BSA.IsNull;

			if (this.Equals(WeightRequired))
				return profile.Weight != null && !profile.Weight.IsNull;

			return true;
		}

		/// <summary>
		/// Returns true
		/// if this unit of measure is null or not
		/// requiring of a patient parameter or if the patient parameter required is not null or has a measurement null or empty string: otherwise,
		/// <c>false</c>.
		/// </summary>
		/// <param name="items">The list of patient parameters to test.</param>
		/// <returns>True if requirement matches.</returns>
		public bool HasRequiredField(IPatientParameter[] items)
		{
			// An empty or null list never satisfies the requirement, even for a code that is
			// neither BSA nor weight.
			if (items == null || items.Length == 0)
				return false;

			if (
				(this.Equals(BSARequired) || this.Equals(BSARequiredPediatric)))
			{
				// A value of zero counts as missing.
				foreach (IPatientParameter param in items)
					if (param is PatientBodySurfaceArea && param != null && ((PatientBodySurfaceArea)param).Amount != 0)
						return true;
			}

			if (this.Equals(WeightRequired))
			{
				foreach (IPatientParameter param in items)
					if (param is PatientWeight && param != null && ((PatientWeight)param).Amount != 0)
						return true;
			}

			return false;
		}

		/// <summary>
		/// Returns a string description of the class.
		/// </summary>
		/// <returns>A string description.</returns>
		public override string ToString()
		{
			if (this.Equals(WeightRequired))
				return Utilities.GetResourceMessageString("ScreenMessage_Dosing_MissingPatientParameter_Weight");

			if (this.Equals(BSARequired) || this.Equals(BSARequiredPediatric))
				return Utilities.GetResourceMessageString("ScreenMessage_Dosing_MissingPatientParameter_BSA");

			return "Patient Parameter Required";
		}

		/// <summary>
		/// Helps determine the requirement of an instance of <see cref="PatientParameterUnit"/>.
		/// </summary>
		/// <param name="uom">The unit of measure.</param>
		/// <param name="profile">The profile object.</param>
		/// <returns>True if found to be satisifed by typical patient demographics.</returns>
		public static bool HasRequiredField(UnitOfMeasure uom, IProfile profile)
		{
			if (uom == null)
				throw new ArgumentNullException("The unit of measure cannot be null.");

			// Returns true here only when there is no profile. With a profile present, control
			// continues to GetInstance, which returns null for units that need no parameter, so
			// the result is also true.
			if (!uom.IsPatientParameterRequired && profile == null)
				return true;

			PatientParameterUnit p = PatientParameterUnit.GetInstance(uom);
			return p == null || (p != null && p.HasRequiredField(profile));
		}

		/// <summary>
		/// Helps determine the requirement of an instance of <see cref="PatientParameterUnit"/>.
		/// </summary>
		/// <param name="uom">The unit of measure.</param>
		/// <param name="items">The list of items to test.</param>
		/// <returns>True if the list of parameters contain the units that a validation requires.</returns>
		public static bool HasRequiredField(UnitOfMeasure uom, IPatientParameter[] items)
		{
			if (uom == null)
				throw new ArgumentNullException("The unit of measure cannot be null.");

			// A unit that needs no parameter, with a non-empty list, still reaches GetInstance.
			// That call returns null, so the result is true.
			if (!uom.IsPatientParameterRequired)
				if (items == null || items.Count() == 0) 
					return true;

			PatientParameterUnit p = PatientParameterUnit.GetInstance(uom);
			return p == null || (p != null && p.HasRequiredField(items));
		}
	}
}
#pragma warning restore 1591
