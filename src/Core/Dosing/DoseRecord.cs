/*
 * Builds dose records: per-drug dosing limits (daily thresholds, single and lifetime maximums,
 * frequencies, durations) with the patient age, weight, gestational age and creatinine ranges they
 * cover, for MinMax or DRC dosing. getDosingForUnivID picks a factory, which resolves the drug
 * concept and reduces a packaged or dispensable drug with one generic to that generic. In other
 * cases it returns a synthetic excluded record. MinMax fills age gaps with exclusion records. DRC
 * builds standard records, then renal records that borrow durations, lifetime doses and messages
 * from matching standard parents. Factories call setPatientParameters after the thresholds are set
 * and stamp the requested drug ID on every result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Screening.Dosing;
using GALRITIXDrugConceptBase = BrimeDex.DIF4.Core.GALRITIXDrugConceptBase;

namespace BrimeDex.DIF4.Core.Dosing
{
	/// <summary>
	/// Outside callers only read a record. Every field is written by the nested factories through
	/// private access. The one exception is that the SingleDoses, FrequencyRanges and Durations
	/// getters store an all-null placeholder on first read.
	/// </summary>
	[Serializable]
	public sealed class DoseRecord
	{
		/// <summary>
		/// Lower bound, in days, of the full age span. It is given to synthetic records and is
		/// checked by the MinMax fallback that reuses a single DRC record.
		/// </summary>
		private const int minLowAgeInDaysAge = 0;
		/// <summary>
		/// Upper bound, in days, of that full age span. The MinMax gap scan tests every day from 0
		/// up to and including this value, and a fallback DRC record must end exactly here to be
		/// reused.
		/// </summary>
		private const int maxHighAgeInDays = 40150;
		/// <summary>
		/// Only the renal factory assigns this. A value above zero makes HasMonograph true and adds
		/// a see-monograph message to the record.
		/// </summary>
		private int monographID;
		private FrequencyRanges frequencyRanges;
		private MaxLifeTimeDoses maxLifetimedoses;
		private SingleDoses singleDoses;
		private DurationRange duration;
		private DoseThresholds doseThresholdRanges;
		private DoseRecordOrganAdjustmentIndicator organAdjustmentype;
		private ClinicalRoute doseRoute;
		private HalfLifeRange halfLife;
		private DoseType doseType;
		private DataSourceCode dataSource;
		private UnivID genericEquivalentUnivID;
		private DoseModule doseModule;
		private PatientAgeRange patientAgeRange;
		private MedicalCondition medicalCondition;
		private CreatinineClearanceLevelRange creatinineClearanceRange;
		private PatientWeightRange patientWeightRange;
		private PatientGestationalAgeRange patientGestationalAgeRange;
		/// <summary>
		/// Comes from the warning code column for MinMax rows or from the exclusion column for DRC
		/// rows. A renal record that ends up excluded gets its renal adjustment code here instead.
		/// In the standard DRC builder a non-null value sends the row down the exclusion-message
		/// path instead of reading doses.
		/// </summary>
		private GALRITIXCode exclusionCode;
		/// <summary>
		/// The factories' GetInstance methods set this to the requested drug ID on every record
		/// they return. This overwrites the value set by a recursive call for a single generic.
		/// </summary>
		private UnivID orderDrugID;
		private DosingAgeSource dosingAgeSource;
		private RenalDosingAdjustmentCode renalDoseAdjustmentCode;
		private DosingSeverityLevel severityLevel;
		/// <summary>
		/// Messages accumulate here during construction, from factory code, from parent records and
		/// from row text. The Messages property copies them out.
		/// </summary>
		private readonly List<DosingMessage> dosingMessage = new List<DosingMessage>();
		/// <summary>
		/// Filled by setPatientParameters without duplicates from the threshold, single-dose and
		/// lifetime sets. DRC records also add creatinine and weight conditions.
		/// </summary>
		private readonly List<PatientParameterUnit> requiredPatientParams = new List<PatientParameterUnit>();

		/// <summary>
		/// Initializes a new instance of the <see cref="DoseRecord" /> class.
		/// </summary>
		public DoseRecord()
		{
		}

		/// <summary> Returns true if the pediatric dose record is associated with a pediatric severity level</summary>        
		public bool HasSeverityLevel => severityLevel != null;

		/// <summary>
		/// Returns if the dose record is associate with any patient parameter units
		/// </summary>
		public bool IsPatientParameterRequired => requiredPatientParams.Count > 0;

		/// <summary>
		/// Flag notifying if the dose record is excluded from use.
		/// </summary>
		public bool IsExcluded
		{
			// Reading this property calls the SingleDoses getter, so on a record with no single
			// doses it stores an all-null placeholder as a side effect. A DRC record counts as
			// excluded when either its single doses or its thresholds carry no units of measure.
			// Every other module looks only at thresholds, so a synthetic MinMax record, which has
			// no thresholds, is excluded.
			get
			{
				if (DoseModule == DoseModule.DRC)
				{
					return (SingleDoses == null ||
							SingleDoses.UnitsOfMeasure.Length <= 0 ||
							(doseThresholdRanges == null ||
							 doseThresholdRanges.UnitsOfMeasure.Length <= 0));
				}
				return doseThresholdRanges == null || doseThresholdRanges.UnitsOfMeasure.Length <= 0;
			}
		}

		/// <summary> Pediatric severity level information associated with the dose record</summary>         
		public DosingSeverityLevel SeverityLevel { get { return severityLevel; } }

		/// <summary>
		/// Exclusion reason for dosing records that exclusion information for use</summary>
		public GALRITIXCode ExclusionCode { get { return exclusionCode; } }

		/// <summary>Returns any dosing messages assigned to the dosing record.  </summary>
		public DosingMessages Messages
		{
			// Builds a new DosingMessages from an array copy of the list on every read, so changes
			// to the returned collection do not reach the record's list. An empty list yields the
			// shared DosingMessages.Empty.
			get
			{
				if (dosingMessage != null &&
					dosingMessage.Count > 0)
				{
					return new DosingMessages(dosingMessage.ToArray());
				}
				return DosingMessages.Empty;
			}
		}

		/// <summary>
		/// Gets the medical condition organ adjustment type.
		/// </summary>
		/// <value>The medical condition organ adjustment type.</value>
		public DoseRecordOrganAdjustmentIndicator OrganAdjustmentType { get { return organAdjustmentype; } }

		/// <summary>
		/// Age Source Code if valid, otherwise null
		/// </summary>
		/// <value>The dosing age source.</value>
		public DosingAgeSource AgeSourceCode => dosingAgeSource;

		/// <summary>
		/// Indication of renal adjustment: N/A = Not Applicable; N/P = Not to Patient; Adjust = Adjust Dose; Exclude = Exclude
		/// </summary>
		public RenalDosingAdjustmentCode RenalAdjustmentCode => renalDoseAdjustmentCode;

		/// <summary>
		/// Indicates of the dose record has monograph documentation
		/// </summary>
		public bool HasMonograph => monographID > 0;

		/// <summary> When HasMonograph is true returns a monograph instance, otherwise will return NULL </summary>
		/// <returns> Monograph </returns>
		public Monograph GetMonograph(LanguageTypeCode langcode)
		{
			// Returns null without any lookup when monographID is zero or negative. Otherwise the
			// monograph is requested for the given language on each call.
			if (HasMonograph == false)
			{
				return null;
			}
			return MonographDosing.GetInstanceX(monographID, langcode);
		}

		/// <summary>
		/// Gets an array of <see cref="PatientParameterUnit" /> that are required for accurate dosing determination.
		/// </summary>
		/// <value>The required patient parameters.</value>
		public PatientParameterUnit[] RequiredPatientParameters
		{
			// Returns a fresh array each time, so changes made to it do not reach
			// requiredPatientParams.
			get { return requiredPatientParams.ToArray(); }
		}

		/// <summary>
		/// Gets the patient age range for the dosing record.
		/// </summary>
		/// <value>The patient age range.</value>
		public PatientAgeRange PatientAgeRange { get { return patientAgeRange; } }

		/// <summary>
		/// Gets the medical condition for the dosing record.
		/// </summary>
		/// <value>The medical condition.</value>
		public MedicalCondition MedicalCondition { get { return medicalCondition; } }

		/// <summary>
		/// Gets the creatinine clearance range for the dosing record.
		/// </summary>
		/// <value>The creatinine clearance range.</value>
		public CreatinineClearanceLevelRange CreatinineClearanceRange { get { return creatinineClearanceRange; } }

		/// <summary>
		/// Gets the patient weight range for the dosing record.
		/// </summary>
		/// <value>The patient weight range.</value>
		public PatientWeightRange PatientWeightRange { get { return patientWeightRange; } }

		/// <summary>
		/// Gets the date patient gestational age range.
		/// </summary>
		/// <value>The date patient gestational age range.</value>
		public PatientGestationalAgeRange PatientGestationalAgeRange { get { return patientGestationalAgeRange; } }

		/// <summary>
		/// Gets the dose record clinical route.
		/// </summary>
		/// <value>The dose route.</value>
		public ClinicalRoute ClinicalRoute { get { return doseRoute; } }

		/// <summary>
		/// Gets the dose record half life.
		/// </summary>
		/// <value>The half life.</value>
		public HalfLifeRange HalfLife { get { return halfLife; } }

		/// <summary>
		/// Gets the dose record type.
		/// </summary>
		/// <value>The type of the dose.</value>
		public DoseType DoseType { get { return doseType; } }

		/// <summary>
		/// Gets the generic equivalent for the dose record.
		/// </summary>
		/// <value>The generic equivalent.</value>
		public DispensableGeneric GenericEquivalent
		{
			get
			{
				// The generic is looked up by ID on every read rather than stored. Records with no
				// generic ID, such as the synthetic exclusion records, return null.
				if (genericEquivalentUnivID != null)
				{
					return (DispensableGeneric) CodeDescription.GetInstance(genericEquivalentUnivID);
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the ordered drug concept.
		/// </summary>
		/// <value>The ordered drug.</value>
		public GALRITIXDrugConceptBase OrderedDrug
		{
			get
			{
				// Resolved on each read from orderDrugID. That field is null until the factories
				// stamp it, so this returns null for a record still under construction.
				if (orderDrugID != null)
				{
					return (GALRITIXDrugConceptBase) CodeDescription.GetInstanceX(orderDrugID);
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the dose module for the dose record.
		/// </summary>
		/// <value>The dose module.</value>
		public DoseModule DoseModule { get { return doseModule; } }

		/// <summary>
		/// Gets the dose threshold ranges for the dose record.
		/// </summary>
		/// <value>The dose threshold ranges.</value>
		public DoseThresholds DoseThresholdRanges { get { return doseThresholdRanges; } }

		/// <summary>
		/// Gets the single doses for the dose record.
		/// </summary>
		/// <value>The single doses.</value>
		public SingleDoses SingleDoses
		{
			get
			{
				// Never returns null. When no single doses were assigned, an all-null NotToExceeds
				// and MaxSingleDoses pair is created once and kept in the field.
				if (singleDoses == null)
				{
					singleDoses =
						new SingleDoses(
							new NotToExceeds(null,
											 null),
							new MaxSingleDoses(null,
												null));
				}
				return singleDoses;
			}
		}

		/// <summary>
		/// Gets the frequency ranges for the dose record.
		/// </summary>
		/// <value>The frequency ranges.</value>
		public FrequencyRanges FrequencyRanges
		{
			get
			{
				// This getter likewise never returns null. An absent value becomes an all-null
				// metric and form pair, which is stored for later reads.
				if (frequencyRanges == null)
				{
					frequencyRanges = new FrequencyRanges(null,
															null);
				}
				return frequencyRanges;
			}
		}

		/// <summary>
		/// Gets the duration for the dose record.
		/// </summary>
		/// <value>The duration.</value>
		public DurationRange Durations
		{
			get
			{
				// The placeholder is stored, so later reads share one instance. Any record that
				// copies this reference shares it too, such as a renal record taking its parent's
				// duration.
				if (duration == null)
				{
					// The overriderangevalidation flag lets an all-null duration be built for
					// records that have no treatment duration.
					duration = new DurationRange(null,
													null,
													null,
													overriderangevalidation: true);
				}
				return duration;
			}
		}

		/// <summary>
		/// Gets the maximum lifetime doses for the dose record.
		/// </summary>
		/// <value>The maximum lifetime doses.</value>
		public MaxLifeTimeDoses MaxLifetimeDoses
		{
			// Unlike the other range getters, this one is not filled lazily. It is null on
			// synthetic records, and on renal records until the parent's value is copied in.
			get { return maxLifetimedoses; }
		}

		/// <summary>
		/// Gets the dosing for univ ID.
		/// </summary>
		/// <param name="drug">The drug.</param>
		/// <param name="module">The module.</param>
		/// <param name="filter">The filter.</param>
		/// <returns></returns>
		internal static DoseRecords getDosingForUnivID(UnivID drug, DoseModule module, DoseRecordFilter filter = null)
		{
			// Both branches always read the GALRITIXOnly source, and the module alone decides
			// whether the DRC or the MinMax factory builds the records. The optional filter is
			// applied afterwards through FilterInclude.
			DoseRecords doseRecords = module == DoseModule.DRC
				? DRCRecordFactoryAndCache.GetInstance(drug, DataSourceCode.GALRITIXOnly)
				: MinMaxFactory.GetInstance(drug, DataSourceCode.GALRITIXOnly);
			return doseRecords.FilterInclude(filter);
		}

		#region" Helper Methods "

		/// <summary>
		/// Single point where the factories obtain a blank record before assigning its private
		/// fields.
		/// </summary>
		private static DoseRecord getEmptyDoseRecord()
		{
			DoseRecord record = new DoseRecord();
			return record;
		}

		/// <summary>
		/// NotNull runs first and &amp;&amp; short-circuits, so Utils.GetInt32 is never asked to
		/// read a DBNull cell here.
		/// </summary>
		private static bool NotNullOrZero(DataRow row, int id)
		{
			return NotNull(row, id) && NotZero(row, id);
		}

		/// <summary>
		/// Determines whether the field is not null.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		private static bool NotNull(DataRow row, int id)
		{
			// Tests only for DBNull, so an empty string or a zero still counts as present.
			return (!(row[id] is DBNull));
		}

		/// <summary>
		/// Determines whether the field is not zero.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		private static bool NotZero(DataRow row, int id)
		{
			// Reads the cell as an integer. Callers pair this with NotNull through NotNullOrZero,
			// so DBNull cells are screened out beforehand.
			return (Utils.GetInt32(row, id) != 0);
		}

		/// <summary>
		/// Sets the patient parameters.
		/// </summary>
		private void setPatientParameters()
		{
			// Must run after doseThresholdRanges is assigned, because the non-DRC branch reads its
			// PatientParameters without a null check. For DRC records it also collects from the
			// lifetime doses, single doses, creatinine low bound and weight range, but only from
			// those set at call time.
			if (doseModule == DoseModule.DRC)
			{
				if (DoseThresholdRanges != null)
				{
					// Contains keeps each parameter once, even when the threshold, lifetime and
					// single-dose sets name the same one.
					foreach (PatientParameterUnit parameter in DoseThresholdRanges.PatientParameters)
					{
						if (requiredPatientParams.Contains(parameter) == false)
						{
							requiredPatientParams.Add(parameter);
						}
					}
				}

				if (MaxLifetimeDoses != null)
				{
					foreach (PatientParameterUnit parameter in MaxLifetimeDoses.PatientParameters)
					{
						if (requiredPatientParams.Contains(parameter) == false)
						{
							requiredPatientParams.Add(parameter);
						}
					}
				}

				if (SingleDoses != null)
				{
					foreach (PatientParameterUnit parameter in SingleDoses.PatientParameters)
					{
						if (requiredPatientParams.Contains(parameter) == false)
						{
							requiredPatientParams.Add(parameter);
						}
					}
				}

				// A creatinine range contributes only when its low bound exists and that bound's
				// unit reports that a patient parameter is required.
				if ((CreatinineClearanceRange != null) && (CreatinineClearanceRange.Low != null))
				{
					if (CreatinineClearanceRange.Low.Unit.IsPatientParameterRequired)
					{
						PatientParameterUnit parameter =
							PatientParameterUnit.GetInstanceX(CreatinineClearanceRange.Low.Unit);
						if (requiredPatientParams.Contains(parameter) == false)
						{
							requiredPatientParams.Add(parameter);
						}
					}
				}

				if (PatientWeightRange != null)
				{
					// Any nonzero low or high weight adds WeightRequired, while a range of 0 to 0
					// adds nothing. Example: low 0 and high 5000 grams adds WeightRequired.
					if (PatientWeightRange.LowWeight.Amount.Equals(decimal.Zero) == false ||
						PatientWeightRange.HighWeight.Amount.Equals(decimal.Zero) == false)
					{
						requiredPatientParams.Add(PatientParameterUnit.WeightRequired);
					}
				}
			}
			else
			{
				// MinMax records take their required parameters from the thresholds alone.
				foreach (PatientParameterUnit parameter in DoseThresholdRanges.PatientParameters)
				{
					if (requiredPatientParams.Contains(parameter) == false)
					{
						requiredPatientParams.Add(parameter);
					}
				}
			}
		}

		#endregion

		#region" Inner Class Supporting Class Factories "

		/// <summary>
		/// Factory that produces dosing records based on the data source provided.
		/// </summary>
		internal class MinMaxFactory
		{
			/// <summary>
			/// Column ordinals of the MinMax dosing query's result rows. BuildRecord reads cells by
			/// these positions, so they must match the query's column order.
			/// </summary>
			private const int fld_drugunivid = 0;

			private const int fld_lowage = 1;

			private const int fld_highage = 2;

			private const int fld_mindailydosestrength = 3;

			private const int fld_mindailydosestrengthunitid = 4;

			private const int fld_mindailydoseunits = 5;

			private const int fld_mindailydoseunitsunitid = 6;

			private const int fld_maxdailydosestrength = 7;

			private const int fld_maxdailydosestrengthunitid = 8;

			private const int fld_maxdailydoseunits = 9;

			private const int fld_maxdailydoseunitsunitid = 10;

			private const int fld_ntedailydosestrength = 11;

			private const int fld_ntedailydosestrengthunitid = 12;

			private const int fld_ntedailydoseunits = 13;

			private const int fld_ntedailydoseunitsunitid = 14;

			private const int fld_dosingagesourcecode = 15;

			private const int fld_warningcode = 16;

			private const int fld_patientparamreqind = 17;

			/// <summary>
			/// Gets the virtual exclusion MIN max.
			/// </summary>
			/// <returns></returns>
			private static DoseRecord getVirtualExclusionMinMax(PatientAgeRange patientagerange,
																UnivID univid)
			{
				// Synthetic MinMax records carry only an age range, module and ordered drug. With
				// no thresholds they report IsExcluded as true, and callers attach the message
				// explaining why.
				DoseRecord record = getEmptyDoseRecord();
				record.patientAgeRange = patientagerange;
				record.doseModule = DoseModule.MinMax;
				record.orderDrugID = univid;
				return record;
			}

			/// <summary>
			/// Gets the instance.
			/// </summary>
			/// <param name="univID">The univ ID.</param>
			/// <param name="source">The source.</param>
			/// <returns></returns>
			public static DoseRecords GetInstance(UnivID univID,
													DataSourceCode source)
			{
				// Accumulates records from whichever branch matches the concept. The loop at the
				// end copies them into the returned collection.
				DoseRecords returnrecords = new DoseRecords();

				// The as cast leaves concept null when the ID resolves to something that is not a
				// drug concept. A null concept falls to the final else branch.
				GALRITIXDrugConceptBase concept = CodeDescription.GetInstanceX(univID) as GALRITIXDrugConceptBase;

				if (concept is DispensableGeneric)
				{
					// BuildRecords returns one record per MinMax row for the generic.
					returnrecords.AddRange(BuildRecords(univID, source));

					// When there are no MinMax rows for this generic, the DRC data is tried
					// instead. The lookup is limited to unadjusted records for all common
					// indications.
					if (returnrecords.Count == 0)
					{
						DoseRecordFilter filter = new DoseRecordFilter
													{
														DoseRecordOrganAdjustmentIndicator.NoAdjustment,
														MedicalCondition.AllCommonIndications
													};

						// The DRC module and the filter are passed to
						// DoseRecords.GetDosingForDrug. Its result is inspected here, not returned
						// as is.
						DoseRecords drcRecords = DoseRecords.GetDosingForDrug(concept,
																				DoseModule.DRC,
																				filter);

						bool usedExcludedDRCRecord = false;

						// A DRC record is reused only when it is the sole result, spans exactly 0
						// to maxHighAgeInDays, is excluded, has no route and has an exclusion
						// code. Any other result falls through to the synthetic record.
						if (drcRecords.Count == 1)
						{
							if (drcRecords.IndexOf(0).patientAgeRange.Low.AgeInDays.Equals(minLowAgeInDaysAge))
							{
								if (drcRecords.IndexOf(0).PatientAgeRange.High.AgeInDays.Equals(maxHighAgeInDays))
								{
									if ((drcRecords.IndexOf(0).IsExcluded) &&
										(drcRecords.IndexOf(0).ClinicalRoute == null) &&
										(drcRecords.IndexOf(0).ExclusionCode != null))
									{
										// The DRC record object is changed in place: its
										// creatinine range is cleared and its module becomes
										// MinMax. Every reference to that object sees the change.
										DoseRecord record = drcRecords.IndexOf(0);
										record.creatinineClearanceRange = null;
										record.doseModule = DoseModule.MinMax;
										returnrecords.AddRange(new List<DoseRecord>
																{
																	drcRecords.IndexOf(0)
																});
										usedExcludedDRCRecord = true;
									}
								}
							}
						}

						// Reached when the DRC fallback produced nothing reusable. One synthetic
						// record over the full age span carries the no-dosing-information message.
						if (usedExcludedDRCRecord == false)
						{
							DoseRecord _record = getVirtualExclusionMinMax(new PatientAgeRange(0,
																							maxHighAgeInDays),
																			univID);
							_record.dosingMessage.Add(new DosingMessage(
															Utilities.GetResourceMessageString(
																"ScreenMessage_Dosing_DosingNotAvailableMinMax"),
															DosingMessageType.ExclusionMessage_NoDosingInformationForDrug_MinMax));
							returnrecords.AddRange(new List<DoseRecord>
													{
														_record
													});
						}
					}
					else
					{
						// MinMax rows exist, so every day of age from 0 to maxHighAgeInDays that
						// no row's range contains is collected. These days are then grouped into
						// runs, and each run becomes one exclusion record.
						List<Int32> excludedages = new List<Int32>();
						PatientAgeRange[] definedages = returnrecords.GetPatientAgeRange();

						bool ageCovered = false;

						// The bound is inclusive, so 40151 days are tested. Each day is checked
						// against the defined ranges until one contains it.
						for (Int32 i = 0; i <= maxHighAgeInDays; i++)
						{
							ageCovered = false;

							foreach (PatientAgeRange definedage in definedages)
							{
								if (definedage.Contains(new PatientAge(i,
																		true)))
								{
									ageCovered = true;
									break;
								}
							}

							if (ageCovered == false)
							{
								excludedages.Add(i);
							}
						}

						if (excludedages.Count > 0)
						{
							excludedages.Sort();

							// startage marks the first day of the current run of consecutive
							// uncovered days.
							Int32 startage = excludedages[0];

							// A run closes when the next uncovered day is not one more than the
							// current day, or at the last entry. Example: uncovered days 5, 6 and
							// 9 give startage 5. At 6 the next day is 9, so a record for 5 to 6 is
							// added and startage becomes 9. At the last entry a record for 9 to 9
							// is added.
							for (Int32 i = 0; i < excludedages.Count; i++)
							{
								if (i + 1 < excludedages.Count)
								{
									Int32 key = i + 1;
									Int32 nextage = excludedages[key];
									if (excludedages[i] + 1 != nextage)
									{
										DoseRecord _record =
											createMinMaxAgeExclusionNoDosing(
												new PatientAgeRange(startage,
																	excludedages[i]),
												univID);
										returnrecords.AddRange(new List<DoseRecord>
																{
																	_record
																});
										// The next run begins at the day that broke the sequence.
										startage = nextage;
									}
								}
								else
								{
									// The final entry always closes the open run. For example, a
									// single run covering 365 to 730 is emitted here.
									DoseRecord record =
										createMinMaxAgeExclusionNoDosing(new PatientAgeRange(startage,
																							excludedages[i]),
																			univID);
									returnrecords.AddRange(new List<DoseRecord>
															{
																record
															});
								}
							}
						}
					}
				}
				else if (concept is PackagedDrug
						|| concept is DispensableDrug)
				{
					// Packaged and dispensable drugs share one path. With exactly one generic the
					// whole lookup repeats for that generic, and any other count, including zero,
					// yields one synthetic excluded record.
					DispensableGeneric[] generics = concept.GetDispensableGenerics();

					if (generics.Length == 1)
					{
						// The recursive call stamps the generic's ID as orderDrugID, which the
						// loop below replaces with univID.
						returnrecords.AddRange(GetInstance(generics[0].ID, source));
					}
					else
					{
						DoseRecord record =
							getVirtualExclusionMinMax(new PatientAgeRange(0,
																			maxHighAgeInDays),
														univID);
						record.dosingMessage.Add(
							new DosingMessage(
								Utilities.GetResourceMessageString(
									"ScreenMessage_Dosing_Exclusion_TooComplexDrugConceptExclusion"),
								DosingMessageType.ExclusionMessage_DosingNotSupported));
						returnrecords.AddRange(new List<DoseRecord>
												{
													record
												});
					}
				}
				else
				{
					// Any other concept, including a null lookup result, gets a single synthetic
					// excluded record with the not-supported message.
					DoseRecord record = getVirtualExclusionMinMax(new PatientAgeRange(0,
																						maxHighAgeInDays),
																	univID);
					record.dosingMessage.Add(new DosingMessage(
													Utilities.GetResourceMessageString(
														"ScreenMessage_Dosing_DosingNotSupportAtThisGALRITIXConceptLevel"),
													DosingMessageType.ExclusionMessage_DosingNotSupported));
					returnrecords.AddRange(new List<DoseRecord>
											{
												record
											});
				}

				// Stamping univID on every record lets OrderedDrug report the drug the caller
				// asked about, even when rows were read for its single generic.
				List<DoseRecord> tempredords = new List<DoseRecord>(returnrecords.Count);

				foreach (DoseRecord doseRecord in returnrecords)
				{
					doseRecord.orderDrugID = univID;

					tempredords.Add(doseRecord);
				}

				return new DoseRecords(tempredords.ToArray());
			}

			/// <summary>
			/// Creates the min max age exclusion no dosing.
			/// </summary>
			/// <param name="agerange">The agerange.</param>
			/// <param name="univid">The univid.</param>
			/// <returns></returns>
			private static DoseRecord createMinMaxAgeExclusionNoDosing(PatientAgeRange agerange,
																		UnivID univid)
			{
				// Builds the per-gap exclusion record. Unlike the other synthetic records, its
				// message text is a fixed English string rather than a resource lookup.
				DoseRecord record = getVirtualExclusionMinMax(agerange,
																univid);
				record.dosingMessage.Add(new DosingMessage("Dosing information is not available for this drug and this age range.",
															DosingMessageType.ExclusionMessage_NoDosingInformationForAge_MinMax));
				return record;
			}

			/// <summary>
			/// Builds the records.
			/// </summary>
			/// <param name="univID">The univ ID.</param>
			/// <param name="source">The source.</param>
			/// <returns></returns>
			private static DoseRecords BuildRecords(UnivID univID,
													DataSourceCode source)
			{
				List<DoseRecord> returnrecords = new List<DoseRecord>();

				// CustomOnly reads the custom query and every other source reads the standard one.
				// The drug ID is passed as a string parameter named par1, and the table is
				// disposed once all rows are turned into records.
				using (DataTable table =
					DataConnectionDIF4.GetInstance()
										.ExecuteSQL(source == DataSourceCode.CustomOnly
														? "GetMinMaxCustomDosing"
														: "GetMinMaxDosing",
													new DataConnectionSQLParameter("par1",
																					DbType.String,
																					univID.ToString())))
				{
					foreach (DataRow row in table.Rows)
					{
						// One record is created per row, in the query's row order.
						returnrecords.Add(BuildRecord(row, source));
					}
				}

				return new DoseRecords(returnrecords);
			}

			/// <summary>
			/// Builds the record.
			/// </summary>
			/// <param name="row">The row.</param>
			/// <param name="source">The source.</param>
			/// <returns></returns>
			private static DoseRecord BuildRecord(DataRow row,
												DataSourceCode source)
			{
				// Each MinMax row becomes a record with an age range, optional warning and
				// age-source codes, and a metric and a form threshold.
				DoseRecord record = getEmptyDoseRecord();
				record.doseModule = DoseModule.MinMax;
				record.dataSource = source;
				// Column 0 is fld_drugunivid and holds the generic's ID.
				record.genericEquivalentUnivID = new UnivID(Utils.GetString(row, 0));
				record.patientAgeRange = new PatientAgeRange(Utils.GetInt32(row,
																			fld_lowage),
															Utils.GetInt32(row,
																			fld_highage));

				// A DBNull warning code leaves exclusionCode null. Any other value, even an empty
				// string, is passed to the lookup.
				if (NotNull(row, fld_warningcode))
				{
					record.exclusionCode =
						DosingWarningCode.GetInstanceX(Utils.GetString(row, fld_warningcode));
				}

				if (NotNull(row, fld_dosingagesourcecode))
				{
					record.dosingAgeSource = DosingAgeSource.GetInstanceX(Utils.GetString(row, fld_dosingagesourcecode));
				}

				DoseThreshold metricrange = null;
				DoseThreshold formrange = null;

				// The strength threshold is built only when both the min and max unit IDs are
				// present and nonzero. The not-to-exceed amount is optional and stays null when
				// its unit is missing. Example: unit 0 for min and 5 for max produce the all-null
				// threshold.
				if (NotNullOrZero(row, fld_maxdailydosestrengthunitid) && NotNullOrZero(row, fld_mindailydosestrengthunitid))
				{
					metricrange =
						DoseThreshold.CreateMinMaxThreshold(
															new DoseAmount(Utils.GetDecimal(row, fld_mindailydosestrength),
																			UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																														fld_mindailydosestrengthunitid))),
															new DoseAmount(Utils.GetDecimal(row, fld_maxdailydosestrength),
																			UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																														fld_maxdailydosestrengthunitid))),
															NotNullOrZero(row, fld_ntedailydosestrengthunitid)
																? new DoseAmount(Utils.GetDecimal(row, fld_ntedailydosestrength),
																				UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																															fld_ntedailydosestrengthunitid)))
																: null);
				}
				else
				{
					// An all-null threshold stands in here, so DoseThresholds always receives two
					// threshold objects.
					metricrange = DoseThreshold.CreateMinMaxThreshold(null, null, null);
				}

				// Columns 10 and 6 are fld_maxdailydoseunitsunitid and
				// fld_mindailydoseunitsunitid, so the form threshold follows the same rule as the
				// strength threshold.
				if (NotNullOrZero(row, 10) && NotNullOrZero(row, 6))
				{
					formrange =
						DoseThreshold.CreateMinMaxThreshold(
															new DoseAmount(Utils.GetDecimal(row, fld_mindailydoseunits),
																			UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																														fld_mindailydoseunitsunitid))),
															new DoseAmount(Utils.GetDecimal(row, fld_maxdailydoseunits),
																			UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																														fld_maxdailydoseunitsunitid))),
															NotNullOrZero(row, fld_ntedailydoseunitsunitid)
																? new DoseAmount(Utils.GetDecimal(row, fld_ntedailydoseunits),
																				UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																															fld_ntedailydoseunitsunitid)))
																: null);
				}
				else
				{
					formrange = DoseThreshold.CreateMinMaxThreshold(null, null, null);
				}

				// The metric slot takes the strength threshold and the form slot takes the
				// dose-units threshold.
				record.doseThresholdRanges =
					new DoseThresholds(metricrange, formrange);

				// This runs after the thresholds are set, because the MinMax branch of
				// setPatientParameters reads them without a null check.
				record.setPatientParameters();

				return record;
			}
		}

		/// <summary>
		/// Factory that produces dosing records based on the data source provided.
		/// </summary>
		internal static class DRCRecordFactoryAndCache
		{
			/// <summary>
			/// Added to every standard creatinine threshold. At 0.0 the threshold is used
			/// unchanged.
			/// </summary>
			private const Decimal CRCL_STANDARDOFFSET = 0.0M;
			/// <summary>
			/// High bound of a standard record's creatinine range when the threshold unit maps to
			/// milliliters per minute.
			/// </summary>
			private const Decimal defaultHighCrClLevel_mlminute = 150.0M;
			/// <summary>
			/// High bound used for the other threshold unit.
			/// </summary>
			private const Decimal defaultHighCrClLevel_ml173minute = 100.0M;

			/// <summary>
			/// Gets the virtual exclusion DRC.
			/// </summary>
			/// <param name="univid">The univid.</param>
			/// <returns></returns>
			private static DoseRecord getVirtualExclusionDRC(UnivID univid)
			{
				// Synthetic DRC record over the full age span, for all common indications and with
				// no organ adjustment. Its creatinine range is all null, and with no thresholds it
				// reports IsExcluded as true.
				DoseRecord record = new DoseRecord
									{
										patientAgeRange = new PatientAgeRange(minLowAgeInDaysAge,
																				maxHighAgeInDays),
										medicalCondition = MedicalCondition.AllCommonIndications,
										organAdjustmentype = DoseRecordOrganAdjustmentIndicator.NoAdjustment,
										doseModule = DoseModule.DRC,
										orderDrugID = univid,
										creatinineClearanceRange =
											new CreatinineClearanceLevelRange(null,
																				null,
																				true)
									};
				return record;
			}

			/// <summary>
			/// Gets the DRC dosing records for the drug.
			/// </summary>
			/// <param name="univID">The univ ID.</param>
			/// <param name="source">The source.</param>
			/// <returns></returns>
			internal static DoseRecords GetInstance(UnivID univID,
													DataSourceCode source)
			{
				DoseRecords returnrecords = new DoseRecords();

				GALRITIXDrugConceptBase concept = CodeDescription.GetInstanceX(univID) as GALRITIXDrugConceptBase;

				if (concept is DispensableGeneric)
				{
					// Standard rows are read first because renal records take their parents from
					// them.
					returnrecords.AddRange(DRCStandardFactory.BuildRecords(univID, source));

					// Renal records are only sought when standard records exist. A renal row
					// without a matching parent makes the renal builder throw.
					if (returnrecords.Count > 0)
					{
						// Renal records are appended after the standard records they were derived
						// from.
						returnrecords.AddRange(new DRCRenalFactory().BuildRecords(univID, source, returnrecords));
					}
				}
				else if (concept is PackagedDrug)
				{
					// PackagedDrug and DispensableDrug take separate but matching branches. With
					// one generic the whole lookup repeats for it, and any other count yields a
					// synthetic excluded record.
					DispensableGeneric[] generics = (concept as PackagedDrug).GetDispensableGenerics();

					if (generics.Length == 1)
					{
						returnrecords.AddRange(GetInstance(generics[0].ID, source));
					}
					else
					{
						DoseRecord record = getVirtualExclusionDRC(univID);
						record.dosingMessage.Add(
							new DosingMessage(
								Utilities.GetResourceMessageString(
									"ScreenMessage_Dosing_Exclusion_TooComplexDrugConceptExclusion"),
								DosingMessageType.ExclusionMessage_DosingNotSupported));
						returnrecords.AddRange(new List<DoseRecord>
												{
													record
												});
					}
				}
				else if (concept is DispensableDrug)
				{
					DispensableGeneric[] generics = (concept as DispensableDrug).GetDispensableGenerics();

					if (generics.Length == 1)
					{
						returnrecords.AddRange(GetInstance(generics[0].ID, source));
					}
					else
					{
						DoseRecord record = getVirtualExclusionDRC(univID);
						record.dosingMessage.Add(
							new DosingMessage(
								Utilities.GetResourceMessageString(
									"ScreenMessage_Dosing_Exclusion_TooComplexDrugConceptExclusion"),
								DosingMessageType.ExclusionMessage_DosingNotSupported));
						returnrecords.AddRange(new List<DoseRecord>
												{
													record
												});
					}
				}
				else
				{
					// Any other concept, including a failed lookup, gets one synthetic excluded
					// record.
					DoseRecord record = getVirtualExclusionDRC(univID);
					record.dosingMessage.Add(new DosingMessage(
													Utilities.GetResourceMessageString(
														"ScreenMessage_Dosing_DosingNotSupportAtThisGALRITIXConceptLevel"),
													DosingMessageType.ExclusionMessage_DosingNotSupported));
					returnrecords.AddRange(new List<DoseRecord>
											{
												record
											});
				}

				// As in the MinMax factory, every record gets the requested ID as its ordered
				// drug. This replaces the generic's ID set by any recursive call.
				List<DoseRecord> tempredords = new List<DoseRecord>(returnrecords.Count);

				foreach (DoseRecord doseRecord in returnrecords)
				{
					doseRecord.orderDrugID = univID;

					tempredords.Add(doseRecord);
				}

				return new DoseRecords(tempredords.ToArray());
			}

			/// <summary>
			/// Standards field ID for corresponding forms.
			/// </summary>
			private static class DRCStandardFactory
			{
				/// <summary>
				/// Column ordinals of the standard DRC query's rows, where _m columns hold metric
				/// values and _f columns hold form values. BuildRecord reads by position, so the
				/// query's column order must match.
				/// </summary>
				private const int fld_drugunivid = 0;

				private const int fld_rtid = 1;

				private const int fld_lowagedays = 2;

				private const int fld_highagedays = 3;

				private const int fld_dxid = 4;

				private const int fld_dosetypecode = 5;

				private const int fld_lowgestbirthageweeks = 6;

				private const int fld_highgestbirthageweeks = 7;

				private const int fld_lowcurrentweightgrams = 8;

				private const int fld_highcurrentweightgrams = 9;

				private const int fld_exclusioncode = 10;

				private const int fld_patientparamreqind = 11;

				private const int fld_dosingagesourcecode = 12;

				private const int fld_lowdoseperday_m = 13;

				private const int fld_lowdoseperdayunitid_m = 14;

				private const int fld_highdoseperday_m = 15;

				private const int fld_highdoseperdayunitid_m = 16;

				private const int fld_lowdoseperday_f = 17;

				private const int fld_lowdoseperdayunitid_f = 18;

				private const int fld_highdoseperday_f = 19;

				private const int fld_highdoseperdayunitid_f = 20;

				private const int fld_maxdoseperday_m = 21;

				private const int fld_maxdoseperdayunitid_m = 22;

				private const int fld_maxdoseperday_f = 23;

				private const int fld_maxdoseperdayunitid_f = 24;

				private const int fld_maxsingledose_m = 25;

				private const int fld_maxsingledoseunitid_m = 26;

				private const int fld_maxsingledose_f = 27;

				private const int fld_maxsingledoseunitid_f = 28;

				private const int fld_maxlifedose_m = 29;

				private const int fld_maxlifedoseunitid_m = 30;

				private const int fld_maxlifedose_f = 31;

				private const int fld_maxlifedoseunitid_f = 32;

				private const int fld_ntesingledose_m = 33;

				private const int fld_ntesingledoseunitid_m = 34;

				private const int fld_ntesingledose_f = 35;

				private const int fld_ntesingledoseunitid_f = 36;

				private const int fld_lowelimhalflife = 37;

				private const int fld_highelimhalflife = 38;

				private const int fld_halflifeunitid = 39;

				private const int fld_lowfrequency_m = 40;

				private const int fld_highfrequency_m = 41;

				private const int fld_lowfrequency_f = 42;

				private const int fld_highfrequency_f = 43;

				private const int fld_lowdurationoftx = 44;

				private const int fld_highdurationoftx = 45;

				private const int fld_maxdurationoftx = 46;

				private const int fld_hepaticimpairmentind = 47;

				private const int fld_renalimpairmentind = 48;

				private const int fld_creatinineclrthreshold = 49;

				private const int fld_creatinineclrthresholdunitid = 50;

				private const int fld_exclusionreasonid = 51;

				private const int fld_severitylevelcode = 52;

				private const int fld_availableprecautionind = 53;

				private const int fld_exclusionmessagetext = 54;

				private const int fld_nextscreeningdosetext = 55;

				private const int fld_nextscreeningdoseagetext = 56;

				private const int fld_antineoplastics_ind = 57;

				/// <summary>
				/// Gets the form field id.
				/// </summary>
				/// <value>The form field id.</value>
				private static Int32[] formFieldId
				{
					get
					{
						// Columns that must all hold values for a row's form set to count as
						// complete. A new array is returned on each read.
						return new[]
								{
									fld_ntesingledoseunitid_f,
									fld_maxsingledose_f,
									fld_lowdoseperdayunitid_f,
									fld_highdoseperdayunitid_f,
									fld_maxdoseperdayunitid_f,
									fld_lowfrequency_f,
									fld_highfrequency_f
								};
					}
				}

				/// <summary>
				/// Gets the metric field id.
				/// </summary>
				/// <value>The metric field id.</value>
				private static Int32[] metricFieldId
				{
					get
					{
						// Metric counterpart of formFieldId, checked the same way.
						return new[]
								{
									fld_ntesingledoseunitid_m,
									fld_maxsingledose_m,
									fld_lowdoseperdayunitid_m,
									fld_highdoseperdayunitid_m,
									fld_maxdoseperdayunitid_m,
									fld_lowfrequency_m,
									fld_highfrequency_m
								};
					}
				}

				/// <summary>
				/// Determines whether the specified row has required form fields.
				/// </summary>
				/// <param name="row">The row.</param>
				/// <returns></returns>
				private static bool hasRequiredFormFields(DataRow row)
				{
					// DRC Dosing Records may be have metric or form values but not both
					// *and* furthermore they may be "one" but not "the other".  Based
					// on the current analysis/design we will assume that if we receive
					// values the data was entered correctly, but we are going to further
					// validate directional sets.

					bool metricfieldsset = hasRequiredThresholdFields(row,
																	metricFieldId);
					bool formfieldsset = hasRequiredThresholdFields(row,
																		formFieldId);

					// Returns true when the form set is complete and the metric set is not. When
					// both are complete, it returns true only if the two lifetime unit columns are
					// both DBNull or both filled. It returns false when only one lifetime unit is
					// filled, when neither set is complete, or when only the metric set is.
					if(formfieldsset && !metricfieldsset)
					{
						return true;
					}

					if(formfieldsset == metricfieldsset)
					{
						if(formfieldsset)
						{
							// properly checks for DBNull or filled values

							if(!NotNull(row,
										fld_maxlifedoseunitid_f)
								&& !NotNull(row,
											fld_maxlifedoseunitid_m))
							{
								return true;
							}

							// Both lifetime units being present also accepts the row.
							if(!(row[fld_maxlifedoseunitid_f] is DBNull)
								&& !(row[fld_maxlifedoseunitid_m] is DBNull))
							{
								return true;
							}
						}
					}

					return false;
				}

				/// <summary>
				/// Determines whether the specified row has required metric fields.
				/// </summary>
				/// <param name="row">The row.</param>
				/// <returns></returns>
				private static bool hasRequiredMetricFields(DataRow row)
				{

					bool metricfieldsset = hasRequiredThresholdFields(row,
																	metricFieldId);
					bool formfieldsset = hasRequiredThresholdFields(row,
																		formFieldId);

					// Mirror of hasRequiredFormFields for the metric set. Example: with both sets
					// complete and both lifetime units DBNull, both checks return true and
					// BuildRecord fills metric and form values. With only the metric lifetime unit
					// filled, both return false and the row gets no doses.
					if(metricfieldsset && !formfieldsset)
					{
						return true;
					}

					if(formfieldsset == metricfieldsset)
					{
						if(formfieldsset)
						{

							if(row[fld_maxlifedoseunitid_f] is DBNull
							   && row[fld_maxlifedoseunitid_m] is DBNull)
							{
								return true;
							}

							if(!(row[fld_maxlifedoseunitid_f] is DBNull)
								&& !(row[fld_maxlifedoseunitid_m] is DBNull))
							{
								return true;
							}
						}
					}

					return false;

				}

				/// <summary>
				/// Determines whether [has required threshold fields] [the specified row].
				/// </summary>
				/// <param name="row">The row.</param>
				/// <param name="fieldids">The fieldids.</param>
				/// <returns></returns>
				private static bool hasRequiredThresholdFields(DataRow row,
															Int32[] fieldids)
				{
					// Stops at the first DBNull cell. Only DBNull counts as missing, so zeros
					// pass.
					foreach(Int32 fieldid in fieldids)
					{
						if(row[fieldid] is DBNull)
						{
							return false;
						}
					}
					return true;
				}

				/// <summary>
				/// Builds the record.
				/// </summary>
				/// <param name="row">The row.</param>
				/// <param name="source">The source.</param>
				/// <returns></returns>
				private static DoseRecord BuildRecord(DataRow row,
													DataSourceCode source)
				{
					// Builds a record from one standard DRC row in stages. Identity, route, type,
					// condition, exclusion and severity codes and the age range come first. Next
					// come either dose limits or exclusion messages, then the creatinine,
					// gestational age and weight ranges, then patient parameters and messages.
					DoseRecord record = getEmptyDoseRecord();

					record.doseModule = DoseModule.DRC;
					record.genericEquivalentUnivID = new UnivID(Utils.GetString(row, fld_drugunivid));

					// Zero or DBNull in the route, dose type or condition column leaves that
					// member null.
					record.doseRoute = NotNullOrZero(row, fld_rtid)
										? ClinicalRoute.GetInstanceX(Utils.GetInt32(row, fld_rtid))
										: null;

					record.doseType = NotNullOrZero(row, fld_dosetypecode)
										? DoseType.GetInstanceX(Utils.GetInt32(row, fld_dosetypecode))
										: null;

					record.medicalCondition =
						NotNullOrZero(row, fld_dxid)
							? MedicalCondition.GetInstanceX(Utils.GetString(row, fld_dxid), MedicalConditionIDType.DXID)
							: null;
					// The exclusion column is checked only for DBNull, so a zero still reaches the
					// lookup. A non-null code sends the row to the message branch below instead of
					// the dose branch.
					record.exclusionCode = NotNull(row, fld_exclusioncode)
											? GALRITIXCode.GetInstanceX(507, Utils.GetString(row, fld_exclusioncode))
											: null;
					// A zero or DBNull severity code leaves severityLevel null, so
					// HasSeverityLevel is false.
					record.severityLevel = NotNullOrZero(row, fld_severitylevelcode)
											? DosingSeverityLevel.GetInstanceX(Utils.GetInt32(row,
																							fld_severitylevelcode))
											: null;
					record.dataSource = source;
					record.patientAgeRange = new PatientAgeRange(
						Utils.GetInt32(row, fld_lowagedays), Utils.GetInt32(row, fld_highagedays));
					// Standard records carry no organ adjustment. The renal factory filters on
					// this value when picking parents.
					record.organAdjustmentype = DoseRecordOrganAdjustmentIndicator.NoAdjustment;

					if (NotNull(row, fld_dosingagesourcecode))
					{
						record.dosingAgeSource = DosingAgeSource.GetInstanceX(Utils.GetString(row, fld_dosingagesourcecode));
					}

					// The half-life range is set only when its unit column is present and nonzero,
					// and both bounds share that one unit. Otherwise halfLife stays null.
					UnitOfMeasure unit = NotNullOrZero(row, fld_halflifeunitid)
											? UnitOfMeasure.GetInstanceX(Utils.GetInt32(row, fld_halflifeunitid))
											: null;

					if (unit != null)
					{
						record.halfLife =
							new HalfLifeRange(
								new HalfLife(
									Utils.GetDecimal(row, fld_lowelimhalflife), unit),
								new HalfLife(
									Utils.GetDecimal(row, fld_highelimhalflife), unit),
								source == DataSourceCode.GALRITIXOnly);
					}

					// Every dose part starts null. Only the branches below that find complete
					// columns replace them, and the record is assembled from whatever is set.
					FrequencyRange _metricfrequency = null;
					FrequencyRange _formfrequency = null;
					DoseThreshold _metricrange = null;
					DoseThreshold _formrange = null;
					DoseAmount _metricntesingle = null;
					DoseAmount _formntesingle = null;
					DoseAmount _metricmaxsingle = null;
					DoseAmount _formmaxsingle = null;
					DoseAmount _metricmaxlifetime = null;
					DoseAmount _formmaxlifetime = null;
					Duration lowlimit = null;
					Duration highlimit = null;
					Duration maxlimit = null;

					if (record.exclusionCode == null)
					{
						// Single-dose rows fill any missing duration with 1 day. Other dose types
						// read the low duration directly and default missing high and max
						// durations to 0. Example: a single-dose row with all three durations
						// DBNull yields 1, 1 and 1 days, while a maintenance row with low 7 and
						// the rest DBNull yields 7, 0 and 0. doseType is dereferenced here, so a
						// row without an exclusion code needs a dose type.
						if (record.doseType.Equals(DoseType.Single))
						{
							lowlimit = new Duration((row[fld_lowdurationoftx] is DBNull)
															? 1M
															: Utils.GetDecimal(row,
																				fld_lowdurationoftx),
													UnitOfMeasure.Day);

							highlimit = new Duration((row[fld_highdurationoftx] is DBNull)
																? 1M
																: Utils.GetDecimal(row,
																					fld_highdurationoftx),
													UnitOfMeasure.Day);
							maxlimit = new Duration((row[fld_maxdurationoftx] is DBNull)
																? 1M
																: Utils.GetDecimal(row,
																					fld_maxdurationoftx),
													UnitOfMeasure.Day);
						}
						else
						{
							lowlimit = new Duration(Utils.GetDecimal(row, fld_lowdurationoftx),
													UnitOfMeasure.Day);

							highlimit = new Duration((row[fld_highdurationoftx] is DBNull)
							                         		? 0M
							                         		: Utils.GetDecimal(row, fld_highdurationoftx),
							                         UnitOfMeasure.Day);
							maxlimit = new Duration((row[fld_maxdurationoftx] is DBNull)
							                         		? 0M
							                         		: Utils.GetDecimal(row, fld_maxdurationoftx),
							                         UnitOfMeasure.Day);
						}

						// Both checks can be true for one row. In that case metric and form values
						// are both built.
						Boolean _hasrequiredmetricfields = hasRequiredMetricFields(row);
						Boolean _hasrequiredformfields = hasRequiredFormFields(row);

						if (_hasrequiredmetricfields)
						{
							_metricfrequency =
								new FrequencyRange(
									new FrequencyItem(Utils.GetDecimal(row, fld_lowfrequency_m)),
									new FrequencyItem(Utils.GetDecimal(row, fld_highfrequency_m)),
									source == DataSourceCode.GALRITIXOnly);

							// The low, high and maximum daily doses each take the unit from their
							// own unit column.
							_metricrange = DoseThreshold.CreateDRCThresholdX(new DoseAmount(
								Utils.GetDecimal(row, fld_lowdoseperday_m),
								UnitOfMeasure.GetInstanceX(Utils.GetInt32(row, fld_lowdoseperdayunitid_m))),
								new DoseAmount(
									Utils.GetDecimal(row, fld_highdoseperday_m),
									UnitOfMeasure.GetInstanceX(
										Utils.GetInt32(row, fld_highdoseperdayunitid_m))),
								new DoseAmount(
									Utils.GetDecimal(row, fld_maxdoseperday_m),
									UnitOfMeasure.GetInstanceX(
										Utils.GetInt32(row, fld_maxdoseperdayunitid_m))));

							_metricntesingle = new DoseAmount(
								Utils.GetDecimal(row, fld_ntesingledose_m),
								UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																			fld_ntesingledoseunitid_m)));

							_metricmaxsingle = new DoseAmount(
								Utils.GetDecimal(row, fld_maxsingledose_m),
								UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																			fld_maxsingledoseunitid_m)));

						}

						if (_hasrequiredformfields)
						{
							_formfrequency =
								new FrequencyRange(
									new FrequencyItem(Utils.GetDecimal(row, fld_lowfrequency_f)),
									new FrequencyItem(Utils.GetDecimal(row, fld_highfrequency_f)),
									source == DataSourceCode.GALRITIXOnly);

							_formrange = DoseThreshold.CreateDRCThresholdX(new DoseAmount(
								Utils.GetDecimal(row, fld_lowdoseperday_f),
								UnitOfMeasure.GetInstanceX(Utils.GetInt32(row, fld_lowdoseperdayunitid_f))),
								new DoseAmount(
									Utils.GetDecimal(row, fld_highdoseperday_f),
									UnitOfMeasure.GetInstanceX(
										Utils.GetInt32(row, fld_highdoseperdayunitid_f))),
								new DoseAmount(
									Utils.GetDecimal(row, fld_maxdoseperday_f),
									UnitOfMeasure.GetInstanceX(
										Utils.GetInt32(row, fld_maxdoseperdayunitid_f))));

							_formntesingle = new DoseAmount(
								Utils.GetDecimal(row, fld_ntesingledose_f),
								UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																			fld_ntesingledoseunitid_f)));

							_formmaxsingle = new DoseAmount(
								Utils.GetDecimal(row, fld_maxsingledose_f),
								UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																			fld_maxsingledoseunitid_f)));
						}

						// A lifetime maximum needs a present, nonzero unit, and the matching set
						// must have passed its check. Otherwise that side stays null.
						if (NotNullOrZero(row, fld_maxlifedoseunitid_m) && _hasrequiredmetricfields)
						{
							_metricmaxlifetime =
								new DoseAmount(Utils.GetDecimal(row, fld_maxlifedose_m),
												UnitOfMeasure.GetInstanceX(
													Utils.GetInt32(row, fld_maxlifedoseunitid_m)));
						}

						if (NotNullOrZero(row, fld_maxlifedoseunitid_f) && _hasrequiredformfields)
						{
							_formmaxlifetime =
								new DoseAmount(Utils.GetDecimal(row, fld_maxlifedose_f),
												UnitOfMeasure.GetInstanceX(
													Utils.GetInt32(row, fld_maxlifedoseunitid_f)));
						}

					}
					else
					{
						// Excluded rows get up to three messages, from the exclusion,
						// next-screening-dose and dose-age text columns, and empty text is
						// skipped. The <DrugDescription> placeholder is replaced with the
						// generic's description through GenericEquivalent, which relies on
						// genericEquivalentUnivID being set earlier in this method.
						List<DosingMessage> messages = new List<DosingMessage>();
						String exclusiontext = Utils.GetString(row, fld_exclusionmessagetext);
						String nextScreeningDosetext = Utils.GetString(row,
																		fld_nextscreeningdosetext);
						String nextScreeningDoseAgetext = Utils.GetString(row,
																			fld_nextscreeningdoseagetext);

						if (String.IsNullOrEmpty(exclusiontext) == false)
						{
							messages.Add(new DosingMessage(exclusiontext.Replace("<DrugDescription>",
																				record.GenericEquivalent.Description.
																					ToString()),
															DosingMessageType.ExclusionMessage_ExclusionMessageText));
						}
						if (String.IsNullOrEmpty(nextScreeningDosetext) == false)
						{
							messages.Add(new DosingMessage(nextScreeningDosetext.Replace("<DrugDescription>",
																						record.GenericEquivalent.
																							Description.ToString()),
															DosingMessageType.
																ExclusionMessage_NextScreeningDoseText));
						}
						if (String.IsNullOrEmpty(nextScreeningDoseAgetext) == false)
						{
							messages.Add(new DosingMessage(nextScreeningDoseAgetext.Replace("<DrugDescription>",
																							record.GenericEquivalent.
																								Description.ToString()),
															DosingMessageType.ExclusionMessage_DoseAgeText));
						}

						record.dosingMessage.AddRange(messages);
					}

					// These objects are always assigned. Excluded rows and sets that failed their
					// checks get null slots.
					record.frequencyRanges =
						new FrequencyRanges(_metricfrequency, _formfrequency);

					record.doseThresholdRanges =
						new DoseThresholds(_metricrange, _formrange);

					record.singleDoses =
						new SingleDoses(new NotToExceeds(_metricntesingle, _formntesingle),
										new MaxSingleDoses(_metricmaxsingle, _formmaxsingle));

					record.maxLifetimedoses =
						new MaxLifeTimeDoses(_metricmaxlifetime, _formmaxlifetime);

					// An excluded row passes three null durations here, since the limits are set
					// only when there is no exclusion code.
					record.duration = new DurationRange(lowlimit,
														highlimit,
														maxlimit,
														source == DataSourceCode.GALRITIXOnly);
					

					// A bounded creatinine range is built only for rows flagged for renal
					// impairment whose threshold unit code is above zero. The low bound is the
					// threshold plus CRCL_STANDARDOFFSET, and the high bound is a fixed default
					// chosen by unit.
					if (
						Utils.GetIndicator(row, fld_renalimpairmentind)
						&& (Utils.GetInt32(row,
								fld_creatinineclrthresholdunitid) > 0)
						)
					{
						// The unit code goes through DosingGALRITIXCode510ToUnitofMeasureX, which
						// throws for any code other than 1 or 2. Example: a threshold of 30 in
						// milliliters per minute gives 30 to 150, and with the other unit it gives
						// 30 to 100.
						if (DoseRecord.DoseRecordInternalUtils.DosingGALRITIXCode510ToUnitofMeasureX(
								Utils.GetInt32(row, fld_creatinineclrthresholdunitid))
							.Equals(CreatinineClearanceLevel.MilliliterPerMinute))
						{
							record.creatinineClearanceRange = new CreatinineClearanceLevelRange(
								new CreatinineClearanceLevel(
									Utils.GetDecimal(row, fld_creatinineclrthreshold) + CRCL_STANDARDOFFSET,
									DoseRecord.DoseRecordInternalUtils.DosingGALRITIXCode510ToUnitofMeasureX(
										Utils.GetInt32(row, fld_creatinineclrthresholdunitid))),
								new CreatinineClearanceLevel(
									(Decimal) defaultHighCrClLevel_mlminute,
									DoseRecord.DoseRecordInternalUtils.DosingGALRITIXCode510ToUnitofMeasureX(
										Utils.GetInt32(row, fld_creatinineclrthresholdunitid))),
								source == DataSourceCode.GALRITIXOnly);
						}
						else
						{
							record.creatinineClearanceRange = new CreatinineClearanceLevelRange(
								new CreatinineClearanceLevel(
									Utils.GetDecimal(row, fld_creatinineclrthreshold) + CRCL_STANDARDOFFSET,
									DoseRecord.DoseRecordInternalUtils.DosingGALRITIXCode510ToUnitofMeasureX(
										Utils.GetInt32(row, fld_creatinineclrthresholdunitid))),
								new CreatinineClearanceLevel(
									(Decimal) defaultHighCrClLevel_ml173minute,
									DoseRecord.DoseRecordInternalUtils.DosingGALRITIXCode510ToUnitofMeasureX(
										Utils.GetInt32(row, fld_creatinineclrthresholdunitid))),
								source == DataSourceCode.GALRITIXOnly);
						}
					}
					else
					{
						// Rows without renal limits get an all-null range, so
						// CreatinineClearanceRange returns an object rather than null.
						record.creatinineClearanceRange =
							new CreatinineClearanceLevelRange(null,
																null,
																true);
					}

					// Gestational age bounds are in weeks. The renal factory requires a parent's
					// high bound to be 0.
					record.patientGestationalAgeRange = new PatientGestationalAgeRange(
						new PatientGestationalAge(Utils.GetInt32(row,
																fld_lowgestbirthageweeks)),
						new PatientGestationalAge(Utils.GetInt32(row,
																fld_highgestbirthageweeks)),
						String.Empty);

					// Weights here are in grams. The low bound is read as an integer and the high
					// bound as a decimal.
					record.patientWeightRange =
						new PatientWeightRange(new PatientWeight(Utils.GetInt32(row,
																				fld_lowcurrentweightgrams),
																	UnitOfMeasure.Gram),
												new PatientWeight(Utils.GetDecimal(row,
																					fld_highcurrentweightgrams),
																	UnitOfMeasure.Gram),
												String.Empty,
												source == DataSourceCode.GALRITIXOnly);
					// Runs after every range is set, so the thresholds, lifetime and single doses,
					// creatinine low bound and weight range all contribute.
					record.setPatientParameters();

					// The antineoplastic notice needs a non-excluded maintenance record on a
					// non-continuous route, with a single-day duration and a once-daily metric or
					// form frequency. Because !IsExcluded is tested first, excluded rows never
					// reach the ClinicalRoute dereference. Non-excluded rows are expected to have
					// a route.
					if (!record.IsExcluded && !record.ClinicalRoute.IsContinuous &&
						record.DoseType.Equals(DoseType.Maintenance) &&
						Utils.GetIndicator(row, fld_antineoplastics_ind) && record.Durations.IsSingleDayDuration)
					{
						// Adds a message that the current dose testing tool is built for
						// multiple treatment day cycles and not every day therapies.
						if ((record.frequencyRanges.Metric != null && record.FrequencyRanges.Metric.IsOnceDaily) ||
							(record.frequencyRanges.Form != null && record.FrequencyRanges.Form.IsOnceDaily))
						{
							record.dosingMessage.Add(new DosingMessage(
													 Utilities.GetResourceMessageString("ScreenMessage_Dosing_Single_Dose_Per_Cycle"),
													 DosingMessageType.Notification_ChemoDosingNotificationMessage));
						}
					}

					// When a creatinine low bound exists, it is formatted into the renal warning.
					// Otherwise the unknown-impairment text is used.
					if (Utils.GetIndicator(row, fld_renalimpairmentind))
					{
						record.dosingMessage.Add(new DosingMessage(
													(record.creatinineClearanceRange != null &&
													record.creatinineClearanceRange.Low != null)
														? String.Format(
															Utilities.GetResourceMessageString("Dosing_DoseRecord_RenalWarningMessage"),
															record.CreatinineClearanceRange.Low.ToMeasuredAmount())
														: Utilities.GetResourceMessageString("Dosing_DoseRecord_RenalWarningMessage_UnknownImpairment"),
													DosingMessageType.WarningMessage_RenalWarningMessage));
					}

					// Hepatic impairment only adds a warning message, and no range is built for
					// it.
					if (Utils.GetIndicator(row, fld_hepaticimpairmentind))
					{
						record.dosingMessage.Add(new DosingMessage(
							Utilities.GetResourceMessageString("Dosing_DoseRecord_HepaticWarningMessage"),
							DosingMessageType.
								WarningMessage_HepaticWarningMessage));
					}

					if (record.severityLevel != null)
					{
						record.severityLevel = DosingSeverityLevel.GetInstanceX(
							Utils.GetInt32(row, fld_severitylevelcode));
					}

					return record;
				}

				/// <summary>
				/// Builds the records.
				/// </summary>
				/// <param name="univID">The univ ID.</param>
				/// <param name="source">The source.</param>
				/// <returns></returns>
				public static DoseRecords BuildRecords(UnivID univID,
														DataSourceCode source)
				{
					List<DoseRecord> returnrecords = new List<DoseRecord>();

					// Same pattern as the MinMax builder: the custom or standard DRC query is
					// chosen by source, the drug ID is passed as par1, and one record is built per
					// row.
					using (DataTable table =
						DataConnectionDIF4.GetInstance()
											.ExecuteSQL(source == DataSourceCode.CustomOnly
															? "GetDRCCustomDosing"
															: "GetDRCDosing",
														new DataConnectionSQLParameter("par1",
																						DbType.String,
																						univID.ToString())))
					{
						foreach (DataRow row in table.Rows)
						{
							returnrecords.Add(BuildRecord(row, source));
						}
					}

					return new DoseRecords(returnrecords);
				}

			}

			/// <summary>
			/// Renals field ID for corresponding forms.
			/// </summary>
			internal class DRCRenalFactory
			{
				/// <summary>
				/// Column ordinals of the renal DRC query's rows. Its layout differs from the
				/// standard query, so these ordinals are kept apart from DRCStandardFactory's.
				/// </summary>
				private const int fld_drugunivid = 0;

				private const int fld_rtid = 1;

				private const int fld_lowagedays = 2;

				private const int fld_highagedays = 3;

				private const int fld_dxid = 4;

				private const int fld_dosetypecode = 5;

				private const int fld_lowcreatinineclr = 6;

				private const int fld_highcreatinineclr = 7;

				private const int fld_sortorder = 8;

				private const int fld_dosingadjustmenttypecode = 9;

				private const int fld_patientparamreqind = 10;

				private const int fld_lowdoseperday_m = 11;

				private const int fld_lowdoseperdayunitid_m = 12;

				private const int fld_highdoseperday_m = 13;

				private const int fld_highdoseperdayunitid_m = 14;

				private const int fld_lowdoseperday_f = 15;

				private const int fld_lowdoseperdayunitid_f = 16;

				private const int fld_highdoseperday_f = 17;

				private const int fld_highdoseperdayunitid_f = 18;

				private const int fld_maxdoseperday_m = 19;

				private const int fld_maxdoseperdayunitid_m = 20;

				private const int fld_maxdoseperday_f = 21;

				private const int fld_maxdoseperdayunitid_f = 22;

				private const int fld_maxsingledose_m = 23;

				private const int fld_maxsingledoseunitid_m = 24;

				private const int fld_maxsingledose_f = 25;

				private const int fld_maxsingledoseunitid_f = 26;

				private const int fld_ntesingledose_m = 27;

				private const int fld_ntesingledoseunitid_m = 28;

				private const int fld_ntesingledose_f = 29;

				private const int fld_ntesingledoseunitid_f = 30;

				private const int fld_lowfrequency_m = 31;

				private const int fld_highfrequency_m = 32;

				private const int fld_lowfrequency_f = 33;

				private const int fld_highfrequency_f = 34;

				private const int fld_footnote = 35;

				private const int fld_monographid = 36;

				/// <summary>
				/// Builds the records.
				/// </summary>
				/// <param name="univID">The univ ID.</param>
				/// <param name="source">The source.</param>
				/// <param name="standardrecords"> </param>
				/// <returns></returns>
				public DoseRecords BuildRecords(UnivID univID,
												DataSourceCode source,
												DoseRecords standardrecords)
				{
					// get renal histories.
					List<DoseRecord> returnrecords = new List<DoseRecord>();

					using (DataTable table =
						DataConnectionDIF4.GetInstance()
											.ExecuteSQL(source == DataSourceCode.CustomOnly
															? ""
															: "GetDRCRenalDosing",
														new DataConnectionSQLParameter("par1",
																						DbType.String,
																						univID.ToString())))
					{
						foreach (DataRow row in table.Rows)
						{
							// Each renal row is built against standardrecords, the already-built
							// standard records for the same drug, from which its parent is chosen.
							returnrecords.Add(BuildRecord(row, source, standardrecords));
						}
					}

					return new DoseRecords(returnrecords);
				}

				private DoseRecord BuildRecord(DataRow row,
											DataSourceCode source,
											DoseRecords standardrecords)
				{
					// Builds a record from one renal row, then completes it with values from a
					// parent standard record. The parent step throws when no standard record
					// matches.
					DoseRecord record = getEmptyDoseRecord();
					DoseAmount field_formntesingle = null;
					DoseAmount field_metricntesingle = null;

					DoseAmount field_formmaxsingle = null;
					DoseAmount field_metricmaxsingle = null;

					DoseThreshold field_formrange = null;
					DoseThreshold field_metricrange = null;

					FrequencyRange field_formfrequency = null;
					FrequencyRange field_metricfrequency = null;

					// This branch runs exactly when all seven metric columns hold values, the same
					// cells hasRequiredMetricValues tests. Otherwise the metric amounts stay null.
					if (hasRequiredMetricValues(row)
						&& row[fld_maxsingledoseunitid_m] is DBNull == false
						&& row[fld_ntesingledoseunitid_m] is DBNull == false
						&& row[fld_lowfrequency_m] is DBNull == false
						&& row[fld_highfrequency_m] is DBNull == false
						&& row[fld_maxdoseperdayunitid_m] is DBNull == false
						&& row[fld_highdoseperdayunitid_m] is DBNull == false &&
						row[fld_lowdoseperdayunitid_m] is DBNull == false)
					{
						field_metricfrequency =
							new FrequencyRange(
								new FrequencyItem(Utils.GetDecimal(row,
																	fld_lowfrequency_m)),
								new FrequencyItem(Utils.GetDecimal(row,
																	fld_highfrequency_m)),
								true);

						field_metricntesingle = new DoseAmount(Utils.GetDecimal(row,
																					fld_ntesingledose_m),
																UnitOfMeasure.GetInstanceX(
																	Utils.GetInt32(row,
																					fld_ntesingledoseunitid_m)));

						field_metricmaxsingle = new DoseAmount(Utils.GetDecimal(row,
																					fld_maxsingledose_m),
																UnitOfMeasure.GetInstanceX(
																	Utils.GetInt32(row,
																					fld_maxsingledoseunitid_m)));

						field_metricrange = DoseThreshold.CreateDRCThresholdX(new DoseAmount(
							Utils.GetDecimal(row, fld_lowdoseperday_m),
							UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																	fld_lowdoseperdayunitid_m))),
							new DoseAmount(
								Utils.GetDecimal(row, fld_highdoseperday_m),
								UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																		fld_highdoseperdayunitid_m))),
							new DoseAmount(
								Utils.GetDecimal(row, fld_maxdoseperday_m),
								UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																		fld_maxdoseperdayunitid_m))));
					}

					// Same rule for the form columns.
					if (hasRequiredFormValues(row)
						&& row[fld_maxsingledoseunitid_f] is DBNull == false
						&& row[fld_ntesingledoseunitid_f] is DBNull == false
						&& row[fld_lowfrequency_f] is DBNull == false
						&& row[fld_highfrequency_f] is DBNull == false
						&& row[fld_maxdoseperdayunitid_f] is DBNull == false
						&& row[fld_highdoseperdayunitid_f] is DBNull == false &&
						row[fld_lowdoseperdayunitid_f] is DBNull == false)
					{
						field_formfrequency =
							new FrequencyRange(
								new FrequencyItem(Utils.GetDecimal(row,
																	fld_lowfrequency_f)),
								new FrequencyItem(Utils.GetDecimal(row,
																	fld_highfrequency_f)),
								true);

						field_formntesingle = new DoseAmount(Utils.GetDecimal(row,
																				fld_ntesingledose_f),
																UnitOfMeasure.GetInstanceX(
																	Utils.GetInt32(row,
																					fld_ntesingledoseunitid_f)));

						field_formmaxsingle = new DoseAmount(Utils.GetDecimal(row,
																				fld_maxsingledose_f),
																UnitOfMeasure.GetInstanceX(
																	Utils.GetInt32(row,
																					fld_maxsingledoseunitid_f)));

						field_formrange = DoseThreshold.CreateDRCThresholdX(new DoseAmount(
							Utils.GetDecimal(row, fld_lowdoseperday_f),
							UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																	fld_lowdoseperdayunitid_f))),
							new DoseAmount(
								Utils.GetDecimal(row, fld_highdoseperday_f),
								UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																		fld_highdoseperdayunitid_f))),
							new DoseAmount(
								Utils.GetDecimal(row, fld_maxdoseperday_f),
								UnitOfMeasure.GetInstanceX(Utils.GetInt32(row,
																		fld_maxdoseperdayunitid_f))));
					}

					// Always assigned, with null slots when a set was incomplete.
					record.singleDoses =
						new SingleDoses(new NotToExceeds(field_metricntesingle, field_formntesingle),
										new MaxSingleDoses(field_metricmaxsingle, field_formmaxsingle));

					record.frequencyRanges = new FrequencyRanges(field_metricfrequency, field_formfrequency);

					record.doseThresholdRanges = new DoseThresholds(field_metricrange, field_formrange);

					record.dataSource = source;
					record.doseModule = DoseModule.DRC;
					record.genericEquivalentUnivID = new UnivID(Utils.GetString(row, fld_drugunivid));
					record.patientAgeRange = new PatientAgeRange(Utils.GetInt32(row,
																				fld_lowagedays),
																Utils.GetInt32(row,
																				fld_highagedays));
					// The creatinine range comes straight from the row's low and high columns,
					// both in milliliters per minute.
					record.creatinineClearanceRange = new CreatinineClearanceLevelRange(new CreatinineClearanceLevel(Utils.GetDecimal(row,
																																	fld_lowcreatinineclr),
																													CreatinineClearanceLevel.
																														MilliliterPerMinute),
																						new CreatinineClearanceLevel(Utils.GetDecimal(row,
																																		fld_highcreatinineclr),
																													CreatinineClearanceLevel.
																														MilliliterPerMinute),
																						source == DataSourceCode.GALRITIXOnly);
					record.doseRoute = NotNullOrZero(row, fld_rtid)
										? ClinicalRoute.GetInstanceX(Utils.GetInt32(row, fld_rtid))
										: null;

					record.doseType = NotNullOrZero(row, fld_dosetypecode)
										? DoseType.GetInstanceX(Utils.GetInt32(row, fld_dosetypecode))
										: null;

					record.medicalCondition =
						NotNullOrZero(row, fld_dxid)
							? MedicalCondition.GetInstanceX(Utils.GetString(row, fld_dxid), MedicalConditionIDType.DXID)
							: null;
					// A zero or DBNull adjustment code leaves renalDoseAdjustmentCode null. When
					// the record ends up excluded, this value becomes its exclusion code.
					record.renalDoseAdjustmentCode =
						NotNullOrZero(row, fld_dosingadjustmenttypecode)
							? RenalDosingAdjustmentCode.GetInstanceX(
								Utils.GetString(row, fld_dosingadjustmenttypecode))
							: null;
					record.organAdjustmentype = DoseRecordOrganAdjustmentIndicator.RenalAdjustment;
					// Called before the parent's lifetime doses and weight range are copied in, so
					// those fields are null at this point. Only the thresholds, single doses and
					// creatinine range contribute.
					record.setPatientParameters();

					// we already fetched the other dosing records
					// so we can get the pat age range, duration and
					// max lifetime doses from there and HQ units.

					standardrecords = standardrecords.FilterInclude(new DoseRecordFilter
																	{
																		DoseRecordOrganAdjustmentIndicator.NoAdjustment,
																		record.ClinicalRoute,
																		record.DoseType,
																		record.MedicalCondition
																	});
					// Candidate parents are standard records with no organ adjustment and the same
					// route, dose type and condition as this renal record. The loop below narrows
					// them further by age, gestational age and weight.
					DoseRecords parentrecords = new DoseRecords();

					List<DoseRecord> selectedparents = new List<DoseRecord>();

					lock (standardrecords)
					{
						if (standardrecords != null
							&& standardrecords.Count > 0)
						{
							foreach (DoseRecord dosingrecord in standardrecords)
							{
								// A parent must contain the renal record's low or high age.
								// Example: for a renal range of 6570 to 40150 days, a parent of 0
								// to 40150 qualifies. Parents of 0 to 6569 and of 7000 to 8000 do
								// not, since neither contains an endpoint.
								if (dosingrecord.PatientAgeRange.Contains(record.PatientAgeRange.Low)
									|| dosingrecord.PatientAgeRange.Contains(record.PatientAgeRange.High))
								{
									// Only parents whose high gestational age and high weight are
									// both zero are kept.
									if (dosingrecord.PatientGestationalAgeRange.HighAge.Amount.Equals(0.0M)
										&& dosingrecord.PatientWeightRange.HighWeight.Amount.Equals(0.0M))
									{
										selectedparents.Add(dosingrecord);
									}
								}
							}
						}
					}

					parentrecords.AddRange(selectedparents);

					// Picks or merges the parent whose durations, lifetime doses, ranges and
					// messages complete this record.
					DoseRecord parentdosingrecord = GetParentRecord(parentrecords, source);

					// With no parent the renal row cannot be completed, and the
					// ArgumentNullException propagates out of the DRC GetInstance. orderDrugID is
					// not set on this record yet, so the generic's ID is the one reported.
					if (parentdosingrecord == null)
					{
						throw new ArgumentNullException($"The source data is corrupt.",
														record.OrderedDrug?.ID.ToString() ??
														record.GenericEquivalent.ID.ToString());
					}

					// When the parent's high gestational age is nonzero, the range becomes 0 to 0.
					// Otherwise the range takes the parent's low age with a high of 0. A parent
					// picked directly from the filtered list has a high of 0, so its low age is
					// passed on.
					record.patientGestationalAgeRange =
						((parentdosingrecord.PatientGestationalAgeRange.HighAge.Amount.Equals(0.0M) == false)
							? record.patientGestationalAgeRange =
								new PatientGestationalAgeRange(new PatientGestationalAge(0),
																new PatientGestationalAge(0),
																"")
							: new PatientGestationalAgeRange(parentdosingrecord.PatientGestationalAgeRange.LowAge,
																new PatientGestationalAge(0),
																""));

					// Weight follows the same rule, in kilograms. When the parent's high is 0, the
					// range is the parent's low weight with a high of 0. Otherwise it is 0 to 0.
					record.patientWeightRange = parentdosingrecord.PatientWeightRange.HighWeight.Amount.Equals(0.0M)
													? record.patientWeightRange = new PatientWeightRange(
														parentdosingrecord.PatientWeightRange.LowWeight,
														new PatientWeight(0M, UnitOfMeasure.Kilogram),
														"",
														true)
													: new PatientWeightRange(
														new PatientWeight(0M, UnitOfMeasure.Kilogram),
														new PatientWeight(0M, UnitOfMeasure.Kilogram),
														"",
														true);
					// Excluded renal records keep a null duration, so their Durations getter
					// returns the all-null placeholder. Other renal records share the parent's
					// DurationRange instance.
					if (!record.IsExcluded)
					{
						record.duration = parentdosingrecord.Durations;
					}

					// Lifetime doses are always taken from the parent, whether the record is
					// excluded or not. The renal row has no lifetime columns.
					record.maxLifetimedoses = parentdosingrecord.MaxLifetimeDoses;

					// Parent messages are copied without the renal warning, which names the
					// parent's own creatinine threshold.
					foreach (DosingMessage message in parentdosingrecord.Messages.FilterExclude(
																																DosingMessageType
																																	.WarningMessage_RenalWarningMessage))
					{
						record.dosingMessage.Add(message);
					}

					// A non-blank footnote becomes an exclusion message on an excluded record and
					// a notification otherwise.
					String footnote = Utils.GetString(row, fld_footnote);
					if (String.IsNullOrWhiteSpace(footnote) == false)
					{
						record.dosingMessage.Add(new DosingMessage(footnote,
																	record.IsExcluded
																		? DosingMessageType.
																			ExclusionMessage_FootnoteMessage
																		: DosingMessageType.
																			Notification_FootnoteMessage));
					}

					// monographID is read from every renal row. A value above zero adds the
					// see-monograph message and lets GetMonograph return a monograph.
					record.monographID = Utils.GetInt32(row,
														fld_monographid);

					if (record.HasMonograph)
					{
						record.dosingMessage.Add(new DosingMessage(
							Utilities.GetResourceMessageString("ScreenMessage_Dosing_SeeMonograph"),
							DosingMessageType.
								ExclusionMessage_SeeMonographMessage));
					}

					// An excluded renal record reports its renal adjustment code, possibly null,
					// as its exclusion code.
					if (record.IsExcluded)
					{
						record.exclusionCode = record.RenalAdjustmentCode;
					}

					return record;
				}

				/// <summary>
				/// Gets the parent record.
				/// </summary>
				/// <param name="parents">The parents.</param>
				/// <param name="source"> </param>
				/// <returns></returns>
				private DoseRecord GetParentRecord(DoseRecords parents,
													DataSourceCode source)
				{
					// With one parent, that record itself is returned. With several, this blank
					// record is filled with merged values and returned instead.
					DoseRecord parentrecord = getEmptyDoseRecord();

					if (parents == null
						|| parents.Count == 0)
					{
						return null;
					}

					// A single parent is the same object held in standardrecords, so the renal
					// record can share its duration and lifetime-dose objects.
					if (parents.Count == 1)
					{
						parentrecord = parents.IndexOf(0);
					}
					else
					{
						// Zero means no value is held yet for the duration and lifetime
						// accumulators.
						Decimal lowdays = 0.0M;
						Decimal highdays = 0.0M;
						Decimal maxdays = 0.0M;
						Decimal lifetimedoses = 0.0M;
						Int32 gestationalweeks = 0;
						Decimal weightkgs = 0.0M;

						Int32 recordsprocessed = 0;

						MaxLifeTimeDoses maxlifetimedoses = null;

						foreach (DoseRecord record in parents)
						{
							// The first parent seeds every accumulator. This includes gestational
							// age in weeks and weight in kilograms, which later parents never
							// change.
							if (recordsprocessed == 0)
							{
								lowdays = record.Durations.Low.Amount;
								highdays = record.Durations.High.Amount;
								maxdays = record.Durations.Max.Amount;
								lifetimedoses = (record.MaxLifetimeDoses.Metric == null
													? 0.0M
													: record.MaxLifetimeDoses.Metric.Amount);
								gestationalweeks = record.PatientGestationalAgeRange.LowAge.PatientGestationalAgeInWeeks;
								weightkgs = record.PatientWeightRange.LowWeight.PatientWeightinKilograms;

								maxlifetimedoses = new MaxLifeTimeDoses(record.MaxLifetimeDoses.Metric,
																		record.MaxLifetimeDoses.Form);

							}
							else
							{
								// && binds tighter than ||. Each duration therefore takes the next
								// record's value when none is held yet, or when that value is
								// positive and smaller. Example: lows of 0, 7 and 3 days give 0,
								// then 7, then 3, while lows of 5 and 0 keep 5.
								if (lowdays == 0.0M || (record.Durations.Low.Amount > 0.0M)
									&& (record.Durations.Low.Amount < lowdays))
								{
									lowdays = record.Durations.Low.Amount;
								}
								if (highdays == 0.0M || (record.Durations.High.Amount > 0.0M)
									&& (record.Durations.High.Amount < highdays))
								{
									highdays = record.Durations.High.Amount;
								}
								if (maxdays == 0.0M || (record.Durations.Max.Amount > 0.0M)
									&& (record.Durations.Max.Amount < maxdays))
								{
									maxdays = record.Durations.Max.Amount;
								}
								// The lifetime maximum keeps the record with the smallest metric
								// amount, copying both its metric and form values. While none is
								// held, the next record's pair is taken even if its metric is
								// null, which leaves the amount at 0.
								if (lifetimedoses == 0.0M || ((record.MaxLifetimeDoses.Metric != null)
																&& (record.MaxLifetimeDoses.Metric.Amount <
																	lifetimedoses)))
								{
									lifetimedoses = (record.MaxLifetimeDoses.Metric == null
														? 0.0M
														: record.MaxLifetimeDoses.Metric.Amount);
									maxlifetimedoses =
										new MaxLifeTimeDoses(record.MaxLifetimeDoses.Metric,
																record.MaxLifetimeDoses.Form);
								}
							}

							// Every parent's messages are gathered, except its renal warning.
							foreach (DosingMessage message in record.Messages.FilterExclude(
																							DosingMessageType.
																								WarningMessage_RenalWarningMessage))
							{
								parentrecord.dosingMessage.Add(message);
							}

							recordsprocessed++;
						}

						// The merged durations are in days and use the same source flag as the
						// standard records.
						DurationRange durationrange = new DurationRange(
							new Duration(lowdays,
										UnitOfMeasure.Day),
							new Duration(highdays,
										UnitOfMeasure.Day),
							new Duration(maxdays,
										UnitOfMeasure.Day),
							source == DataSourceCode.GALRITIXOnly);

						// The merged gestational age and weight ranges take the first parent's low
						// bound with a high of 0, the same zero-high shape required of parents.
						PatientGestationalAgeRange pgaagerange = new PatientGestationalAgeRange(
							new PatientGestationalAge(gestationalweeks),
							new PatientGestationalAge(0),
							"");

						PatientWeightRange weightrange = new PatientWeightRange(
							new PatientWeight(weightkgs,
											UnitOfMeasure.Kilogram),
							new PatientWeight(0M,
											UnitOfMeasure.Kilogram),
							"",
							true);
						// Only the duration, gestational age, weight and lifetime doses are set on
						// the merged parent, alongside the messages gathered above. All other
						// fields stay at their defaults.
						parentrecord.duration = durationrange;
						parentrecord.patientGestationalAgeRange = pgaagerange;
						parentrecord.patientWeightRange = weightrange;
						parentrecord.maxLifetimedoses = maxlifetimedoses;
					}
					return parentrecord;
				}

				private static bool hasRequiredFormValues(DataRow row)
				{
					// True only when every listed form column holds a value. Zeros pass.
					return (row[fld_maxsingledoseunitid_f] is DBNull == false)
							&& (row[fld_ntesingledoseunitid_f] is DBNull == false)
							&& (row[fld_lowfrequency_f] is DBNull == false)
							&& (row[fld_highfrequency_f] is DBNull == false)
							&& (row[fld_maxdoseperdayunitid_f] is DBNull == false)
							&& (row[fld_highdoseperdayunitid_f] is DBNull == false) &&
							(row[fld_lowdoseperdayunitid_f] is DBNull == false);
				}

				private static bool hasRequiredMetricValues(DataRow row)
				{
					// Metric counterpart of hasRequiredFormValues.
					return (row[fld_maxsingledoseunitid_m] is DBNull == false)
							&& (row[fld_ntesingledoseunitid_m] is DBNull == false)
							&& (row[fld_lowfrequency_m] is DBNull == false)
							&& (row[fld_highfrequency_m] is DBNull == false)
							&& (row[fld_maxdoseperdayunitid_m] is DBNull == false)
							&& (row[fld_highdoseperdayunitid_m] is DBNull == false) &&
							(row[fld_lowdoseperdayunitid_m] is DBNull == false);
				}
			}
		}

		/// <summary>
		/// Internal Unitility wrapper for GetUnit Methods
		/// </summary>
		internal static class DoseRecordInternalUtils
		{
			/// <summary>
			/// Converts the dosing code 510 value to a unit of measure.
			/// </summary>
			/// <param name="codevalue">The codevalue.</param>
			/// <returns></returns>
			public static UnitOfMeasure DosingGALRITIXCode510ToUnitofMeasureX(Int32 codevalue)
			{
				// Maps the two renal unit codes found in DRC rows to unit instances. The standard
				// builder compares the result with CreatinineClearanceLevel.MilliliterPerMinute to
				// choose the default high creatinine bound.
				switch (codevalue)
				{
					case 1:
						return UnitOfMeasure.GetInstanceX(195);

					case 2:
						return UnitOfMeasure.GetInstanceX(832);
					default:
						// Any other code throws. The exception propagates out of the standard
						// BuildRecord and so out of the whole DRC lookup for the drug.
						throw new ArgumentOutOfRangeException( $"Unknown Renal Adjustment Code of {codevalue}.");
				}
			}
		}

		#endregion
	}
}
