using System;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrimeDex.DIF4.Core.Dosing
{
	/// <summary>
	/// Dose Amount provides object functionality and behavior for maintaining 
	/// amount of a medication or food item.
	/// </summary>
    [Serializable]
	public sealed class DoseAmount : MeasuredAmountWrappedObject, IEquivalent<DoseAmount>, IEquatable<DoseAmount>
	{
		#region Retrieve the Unit of Measure
		/// <summary>
		/// This collects every unit this dose's unit converts to, except those marked
		/// NotAvailableForDosing; ConvertToRate tries each one as a fallback.
		/// </summary>
		List<UnitOfMeasure> getConvertibleDoseUnits()
		{
			List<UnitOfMeasure> convertibleunits = new List<UnitOfMeasure>();
			foreach (UnitOfMeasure auom in Unit.GetConvertibleUnitsOfMeasure())
			{
				if (IsValidUnitOfMeasure(auom))
				{
					convertibleunits.Add(auom);
				}
			}
			return convertibleunits;
		}

		UnitOfMeasure getUnitOverTimeInterval(UnitOfMeasure baseunit)
		{
			// The unit is returned unchanged when its second component is already the requested
			// time base, for example mg/min asked for per minute.
			if (Unit.Component2 != null && Unit.Component2.Equals(baseunit))
			{
				return Unit;
			}

			foreach (UnitOfMeasure uom in DoseAmount.GetValidUnitsOfMeasure())
			{
				// This takes the first dosable unit that contains this unit as a component and
				// whose second component is the time base. The order of the cached list decides
				// which match wins.
				if (uom.GetComponents().Contains(Unit) && uom.Component2 != null && uom.Component2.Equals(baseunit))
				{
					return uom;
				}
			}
			return null;
		}

		/// <summary>
		/// This static overload is the same search for any given unit instead of this instance's
		/// unit.
		/// </summary>
		static UnitOfMeasure getUnitOverTimeInterval(UnitOfMeasure unit, UnitOfMeasure baseunit)
		{
			if (unit.Component2 != null && unit.Component2.Equals(baseunit))
			{
				return unit;
			}

			foreach (UnitOfMeasure uom in DoseAmount.GetValidUnitsOfMeasure())
			{
				if (uom.GetComponents().Contains(unit) && uom.Component2 != null && uom.Component2.Equals(baseunit))
				{
					return uom;
				}
			}
			return null;
		}
		#endregion
		// Cache Name
		static readonly string CACHE_NAME = "DosableUnitCache";

		/// <summary>
		/// The cache is registered once per AppDomain before any GetValidUnitsOfMeasure call can
		/// read it.
		/// </summary>
		static DoseAmount()
		{
			// register
			Cache.Register(CACHE_NAME, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DoseAmount"/> class for a given amount
		/// and unit of measure.
		/// </summary>
		/// <param name="amount">A positive amount.</param>
		/// <param name="uom">A valid unit of measure.</param>
		/// <exception cref="ArgumentException">The unit of measure is null.</exception>
		/// /// <exception cref="ArgumentException">The unit of measure is invalid.</exception>
		/// <exception cref="ArgumentOutOfRangeException">The amount is negative (i.e. less than zero)</exception>
		public DoseAmount(decimal amount, UnitOfMeasure uom)
		{
			if (uom == null)
			{
				// Null is reported with ArgumentException, not ArgumentNullException; callers that
				// catch by exception type need to know this.
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Utilities.GetResourceMessageString("DoseAmount_ArgumentException_NullUnits"), uom));
			}

			if (!IsValidUnitOfMeasure(uom))
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Utilities.GetResourceMessageString("DoseAmount_ArgumentException_ValidForm"), uom));
			}

			// Zero is allowed; only negative amounts are rejected.
			if(amount < 0)
			{
				throw new ArgumentOutOfRangeException("amount", Utilities.GetResourceMessageString("DoseAmount_ArgumentOutOfRangeException"));
			}
			// valid
			measuredAmount = new MeasuredAmount(amount, uom);
		}

		/// <summary>
		/// Returns a string that represents the <see cref="DoseAmount"/>.
		/// </summary>
		/// <returns>
		/// A string that represents the current <see cref="DoseAmount"/>.
		/// </returns>
		public override string ToString()
		{
			return ToMeasuredAmount().ToString();
		}

		/// <summary>
		/// Returns a string that represents the <see cref="DoseAmount"/> with or without the units.
		/// </summary>
		/// <param name="parameters">A collection of Patient Parameters that will be applied to the Unit, if applicable.
		/// </param>
		/// <param name="digits">Amount of rounding as defined by significant places</param>
		/// <returns>
		/// A string that represents the current <see cref="DoseAmount"/>.
		/// </returns>
		public string ToString(IPatientParameter[] parameters, int digits = Utilities.ClinicalRounding)
		{
			return ToString(parameters, null, digits);
		}

		/// <summary>
		/// Returns a string that represents the <see cref="DoseAmount"/> with or without the units.
		/// </summary>
		/// <param name="parameters">A collection of Patient Parameters that will be applied to the Unit, if applicable.
		/// </param>
		/// <param name="uom">A valid unit of measure.</param>
		/// <param name="digits">Amount of rounding as defined by significant places</param>
		/// <returns>
		/// A string that represents the current <see cref="DoseAmount"/>.
		/// </returns>
		public string ToString(IPatientParameter[] parameters, UnitOfMeasure uom, int digits = Utilities.ClinicalRounding)
		{
			// The patient-adjusted value is shown only when every required patient field is
			// supplied. The output is the raw amount followed by the adjusted amount in
			// parentheses.
			if (Unit.IsPatientParameterRequired && PatientParameterUnit.HasRequiredField(Unit, parameters))
			{
				// does the unit have a required incorporated unit
				if (uom != null && Unit.ParameterIncorporatedUnit != null && Unit.ParameterIncorporatedUnit.IsConvertible(uom))
				{
					// The adjusted amount is converted to uom only when the unit's incorporated
					// unit can convert to it; otherwise the adjusted amount keeps its own unit.
					return string.Format("{1} ({0})", ApplyPatientParameter(parameters, digits).ConvertX(uom, digits), ConvertX(Unit, digits));
				}

				return string.Format("{1} ({0})", ApplyPatientParameter(parameters, digits), ConvertX(Unit, digits));
			}

			// A unit that needs patient parameters but is not given them falls through to the
			// plain unconverted text.
			if (!Unit.IsPatientParameterRequired)
			{
				// check conversion
				if (uom != null)
				{
					// Check for any mass or volume units that may be needed
					if (IsConvertibleResultingInClinicalValue(uom))
					{
						return ConvertX(uom, digits).ToMeasuredAmount().ToString();
					}
					// does the unit have a parameter incorporated unit
					if (uom.ParameterIncorporatedUnit != null && IsConvertibleResultingInClinicalValue(uom.ParameterIncorporatedUnit))
					{
						return ConvertX(uom.ParameterIncorporatedUnit, digits).ToMeasuredAmount().ToString();
					}
				}
			}

			return ToString();
		}

		/// <summary>
		/// Flag indicating whether the unit of measure is convertible to the given unit of measure
		/// </summary>
		/// <param name="uom">A valid unit of measure.</param>
		/// <returns>Indication whether the unit of measure is convertible to the given unit</returns>
		/// <example>
		/// <code>
		/// var dsage1 = new DoseAmount(1, UnitOfMeasure.DoseShot);
		/// Console.WriteLine(dsage1.IsConvertibleResultingInClinicalValue(UnitOfMeasure.MgIU)); // True
		/// </code>
		/// </example>
		public bool IsConvertibleResultingInClinicalValue(UnitOfMeasure uom)
		{
			return measuredAmount.IsConvertibleResultingInClinicalValue(uom);
		}

		/// <summary>
		/// Flag indicating whether this dose amount is greater than another dose amount.
		/// The Unit of Measure must be comparable/convertible otherwise an <c>ArgumentException</c> exception is thrown.
		/// </summary>
		/// <param name="other">Another dose amount.</param>
		/// <param name="digits">Amount of rounding as defined by significant places</param>
		/// <returns><c>true</c>if the specified object is greater than the source amount/othewise <c>false</c> </returns>
		public bool IsGreaterThan(DoseAmount other, int digits = Utilities.ClinicalRounding)
		{
			// A null or IsNull other gives false here, not an exception; only units that cannot be
			// compared throw.
			return other != null && !other.IsNull && ToMeasuredAmount().IsGreaterThan(other.ToMeasuredAmount(), digits);
		}

		/// <summary>
		/// Flag indicating whether the source Unit of Measure is comparable/convertible to the other Unit of Measure.
		/// </summary>
		/// <param name="other">Another dose amount.</param>
		/// <returns>True if the Units of Measures are comparable otherwise false</returns>
		public bool IsComparable(DoseAmount other)
		{
			return other != null && !other.IsNull && ToMeasuredAmount().IsComparable(other.ToMeasuredAmount());
		}

		/// <summary>
		/// Flag indicating whether this dose amount is less than another dose amount.
		/// The Unit of Measure must be comparable/convertible otherwise an <c>ArgumentException</c> exception is thrown.
		/// </summary>
		/// <param name="other">Another dose amount.</param>
		/// <param name="digits">Amount of rounding as defined by significant places</param>
		/// <returns><c>true</c>if the specified object is less than the source amount/othewise <c>false</c> </returns>
		public bool IsLessThan(DoseAmount other, int digits = Utilities.ClinicalRounding)
		{
			return other != null && !other.IsNull && ToMeasuredAmount().IsLessThan(other.ToMeasuredAmount(), digits);
		}

		/// <summary>
		/// Flag indicating whether this dose amount is greater than or equal to another dose amount.
		/// The Unit of Measure must be comparable/convertible otherwise an <c>ArgumentException</c> exception is thrown.
		/// </summary>
		/// <param name="other">Another dose amount.</param>
		/// <param name="digits">Amount of rounding as defined by significant places</param>
		/// <returns><c>true</c>if the specified object is greater than or equal to the source amount/othewise <c>false</c> </returns>
		public bool IsGreaterThanOrEqualTo(DoseAmount other, int digits = Utilities.ClinicalRounding)
		{
			return other != null && !other.IsNull && ToMeasuredAmount().IsGreaterThanOrEqualTo(other.ToMeasuredAmount(), digits);
		}

		/// <summary>
		/// Flag indicating whether this dose amount is less than or equal to another dose amount.
		/// The Unit of Measure must be comparable/convertible otherwise an <c>ArgumentException</c> exception is thrown.
		/// </summary>
		/// <param name="other">Another dose amount.</param>
		/// <param name="digits">Amount of rounding as defined by significant places</param>
		/// <returns><c>true</c>if the specified object is less than or equal to the source amount/othewise <c>false</c> </returns>
		public bool IsLessThanOrEqualTo(DoseAmount other, int digits = Utilities.ClinicalRounding)
		{
			return other != null && !other.IsNull && ToMeasuredAmount().IsLessThanOrEqualTo(other.ToMeasuredAmount(), digits);
		}

		/// <summary>
		/// Flag indicating whether the values within the Dose Amount are equivalent and convertible
		/// for the given digits.
		/// </summary>
		/// <param name="other">A Dose Amount to check for equivalence.</param>
		/// <param name="digits">The number of significant digits to which the measured amount is rounded.</param>
		/// <returns>True if both values are convertible and equivalent to the given number of significant digits; otherwise false.</returns>
		/// <example>
		/// <code>
		/// DoseAmount a1 = new DoseAmount(1, UnitOfMeasure.CcByMinute); // 1 cc/minute
		/// DoseAmount a2 = new DoseAmount(1, UnitOfMeasure.Liter); // 1 liters
		/// Console.WriteLine(a1.Equivalent(a2)); // False
		/// </code>
		/// </example>
		public bool Equivalent(DoseAmount other, int digits = Utilities.ClinicalRounding)
		{
			return other != null && !other.IsNull && ToMeasuredAmount().Equivalent(other.ToMeasuredAmount(), digits);
		}

		/// <summary>
		/// Performs a conversion of the source Dosable Unit to the specified Unit.
		/// </summary>
		/// <param name="uom">The target Unit to which the source Unit is converted.</param>
		/// <param name="digits">The number to classify the precision of the calculation</param>
		/// <returns>A dosable unit amount</returns>
		/// <exception cref="ArgumentException">No conversion from <i>oldunit</i> to the destination Unit.</exception>
		/// <example>
		/// <code>
		/// DoseAmount a1 = new DoseAmount(1, UnitOfMeasure.BioequivalenceUnit);
		/// Console.WriteLine(("The amount is " + a1.ConvertX(UnitOfMeasure.InternationalUnit).ToString())); // The amount is 1 IU
		/// </code>
		/// </example>
		public DoseAmount ConvertX(UnitOfMeasure uom, int digits = Utilities.ClinicalRounding)
		{
			MeasuredAmount measure = ToMeasuredAmount().Convert(uom, digits);
			// The result goes through the constructor again, so a target unit that is not valid
			// for dosing throws ArgumentException.
			return new DoseAmount(measure.Amount, measure.Unit);
		}

		/// <summary>
		/// Performs a conversion of the source Dosable Unit to the specified Unit for a given amount.
		/// </summary>
		/// <param name="aunitoftime">A unit of time.</param>
		/// <param name="digits">The number to classify the precision of the calculation</param>
		/// <returns>DoseAmount in original unit of measure with unit over time aunitoftime.</returns>
		/// <exception cref="ArgumentException">Invalid unit of time.</exception>
		/// <example>
		/// <code>
		/// var dosableamt = new DoseAmount(10, UnitOfMeasure.CcByMinute);
		/// var dosableamtresult = dosableamt.ConvertToRate(UnitOfMeasure.MlByWeek);
		/// // result = 60480 Ml/Week
		/// Console.WriteLine(string.Format("result = {0}", dosableamtresult.ToString()));
		/// </code>
		/// </example>
		public DoseAmount ConvertToRate(UnitOfMeasure aunitoftime, int digits = Utilities.ClinicalRounding)
		{
			// Only units convertible to minutes are accepted as a time base. The parameter name in
			// the exception does not match aunitoftime.
			if (aunitoftime == null || !aunitoftime.IsConvertible(UnitOfMeasure.Minute))
			{
				// We do not understand this unit.
				throw new ArgumentException(Utilities.GetResourceMessageString("DoseAmount_ArgumentException_ConverToRateWrongUnit"), "atimebaseduom");
			}

			// this unit convertible to unit over time base parameter
			if (Unit.IsConvertible(aunitoftime) && IsValidUnitOfMeasure(aunitoftime))
			{
				return ConvertX(aunitoftime, digits);
			}

			// is source base unit convertible to aunitoftime baseunit alternative
			if (Unit.IsConvertible(getUnitOverTimeInterval(aunitoftime)))
			{
				return ConvertX(getUnitOverTimeInterval(aunitoftime), digits);
			}

			// we have a target unit at this point. If the source unit is not dosable then we need to
			// find a target unit that is dosable that is convertible to
			UnitOfMeasure targetunit = getUnitOverTimeInterval(aunitoftime);
			if (targetunit != null && IsValidUnitOfMeasure(targetunit))
			{
				// The amount is copied unchanged into the new rate unit with no conversion, for
				// example 5 tablets becomes 5 tablets per the time base.
				return new DoseAmount(Amount, targetunit);
			}

			// this units has a dosable container, does that dosable container
			// have a unit over time component as the same time as aunit of time
			targetunit = getUnitOverTimeInterval(Unit.GetComparisonUnit(), aunitoftime);
			if (targetunit != null)
			{
				return new DoseAmount(ConvertX(Unit.GetComparisonUnit(), digits).Amount, targetunit);
			}

			// This repeats the search made at line 587 with the same result, so this branch is not
			// reached with a non-null unit.
			targetunit = getUnitOverTimeInterval(aunitoftime);
			if (targetunit != null)
			{
				return new DoseAmount(Amount, targetunit);
			}

			var list = new List<DoseAmount>();
			foreach (UnitOfMeasure uom in getConvertibleDoseUnits())
			{
				targetunit = getUnitOverTimeInterval(uom, aunitoftime);
				if (targetunit != null)
				{
					list.Add(new DoseAmount(ConvertX(uom, digits).Amount, targetunit));
				}
			}

			// pick the candidate with the largest difference from the source amount
			decimal maxsubtraction = 0;
			int rindex = 0;
			for (var i = 0; i < list.ToArray().Length; i++)
			{
				try
				{
					if (maxsubtraction <= decimal.Subtract(list[i].Amount, Amount))
					{
						rindex = i;
						maxsubtraction = decimal.Subtract(list[i].Amount, Amount);
					}
				}
				catch (Exception)
				{
					// maybe overflowed...
				}
			}

			if (list.Count != 0)
			{
				return list[rindex];
			}

			// When no rate unit can be found, the dose is returned unchanged, not in a rate unit.
			return this;
		}

		/// <summary>
		/// Performs a variance conversion of the other dose amount to the source dose amount
		/// for the given Unit/Digits.
		/// </summary>
		/// <param name="other">A dose amount to apply variance with.</param>
		/// <param name="digits">The number to classify the precision of the calculation</param>
		/// <returns>A decimal value representing variance.</returns>
		/// <example>
		/// <code>
		/// var macetin500mg1 = new DoseAmount(500, UnitOfMeasure.Milligrams);
		/// var macetin500mg2 = new DoseAmount(500, UnitOfMeasure.Milligrams);
		/// var propvariance = macetin500mg1.Variance(macetin500mg2);
		/// // propvariance = 0
		/// Console.WriteLine(string.Format("var = {0}", propvariance));
		/// </code>
		/// </example>
		public decimal Variance(DoseAmount other, int digits = Utilities.ClinicalRounding)
		{
			// A null other gives decimal.MaxValue, so callers that rank by smallest variance place
			// it last.
			return other != null ? ToMeasuredAmount().Variance(other.ToMeasuredAmount(), digits) : decimal.MaxValue;
		}

		/// <summary>
		/// Performs a patient application on the dose amount for the given patient parameter.
		/// The given patient parameter does not have to match the patient parameter currently in the unit.
		/// </summary>
		/// <param name="patientparameter">The patient parameter to be applied.</param>
		/// <param name="digits">The number to classify the precision of the calculation.</param>
		/// <returns>A dose amount of the applied patient parameter.</returns>
		public DoseAmount ApplyPatientParameter(IPatientParameter patientparameter, int digits = Utilities.ClinicalRounding)
		{
			if (patientparameter != null)
			{
				return ApplyPatientParameter(new[] { patientparameter }, digits);
			}
			return this;
		}

		/// <summary>
		/// Performs a patient application on the dose amount for the given patient parameters.
		/// </summary>
		/// <param name="patientparameters">The collection of patient parameters to be applied.</param>
		/// <param name="digits">The number to classify the precision of the calculation.</param>
		/// <returns>A dose amount of the applied patient parameters.</returns>
		public DoseAmount ApplyPatientParameter(IPatientParameter[] patientparameters, int digits = Utilities.ClinicalRounding)
		{
			if (patientparameters == null || patientparameters.Length == 0)
			{
				return this;
			}

			MeasuredAmount output = ToMeasuredAmount().ApplyPatientParameter(patientparameters, digits);
			// A null or empty parameter array returns this same instance, not a copy.
			return new DoseAmount(output.Amount, output.Unit);
		}

		/// <summary>
		/// Retrieves all the valid units of measure through a call to the dosable unit service to retrieve
		/// the valid dosable units.
		/// </summary>
		/// <returns>A DosableUnit[] array of Dosable Unit.</returns>
		/// <example>
		/// <code>
		/// var dosableunits = DoseAmount.GetValidUnitsOfMeasure();
		/// foreach(var uom in dosableunits)
        /// {
        ///    Console.WriteLine(uom.ToString());
        /// }
		/// </code>
		/// </example>
		public static UnitOfMeasure[] GetValidUnitsOfMeasure()
		{
			List<UnitOfMeasure> auomlist;
			ICache cache = Cache.GetCache(CACHE_NAME);
            // The cache may be filled at the same time by several threads; each of them builds an
            // equivalent array, and the last Put wins.
            UnitOfMeasure[] uomArray = (UnitOfMeasure[])cache.GetItem(CACHE_NAME);

			if (uomArray == null)
			{
				auomlist = new List<UnitOfMeasure>();

				foreach (UnitOfMeasure uom in UnitOfMeasure.GetAll())
				{
					// Only form and metric dosing units are listed; other dosable types pass
					// IsValidUnitOfMeasure but never appear here.
					if (uom.DoseUnitType.Equals(DoseUnitType.DosingFormUnit) || uom.DoseUnitType.Equals(DoseUnitType.DosingMetricUnit))
					{
						auomlist.Add(uom);
					}
				}

				uomArray = auomlist.ToArray();

				cache.Put(CACHE_NAME, uomArray);
			}

            return uomArray;
		}

		/// <summary>
		/// Returns a flag indicating whether a given UnitOfMeasure is valid for determing dosage amounts.
		/// </summary>
		/// <param name="uom">Unit of Measure.</param>
		/// <returns>True if the given UnitOfMeasure is valid for determination of dosage amounts; otherwise false.</returns>
		public static bool IsValidUnitOfMeasure(UnitOfMeasure uom)
		{
            // Any unit type other than NotAvailableForDosing is valid, including types left out of
            // GetValidUnitsOfMeasure.
            return uom != null && !uom.DoseUnitType.Equals(DoseUnitType.NotAvailableForDosing);
		}

		/// <summary>
		/// Determines whether another <see cref="DoseAmount"/> object is equal to the current instance.
		/// </summary>
		/// <param name="other">Another <see cref="DoseAmount"/> object to compare.</param>
		/// <returns><c>true</c> if the specified <see cref="DoseAmount"/> object is equal to the current
		/// <see cref="DoseAmount" />; otherwise, <c>false</c>.</returns>
		public bool Equals(DoseAmount other)
		{
			// Equality is delegated to MeasuredAmount.Equals, unlike Equivalent, which rounds to
			// the given digits.
			return other != null && other.ToMeasuredAmount().Equals(ToMeasuredAmount());
		}
	}
}
