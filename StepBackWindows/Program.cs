using StepBack;
using StepBack.Helpers;
using StepBack.Game;
using System.Diagnostics;

namespace StepBackWindows;
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS8602

internal static class Program
{

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {

        // Without serial.key in the data directory, startup stops here: the unlock tool is started
        // from the current directory and the process exits with -1.
        string serialPath = Path.Combine(Globals.dataDir, "serial.key");

        if (!File.Exists(serialPath))
        {
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = "UnlockOnline.exe",
                WorkingDirectory = Directory.GetCurrentDirectory()
            };

            Process.Start(psi);

            Environment.Exit(-1);
        }

        if (args.Select(it => it.ToUpper()).Any(it => it == "CONSOLE"))
        {
            // The fixed set includes "classic", so this nested call takes the CLASSIC branch
            // below. The serial check runs again but passes.
            Main(new[] { "classic", "sound", "enhanced", "color", "noclone", "audiolow ", "animated" });
            return;
        }

        // Arguments are matched case-insensitively by upper-casing each one first.
        if (args.Select(it => it.ToUpper()).Any(it => it == "CLASSIC"))
        {
            StepBack.Program.MainClassic(args);
            return;
        }

        if (args.Select(it => it.ToUpper()).Any(it => it == "YUEIDE"))
        {
            // There is no return here or after MainBackgroundTest. Once those return, startup
            // continues into the WinForms path below.
            StepBack.Program.MainYueIDE(args);
        }

        if (args.Select(it => it.ToUpper()).Any(it => it == "BACKGROUNDTEST"))
        {
            StepBack.Program.MainBackgroundTest(args);
        }
        // With a handler attached, WinForms does not show its own dialog for exceptions on the UI
        // thread.
        Application.ThreadException += Application_ThreadException;

       

       
        WindowsHandler.AttachConsole(-1);
        // To customize application configuration such as set high DPI settings or default font,
        // see https://aka.ms/applicationconfiguration.

        Application.SetHighDpiMode(HighDpiMode.SystemAware);
        Application.EnableVisualStyles();
        // This must run before the first window is created, or WinForms throws
        // InvalidOperationException.
        Application.SetCompatibleTextRenderingDefault(false);
        // Runs before the loader is built, because the loader's constructor reads legacyRender and
        // Params.
        StepBack.Program.EvalArgs(args);

        // Blocks until the loader form closes. The loader is the main form, so closing it ends the
        // message loop.
        Application.Run(new WinFormsLoader());



    }

    static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
        Globals.Log($"Unhandled exception: {e.Exception}");
        MessageBox.Show(e.Exception.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}
/// <summary>
/// Stays hidden and gives Application.Run a main form. The visible output is the render form it
/// opens.
/// </summary>
public class WinFormsLoader : Form
{
    private System.ComponentModel.IContainer components = null;
    private StepBackRender.RenderForm dxRender;
    public WinFormsLoader()
    {
        this.InitializeComponent();
        if (!StepBack.Program.legacyRender)
        {
            Globals.Log($"PROGRAM START -> Booting in Winforms Mode");

            // Once NO_UPDATE_CHECK is set, the update check and dialog are skipped entirely.
            if (!Params.IsParamSet("NO_UPDATE_CHECK"))
            {
                if (GameEngine.NeedsUpdate())
                {
                    DialogResult r = CustomMessageBox.ShowCustomMessageBox();

                    switch (r)
                    {
                        case DialogResult.Yes:
                        {
                            ProcessStartInfo psi = new ProcessStartInfo
                            {
                                FileName = "TOOL_UpdatePull.exe",
                                WorkingDirectory = Globals.currentDir
                            };
                            Process.Start(psi);
                            // Exits inside the constructor, so the loader and renderer never
                            // start.
                            Environment.Exit(0);
                            return;
                        }
                        case DialogResult.Ignore:
                        {
                            // Only the presence of the parameter is tested, so the value is null.
                            Params.SetParam("NO_UPDATE_CHECK", null);
                            break;
                        }

                        // Cancel, from "Remind me later" or closing the window, continues without
                        // updating.
                        default: break;
                    }


                }
            }
            dxRender = new StepBackRender.RenderForm();
            dxRender.Show();
            Globals.Log("[StepBack Engine] DX Render started");
        }
        else
        {
            Globals.Log($"PROGRAM START -> Booting in Legacy mode");
        }
    }

    private void WinFormsLoader_Load(object sender, EventArgs e)
    {
        // Hidden before Run so the 4x4 black form is not seen while the engine starts.
        Visible = false;
        StepBack.Program.Run();
        Hide();
        Visible = false;
        Globals.Log("[StepBack Engine] Hiding WinForms loader");
    }

    /// <summary>
    /// Hidden again because Application.Run makes its main form visible after Load.
    /// </summary>
    private void WinFormsLoader_Shown(object sender, EventArgs e)
    {
        Hide();
        Visible = false;
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // Form1
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(4, 4);
        this.BackColor = System.Drawing.Color.Black;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "Form1";
        this.Text = "Form1";
        this.Load += new System.EventHandler(this.WinFormsLoader_Load);
        this.Shown += new System.EventHandler(this.WinFormsLoader_Shown);
        this.ResumeLayout(false);

    }
}
public class CustomMessageBox

    {

        /// <summary>
        /// Returns Yes, Cancel or Ignore. Closing the window with the title bar returns Cancel.
        /// </summary>
        public static DialogResult ShowCustomMessageBox()
    {

        Form form = new Form();
        Label label = new Label();
        Button buttonYes = new Button();
        Button buttonNo = new Button();
        Button buttonCancel = new Button();

        // Configure the buttons
        form.Text = "Update Available";
        label.Text = "An engine update is available for download and install. Proceed with update?";
        buttonYes.Text = "Update now";
        buttonNo.Text = "Remind me later";
        buttonCancel.Text = "Never ask again";

        // Set DialogResult for each button
        buttonYes.DialogResult = DialogResult.Yes;
        buttonNo.DialogResult = DialogResult.Cancel;
        buttonCancel.DialogResult = DialogResult.Ignore;

        // Set label bounds
        label.SetBounds(9, 20, 372, 13);
        // Set button bounds
        buttonYes.SetBounds(15, 72, 100, 23);
        buttonNo.SetBounds(125, 72, 120, 23);
        buttonCancel.SetBounds(255, 72, 100, 23);
        // Auto-size lets the label widen to fit its text, and that width feeds label.Right below.
        label.AutoSize = true;
        buttonYes.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        buttonNo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

        // Adjust form size
        form.ClientSize = new Size(400, 107);
        form.Controls.AddRange(new Control[] { label, buttonYes, buttonNo, buttonCancel });
        // Example: label.Right 412 gives a width of 422, and label.Right 250 gives 300. The
        // buttons are already added and anchored right, so they shift by the width change.
        form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
        form.FormBorderStyle = FormBorderStyle.FixedDialog;
        form.StartPosition = FormStartPosition.CenterScreen;
        form.MinimizeBox = false;
        form.MaximizeBox = false;
        form.AcceptButton = buttonYes;
        // Esc presses this button, so it returns Ignore, the "Never ask again" result.
        form.CancelButton = buttonCancel;

        // Show the dialog and get the DialogResult
        DialogResult result = form.ShowDialog();

        // Return the appropriate value based on DialogResult
        return result;


    }
}
