#pragma warning disable 1591
using System;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core.Dosing
{
	/// <summary>
	/// A high and low frequency range for administration.
	/// </summary>
	public sealed class FrequencyRange : IRange<FrequencyItem>
	{
		/// <summary>
		/// Gets a value indicating whether the low frequency = high frequency
		/// </summary>
		/// <value>
		/// 	<c>true</c> if the low frequency = high frequency; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// This is an example... "3 times every day" vs "3 times a day".
		/// </remarks>
		public bool IsSingleFrequencyRange
		{
			// This throws NullReferenceException when Low is null.
			get { return Low.Equivalent(High); }
		}

		private FrequencyItem low;
		private FrequencyItem high;
		private bool isOnceperday;

		/// <summary>
		/// True if the frequency is 1 time per day.
		/// </summary>
		public bool IsOnceDaily
		{
			get { return isOnceperday; }
		}

		/// <summary>
		/// Gets the low frequency item.
		/// </summary>
		/// <value>An instance of type <see cref="FrequencyItem" />.</value>
		public FrequencyItem Low
		{
			get { return low; }
		}

		/// <summary>
		/// Gets the high frequency item.
		/// </summary>
		/// <value>An instance of type <see cref="FrequencyItem" />.</value>
		public FrequencyItem High
		{
			get { return high; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FrequencyRange"/> class.
		/// </summary>
		/// <param name="lowfrequency">The low frequency value.</param>
		/// <param name="highfrequency">The high frequency value.</param>
		/// <param name="overriderangevalidation">If true, ignore the low frequency being lower than the high frequency.</param>
		internal FrequencyRange(
			FrequencyItem lowfrequency,
			FrequencyItem highfrequency,
			bool overriderangevalidation)
		{
			// With the override, a reversed range or a range with one end missing is stored as
			// given. IsValidRange reports it later.
			if (!overriderangevalidation)
			{
				if (highfrequency != null && lowfrequency != null && !highfrequency.Unlimited)
					if (highfrequency.DosesPerDay.IsLessThan(lowfrequency.DosesPerDay))
						throw new ArgumentException(
							string.Format(
                            Utilities.GetResourceMessageString("FrequencyRange_IllegalRangeDetected"),
						lowfrequency.ToString().ToLower(),
						highfrequency.ToString().ToLower()),
						"Low");

				if (lowfrequency == null && highfrequency != null)
					throw new ArgumentException(
						"A low frequency is required when a high frequency is presented.");

				if (highfrequency == null && lowfrequency != null)
					throw new ArgumentException(
						"A high frequency is required when a low frequency is presented.");
			}

			low = lowfrequency;
			high = highfrequency;

			if (High == null || Low == null)
				isOnceperday = false;
			else
			{
				// The range is once daily only when both ends are equivalent to 1 per day. In
				// every other case the flag keeps its default of false.
				if (High.Equivalent(FrequencyItem.OneDoseDaily) && Low.Equivalent(High))
					isOnceperday = true;
			}
		}

		/// <summary>
		/// Determines whether or not the the frequency provided is inside of this range.
		/// </summary>
		/// <param name="frequency">The frequency amount.</param>
		/// <returns>True if the <see cref="FrequencyItem" /> provided is within the range.</returns>
		public bool IsWithinRange(FrequencyItem frequency)
		{
			// Check this first, because the comparison below dereferences both Low and High.
			if (!IsValidRange)
				throw new ArgumentException("An invalid range has been detected."); //This is some programming kind of logic error.

			// An unlimited (zero) bound is open. For example, Low 2 with High 0 accepts any
			// frequency from 2 upward.
			return
				(Low.DosesPerDay.Amount <= frequency.DosesPerDay.Amount || Low.Unlimited) &&
				(frequency.DosesPerDay.Amount <= High.DosesPerDay.Amount || High.Unlimited);
		}

		/// <summary>
		/// Gets a value indicating whether this instance has a valid range.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance has a valid range; otherwise, <c>false</c>.
		/// </value>
		private bool IsValidRange
		{
			get {
				if (high == null && Low != null)
					return false;
				else if (High != null && Low == null)
					return false;
				else if (High == null && Low == null)
					return true;
				else //both exist, valid ranges are defined as any time the low dose is smaller than the high dose OR the high dose is "0AMT" (Infinity)
					return (Low.DosesPerDay.Amount <= High.DosesPerDay.Amount || High.Unlimited);
			}
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// When both ends are equal, the range prints as a single frequency instead of low to
			// high.
			if (High != null && Low != null && High.DosesPerDay.Equals(Low.DosesPerDay))
				return string.Format("A frequency of {0} {1}",
					High.DosesPerDay.Amount.FormatForDisplay(),
					toStringHelper());

			return string.Format(
                Utilities.GetResourceMessageString("FrequencyRange_ToString"),
				Low == null ? null : Low.DosesPerDay.Amount.FormatForDisplay(),
				high == null ? null : High.DosesPerDay.Amount.FormatForDisplay(),
				toStringHelper());
		}

		private string toStringHelper()
		{
			if (High == null && Low == null)
				return "A frequency range is not applicable.";
			else if (High == null || Low == null || !IsValidRange)
				return "An invalid frequency range";
			else if (High.DosesPerDay.Amount != 1.0m)
				return Utilities.GetResourceMessageString("ScreenMessage_Dosing_Admininstration_Plural");
			else
				return Utilities.GetResourceMessageString("ScreenMessage_Dosing_Admininstration_Singular");
		}
	}
}
#pragma warning restore 1591
