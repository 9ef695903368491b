// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System.Data;

namespace BrimeDex.APIShared.Content
{
    /// <summary>
    /// A dosing frequency known by its sig code, such as BID or Q6H (table
    /// galritix_master_frequency).
    /// </summary>
    public sealed class FrequencyInterval : CodeDescription
    {
        private const int OnceID = 1;

        private static readonly CodeTable<FrequencyInterval> table = new CodeTable<FrequencyInterval>(
            "SELECT frequency_id, description, sig_code, doses_per_day, frequency_amount, frequency_amount_upper, " +
            "interval_amount, interval_amount_upper, interval_unit_id, alternate_frequency_id " +
            "FROM galritix_master_frequency ORDER BY frequency_id",
            row => new FrequencyInterval(row));

        private static readonly UnivIDType unividType = UnivIDType.Register("FREQ", "Frequency Interval", new CodeTableFactory<FrequencyInterval>(table));

        private readonly string sigCode;
        private readonly MeasuredAmount dosesPerDay;
        private readonly int frequencyAmount;
        private readonly int frequencyAmountUpper;
        private readonly MeasuredAmount intervalAmount;
        private readonly MeasuredAmount intervalAmountUpper;
        private readonly int alternateID;

        private FrequencyInterval(DataRow row)
            : base(new UnivID(UnivIDDomain.GALRITIX, unividType, Utils.GetInt32(row, "frequency_id")), new Multistring(Utils.GetString(row, "description")))
        {
            sigCode = Utils.GetString(row, "sig_code");
            dosesPerDay = new MeasuredAmount(Utils.GetDecimal(row, "doses_per_day"), UnitOfMeasure.Day);
            frequencyAmount = Utils.GetInt32(row, "frequency_amount");
            frequencyAmountUpper = Utils.GetInt32(row, "frequency_amount_upper");
            int intervalUnitID = Utils.GetInt32(row, "interval_unit_id");
            if (intervalUnitID != 0)
            {
                UnitOfMeasure intervalUnit = UnitOfMeasure.GetInstanceX(intervalUnitID);
                intervalAmount = new MeasuredAmount(Utils.GetDecimal(row, "interval_amount"), intervalUnit);
                intervalAmountUpper = new MeasuredAmount(Utils.GetDecimal(row, "interval_amount_upper"), intervalUnit);
            }
            alternateID = Utils.GetInt32(row, "alternate_frequency_id");
        }

        /// <summary>
        /// A single administration.
        /// </summary>
        public static FrequencyInterval Once
        {
            get { return table.GetX(OnceID, unividType); }
        }

        public static FrequencyInterval GetInstance(int id)
        {
            return table.Get(id);
        }

        public static FrequencyInterval[] GetAll()
        {
            return table.GetAll();
        }

        public string SigCode
        {
            get { return sigCode; }
        }

        /// <summary>
        /// Administrations per day, in the unit day.
        /// </summary>
        public MeasuredAmount DosesPerDay
        {
            get { return dosesPerDay; }
        }

        public int FrequencyAmount
        {
            get { return frequencyAmount; }
        }

        public int FrequencyAmountUpper
        {
            get { return frequencyAmountUpper; }
        }

        /// <summary>
        /// The time between administrations (6 hours for Q6H), or null.
        /// </summary>
        public MeasuredAmount IntervalAmount
        {
            get { return intervalAmount; }
        }

        public MeasuredAmount IntervalAmountUpper
        {
            get { return intervalAmountUpper; }
        }

        /// <summary>
        /// The same frequency written another way (QID for Q6H), or null.
        /// </summary>
        public FrequencyInterval AlternateExpression
        {
            get { return alternateID == 0 ? null : table.GetX(alternateID, unividType); }
        }
    }
}
