namespace StepBack.Models
{
    /// <summary>
    /// The order matters. Code that casts a random number from 0 to 6 gets only Neutral through
    /// Prism.
    /// </summary>
    public enum Element
    {
        Neutral,
        Silly,
        Talkative,
        Careless,
        Wishful,
        Unlucky,
        Reasonable,
        Prism,
        Void,
        /// <summary>
        /// No element at all, e.g. nothing carried.
        /// </summary>
        NULL,
    }
}
