/*
 * A one-method sink that takes one text message per call.
 */
namespace StepBack.Helpers
{
    public interface ILogger
    {
        void Message(string msg);
    }
}
