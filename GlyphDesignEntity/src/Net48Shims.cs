using StepBack.Helpers;

namespace GlyphDesign
{
	/// <summary>
	/// net48 has no generated ApplicationConfiguration class: this is its smallest equivalent.
	/// </summary>
	internal static class ApplicationConfiguration
	{
		public static void Initialize()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
		}
	}

	/// <summary>
	/// The engine's binary serialization, called as extension methods.
	/// </summary>
	internal static class SerializationExtensions
	{
		public static byte[] BinSerialize<T>(this T source) => StaticExtensions.BinSerialize(source);

		public static T BinDeserialize<T>(this byte[] arr) => StaticExtensions.BinDeserialize<T>(arr);
	}

	/// <summary>
	/// user32's GetKeyState/GetAsyncKeyState are not there under Mono: the same answer (high bit set
	/// while held) from Windows Forms' own state of the mouse buttons and modifier keys.
	/// </summary>
	internal static class KeyState
	{
		public static short Get(Keys key)
		{
			bool held;
			switch (key)
			{
				case Keys.LButton: held = (Control.MouseButtons & MouseButtons.Left) != 0; break;
				case Keys.RButton: held = (Control.MouseButtons & MouseButtons.Right) != 0; break;
				case Keys.MButton: held = (Control.MouseButtons & MouseButtons.Middle) != 0; break;
				case Keys.ShiftKey: held = (Control.ModifierKeys & Keys.Shift) != 0; break;
				case Keys.ControlKey: held = (Control.ModifierKeys & Keys.Control) != 0; break;
				case Keys.Menu: held = (Control.ModifierKeys & Keys.Alt) != 0; break;
				default: held = false; break;
			}
			return held ? short.MinValue : (short)0;
		}
	}
}
