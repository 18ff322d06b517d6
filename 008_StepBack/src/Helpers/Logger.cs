namespace StepBack.Helpers
{
    public partial class Logger : ILogger
    {
    }
}
