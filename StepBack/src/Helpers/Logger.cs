namespace StepBack.Helpers
{
    public partial class Logger : ILogger
    {
        /// <summary>
        /// Appends the message to DATA/log.txt and hands it to Globals.Log.
        /// </summary>
        public void Message(string msg)
        {
            lock (this) System.IO.File.AppendAllText(System.IO.Path.Combine(Globals.dataDir, "log.txt"), $"{System.DateTime.Now:O} {msg}{System.Environment.NewLine}");
            Globals.Log(msg);
        }
    }
}
