/*
 * Declares a settable long Serial and equality between serialized objects.
 */
namespace StepBack.WorldEmulator
{
    public interface ISerialized : IEquatable<ISerialized>
    {
        public long Serial { get; set; }

        new bool Equals(ISerialized other);
    }
}
