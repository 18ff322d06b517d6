/*
 * Edits a sound-effect script kept as one colon-separated line in the text box. Each slider or
 * number box change calls UpdateStringCode, which rewrites that line from all control values; Load
 * parses the line back into the controls, and Play passes the trimmed line to
 * BloopLogic.FireBloop. FormExecute and InvokeCorrectly let other threads run code on the form's
 * UI thread.
 */
using StepBack;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Voice;
using System.Reflection;

namespace StepBackBloop;

public partial class BloopTest : Form
{
    public BloopTest()
    {
        InitializeComponent();
        // Runs after InitializeComponent, so the controls exist before BloopLogic is set up.
        BloopLogic.Init();
    }

    private void btnPlay_Click(object sender, EventArgs e)
    {
        try
        {
            BloopLogic.FireBloop(tbScript.Text.Trim());
        }
        catch
        {
            MessageBox.Show("Bloop has failed to generate the SFX. The sample length either exceeded the buffer size or generated invalid values");
        }
    }

    public void FormExecute(Action a)
    {
        if (a == null)
            throw new ArgumentNullException(nameof(a));
        // Off the UI thread the action is marshalled through Invoke; on it, the action runs
        // directly, since nothing needs marshalling.
        if (InvokeRequired)
            InvokeCorrectly(this, new MethodInvoker(a));
        else
            a();
    }

    /// <summary>
    /// Runs the delegate synchronously on the control's thread and rethrows any failure on the
    /// calling thread.
    /// </summary>
    private object InvokeCorrectly(Control control, Delegate method, params object[] args)
    {
        Exception failure = null;

        object returnValue = control.Invoke(new Func<object>(()
          =>
        {
            try
            {
                return method.DynamicInvoke(args);
            }
            catch (Exception ex)
            {
                // DynamicInvoke wraps the delegate's exception in a TargetInvocationException, so
                // the inner exception is the real failure.
                failure = ex.InnerException;
                return failure;
            }
        }));

        if (failure != null)
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();

        return returnValue;
    }




    public nint GetHandle()
    {
        return this.Handle;
    }

    public void Message(string msg)
    {

    }

    private void VoiceTest_Load(object sender, EventArgs e)
    {
        UpdateStringCode();
    }

    private void tbBaseFreq_Scroll(object sender, EventArgs e)
    {
        UpdateStringCode();
    }

    private void tbJumpFrequency_Scroll(object sender, EventArgs e)
    {
        UpdateStringCode();
    }

    private void tbTierFrequency_Scroll(object sender, EventArgs e)
    {
        UpdateStringCode();
    }

    private void tbFragmentDuration_Scroll(object sender, EventArgs e)
    {
        UpdateStringCode();
    }

    private void nmTierCoefficient_ValueChanged(object sender, EventArgs e)
    {
        UpdateStringCode();
    }

    private void nmDurationCoefficient_ValueChanged(object sender, EventArgs e)
    {
        UpdateStringCode();
    }

    private void nmFragments_ValueChanged(object sender, EventArgs e)
    {
        UpdateStringCode();
    }

    private void nmLoops_ValueChanged(object sender, EventArgs e)
    {
        UpdateStringCode();
    }

    Dictionary<string, SpeechVoice> knownVoiceTemplates = new();
    bool ignoreSlidersChange = false;
    bool doNotLoadCustom = false;
    bool doNotSelectVoice = false;

    private void nmJumpCoeff_ValueChanged(object sender, EventArgs e)
    {
        UpdateStringCode();
    }

    private void nmAttenuation_ValueChanged(object sender, EventArgs e)
    {
        UpdateStringCode();
    }

    /// <summary>
    /// Field order is fixed and must match the indexes btnLoad_Click reads. With the designer
    /// defaults the line is "200:15:1:12:2:69:2:4:3:0:0".
    /// </summary>
    public void UpdateStringCode()
    {
        var bFreq = tbBaseFreq.Value;
        var jFreq = tbJumpFrequency.Value;
        var jCoeff = Convert.ToInt32(nmJumpCoeff.Value);
        var fragDur = tbFragmentDuration.Value;
        var durMul = Convert.ToInt32(nmDurationCoefficient.Value);
        var tFreq = tbTierFrequency.Value;
        var tMul = Convert.ToInt32(nmTierCoefficient.Value);
        var loops = Convert.ToInt32(nmLoops.Value);
        var frags = Convert.ToInt32(nmFragments.Value);
        var atn = Convert.ToInt32(nmAttenuation.Value);
        var atnD = Convert.ToInt32(nmAtnDelay.Value);
        lbBaseFreq.Text = $"Base Frequency: {bFreq}";
        lbJumpFrequency.Text = $"Jump Frequency: {jFreq}";
        lbTierFrequency.Text = $"Tier Frequency: {tFreq}";
        lbFragmentDuration.Text = $"Fragment Duration: {fragDur}";
        tbScript.Text = $"{bFreq}:{jFreq}:{jCoeff}:{fragDur}:{durMul}:{tFreq}:{tMul}:{loops}:{frags}:{atn}:{atnD}";
    }

    private void btnNew_Click(object sender, EventArgs e)
    {
        tbBaseFreq.Value = 420;
        tbJumpFrequency.Value = 0;
        nmJumpCoeff.Value = 0;
        tbFragmentDuration.Value = 69;
        nmDurationCoefficient.Value = 0;
        tbTierFrequency.Value = 0;
        nmTierCoefficient.Value = 0;
        nmLoops.Value = 1;
        nmFragments.Value = 1;
        nmAttenuation.Value = 0;
        nmAtnDelay.Value = 0;
        // Needed because setting a TrackBar's Value in code does not raise Scroll, and a
        // NumericUpDown whose value is unchanged raises no ValueChanged.
        UpdateStringCode();
    }

    private void btnLoad_Click(object sender, EventArgs e)
    {
        // At least eleven fields are needed; fewer throw IndexOutOfRangeException, and a value
        // outside a control's Minimum–Maximum throws ArgumentOutOfRangeException.
        var data = tbScript.Text.Trim().Split(':');
        tbBaseFreq.Value = Convert.ToInt32(data[0]);
        tbJumpFrequency.Value = Convert.ToInt32(data[1]);
        // Setting this value can raise ValueChanged, which rewrites the text box mid-load; the
        // fields were already split into data, so later lines still read the loaded values.
        nmJumpCoeff.Value = Convert.ToInt32(data[2]);
        tbFragmentDuration.Value = Convert.ToInt32(data[3]);
        nmDurationCoefficient.Value = Convert.ToInt32(data[4]);
        tbTierFrequency.Value = Convert.ToInt32(data[5]);
        nmTierCoefficient.Value = Convert.ToInt32(data[6]);
        nmLoops.Value = Convert.ToInt32(data[7]);
        nmFragments.Value = Convert.ToInt32(data[8]);
        nmAttenuation.Value = Convert.ToInt32(data[9]);
        nmAtnDelay.Value = Convert.ToInt32(data[10]);
    }

    private void nmAtnDelay_ValueChanged(object sender, EventArgs e)
    {
        UpdateStringCode();
    }
}
