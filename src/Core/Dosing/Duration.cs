#pragma warning disable 1591
using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using System.Globalization;

namespace BrimeDex.DIF4.Core.Dosing
{
	/// <summary>
	/// Represents the duration of therapy.
	/// </summary>
	[Serializable]
	public sealed class Duration : MeasuredAmountWrappedObject, IEquatable<Duration>
	{
		/// <summary>
		/// Singleton that represents one day unit which cannot be modified.
		/// </summary>
		public static readonly Duration OneDay;

		static Duration()
		{
			// A shared instance. The constructor below validates it like any other Duration.
			OneDay = new Duration(1, UnitOfMeasure.Day);
		}

		/// <summary>
		/// The value of the duration in standard dosing units (days).
		/// </summary>
		/// <value>The duration in days.</value>
		public decimal DurationInDays
		{
			get
			{
				// The value is rounded with DosingClinicalRounding, so it may differ slightly from
				// the exact conversion.
				return ToMeasuredAmount().Convert(UnitOfMeasure.Day, Utilities.DosingClinicalRounding).Amount;
			}
		}

		/// <summary>
		/// Returns a String that represents the current Object.
		/// </summary>
		/// <remarks>
		/// Example: 10 hours
		/// </remarks>
		/// <returns>A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.</returns>
		public override string ToString()
		{
            return ToMeasuredAmount().ToString();
		}

		/// <summary>
		/// Compares duration for equivalent amounts.
		/// </summary>
		/// <param name="other">The other duration to compare to.</param>
		/// <param name="digits">The number of digits to represent the precision.</param>
		/// <returns>True if equivalent.</returns>
		public bool Equivalent(Duration other, int digits = 28)
		{
			// Equivalent converts units, so 24 hours is equivalent to 1 day. Equals below compares
			// amount and unit as given, so those two are not equal.
			return other != null &&
				ToMeasuredAmount().Equivalent(other.ToMeasuredAmount(), digits);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Duration"/> class.
		/// </summary>
		/// <param name="value">The amount.</param>
		/// <param name="uom">The unit.</param>
		/// <exception cref="T:System.ArgumentException">Thrown if a valid unit is not provided. List these using <see cref="GetValidUnitsOfMeasure"/></exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">Thrown if the value is less than 0.</exception>
		public Duration(decimal value, UnitOfMeasure uom)
		{
			// Validate the input

			if (uom == null)
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Utilities.GetResourceMessageString("Duration_ArgumentException_TotalFailure"), uom));

			// Any unit convertible to days is accepted, including hours and weeks.
			if (!IsValidUnitOfMeasure(uom))
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Utilities.GetResourceMessageString("Duration_ArgumentException_WrongUnits"), uom));

			// Zero is allowed. Only negative values throw.
			if (value < decimal.Zero)
				throw new ArgumentOutOfRangeException(
					string.Format(CultureInfo.CurrentCulture, 
					Utilities.GetResourceMessageString("Duration_ArgumentOutOfRangeException_PositiveValue"),
						value));

			measuredAmount = new MeasuredAmount(value, uom);
		}
		/// <summary>
		/// Tests to determine if the <see cref="UnitOfMeasure"/> provided is valid for therapy duration.
		/// </summary>
		/// <param name="uom">The unit of measure.</param>
		/// <returns>True if found to be an acceptable unit.</returns>
		/// <seealso cref="Duration.GetValidUnitsOfMeasure"/>
		public static bool IsValidUnitOfMeasure(UnitOfMeasure uom)
		{
			if (uom == null)
				return false;
			return uom.IsConvertible(UnitOfMeasure.Day);
		}

		/// <summary>
		/// Gets a list of valid <see cref="UnitOfMeasure"/> objects.
		/// </summary>
		/// <returns>An array of <see cref="UnitOfMeasure"/> objects.</returns>
		/// <seealso cref="Duration.IsValidUnitOfMeasure"/>
		public static UnitOfMeasure[] GetValidUnitsOfMeasure()
		{
			UnitOfMeasure[] uomlist = UnitOfMeasure.GetAll();
			List<UnitOfMeasure> uomcol2 = new List<UnitOfMeasure>();
			foreach (UnitOfMeasure uom in uomlist)
				if (IsValidUnitOfMeasure(uom))
					uomcol2.Add(uom);

			return uomcol2.ToArray();
		}

		#region IEquatable code

		/// <summary>
		/// Determines whether the specified <see cref="Duration"/> is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="Duration"/> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="Duration"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(Duration other)
		{
			// The comparison is exact and takes no account of unit conversion.
			if (other != null)
				return
					other.Amount.Equals(this.Amount) &&
					other.Unit.Equals(this.Unit);

			return false;
		}
		#endregion
	}
}
#pragma warning restore 1591
