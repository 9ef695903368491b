namespace BrimeDex.DIF4.Core.MedicarePartD {
    /// <summary>
    /// Medicare Part D measure whose dose strength MedicareDoseStrength_NDC returns.
    /// </summary>
    internal enum MedicarePartDCode {
        Acetaminophen = 1,
        MorphineEquivalent = 2
    }
}
