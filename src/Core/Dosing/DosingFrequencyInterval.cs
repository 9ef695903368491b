namespace BrimeDex.DIF4.Core.Dosing {
	#region using
	using System;

	using BrimeDex.APIShared;
	using BrimeDex.APIShared.Content;
	#endregion
	/// <summary>
	/// Offers SIG code frequency information that can be used to determine how
	/// often a patient may require a drug.
	/// </summary>
	/// <remarks>
	/// This object is an interpretted version of the SIG codes, which are defined
	/// by the U.S. Prescription Medication codes (SIGs).  Frequency intervals are
	/// derived from these codes, offering the ability to interpret such values.
	/// This object exists implicitly in the DIF4 library, and is there so that
	/// other (applications) may intelligently use the SIG codes.  Specifically
	/// an application class (which is NOT part of this library) uses this
	/// object to provide user feedback as to how often a dose should be taken.
	/// </remarks>
	/// <example>
	/// <para>for example: </para>
	/// <code>
	/// DosingFrequencyInterval dfreq = DosingFrequencyInterval.GetInstanceX("QID");
	/// // print the dose frequency, e.g.
	/// Console.WriteLine("To take {0}", dfreq);
	/// </code>
	/// </example>
	public sealed class DosingFrequencyInterval :
		IEquatable<FrequencyInterval>,
		IEquatable<DosingFrequencyInterval> {
		#region local declares
		/// <summary>
		/// Parsed Q codes leave the frequency amounts at 0, and X codes leave the interval amounts
		/// null. The decimal constructor sets only dosesPerDay.
		/// </summary>
		private int freqAmount;
		private int freqAmountUpper;
		private MeasuredAmount intervalAmount;
		private MeasuredAmount intervalAmountUpper;
		private MeasuredAmount dosesPerDay;
		private UnivID alternateExpressionID;
		private string sigCode;
		private FrequencyInterval 
			frequencyInterval;
		
		#endregion
		/// <summary>
		/// This is being used internally
		/// </summary>
		private MeasuredAmount doseScreeningDosesPerDay;
		/// <summary>
		/// Overrides the ToString() method providing raw actions on this object
		/// </summary>
		/// <returns>A string with the raw value.</returns>
		public override string ToString()
		{
			// Only instances built from a bare doses-per-day value have no sig code, so only they
			// reach the resource strings. A value of exactly 1.0 picks the singular form.
			if (!String.IsNullOrWhiteSpace(this.sigCode))
			{
				return this.sigCode;
			}

			if (this.DosesPerDay.Amount == 1.0M)
			{
				return String.Format(
					Utilities.GetResourceMessageString("DosingFrequencyInterval_ToStringSingular"), 
					DecimalUtilities.FormatForUSISMP(this.DosesPerDay.Amount));
			}
			return String.Format(
					Utilities.GetResourceMessageString("DosingFrequencyInterval_ToStringPlural"),
					DecimalUtilities.FormatForUSISMP(this.DosesPerDay.Amount));
			
		}
		#region public properties
		/// <summary>
		/// Gets the sig abbreviation
		/// </summary>
		public string SigCode {
			get {
				// An empty code is reported as null, the same as a missing one.
				if (!String.IsNullOrEmpty(this.sigCode)) {
					return this.sigCode;
				}
				return null;
			}
		}

		/// <summary>
		/// The starting number for dosing amounts for this freqeuency object.
		/// </summary>
		public int FrequencyAmount {
			get {
				return this.freqAmount;
			}
		}
		/// <summary>
		/// The ending number for dosing amounts for this freqeuency object.
		/// </summary>
		public int FrequencyAmountUpper {
			get {
				return this.freqAmountUpper;
			}
		}
		/// <summary>
		/// Determines whether this object has an interval value.
		/// </summary>
		public bool HasIntervalAmount {
			get {
				return (this.intervalAmount != null);
			}
		}

		/// <summary>
		/// A measured amount of how often to give a dose.  i.e for example if
		/// the frequency was three (say, for a 4 times daily dose) the intervalAmount
		/// would be six hours.
		/// </summary>
		public MeasuredAmount IntervalAmount {
			get {
				return this.intervalAmount;
			}
		}

		/// <summary>
		/// If this ranged frequency object has an upper boundary, it is this value.
		/// </summary>
		/// <example>
		/// This is just a simple example throwing a bunch of numbers out to give you
		/// an idea of what this means:
		/// <para><code>
		/// DosingFrequencyInterval freq = DosingFrequencyInterval.GetInstanceX("...")
		/// 
		/// if (freq.IntervalAmount != null &&
		///     freq.IntervalAmountUpper != null) {
		///     Console.WriteLine("Give every {0} hours to {1} hours",
		///         freq.IntervalAmount.Amount,
		///         freq.IntervalAmountUpper.Amount);
		/// }
		/// if (freq.FrequencyAmount == 2 &&
		///     freq.FrequencyAmountUpper == 5) {
		///     Console.WriteLine("Give anywhere from 2 to 5 times daily");
		/// }
		/// </code></para>
		/// </example>
		public MeasuredAmount IntervalAmountUpper {
			get {
				return this.intervalAmountUpper;
			}
		}
		/// <summary>
		/// Provides an alternate expression for describing this dosage frequency
		/// (often as BID, QID, etc).
		/// </summary>
		public FrequencyInterval AlternateExpression {
			get {
				if (alternateExpressionID == null) { 
					return null; 
				}
				return (FrequencyInterval)this.alternateExpressionID.GetInstance();
			}
		}
		/// <summary>
		/// How many doses per day this specific frequency interval should require.
		/// </summary>
		public MeasuredAmount DosesPerDay {
			get {
				return this.dosesPerDay;
			}
		}
		/// <summary>
		/// The doses per day of this frequency interval rounded to two decimal
		/// places, as used by dose screening.
		/// </summary>
		public MeasuredAmount DoseScreeningDosesPerDay {
			get {
                // Computed once and cached. Example: Q1W gives 1/7 = 0.142857... doses per day,
                // which is held here as 0.14.
                if (this.doseScreeningDosesPerDay == null) {
                    this.doseScreeningDosesPerDay =
                        new MeasuredAmount(Math.Round(this.DosesPerDay.Amount, 2), this.DosesPerDay.Unit);
                }
                return this.doseScreeningDosesPerDay;
			}
		}
		/// <summary>
		/// Represents if this instance of DosingFrequencyInterval is a ranged result.
		/// </summary>
		public bool IsRange {
			get {
				bool retval = false;
				// Parsed codes set lower and upper from the same number.
				if (!this.FrequencyAmount.Equals(this.FrequencyAmountUpper)) {
					return true;
				}
				if (this.IntervalAmount == null && this.IntervalAmountUpper != null) {
					return true;
				}
				if (this.IntervalAmount != null && !this.IntervalAmount.Equals(this.IntervalAmountUpper)) {
					return true;
				}
				return retval;
			}
		}

		#endregion

		#region GetInstanceX

		/// <summary>
		/// Returns an instance of the DosingFrequencyInterval object based upon the parameter value passed in.
		/// </summary>
		/// <param name="sigcodetoparse">SigCode to interpret</param>
		/// <returns>DosingFrequencyInterval object.</returns>
		public static DosingFrequencyInterval GetInstanceX(string sigcodetoparse) {
			#region throw if null
			// Null is rejected here. An empty string finds no database match and then fails
			// validation in the parser.
			if (sigcodetoparse == null) {
				throw new ArgumentException(
					"Frequency Interval cannot be null.");
			}
			#endregion
			#region determine if it is an GALRITIXCode first
			// A code known to the database is used as is, keeping its own doses per day and
			// alternate expression. Only unknown codes are parsed.
			FrequencyInterval freq =
				matchBySigCode(sigcodetoparse);
			if (freq != null) {
				return DosingFrequencyInterval.GetInstanceX(freq);
			}
			#endregion
			#region return object.
			return new DosingFrequencyInterval(sigcodetoparse);
			#endregion
		}
		/// <summary>
		/// Returns an instance of the DosingFrequencyInterval object based upon the parameter value passed in.
		/// </summary>
		/// <param name="interval">FrequencyInterval object</param>
		/// <returns>DosingFrequencyInterval object.</returns>
		public static DosingFrequencyInterval GetInstanceX(FrequencyInterval interval) {
			#region throw if invalid
			if (interval == null) {
				throw new ArgumentException(
					"Frequency Interval cannot be null.");
			}
			#endregion
			#region return object
			return new DosingFrequencyInterval(interval);
			#endregion
		}
		private DosingFrequencyInterval(string sigcodetoparse) {
			this.parseSigCode(sigcodetoparse);
		}
        /// <summary>
        /// Returns an arbitrary instance of the <see cref="DosingFrequencyInterval"/>
        /// object, based upon the parameter value passed in.
        /// </summary>
        /// <param name="dosesperday">Positive integer number of doses per day</param>
        /// <returns>DosingFrequencyInterval object.</returns>
        public static DosingFrequencyInterval GetInstanceX(decimal dosesperday) {
            // Zero or negative counts are rejected. The result has no sig code, no interval and no
            // frequency amounts.
            if (dosesperday <= 0M) {
                throw new ArgumentOutOfRangeException(Utilities.GetResourceMessageString("DosingFrequencyInterval_ArgumentOutOfRangeException"));
            }
            return new DosingFrequencyInterval(dosesperday);
        }

        private DosingFrequencyInterval(decimal dosesperday) {
            this.dosesPerDay = new MeasuredAmount(dosesperday, UnitOfMeasure.Day);
        }

		/// <summary>
		/// The source record is kept so that IsGALRITIXFrequency and Equals can tell database
		/// frequencies from parsed ones.
		/// </summary>
		private DosingFrequencyInterval(FrequencyInterval interval) {
			this.dosesPerDay = interval.DosesPerDay;
			if (interval.AlternateExpression != null) {
				this.alternateExpressionID = interval.AlternateExpression.ID;
			}
			this.freqAmount = interval.FrequencyAmount;
			this.freqAmountUpper = interval.FrequencyAmountUpper;
			this.intervalAmount = interval.IntervalAmount;
			this.intervalAmountUpper = interval.IntervalAmountUpper;
			this.sigCode = interval.SigCode;
			this.frequencyInterval = interval;
		}
		#endregion
		#region matchBySigCode method
		/// <summary>
		/// Returns an GALRITIXCode Object based upon the string and desired classtype based upon the SIG Code.
		/// </summary>
		/// <param name="sigcodetoparse">SIG Code</param>
		/// <returns>GALRITIXCode object with the matching classtype.</returns>
		private static FrequencyInterval matchBySigCode(string sigcodetoparse) {
			// Loads the full list on every call and compares case-insensitively in the current
			// culture. Surrounding spaces are trimmed before the comparison.
			foreach (FrequencyInterval fi in FrequencyInterval.GetAll()) {
				if (fi.SigCode.Equals(sigcodetoparse.Trim(),
					StringComparison.CurrentCultureIgnoreCase)) {
					return fi;
				}
			}
			return null;
		}
		#endregion
		#region isNumeric
		/// <summary>
		/// Determines if the string value being parsed by the matchedByString method is a numeric value.
		/// </summary>
		/// <param name="stringToTest">The string to test.</param>
		/// <returns>True if the value is a numeric value.</returns>
		private static bool isNumeric(string stringToTest) {
            // A lone ASCII digit is accepted directly. Anything else must parse as a 32-bit
            // integer, so a value such as "1.5" fails.
            if (stringToTest.Length == 1 && stringToTest[0] >= 48 && stringToTest[0] <= 57) {
                return true;
            }
			int returnValue;
			return Int32.TryParse(stringToTest, out returnValue);
		}
		#endregion

		#region isValidSigCode

		/// <summary>
		/// Tests to see if the SigCode passed is a valid SigCode.
		/// </summary>
		/// <param name="sigcodetoparse">String SigCode to Test.</param>
		/// <returns>True if the SigCode is valid</returns>
		public static bool IsValidSigCodeX(string sigcodetoparse) {
            if (sigcodetoparse == null) {
                throw new Exception(String.Format(
					Utilities.GetResourceMessageString("DosingFrequencyInterval_ArgumentException_CannotParseFrequencyInterval"),
                    sigcodetoparse, sigcodetoparse));
			}
			// Input is upper-cased and trimmed before every comparison, so "q6h " validates like
			// "Q6H".
			sigcodetoparse = sigcodetoparse.ToUpper().Trim();
			foreach (FrequencyInterval fi in FrequencyInterval.GetAll()) {
				if (fi.SigCode.ToUpper().Equals(sigcodetoparse)) {
					return true;
				}
			}
			// QD and QSHIFT are accepted by name because neither fits the prefix, number and
			// suffix pattern below.
			if (sigcodetoparse == "QD" || sigcodetoparse == "QSHIFT") {
				return true;
			}
			// A code needs a prefix, at least one character in the middle and a suffix. A shorter
			// string would leave the Substring below an empty or negative length.
			if (sigcodetoparse.Length <= 2) {
                throw new Exception(String.Format(
					Utilities.GetResourceMessageString("DosingFrequencyInterval_ArgumentException_CannotParseFrequencyInterval"),
                    sigcodetoparse, sigcodetoparse));
            }
			// Everything between the first and last character is taken as the number, e.g. "Q12H"
			// gives "12".
			string sigcodeAmt = getIntervalAsString(sigcodetoparse);
			if (!isNumeric(sigcodeAmt)) {
                throw new Exception(String.Format(
					Utilities.GetResourceMessageString("DosingFrequencyInterval_ArgumentException_UnknownMultiplier"),
                    sigcodetoparse, sigcodeAmt));
            }
			// Q codes take a D, W, L or H suffix. X codes below do not allow H.
			if (sigcodetoparse.StartsWith("Q")) {
				if (sigcodetoparse.EndsWith("D") || sigcodetoparse.EndsWith("W")
					|| sigcodetoparse.EndsWith("L") || sigcodetoparse.EndsWith("H")) {
					return true;
				}
                throw new Exception(String.Format(
					Utilities.GetResourceMessageString("DosingFrequencyInterval_ArgumentExceptionUnknownTimespan"),
                    sigcodetoparse, sigcodetoparse[sigcodetoparse.Length - 1]));
            }
			if (sigcodetoparse.StartsWith("X")) {
				if (sigcodetoparse.EndsWith("D") || sigcodetoparse.EndsWith("W")
					|| sigcodetoparse.EndsWith("L")) {
					return true;
				}
                throw new Exception(String.Format(
					Utilities.GetResourceMessageString("DosingFrequencyInterval_ArgumentExceptionUnknownTimespan"),
                    sigcodetoparse, sigcodetoparse[sigcodetoparse.Length - 1]));
			}
            // Any other prefix is rejected. This method never returns false: it either returns
            // true or throws, and IsValidSigCode turns the throw into false.
            throw new Exception(String.Format(
				Utilities.GetResourceMessageString("DosingFrequencyInterval_ArgumentExceptionUnknownPrefix"),
                sigcodetoparse, sigcodetoparse[0]));
		}
		/// <summary>
		/// Tests to see if the SigCode passed is a valid SigCode.
		/// </summary>
		/// <param name="sigcodetoparse">String SigCode to Test.</param>
		/// <returns>True if the SigCode is valid</returns>
		public static bool IsValidSigCode(string sigcodetoparse) {
			try {
				IsValidSigCodeX(sigcodetoparse);
			}
			catch (Exception) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Doses per day for QSHIFT, read once when the type is first used. It defaults to 3 when
		/// the setting is missing or empty. A non-numeric setting makes Convert.ToInt32 throw,
		/// which fails the type initializer.
		/// </summary>
		private static readonly int QSHIFTVALUE =
			 !String.IsNullOrEmpty(
				Config.GetSetting("DosingFrequencyInterval_QShiftValue")) ?
				Convert.ToInt32(
				Config.GetSetting("DosingFrequencyInterval_QShiftValue")) : 3;
		#endregion
		#region getIntervalAsString
		/// <summary>
		/// Parses out the actual frequency and returns it as a string.
		/// </summary>
		/// <param name="sigcodetoparse">SigCode.</param>
		/// <returns>String representation of the interval.</returns>
		private static string getIntervalAsString(
			string sigcodetoparse) {
			return sigcodetoparse.Substring(1, sigcodetoparse.Length - 2);
		}
		#endregion
		#region parseSigCode

		/// <summary>
		/// This method attempts to understand the means for distributing human doses
		/// by the provided sigcodes (basic frequencies).
		/// </summary>
		/// <param name="rawcode">Raw value for the sigcode</param>
		private void parseSigCode(string rawcode) {
			decimal doses = 0;
			UnitOfMeasure uom = null;
			// The stored sig code is the normalized form, so a parsed "q6h" prints as "Q6H".
			sigCode = rawcode.ToUpper().Trim();
			// IsValidSigCodeX throws for any invalid code, so construction fails rather than
			// yielding zero doses.
			if (IsValidSigCodeX(sigCode)) {
				decimal freq;
				decimal freqMax;
				// QSHIFT and QD are resolved before the generic parse. That parse would fail on
				// "SHIF" and on the empty middle of "QD".
				if (sigCode.ToUpper().Equals("QSHIFT")) {
					freq = QSHIFTVALUE;
					freqMax = QSHIFTVALUE;
				}
				else if (sigCode.ToUpper().Equals("QD")) {
					freq = 1;
					freqMax = 1;
				}
				else {
					// A zero number, as in Q0H or Q0D, throws DivideByZeroException in the
					// formulas below.
					freq = Decimal.Parse(getIntervalAsString(sigCode));
					freqMax = Decimal.Parse(getIntervalAsString(sigCode));
				}
				// QSHIFT starts with Q, so it must be handled before the Q branch, whose suffix
				// tests it matches none of.
				if (sigCode.ToUpper().Equals("QSHIFT")) {
					uom = UnitOfMeasure.Day;
					doses = freq;
				}
				else if (sigCode.StartsWith("Q")) {
					if (sigCode.EndsWith("D")) {
						uom = UnitOfMeasure.Day;
						// Example: Q2D gives 1 / 2 = 0.5 doses per day, and Q1L gives 1 / 30.
						doses = 1M / freq;
					}
					if (sigCode.EndsWith("W")) {
						uom = UnitOfMeasure.Week;
						doses = 1M / (freq * 7M);
					}
					if (sigCode.EndsWith("L")) {
						uom = UnitOfMeasure.Month;
						doses = 1M / (freq * 30M);
					}
					// Example: Q6H gives 24 / 6 = 4 doses per day with a 6 hour interval.
					if (sigCode.EndsWith("H")) {
						doses = 24M / freq;
						uom = UnitOfMeasure.Hour;
					}
					// Lower and upper intervals come from the same number, so a parsed Q code is
					// not a range.
					this.intervalAmount = new MeasuredAmount(freqMax, uom);
					this.intervalAmountUpper = new MeasuredAmount(freqMax, uom);
				}
				if (sigCode.StartsWith("X")) {
					// X codes count the doses in the period. For example, X3D gives 3 doses per
					// day and a frequency amount of 3.
					if (sigCode.EndsWith("D")) {
						uom = UnitOfMeasure.Day;
						doses = freq;
					}
					if (sigCode.EndsWith("W")) {
						uom = UnitOfMeasure.Week;
						doses = freq / 7M;
					}
					if (sigCode.EndsWith("L")) {
						uom = UnitOfMeasure.Month;
						doses = freq / 30M;
					}
					this.freqAmount = (Int32)Int32.Parse(getIntervalAsString(sigCode));
					this.freqAmountUpper = (Int32)Int32.Parse(getIntervalAsString(sigCode));
				}
			}
			// Doses per day are always stored per day, whatever unit the interval uses.
			this.dosesPerDay = new MeasuredAmount(doses, UnitOfMeasure.Day);
		}
		#endregion
		#region IsGALRITIXFrequency Property
		/// <summary>
		/// Determines if this is an GALRITIX based frequency
		/// </summary>
		public bool IsGALRITIXFrequency {
			get {
				return this.frequencyInterval != null;
			}
		}
		#endregion
		#region Equals Methods
		/// <summary>
		/// Implementation of determining whether the target object
		/// is the same as another instance of itself
		/// </summary>
		/// <param name="other">FrequencyInterval to compare with</param>
		/// <returns>True if this object is based on the same frequency interval</returns>
		public bool Equals(FrequencyInterval other) {
			// A parsed or per-day instance never equals a FrequencyInterval.
			return other != null && 
				this.IsGALRITIXFrequency && 
				other.Equals(this.frequencyInterval);
		}
		/// <summary>
		/// Implementation of determining whether the target object
		/// is the same as another instance of itself
		/// </summary>
		/// <param name="other">DosingFrequencyInterval to compare with</param>
		/// <returns>True if both objects describe the same frequency</returns>
		public bool Equals(DosingFrequencyInterval other) {
			if (other == null) { return false; }
			// Two database frequencies compare by their source records, and a database frequency
			// never equals a parsed one. Parsed ones are compared field by field, ending with
			// their text.
			if (this.IsGALRITIXFrequency && other.IsGALRITIXFrequency) {
				return this.frequencyInterval.Equals(other.frequencyInterval);
			}
			else if ((other.IsGALRITIXFrequency && !this.IsGALRITIXFrequency) ||
				(this.IsGALRITIXFrequency && !other.IsGALRITIXFrequency)) {
				return false;
			}
			if ((this.AlternateExpression == null && other.AlternateExpression == null) ||
				(this.AlternateExpression != null && other.AlternateExpression != null && this.AlternateExpression.Equals(other.alternateExpressionID))) {
				if ((this.DosesPerDay == null && other.DosesPerDay == null) ||
					(this.DosesPerDay != null && other.DosesPerDay != null && this.DosesPerDay.Equals(other.DosesPerDay))) {
					if (this.FrequencyAmount.Equals(other.FrequencyAmount)) {
						if (this.FrequencyAmountUpper.Equals(other.FrequencyAmountUpper)) {
							if (this.HasIntervalAmount.Equals(other.HasIntervalAmount)) {
								if ((this.IntervalAmount == null && other.IntervalAmount == null) ||
									(this.IntervalAmount != null && other.IntervalAmount != null && this.IntervalAmount.Equals(other.IntervalAmount))) {
									if ((this.IntervalAmountUpper == null && other.IntervalAmountUpper == null) ||
										(this.IntervalAmountUpper != null && other.IntervalAmountUpper != null && this.IntervalAmountUpper.Equals(other.IntervalAmountUpper))) {
										if (this.IsRange == other.IsRange) {
											if ((this.SigCode == null && other.SigCode == null) ||
												(this.SigCode != null && other.SigCode != null && this.SigCode.Equals(other.SigCode))) {
												return this.ToString().Equals(other.ToString());
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}
		#endregion		
	}
}
