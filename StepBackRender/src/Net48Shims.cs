namespace StepBackRender
{
    // What net48 lacks of the calls that StepBackRender makes.
    internal static class Net48Shims
    {
        public static T Invoke<T>(this Control control, Func<T> method) => (T)control.Invoke(method);
    }
}
