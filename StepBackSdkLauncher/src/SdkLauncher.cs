/*
 * A window of buttons that start the SDK's separate executables. Each click handler builds a path
 * from the process's current working directory, starts that file with the same directory as its
 * working directory, and does not keep the returned Process, so the launcher neither waits for nor
 * tracks any child. Only the game launch passes arguments, which it builds from the settings
 * checkboxes at click time.
 */
using System.Diagnostics;

namespace StepBackSdkLauncher
{
    public partial class SdkLauncher : Form
    {
        public SdkLauncher()
        {
            // Creates the controls and wires each button's Click to a handler below, so it must
            // run before any checkbox is read.
            InitializeComponent();
        }

        private void pnTopPanel_Paint(object sender, PaintEventArgs e)
        {

        }

        private void btnLaunchClassic_Click(object sender, EventArgs e)
        {
            // GetCurrentDirectory is the directory the launcher was started from, not necessarily
            // the folder holding it, so the executables are found only when both are the same.
            string cwd = Directory.GetCurrentDirectory();

            Process.Start(new ProcessStartInfo()
            {
                FileName = Path.Combine(cwd, "LEGACY_Classic.exe"),
                WorkingDirectory = cwd
            });
        }

        private void btnGlyphDesignEntity_Click(object sender, EventArgs e)
        {
            // Same pattern as the classic launch: the file name is combined with the current
            // directory and started there.
            string cwd = Directory.GetCurrentDirectory();

            Process.Start(new ProcessStartInfo()
            {
                FileName = Path.Combine(cwd, "TOOL_GlyphDesignEntity.exe"),
                WorkingDirectory = cwd
            });
        }

        private void btnGlyphDesignMap_Click(object sender, EventArgs e)
        {
            string cwd = Directory.GetCurrentDirectory();

            Process.Start(new ProcessStartInfo()
            {
                FileName = Path.Combine(cwd, "TOOL_GlyphDesignMap.exe"),
                WorkingDirectory = cwd
            });
        }

        private void btnAudioTest_Click(object sender, EventArgs e)
        {
            string cwd = Directory.GetCurrentDirectory();

            Process.Start(new ProcessStartInfo()
            {
                FileName = Path.Combine(cwd, "TEST_Audio.exe"),
                WorkingDirectory = cwd
            });
        }

        private void btnVoiceTesting_Click(object sender, EventArgs e)
        {
            string cwd = Directory.GetCurrentDirectory();

            Process.Start(new ProcessStartInfo()
            {
                FileName = Path.Combine(cwd, "TEST_Voice.exe"),
                WorkingDirectory = cwd
            });
        }

        private void btnStepBackNode_Click(object sender, EventArgs e)
        {
            string cwd = Directory.GetCurrentDirectory();

            Process.Start(new ProcessStartInfo()
            {
                FileName = Path.Combine(cwd, "SERVER_Node.exe"),
                WorkingDirectory = cwd
            });
        }

        private void btnStepBackNerve_Click(object sender, EventArgs e)
        {
            string cwd = Directory.GetCurrentDirectory();

            Process.Start(new ProcessStartInfo()
            {
                FileName = Path.Combine(cwd, "SERVER_Nerve.exe"),
                WorkingDirectory = cwd
            });
        }

        private void btnStepBackUniverse_Click(object sender, EventArgs e)
        {
            string cwd = Directory.GetCurrentDirectory();

            Process.Start(new ProcessStartInfo()
            {
                FileName = Path.Combine(cwd, "SERVER_Universe.exe"),
                WorkingDirectory = cwd
            });
        }

        private void btnLaunchEternalDegrade_Click(object sender, EventArgs e)
        {
            // Flags are read fresh on each click, so changing a checkbox affects only later
            // launches.
            List<string> arguments = new List<string>();

            // Launch Flags
            if(cbClassic.Checked)
                arguments.Add("classic");

            // Color and sound always add one of two tokens, so the game gets an explicit choice
            // either way; the other flags add a token only when checked.
            if (cbColor.Checked)
                arguments.Add("color");
            else
                arguments.Add("nocolor");

            if (cbSound.Checked)
                arguments.Add("sound");
            else
                arguments.Add("nosound");

            if(cbAudioLow.Checked)
                arguments.Add("audiolow");

            if (cbDebug.Checked)
                arguments.Add("debug");

            if (cbNoTimeClone.Checked)
                arguments.Add("noclone");

            // With the default checkbox states (Colors, Sound and Debug Server checked, the rest
            // unchecked) the list is color, sound, debugserver.
            if (cbEnableServer.Checked)
                arguments.Add("debugserver");


            // Game Start
            string cwd = Directory.GetCurrentDirectory();

            // Tokens are joined with single spaces, e.g. "color sound debugserver"; none contain
            // spaces, so no quoting is needed.
            Process.Start(new ProcessStartInfo()
            {
                FileName = Path.Combine(cwd, "StepBack.exe"),
                WorkingDirectory = cwd,
                Arguments = String.Join(" ", arguments)
            });
        }

        private void btnMidiTesting_Click(object sender, EventArgs e)
        {
            string cwd = Directory.GetCurrentDirectory();

            Process.Start(new ProcessStartInfo()
            {
                FileName = Path.Combine(cwd, "TEST_Midi.exe"),
                WorkingDirectory = cwd
            });
        }

        private void btnBloopTesting_Click(object sender, EventArgs e)
        {
            // Like the other test tools, this starts without arguments and returns at once.
            string cwd = Directory.GetCurrentDirectory();

            Process.Start(new ProcessStartInfo()
            {
                FileName = Path.Combine(cwd, "TEST_Bloop.exe"),
                WorkingDirectory = cwd
            });
        }
    }
}
