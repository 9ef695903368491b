/*
 * Holds a low, high and max duration for a dose, treating a zero-day duration as unlimited. The
 * constructor replaces null bounds with that unlimited value and, unless told to skip it, checks
 * that the bounds are ordered. The single-value flags are computed on first read and cached in
 * private fields, and ToString picks a message by which bounds are equal or unlimited.
 */
using System;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core.Dosing {
    public sealed class DurationRange {
        /// <summary>
        /// Zero days, set in the static constructor; any null bound passed in becomes this value,
        /// and equivalence to it is what the IsUnlimited properties test.
        /// </summary>
        public static readonly Duration UnlimitedDuration;

        public Duration Low {
            get { return this.low; }
        }

        public Duration High {
            get { return this.high; }
        }

        public Duration Max {
            get { return this.max; }
        }

        public bool IsSingleDayDuration {
            get {
                if (!isSingleDayDuraitonInitialized) {
                    // True only for a single value equal to one day, e.g. low, high and max all
                    // one day.
                    this.isSingleDayDuration = (this.IsSingleValue && this.Max.Equivalent(Duration.OneDay));
                    this.isSingleDayDuraitonInitialized = true;
                }

                return this.isSingleDayDuration;
            }
        }

        public bool IsSingleValue {
            get {
                if (!isSingleValueIntitalized) {
                    this.isSingleValueIntitalized = true;
                    // Example: 3, 3 and 3 days gives true; 1, 3 and 3 days gives false.
                    this.isSingleValue = this.Max.Equivalent(this.High) && this.High.Equivalent(this.Low);
                }

                return this.isSingleValue;
            }
        }

        public bool IsUnlimitedHigh {
            get {
                return this.High.Equivalent(DurationRange.UnlimitedDuration);
            }
        }

        public bool IsUnlimitedMax {
            get {
                return this.Max.Equivalent(DurationRange.UnlimitedDuration);
            }
        }

        internal DurationRange(Duration lowduration, Duration highduration, Duration maxduration, bool overriderangevalidation = false) {
            if (lowduration != null) { this.low = lowduration; } else { this.low = UnlimitedDuration; }
            if (highduration != null) { this.high = highduration; } else { this.high = UnlimitedDuration; }
            if (maxduration != null) { this.max = maxduration; } else { this.max = UnlimitedDuration; }

            // Validation runs only when the high or the max bound is not unlimited; with both
            // unlimited, any low is accepted.
            if (!overriderangevalidation) {
                if (!this.IsUnlimitedHigh || !this.IsUnlimitedMax) {
                    // With an unlimited max, only low <= high is required, e.g. low 2 days and
                    // high 5 days passes, while low 7 days throws.
                    if (this.IsUnlimitedMax) {
                        if (!this.Low.ToMeasuredAmount().IsLessThanOrEqualTo(this.High.ToMeasuredAmount())) {
                            throw new ArgumentException(string.Format(Utilities.GetResourceMessageString("DurationRange_ArgumentException_LowDuraitonIsHigherThanHigh"), this.Low.ToString(), this.High.ToString()));
                        }
                    } else if (!this.Low.ToMeasuredAmount().IsLessThanOrEqualTo(this.High.ToMeasuredAmount())
                        || !this.Low.ToMeasuredAmount().IsLessThanOrEqualTo(this.Max.ToMeasuredAmount())
                        || !this.High.ToMeasuredAmount().IsLessThanOrEqualTo(this.Max.ToMeasuredAmount())) {
                        // Otherwise low <= high <= max must hold, compared as measured amounts;
                        // e.g. 1, 3 and 5 days passes, while 1, 6 and 5 throws with all three
                        // values in the message.
                        throw new ArgumentException(string.Format(Utilities.GetResourceMessageString("DurationRange_ArgumentException_LowHighMaxWrong"), this.Low.ToString(), this.High.ToString(), this.Max.ToString()));
                    }
                }
            }
        }

        public override string ToString() {
            // Checked first, so an all-unlimited range, e.g. all three bounds null, prints as a
            // single zero-day value rather than as low to unlimited.
            if (this.Low.Equivalent(this.High) && this.Low.Equivalent(this.Max)) {
                return Utilities.FormatMessage("DurationRange_SingleValue", this.Low.ToMeasuredAmount());
            } else if (this.IsUnlimitedHigh && this.IsUnlimitedMax) {
                return Utilities.FormatMessage("DurationRange_LowToUnlimited", this.Low.ToMeasuredAmount());
            } else if (this.IsUnlimitedMax && !this.IsUnlimitedHigh) {
                return Utilities.FormatMessage("DurationRange_LowHighUnlimited", this.Low.ToMeasuredAmount(), this.High.ToMeasuredAmount());
            } else if (this.Low != null && this.High != null && this.Max != null) {
                return Utilities.FormatMessage("DurationRange_LowHighMax", this.Low.ToMeasuredAmount(), this.High.ToMeasuredAmount(), this.Max.ToMeasuredAmount());
            } else {
                return string.Empty;
            }
        }

        #region Private Fields

        private bool isSingleValue;
        private bool isSingleValueIntitalized;
        private bool isSingleDayDuration;
        private bool isSingleDayDuraitonInitialized;

        private readonly Duration low;
        private readonly Duration high;
        private readonly Duration max;

        #endregion

        static DurationRange() {
            DurationRange.UnlimitedDuration = new Duration(0, UnitOfMeasure.Day);
        }
    }
}
