namespace BrimeDex.DIF4.Core.Dosing {
	#region using
	using System;
	using System.Collections.Generic;
	using System.Text;

	using BrimeDex.APIShared;
	using BrimeDex.APIShared.Content;
	#endregion

	/// <summary>
	/// Pre-calculated dose threshold
	/// </summary>
	/// <remarks>
	/// DIF4 provides sets of min/max doses for each combination of patient
	/// parameters (such as age, weight, renal adjustment).  This object is
	/// the implementation of that containing object.  The <see cref="Medication"/>
	/// provides the Doses property (of type DoseThresholdCollection) which
	/// holds all of the DoseThreshold objects.  The values are pre-calculated
	/// doses which means they are simply provided as data in object form; this
	/// class does not have the ability to calculate these amounts on the fly.
	/// </remarks>
	public sealed class DoseThreshold : IDoseUOMs {
		#region local declares
		private DoseThresholdSetRecordType recordType;
		private List<UnitOfMeasure> uoms;
		private DoseAmount low;
		private DoseAmount high;
		private DoseAmount max;
		private DoseAmount nte;
		#endregion
		#region constructor
		/// <summary>
		/// Initializes variables
		/// </summary>
		/// <param name="low">Low DoseAmount object</param>
		/// <param name="high">High DoseAmount object</param>
		/// <param name="max">Max DoseAmount object</param>
		/// <param name="nte">Not To Exceed DoseAmount object</param>
		private DoseThreshold(
			DoseAmount low,
			DoseAmount high,
			DoseAmount max,
			DoseAmount nte) {
			this.low = low == null ? null : low;
			this.high = high == null ? null : high;
			this.max = max == null ? null : max;
			this.nte = nte == null ? null : nte;

			this.setUnitsOfMeasure();
		}
		/// <summary>
		/// Internal method designed to create this type of 
		/// DoseThreshold object.
		/// </summary>
		/// <param name="low">Low DoseAmount object</param>
		/// <param name="high">High DoseAmount object, also used as the max</param>
		/// <param name="NTE">Not To Exceed DoseAmount object</param>
		/// <returns>A min/max DoseThreshold object</returns>
		internal static DoseThreshold CreateMinMaxThreshold(
			DoseAmount low,
			DoseAmount high,
			DoseAmount NTE) {
			// A not-to-exceed value is only accepted alongside both a low and a high value.
			if (NTE != null && !NTE.IsNull) {
				if (low == null || low.IsNull || high == null ||
					high.IsNull) {
					throw new ArgumentException("The low or high threshold value cannot be null!");
				}
			}

			// Low and high must be both present or both absent. A threshold with neither is
			// allowed, and it prints as an empty string.
			if (low == null || low.IsNull) {
				if (high != null && !high.IsNull) {
					throw new ArgumentException("The low or high threshold value cannot be null!");
				}
			}
			if (low != null && !low.IsNull) {
				if (high == null || high.IsNull) {
					throw new ArgumentException("The low or high threshold value cannot be null!");
				}
			}

			// Min/max records have no separate max, so High is passed as Max as well. The
			// initializer sets the record type only after the constructor has already gathered the
			// units.
			return new DoseThreshold(low, high, high, NTE) {
				recordType = DoseThresholdSetRecordType.MinMax,
			};
		}
		/// <summary>
		/// Internal method designed to create this type of 
		/// DoseThreshold object.
		/// </summary>
		/// <param name="low">Low DoseAmount object</param>
		/// <param name="high">High DoseAmount object</param>
		/// <param name="max">Max DoseAmount object</param>
		/// <returns>A DoseThreshold object built from the three values</returns>
		internal static DoseThreshold CreateDRCThresholdX(
			DoseAmount low,
			DoseAmount high,
			DoseAmount max) {
			// All three values are required here, unlike the min/max path.
			if (low == null || low.IsNull || high == null ||
				high.IsNull || max == null || max.IsNull) {
				throw new ArgumentException("A threshold value cannot be null!");
			}
			return new DoseThreshold(low, high, max);
		}

		/// <summary>
		/// Initializes variables (this is the implementation of the
		/// constructor when one calls CreateDRCThresholdX)
		/// </summary>
		/// <param name="low">Low DoseAmount object</param>
		/// <param name="high">High DoseAmount object</param>
		/// <param name="max">Max DoseAmount object</param>
		private DoseThreshold(
			DoseAmount low,
			DoseAmount high,
			DoseAmount max) {
			this.low = low == null ? null : low;
			this.high = high == null ? null : high;
			this.max = max == null ? null : max;

			// These properties read the fields just assigned, so the three assignments must come
			// first. Suppose High depends on a patient parameter but Max does not, for example a
			// per-kilogram high with an absolute max. Then Max is an absolute cap: it moves to NTE
			// and High takes its place as Max. That gives LowMaxNTE, with High and Max the same
			// object.
			if (this.Max != null && !this.Max.Unit.IsPatientParameterRequired &&
				this.High != null && this.High.Unit.IsPatientParameterRequired) {
				this.nte = this.Max;
				this.max = this.high;
				recordType = DoseThresholdSetRecordType.LowMaxNTE;
			}
			else {
				// Otherwise Max is kept and also copied to NTE.
				this.nte = this.Max;
				this.recordType = DoseThresholdSetRecordType.LowHighMax;
			}

			this.setUnitsOfMeasure();
		}
		#endregion
		#region private methods
		/// <summary>
		/// Initializes the list of units of measurements
		/// </summary>
		/// <remarks>Also initializes any required patient parameters</remarks>
		private void setUnitsOfMeasure() {
			// Gathers each distinct unit and its parameter-incorporated unit, in the order Low,
			// Max, High, NTE. A patient parameter is registered only when a parameter-incorporated
			// unit is first added, and High adds units but registers none. The
			// requiredpatientparameters field initializer runs before any constructor body, so
			// that list already exists here.
			this.uoms = new List<UnitOfMeasure>();
			if (Low != null) {
				if (!this.uoms.Contains(Low.Unit)) {
					this.uoms.Add(Low.Unit);
				}

				if (Low.Unit.ParameterIncorporatedUnit != null &&
					!this.uoms.Contains(Low.Unit.ParameterIncorporatedUnit)) {
					this.uoms.Add(Low.Unit.ParameterIncorporatedUnit);
					PatientParameterUnit ppu =
						PatientParameterUnit.GetInstanceX(Low.Unit);
					if (!this.requiredpatientparameters.Contains(ppu)) {
						this.requiredpatientparameters.Add(ppu);
					}
				}
			}
			if (Max != null) {
				if (!this.uoms.Contains(Max.Unit)) {
					this.uoms.Add(Max.Unit);
				}
				if (Max.Unit.ParameterIncorporatedUnit != null &&
					!this.uoms.Contains(Max.Unit.ParameterIncorporatedUnit)) {
					this.uoms.Add(Max.Unit.ParameterIncorporatedUnit);
					PatientParameterUnit ppu =
						PatientParameterUnit.GetInstanceX(Max.Unit);
					if (!this.requiredpatientparameters.Contains(ppu)) {
						this.requiredpatientparameters.Add(ppu);
					}
				}
			}
			if (High != null) {
				if (!this.uoms.Contains(High.Unit)) {
					this.uoms.Add(High.Unit);
				}
				if (High.Unit.ParameterIncorporatedUnit != null &&
					!this.uoms.Contains(High.Unit.ParameterIncorporatedUnit)) {
					this.uoms.Add(High.Unit.ParameterIncorporatedUnit);
				}
			}
			if (NTE != null) {
				if (!this.uoms.Contains(NTE.Unit)) {
					this.uoms.Add(NTE.Unit);
				}
				if (NTE.Unit.ParameterIncorporatedUnit != null &&
					!this.uoms.Contains(NTE.Unit.ParameterIncorporatedUnit)) {
					this.uoms.Add(NTE.Unit.ParameterIncorporatedUnit);
					PatientParameterUnit ppu =
						PatientParameterUnit.GetInstanceX(NTE.Unit);
					if (!this.requiredpatientparameters.Contains(ppu)) {
						this.requiredpatientparameters.Add(ppu);
					}
				}
			}
		}
		#endregion
		#region IDoseUOMs Members
		/// <summary>
		/// A complete list of the unit of measure abbreviations for the dose based values
		/// in the DoseThreshold object.
		/// </summary>
		/// <returns>Returns a list of every unit of measure</returns>
		public UnitOfMeasure[] UnitsOfMeasure {
			// Returns a copy, so callers cannot change the stored list.
			get { return this.uoms.ToArray(); }
		}
		#endregion
		#region class methods
		/// <summary>
		/// A list of the PatientParameterUoms in this object.
		/// </summary>
		private List<PatientParameterUnit> requiredpatientparameters =
			new List<PatientParameterUnit>();
		/// <summary>
        /// Collection of all of the <see cref="PatientParameter"/> 
        /// required by this <see cref="DoseThreshold"/> (i.e.
        /// <see cref="PatientWeight"/>, <see cref="PatientAge"/>, etc.).
		/// </summary>
		public PatientParameterUnit[] PatientParameters {
			get {
				// Units are scanned only when construction registered no parameters. Once the list
				// has entries it is returned as is, and each call returns a fresh array.
				if (this.requiredpatientparameters.Count == 0) {
					foreach (UnitOfMeasure uom in this.UnitsOfMeasure)
                    {
						if (uom.IsPatientParameterRequired)
                        {
							PatientParameterUnit ppu =
								PatientParameterUnit.GetInstanceX(uom);
							if (!this.requiredpatientparameters.Contains(ppu)) {
								this.requiredpatientparameters.Add(ppu);
							}
						}
					}
				}
				return this.requiredpatientparameters.ToArray();
			}
        }
		#endregion
		#region public properties
		/// <summary>
		/// The low dose value of this <see cref="DoseThreshold"/>.
		/// </summary>
		public DoseAmount Low {
			get {
				return this.low;
			}
		}
		/// <summary>
		/// The high dose value of this <see cref="DoseThreshold"/>.
		/// </summary>
		public DoseAmount High {
			get {
				return this.high;
			}
		}
		/// <summary>
		/// The max dose value of this <see cref="DoseThreshold"/>.
		/// </summary>
		public DoseAmount Max {
			get {
				return this.max;
			}
		}
		/// <summary>
		/// The Not To Exceed dose value of this <see cref="DoseThreshold"/>.
		/// </summary>
		public DoseAmount NTE {
			get {
				return this.nte;
			}
		}
		/// <summary>
		/// Represents the raw form of this <see cref="DoseThreshold"/>.
		/// </summary>
		public DoseThresholdSetRecordType RecordType {
			get {
				return this.recordType;
			}
		}
		/// <summary>
		/// Overridden method provides a visual (string) representation of this
		/// <see cref="DoseThreshold"/>.
		/// </summary>
		/// <returns>Returns a standard string value</returns>
		public override string ToString() {
			StringBuilder retval = new StringBuilder();
			if (this.RecordType == DoseThresholdSetRecordType.MinMax) {
				// A min/max threshold built with no low or high has nothing to print.
				if (Low == null) {
					return string.Empty;
				}
				if (this.NTE == null) {
                    // Equal low and high values collapse into one value in the text.
                    if (this.Low.Equals(this.High)) {
                        retval.AppendFormat("A low and high dose of {0}", this.Low);
                    }
                    else {
                        retval.AppendFormat("A low dose of {0} to a max dose of {1}",
                        this.Low, this.Max);
                    }
				}
				else {
					if (this.Low.Equals(this.High) && this.Low.Equals(this.NTE)) {
						retval.AppendFormat("A low,high, and not to exceed dose of {0}", 
							this.Low);
					}
					else {
						retval.AppendFormat("A low dose of {0} to a max dose of {1} and a not to exceed of {2}",
							this.Low, this.Max, this.NTE);
					}
				}
			}
            else if (this.RecordType == DoseThresholdSetRecordType.LowMaxNTE) {
                if (this.Low.Equals(this.Max) && this.Low.Equals(this.NTE)) {
                    retval.AppendFormat("A low,max, and not to exceed dose of {0}",
                        this.Low);
                }
                else {
                    retval.AppendFormat("A low dose of {0} to a max dose of {1} and a not to exceed of {2}",
                        this.Low, this.Max, this.NTE);
                }
            }
            else if (this.RecordType == DoseThresholdSetRecordType.LowHighMax) {
                if (this.Low.Equals(this.Max) && this.Low.Equals(this.NTE)) {
                    retval.AppendFormat("A low, high, and max dose of {0}", 
                        this.Low);
                } else {
                    retval.AppendFormat("A low dose of {0} to a high dose of {1} and a max dose of {2}",
                        this.Low, this.High, this.Max);
                }
            }
			return retval.ToString();
		}
		#endregion
	}
}
