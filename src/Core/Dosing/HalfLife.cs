#pragma warning disable 1591
using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core.Dosing
{
	/// <summary>
	/// Represents the half-life for a given drug.
	/// </summary>
	public sealed class HalfLife : MeasuredAmountWrappedObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="HalfLife"/> class.
		/// </summary>
		/// <param name="amount">The value.</param>
		/// <param name="unit">The unit.</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">Thrown if the value provided is negative.</exception>
		/// <exception cref="T:System.ArgumentException">Thrown if the unit is incompatible or is null.</exception>
		public HalfLife(decimal amount, UnitOfMeasure unit)
		{
			if (unit == null)
				throw new ArgumentException(Utilities.GetResourceMessageString("HalfLife_ArgumentException_NullUnitOfMeasure"));

			if (!IsValidUnitOfMeasure(unit))
				throw new ArgumentException(Utilities.GetResourceMessageString("HalfLife_ArgumentException_IllegalUnitOfMeasure"));

			// A zero half-life is accepted.
			if (amount < decimal.Zero)
				throw new ArgumentOutOfRangeException("amount", Utilities.GetResourceMessageString("HalfLife_ArgumentOutOfRangeException"));

			measuredAmount = new MeasuredAmount(amount, unit);
		}

		/// <summary>
		/// Returns a String that represents the current Object.
		/// </summary>
		/// <returns>A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.</returns>
		public override string ToString()
		{
			if (IsNull)
				return string.Format(Utilities.GetResourceMessageString("HalfLife_ToString"), "null");
            return string.Format(Utilities.GetResourceMessageString("HalfLife_ToString"), ToMeasuredAmount().ToString());

        }

		/// <summary>
		/// Provides a list of valid units of measure for the <see cref="HalfLife"/> class.
		/// </summary>
		/// <returns>An array of valid units of measure objects.</returns>
		/// <remarks>
		/// Example of usage: Validating  against collections that use <see cref="UnitOfMeasure"/>.
		/// </remarks>
		/// <seealso cref="UnitOfMeasure.IsCompatible" />
		public static UnitOfMeasure[] GetValidUnitsOfMeasure()
		{
			List<UnitOfMeasure> uomcol = new List<UnitOfMeasure>();
			foreach (UnitOfMeasure uom in UnitOfMeasure.GetAll())
				if (IsValidUnitOfMeasure(uom))
					uomcol.Add(uom);

			return uomcol.ToArray();
		}

		/// <summary>
		/// Tests to determine if the <see cref="UnitOfMeasure"/> provided is valid.
		/// </summary>
		/// <param name="uom">The UOM.</param>
		/// <returns>True if valid.</returns>
		public static bool IsValidUnitOfMeasure(UnitOfMeasure uom)
		{
			// Any unit convertible to minutes is accepted.
			return uom != null &&
			uom.IsConvertible(UnitOfMeasure.Minute);
		}

	}
}
#pragma warning restore 1591
