// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;
using System.Collections.Generic;
using System.Data;

namespace BrimeDex.APIShared.Content
{
    /// <summary>
    /// A unit of measure (table galritix_master_unit). A simple unit has a kind (mass, volume, time
    /// ...) and a factor to the base unit of its kind (mg, mL, minute, m2, each). A compound unit
    /// such as mg/kg/day is made of up to three components: Component1 per Component2 (per
    /// Component3). Units convert into each other when their kinds, component by component, are the
    /// same; every dose form unit (tablet, capsule, each) is a kind of its own.
    /// </summary>
    public sealed class UnitOfMeasure : CodeDescription
    {
        private const int MilligramID = 1;
        private const int GramID = 2;
        private const int KilogramID = 4;
        private const int MilliliterID = 6;
        private const int EachID = 8;
        private const int MinuteID = 20;
        private const int HourID = 21;
        private const int DayID = 22;
        private const int WeekID = 23;
        private const int MonthID = 24;
        private const int MeterSquaredID = 30;

        private static readonly CodeTable<UnitOfMeasure> table = new CodeTable<UnitOfMeasure>(
            "SELECT unit_id, description, unit_type_code, dose_unit_type_code, conversion_factor, component1_unit_id, " +
            "component2_unit_id, component3_unit_id, patient_parameter_code, parameter_incorporated_unit_id " +
            "FROM galritix_master_unit ORDER BY unit_id",
            row => new UnitOfMeasure(row));

        private static readonly UnivIDType unividType = UnivIDType.Register("UOM", "Unit of Measure", new CodeTableFactory<UnitOfMeasure>(table));

        private readonly int typeCode;
        private readonly DoseUnitType doseUnitType;
        private readonly decimal conversionFactor;
        private readonly int component1ID;
        private readonly int component2ID;
        private readonly int component3ID;
        private readonly int patientParameterCode;
        private readonly int parameterIncorporatedUnitID;
        private string kind;

        private UnitOfMeasure(DataRow row)
            : base(new UnivID(UnivIDDomain.GALRITIX, unividType, Utils.GetInt32(row, "unit_id")), new Multistring(Utils.GetString(row, "description")))
        {
            typeCode = Utils.GetInt32(row, "unit_type_code");
            doseUnitType = (DoseUnitType)Utils.GetInt32(row, "dose_unit_type_code");
            conversionFactor = Utils.GetDecimal(row, "conversion_factor");
            component1ID = Utils.GetInt32(row, "component1_unit_id");
            component2ID = Utils.GetInt32(row, "component2_unit_id");
            component3ID = Utils.GetInt32(row, "component3_unit_id");
            patientParameterCode = Utils.GetInt32(row, "patient_parameter_code");
            parameterIncorporatedUnitID = Utils.GetInt32(row, "parameter_incorporated_unit_id");
        }

        public static UnitOfMeasure Each
        {
            get { return GetInstanceX(EachID); }
        }

        public static UnitOfMeasure Milligram
        {
            get { return GetInstanceX(MilligramID); }
        }

        public static UnitOfMeasure Gram
        {
            get { return GetInstanceX(GramID); }
        }

        public static UnitOfMeasure Kilogram
        {
            get { return GetInstanceX(KilogramID); }
        }

        public static UnitOfMeasure Milliliter
        {
            get { return GetInstanceX(MilliliterID); }
        }

        public static UnitOfMeasure MeterSquared
        {
            get { return GetInstanceX(MeterSquaredID); }
        }

        public static UnitOfMeasure Minute
        {
            get { return GetInstanceX(MinuteID); }
        }

        public static UnitOfMeasure Hour
        {
            get { return GetInstanceX(HourID); }
        }

        public static UnitOfMeasure Day
        {
            get { return GetInstanceX(DayID); }
        }

        public static UnitOfMeasure Week
        {
            get { return GetInstanceX(WeekID); }
        }

        public static UnitOfMeasure Month
        {
            get { return GetInstanceX(MonthID); }
        }

        public static UnitOfMeasure GetInstance(int id)
        {
            return table.Get(id);
        }

        public static UnitOfMeasure GetInstanceX(int id)
        {
            return table.GetX(id, unividType);
        }

        public static UnitOfMeasure[] GetAll()
        {
            return table.GetAll();
        }

        /// <summary>
        /// The unit a patient parameter code is measured in: 1 (weight) kilogram, 2 and 5 (body
        /// surface area) square meter; null for other codes.
        /// </summary>
        public static UnitOfMeasure GetPatientParameterByID(string id)
        {
            switch (id)
            {
                case "1":
                    return Kilogram;
                case "2":
                case "5":
                    return MeterSquared;
                default:
                    return null;
            }
        }

        private bool isCompound
        {
            get { return component1ID != 0; }
        }

        /// <summary>
        /// The first component; a simple unit is its own first component.
        /// </summary>
        public UnitOfMeasure Component1
        {
            get { return isCompound ? GetInstanceX(component1ID) : this; }
        }

        public UnitOfMeasure Component2
        {
            get { return component2ID == 0 ? null : GetInstanceX(component2ID); }
        }

        public UnitOfMeasure Component3
        {
            get { return component3ID == 0 ? null : GetInstanceX(component3ID); }
        }

        public UnitOfMeasure[] GetComponents()
        {
            List<UnitOfMeasure> list = new List<UnitOfMeasure>();
            list.Add(Component1);
            if (Component2 != null)
            {
                list.Add(Component2);
            }
            if (Component3 != null)
            {
                list.Add(Component3);
            }
            return list.ToArray();
        }

        /// <summary>
        /// The unit an amount has once the patient parameter is applied (mg/kg/day gives mg/day).
        /// </summary>
        public UnitOfMeasure ParameterIncorporatedUnit
        {
            get { return parameterIncorporatedUnitID == 0 ? null : GetInstanceX(parameterIncorporatedUnitID); }
        }

        public DoseUnitType DoseUnitType
        {
            get { return doseUnitType; }
        }

        public UnitOfMeasureTypeCode UnitType
        {
            get { return UnitOfMeasureTypeCode.GetInstance(typeCode); }
        }

        /// <summary>
        /// 1 when the unit needs the patient weight, 2 when it needs the body surface area, else 0.
        /// </summary>
        public int RequiredPatientParameterCode
        {
            get { return patientParameterCode; }
        }

        public bool IsPatientParameterRequired
        {
            get { return patientParameterCode != 0; }
        }

        /// <summary>
        /// A metric dose unit (mass, volume, activity, or these per time or per patient).
        /// </summary>
        public bool IsDose
        {
            get { return doseUnitType == DoseUnitType.DosingMetricUnit; }
        }

        /// <summary>
        /// A simple dose form unit such as tablet or each.
        /// </summary>
        public bool IsDoseForm
        {
            get { return doseUnitType == DoseUnitType.DosingFormUnit && !isCompound; }
        }

        /// <summary>
        /// An amount per time, such as mg/hour or mg/kg/day.
        /// </summary>
        public bool IsRate
        {
            get
            {
                return isCompound &&
                    ((Component2 != null && Component2.typeCode == UnitOfMeasureTypeCode.TimeCode) ||
                    (Component3 != null && Component3.typeCode == UnitOfMeasureTypeCode.TimeCode));
            }
        }

        /// <summary>
        /// An amount per amount that is neither a rate nor per patient, such as mg/mL.
        /// </summary>
        public bool IsRatio
        {
            get { return isCompound && !IsRate && !IsPatientParameterRequired; }
        }

        private string Kind
        {
            get
            {
                if (kind == null)
                {
                    if (!isCompound)
                    {
                        kind = IsDoseForm ? "F" + ID.IDAsInt : typeCode.ToString();
                    }
                    else
                    {
                        kind = Component1.Kind + "/" + Component2.Kind + (Component3 == null ? string.Empty : "/" + Component3.Kind);
                    }
                }
                return kind;
            }
        }

        private bool isBaseUnit
        {
            get
            {
                if (!isCompound)
                {
                    return conversionFactor == decimal.One;
                }
                return Component1.isBaseUnit && Component2.isBaseUnit && (Component3 == null || Component3.isBaseUnit);
            }
        }

        public bool IsConvertible(UnitOfMeasure unit)
        {
            return unit != null && unit.Kind == Kind;
        }

        /// <summary>
        /// Convertible, or a dose form counted as each.
        /// </summary>
        internal bool IsConvertibleResultingInClinicalValue(UnitOfMeasure unit)
        {
            return IsConvertible(unit) || (IsDoseForm && unit != null && unit.ID.IDAsInt == EachID);
        }

        /// <summary>
        /// The factor that turns an amount in this unit into an amount in the given unit.
        /// </summary>
        /// <exception cref="ArgumentException">The units are of different kinds.</exception>
        public decimal ConversionRatio(UnitOfMeasure unit)
        {
            if (!IsConvertible(unit))
            {
                throw new ArgumentException(string.Format("The unit {0} cannot be converted to {1}.", this, unit));
            }
            return ratioTo(unit);
        }

        internal decimal ratioTo(UnitOfMeasure unit)
        {
            if (!isCompound)
            {
                return conversionFactor / unit.conversionFactor;
            }
            decimal ratio = Component1.ratioTo(unit.Component1) * unit.Component2.ratioTo(Component2);
            if (Component3 != null)
            {
                ratio = ratio * unit.Component3.ratioTo(Component3);
            }
            return ratio;
        }

        public UnitOfMeasure[] GetConvertibleUnitsOfMeasure()
        {
            List<UnitOfMeasure> list = new List<UnitOfMeasure>();
            foreach (UnitOfMeasure unit in GetAll())
            {
                if (IsConvertible(unit))
                {
                    list.Add(unit);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// The base unit of this unit's kind (mg for g, mL/min for L/hour), or this unit.
        /// </summary>
        public UnitOfMeasure GetComparisonUnit()
        {
            foreach (UnitOfMeasure unit in GetConvertibleUnitsOfMeasure())
            {
                if (unit.isBaseUnit)
                {
                    return unit;
                }
            }
            return this;
        }
    }
}
