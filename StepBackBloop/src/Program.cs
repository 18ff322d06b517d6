namespace StepBackBloop;

internal static class Program
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.Run(new BloopTest());
    }
}
