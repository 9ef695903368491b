/*
 * Defines a closed set of five dosing message families as shared read-only instances, each pairing
 * a private enum value with a display text. The static constructor builds every instance once and
 * stores them in a fixed order for GetAll. The private constructor keeps callers from creating
 * other instances. Equality compares the enum value, and ToString returns the display text.
 */
namespace BrimeDex.DIF4.Screening.Dosing
{
    using System;
    using System.Collections.Generic;

    public class DosingMessageFamily : IEquatable<DosingMessageFamily>, IEquatable<Object>
    {
        #region enum
        private enum DosingMessageFamilyEnum
        {
            WarningMessage = 0,
            ExclusionMessage = 1,
            ScreeningInputError = 2,
            NotificationMessage = 3,
            MissingOrderInformation = 4,
        };
        #endregion

        #region static definition
        /// <summary>
        /// Holds the five instances in the order WarningMessage, ExclusionMessage,
        /// ScreeningInputErrorMessage, NotificationMessage, MissingOrderInformation, and is filled
        /// only in the static constructor.
        /// </summary>
        private static DosingMessageFamily[] getall;
        public static readonly DosingMessageFamily WarningMessage;
        public static readonly DosingMessageFamily ExclusionMessage;
        public static readonly DosingMessageFamily ScreeningInputErrorMessage;
        public static readonly DosingMessageFamily NotificationMessage;
        public static readonly DosingMessageFamily MissingOrderInformation;
        #endregion

        #region member defination
        private DosingMessageFamilyEnum value;
        private string description;
        #endregion

        public override String ToString()
        {
            return this.description.ToString();
        }

        #region static constructor
        static DosingMessageFamily()
        {
            WarningMessage = new DosingMessageFamily(DosingMessageFamilyEnum.WarningMessage, "Warning Message");
            ExclusionMessage = new DosingMessageFamily(DosingMessageFamilyEnum.ExclusionMessage, "Exclusion Message");
            ScreeningInputErrorMessage = new DosingMessageFamily(DosingMessageFamilyEnum.ScreeningInputError, "Screen Input Error Message");
            NotificationMessage = new DosingMessageFamily(DosingMessageFamilyEnum.NotificationMessage, "Notification Message");
            MissingOrderInformation = new DosingMessageFamily(DosingMessageFamilyEnum.MissingOrderInformation, "Missing Order Information");

            // The list is built after all five fields are assigned, so it holds no null entries.
            getall = new List<DosingMessageFamily>
            {
                WarningMessage,
                ExclusionMessage,
                ScreeningInputErrorMessage,
                NotificationMessage,
                MissingOrderInformation
            }.ToArray();
        }
        #endregion

        #region constructor
        private DosingMessageFamily(DosingMessageFamilyEnum value, string desc)
        {
            this.value = value;
            this.description = desc;
        }
        #endregion

        #region static methods
        /// <summary>
        /// Returns the stored array itself rather than a new copy, so each call yields the same
        /// array object.
        /// </summary>
        public static DosingMessageFamily[] GetAll()
        {
            return DosingMessageFamily.getall;
        }
        #endregion

        #region IEquatable implementation
        public Boolean Equals(DosingMessageFamily other)
        {
            // The == here compares references, since the class defines no operator overload.
            if (other == null)
                return false;
            else
                return this.value == other.value;
        }

        /// <summary>
        /// Any argument that is null or not a DosingMessageFamily becomes null through the as cast,
        /// so the call returns false.
        /// </summary>
        public Boolean Equals(Object other)
        {
            return this.Equals(other as DosingMessageFamily);
        }
        #endregion
    }
}
