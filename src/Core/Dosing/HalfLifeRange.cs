#pragma warning disable 1591
using System;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core.Dosing
{
	/// <summary>
	/// Specifies a high and low value of time to represent a drug's half life.
	/// </summary>
	public sealed class HalfLifeRange
	{
		private readonly HalfLife highHalfLife;
		private readonly HalfLife lowHalfLife;

		/// <summary>
		/// Gets the high half-life.
		/// </summary>
		/// <value>A HalfLife objective.</value>
		public HalfLife High
		{
			get {return highHalfLife;}
		}

		/// <summary>
		/// Gets the low half-life.
		/// </summary>
		/// <value>A HalfLife objective.</value>
		public HalfLife Low
		{
			get { return lowHalfLife; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HalfLifeRange"/> class.
		/// </summary>
		/// <param name="low">The low half-life.</param>
		/// <param name="high">The high half-life.</param>
		/// <param name="overriderangevalidation">If true will bypass checks on low and high half-lives.</param>
		internal HalfLifeRange(HalfLife low, HalfLife high, bool overriderangevalidation)
		{
			// The checks run only when both ends are present. A range with one end missing is
			// allowed through and reported by IsValidRange.
			if (!overriderangevalidation && low != null && high != null)
			{
				// The comparability test must come first, so that the ordering test never compares
				// units of different kinds.
				if (!low.ToMeasuredAmount().IsComparable(high.ToMeasuredAmount()))
					throw new ArgumentException(
                        string.Format(Utilities.GetResourceMessageString("HalfLifeRange_OutOfRangeException"),
						low.ToMeasuredAmount(), high.ToMeasuredAmount()),
						"highhalflife");

				if (!low.ToMeasuredAmount().IsLessThanOrEqualTo(high.ToMeasuredAmount()))
					throw new ArgumentException(
                        string.Format(Utilities.GetResourceMessageString("HalfLifeRange_InvalidRange"),
						low.ToMeasuredAmount(), high.ToMeasuredAmount()),
						"highhalflife");
			}

			highHalfLife = high;
			lowHalfLife = low;
		}

		/// <summary>
		/// Returns a boolean value indicating whether or not the range is valid.
		/// </summary>
		/// <returns>True if valid.</returns>
		public bool IsValidRange
		{
			get
			{
				if (Low == null && High == null)
					return true;
				if (Low == null || High == null)
					return false;
				else
					return Low.ToMeasuredAmount().IsLessThanOrEqualTo(
						High.ToMeasuredAmount());
			}
		}
	}
}
#pragma warning restore 1591
