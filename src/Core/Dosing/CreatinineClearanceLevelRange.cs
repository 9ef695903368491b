using System;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core.Dosing
{
	/// <summary>
	/// Creatinine Clearance Level Range provides object functionality and
	/// behavior for maintaining the low and high bounds of a Creatinine Clearance Level Range.
	/// </summary>
	/// <remarks>
	/// Creatinine Clearance Range has low and high bounds of Creatinine Clearance Level(s)
	/// </remarks>
	[Serializable]
	public sealed class CreatinineClearanceLevelRange : IEquatable<CreatinineClearanceLevelRange>
	{
		/// <summary>
		/// Both bounds are null, or both are set: the constructor throws when only one is given. A
		/// set bound may still be IsNull, which counts as no value.
		/// </summary>
		CreatinineClearanceLevel low, high;

		/// <summary>
		/// Low Creatinine Clearance Level
		/// </summary>
		public CreatinineClearanceLevel Low { get { return low; } }

		/// <summary>
		/// High Creatinine Clearance Level
		/// </summary>
		public CreatinineClearanceLevel High { get { return high; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="CreatinineClearanceLevelRange"/> class for a given 
		/// Low and High Creatinine Clearance Levels with range validation.
		/// </summary>
		/// <param name="lowCrCl">Low Creatinine Clearance Level.</param>
		/// <param name="highCrCl">High Creatinine Clearance Level.</param>
		/// <param name="overriderangevalidation">If <c>true</c> the Creatinine Clearance Level Low/High validation 
		/// is bypassed otherwise <c>false</c>.</param>
		/// <example>
		/// <code>
		/// Creatinine clearance level Range from 0 to 5 milliliter per minute
		///   var lcrcllvl = new CreatinineClearanceLevel(0, UnitOfMeasure.MlByMinute);
        ///   var hcrcllvl = new CreatinineClearanceLevel(5, UnitOfMeasure.MlByMinute);
        ///   var crclrange = new CreatinineClearanceLevelRange(lcrcllvl, hcrcllvl, false);
		/// </code>
		/// </example>
		internal CreatinineClearanceLevelRange(CreatinineClearanceLevel lowCrCl, CreatinineClearanceLevel highCrCl, bool overriderangevalidation)
		{
			// Validate the Low and High Bounds
			if ((lowCrCl == null && highCrCl != null) || (lowCrCl != null && highCrCl == null))
			{
				// A lone null bound is rejected here even when range validation is overridden, so
				// a half-open range can only be expressed with a non-null level whose IsNull is
				// true.
				throw new ArgumentNullException(Utilities.FormatMessage("CreatinineClRange_Invalidrange"));
			}

			// Valid bounds
			low = lowCrCl;
			// The bounds are stored before validation because the checks below read them back
			// through Low and High.
			high = highCrCl;

			// Validate the range
			if (!overriderangevalidation)
			{
				// A bound counts as having no value when the reference is null or when the level
				// reports IsNull.
				bool HighNValue = (High == null || High.IsNull);
				bool LowNValue = (Low == null || Low.IsNull);

				// no range check if both bounds are null.
				if (HighNValue && LowNValue)
				{
					// Unlimited
					return;
				}

				// Perform the validation: both bounds must have a value and low <= high
				if (HighNValue || LowNValue || !Low.ToMeasuredAmount().IsLessThanOrEqualTo(High.ToMeasuredAmount(), Utilities.ClinicalRounding))
				{
					// Reached when exactly one bound has no value, or when low exceeds high after
					// clinical rounding; equal bounds such as 5 to 5 ml/min pass.
					throw new ArgumentException(Utilities.GetResourceMessageString("CreatinineClearanceLevel_ArgumentException_InvalidRange"));
				}
			}
		}

		/// <summary>
		/// Serves as a hash function for the <see cref="CreatinineClearanceLevelRange"/> class that 
		/// is suitable for hashing algorithms and data structures such as a hash table.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="CreatinineClearanceLevelRange"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// A null bound contributes zero, so a range built with two null bounds hashes
			// consistently with Equals.
			return (Low == null ? 0 : Low.GetHashCode()) ^ (High == null ? 0 : High.GetHashCode());
		}

		/// <summary>
		/// Returns a string that represents the <see cref="CreatinineClearanceLevelRange"/>.
		/// </summary>
		/// <returns>
		/// A string that represents the current <see cref="CreatinineClearanceLevelRange"/>.
		/// </returns>
		public override string ToString()
		{
			// Unlimited
			if (low == null && high == null)
			{
				// Only reference-null bounds reach this text; bounds that exist but are IsNull
				// fall through and print "null" for each side.
				return "A Creatinine Clearance Level is not applicable.";
			}

			return string.Format("A Creatinine Clearance Range from {0} to {1}",
				(Low == null || Low.IsNull ? "null" : Low.ToMeasuredAmount().ToString()),
				(High == null || High.IsNull ? "null" : High.ToMeasuredAmount().ToString()));
		}

		/// <summary>
		/// Flag indicating whether the range has a low/high bound of no value or zero.
		/// </summary>
		/// <example>
		/// <code>
		/// Creatinine clearance level Range from 0 to 5 milliliter per minute
		///   var lcrclvl = new CreatinineClearanceLevel(0, UnitOfMeasure.MlByMinute);
        ///   var hcrclvl = new CreatinineClearanceLevel(5, UnitOfMeasure.MlByMinute);
        ///   var crclrange = new CreatinineClearanceLevelRange(lcrclvl, hcrclvl, false);
		///   Console.WriteLine(crclrange.Unlimited); // outputs False
		/// </code>
		/// </example>
		public bool Unlimited
		{
			get
			{
				// A zero amount counts the same as a missing bound, so 0 to 0 ml/min reports
				// Unlimited while 0 to 5 does not.
				bool LowZero = ((Low == null || Low.IsNull) || Low.ToMeasuredAmount().Amount == 0);
				bool HighZero = ((High == null || High.IsNull) || High.ToMeasuredAmount().Amount == 0);
				return LowZero && HighZero;
			}
		}

		/// <summary>
		/// Flag indicating whether the current low/high bounds are convertible and lower than the high/low bounds.
		/// </summary>
		/// <returns><c>True</c> if the low and high bounds are convertible and loW is less than or equal to high otherwise <c>false</c></returns>
		/// <example>
		/// <code>
		/// Creatinine clearance level Range from 0 to 5 milliliter per minute
		///   var lcrclvl = new CreatinineClearanceLevel(0, UnitOfMeasure.MlByMinute);
        ///   var hcrclvl = new CreatinineClearanceLevel(5, UnitOfMeasure.MlByMinute);
        ///   var crclrange = new CreatinineClearanceLevelRange(lcrclvl, hcrclvl, false);
		///   Console.WriteLine(crclrange.IsValidRange); // outputs True
		/// </code>
		/// </example>
		public bool IsValidRange
		{
			get
			{
				// This is the same rule the constructor applies, evaluated again at read time so
				// ranges built with validation overridden can still be checked.
				bool HighNValue = (High == null || High.IsNull);
				bool LowNValue = (Low == null || Low.IsNull);

				// no range check if both bounds are null.
				if (LowNValue && HighNValue)
				{
					return true;
				}

				// validate low <= high
				bool validrange = !HighNValue && !LowNValue && Low.ToMeasuredAmount().IsLessThanOrEqualTo(High.ToMeasuredAmount(), Utilities.ClinicalRounding);
				// The repeated null tests add nothing beyond validrange; the result is true only
				// when both bounds have values and low <= high.
				return !HighNValue && !LowNValue && validrange;
			}
		}

		/// <summary>
		/// Flag indicating whether the actual item falls between this low and high bounds.
		/// </summary>
		/// <param name="item">The item to be compared to the low and high bounds.</param>
		/// <param name="bsa">The patient body surface area applied where a unit requires it.</param>
		/// <returns><c>True</c> if the item is between the low and high bounds inclusive otherwise <c>false</c></returns>
		/// <exception cref="System.ArgumentOutOfRangeException">An invalid range detected</exception>
		/// <example>
		/// <code>
		/// Creatinine clearance level Range from 15 to 20 milliliter per minute
		///   var lcrclvl = new CreatinineClearanceLevel(15, UnitOfMeasure.MlByMinute);
        ///   var hcrclvl = new CreatinineClearanceLevel(20, UnitOfMeasure.MlByMinute);
        ///   var crclrange = new CreatinineClearanceLevelRange(lcrclvl, hcrclvl, false);
        ///   var crclevel = new CreatinineClearanceLevel(18, UnitOfMeasure.MlByMinute);
		///   var bresult = crclrange.IsWithinRange(crclevel, null); // outputs True
		/// </code>
		/// </example>
		public bool IsWithinRange(CreatinineClearanceLevel item, PatientBodySurfaceArea bsa)
		{
			// A range built with validation overridden and low above high makes every membership
			// test throw instead of returning false.
			if (!IsValidRange)
			{
				throw new ArgumentOutOfRangeException("An invalid range has been detected.");
			}
			// Unlimited
			if (low == null && high == null)
			{
				// Two reference-null bounds accept any item, even a null one.
				return true;
			}
			if (item == null)
			{
				// From here on Low and High are non-null because IsValidRange passed, but either
				// may still be IsNull.
				return false;
			}

			// Do we need to apply the bsa if any?
			if (Low.Unit.Equals(item.Unit) && High.Unit.Equals(item.Unit))
			{
				// When all three share one unit, no patient parameter is applied, even if that
				// unit requires one.
				return isWithinRange(item);
			}
			if (bsa == null && !item.ToMeasuredAmount().Unit.IsPatientParameterRequired)
			{
				// Without a BSA, an item whose unit needs no patient parameter is compared as is,
				// with unit convertibility checked in isWithinRange.
				return isWithinRange(item);
			}

			// apply the bsa to the item, low and high bounds
			MeasuredAmount modmeasuredamount = item.ToMeasuredAmount().ApplyPatientParameter(bsa, Utilities.DosingClinicalRounding);
			CreatinineClearanceLevel modlow = (Low.Unit.IsPatientParameterRequired) ? Low.ApplyPatientParameter(bsa) : low;
			CreatinineClearanceLevel modhigh = (High.Unit.IsPatientParameterRequired) ? High.ApplyPatientParameter(bsa) : High;
			// The adjusted path rounds with DosingClinicalRounding, while isWithinRange uses
			// ClinicalRounding, so the same values can compare differently at the edges.
			return modlow.ToMeasuredAmount().IsLessThanOrEqualTo(modmeasuredamount, Utilities.DosingClinicalRounding) &&
				modhigh.ToMeasuredAmount().IsGreaterThanOrEqualTo(modmeasuredamount, Utilities.DosingClinicalRounding);
		}

		/// <summary>
		/// Units that cannot be converted give false instead of an exception from the comparison.
		/// </summary>
		bool isWithinRange(CreatinineClearanceLevel item)
		{
			if (!(item.Unit.IsConvertible(Low.Unit) && item.Unit.IsConvertible(High.Unit)))
			{
				return false;
			}

			return Low.ToMeasuredAmount().IsLessThanOrEqualTo(item.ToMeasuredAmount(), Utilities.ClinicalRounding) &&
				High.ToMeasuredAmount().IsGreaterThanOrEqualTo(item.ToMeasuredAmount(), Utilities.ClinicalRounding);
		}

		/// <summary>
		/// Determines whether another <see cref="CreatinineClearanceLevelRange"/> object is equal to the current instance.
		/// </summary>
		/// <param name="other">Another <see cref="CreatinineClearanceLevelRange"/> object to compare.</param>
		/// <returns><c>true</c> if the specified <see cref="CreatinineClearanceLevelRange"/> object is equal to the current <see cref="CreatinineClearanceLevelRange"/> ; otherwise, <c>false</c>.</returns>
		public bool Equals(CreatinineClearanceLevelRange other)
		{
			if (other == null)
			{
				return false;
			}

			// Null bounds match only null bounds on the same side; bound values are compared with
			// CreatinineClearanceLevel.Equals, so 60 ml/min and the same rate in another unit may
			// not be equal.
			if (other.Low == null && Low == null && other.High == null && High == null)
			{
				// unlimited
			}
			else if (other.Low == null && Low == null && other.High != null && High != null && other.High.Equals(High))
			{
				// high bounds equal
			}
			else if (other.Low != null && Low != null && other.High == null && High == null && other.Low.Equals(Low))
			{
				// low bounds equal
			}
			else if (other.Low != null && Low != null && other.High != null && High != null && other.Low.Equals(Low) && other.High.Equals(High))
			{
				// both low and high bounds are equal
			}
			else
			{
				return false;
			}

			return true;
		}
	}
}
