namespace StepBackSdkLauncher
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms requires a single-threaded apartment on the UI thread for COM-based
        /// features.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SdkLauncher());
        }
    }
}
