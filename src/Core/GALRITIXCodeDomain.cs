namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// GALRITIXCode code type ids.
    /// </summary>
    internal static class GALRITIXCodeDomain
    {
        internal const int GenericDrugConsumerAvailabilityCode = 101;
    }
}
