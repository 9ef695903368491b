/*
 * Kinds of Medicare Part D screening messages, with fixed numeric values from 0 to 10, so
 * reordering the members keeps each stored or serialized number unchanged.
 */
using System;

namespace BrimeDex.DIF4.Screening.MedicarePartD {
    [Serializable]
    public enum MedicareMessageType {
        Message_NoThreshold = 0,
        Message_ThresholdExceeded = 1,
        Message_ThresholdNotExceeded = 2,
        InputError_MissingDoseFrequencies = 3,
        InputError_MultipleIngredientNoDosageForm = 4,
        InputError_UnsupportedDrugConcepts = 5,
        InputError_UnconvertibleDoseUnits = 6,
        InputError_MissingPatientParameter = 7,
        DataUnavailable_Morphine = 8,
        InputError_MissingDosing = 9,
        InputError_MissingDoseAmount = 10
    }
}
