/*
 * A Windows Forms editor for character-cell glyphs in four sizes. The user picks a tile from the
 * tileset image, then clicks or drags over a grid of panels; each cell's part id goes into
 * CharPartMatrix, and RequestRaster turns that matrix into a text raster through AsciiMapper and
 * AsciiHelpers. Switching size stores the active matrix in the GlyphDesignModel slot for the old
 * size and reloads the slot for the new one, so SaveBackToModel must run before CurrentSize
 * changes. GenerateMatrix must have built CharPartMatrix before any raster is requested. The model
 * is saved to and loaded from .gdm files, filled from baked templates, pushed as rasters over the
 * client connection, or written out as C# source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using StepBack;
using StepBack.Helpers;
using StepBack.Rendering;
using RTCV.NetCore;

namespace GlyphDesign
{
	public class DesignFormEntity : Form, IMessageReceiver
	{
		public ClientImplementation client;

		protected const int WM_PARENTNOTIFY = 528;

		protected const int WM_LBUTTONDOWN = 513;

		protected const int WM_LBUTTONUP = 512;

		protected const int WM_RBUTTONDOWN = 516;

		protected const int WM_RBUTTONUP = 517;

		/// <summary>
		/// Tile id painted by a left click; it starts at 0, the same id a right click writes.
		/// </summary>
		private int SelectedPart = 0;

		private GlyphSize CurrentSize = GlyphSize.NONE;

		private GlyphDesignModel Model = new GlyphDesignModel();

		/// <summary>
		/// Part ids indexed [row][column]. After ReloadFromModel it is the same array object the
		/// model holds, so edits change the model's slot directly.
		/// </summary>
		private int[][] CharPartMatrix = null;

		/// <summary>
		/// Panels parallel to CharPartMatrix, same [row][column] indexing, rebuilt by each
		/// GenerateMatrix.
		/// </summary>
		private Panel[][] PanelMatrix = null;

		/// <summary>
		/// Pixel size of one tileset cell. The tileset is TilesetWidth by TilesetHeight such cells,
		/// so ids run from 0 to 255.
		/// </summary>
		private int TileCharacterWidth = 9;

		private int TileCharacterHeight = 17;

		private int TilesetWidth = 16;

		private int TilesetHeight = 16;

		private Image Tileset = null;

		private Image Character = null;

		private Color DarkestColor = Color.Black;

		private Color ContextStairsColor = Color.Magenta;

		private IContainer components = null;

		private Panel pnMatrixDraw;

		private Panel pnStartMatrix;

		private Panel pnTopPanel;

		private Button btnSave;

		private Button btnSaveGlyphAs;

		private Button btnLoadGlyph;

		private Panel panel1;

		private CheckBox cbAutoTransparent;

		private CheckBox cbShowTransparentChar;

		private TextBox tbGlyphRaster;

		private Label label3;

		private ComboBox cbRasterColorPalette;

		private Button btnNewGlyph;

		private Button btnProfile;

		private Button btnBig;

		private Button btnMedium;

		private Button btnSmall;

		private Panel pnTileSet;

		private Panel panel4;

		private Label lbCharCharacter;

		private Panel pnCharacter;

		private Label label4;

		private Label label2;

		private TextBox tbAuthor;

		private Label label6;

		private Label label5;

		private TextBox tbGlyphName;

		private Panel panel2;

		private Button btnLoadGlyphTemplates;

		private Button btnImportSelectedTemplate;

		private ComboBox cbGlyphTemplates;

		private Label label1;

		private Label label7;

		private Button button5;

		private Button button4;

		private Button btnHotReload;

		private Label label8;

		private TextBox tbGphPath;

		private Label label9;

		private Button btnEnableServerEdit;

		private Button btnRenderCs;

		private Label lbDragDrop;

		public DesignFormEntity()
		{
			InitializeComponent();
			// Removes the designer's placeholder pnStartMatrix, so the grid area only ever holds
			// panels added by GenerateMatrix.
			pnMatrixDraw.Controls.Clear();
			KeyCheck.Tick += KeyCheck_Tick;
			KeyCheck.Interval = 10;
		}

		// user32 is not there under Mono: the state comes from Windows Forms (KeyState).
		public static short GetAsyncKeyState(Keys ArrowKeys) => KeyState.Get(ArrowKeys);

		public static short GetKeyState(int keyCode) => KeyState.Get((Keys)keyCode);

		/// <summary>
		/// Pn_MouseEnter paints a cell only while this is true; KeyCheck_Tick sets it from
		/// GetKeyState(2) returning 0.
		/// </summary>
		private bool state = false;

		System.Windows.Forms.Timer KeyCheck = new System.Windows.Forms.Timer();

		private void KeyCheck_Tick(object sender, EventArgs e)
		{
			short s = GetKeyState(2);
			if (s == 0) state = true;
			else state = false;
		}

		public void OnMessageReceived(NetCoreEventArgs e)
		{
			// Advanced messages print their payload object; any other message prints only its
			// type.
			if (e.message is NetCoreAdvancedMessage m)
			{
				Console.WriteLine(m.objectValue.ToString());
				return;
			}

			Console.WriteLine(e.message.Type);
		}

		/// <summary>
		/// Builds the raster, shows it in tbGlyphRaster and returns it. Transparent corners are
		/// marked with '¶'; unless "show ¶" is checked they become spaces, so what callers receive
		/// depends on both checkboxes.
		/// </summary>
		private string RequestRaster()
		{
			var chars = GenerateRaster();
			var str = StepBack.Helpers.AsciiHelpers.GetSquare(chars);
			if (cbAutoTransparent.Checked) str = ((StepBack.Helpers.AsciiHelpers.AutoTransparent(str)));
			if (!cbShowTransparentChar.Checked) str = str.Replace('¶', ' ');
			tbGlyphRaster.Text = str;
			return str;
		}

		/// <summary>
		/// Maps each part id to its console char, then marks transparent corners and links pipes
		/// and lines. CharPartMatrix must already match the current size's width and height.
		/// </summary>
		private char[][] GenerateRaster()
		{
			var s = GetCurrentSize();
			int width = s.Width;
			int height = s.Height;
			char[][] skeleton = StepBack.Helpers.AsciiHelpers.GetFilled2dCharArray(width, height, ' ');

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					var partId = CharPartMatrix[y][x];

					char c = AsciiMapper.ByteAsciiChar(partId);
					skeleton[y][x] = c;
				}
			}

			StepBack.Helpers.AsciiHelpers.AddTransparentCorners(skeleton, '¶');
			StepBack.Helpers.AsciiHelpers.LinkPipes(skeleton);
			StepBack.Helpers.AsciiHelpers.LinkLines(skeleton);

			return skeleton;
		}

		/// <summary>
		/// Rebuilds the panel grid for the current size. With reloaded true, CharPartMatrix from
		/// the model is kept and each panel shows its stored tile; otherwise a new all-zero matrix
		/// is made.
		/// </summary>
		private void GenerateMatrix(bool reloaded)
		{
			var s = GetCurrentSize();
			int width = s.Width;
			int height = s.Height;
			// The grid area is hidden while panels are added and shown again at the end.
			pnMatrixDraw.Hide();
			pnMatrixDraw.Controls.Clear();

			if (!reloaded) CharPartMatrix = new int[height][];
			PanelMatrix = new Panel[height][];
			for (int y = 0; y < height; y++)
			{
				if (!reloaded) CharPartMatrix[y] = new int[width];
				PanelMatrix[y] = new Panel[width];
				for (int x = 0; x < width; x++)
				{
					Panel pn = new Panel
					{
						BackColor = Color.Black,
						BackgroundImageLayout = ImageLayout.Zoom
					};
					if (reloaded)
					{
						pn.BackgroundImage = GetCharacter(CharPartMatrix[y][x]);
					}

					// Each panel is 23 by 47 pixels on a 24 by 48 pitch, leaving a one-pixel gap,
					// and the grid starts 24 pixels in. Cell x=2, y=1 therefore sits at (72, 72).
					pn.Size = new System.Drawing.Size((9 * 2) + 5, (17 * 2) + 13);
					pn.Location = new Point(12 + 12 + x * ((9 * 2) + 6), 12 + 12 + y * ((17 * 2) + 14));
					// The "x,y" tag is how both mouse handlers recover the cell position.
					pn.Tag = $"{x},{y}";
					pn.MouseEnter += Pn_MouseEnter;
					pn.MouseDown += pn_MouseDown;
					pnMatrixDraw.Controls.Add(pn);
					pn.Show();
					if (!reloaded) CharPartMatrix[y][x] = 0;
					PanelMatrix[y][x] = pn;
				}
			}

			pnMatrixDraw.Show();
		}

		/// <summary>
		/// Columns by rows for each size. NONE, the starting value, falls to 2 by 2.
		/// </summary>
		private Size GetSize(GlyphSize size)
		{
			switch (size)
			{
				case GlyphSize.SMALL:
					return new Size(5, 3);
				case GlyphSize.MEDIUM:
					return new Size(7, 4);
				case GlyphSize.BIG:
					return new Size(9, 5);
				case GlyphSize.PROFILE:
					return new Size(20, 11);
				default:
					return new Size(2, 2);
			}
		}

		private Size GetCurrentSize()
		{
			return GetSize(CurrentSize);
		}

		private void Pn_MouseEnter(object sender, EventArgs e)
		{

			if (state)
			{
				var s = (Panel)sender;
				var tag = (string)s.Tag;
				var split = tag.Split(',');
				int x = Convert.ToInt32(split[0]);
				int y = Convert.ToInt32(split[1]);
				HandlePanelClick(x, y);
			}
		}

		/// <summary>
		/// A right click writes id 0 instead of the selected part. Every change updates the panel
		/// image and the matrix, then re-renders the raster.
		/// </summary>
		public void HandlePanelClick(int x, int y, bool right = false)
		{
			var id = SelectedPart;
			if (right) id = 0;
			PanelMatrix[y][x].BackgroundImage = GetCharacter(id);
			CharPartMatrix[y][x] = id;
			RequestRaster();
		}

		private void pn_MouseDown(object sender, MouseEventArgs e)
		{
			var p = (Panel)sender;
			var t = (string)p.Tag;
			var split = t.Split(',');
			int x = Convert.ToInt32(split[0]);
			int y = Convert.ToInt32(split[1]);
			bool right = e.Button == MouseButtons.Right;
			HandlePanelClick(x, y, right);
		}

		/// <summary>
		/// Stores a reference to the active matrix, not a copy, in the slot for CurrentSize. NONE
		/// matches no case, so nothing is stored before a size is first chosen.
		/// </summary>
		private void SaveBackToModel()
		{
			switch (CurrentSize)
			{
				case GlyphSize.SMALL:
					Model.Small_CharPartMatrix = CharPartMatrix;
					break;
				case GlyphSize.MEDIUM:
					Model.Medium_CharPartMatrix = CharPartMatrix;
					break;
				case GlyphSize.BIG:
					Model.Big_CharPartMatrix = CharPartMatrix;
					break;
				case GlyphSize.PROFILE:
					Model.Profile_CharPartMatrix = CharPartMatrix;
					break;
			}
		}

		/// <summary>
		/// Points CharPartMatrix at the model's slot for CurrentSize and returns true; an empty
		/// slot returns false, which makes GenerateMatrix create a fresh matrix.
		/// </summary>
		private bool ReloadFromModel()
		{
			switch (CurrentSize)
			{
				case GlyphSize.SMALL:
					if (Model.Small_CharPartMatrix != null)
					{
						CharPartMatrix = Model.Small_CharPartMatrix;
						return true;
					}
					return false;
				case GlyphSize.MEDIUM:
					if (Model.Medium_CharPartMatrix != null)
					{
						CharPartMatrix = Model.Medium_CharPartMatrix;
						return true;
					}
					return false;
				case GlyphSize.BIG:
					if (Model.Big_CharPartMatrix != null)
					{
						CharPartMatrix = Model.Big_CharPartMatrix;
						return true;
					}
					return false;
				case GlyphSize.PROFILE:
					if (Model.Profile_CharPartMatrix != null)
					{
						CharPartMatrix = Model.Profile_CharPartMatrix;
						return true;
					}
					return false;
				default:
					return false;
			}
		}

		private void btnSmall_Click(object sender, EventArgs e)
		{
			// Saving comes before the size change so the old grid lands in the old size's slot.
			SaveBackToModel();
			CurrentSize = GlyphSize.SMALL;
			GenerateMatrix(ReloadFromModel());
			RequestRaster();
			SelectButtonBack();
		}

		private void btnMedium_Click(object sender, EventArgs e)
		{
			SaveBackToModel();
			CurrentSize = GlyphSize.MEDIUM;
			GenerateMatrix(ReloadFromModel());
			RequestRaster();
			SelectButtonBack();
		}

		private void btnBig_Click(object sender, EventArgs e)
		{
			SaveBackToModel();
			CurrentSize = GlyphSize.BIG;
			GenerateMatrix(ReloadFromModel());
			RequestRaster();
			SelectButtonBack();
		}

		private void btnProfile_Click(object sender, EventArgs e)
		{
			SaveBackToModel();
			CurrentSize = GlyphSize.PROFILE;
			GenerateMatrix(ReloadFromModel());
			RequestRaster();
			SelectButtonBack();
		}

		/// <summary>
		/// All four size buttons go back to the dark color and only the current size is
		/// highlighted; NONE highlights none.
		/// </summary>
		private void SelectButtonBack()
		{
			btnSmall.BackColor = Color.FromArgb(16, 16, 16);
			btnMedium.BackColor = Color.FromArgb(16, 16, 16);
			btnBig.BackColor = Color.FromArgb(16, 16, 16);
			btnProfile.BackColor = Color.FromArgb(16, 16, 16);
			switch (CurrentSize)
			{
				case GlyphSize.SMALL:
					btnSmall.BackColor = Color.FromArgb(96, 64, 48);
					break;
				case GlyphSize.MEDIUM:
					btnMedium.BackColor = Color.FromArgb(96, 64, 48);
					break;
				case GlyphSize.BIG:
					btnBig.BackColor = Color.FromArgb(96, 64, 48);
					break;
				case GlyphSize.PROFILE:
					btnProfile.BackColor = Color.FromArgb(96, 64, 48);
					break;
			}
		}

		private void btnNewGlyph_Click(object sender, EventArgs e)
		{
			var d = MessageBox.Show("Are you sure you want to create a new Glyph? This will discard all progress.", "NEW GLYPH", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

			if (d != DialogResult.Yes) return;

			// The grid on screen is not saved first, so the discarded work does not reach the new
			// model.
			Model = new GlyphDesignModel();

			tbGlyphName.Text = "";
			tbAuthor.Text = "";
			btnSave.Enabled = false;
			CurrentSize = GlyphSize.SMALL;
			GenerateMatrix(ReloadFromModel());
			RequestRaster();
			SelectButtonBack();
		}

		private void MainForm2_Load(object sender, EventArgs e)
		{
			// Reading the bytes first means the tileset file is not held open by the image. The
			// MemoryStream stays undisposed, since an image made by Image.FromStream needs its
			// stream.
			var p = Path.Combine(StepBack.Globals.tilesetsDir, "BaseTilesetConsole.png");

			var f = File.ReadAllBytes(p);
			var m = new MemoryStream(f);
			Tileset = Image.FromStream(m);
			pnTileSet.BackgroundImage = Tileset;

			// A file named when the program started is loaded right after the tileset.
			if (Program.loadarg != null)
			{
				LoadGlyph(Program.loadarg);
			}
		}

		/// <summary>
		/// pnTileSet is 288 by 544, twice the 144 by 272 tileset, so halving the click gives
		/// tileset pixels. A click at (40, 70) becomes (20, 35), cell (2, 2), id 2*16+2 = 34.
		/// </summary>
		private void pnTileSet_MouseClick(object sender, MouseEventArgs e)
		{
			int x = e.X;
			int y = e.Y;

			int inV = x / 2;
			int inH = y / 2;


			int tilesetPosX = (inV - (inV % TileCharacterWidth)) / TileCharacterWidth;
			int tilesetPosY = (inH - (inH % TileCharacterHeight)) / TileCharacterHeight;

			int id = (tilesetPosY * TilesetWidth) + tilesetPosX;

			SelectCharacter(id, tilesetPosX, tilesetPosY);

			new object { };
		}

		/// <summary>
		/// Shows the chosen tile highlighted in the tileset, its mapped console char in the label
		/// and an enlarged copy in pnCharacter.
		/// </summary>
		private void SelectCharacter(int id, int tilesetPosX, int tilesetPosY)
		{
			SelectedPart = id;
			if (id == -1) pnTileSet.BackgroundImage = Tileset;
			pnTileSet.BackgroundImage = HighlightCharacter(tilesetPosX, tilesetPosY);
			char c = AsciiMapper.ByteAsciiChar(id);
			lbCharCharacter.Text = $"{c}";
			pnCharacter.BackgroundImage = GetCharacter(id);
		}

		/// <summary>
		/// Copies one 9 by 17 cell at column x, row y from the tileset into a new bitmap.
		/// </summary>
		public Image GetCharacter(int x, int y)
		{
			Bitmap b = new Bitmap(TileCharacterWidth, TileCharacterHeight);
			Rectangle r = new Rectangle(x * TileCharacterWidth, y * TileCharacterHeight, TileCharacterWidth, TileCharacterHeight);

			using (Graphics g = Graphics.FromImage(b))
			{
				g.DrawImage(Tileset, new Rectangle(0, 0, TileCharacterWidth, TileCharacterHeight), r, GraphicsUnit.Pixel);
			}
			return b;
		}

		/// <summary>
		/// Splits an id into column and row: id 34 gives x = 34 % 16 = 2 and y = (34 - 2) / 16 = 2.
		/// </summary>
		public Image GetCharacter(int id)
		{
			int x = id % TilesetWidth;
			int y = (id - x) / TilesetHeight;
			return GetCharacter(x, y);
		}

		/// <summary>
		/// Draws a one-pixel red outline of the cell on a copy, so Tileset itself stays unmarked.
		/// For cell (2, 2) the edges are x 18 and 26, y 34 and 50.
		/// </summary>
		public Image HighlightCharacter(int x, int y)
		{
			Image i = (Image)Tileset.Clone();
			Bitmap b = new Bitmap(i);
			DrawHelper.DrawRectangle(b, Color.Red, new Rectangle(x * TileCharacterWidth, y * TileCharacterHeight, TileCharacterWidth, 1));
			DrawHelper.DrawRectangle(b, Color.Red, new Rectangle(x * TileCharacterWidth, y * TileCharacterHeight, 1, TileCharacterHeight));
			DrawHelper.DrawRectangle(b, Color.Red, new Rectangle(x * TileCharacterWidth, y * TileCharacterHeight + (TileCharacterHeight - 1), TileCharacterWidth, 1));
			DrawHelper.DrawRectangle(b, Color.Red, new Rectangle(x * TileCharacterWidth + (TileCharacterWidth - 1), y * TileCharacterHeight, 1, TileCharacterHeight));
			return b;
		}

		private void btnLoadGlyphTemplates_Click(object sender, EventArgs e)
		{
			// The combo box is cleared before refilling so a second load does not list names
			// twice.
			GlyphMachine.InitCache(false);
			var glyphNames = GlyphMachine.GetUniqueEntityGlyphs();
			cbGlyphTemplates.Items.Clear();
			foreach (var glyphName in glyphNames)
			{
				cbGlyphTemplates.Items.Add(glyphName);
			}
		}

		/// <summary>
		/// The column count comes from the first row, so every row must be at least that long.
		/// </summary>
		internal static int[][] ConvertGridTo2DArray(char[][] glyph)
		{
			int rows = glyph.Length;
			int cols = glyph[0].Length;
			int[][] newGlyph = new int[rows][];
			for (int i = 0; i < rows; i++)
			{
				newGlyph[i] = new int[cols];
				for (int j = 0; j < cols; j++)
				{
					newGlyph[i][j] = AsciiMapper.AsciiCharToByte(glyph[i][j]);
				}
			}
			return newGlyph;
		}

		private void btnImportSelectedTemplate_Click(object sender, EventArgs e)
		{
			if (cbGlyphTemplates.SelectedIndex == -1) return;

			var templateName = cbGlyphTemplates.SelectedItem.ToString();

			string name_SML = templateName + "_SML";
			string name_MID = templateName + "_MID";
			string name_BIG = templateName + "_BIG";
			string name_PROFILE = templateName + "_PROFILE";

			var fallbackName = "NULL";

			// Each size falls back to the "NULL" template of the same suffix. If both lookups come
			// back null, .Value throws.
			var g1 = StepBack.Rendering.GlyphMachine.QueryGlyph(name_SML) ?? StepBack.Rendering.GlyphMachine.QueryGlyph(fallbackName + "_SML");
			var g2 = StepBack.Rendering.GlyphMachine.QueryGlyph(name_MID) ?? StepBack.Rendering.GlyphMachine.QueryGlyph(fallbackName + "_MID");
			var g3 = StepBack.Rendering.GlyphMachine.QueryGlyph(name_BIG) ?? StepBack.Rendering.GlyphMachine.QueryGlyph(fallbackName + "_BIG");
			var g4 = StepBack.Rendering.GlyphMachine.QueryGlyph(name_PROFILE) ?? StepBack.Rendering.GlyphMachine.QueryGlyph(fallbackName + "_PROFILE");

			char[][] gg1 = StepBack.Helpers.AsciiHelpers.Get2DCharArray(g1.Value.Item1);
			char[][] gg2 = StepBack.Helpers.AsciiHelpers.Get2DCharArray(g2.Value.Item1);
			char[][] gg3 = StepBack.Helpers.AsciiHelpers.Get2DCharArray(g3.Value.Item1);
			char[][] gg4 = StepBack.Helpers.AsciiHelpers.Get2DCharArray(g4.Value.Item1);

			// All four slots are overwritten without saving the grid on screen, and the editor
			// then opens on the small size.
			Model.Small_CharPartMatrix = ConvertGridTo2DArray(gg1);
			Model.Medium_CharPartMatrix = ConvertGridTo2DArray(gg2);
			Model.Big_CharPartMatrix = ConvertGridTo2DArray(gg3);
			Model.Profile_CharPartMatrix = ConvertGridTo2DArray(gg4);

			CurrentSize = GlyphSize.SMALL;
			GenerateMatrix(ReloadFromModel());
			RequestRaster();
			SelectButtonBack();

			tbAuthor.Text = "IMPORT";
			tbGlyphName.Text = templateName;
		}

		private void btnLoadGlyph_Click(object sender, EventArgs e)
		{
			LoadGlyph();
		}

		/// <summary>
		/// With no filename a file dialog asks for one; cancelling leaves everything unchanged.
		/// Loading replaces the whole model, records the path for Save and opens on the small size.
		/// </summary>
		public void LoadGlyph(string filename = null)
		{

			if (filename == null)
			{
				OpenFileDialog ofd = new OpenFileDialog()
				{
					Title = @"Open GDM File",
					Filter = @"GDM file|*.gdm",
					RestoreDirectory = true,
				};

				if (ofd.ShowDialog() != DialogResult.OK)
				{
					return;
				}

				filename = ofd.FileName;
			}

			var g = File.ReadAllBytes(filename).BinDeserialize<GlyphDesignModel>();
			Model = g;
			tbGlyphName.Text = g.name;
			tbAuthor.Text = g.author;
			tbGphPath.Text = filename;
			btnSave.Enabled = true;
			CurrentSize = GlyphSize.SMALL;
			GenerateMatrix(ReloadFromModel());
			RequestRaster();
			SelectButtonBack();
		}

		private void btnSaveGlyphAs_Click(object sender, EventArgs e)
		{
			SaveGlyphAs();
		}

		private void SaveGlyphAs(string filename = null)
		{
			if (filename == null)
			{
				SaveFileDialog sfd = new SaveFileDialog()
				{
					Title = @"Save GDM File",
					Filter = @"gdm files|*.gdm",
					RestoreDirectory = true,
				};

				if (sfd.ShowDialog() != DialogResult.OK)
				{
					return;
				}

				filename = sfd.FileName;
			}
			// Name and author are copied from the text boxes, and the grid on screen is stored in
			// the model before serializing, so the file holds the current edit.
			tbGphPath.Text = filename;
			Model.author = tbAuthor.Text;
			Model.name = tbGlyphName.Text;
			SaveBackToModel();
			var b = Model.BinSerialize();
			File.WriteAllBytes(filename, b);
			btnSave.Enabled = true;

		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// Saves to whatever tbGphPath holds. Save stays disabled until a load or a save-as has
			// filled that path.
			SaveGlyphAs(tbGphPath.Text);
		}

		/// <summary>
		/// Creates the client with this form as receiver, blocks the UI thread for 1.5 seconds,
		/// then tries a greeting whose failure is ignored. Hot-reload is enabled only here, so
		/// client is set before btnHotReload_Click can run.
		/// </summary>
		private void btnEnableServerEdit_Click(object sender, EventArgs e)
		{
			btnEnableServerEdit.Enabled = false;
			client = new ClientImplementation( this);
			Thread.Sleep(1500);
			try
			{
				client.SendMessage("StepBack_MessageBox", "Client Connected (Glyph Design Entity)");
			}
			catch
			{
			}
			btnHotReload.Enabled = true;
		}

		private void btnHotReload_Click(object sender, EventArgs e)
		{
			// Each size click saves the previous grid and loads the next, and the following
			// RequestRaster returns that size's text. The message is five strings: the upper-cased
			// trimmed name, then small, medium, big and profile rasters. The editor ends on the
			// profile size.
			var gName = tbGlyphName.Text.Trim().ToUpper();
			btnSmall_Click(null, null);
			var s_s = RequestRaster();
			btnMedium_Click(null, null);
			var s_m = RequestRaster();
			btnBig_Click(null, null);
			var s_l = RequestRaster();
			btnProfile_Click(null, null);
			var s_p = RequestRaster();
			object glyphsObjs = new string[] { gName, s_s, s_m, s_l, s_p };
			client.SendMessage("StepBack_PushGlyphUpdate", glyphsObjs);
		}

		private void cbShowTransparentChar_CheckedChanged(object sender, EventArgs e)
		{
			RequestRaster();
		}

		private void cbAutoTransparent_CheckedChanged(object sender, EventArgs e)
		{
			RequestRaster();
		}

		/// <summary>
		/// Writes "output.cs" in the current working directory. For each size it writes a property
		/// line from ToString, switches to that size (saving the grid before), writes the raster
		/// and closes the verbatim string with the delimiter. The editor ends on the profile size,
		/// and the rasters follow the two checkbox options.
		/// </summary>
		private void btnRenderCs_Click(object sender, EventArgs e)
		{
			var heading =
		   @"
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace StepBack.Glyphs
{
    public partial class GlyphTemplates
    {
";

			var delimiter = @""";";

			var footer =
							@"
    }
}
";
			StringWriter sw = new StringWriter();
			sw.Write(heading);
			sw.WriteLine("");

			var data = new List<(GlyphSize, string)>();
			data.Add((GlyphSize.SMALL, "SML"));
			data.Add((GlyphSize.MEDIUM, "MID"));
			data.Add((GlyphSize.BIG, "BIG"));
			data.Add((GlyphSize.PROFILE, "PROFILE"));
			foreach (var item in data)
			{
				sw.Write(ToString(item));
				sw.WriteLine("");
				SaveBackToModel();
				CurrentSize = item.Item1;
				GenerateMatrix(ReloadFromModel());
				sw.Write(RequestRaster());
				sw.WriteLine("");
				sw.Write(delimiter);
				sw.WriteLine("");
				sw.WriteLine("");
			}
			sw.Write(footer);
			sw.WriteLine("");

			File.WriteAllText("output.cs", sw.ToString());
		}

		/// <summary>
		/// Only the first dropped file is loaded.
		/// </summary>
		private void lbDragDrop_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] s = (string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);
				string file = s.FirstOrDefault();

				if (file != null)
				{
					LoadGlyph(file);
				}
			}
		}

		/// <summary>
		/// Without the Link effect set here, a drop is refused and lbDragDrop_DragDrop does not
		/// run.
		/// </summary>
		private void lbDragDrop_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
				e.Effect = DragDropEffects.Link;
			else
				e.Effect = DragDropEffects.None;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout and event wiring. Save and hot-reload start disabled, pnStartMatrix is a
		/// hidden placeholder, and lbDragDrop accepts drops.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignFormEntity));
			pnMatrixDraw = new System.Windows.Forms.Panel();
			pnStartMatrix = new System.Windows.Forms.Panel();
			pnTopPanel = new System.Windows.Forms.Panel();
			btnRenderCs = new System.Windows.Forms.Button();
			btnEnableServerEdit = new System.Windows.Forms.Button();
			tbGphPath = new System.Windows.Forms.TextBox();
			label9 = new System.Windows.Forms.Label();
			label8 = new System.Windows.Forms.Label();
			button5 = new System.Windows.Forms.Button();
			button4 = new System.Windows.Forms.Button();
			btnHotReload = new System.Windows.Forms.Button();
			tbAuthor = new System.Windows.Forms.TextBox();
			label6 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			tbGlyphName = new System.Windows.Forms.TextBox();
			btnProfile = new System.Windows.Forms.Button();
			btnBig = new System.Windows.Forms.Button();
			btnMedium = new System.Windows.Forms.Button();
			btnSmall = new System.Windows.Forms.Button();
			btnNewGlyph = new System.Windows.Forms.Button();
			btnSave = new System.Windows.Forms.Button();
			btnSaveGlyphAs = new System.Windows.Forms.Button();
			btnLoadGlyph = new System.Windows.Forms.Button();
			pnTileSet = new System.Windows.Forms.Panel();
			panel1 = new System.Windows.Forms.Panel();
			cbAutoTransparent = new System.Windows.Forms.CheckBox();
			cbShowTransparentChar = new System.Windows.Forms.CheckBox();
			tbGlyphRaster = new System.Windows.Forms.TextBox();
			label3 = new System.Windows.Forms.Label();
			cbRasterColorPalette = new System.Windows.Forms.ComboBox();
			panel4 = new System.Windows.Forms.Panel();
			label7 = new System.Windows.Forms.Label();
			lbCharCharacter = new System.Windows.Forms.Label();
			pnCharacter = new System.Windows.Forms.Panel();
			label4 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			panel2 = new System.Windows.Forms.Panel();
			lbDragDrop = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			btnImportSelectedTemplate = new System.Windows.Forms.Button();
			cbGlyphTemplates = new System.Windows.Forms.ComboBox();
			btnLoadGlyphTemplates = new System.Windows.Forms.Button();
			pnMatrixDraw.SuspendLayout();
			pnTopPanel.SuspendLayout();
			panel1.SuspendLayout();
			panel4.SuspendLayout();
			panel2.SuspendLayout();
			SuspendLayout();
			// 
			// pnMatrixDraw
			// 
			pnMatrixDraw.BackColor = Color.FromArgb(64, 64, 64);
			pnMatrixDraw.Controls.Add(pnStartMatrix);
			pnMatrixDraw.Location = new Point(12, 217);
			pnMatrixDraw.Name = "pnMatrixDraw";
			pnMatrixDraw.Size = new System.Drawing.Size(649, 615);
			pnMatrixDraw.TabIndex = 8;
			// 
			// pnStartMatrix
			// 
			pnStartMatrix.BackColor = Color.Black;
			pnStartMatrix.Enabled = false;
			pnStartMatrix.Location = new Point(17, 17);
			pnStartMatrix.Name = "pnStartMatrix";
			pnStartMatrix.Size = new System.Drawing.Size(28, 28);
			pnStartMatrix.TabIndex = 9;
			pnStartMatrix.Visible = false;
			// 
			// pnTopPanel
			// 
			pnTopPanel.BackColor = Color.FromArgb(64, 64, 64);
			pnTopPanel.Controls.Add(btnRenderCs);
			pnTopPanel.Controls.Add(btnEnableServerEdit);
			pnTopPanel.Controls.Add(tbGphPath);
			pnTopPanel.Controls.Add(label9);
			pnTopPanel.Controls.Add(label8);
			pnTopPanel.Controls.Add(button5);
			pnTopPanel.Controls.Add(button4);
			pnTopPanel.Controls.Add(btnHotReload);
			pnTopPanel.Controls.Add(tbAuthor);
			pnTopPanel.Controls.Add(label6);
			pnTopPanel.Controls.Add(label5);
			pnTopPanel.Controls.Add(tbGlyphName);
			pnTopPanel.Controls.Add(btnProfile);
			pnTopPanel.Controls.Add(btnBig);
			pnTopPanel.Controls.Add(btnMedium);
			pnTopPanel.Controls.Add(btnSmall);
			pnTopPanel.Controls.Add(btnNewGlyph);
			pnTopPanel.Controls.Add(btnSave);
			pnTopPanel.Controls.Add(btnSaveGlyphAs);
			pnTopPanel.Controls.Add(btnLoadGlyph);
			pnTopPanel.Location = new Point(12, 12);
			pnTopPanel.Name = "pnTopPanel";
			pnTopPanel.Size = new System.Drawing.Size(649, 189);
			pnTopPanel.TabIndex = 7;
			// 
			// btnRenderCs
			// 
			btnRenderCs.BackColor = Color.FromArgb(16, 16, 16);
			btnRenderCs.FlatAppearance.BorderSize = 0;
			btnRenderCs.FlatStyle = FlatStyle.Flat;
			btnRenderCs.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnRenderCs.Location = new Point(369, 16);
			btnRenderCs.Name = "btnRenderCs";
			btnRenderCs.Size = new Size(93, 29);
			btnRenderCs.TabIndex = 37;
			btnRenderCs.Text = "Render .cs";
			btnRenderCs.UseVisualStyleBackColor = false;
			btnRenderCs.Click += btnRenderCs_Click;
			// 
			// btnEnableServerEdit
			// 
			btnEnableServerEdit.BackColor = Color.FromArgb(16, 16, 16);
			btnEnableServerEdit.FlatAppearance.BorderSize = 0;
			btnEnableServerEdit.FlatStyle = FlatStyle.Flat;
			btnEnableServerEdit.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnEnableServerEdit.Location = new Point(482, 41);
			btnEnableServerEdit.Name = "btnEnableServerEdit";
			btnEnableServerEdit.Size = new Size(150, 23);
			btnEnableServerEdit.TabIndex = 32;
			btnEnableServerEdit.Text = "Enable Server Edit";
			btnEnableServerEdit.UseVisualStyleBackColor = false;
			btnEnableServerEdit.Click += btnEnableServerEdit_Click;
			// 
			// tbGphPath
			// 
			tbGphPath.BackColor = Color.Black;
			tbGphPath.BorderStyle = BorderStyle.None;
			tbGphPath.ForeColor = Color.White;
			tbGphPath.Location = new Point(132, 63);
			tbGphPath.Name = "tbGphPath";
			tbGphPath.Size = new System.Drawing.Size(330, 16);
			tbGphPath.TabIndex = 31;
			// 
			// label9
			// 
			label9.AutoSize = true;
			label9.Location = new Point(14, 63);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(72, 17);
			label9.TabIndex = 30;
			label9.Text = "GDM Path";
			// 
			// label8
			// 
			label8.AutoSize = true;
			label8.Location = new Point(482, 17);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(96, 17);
			label8.TabIndex = 29;
			label8.Text = "Server Edit";
			// 
			// button5
			// 
			button5.BackColor = Color.FromArgb(16, 16, 16);
			button5.Enabled = false;
			button5.FlatAppearance.BorderSize = 0;
			button5.FlatStyle = FlatStyle.Flat;
			button5.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			button5.Location = new Point(482, 113);
			button5.Name = "button5";
			button5.Size = new Size(150, 23);
			button5.TabIndex = 28;
			button5.Text = "Export to package";
			button5.UseVisualStyleBackColor = false;
			// 
			// button4
			// 
			button4.BackColor = Color.FromArgb(16, 16, 16);
			button4.Enabled = false;
			button4.FlatAppearance.BorderSize = 0;
			button4.FlatStyle = FlatStyle.Flat;
			button4.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			button4.Location = new Point(482, 89);
			button4.Name = "button4";
			button4.Size = new Size(150, 23);
			button4.TabIndex = 27;
			button4.Text = "Export to Cache";
			button4.UseVisualStyleBackColor = false;
			// 
			// btnHotReload
			// 
			btnHotReload.BackColor = Color.FromArgb(16, 16, 16);
			btnHotReload.Enabled = false;
			btnHotReload.FlatAppearance.BorderSize = 0;
			btnHotReload.FlatStyle = FlatStyle.Flat;
			btnHotReload.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnHotReload.Location = new Point(482, 65);
			btnHotReload.Name = "btnHotReload";
			btnHotReload.Size = new Size(150, 23);
			btnHotReload.TabIndex = 26;
			btnHotReload.Text = "Hot-reload to Debug";
			btnHotReload.UseVisualStyleBackColor = false;
			btnHotReload.Click += btnHotReload_Click;
			// 
			// tbAuthor
			// 
			tbAuthor.BackColor = Color.Black;
			tbAuthor.BorderStyle = BorderStyle.None;
			tbAuthor.ForeColor = Color.White;
			tbAuthor.Location = new Point(132, 115);
			tbAuthor.Name = "tbAuthor";
			tbAuthor.Size = new System.Drawing.Size(330, 16);
			tbAuthor.TabIndex = 25;
			// 
			// label6
			// 
			label6.AutoSize = true;
			label6.Location = new Point(14, 115);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(56, 17);
			label6.TabIndex = 24;
			label6.Text = "Author";
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new Point(14, 89);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(88, 17);
			label5.TabIndex = 23;
			label5.Text = "Glyph Name";
			// 
			// tbGlyphName
			// 
			tbGlyphName.BackColor = Color.Black;
			tbGlyphName.BorderStyle = BorderStyle.None;
			tbGlyphName.ForeColor = Color.White;
			tbGlyphName.Location = new Point(132, 89);
			tbGlyphName.Name = "tbGlyphName";
			tbGlyphName.Size = new System.Drawing.Size(330, 16);
			tbGlyphName.TabIndex = 22;
			// 
			// btnProfile
			// 
			btnProfile.BackColor = Color.FromArgb(16, 16, 16);
			btnProfile.FlatAppearance.BorderSize = 0;
			btnProfile.FlatStyle = FlatStyle.Flat;
			btnProfile.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnProfile.Location = new Point(482, 151);
			btnProfile.Name = "btnProfile";
			btnProfile.Size = new Size(150, 29);
			btnProfile.TabIndex = 21;
			btnProfile.Text = "Profile (20x11)";
			btnProfile.UseVisualStyleBackColor = false;
			btnProfile.Click += btnProfile_Click;
			// 
			// btnBig
			// 
			btnBig.BackColor = Color.FromArgb(16, 16, 16);
			btnBig.FlatAppearance.BorderSize = 0;
			btnBig.FlatStyle = FlatStyle.Flat;
			btnBig.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnBig.Location = new Point(326, 151);
			btnBig.Name = "btnBig";
			btnBig.Size = new Size(150, 29);
			btnBig.TabIndex = 20;
			btnBig.Text = "Big (9x5)";
			btnBig.UseVisualStyleBackColor = false;
			btnBig.Click += btnBig_Click;
			// 
			// btnMedium
			// 
			btnMedium.BackColor = Color.FromArgb(16, 16, 16);
			btnMedium.FlatAppearance.BorderSize = 0;
			btnMedium.FlatStyle = FlatStyle.Flat;
			btnMedium.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnMedium.Location = new Point(170, 151);
			btnMedium.Name = "btnMedium";
			btnMedium.Size = new Size(150, 29);
			btnMedium.TabIndex = 19;
			btnMedium.Text = "Medium (7x4)";
			btnMedium.UseVisualStyleBackColor = false;
			btnMedium.Click += btnMedium_Click;
			// 
			// btnSmall
			// 
			btnSmall.BackColor = Color.FromArgb(16, 16, 16);
			btnSmall.FlatAppearance.BorderSize = 0;
			btnSmall.FlatStyle = FlatStyle.Flat;
			btnSmall.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnSmall.Location = new Point(14, 151);
			btnSmall.Name = "btnSmall";
			btnSmall.Size = new Size(150, 29);
			btnSmall.TabIndex = 18;
			btnSmall.Text = "Small (5x3)";
			btnSmall.UseVisualStyleBackColor = false;
			btnSmall.Click += btnSmall_Click;
			// 
			// btnNewGlyph
			// 
			btnNewGlyph.BackColor = Color.FromArgb(16, 16, 16);
			btnNewGlyph.FlatAppearance.BorderSize = 0;
			btnNewGlyph.FlatStyle = FlatStyle.Flat;
			btnNewGlyph.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnNewGlyph.Location = new Point(14, 16);
			btnNewGlyph.Name = "btnNewGlyph";
			btnNewGlyph.Size = new Size(56, 29);
			btnNewGlyph.TabIndex = 17;
			btnNewGlyph.Text = "New";
			btnNewGlyph.UseVisualStyleBackColor = false;
			btnNewGlyph.Click += btnNewGlyph_Click;
			// 
			// btnSave
			// 
			btnSave.BackColor = Color.FromArgb(16, 16, 16);
			btnSave.Enabled = false;
			btnSave.FlatAppearance.BorderSize = 0;
			btnSave.FlatStyle = FlatStyle.Flat;
			btnSave.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnSave.Location = new Point(307, 16);
			btnSave.Name = "btnSave";
			btnSave.Size = new Size(56, 29);
			btnSave.TabIndex = 15;
			btnSave.Text = "Save";
			btnSave.UseVisualStyleBackColor = false;
			btnSave.Click += btnSave_Click;
			// 
			// btnSaveGlyphAs
			// 
			btnSaveGlyphAs.BackColor = Color.FromArgb(16, 16, 16);
			btnSaveGlyphAs.FlatAppearance.BorderSize = 0;
			btnSaveGlyphAs.FlatStyle = FlatStyle.Flat;
			btnSaveGlyphAs.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnSaveGlyphAs.Location = new Point(181, 16);
			btnSaveGlyphAs.Name = "btnSaveGlyphAs";
			btnSaveGlyphAs.Size = new Size(120, 29);
			btnSaveGlyphAs.TabIndex = 14;
			btnSaveGlyphAs.Text = "Save Glyph as";
			btnSaveGlyphAs.UseVisualStyleBackColor = false;
			btnSaveGlyphAs.Click += btnSaveGlyphAs_Click;
			// 
			// btnLoadGlyph
			// 
			btnLoadGlyph.BackColor = Color.FromArgb(16, 16, 16);
			btnLoadGlyph.FlatAppearance.BorderSize = 0;
			btnLoadGlyph.FlatStyle = FlatStyle.Flat;
			btnLoadGlyph.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnLoadGlyph.Location = new Point(76, 16);
			btnLoadGlyph.Name = "btnLoadGlyph";
			btnLoadGlyph.Size = new Size(99, 29);
			btnLoadGlyph.TabIndex = 13;
			btnLoadGlyph.Text = "Load Glyph";
			btnLoadGlyph.UseVisualStyleBackColor = false;
			btnLoadGlyph.Click += btnLoadGlyph_Click;
			// 
			// pnTileSet
			// 
			pnTileSet.BackColor = Color.Black;
			pnTileSet.BackgroundImageLayout = ImageLayout.Zoom;
			pnTileSet.Location = new Point(18, 36);
			pnTileSet.Name = "pnTileSet";
			pnTileSet.Size = new Size(288, 544);
			pnTileSet.TabIndex = 0;
			pnTileSet.MouseClick += pnTileSet_MouseClick;
			// 
			// panel1
			// 
			panel1.BackColor = Color.FromArgb(64, 64, 64);
			panel1.Controls.Add(cbAutoTransparent);
			panel1.Controls.Add(cbShowTransparentChar);
			panel1.Controls.Add(tbGlyphRaster);
			panel1.Controls.Add(label3);
			panel1.Controls.Add(cbRasterColorPalette);
			panel1.Location = new Point(1009, 363);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(564, 469);
			panel1.TabIndex = 10;
			// 
			// cbAutoTransparent
			// 
			cbAutoTransparent.AutoSize = true;
			cbAutoTransparent.Location = new Point(224, 17);
			cbAutoTransparent.Name = "cbAutoTransparent";
			cbAutoTransparent.Size = new Size(91, 21);
			cbAutoTransparent.TabIndex = 14;
			cbAutoTransparent.Text = "show A-T";
			cbAutoTransparent.UseVisualStyleBackColor = true;
			cbAutoTransparent.CheckedChanged += cbAutoTransparent_CheckedChanged;
			// 
			// cbShowTransparentChar
			// 
			cbShowTransparentChar.AutoSize = true;
			cbShowTransparentChar.Checked = true;
			cbShowTransparentChar.CheckState = CheckState.Checked;
			cbShowTransparentChar.Location = new Point(141, 17);
			cbShowTransparentChar.Name = "cbShowTransparentChar";
			cbShowTransparentChar.Size = new Size(75, 21);
			cbShowTransparentChar.TabIndex = 10;
			cbShowTransparentChar.Text = "show ¶";
			cbShowTransparentChar.UseVisualStyleBackColor = true;
			cbShowTransparentChar.CheckedChanged += cbShowTransparentChar_CheckedChanged;
			// 
			// tbGlyphRaster
			// 
			tbGlyphRaster.BackColor = Color.Black;
			tbGlyphRaster.BorderStyle = BorderStyle.None;
			tbGlyphRaster.Font = new Font("Cascadia Mono", 15.75F, FontStyle.Regular, GraphicsUnit.Point);
			tbGlyphRaster.ForeColor = Color.White;
			tbGlyphRaster.Location = new Point(16, 42);
			tbGlyphRaster.Multiline = true;
			tbGlyphRaster.Name = "tbGlyphRaster";
			tbGlyphRaster.Size = new System.Drawing.Size(532, 410);
			tbGlyphRaster.TabIndex = 9;
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new Point(14, 19);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(104, 17);
			label3.TabIndex = 2;
			label3.Text = "Glyph Raster";
			// 
			// cbRasterColorPalette
			// 
			cbRasterColorPalette.BackColor = Color.Black;
			cbRasterColorPalette.DropDownStyle = ComboBoxStyle.DropDownList;
			cbRasterColorPalette.FlatStyle = FlatStyle.Flat;
			cbRasterColorPalette.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			cbRasterColorPalette.ForeColor = Color.White;
			cbRasterColorPalette.FormattingEnabled = true;
			cbRasterColorPalette.Items.AddRange(new object[] {
                                                                                                                "Monochrome",
                                                                                                                "Interted Mono",
                                                                                                                "Dead (Red)",
                                                                                                                "Neutral (DarkBlue)",
                                                                                                                "Silly (DarkGrey)",
                                                                                                                "Talkative (DarkCyan)",
                                                                                                                "Careless (DarkGreen)",
                                                                                                                "Wishful (DarkMagenta)",
                                                                                                                "Unlucky (DarkRed)",
                                                                                                                "Reasonable (DarkYellow)"});
			cbRasterColorPalette.Location = new Point(323, 14);
			cbRasterColorPalette.Name = "cbRasterColorPalette";
			cbRasterColorPalette.Size = new Size(223, 22);
			cbRasterColorPalette.TabIndex = 7;
			// 
			// panel4
			// 
			panel4.BackColor = Color.FromArgb(64, 64, 64);
			panel4.Controls.Add(label7);
			panel4.Controls.Add(lbCharCharacter);
			panel4.Controls.Add(pnCharacter);
			panel4.Controls.Add(label4);
			panel4.Controls.Add(label2);
			panel4.Controls.Add(pnTileSet);
			panel4.Location = new Point(675, 12);
			panel4.Name = "panel4";
			panel4.Size = new System.Drawing.Size(320, 820);
			panel4.TabIndex = 14;
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.Location = new Point(171, 605);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(104, 17);
			label7.TabIndex = 7;
			label7.Text = "Console Char";
			// 
			// lbCharCharacter
			// 
			lbCharCharacter.AutoSize = true;
			lbCharCharacter.Font = new Font("Consolas", 72F, FontStyle.Regular, GraphicsUnit.Point);
			lbCharCharacter.Location = new Point(175, 662);
			lbCharCharacter.Name = "lbCharCharacter";
			lbCharCharacter.Size = new Size(100, 112);
			lbCharCharacter.TabIndex = 6;
			lbCharCharacter.Text = "_";
			// 
			// pnCharacter
			// 
			pnCharacter.BackColor = Color.Black;
			pnCharacter.BackgroundImageLayout = ImageLayout.Zoom;
			pnCharacter.Location = new Point(18, 629);
			pnCharacter.Name = "pnCharacter";
			pnCharacter.Size = new Size(80, 170);
			pnCharacter.TabIndex = 1;
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new Point(18, 605);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(104, 17);
			label4.TabIndex = 5;
			label4.Text = "Tileset Char";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new Point(18, 16);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(120, 17);
			label2.TabIndex = 4;
			label2.Text = "Visual Tileset";
			// 
			// panel2
			// 
			panel2.BackColor = Color.FromArgb(64, 64, 64);
			panel2.Controls.Add(lbDragDrop);
			panel2.Controls.Add(label1);
			panel2.Controls.Add(btnImportSelectedTemplate);
			panel2.Controls.Add(cbGlyphTemplates);
			panel2.Controls.Add(btnLoadGlyphTemplates);
			panel2.Location = new Point(1009, 12);
			panel2.Name = "panel2";
			panel2.Size = new System.Drawing.Size(564, 334);
			panel2.TabIndex = 15;
			// 
			// lbDragDrop
			// 
			lbDragDrop.AllowDrop = true;
			lbDragDrop.BorderStyle = BorderStyle.FixedSingle;
			lbDragDrop.Location = new Point(16, 222);
			lbDragDrop.Name = "lbDragDrop";
			lbDragDrop.Size = new Size(184, 91);
			lbDragDrop.TabIndex = 29;
			lbDragDrop.Text = "Drag and drop GDM file to load";
			lbDragDrop.TextAlign = ContentAlignment.MiddleCenter;
			lbDragDrop.DragDrop += lbDragDrop_DragDrop;
			lbDragDrop.DragEnter += lbDragDrop_DragEnter;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(14, 16);
			label1.Name = "label1";
			label1.Size = new Size(240, 17);
			label1.TabIndex = 7;
			label1.Text = "Default Glyph Template Import";
			// 
			// btnImportSelectedTemplate
			// 
			btnImportSelectedTemplate.BackColor = Color.FromArgb(16, 16, 16);
			btnImportSelectedTemplate.FlatAppearance.BorderSize = 0;
			btnImportSelectedTemplate.FlatStyle = FlatStyle.Flat;
			btnImportSelectedTemplate.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnImportSelectedTemplate.Location = new Point(14, 114);
			btnImportSelectedTemplate.Name = "btnImportSelectedTemplate";
			btnImportSelectedTemplate.Size = new Size(240, 29);
			btnImportSelectedTemplate.TabIndex = 28;
			btnImportSelectedTemplate.Text = "Import Selected Template";
			btnImportSelectedTemplate.UseVisualStyleBackColor = false;
			btnImportSelectedTemplate.Click += btnImportSelectedTemplate_Click;
			// 
			// cbGlyphTemplates
			// 
			cbGlyphTemplates.BackColor = Color.Black;
			cbGlyphTemplates.DropDownStyle = ComboBoxStyle.DropDownList;
			cbGlyphTemplates.FlatStyle = FlatStyle.Flat;
			cbGlyphTemplates.ForeColor = Color.White;
			cbGlyphTemplates.FormattingEnabled = true;
			cbGlyphTemplates.Location = new Point(14, 85);
			cbGlyphTemplates.Name = "cbGlyphTemplates";
			cbGlyphTemplates.Size = new Size(240, 23);
			cbGlyphTemplates.TabIndex = 27;
			// 
			// btnLoadGlyphTemplates
			// 
			btnLoadGlyphTemplates.BackColor = Color.FromArgb(16, 16, 16);
			btnLoadGlyphTemplates.FlatAppearance.BorderSize = 0;
			btnLoadGlyphTemplates.FlatStyle = FlatStyle.Flat;
			btnLoadGlyphTemplates.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnLoadGlyphTemplates.Location = new Point(14, 50);
			btnLoadGlyphTemplates.Name = "btnLoadGlyphTemplates";
			btnLoadGlyphTemplates.Size = new Size(240, 29);
			btnLoadGlyphTemplates.TabIndex = 26;
			btnLoadGlyphTemplates.Text = "Load baked Glyph Templates";
			btnLoadGlyphTemplates.UseVisualStyleBackColor = false;
			btnLoadGlyphTemplates.Click += btnLoadGlyphTemplates_Click;
			// 
			// DesignFormEntity
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.FromArgb(32, 32, 32);
			ClientSize = new System.Drawing.Size(1590, 850);
			Controls.Add(panel2);
			Controls.Add(panel4);
			Controls.Add(panel1);
			Controls.Add(pnMatrixDraw);
			Controls.Add(pnTopPanel);
			Font = new Font("Consolas", 10F, FontStyle.Regular, GraphicsUnit.Point);
			ForeColor = Color.White;
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			MinimumSize = new System.Drawing.Size(1606, 889);
			Name = "DesignFormEntity";
			Text = "StepBack Entity Designer";
			Load += MainForm2_Load;
			pnMatrixDraw.ResumeLayout(false);
			pnTopPanel.ResumeLayout(false);
			pnTopPanel.PerformLayout();
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			panel4.ResumeLayout(false);
			panel4.PerformLayout();
			panel2.ResumeLayout(false);
			panel2.PerformLayout();
			ResumeLayout(false);
		}

		/// <summary>
		/// Opens a verbatim string property named from the glyph name, upper-cased then trimmed,
		/// plus the size suffix: "orc" with "SML" gives ORC_SML.
		/// </summary>
		private string ToString((GlyphSize, string) d)
		{
			return $"        public string {tbGlyphName.Text.ToUpper().Trim()}_{d.Item2} => @\"";
		}
	}
}
