/*
 * Runs a test window for the speech voice renderer. Voice presets are read by reflection from
 * VoiceTemplates into a dropdown, and their values are shown on four sliders and a sing checkbox.
 * Play speaks the script text with the selected voice. Moving any control switches the selection
 * to the Custom entry, writes the values into that entry's SpeechVoice and shows them as C#
 * source. Flags stop the selection and slider handlers from setting each other off, and
 * FormExecute lets other threads run code on the UI thread.
 */
using StepBack.Rendering.Sound;
using StepBack.Rendering.Voice;
namespace StepBackVoice
{
    public partial class VoiceTest : Form
    {
        /// <summary>
        /// Filled in VoiceTest_Load with one entry per VoiceTemplates property, keyed by its name;
        /// a repeated name overwrites the earlier entry.
        /// </summary>
        Dictionary<string, SpeechVoice> knownVoiceTemplates = new Dictionary<string, SpeechVoice>();
        private TextBox tbScript;
        private Button btnPlay;
        private ComboBox selectVoice;
        private Label lbSpeed;
        private Label lbPitch;
        private Label lbMouth;
        private Label lbThroat;
        private CheckBox singCheck;
        private Button customReset;
        private Button saveCustom;
        /// <summary>
        /// Set while LoadSliders writes control values, so the CheckedChanged raised by singCheck
        /// doesn't reach sliders_Changed and switch the selection to Custom.
        /// </summary>
        private bool ignoreSlidersChange = false;
        private TrackBar tbSpeed;
        private TrackBar tbPitch;
        private TrackBar tbMouth;
        private TrackBar tbThroat;
        /// <summary>
        /// Set for one use by sliders_Changed just before it selects Custom, so the LoadSliders
        /// call that selection triggers keeps the user's slider positions; LoadSliders clears it.
        /// </summary>
        private bool doNotLoadCustom = false;
        /// <summary>
        /// When set, selectVoice_SelectedIndexChanged skips the next selection change and clears
        /// the flag.
        /// </summary>
        private bool doNotSelectVoice = false;

        public VoiceTest()
        {
            InitializeComponent();
            SfxLogic.Init();
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            var script = tbScript.Text;
            // Items are anonymous Text/Value objects built in VoiceTest_Load, so dynamic is used
            // to reach Value.
            var voice = (selectVoice.SelectedItem as dynamic).Value as SpeechVoice;
            VoiceLogic.FireVoice(script, voice);
        }

        /// <summary>
        /// Runs the action directly on the UI thread; from any other thread it is marshalled there
        /// and the call waits for it.
        /// </summary>
        public void FormExecute(Action a)
        {
            if(a == null)
            {
                throw new ArgumentNullException("a");
            }
            if(InvokeRequired)
            {
                InvokeCorrectly(this, (MethodInvoker)(() => a()));
            }
            else
            {
                a();
            }
        }

        /// <summary>
        /// Control.Invoke blocks until the delegate has run on the control's thread. DynamicInvoke
        /// wraps a thrown exception in TargetInvocationException, so the inner exception is kept
        /// and rethrown on the calling thread through ExceptionDispatchInfo, which preserves its
        /// stack trace.
        /// </summary>
        private object InvokeCorrectly(Control control, Delegate method, params object[] args)
        {
            Exception failure = null;
            object output = control.Invoke(() =>
            {
                try
                {
                    return method.DynamicInvoke(args);
                }
                catch (Exception e)
                {
                    failure = e.InnerException;
                    return failure;
                }
            });
            if (failure != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
            }
            return output;
        }

        public IntPtr GetHandle()
        {
            return Handle;
        }

        public void Message(string msg)
        {

        }

        private void sliders_Changed(object sender, EventArgs e)
        {
            if (ignoreSlidersChange) return;
            string selectedName = (selectVoice.SelectedItem as dynamic)?.Text;
            SpeechVoice voice = selectVoice.SelectedItem as SpeechVoice;

            // Selecting Custom raises SelectedIndexChanged; doNotLoadCustom makes that load keep
            // the sliders as they are, so the edit lands on Custom instead of being overwritten by
            // Custom's stored values.
            if (selectedName != "Custom")
            {
                doNotLoadCustom = true;
                selectVoice.SelectedItem = selectVoice.Items.Cast<dynamic>().FirstOrDefault(it => it.Text == "Custom");
            }

            // The values go into the SpeechVoice held by the Custom item, so they stay there
            // across selections until customReset_Click replaces that item.
            SpeechVoice current = (selectVoice.SelectedItem as dynamic).Value;

            current.Speed = (byte)tbSpeed.Value;
            current.Pitch = (byte)tbPitch.Value;
            current.Mouth = (byte)tbMouth.Value;
            current.Throat = (byte)tbThroat.Value;
            current.Singmode = singCheck.Checked ? 1 : 0;

            tbVoiceSource.Text =
                $"public static SpeechVoice MyVoice => new SpeechVoice()\r\n{{\r\n" +
                $"    Speed = {current.Speed},\r\n" +
                $"    Pitch = {current.Pitch},\r\n" +
                $"    Mouth = {current.Mouth},\r\n" +
                $"    Throat = {current.Throat},\r\n" +
                $"    Singmode = {current.Singmode},\r\n" +
                $"    Name = nameof(MyVoice),\r\n" +
                $"}};\r\n";
        }

        private void VoiceTest_Load(object sender, EventArgs e)
        {
            VoiceTemplates voices = new VoiceTemplates();
            // GetProperties gives no guaranteed order, and that order becomes the dropdown order;
            // static properties such as Custom are read too, since GetValue ignores the instance
            // for them.
            foreach(var template in typeof(VoiceTemplates).GetProperties())
            {   
                SpeechVoice voice = template.GetValue(voices) as SpeechVoice;
                knownVoiceTemplates[template.Name] = voice;
                selectVoice.Items.Add(new { Text = template.Name, Value = voice });    
            }
            // Selecting Narrator raises SelectedIndexChanged, which loads its values into the
            // sliders; if no item has that name, nothing is selected.
            selectVoice.SelectedItem = selectVoice.Items.Cast<dynamic>().FirstOrDefault(it => it.Text == "Narrator");
        }

        public void LoadSliders(SpeechVoice voice)
        {
            ignoreSlidersChange = true;

            // Uses up the flag and leaves the sliders untouched; ignoreSlidersChange must be
            // cleared here too, or every later edit would be ignored.
            if (voice.Name == "Custom" && doNotLoadCustom)
            {
                doNotLoadCustom = false;
                ignoreSlidersChange = false;
                return;
            }

            // Setting Value from code raises no Scroll event, so the labels are refreshed below.
            tbSpeed.Value = voice.Speed;
            tbPitch.Value = voice.Pitch;
            tbMouth.Value = voice.Mouth;
            tbThroat.Value = voice.Throat;
            singCheck.Checked = voice.Singmode != 0;

            lbSpeed.Text = $"Speed : {tbSpeed.Value}";
            lbPitch.Text = $"Pitch : {tbPitch.Value}";
            lbMouth.Text = $"Mouth : {tbMouth.Value}";
            lbThroat.Text = $"Throat : {tbThroat.Value}";

            ignoreSlidersChange = false;
        }

        private void customReset_Click(object sender, EventArgs e)
        {
            // After a reset the sliders read Speed 92, Pitch 32, Mouth 138 and Throat 108, with
            // singmode off.
            VoiceTemplates.Custom = new()
            {
                Speed = 92,
                Pitch = 32,
                Mouth = 138,
                Throat = 108,
                Singmode = 0,
                Name = "Custom",
            };

            var custom = selectVoice.Items.Cast<dynamic>().FirstOrDefault(it => it.Text == "Custom");
            // The item still holds the Custom voice of the load, so it takes the new one, and the
            // sliders show it even when Custom was already selected (no SelectedIndexChanged).
            selectVoice.Items[selectVoice.Items.IndexOf(custom)] = custom = new { Text = "Custom", Value = VoiceTemplates.Custom };
            selectVoice.SelectedItem = custom;
            // Cleared so the LoadSliders call below loads the reset values instead of taking its
            // early return.
            doNotLoadCustom = false;
            LoadSliders(VoiceTemplates.Custom);
        }

        private void saveCustom_Click(object sender, EventArgs e)
        {
            int Singmode = 0;
            if (singCheck.Checked)
            {
                Singmode = 1;
            }
            else
            {
                Singmode = 0;
            }
            // Copies only the initializer lines, joined with \n and without Name, unlike the full
            // declaration shown in tbVoiceSource.
            string CustomInput = "Speed = " + tbSpeed.Value.ToString() + ",\n"
            + "Pitch = " + tbPitch.Value.ToString() + ",\n"
            + "Mouth = " + tbMouth.Value.ToString() + ",\n"
            + "Throat = " + tbThroat.Value.ToString() + ",\n"
            + "Singmode = " + Singmode.ToString() + ",";

            System.Windows.Forms.Clipboard.SetText(CustomInput);
        }
        private void tbSpeed_Scroll(object sender, EventArgs e)
        {
            // Each Scroll handler updates its own label first, because sliders_Changed doesn't
            // update labels.
            lbSpeed.Text = $"Speed : {tbSpeed.Value}";
            sliders_Changed(sender, e);
        }

        private void tbPitch_Scroll(object sender, EventArgs e)
        {
            lbPitch.Text = $"Pitch : {tbPitch.Value}";
            sliders_Changed(sender, e);
        }

        private void tbMouth_Scroll(object sender, EventArgs e)
        {
            lbMouth.Text = $"Mouth : {tbMouth.Value}";
            sliders_Changed(sender, e);
        }

        private void tbThroat_Scroll(object sender, EventArgs e)
        {
            lbThroat.Text = $"Throat : {tbThroat.Value}";
            sliders_Changed(sender, e);
        }

        private void singCheck_CheckedChanged(object sender, EventArgs e)
        {
            sliders_Changed(sender, e);
        }

        private TextBox tbVoiceSource;
        private Button btnGenerateRandomScream;
        private void selectVoice_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(doNotSelectVoice)
            {
                doNotSelectVoice = false;
                return;
            }
            var selected = selectVoice.SelectedItem;
            // The generated source stays only while Custom is selected, so it always describes the
            // voice on screen.
            if((selected as dynamic).Text != "Custom")
            {
                tbVoiceSource.Text = "";
            }

            LoadSliders((selected as dynamic).Value);
        }

        private void btnGenerateRandomScream_Click(object sender, EventArgs e)
        {
            // The generated text replaces the script; it is only spoken when Play is clicked.
            tbScript.Text = StepBack.Game.NameGenerator.GetCryVoice();
        }
    }
}
