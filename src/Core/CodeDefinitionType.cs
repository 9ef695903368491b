namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Code definition type of a property name whose values are not codes.
    /// </summary>
    internal static class CodeDefinitionType
    {
        internal const int None = 0;
    }
}
