using StepBack.Helpers;

namespace StepBack.Nerve
{
    /// <summary>
    /// The text form in which a synapse sends a vision or an entity bag through its pipe: the
    /// binary serialization of StaticExtensions, as Base64.
    /// </summary>
    public static class SynapseText
    {
        public static string BinSerializeText<T>(this T source) => StaticExtensions.BinSerializeText(source);

        public static T BinDeserializeText<T>(this string text) => StaticExtensions.BinDeserializeText<T>(text);
    }
}
