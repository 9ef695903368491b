/*
 * Loads, caches, filters and summarizes the dose records of one drug for one dose module. A lookup
 * first asks the module's shared cache, keyed by the drug's text form, and builds the set only on
 * a miss. Callers then get either a fresh collection or the result of a filter chain. In that
 * chain each filter item is sent by its runtime type to a matching filterInclude overload, and
 * each overload returns a new collection built from the one before. The statistics methods walk
 * the records to collect the distinct values of one property each, and all adding and reading
 * happens under a lock on the List object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core.Dosing
{
    /// <summary>
    /// Defines a set of dose records. DoseRecords are the result of a monograph lookup.
    /// <para>The DoseRecords object represents the structured information used in the main database portion of the  
    /// Formulary monograph. 
    /// </para>
    /// <para>The DoseRecord object contains Dose information, Dose Module identifiers,  Clinical Route, Dose Type,
    /// Dosing criteria (such as patient age and weight ranges, creatinine clearance, MedicalCondition, adjustment/threshold indicators) related to a single monograph dosing record.</para>
    /// <para>Fully evaluate the entire DoseRecords rather than applying each filter criteria. Each filter subset you apply can result in missing 
    /// the record with applicable dose information.
    /// </para>
    /// </summary>
    public sealed class DoseRecords : System.Collections.CollectionBase
    {
        /// <summary>
        /// Names under which the two caches are registered; DoseModule.DRC records are kept in the
        /// first, records of every other module in the second.
        /// </summary>
        private const string DRC_CACHE_NAME = "DRCRecordCache";
        private const string MINMAX_CACHE_NAME = "MinMaxRecordCache";

        /// <summary>
        /// Runs once before the type is first used, so both named caches exist before GetCache
        /// looks them up.
        /// </summary>
        static DoseRecords()
        {
            Cache.Register(DRC_CACHE_NAME, new BrimeDex.APIShared.GALRITIXObjectCache (UnivIDDomain.GALRITIX));
            Cache.Register(MINMAX_CACHE_NAME, new BrimeDex.APIShared.GALRITIXObjectCache (UnivIDDomain.GALRITIX));
        }

        /// <summary>
        /// Picks the cache by module: DoseModule.DRC gives the DRC cache, and any other DoseModule
        /// value falls through to the MinMax cache.
        /// </summary>
        internal static ICache GetCache(DoseModule module)
        {
            return Cache.GetCache(module == DoseModule.DRC ? DRC_CACHE_NAME : MINMAX_CACHE_NAME);
        }

        /// <summary>
        /// Dispensable Drug Concept - Eg: 'Tylenol'
        /// </summary>
        /// <param name="drug"></param>
        /// <param name="module"></param>
        /// <returns></returns>
        public static DoseRecords GetDosingForDrug(GALRITIXDrugConceptBase drug, DoseModule module, DoseRecordFilter filter = null)
            {
                // Takes only the concept's ID from the drug, so drug must not be null; the caching
                // and filtering are done by the internal overload.
                return DoseRecords.getDosingForDrug(drug.ID, module, filter);
            }

            /// <summary>
            /// A drug with no CodeDescription gets an empty set and is never cached; otherwise the
            /// set is cached per drug string inside the cache for this module, so the same drug is
            /// stored once for DRC and once for the other modules.
            /// </summary>
            internal static DoseRecords getDosingForDrug(UnivID drug, DoseModule module, DoseRecordFilter filter = null)
            {
                //Ignore the request if there is no dose data for the provided id
                if (CodeDescription.GetInstance(drug) == null)
                    return new DoseRecords();
            
                //Get the record cache for this module type
                var cache = GetCache(module);

                //Retrieve the records from cache if they have been previously stored
                DoseRecords ret = (DoseRecords)cache.GetItem(drug.ToString());

                // A null here means nothing is stored yet for this key, so the records are built
                // through DoseRecord.getDosingForUnivID and the cache keeps that full, unfiltered
                // set.
                if(ret == null)
                {
                    //Populate the dose records for this drug and store it in cache
                    ret = DoseRecord.getDosingForUnivID(drug, module);
                    // The cached collection is never returned directly; callers receive a
                    // shallow copy or a filtered set, so changing the result leaves the cache intact.
                    cache.Put(drug.ToString(), ret);
                }

            //Process and apply any filter criteria provided
            if (filter != null)
                return ret.FilterInclude(filter);

            // The filtered path also hands back a new collection: FilterInclude starts from a
            // copy, so a filter with no items still returns a fresh copy of the cached set.
            return new DoseRecords(ret);
            }

            /// <summary>
            /// Constructor
            /// </summary>
            internal DoseRecords() : base()
            {
            }

            /// <summary>
            /// Make a copy
            /// </summary>
            /// <param name="collection"></param>
            internal DoseRecords(DoseRecords collection) : base()
            {
                // The new list holds the same DoseRecord references as the source, in the same
                // order; only this new collection is locked, not the source.
                this.AddRange(collection);
            }

            /// <summary>
            /// Walks the sequence once and keeps its order; duplicates are not removed.
            /// </summary>
            internal DoseRecords(System.Collections.Generic.IEnumerable<DoseRecord> items)
            {
                // Every method of the class locks the same List object while it adds or
                // enumerates, so a reader and a writer on one instance do not overlap.
                lock (List)
                {
                   foreach (DoseRecord item in items)
                        this.List.Add(item);
                }
            }

            /// <summary>
            /// Appends to whatever is already held, in source order, without a duplicate check.
            /// </summary>
            internal void AddRange(DoseRecords items)
            {
                lock (List)
                {
                    foreach (DoseRecord item in items)
                        this.List.Add(item);
                }
            }

            /// <summary>
            /// Same as the DoseRecords overload, for a generic list; the source list is not locked.
            /// </summary>
            internal void AddRange(List<DoseRecord> items)
            {
                lock (List)
                {
                    foreach (DoseRecord item in items)
                        this.List.Add(item);
                }
            }

            /// <summary>
            /// Used by the filters to build their results one record at a time.
            /// </summary>
            private void Add(DoseRecord r)
            {
                lock (List)
                {
                    this.List.Add(r);
                }
            }
            #region FileterInclude Methods
            /// <summary>
            /// Keeps only records whose renal code equals the given code; records with no renal
            /// code are always dropped.
            /// </summary>
            private DoseRecords filterInclude(RenalDosingAdjustmentCode AdjustmentCode)
            {
                DoseRecords ret = new DoseRecords();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        if (r.RenalAdjustmentCode != null && r.RenalAdjustmentCode.Equals(AdjustmentCode))
                        {
                            ret.Add(r);
                        }
                    }
                    return ret;
                }
            }

            /// <summary>
            /// Maps one filter item to the overload for its runtime type and returns that
            /// overload's new collection. A null item matches none of the type tests and so reaches
            /// the exception.
            /// </summary>
            private DoseRecords applyBatchFilter(object obj)
            {
                DoseRecords ret = new DoseRecords(this);

                if (obj is PatientAge)
                {
                    ret = this.filterInclude((PatientAge)obj);
                }
                else if (obj is MedicalCondition)
                {
                    ret = this.filterInclude((MedicalCondition)obj);
                }
                else if (obj is CreatinineClearanceLevel)
                {
                    ret = this.filterInclude((CreatinineClearanceLevel)obj);
                }
                else if (obj is PatientWeight)
                {
                    ret = this.filterInclude((PatientWeight)obj);
                }
                else if (obj is PatientGestationalAge)
                {
                    ret = this.filterInclude((PatientGestationalAge)obj);
                }
                else if (obj is ClinicalRoute)
                {
                    ret = this.filterInclude((ClinicalRoute)obj);
                }
                else if (obj is DoseType)
                {
                    ret = this.filterInclude((DoseType)obj);
                }
                else if (obj is DoseModule)
                {
                    ret = this.filterInclude((DoseModule)obj);
                }
                else if (obj is RenalDosingAdjustmentCode)
                {
                    ret = this.filterInclude((RenalDosingAdjustmentCode)obj);
                }
                else if (obj is DoseRecordOrganAdjustmentIndicator)
                {
                    ret = this.filterInclude((DoseRecordOrganAdjustmentIndicator)obj);
                }
                else if (obj is CreatinineClearanceFilterItem)
                {
                    ret = this.filterInclude((CreatinineClearanceFilterItem)obj);
                }
                else
                {
                    // Thrown for an item of any type not listed above; it ends the whole
                    // filterInclude chain, so the caller gets no partial result.
                    throw (new Exception("Unkown Filter"));
                }

                return ret;
            }

            /// <summary>
            /// Keeps records whose OrganAdjustmentType compares equal with ==; unlike the route and
            /// dose-type filters, a record is not kept for lacking a value.
            /// </summary>
            private DoseRecords filterInclude(DoseRecordOrganAdjustmentIndicator organ)
            {
                DoseRecords ret = new DoseRecords();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        if (r.OrganAdjustmentType == organ)
                        {
                            ret.Add(r);
                        }
                    }
                    return ret;
                }
            }
             
            /// <summary>
            /// Obsolete:: This will be removed in future versions - use filteritems
            /// </summary>
            /// <param name="filteritems"></param>
            /// <returns></returns>
            [Obsolete("The FilterInclude method is deprecated, The full set of Dose Records should be evaluated as a whole, filtering by individual properties may exclude records that are valid for use")]
            public DoseRecords FilterInclude(DoseRecordFilter filteritems)
            {
                // Gives the same result as the internal filterInclude, which GetDosingForDrug
                // calls through here.
                return filterInclude(filteritems);
            }
                
            /// <summary>
            /// Applies the items in the filter's own order, each to the result of the one before,
            /// so a record must pass every item. For example, a PatientAge item then a
            /// ClinicalRoute item first keeps records whose age range contains the age, then keeps
            /// those of them whose route matches or is null.
            /// </summary>
            internal DoseRecords filterInclude(DoseRecordFilter filteritems)
            {
                DoseRecords ret = new DoseRecords(this);
                
                // A null or empty filter skips the loop, and the caller gets the copy made above.
                if (filteritems != null && filteritems.Count > 0)
                {
                    foreach (object obj in filteritems)
                    {
                        ret = ret.applyBatchFilter(obj);
                    }
                }

                return ret;
            }

            /// <summary>
            /// Exact module match; records of any other module are dropped.
            /// </summary>
            private DoseRecords filterInclude(DoseModule dosemodule)
            {
                DoseRecords ret = new DoseRecords();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        if (r.DoseModule == dosemodule)
                            ret.Add(r);
                    }
                    return ret;
                }
            }        

            private DoseRecords filterInclude(DrugDose drug)
            {
                // Narrows by route, then by dose type, then by medical condition, each step
                // working on the previous result.
                return this.filterInclude(drug.ClinicalRoute).filterInclude(drug.DoseType).filterInclude(drug.MedicalCondition);
            }

            /// <summary>
            /// Strict match: unlike the route and dose-type filters, a record without a condition
            /// cannot pass.
            /// </summary>
            private DoseRecords filterInclude(MedicalCondition mc)
            {
                DoseRecords ret = new DoseRecords();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        // A record with a null MedicalCondition is skipped.
                        if ((Object)r.MedicalCondition != null && r.MedicalCondition.Equals(mc))
                            ret.Add(r);
                    }
                    return ret;
                }
            }

            /// <summary>
            /// The cast to Object makes the null test a plain reference check that skips any
            /// overloaded == on the type; the other filters use the same cast.
            /// </summary>
            private DoseRecords filterInclude(PatientAge age)
            {
                DoseRecords ret = new DoseRecords();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        // A record with a null PatientAgeRange is skipped.
                        if ((Object)r.PatientAgeRange != null && r.PatientAgeRange.Contains(age))
                            ret.Add(r);
                    }
                    return ret;
                }
            }

            /// <summary>
            /// Keeps a record in one of three cases: it has no gestational range, the age is null
            /// or FullTerm and the range's high age is 0 weeks, or the age is given, the range
            /// contains it and the record has no renal code.
            /// </summary>
            private DoseRecords filterInclude(PatientGestationalAge age)
            {
                DoseRecords ret = new DoseRecords();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        // Together with the next test, this means a record without a gestational
                        // range is kept whatever age is given, null included.
                        if ((Object)age == null && (Object)r.PatientGestationalAgeRange == null)
                        {
                            ret.Add(r);
                            continue;
                        }

                        if ((Object)r.PatientGestationalAgeRange == null)
                        {
                            ret.Add(r);
                            continue;
                        }

                        //If Full term is set then we need to only consider results set for a null-Weeks age
                        //including using the provided age unit
                        if ((Object)age == null || age.Equals(PatientGestationalAge.FullTerm))
                        {
                            // A high bound of 0 weeks marks the record as matching here. A
                            // FullTerm age that fails this test still gets the Contains check
                            // below; a null age is dropped at that point.
                            if (r.PatientGestationalAgeRange.HighAge.PatientGestationalAgeInWeeks == 0)
                            {
                                ret.Add(r);
                                continue;
                            }
                        }


                        // For example, a 30-week age against a 28-to-32-week range passes only if
                        // Contains reports it inside and the record carries no renal code.
                        if ((Object)age != null && r.PatientGestationalAgeRange.Contains(age) && r.RenalAdjustmentCode == null)
                            ret.Add(r);
                    }
                    return ret;
                }
            }

            /// <summary>
            /// Permissive filter: records with no clearance range, or an unlimited one, pass; the
            /// rest must hold the level inside their range, with the item's body surface area given
            /// to IsWithinRange.
            /// </summary>
            private DoseRecords filterInclude(CreatinineClearanceFilterItem creat)
            {
                DoseRecords ret = new DoseRecords();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        if (r.CreatinineClearanceRange == null || r.CreatinineClearanceRange.Unlimited ||
                            r.CreatinineClearanceRange.IsWithinRange(creat.CreatinineClearanceLevel, creat.BodySurfaceArea))
                            ret.Add(r);
                    }
                    return ret;
                }
            }

            /// <summary>
            /// Same rule as the CreatinineClearanceFilterItem overload, but IsWithinRange gets null
            /// for body surface area.
            /// </summary>
            private DoseRecords filterInclude(CreatinineClearanceLevel creat)
            {
                DoseRecords ret = new DoseRecords();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        if (r.CreatinineClearanceRange == null || r.CreatinineClearanceRange.Unlimited ||
                            r.CreatinineClearanceRange.IsWithinRange(creat, null))
                            ret.Add(r);
                    }
                    return ret;
                }
            }

            private DoseRecords filterInclude(ClinicalRoute clinicalRoute)
            {
                DoseRecords ret = new DoseRecords();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        // A null route keeps every record, and a record with no route is kept for
                        // any route.
                        if ((Object)clinicalRoute == null || (Object)r.ClinicalRoute == null || r.ClinicalRoute.Equals(clinicalRoute))
                            ret.Add(r);
                    }
                    return ret;
                }
            }

            private DoseRecords filterInclude(DoseType dosetype)
            {
                DoseRecords ret = new DoseRecords();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        // A record with no dose type is kept for any requested type; the rest must
                        // equal it.
                        if ((Object)r.DoseType == null || r.DoseType.Equals(dosetype))
                            ret.Add(r);
                    }
                    return ret;
                }
            }

            /// <summary>
            /// A null weight yields an empty set, because the loop is skipped.
            /// </summary>
            private DoseRecords filterInclude(PatientWeight patientweight)
            {
                DoseRecords ret = new DoseRecords();
                
                if ((Object)patientweight != null)
                {
                    lock (List)
                    {
                        foreach (DoseRecord r in List)
                        {
                            // A weight marked IsNull matches only records with no weight range or
                            // with a high bound of 0 grams.
                            if (patientweight.IsNull && (((Object)r.PatientWeightRange == null) || r.PatientWeightRange.HighWeight.PatientWeightinGrams == 0))
                            {
                                // When the weight is in grams, records that carry a renal code are
                                // left out in both branches. For example, a weight in grams whose
                                // range matches is dropped if the record has a renal code, while
                                // the same kind of match in another unit is kept.
                                if (r.RenalAdjustmentCode != null && patientweight.Unit.Equals(UnitOfMeasure.Gram))
                                    continue;
                                ret.Add(r);
                                continue;
                            }

                            // A real weight must fall inside the record's range; records without a
                            // range cannot match here.
                            if (!patientweight.IsNull && ((Object)r.PatientWeightRange != null) && r.PatientWeightRange.Contains(patientweight))
                            {
                                if (r.RenalAdjustmentCode != null && patientweight.Unit.Equals(UnitOfMeasure.Gram))
                                    continue;
                                ret.Add(r);
                                continue;
                            }
                        }
                    }
                }

                return ret;
            }       
            #endregion
            #region Statistics

            /// <summary>
            /// Gets a list of required patient parameters. If no required parameters were found in the set then the return
            /// value with be 0 length array.
            /// </summary>
            /// <returns></returns>
            public PatientParameterUnit[] GetRequiredPatientParameters()
            {
                // Only records flagged IsPatientParameterRequired add to the result; null entries
                // are skipped, and each parameter appears once, in order of first appearance. With
                // no required parameters the array is empty.
                List<PatientParameterUnit> set = new List<PatientParameterUnit>();
                lock (List)
                {
                    foreach (DoseRecord record in List)
                    {
                        if (record.IsPatientParameterRequired)
                        {
                            foreach (PatientParameterUnit param in record.RequiredPatientParameters)
                            {
                                if (param != null && !set.Contains(param))
                                    set.Add(param);
                            }
                        }
                    }
                }

                return set.ToArray();
            }

            /// <summary>
            /// Return a list of all dose types
            /// </summary>
            /// <returns></returns>
            public DoseType[] GetDoseTypes()
            {
                // Gathers each distinct non-null value once, by Equals, in order of first
                // appearance; the getters below for conditions, routes, renal codes, age ranges
                // and gestational ranges follow the same rule.
                List<DoseType> set = new List<DoseType>();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        if (r.DoseType != null)
                        {
                            if (!set.Contains(r.DoseType))
                                set.Add(r.DoseType);
                        }
                    }
                }

                return set.ToArray();
            }

            public MedicalCondition[] GetMedicalConditions()
            {
                List<MedicalCondition> set = new List<MedicalCondition>();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        if (r.MedicalCondition != null)
                        {
                            if (!set.Contains(r.MedicalCondition))
                                set.Add(r.MedicalCondition);
                        }
                    }
                }

                return set.ToArray();
            }

            public ClinicalRoute[] GetClinicalRoutes()
            {
                List<ClinicalRoute> set = new List<ClinicalRoute>();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        if (r.ClinicalRoute != null)
                        {
                            if (!set.Contains(r.ClinicalRoute))
                                set.Add(r.ClinicalRoute);
                        }
                    }
                }

                return set.ToArray();
            }

            public RenalDosingAdjustmentCode[] GetRenalAdjustmentCodes()
            {
                List<RenalDosingAdjustmentCode> set = new List<RenalDosingAdjustmentCode>();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        if (r.RenalAdjustmentCode != null)
                        {
                            if (!set.Contains(r.RenalAdjustmentCode))
                                set.Add(r.RenalAdjustmentCode);
                        }
                    }
                }

                return set.ToArray();
            }

            public PatientAgeRange[] GetPatientAgeRange()
            {
                List<PatientAgeRange> set = new List<PatientAgeRange>();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        if (r.PatientAgeRange != null)
                        {
                            if (!set.Contains(r.PatientAgeRange))
                                set.Add(r.PatientAgeRange);
                        }
                    }
                }

                return set.ToArray();
            }

            public PatientGestationalAgeRange[] GetPatientGestationalAges()
            {
                List<PatientGestationalAgeRange> set = new List<PatientGestationalAgeRange>();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        if (r.PatientGestationalAgeRange != null)
                        {
                            if (!set.Contains(r.PatientGestationalAgeRange))
                                set.Add(r.PatientGestationalAgeRange);

                        }
                    }
                }

                return set.ToArray();
            }

            /// <summary>
            /// A rate unit is added along with its ParameterIncorporatedUnit when that unit exists,
            /// and returns before Component1 is looked at. A non-rate unit adds only its
            /// Component1, never the unit itself.
            /// </summary>
            private static void minMaxSingleUnitStripper(UnitOfMeasure uom, ref List<UnitOfMeasure> rv)
            {
                if (uom.IsRate && !rv.Contains(uom))
                {
                    rv.Add(uom);

                    //Also return the base unit 'mg' in addition to 'mg/kg' when Patient Parameter(s) are applied
                    if (uom.ParameterIncorporatedUnit != null && !rv.Contains(uom.ParameterIncorporatedUnit))
                        rv.Add(uom.ParameterIncorporatedUnit);
                    return;
                }
                //Need to add the 'mg' unit for mg/kg/day
                if (!uom.IsRate && !rv.Contains(uom.Component1))
                    rv.Add(uom.Component1);
            }

            /// <summary>
            /// Collects each unit once, in the order found, skipping records marked IsExcluded. DRC
            /// records give their single-dose units, while records of the other modules go through
            /// their threshold ranges.
            /// </summary>
            public UnitOfMeasure[] GetDosingUnitsOfMeasure()
            {
                List<UnitOfMeasure> set = new List<UnitOfMeasure>();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        if (!r.IsExcluded)
                        {
                            if (r.DoseModule == DoseModule.DRC)
                            {
                                // For a unit that needs a patient parameter, the unit without that
                                // parameter is added right after it.
                                foreach (UnitOfMeasure uom in r.SingleDoses.UnitsOfMeasure)
                                {
                                    if (!set.Contains(uom))
                                        set.Add(uom);

                                    //Also return the base unit 'mg' in addition to 'mg/kg' when Patient Parameter(s) are applied
                                    if (uom.IsPatientParameterRequired && !set.Contains(uom.ParameterIncorporatedUnit))
                                        set.Add(uom.ParameterIncorporatedUnit);
                                }
                            }
                            else
                            {
                                // Threshold units are visited in a fixed order, Low, Max and NTE
                                // for Form and then for Metric, and a null range or bound is
                                // skipped. Each unit goes through minMaxSingleUnitStripper, so
                                // what is added can differ from the unit itself.
                                if (r.DoseThresholdRanges != null)
                                {
                                    if (r.DoseThresholdRanges.Form != null)
                                    {
                                        if (r.DoseThresholdRanges.Form.Low != null)
                                        {
                                            minMaxSingleUnitStripper(r.DoseThresholdRanges.Form.Low.Unit, ref set);
                                        }

                                        if (r.DoseThresholdRanges.Form.Max != null)
                                        {
                                            minMaxSingleUnitStripper(r.DoseThresholdRanges.Form.Max.Unit, ref set);
                                        }

                                        if (r.DoseThresholdRanges.Form.NTE != null)
                                        {
                                            minMaxSingleUnitStripper(r.DoseThresholdRanges.Form.NTE.Unit, ref set);
                                        }
                                    }

                                    if (r.DoseThresholdRanges.Metric != null)
                                    {
                                        if (r.DoseThresholdRanges.Metric.Low != null)
                                        {
                                            minMaxSingleUnitStripper(r.DoseThresholdRanges.Metric.Low.Unit, ref set);
                                        }

                                        if (r.DoseThresholdRanges.Metric.Max != null)
                                        {
                                            minMaxSingleUnitStripper(r.DoseThresholdRanges.Metric.Max.Unit, ref set);
                                        }

                                        if (r.DoseThresholdRanges.Metric.NTE != null)
                                        {
                                            minMaxSingleUnitStripper(r.DoseThresholdRanges.Metric.NTE.Unit, ref set);
                                        }
                                    }
                                }

                                
                            }
                        }
                            
                        
                    }
                }

                return set.ToArray();
            }

            /// <summary>
            /// No null check here: if any record has no weight range, null appears once in the
            /// result. The generic-equivalent and clearance-range getters below do the same.
            /// </summary>
            public PatientWeightRange[] GetPatientWeightRanges()
            {
                List<PatientWeightRange> set = new List<PatientWeightRange>();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        if (!set.Contains(r.PatientWeightRange))
                            set.Add(r.PatientWeightRange);
                    }
                }

                return set.ToArray();
            }

            public DispensableGeneric[] GetGenericEquivalents()
            {
                List<DispensableGeneric> set = new List<DispensableGeneric>();
                lock (List)
                {
                    foreach (DoseRecord r in List)
                    {
                        if (!set.Contains(r.GenericEquivalent))
                            set.Add(r.GenericEquivalent);
                    }
                }

                return set.ToArray();
            }

            public CreatinineClearanceLevelRange[] GetCreatinineClearanceThresholdRanges()
            {
                List<CreatinineClearanceLevelRange> set = new List<CreatinineClearanceLevelRange>();
                lock (List)
                {
                    foreach (DoseRecord rec in List)
                    {
                        if (!set.Contains(rec.CreatinineClearanceRange))
                            set.Add(rec.CreatinineClearanceRange);
                    }
                }

                return set.ToArray();
            }

            #endregion

            /// <summary>
            /// Gets a item at a specified index
            /// </summary>
            /// <param name="index"></param>
            /// <returns></returns>
            public DoseRecord IndexOf(int index)
            {
                // Returns the record at that position without taking the lock; an index outside
                // the collection makes the IList indexer throw ArgumentOutOfRangeException.
                return (DoseRecord)List[index];
            }
        }
    }
