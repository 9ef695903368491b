#pragma warning disable 1591
using System;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core.Dosing
{
	/// <summary>
	/// Classifies an amount of drug consumed per unit(s) of time.
	/// </summary>
	public sealed class FrequencyItem : IEquivalent<FrequencyItem>
	{
		private MeasuredAmount dosesPerDay;

		/// <summary>
		/// Represents one dose per day.
		/// </summary>
		public static readonly FrequencyItem OneDoseDaily;

		/// <summary>
		/// Gets a value indicating whether the frequency is unlimited.
		/// </summary>
		public bool Unlimited
		{
			// Zero doses per day means "unlimited" and acts as an open upper bound in
			// FrequencyRange.
			get { return dosesPerDay.AbsoluteAmount == 0; }
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return string.Format("A frequency of {0:D} {1} per {2}",
					dosesPerDay.Amount.ToString(),
					dosesPerDay.Amount == 1.0M ? Utilities.GetResourceMessageString("ScreenMessage_Dosing_Admininstration_Singular") :
						Utilities.GetResourceMessageString("ScreenMessage_Dosing_Admininstration_Plural"),
					UnitOfMeasure.Day.ToString());
		}

		/// <summary>
		/// Gets the doses per day.
		/// </summary>
		/// <value>The doses per day.</value>
		public MeasuredAmount DosesPerDay
		{
			get { return dosesPerDay; }
		}

		/// <summary>
		/// Equivalents the specified other.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <param name="digits">The digits.</param>
		/// <returns></returns>
		public bool Equivalent(FrequencyItem other, int digits = 28)
		{
			if (other == null)
				return false;
			else
				return dosesPerDay.Equivalent(other.dosesPerDay, digits);
		}

		static FrequencyItem()
		{
			OneDoseDaily = new FrequencyItem(1);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FrequencyItem"/> class.
		/// </summary>
		/// <param name="dosesperday">The doses of medication consumed per day.</param>
		public FrequencyItem(decimal dosesperday)
		{
			// Zero is allowed because it encodes Unlimited.
			if (dosesperday < 0)
				throw new ArgumentException(Utilities.GetResourceMessageString("FrequencyItem_ArgumentException_ValueMustBeGreaterThanZero"), "timesconsumed");
			dosesPerDay = new BrimeDex.APIShared.MeasuredAmount(dosesperday, UnitOfMeasure.Day);
		}
	}
}
#pragma warning restore 1591
