/*
 * Defines a closed set of dosing message kinds: the class is sealed and its constructor private,
 * so the only instances are the static readonly fields declared below. Each instance holds a
 * private enum value, which is what equality compares, plus a family and a description text built
 * as "family - text". GetAll returns a new array holding every declared instance, and ToString
 * returns the built description.
 */
using System;
using BrimeDex.DIF4.Core.Dosing;
namespace BrimeDex.DIF4.Screening.Dosing
{
    /// <summary>
    /// Types of messages that might be returned.
    /// </summary>
    public sealed class DosingMessageType : IEquatable<DosingMessageType>
    {
        /// <summary>
        /// Private backing values that give each instance its identity for Equals. Because the enum
        /// is private, callers never see these numbers, but every declared instance must get a
        /// different member or two instances would compare equal.
        /// </summary>
        private enum DosingMessageTypeEnum
        {
            /// <summary>
            /// The numbers run from 0 to 39 without gaps and are grouped by name prefix. Only the
            /// Equals comparison reads them.
            /// </summary>
            WarningMessage_HepaticWarningMessage = 0,
            WarningMessage_RenalWarningMessage = 1,
            WarningMessage_RenalWarningMessageSignificantImpairment = 2,
            ExclusionMessage_NoDosingInformationForAge_MinMax = 3,
            ExclusionMessage_NoDosingInformationForDrug_MinMax = 4,
            ExclusionMessage_ConcomitantOrganFailure = 5,
            ExclusionMessage_AgeExclusionMessage = 6,
            ExclusionMessage_DrugExclusionMessage = 7,
            ExclusionMessage_SeeMonographMessage = 8,
            ExclusionMessage_FootnoteMessage = 9,
            ExclusionMessage_ExclusionMessageText = 10,
            ExclusionMessage_NextScreeningDoseText = 11,
            ExclusionMessage_NoRecordForThisLevelOfCrCl = 12,
            ExclusionMessage_DoseAgeText = 13,
            ExclusionMessage_DosingNotSupported = 14,
            ExclusionMessage_NoDosingForDrug = 15,
            ExclusionMessage_NoDosingForOrderandProfileInformation = 16,
            ExclusionMessage_ContinuousInfusionLessThan24hours = 17,

            /// <summary>
            /// Notification members occupy 18 through 24. Their instances below are all created
            /// with the NotificationMessage family.
            /// </summary>
            Notification_RenalAdjustmentCodeSubstituion = 18,
            Notification_ChemoDosingNotificaitonMessage = 19,
            Notification_GreaterThan30DayFrequencyDosingMessage = 20,
            Notification_FootnoteMessage = 21,
            Notification_HighOutputRenalFailure = 22,
            Notification_NonIndicationSpecificDosing = 23,
            Notification_PreferredRenalAdjustmentCodeNotSelectedDefaultRecordSelected = 24,

            /// <summary>
            /// Values 25 through 39 mix the ScreeningInputError and MissingOrderInformation
            /// prefixes. Several instances named MissingOrderInformation are backed by
            /// ScreeningInputError members here, so the instance name and the enum name do not
            /// always match.
            /// </summary>
            ScreeningInputError_PatientWeightRequired = 25,
            ScreeningInputError_Dosing_PreviouslyAdministeredAmount_UnitError = 26,
            ScreeningInputError_PatientGestationalRequired = 27,
            ScreeningInputError_ContinuousWithNonRateBaseDoseAmount = 28,
            ScreeningInputError_Dosing_ContinuousInfusionWithFrequencyError = 29,
            ScreeningInputError_Dosing_ClinicalRouteRequired = 30,
            ScreeningInputError_Dosing_DoseTypeRequired = 31,
            MissingOrderInformation_PatientAgeRequired = 32,
            MissingOrderInformation_SingleDoseRequired = 33,
            ScreeningInputError_DosingObjectRequired = 34,
            ScreeningInputError_DosingAmountIsRequired = 35,
            ScreeningInputError_DosingAmountMustBeGreaterThanZero = 36,
            ScreeningInputError_Dosing_PreviouslyAdministeredAmount_GreaterThanZero = 37,
            ScreeningInputError_IntermittentWithRateBasedDoseAmount = 38,
            MissingOrderInformation_PatientBodySurfaceAreaRequired = 39
        }

        /// <summary>
        /// Identity of this instance. Set once in the constructor and compared by Equals.
        /// </summary>
        private DosingMessageTypeEnum value;

        /// <summary>
        /// Category given at construction. It is taken from the constructor argument and not from
        /// the instance's name prefix, and it also becomes the leading part of the description.
        /// </summary>
        private DosingMessageFamily family;
        /// <summary>
        /// Exposes the family so callers can group messages by category without parsing the
        /// description text.
        /// </summary>
        public DosingMessageFamily Family
        {
            get { return family; }
        }


        /// <summary>
        /// Display text built once in the constructor. ToString returns it unchanged.
        /// </summary>
        private string description;

        /// <summary>
        /// Private, so new kinds can only be added by declaring another static field in this class.
        /// The type argument sets equality, the family sets grouping, and desc is the readable part
        /// of the text.
        /// </summary>
        private DosingMessageType(DosingMessageTypeEnum type, DosingMessageFamily family, string desc)
        {
            this.value = type;
            this.family = family;
            // String.Format uses the family's string form. For the hepatic instance this gives
            // that form, then " - Hepatic Warning Message". Because String.Format never returns
            // null, ToString never returns null either.
            this.description = String.Format("{0} - {1}", family, desc);
        }


        #region Dosing Message Type Declaration

        //Renal Warning Messages

        public static readonly DosingMessageType WarningMessage_HepaticWarningMessage = new DosingMessageType(DosingMessageTypeEnum.WarningMessage_HepaticWarningMessage, DosingMessageFamily.WarningMessage, "Hepatic Warning Message");

        /// <summary>
        /// Static readonly initializers run once, in declaration order, before the class is first
        /// used. The constructor reads only its parameters, so the order of these declarations has
        /// no effect on the results.
        /// </summary>
        public static readonly DosingMessageType WarningMessage_RenalWarningMessage = new DosingMessageType(DosingMessageTypeEnum.WarningMessage_RenalWarningMessage, DosingMessageFamily.WarningMessage, "Renal Warning Message");

        //Exclusion Messages
        public static readonly DosingMessageType ExclusionMessage_ContinuousInfusionLessThan24hours = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_ContinuousInfusionLessThan24hours, DosingMessageFamily.ExclusionMessage, "Continuous Infusion Less Than 24 Hours");

        /// <summary>
        /// The family argument alone decides the Family value, so each new field must pass the
        /// family that matches where it should be grouped.
        /// </summary>
        public static readonly DosingMessageType ExclusionMessage_NoDosingForOrderandProfileInformation = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_NoDosingForOrderandProfileInformation, DosingMessageFamily.ExclusionMessage, "No Dosing for Profile and Order");

        public static readonly DosingMessageType ExclusionMessage_NoDosingForDrug = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_NoDosingForDrug, DosingMessageFamily.ExclusionMessage, "No Dosing Information For Drug");

        public static readonly DosingMessageType ExclusionMessage_NoDosingInformationForDrug_MinMax = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_NoDosingInformationForDrug_MinMax, DosingMessageFamily.ExclusionMessage, "No Dosing Information For Drug MinMax");

        public static readonly DosingMessageType ExclusionMessage_NoDosingInformationForAge_MinMax = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_NoDosingInformationForAge_MinMax, DosingMessageFamily.ExclusionMessage, "No Dosing Information For Age - MinMax");

        public static readonly DosingMessageType ExclusionMessage_ExclusionMessageText = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_ExclusionMessageText, DosingMessageFamily.ExclusionMessage, "Exclusion Message Text");

        public static readonly DosingMessageType ExclusionMessage_NextScreeningDoseText = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_NextScreeningDoseText, DosingMessageFamily.ExclusionMessage, "Exclusion Next Screening Dose Text");

        public static readonly DosingMessageType ExclusionMessage_DoseAgeText = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_DoseAgeText, DosingMessageFamily.ExclusionMessage, "Exclusion Message DoseAge Text");

        public static readonly DosingMessageType ExclusionMessage_FootnoteMessage = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_FootnoteMessage, DosingMessageFamily.ExclusionMessage, "See Footnote Exclusion Reason");

        /// <summary>
        /// This exclusion-named instance is created with the NotificationMessage family. Its Family
        /// and its description prefix therefore report a notification, while its identity is still
        /// enum value 12.
        /// </summary>
        public static readonly DosingMessageType ExclusionMessage_NoRecordForThisLevelOfCrCl = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_NoRecordForThisLevelOfCrCl, DosingMessageFamily.NotificationMessage, "Exclusion Message for CrCl");

        public static readonly DosingMessageType ExclusionMessage_ConcomitantOrganFailure = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_ConcomitantOrganFailure, DosingMessageFamily.ExclusionMessage, "Concomitant Organ Failure Exclusion");

        public static readonly DosingMessageType ExclusionMessage_AgeExclusionMessage = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_AgeExclusionMessage, DosingMessageFamily.ExclusionMessage, "Age Exclusion Message");

        public static readonly DosingMessageType ExclusionMessage_DrugExclusionMessage = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_DrugExclusionMessage, DosingMessageFamily.ExclusionMessage, "Drug Exclusion Message");

        public static readonly DosingMessageType ExclusionMessage_SeeMonographMessage = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_SeeMonographMessage, DosingMessageFamily.ExclusionMessage, "Monograph Exclusion");

        /// <summary>
        /// Its description text mentions a concept level rather than repeating the field name, so
        /// it is the display text that callers see, not a lookup key.
        /// </summary>
        public static readonly DosingMessageType ExclusionMessage_DosingNotSupported = new DosingMessageType(DosingMessageTypeEnum.ExclusionMessage_DosingNotSupported, DosingMessageFamily.ExclusionMessage, "GALRITIX Concept Level Not Supported");

        //Notification Messages
        
        public static readonly DosingMessageType Notification_PreferredRenalAdjustmentCodeNotSelectedDefaultRecordSelected
            = new DosingMessageType(DosingMessageTypeEnum.Notification_PreferredRenalAdjustmentCodeNotSelectedDefaultRecordSelected, DosingMessageFamily.NotificationMessage, "Notification - Preferred Record Not Selected - Default Returned");

        /// <summary>
        /// Declared here in a different order than its enum value (23). Declaration order does not
        /// matter because identity comes from the enum member passed in.
        /// </summary>
        public static readonly DosingMessageType Notification_NonIndicationSpecificDosing = new DosingMessageType(DosingMessageTypeEnum.Notification_NonIndicationSpecificDosing, DosingMessageFamily.NotificationMessage, "Notification - Non Indication Specific Disease Notification");
        
        public static readonly DosingMessageType Notification_RenalAdjustmentCodeSubstituion = new DosingMessageType(DosingMessageTypeEnum.Notification_RenalAdjustmentCodeSubstituion, DosingMessageFamily.NotificationMessage, "Notification - The renal adjustment code sought was not found");

        public static readonly DosingMessageType Notification_FootnoteMessage = new DosingMessageType(DosingMessageTypeEnum.Notification_FootnoteMessage, DosingMessageFamily.NotificationMessage, "Notification - Footnote Notification");

        /// <summary>
        /// The field name spells "Notification" correctly, but it passes the enum member spelled
        /// Notificaiton. Both names refer to value 19.
        /// </summary>
        public static readonly DosingMessageType Notification_ChemoDosingNotificationMessage = new DosingMessageType(DosingMessageTypeEnum.Notification_ChemoDosingNotificaitonMessage, DosingMessageFamily.NotificationMessage, "Notification - Single Dose in a Cycle Chemo Notification");

        public static readonly DosingMessageType Notification_GreaterThan30DayFrequencyDosingMessage = new DosingMessageType(DosingMessageTypeEnum.Notification_GreaterThan30DayFrequencyDosingMessage, DosingMessageFamily.NotificationMessage, "Notification - Maintenance Dose Coded as a Single Dose");

        public static readonly DosingMessageType Notification_HighOutputRenalFailure = new DosingMessageType(DosingMessageTypeEnum.Notification_HighOutputRenalFailure, DosingMessageFamily.NotificationMessage, "Notification - Notification High Output Renal Failure");

        //Missing Information Messages
        public static readonly DosingMessageType MissingOrderInformation_SingleDoseRequired = new DosingMessageType(DosingMessageTypeEnum.MissingOrderInformation_SingleDoseRequired, DosingMessageFamily.MissingOrderInformation, "Missing Single Dose");

        public static readonly DosingMessageType MissingOrderInformation_PatientAgeRequired = new DosingMessageType(DosingMessageTypeEnum.MissingOrderInformation_PatientAgeRequired, DosingMessageFamily.MissingOrderInformation, "Patient Age is Required");

        /// <summary>
        /// The name says MissingOrderInformation, but it is backed by
        /// ScreeningInputError_PatientWeightRequired (25). Equals uses that enum value, and Family
        /// reports MissingOrderInformation.
        /// </summary>
        public static readonly DosingMessageType MissingOrderInformation_PatientWeightRequired = new DosingMessageType(DosingMessageTypeEnum.ScreeningInputError_PatientWeightRequired, DosingMessageFamily.MissingOrderInformation, "Patient Weight is Required");

        /// <summary>
        /// Backed by ScreeningInputError_PatientGestationalRequired (27) with the
        /// MissingOrderInformation family. Same mix of naming as the weight instance above.
        /// </summary>
        public static readonly DosingMessageType MissingOrderInformation_PatientGestationalRequired = new DosingMessageType(DosingMessageTypeEnum.ScreeningInputError_PatientGestationalRequired, DosingMessageFamily.MissingOrderInformation, "Patient Gestational Age at Birth is Required");

        /// <summary>
        /// Backed by value 30 (ScreeningInputError_Dosing_ClinicalRouteRequired). The following
        /// dose type (31) and dose amount (35) instances pair ScreeningInputError enum members with
        /// the MissingOrderInformation family in the same way.
        /// </summary>
        public static readonly DosingMessageType MissingOrderInformation_ClinicalRouteRequired = new DosingMessageType(DosingMessageTypeEnum.ScreeningInputError_Dosing_ClinicalRouteRequired, DosingMessageFamily.MissingOrderInformation, "Clinical Route Required");

        public static readonly DosingMessageType MissingOrderInformation_DoseTypeRequired = new DosingMessageType(DosingMessageTypeEnum.ScreeningInputError_Dosing_DoseTypeRequired, DosingMessageFamily.MissingOrderInformation, "Dose Type Required");

        public static readonly DosingMessageType MissingOrderInformation_DosingAmountIsRequired = new DosingMessageType(DosingMessageTypeEnum.ScreeningInputError_DosingAmountIsRequired, DosingMessageFamily.MissingOrderInformation, "Dose Amount is Required");

        public static readonly DosingMessageType MissingOrderInformation_PatientBodySurfaceAreaRequired = new DosingMessageType(DosingMessageTypeEnum.MissingOrderInformation_PatientBodySurfaceAreaRequired, DosingMessageFamily.MissingOrderInformation, "Patient Body Surface Area is required");
        //ScreeningInputErrors

        public static readonly DosingMessageType ScreeningInputError_DosingObjectRequired = new DosingMessageType(DosingMessageTypeEnum.ScreeningInputError_DosingObjectRequired, DosingMessageFamily.ScreeningInputErrorMessage, "Dosing Object Required");

        /// <summary>
        /// ScreeningInputError instances are the only ones created with the
        /// ScreeningInputErrorMessage family. This one flags a continuous route whose dose amount
        /// is not rate based.
        /// </summary>
        public static readonly DosingMessageType ScreeningInputError_ContinuousWithNonRateBaseDoseAmount = new DosingMessageType(DosingMessageTypeEnum.ScreeningInputError_ContinuousWithNonRateBaseDoseAmount, DosingMessageFamily.ScreeningInputErrorMessage, "Continuous Route with a Non Rate Based Dose Amount");

        public static readonly DosingMessageType ScreeningInputError_IntermittentWithRateBasedDoseAmount = new DosingMessageType(DosingMessageTypeEnum.ScreeningInputError_IntermittentWithRateBasedDoseAmount, DosingMessageFamily.ScreeningInputErrorMessage, "Intermittent Route with a Rate Based Dose Amount");

        public static readonly DosingMessageType ScreeningInputError_Dosing_ContinuousInfusionWithFrequencyError = new DosingMessageType(DosingMessageTypeEnum.ScreeningInputError_Dosing_ContinuousInfusionWithFrequencyError, DosingMessageFamily.ScreeningInputErrorMessage, "Continuous Infusion with Frequency");

        public static readonly DosingMessageType ScreeningInputError_Dosing_PreviouslyAdministeredAmount_UnitError = new DosingMessageType(DosingMessageTypeEnum.ScreeningInputError_Dosing_PreviouslyAdministeredAmount_UnitError, DosingMessageFamily.ScreeningInputErrorMessage, "Previously Administered Amount Error");
        /// <summary>
        /// This instance and the next share the same description text but are backed by enum values
        /// 36 and 37. They print identically, yet Equals tells them apart.
        /// </summary>
        public static readonly DosingMessageType ScreeningInputError_DosingAmountMustBeGreaterThanZero = new DosingMessageType(DosingMessageTypeEnum.ScreeningInputError_DosingAmountMustBeGreaterThanZero, DosingMessageFamily.ScreeningInputErrorMessage, "Dose Amount Must Be Greater Than Zero");
        /// <summary>
        /// Uses enum value 37, so it is not equal to the instance above even though ToString
        /// returns the same text for both.
        /// </summary>
        public static readonly DosingMessageType ScreeningInputError_Dosing_PreviouslyAdministeredAmount_GreaterThanZero = new DosingMessageType(DosingMessageTypeEnum.ScreeningInputError_Dosing_PreviouslyAdministeredAmount_GreaterThanZero, DosingMessageFamily.ScreeningInputErrorMessage, "Dose Amount Must Be Greater Than Zero");

        #endregion

        /// <summary>
        /// Strongly typed equality that compares only the private enum value; family and
        /// description take no part. Since every declared instance has a different value, two
        /// references compare equal here exactly when they refer to the same declared instance.
        /// </summary>
        public bool Equals(DosingMessageType other)
        {
            // The cast to object makes the null check a plain reference test rather than a call to
            // any == operator. A null argument returns false instead of throwing.
            return (object)other != null && this.value.Equals(other.value);
        }

        /// <summary>
        /// Returns the "family - text" string built in the constructor, so it is suited to display
        /// or logging rather than to comparison.
        /// </summary>
        public override string ToString()
        {
            // The description field is already a string, so calling ToString on it returns that
            // same string.
            return description.ToString();
        }

        /// <summary>
        /// Builds a new array on each call, so a caller can sort or change the result without
        /// affecting other callers or the static fields.
        /// </summary>
        public static DosingMessageType[] GetAll()
        {
            // Lists all 39 declared static instances, roughly in enum order. A new static field
            // appears here only if it is also added to this list by hand.
            return new DosingMessageType[]{
                WarningMessage_HepaticWarningMessage, 
                WarningMessage_RenalWarningMessage, 
                ExclusionMessage_NoDosingInformationForAge_MinMax, 
                ExclusionMessage_NoDosingInformationForDrug_MinMax, 
                ExclusionMessage_ConcomitantOrganFailure, 
                ExclusionMessage_AgeExclusionMessage, 
                ExclusionMessage_DrugExclusionMessage, 
                ExclusionMessage_SeeMonographMessage, 
                ExclusionMessage_FootnoteMessage, 
                ExclusionMessage_ExclusionMessageText, 
                ExclusionMessage_NextScreeningDoseText, 
                ExclusionMessage_NoRecordForThisLevelOfCrCl, 
                ExclusionMessage_DoseAgeText, 
                ExclusionMessage_DosingNotSupported, 
                ExclusionMessage_NoDosingForDrug, 
                ExclusionMessage_NoDosingForOrderandProfileInformation, 
                ExclusionMessage_ContinuousInfusionLessThan24hours, 
                Notification_RenalAdjustmentCodeSubstituion, 
                Notification_ChemoDosingNotificationMessage, 
                Notification_GreaterThan30DayFrequencyDosingMessage, 
                Notification_FootnoteMessage, 
                Notification_HighOutputRenalFailure, 
                Notification_NonIndicationSpecificDosing,
                Notification_PreferredRenalAdjustmentCodeNotSelectedDefaultRecordSelected,
                MissingOrderInformation_PatientWeightRequired, 
                ScreeningInputError_Dosing_PreviouslyAdministeredAmount_UnitError, 
                MissingOrderInformation_PatientGestationalRequired, 
                ScreeningInputError_ContinuousWithNonRateBaseDoseAmount, 
                ScreeningInputError_Dosing_ContinuousInfusionWithFrequencyError, 
                MissingOrderInformation_ClinicalRouteRequired, 
                MissingOrderInformation_DoseTypeRequired, 
                MissingOrderInformation_PatientAgeRequired, 
                ScreeningInputError_DosingObjectRequired, 
                MissingOrderInformation_DosingAmountIsRequired, 
                MissingOrderInformation_SingleDoseRequired,
                MissingOrderInformation_PatientBodySurfaceAreaRequired,
                ScreeningInputError_DosingAmountMustBeGreaterThanZero, 
                ScreeningInputError_Dosing_PreviouslyAdministeredAmount_GreaterThanZero, 
                ScreeningInputError_IntermittentWithRateBasedDoseAmount
                };
        }
    }
}
