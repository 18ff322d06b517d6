namespace StepBack;

using System.Runtime.ExceptionServices;
using System.Windows.Forms;

/// <summary>
/// Runs delegates on the thread that owns SyncObject.
/// </summary>
public class FormAbuser
{
    public Form SyncObject { get; set; }
    public nint Handle { get; set; }

    public FormAbuser(Form _syncObject)
    {
        SyncObject = _syncObject;
        // Reading Handle creates the window handle on the calling thread, which InvokeRequired and
        // Invoke depend on. Construct this on the UI thread.
        Handle = SyncObject.Handle;
    }

    public void Message(string msg)
    {
        MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
    /// <summary>
    /// Invokes the UI action on the form's thread.
    /// use this is you are not updating the UI at high speed.
    /// </summary>
    public void FormExecute(Action a)
    {
        if (a == null) throw new ArgumentNullException(nameof(a));

        if (SyncObject.InvokeRequired)
        {
            // Blocks until the action finishes on the UI thread, and its exception is rethrown
            // here.
            InvokeCorrectly(SyncObject, new MethodInvoker(a), Array.Empty<object>());
        }
        else
        {
            a();
        }
    }

    //*
    //* This uses the synchronization context, which does not
    //* immediately execute the lambda.
    //*
    public static void PostToUI(SendOrPostCallback callback, object state)
    {
        // Queues the callback and returns at once.
        synchronizationContext.Post(callback, state);
    }
    public async Task FormExecuteAsync(Action a)
    {
        IAsyncResult t = SyncObject.BeginInvoke(new MethodInvoker(a));

        await Task.Factory.FromAsync(t, Callback).ConfigureAwait(true);
    }
    void Callback(IAsyncResult ar)
    {
    }
    /// <summary>
    /// Created when the type is first used and bound to that thread. PostToUI targets that thread.
    /// </summary>
    static WindowsFormsSynchronizationContext synchronizationContext = new WindowsFormsSynchronizationContext();
    /// <summary>
    /// Invokes the UI action on the form's thread. Provides 1 parameter of Type T.
    /// use this is you are not updating the UI at high speed.
    /// </summary>
    public void FormExecute<T>(Action<T> a, T b)
    {
        if (a == null) throw new ArgumentNullException(nameof(a));

        if (SyncObject.InvokeRequired)
        {
            InvokeCorrectly(SyncObject, new MethodInvoker(() => a(b)), Array.Empty<object>());
        }
        else
        {
            a(b);
        }
    }

    /// <summary>
    /// Invokes the UI delegate on the form's thread.
    /// </summary>
    public void FormExecute(Delegate a)
    {
        if (a == null) throw new ArgumentNullException(nameof(a));

        if (SyncObject.InvokeRequired)
        {
            InvokeCorrectly(SyncObject, a, Array.Empty<object>());
        }
        else
        {
            // The delegate must take no parameters, or DynamicInvoke throws.
            a.DynamicInvoke(Array.Empty<object>());
        }
    }

    /// <summary>
    /// Invokes the specified action on the thread of the specific form provided.
    /// </summary>
    public void SyncObjectExecute(Form sync, Action<Object, EventArgs> a)
    {
        if (a == null) throw new ArgumentNullException(nameof(a));
        if (sync == null) throw new ArgumentNullException(nameof(sync));

        if (sync.InvokeRequired)
        {
            // Handlers receive a null sender and null EventArgs.
            InvokeCorrectly(sync, new MethodInvoker(() => a(null, null)), Array.Empty<object>());
        }
        else
        {
            a(null, null);
        }
    }
    public delegate void ActionDelegate(Action a);
    public delegate void ActionDelegateT<T>(Action<T> a, T b);
    public delegate void GenericDelegate();
    private object InvokeCorrectly(Control control, Delegate method, params object[] args)
    {
        Exception failure = null;

        var result = control.Invoke(new Func<object>
        (
                                    () =>
            {
                try
                {
                    return method.DynamicInvoke(args);
                }
                catch (Exception ex)
                {
                    // DynamicInvoke wraps the target's exception in TargetInvocationException, and
                    // InnerException holds the original.
                    failure = ex.InnerException;
                    return failure;
                }
            }
        ));

        if (failure != null)
        {
            // Rethrows on the caller's thread with the original stack trace kept.
            ExceptionDispatchInfo.Capture(failure).Throw();
        }

        return result;
    }
    public nint GetHandle() => this.Handle;
}
