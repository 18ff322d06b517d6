namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// What a switch expression throws when no arm matches (net48 does not have it).
    /// </summary>
    public sealed class SwitchExpressionException : InvalidOperationException
    {
        public SwitchExpressionException(object unmatchedValue)
            : base($"Non-exhaustive switch expression failed to match its input. Unmatched value was {unmatchedValue}.") { }
    }
}
