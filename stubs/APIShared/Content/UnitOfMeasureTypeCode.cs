// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

namespace BrimeDex.APIShared.Content
{
    /// <summary>
    /// The kind of a simple unit (column unit_type_code of galritix_master_unit): 1 mass, 2 volume,
    /// 3 quantity, 4 time, 5 area, 6 activity; 9 marks a unit made of components.
    /// </summary>
    public sealed class UnitOfMeasureTypeCode
    {
        internal const int TimeCode = 4;

        private static readonly UnitOfMeasureTypeCode volume = new UnitOfMeasureTypeCode(2);
        private static readonly UnitOfMeasureTypeCode quantity = new UnitOfMeasureTypeCode(3);

        private readonly int code;

        private UnitOfMeasureTypeCode(int code)
        {
            this.code = code;
        }

        public static UnitOfMeasureTypeCode Quantity
        {
            get { return quantity; }
        }

        public static UnitOfMeasureTypeCode Volume
        {
            get { return volume; }
        }

        internal static UnitOfMeasureTypeCode GetInstance(int code)
        {
            return new UnitOfMeasureTypeCode(code);
        }

        public override bool Equals(object obj)
        {
            UnitOfMeasureTypeCode other = obj as UnitOfMeasureTypeCode;
            return other != null && other.code == code;
        }

        public override int GetHashCode()
        {
            return code;
        }

        public override string ToString()
        {
            return code.ToString();
        }
    }
}
