/*
 * A Windows Forms editor for a network of character maps, each a jagged char array stored in
 * MapDesignModel.Maps under an "x_y" location key. Moving between locations goes through GoTo,
 * which sets CurrentX and CurrentY, rebuilds the clickable cell grid (GenerateMatrix) and
 * refreshes the raster previews (RequestRaster). Painting writes straight into the model's arrays,
 * so saving, exporting and sending to the game all read the edited maps without a copy step. A
 * network can be started blank, imported from the engine's baked glyphs, or loaded from an .mma
 * file serialized with Ceras. It can then be saved back, exported as C# glyph properties, or
 * pushed to a running game through an RTCV NetCore client.
 */
using Ceras;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace GlyphDesign {
	public partial class DesignFormMap : Form, RTCV.NetCore.IMessageReceiver {
		/// <summary>
		/// Created once by btnEnableServerEdit_Click with this form as the message receiver, and
		/// null until then; btnLoadMap_Click sends through it.
		/// </summary>
		public StepBack.ClientImplementation client;

		/// <summary>
		/// A new map is one room of the cavern runners (their mapPartSizeX by mapPartSizeY).
		/// </summary>
		private const int MapWidth = 48;

		private const int MapHeight = 14;

		/// <summary>
		/// The open network, null until OpenNetwork runs; its Maps dictionary uses Key(x, y)
		/// strings and holds each map as rows of characters.
		/// </summary>
		private MapDesignModel Model = null;

		/// <summary>
		/// Together with CurrentY, the location being shown; it may name a key with no map, in
		/// which case CurrentMap returns null.
		/// </summary>
		private int CurrentX = 0;

		private int CurrentY = 0;

		/// <summary>
		/// Written on a left click; it starts as a space, the same character a right click writes.
		/// </summary>
		private char SelectedChar = ' ';

		/// <summary>
		/// Kept only so pnBrushes_Paint can draw the highlight around it.
		/// </summary>
		private Panel SelectedBrush = null;

		/// <summary>
		/// Indexed [y][x] in the same shape as the map, so a cell's panel sits at the same indices
		/// as its character; null when there is no map or Draw Panels is off.
		/// </summary>
		private Panel[][] PanelMatrix = null;

		private Image Tileset = null;

		/// <summary>
		/// Filled lazily by GetCharacter and kept for the life of the form, so every panel showing
		/// the same character shares one bitmap.
		/// </summary>
		private Dictionary<char, Image> CharacterImages = new Dictionary<char, Image>();

		/// <summary>
		/// While Shift is held, the cells the mouse passes over are painted.
		/// </summary>
		private bool state = false;

		private System.ComponentModel.IContainer components = null;

		private Label label3;

		private Label lbSelectedBrush;

		private Panel pnTopPanel;

		private Button btnExpand10Y;

		private Button btnExpand10X;

		/// <summary>
		/// The file that Save writes to; it is emptied for new and imported networks, which have no
		/// file yet.
		/// </summary>
		private TextBox tbMmaPath;

		private Label label8;

		private Button btnExpandMap;

		/// <summary>
		/// Has no handler of its own, so a change takes effect the next time GoTo rebuilds the
		/// grid.
		/// </summary>
		private CheckBox cbdrawPanels;

		private Button btnDeleteMapLocation;

		private Button btnNewMapLocation;

		private Button btnImportSelectedNetwork;

		private Button btnRenderCs;

		private TextBox tbAuthor;

		private ComboBox cbBakedNetworks;

		private Label label6;

		private Label label5;

		private TextBox tbNetworkName;

		private Label label1;

		private Button btnNewMap;

		private Button btnSaveNetwork;

		private Button btnSaveNetworkAs;

		private Button btnLoadMapNetwork;

		private TextBox tbXCoord;

		private TextBox tbYCoord;

		private Button btnGoToCoordinates;

		private Label label7;

		private Label label2;

		private Button btnGotoBottom;

		private Button btnGotoTop;

		private Button btnGotoRight;

		private Button btnGotoLeft;

		private Panel pnLighterRectangle;

		private Panel pnSelected;

		private Panel pnTransparentRectangle;

		private Panel pnBlackDot;

		private Panel pnWhiteDot;

		private Panel pnWhiteRectangle;

		private Panel pnLightRectangle;

		private Panel pnDarkRectangle;

		private Panel pnBlackRectangle;

		/// <summary>
		/// Hosts the per-cell panels that GenerateMatrix builds.
		/// </summary>
		private Panel pnMatrixDraw;

		private ComboBox cbRasterColorPalette;

		private Panel panel1;

		private TextBox tbSurroundings;

		private CheckBox cbAutoTransparent;

		private CheckBox cbShowTransparentChar;

		private TextBox tbGlyphRaster;

		private Label label4;

		private Panel pnBrushes;

		private Panel pnBounce;

		/// <summary>
		/// Shows Key of the current location, for example "-1_2".
		/// </summary>
		private Label lbLastLocation;

		private Panel pnExploder;

		private Panel pnFollower;

		private Panel pnHorizontalMover;

		private Panel pnVerticalMover;

		private Panel pnSword;

		private Panel pnBomb;

		private Panel pnDash;

		private Panel pnCoin;

		private Panel pnPlatformBackslash;

		private Panel pnPlatformSlash;

		private Panel pnPlatformDash;

		private Panel pnContextSpike;

		private Panel pnContextLava;

		private Label lbRelatedCharacter;

		private Panel pnContextLevel;

		private Panel pnContextAlt;

		private Panel pnContextMain;

		private Panel pnContextStairs;

		private Panel pnEnemy;

		private Panel pnStairs;

		private Panel pnSilTree;

		private Panel pnUnTree;

		private Panel pnResTree;

		private Panel pnCubeTree;

		private Panel pnWishTree;

		private Panel pnLockedDoor;

		private Panel pnDoor;

		private Panel pnStone;

		private Panel pnTree;

		private Panel pnLineRectangle;

		private Panel pnPipeRectangle;

		private Panel panel2;

		private Label label9;

		private Panel panel3;

		private CheckBox cbSecure;

		private RadioButton rbWorld;

		private Label label10;

		private CheckBox cbBomb;

		private Button btnEnableServerEdit;

		private RadioButton rbMega;

		private Label label12;

		private CheckBox cbSword;

		private Label label11;

		private CheckBox cbDash;

		private TextBox tbCharPosX;

		private RadioButton rbLong;

		private TextBox tbCharPosY;

		private RadioButton rbClimb;

		private Button btnLoadMap;

		private RadioButton rbTunnel;

		private Label label14;

		private RadioButton rbCavern;

		private Label label13;

		private TextBox tbWorldPosY;

		private TextBox tbWorldPosX;

		private Panel pnWallLeft;

		private Panel pnWallRight;

		private Panel pnWallUp;

		private Panel pnWallDown;

		public DesignFormMap()
		{
			InitializeComponent();
			// Cells are laid out every 24 by 48 pixels from an offset of 24, so a 48 by 14 room
			// needs 1176 by 696 pixels; expanded maps grow past the panel and then scroll.
			pnMatrixDraw.AutoScroll = true;
		}

		/// <summary>
		/// The map character each brush paints, as the engine reads it: the world's areas
		/// (LocalAreaFactory.FillArea), the runners (MP_BonusRun's platforms, coins and spikes, the
		/// shades of MP_TunnelRun and MP_BigRun), the cavern enemies (NanoEntity.SpawnIfNeeded), and
		/// the pipe and line fillers that AsciiHelpers.LinkPipes and LinkLines join.
		/// </summary>
		private static char BrushChar(string brush) => brush switch
		{
			"pnBlackRectangle" => ' ',
			"pnDarkRectangle" => '░',
			"pnLightRectangle" => '▒',
			"pnLighterRectangle" => '▓',
			"pnWhiteRectangle" => '█',
			"pnTransparentRectangle" => '¶',
			"pnPipeRectangle" => StepBack.Globals.Uniques.PipeChar,
			"pnLineRectangle" => StepBack.Globals.Uniques.LineChar,
			"pnTree" => 'T',
			"pnWishTree" => 'W',
			"pnCubeTree" => 'Q',
			"pnSilTree" => 'I',
			"pnResTree" => 'R',
			"pnUnTree" => 'U',
			"pnStone" => 'S',
			"pnDoor" => 'D',
			"pnLockedDoor" => 'L',
			"pnStairs" => 'H',
			"pnEnemy" => 'E',
			"pnCoin" => '.',
			"pnPlatformDash" => '-',
			"pnPlatformSlash" => '/',
			"pnPlatformBackslash" => '\\',
			"pnContextSpike" => '▲',
			"pnHorizontalMover" => '↔',
			"pnVerticalMover" => '↕',
			"pnFollower" => '☺',
			"pnExploder" => 'Σ',
			// No reader names the rest: each is picked from the panel's name (the contexts, pickups
			// and lava from the characters the baked caverns hold).
			"pnWhiteDot" => '•',
			"pnBlackDot" => '◘',
			"pnWallLeft" => '▌',
			"pnWallRight" => '▐',
			"pnWallUp" => '▀',
			"pnWallDown" => '▄',
			"pnContextStairs" => '≡',
			"pnContextMain" => '*',
			"pnContextAlt" => '♣',
			"pnContextLevel" => '☻',
			"pnContextLava" => '!',
			"pnDash" => '♫',
			"pnSword" => '§',
			"pnBomb" => '☼',
			"pnBounce" => '^',
		};

		/// <summary>
		/// The network's name in capitals, the prefix of its glyphs (NAME_X_Y).
		/// </summary>
		private string NetworkName => tbNetworkName.Text.Trim().ToUpper();

		/// <summary>
		/// The one key format shared by the model, the glyph name suffixes and the location label;
		/// for example (-1, 2) gives "-1_2".
		/// </summary>
		private static string Key(int x, int y) => $"{x}_{y}";

		/// <summary>
		/// HandlePanelClick and ExpandMap index this result directly, relying on cell panels and
		/// the expand buttons existing only while a map is present here.
		/// </summary>
		private char[][] CurrentMap() => Model != null && Model.Maps.TryGetValue(Key(CurrentX, CurrentY), out var map) ? map : null;

		/// <summary>
		/// The .mma files go to DATA/MAP_DESIGN, beside the entity designer's DATA/GLYPH_DESIGN.
		/// </summary>
		private static string MapDesignDir => Directory.CreateDirectory(Path.Combine(StepBack.Globals.dataDir, "MAP_DESIGN")).FullName;

		/// <summary>
		/// Only logs to the console: an advanced message prints its payload, any other message
		/// prints its type.
		/// </summary>
		public void OnMessageReceived(RTCV.NetCore.NetCoreEventArgs e)
		{
			if (e.message is RTCV.NetCore.NetCoreAdvancedMessage m)
			{
				Console.WriteLine(m.objectValue.ToString());
				return;
			}

			Console.WriteLine(e.message.Type);
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			var p = Path.Combine(StepBack.Globals.tilesetsDir, "BaseTilesetConsole.png");
			// Reading the bytes first means the image holds only a memory stream rather than the
			// tileset file.
			Tileset = Image.FromStream(new MemoryStream(File.ReadAllBytes(p)));
			// Fills the list that Import Selected reads its network name from.
			cbBakedNetworks.Items.AddRange(StepBack.Rendering.GlyphMachine.GetUniqueMapNetworks());
		}

		/// <summary>
		/// The map character drawn from the engine's base tileset (code page 437 places).
		/// </summary>
		public Image GetCharacter(char c)
		{
			if (CharacterImages.TryGetValue(c, out var image)) return image;
			// The tileset is a grid 16 cells wide of 9 by 17 pixel cells, indexed by this byte.
			int id = StepBack.Helpers.AsciiMapper.AsciiCharToByte(c);
			Bitmap b = new Bitmap(9, 17);
			using (Graphics g = Graphics.FromImage(b))
			{
				// For example, id 65 is column 65 % 16 = 1 and row 65 / 16 = 4, so the source cell
				// starts at (9, 68).
				g.DrawImage(Tileset, new Rectangle(0, 0, 9, 17), new Rectangle(id % 16 * 9, id / 16 * 17, 9, 17), GraphicsUnit.Pixel);
			}
			// The assignment's value is the bitmap, so the cache is filled and the result returned
			// in one step.
			return CharacterImages[c] = b;
		}

		/// <summary>
		/// One panel per cell of the map at the current location, unless Draw Panels is off.
		/// </summary>
		private void GenerateMatrix()
		{
			// Hidden while the old cells are removed and the new ones added, then shown again at
			// the end.
			pnMatrixDraw.Hide();
			pnMatrixDraw.Controls.Clear();
			// Reset first, so a grid left from another location or map size is never updated by a
			// later click.
			PanelMatrix = null;
			var map = CurrentMap();
			if (map != null && cbdrawPanels.Checked)
			{
				PanelMatrix = new Panel[map.Length][];
				for (int y = 0; y < map.Length; y++)
				{
					// Each row is sized from its own length rather than from the first row.
					PanelMatrix[y] = new Panel[map[y].Length];
					for (int x = 0; x < map[y].Length; x++)
					{
						// Each panel is one pixel smaller than its 24 by 48 pitch, which leaves a
						// gap line; for example, cell (2, 1) is placed at (72, 72).
						var pn = new Panel
						{
							BackColor = Color.Black,
							BackgroundImageLayout = ImageLayout.Zoom,
							BackgroundImage = GetCharacter(map[y][x]),
							Size = new Size(23, 47),
							Location = new Point(24 + x * 24, 24 + y * 48),
							Tag = new Point(x, y),
						};
						pn.MouseEnter += Pn_MouseEnter;
						pn.MouseDown += pn_MouseDown;
						pnMatrixDraw.Controls.Add(pn);
						PanelMatrix[y][x] = pn;
					}
				}
			}
			pnMatrixDraw.Show();
		}

		private void Pn_MouseEnter(object sender, EventArgs e)
		{
			// The Tag holds the cell's map coordinates, set when the panel was made.
			var p = (Point)((Panel)sender).Tag;
			// Painting by hovering happens only while Shift is held, and always uses the selected
			// brush, never the clear.
			if (state) HandlePanelClick(p.X, p.Y);
		}

		private void pn_MouseDown(object sender, MouseEventArgs e)
		{
			var p = (Point)((Panel)sender).Tag;
			// A right button clears the cell to a space; any other button paints.
			HandlePanelClick(p.X, p.Y, e.Button == MouseButtons.Right);
		}

		/// <summary>
		/// Paints the selected brush's character at x, y of the current map; right clears it.
		/// </summary>
		public void HandlePanelClick(int x, int y, bool right = false)
		{
			var c = right ? ' ' : SelectedChar;
			// Writes into the model's own array, so the change is already part of what is saved,
			// exported or sent.
			CurrentMap()[y][x] = c;
			// Only the touched cell's image is replaced; the grid is not rebuilt.
			if (PanelMatrix != null) PanelMatrix[y][x].BackgroundImage = GetCharacter(c);
			// Both previews are recomputed from the whole map on every painted cell.
			RequestRaster();
		}

		private void DesignFormMap_KeyDown(object sender, KeyEventArgs e)
		{
			// The form sees these keys even when a child control has focus, because
			// InitializeComponent sets KeyPreview.
			if (e.KeyCode == Keys.ShiftKey) state = true;
		}

		private void DesignFormMap_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.ShiftKey) state = false;
		}

		private void BrushSelect(object sender, EventArgs e)
		{
			SelectedBrush = (Panel)sender;
			// Every brush panel shares this handler, and its character comes from the panel's
			// Name; the switch in BrushChar has no default arm, so a panel name it does not list
			// throws.
			SelectedChar = BrushChar(SelectedBrush.Name);
			pnSelected.BackColor = SelectedBrush.BackColor;
			// Substring(2) drops the "pn" prefix, so "pnDoor" shows as "Door".
			lbSelectedBrush.Text = "Selected Brush: \n" + SelectedBrush.Name.Substring(2);
			lbRelatedCharacter.Text = "Related Character: " + SelectedChar;
			// Invalidating the brush panel repaints it, which moves the highlight drawn in
			// pnBrushes_Paint.
			pnBrushes.Invalidate();
		}

		private void pnBrushes_Paint(object sender, PaintEventArgs e)
		{
			// Inflating by one pixel draws the border just outside the selected brush.
			if (SelectedBrush != null) e.Graphics.DrawRectangle(Pens.White, Rectangle.Inflate(SelectedBrush.Bounds, 1, 1));
		}

		/// <summary>
		/// The glyph of a map as the game takes it: the pipe and line fillers joined, blank corners
		/// made transparent (so the glyph keeps its size), then the raster options.
		/// </summary>
		private string Raster(char[][] map)
		{
			// Works on a copy, so the corners and joined fillers never reach the stored map.
			var chars = StepBack.Helpers.AsciiHelpers.Copy2DCharArray(map);
			// Corners are added before linking, so LinkPipes and LinkLines see the grid with them
			// in place.
			StepBack.Helpers.AsciiHelpers.AddTransparentCorners(chars, '¶');
			StepBack.Helpers.AsciiHelpers.LinkPipes(chars);
			StepBack.Helpers.AsciiHelpers.LinkLines(chars);
			var str = StepBack.Helpers.AsciiHelpers.GetSquare(chars);
			// Render .cs and Load map also call Raster, so these two check boxes change what is
			// exported and sent, not only the preview.
			if (cbAutoTransparent.Checked) str = StepBack.Helpers.AsciiHelpers.AutoTransparent(str);
			if (!cbShowTransparentChar.Checked) str = str.Replace('¶', ' ');
			return str;
		}

		/// <summary>
		/// Shows the current map's raster and, around it, its eight neighbours (one room each).
		/// </summary>
		private string RequestRaster()
		{
			var map = CurrentMap();
			tbGlyphRaster.Text = map == null ? "" : Raster(map);
			// A 3 by 3 block of rooms, 144 by 42 characters, with the current room in the middle.
			var s = StepBack.Helpers.AsciiHelpers.GetFilled2dCharArray(MapWidth * 3, MapHeight * 3, ' ');
			for (int dy = -1; dy <= 1; dy++)
				for (int dx = -1; dx <= 1; dx++)
					if (Model != null && Model.Maps.TryGetValue(Key(CurrentX + dx, CurrentY + dy), out var m))
						for (int y = 0; y < MapHeight && y < m.Length; y++)
							for (int x = 0; x < MapWidth && x < m[y].Length; x++)
								s[(dy + 1) * MapHeight + y][(dx + 1) * MapWidth + x] = m[y][x];
			tbSurroundings.Text = StepBack.Helpers.AsciiHelpers.GetSquare(s);
			return tbGlyphRaster.Text;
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
		/// Shows the raster in black and white, inverted, or on the colour the palette names.
		/// </summary>
		private void cbRasterColorPalette_SelectedIndexChanged(object sender, EventArgs e)
		{
			var i = cbRasterColorPalette.SelectedIndex;
			// The index follows the order of the palette list's items; index 1 (inverted) pairs a
			// white background with black text.
			var back = new[] { ConsoleColor.Black, ConsoleColor.White, ConsoleColor.Red, ConsoleColor.DarkBlue, ConsoleColor.DarkGray, ConsoleColor.DarkCyan, ConsoleColor.DarkGreen, ConsoleColor.DarkMagenta, ConsoleColor.DarkRed, ConsoleColor.DarkYellow }[i];
			tbGlyphRaster.BackColor = StepBack.Rendering.TextRender.ConsoleRGB(back);
			tbGlyphRaster.ForeColor = i == 1 ? Color.Black : Color.White;
		}

		/// <summary>
		/// Moves to the location x, y: its map, if it has one, is drawn and can be painted, grown or
		/// deleted; otherwise a new one can be made there.
		/// </summary>
		private void GoTo(int x, int y)
		{
			CurrentX = x;
			CurrentY = y;
			// The button states below follow from this: New is enabled only where no map exists,
			// and Delete and the expand buttons only where one does, so their handlers always find
			// a map.
			bool exists = CurrentMap() != null;
			btnNewMapLocation.Enabled = !exists;
			btnDeleteMapLocation.Enabled = btnExpandMap.Enabled = btnExpand10X.Enabled = btnExpand10Y.Enabled = exists;
			lbLastLocation.Text = Key(x, y);
			// The grid is rebuilt before the previews are refreshed, and both follow the new
			// location.
			GenerateMatrix();
			RequestRaster();
		}

		private void OpenNetwork(MapDesignModel model)
		{
			// Replaces any open network without asking; only btnNewMap_Click confirms first.
			Model = model;
			tbNetworkName.Text = model.name;
			tbAuthor.Text = model.author;
			btnSaveNetworkAs.Enabled = btnRenderCs.Enabled = btnGoToCoordinates.Enabled = tbXCoord.Enabled = tbYCoord.Enabled = true;
			btnGotoLeft.Enabled = btnGotoRight.Enabled = btnGotoTop.Enabled = btnGotoBottom.Enabled = true;
			// Every opened network starts at location 0, 0, whether or not it has a map there.
			GoTo(0, 0);
		}

		private void btnNewMap_Click(object sender, EventArgs e)
		{
			// The confirmation appears only when a network is already open.
			if (Model != null && MessageBox.Show("Are you sure you want to create a new Map Network? This will discard all progress.", "NEW MAP NETWORK", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;

			tbMmaPath.Text = "";
			// With no file behind it, the network must go through Save As before Save is enabled.
			btnSaveNetwork.Enabled = false;
			OpenNetwork(new MapDesignModel());
		}

		private void btnImportSelectedNetwork_Click(object sender, EventArgs e)
		{
			if (cbBakedNetworks.SelectedIndex == -1) return;

			var name = cbBakedNetworks.SelectedItem.ToString();
			var model = new MapDesignModel { name = name, author = "IMPORT" };
			// Called before the network's glyphs are listed and queried.
			StepBack.Rendering.GlyphMachine.InitCache(false);
			foreach (var glyph in StepBack.Rendering.GlyphMachine.GetMapNetwork(name))
			{
				// Glyph names are NAME_X_Y, so cutting the name and its underscore leaves the
				// location key; for example, "CAVE_3_-1" gives "3_-1".
				model.Maps[glyph.Substring(name.Length + 1)] = StepBack.Helpers.AsciiHelpers.Get2DCharArray(StepBack.Rendering.GlyphMachine.QueryGlyph(glyph).Value.Item1);
			}
			tbMmaPath.Text = "";
			btnSaveNetwork.Enabled = false;
			OpenNetwork(model);
		}

		private void btnNewMapLocation_Click(object sender, EventArgs e)
		{
			// A blank room of 48 by 14 spaces.
			Model.Maps[Key(CurrentX, CurrentY)] = StepBack.Helpers.AsciiHelpers.GetFilled2dCharArray(MapWidth, MapHeight, ' ');
			// Going to the same location again refreshes the buttons, the grid and the previews
			// for the new map.
			GoTo(CurrentX, CurrentY);
		}

		private void btnDeleteMapLocation_Click(object sender, EventArgs e)
		{
			Model.Maps.Remove(Key(CurrentX, CurrentY));
			// Going to the same location again disables the map buttons and clears the grid.
			GoTo(CurrentX, CurrentY);
		}

		/// <summary>
		/// Grows the current map by columns to the right and rows below, blank.
		/// </summary>
		private void ExpandMap(int columns, int rows)
		{
			var map = CurrentMap();
			// Width is taken from the first row; for example, a 48 by 14 map grown by (10, 10)
			// becomes 58 by 24.
			var bigger = StepBack.Helpers.AsciiHelpers.GetFilled2dCharArray(map[0].Length + columns, map.Length + rows, ' ');
			// Old cells are copied into the top left, so the added columns and rows stay blank.
			for (int y = 0; y < map.Length; y++) Array.Copy(map[y], bigger[y], map[y].Length);
			Model.Maps[Key(CurrentX, CurrentY)] = bigger;
			GoTo(CurrentX, CurrentY);
		}

		private void btnExpand10X_Click(object sender, EventArgs e)
		{
			ExpandMap(10, 0);
		}

		private void btnExpand10Y_Click(object sender, EventArgs e)
		{
			ExpandMap(0, 10);
		}

		private void btnExpandMap_Click(object sender, EventArgs e)
		{
			ExpandMap(10, 10);
		}

		private void btnGotoLeft_Click(object sender, EventArgs e)
		{
			GoTo(CurrentX - 1, CurrentY);
		}

		private void btnGotoRight_Click(object sender, EventArgs e)
		{
			GoTo(CurrentX + 1, CurrentY);
		}

		private void btnGotoTop_Click(object sender, EventArgs e)
		{
			// Up is y - 1, the same direction as dy = -1 in RequestRaster's surroundings.
			GoTo(CurrentX, CurrentY - 1);
		}

		private void btnGotoBottom_Click(object sender, EventArgs e)
		{
			GoTo(CurrentX, CurrentY + 1);
		}

		private void btnGoToCoordinates_Click(object sender, EventArgs e)
		{
			// Text that is not an integer, including empty text, makes Convert.ToInt32 throw.
			GoTo(Convert.ToInt32(tbXCoord.Text), Convert.ToInt32(tbYCoord.Text));
		}

		private void btnLoadMapNetwork_Click(object sender, EventArgs e)
		{
			LoadNetwork();
		}

		public void LoadNetwork(string filename = null)
		{
			// Passing a filename skips the dialog.
			if (filename == null)
			{
				OpenFileDialog ofd = new OpenFileDialog()
				{
					Title = @"Open MMA File",
					Filter = @"MMA file|*.mma",
					InitialDirectory = MapDesignDir,
					RestoreDirectory = true,
				};

				if (ofd.ShowDialog() != DialogResult.OK)
				{
					return;
				}

				filename = ofd.FileName;
			}

			var model = new CerasSerializer().Deserialize<MapDesignModel>(File.ReadAllBytes(filename));
			tbMmaPath.Text = filename;
			// The loaded file now backs the network, so Save can write back to it.
			btnSaveNetwork.Enabled = true;
			OpenNetwork(model);
		}

		private void btnSaveNetworkAs_Click(object sender, EventArgs e)
		{
			SaveNetworkAs();
		}

		private void SaveNetworkAs(string filename = null)
		{
			if (filename == null)
			{
				SaveFileDialog sfd = new SaveFileDialog()
				{
					Title = @"Save MMA File",
					Filter = @"mma files|*.mma",
					InitialDirectory = MapDesignDir,
					RestoreDirectory = true,
				};

				if (sfd.ShowDialog() != DialogResult.OK)
				{
					return;
				}

				filename = sfd.FileName;
			}
			// The chosen path becomes the target of later Save clicks.
			tbMmaPath.Text = filename;
			// The name is stored trimmed and in capitals, the same form used for the exported and
			// sent glyph names.
			Model.name = NetworkName;
			Model.author = tbAuthor.Text;
			File.WriteAllBytes(filename, new CerasSerializer().Serialize(Model));
			btnSaveNetwork.Enabled = true;
		}

		private void btnSaveNetwork_Click(object sender, EventArgs e)
		{
			// Writes to whatever path the box holds; Save is enabled only after a load or a Save
			// As has filled it.
			SaveNetworkAs(tbMmaPath.Text);
		}

		/// <summary>
		/// Writes output.cs: every map of the network as a GlyphTemplates glyph NAME_X_Y.
		/// </summary>
		private void btnRenderCs_Click(object sender, EventArgs e)
		{
			var sw = new StringWriter();
			sw.WriteLine("namespace StepBack.Glyphs\n{\n    public partial class GlyphTemplates\n    {");
			foreach (var map in Model.Maps)
			{
				// Each map becomes a verbatim string property; for example, network "CAVE" with
				// map key "0_1" gives CAVE_0_1.
				sw.WriteLine($"        public string {NetworkName}_{map.Key} => @\"\n{Raster(map.Value)}\n\";\n");
			}
			sw.WriteLine("    }\n}");
			// A relative path, so the file goes to the process's current directory.
			File.WriteAllText("output.cs", sw.ToString());
		}

		private void btnEnableServerEdit_Click(object sender, EventArgs e)
		{
			// Disabled first, so only one client is ever created.
			btnEnableServerEdit.Enabled = false;
			client = new StepBack.ClientImplementation(this);
			try
			{
				// A failed greeting is ignored, and Load map is enabled either way.
				client.SendMessage("StepBack_MessageBox", "Client Connected (Glyph Design Map)");
			}
			catch
			{
			}
			btnLoadMap.Enabled = true;
		}

		/// <summary>
		/// Plays the network in the running game: its maps replace the game's TEST glyphs as
		/// TESTNAME_X_Y, the checked abilities are given, and the chosen runner starts in the room
		/// at WorldPos with the character at X, Y (Secure lets the player leave). World plays the
		/// maps with MP_BigRun, the full-screen runner.
		/// </summary>
		private void btnLoadMap_Click(object sender, EventArgs e)
		{
			// Sent names carry the TEST prefix, so for example network "CAVE" pushes glyphs named
			// TESTCAVE_X_Y.
			var name = "TEST" + NetworkName;
			// Sent before the glyph pushes and the map update, so all of them follow the clear.
			client.SendMessage("StepBack_ClearTempMaps");
			foreach (var map in Model.Maps)
			{
				client.SendMessage("StepBack_PushGlyphUpdate", new[] { $"{name}_{map.Key}", Raster(map.Value) });
			}
			if (cbDash.Checked) client.SendMessage("StepBack_SetCavernFlag", "DASH");
			if (cbSword.Checked) client.SendMessage("StepBack_SetCavernFlag", "SWORD");
			if (cbBomb.Checked) client.SendMessage("StepBack_SetCavernFlag", "BOMB");
			// Cavern is the fallback when none of the other runners is checked, and it is the one
			// checked at start.
			var microprogram = rbTunnel.Checked ? "MP_TunnelRun" : rbMega.Checked ? "MP_MegaRun" : rbLong.Checked ? "MP_LongRun" : rbClimb.Checked ? "MP_ClimbRun" : rbWorld.Checked ? "MP_BigRun" : "MP_CavernRun";
			// The positions are sent as raw text without being parsed here, and an unchecked
			// Secure sends an empty string.
			client.SendMessage("StepBack_PushMapUpdate", new[] { name, microprogram, tbCharPosX.Text, tbCharPosY.Text, tbWorldPosX.Text, tbWorldPosY.Text, cbSecure.Checked ? "SECURE" : "" });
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
		/// Builds every control and wires its events. All brush panels share BrushSelect, each cell
		/// grid panel is added later by GenerateMatrix, and the form handles Load, KeyDown and
		/// KeyUp.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignFormMap));
			label3 = new Label();
			lbSelectedBrush = new Label();
			pnTopPanel = new Panel();
			btnExpand10Y = new Button();
			btnExpand10X = new Button();
			tbMmaPath = new TextBox();
			label8 = new Label();
			btnExpandMap = new Button();
			cbdrawPanels = new CheckBox();
			btnDeleteMapLocation = new Button();
			btnNewMapLocation = new Button();
			btnImportSelectedNetwork = new Button();
			btnRenderCs = new Button();
			tbAuthor = new TextBox();
			cbBakedNetworks = new ComboBox();
			label6 = new Label();
			label5 = new Label();
			tbNetworkName = new TextBox();
			label1 = new Label();
			btnNewMap = new Button();
			btnSaveNetwork = new Button();
			btnSaveNetworkAs = new Button();
			btnLoadMapNetwork = new Button();
			tbXCoord = new TextBox();
			tbYCoord = new TextBox();
			btnGoToCoordinates = new Button();
			label7 = new Label();
			label2 = new Label();
			btnGotoBottom = new Button();
			btnGotoTop = new Button();
			btnGotoRight = new Button();
			btnGotoLeft = new Button();
			pnLighterRectangle = new Panel();
			pnSelected = new Panel();
			pnTransparentRectangle = new Panel();
			pnBlackDot = new Panel();
			pnWhiteDot = new Panel();
			pnWhiteRectangle = new Panel();
			pnLightRectangle = new Panel();
			pnDarkRectangle = new Panel();
			pnBlackRectangle = new Panel();
			pnMatrixDraw = new Panel();
			cbRasterColorPalette = new ComboBox();
			panel1 = new Panel();
			tbSurroundings = new TextBox();
			cbAutoTransparent = new CheckBox();
			cbShowTransparentChar = new CheckBox();
			tbGlyphRaster = new TextBox();
			label4 = new Label();
			pnBrushes = new Panel();
			pnBounce = new Panel();
			lbLastLocation = new Label();
			pnExploder = new Panel();
			pnFollower = new Panel();
			pnHorizontalMover = new Panel();
			pnVerticalMover = new Panel();
			pnSword = new Panel();
			pnBomb = new Panel();
			pnDash = new Panel();
			pnCoin = new Panel();
			pnPlatformBackslash = new Panel();
			pnPlatformSlash = new Panel();
			pnPlatformDash = new Panel();
			pnContextSpike = new Panel();
			pnContextLava = new Panel();
			lbRelatedCharacter = new Label();
			pnContextLevel = new Panel();
			pnContextAlt = new Panel();
			pnContextMain = new Panel();
			pnContextStairs = new Panel();
			pnEnemy = new Panel();
			pnStairs = new Panel();
			pnSilTree = new Panel();
			pnUnTree = new Panel();
			pnResTree = new Panel();
			pnCubeTree = new Panel();
			pnWishTree = new Panel();
			pnLockedDoor = new Panel();
			pnDoor = new Panel();
			pnStone = new Panel();
			pnTree = new Panel();
			pnLineRectangle = new Panel();
			pnPipeRectangle = new Panel();
			panel2 = new Panel();
			label9 = new Label();
			panel3 = new Panel();
			cbSecure = new CheckBox();
			rbWorld = new RadioButton();
			label10 = new Label();
			cbBomb = new CheckBox();
			btnEnableServerEdit = new Button();
			rbMega = new RadioButton();
			label12 = new Label();
			cbSword = new CheckBox();
			label11 = new Label();
			cbDash = new CheckBox();
			tbCharPosX = new TextBox();
			rbLong = new RadioButton();
			tbCharPosY = new TextBox();
			rbClimb = new RadioButton();
			btnLoadMap = new Button();
			rbTunnel = new RadioButton();
			label14 = new Label();
			rbCavern = new RadioButton();
			label13 = new Label();
			tbWorldPosY = new TextBox();
			tbWorldPosX = new TextBox();
			pnWallLeft = new Panel();
			pnWallRight = new Panel();
			pnWallUp = new Panel();
			pnWallDown = new Panel();
			pnTopPanel.SuspendLayout();
			panel1.SuspendLayout();
			pnBrushes.SuspendLayout();
			panel2.SuspendLayout();
			panel3.SuspendLayout();
			SuspendLayout();
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new Point(11, 483);
			label3.Name = "label3";
			label3.Size = new Size(160, 17);
			label3.TabIndex = 2;
			label3.Text = "Selected Map Raster";
			// 
			// lbSelectedBrush
			// 
			lbSelectedBrush.AutoSize = true;
			lbSelectedBrush.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			lbSelectedBrush.Location = new Point(10, 9);
			lbSelectedBrush.Name = "lbSelectedBrush";
			lbSelectedBrush.Size = new Size(119, 28);
			lbSelectedBrush.TabIndex = 4;
			lbSelectedBrush.Text = "Selected Brush: \nDarkest";
			// 
			// pnTopPanel
			// 
			pnTopPanel.BackColor = Color.FromArgb(64, 64, 64);
			pnTopPanel.Controls.Add(btnExpand10Y);
			pnTopPanel.Controls.Add(btnExpand10X);
			pnTopPanel.Controls.Add(tbMmaPath);
			pnTopPanel.Controls.Add(label8);
			pnTopPanel.Controls.Add(btnExpandMap);
			pnTopPanel.Controls.Add(cbdrawPanels);
			pnTopPanel.Controls.Add(btnDeleteMapLocation);
			pnTopPanel.Controls.Add(btnNewMapLocation);
			pnTopPanel.Controls.Add(btnImportSelectedNetwork);
			pnTopPanel.Controls.Add(btnRenderCs);
			pnTopPanel.Controls.Add(tbAuthor);
			pnTopPanel.Controls.Add(cbBakedNetworks);
			pnTopPanel.Controls.Add(label6);
			pnTopPanel.Controls.Add(label5);
			pnTopPanel.Controls.Add(tbNetworkName);
			pnTopPanel.Controls.Add(label1);
			pnTopPanel.Controls.Add(btnNewMap);
			pnTopPanel.Controls.Add(btnSaveNetwork);
			pnTopPanel.Controls.Add(btnSaveNetworkAs);
			pnTopPanel.Controls.Add(btnLoadMapNetwork);
			pnTopPanel.Location = new Point(12, 12);
			pnTopPanel.Name = "pnTopPanel";
			pnTopPanel.Size = new Size(487, 195);
			pnTopPanel.TabIndex = 5;
			// 
			// btnExpand10Y
			// 
			btnExpand10Y.BackColor = Color.FromArgb(16, 16, 16);
			btnExpand10Y.Enabled = false;
			btnExpand10Y.FlatAppearance.BorderSize = 0;
			btnExpand10Y.FlatStyle = FlatStyle.Flat;
			btnExpand10Y.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnExpand10Y.Location = new Point(403, 120);
			btnExpand10Y.Name = "btnExpand10Y";
			btnExpand10Y.Size = new Size(77, 23);
			btnExpand10Y.TabIndex = 52;
			btnExpand10Y.Text = "+10 Y";
			btnExpand10Y.UseVisualStyleBackColor = false;
			btnExpand10Y.Click += btnExpand10Y_Click;
			// 
			// btnExpand10X
			// 
			btnExpand10X.BackColor = Color.FromArgb(16, 16, 16);
			btnExpand10X.Enabled = false;
			btnExpand10X.FlatAppearance.BorderSize = 0;
			btnExpand10X.FlatStyle = FlatStyle.Flat;
			btnExpand10X.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnExpand10X.Location = new Point(317, 120);
			btnExpand10X.Name = "btnExpand10X";
			btnExpand10X.Size = new Size(77, 23);
			btnExpand10X.TabIndex = 51;
			btnExpand10X.Text = "+10 X";
			btnExpand10X.UseVisualStyleBackColor = false;
			btnExpand10X.Click += btnExpand10X_Click;
			// 
			// tbMmaPath
			// 
			tbMmaPath.BackColor = Color.Black;
			tbMmaPath.BorderStyle = BorderStyle.None;
			tbMmaPath.ForeColor = Color.White;
			tbMmaPath.Location = new Point(127, 130);
			tbMmaPath.Name = "tbMmaPath";
			tbMmaPath.Size = new Size(184, 16);
			tbMmaPath.TabIndex = 50;
			// 
			// label8
			// 
			label8.AutoSize = true;
			label8.Location = new Point(9, 129);
			label8.Name = "label8";
			label8.Size = new Size(72, 17);
			label8.TabIndex = 49;
			label8.Text = "MMA Path";
			// 
			// btnExpandMap
			// 
			btnExpandMap.BackColor = Color.FromArgb(16, 16, 16);
			btnExpandMap.Enabled = false;
			btnExpandMap.FlatAppearance.BorderSize = 0;
			btnExpandMap.FlatStyle = FlatStyle.Flat;
			btnExpandMap.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnExpandMap.Location = new Point(317, 91);
			btnExpandMap.Name = "btnExpandMap";
			btnExpandMap.Size = new Size(163, 23);
			btnExpandMap.TabIndex = 48;
			btnExpandMap.Text = "Expand +10 X +10 Y";
			btnExpandMap.UseVisualStyleBackColor = false;
			btnExpandMap.Click += btnExpandMap_Click;
			// 
			// cbdrawPanels
			// 
			cbdrawPanels.AutoSize = true;
			cbdrawPanels.Checked = true;
			cbdrawPanels.CheckState = CheckState.Checked;
			cbdrawPanels.Location = new Point(365, 166);
			cbdrawPanels.Name = "cbdrawPanels";
			cbdrawPanels.Size = new Size(115, 21);
			cbdrawPanels.TabIndex = 0;
			cbdrawPanels.Text = "Draw Panels";
			cbdrawPanels.UseVisualStyleBackColor = true;
			// 
			// btnDeleteMapLocation
			// 
			btnDeleteMapLocation.BackColor = Color.FromArgb(16, 16, 16);
			btnDeleteMapLocation.Enabled = false;
			btnDeleteMapLocation.FlatAppearance.BorderSize = 0;
			btnDeleteMapLocation.FlatStyle = FlatStyle.Flat;
			btnDeleteMapLocation.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnDeleteMapLocation.Location = new Point(317, 62);
			btnDeleteMapLocation.Name = "btnDeleteMapLocation";
			btnDeleteMapLocation.Size = new Size(163, 23);
			btnDeleteMapLocation.TabIndex = 47;
			btnDeleteMapLocation.Text = "Delete Map Location";
			btnDeleteMapLocation.UseVisualStyleBackColor = false;
			btnDeleteMapLocation.Click += btnDeleteMapLocation_Click;
			// 
			// btnNewMapLocation
			// 
			btnNewMapLocation.BackColor = Color.FromArgb(16, 16, 16);
			btnNewMapLocation.Enabled = false;
			btnNewMapLocation.FlatAppearance.BorderSize = 0;
			btnNewMapLocation.FlatStyle = FlatStyle.Flat;
			btnNewMapLocation.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnNewMapLocation.Location = new Point(317, 33);
			btnNewMapLocation.Name = "btnNewMapLocation";
			btnNewMapLocation.Size = new Size(163, 23);
			btnNewMapLocation.TabIndex = 46;
			btnNewMapLocation.Text = "New Map Location";
			btnNewMapLocation.UseVisualStyleBackColor = false;
			btnNewMapLocation.Click += btnNewMapLocation_Click;
			// 
			// btnImportSelectedNetwork
			// 
			btnImportSelectedNetwork.BackColor = Color.FromArgb(16, 16, 16);
			btnImportSelectedNetwork.FlatAppearance.BorderSize = 0;
			btnImportSelectedNetwork.FlatStyle = FlatStyle.Flat;
			btnImportSelectedNetwork.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnImportSelectedNetwork.Location = new Point(181, 162);
			btnImportSelectedNetwork.Name = "btnImportSelectedNetwork";
			btnImportSelectedNetwork.Size = new Size(130, 25);
			btnImportSelectedNetwork.TabIndex = 31;
			btnImportSelectedNetwork.Text = "Import Selected";
			btnImportSelectedNetwork.UseVisualStyleBackColor = false;
			btnImportSelectedNetwork.Click += btnImportSelectedNetwork_Click;
			// 
			// btnRenderCs
			// 
			btnRenderCs.BackColor = Color.FromArgb(16, 16, 16);
			btnRenderCs.Enabled = false;
			btnRenderCs.FlatAppearance.BorderSize = 0;
			btnRenderCs.FlatStyle = FlatStyle.Flat;
			btnRenderCs.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnRenderCs.Location = new Point(218, 62);
			btnRenderCs.Name = "btnRenderCs";
			btnRenderCs.Size = new Size(93, 23);
			btnRenderCs.TabIndex = 36;
			btnRenderCs.Text = "Render .cs";
			btnRenderCs.UseVisualStyleBackColor = false;
			btnRenderCs.Click += btnRenderCs_Click;
			// 
			// tbAuthor
			// 
			tbAuthor.BackColor = Color.Black;
			tbAuthor.BorderStyle = BorderStyle.None;
			tbAuthor.ForeColor = Color.White;
			tbAuthor.Location = new Point(127, 111);
			tbAuthor.Name = "tbAuthor";
			tbAuthor.Size = new Size(184, 16);
			tbAuthor.TabIndex = 35;
			// 
			// cbBakedNetworks
			// 
			cbBakedNetworks.BackColor = Color.Black;
			cbBakedNetworks.DropDownStyle = ComboBoxStyle.DropDownList;
			cbBakedNetworks.FlatStyle = FlatStyle.Flat;
			cbBakedNetworks.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			cbBakedNetworks.ForeColor = Color.White;
			cbBakedNetworks.FormattingEnabled = true;
			cbBakedNetworks.Location = new Point(9, 164);
			cbBakedNetworks.Name = "cbBakedNetworks";
			cbBakedNetworks.Size = new Size(166, 22);
			cbBakedNetworks.TabIndex = 30;
			// 
			// label6
			// 
			label6.AutoSize = true;
			label6.Location = new Point(9, 110);
			label6.Name = "label6";
			label6.Size = new Size(56, 17);
			label6.TabIndex = 34;
			label6.Text = "Author";
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new Point(9, 92);
			label5.Name = "label5";
			label5.Size = new Size(104, 17);
			label5.TabIndex = 33;
			label5.Text = "Network Name";
			// 
			// tbNetworkName
			// 
			tbNetworkName.BackColor = Color.Black;
			tbNetworkName.BorderStyle = BorderStyle.None;
			tbNetworkName.ForeColor = Color.White;
			tbNetworkName.Location = new Point(127, 92);
			tbNetworkName.Name = "tbNetworkName";
			tbNetworkName.Size = new Size(184, 16);
			tbNetworkName.TabIndex = 32;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			label1.Location = new Point(9, 7);
			label1.Name = "label1";
			label1.Size = new Size(84, 14);
			label1.TabIndex = 18;
			label1.Text = "Map Network";
			// 
			// btnNewMap
			// 
			btnNewMap.BackColor = Color.FromArgb(16, 16, 16);
			btnNewMap.FlatAppearance.BorderSize = 0;
			btnNewMap.FlatStyle = FlatStyle.Flat;
			btnNewMap.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnNewMap.Location = new Point(9, 33);
			btnNewMap.Name = "btnNewMap";
			btnNewMap.Size = new Size(132, 23);
			btnNewMap.TabIndex = 17;
			btnNewMap.Text = "New Map Network";
			btnNewMap.UseVisualStyleBackColor = false;
			btnNewMap.Click += btnNewMap_Click;
			// 
			// btnSaveNetwork
			// 
			btnSaveNetwork.BackColor = Color.FromArgb(16, 16, 16);
			btnSaveNetwork.Enabled = false;
			btnSaveNetwork.FlatAppearance.BorderSize = 0;
			btnSaveNetwork.FlatStyle = FlatStyle.Flat;
			btnSaveNetwork.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnSaveNetwork.Location = new Point(147, 62);
			btnSaveNetwork.Name = "btnSaveNetwork";
			btnSaveNetwork.Size = new Size(65, 23);
			btnSaveNetwork.TabIndex = 15;
			btnSaveNetwork.Text = "Save";
			btnSaveNetwork.UseVisualStyleBackColor = false;
			btnSaveNetwork.Click += btnSaveNetwork_Click;
			// 
			// btnSaveNetworkAs
			// 
			btnSaveNetworkAs.BackColor = Color.FromArgb(16, 16, 16);
			btnSaveNetworkAs.Enabled = false;
			btnSaveNetworkAs.FlatAppearance.BorderSize = 0;
			btnSaveNetworkAs.FlatStyle = FlatStyle.Flat;
			btnSaveNetworkAs.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnSaveNetworkAs.Location = new Point(7, 62);
			btnSaveNetworkAs.Name = "btnSaveNetworkAs";
			btnSaveNetworkAs.Size = new Size(134, 23);
			btnSaveNetworkAs.TabIndex = 14;
			btnSaveNetworkAs.Text = "Save network as";
			btnSaveNetworkAs.UseVisualStyleBackColor = false;
			btnSaveNetworkAs.Click += btnSaveNetworkAs_Click;
			// 
			// btnLoadMapNetwork
			// 
			btnLoadMapNetwork.BackColor = Color.FromArgb(16, 16, 16);
			btnLoadMapNetwork.FlatAppearance.BorderSize = 0;
			btnLoadMapNetwork.FlatStyle = FlatStyle.Flat;
			btnLoadMapNetwork.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnLoadMapNetwork.Location = new Point(147, 33);
			btnLoadMapNetwork.Name = "btnLoadMapNetwork";
			btnLoadMapNetwork.Size = new Size(164, 23);
			btnLoadMapNetwork.TabIndex = 13;
			btnLoadMapNetwork.Text = "Load Map Network";
			btnLoadMapNetwork.UseVisualStyleBackColor = false;
			btnLoadMapNetwork.Click += btnLoadMapNetwork_Click;
			// 
			// tbXCoord
			// 
			tbXCoord.BackColor = Color.Black;
			tbXCoord.BorderStyle = BorderStyle.None;
			tbXCoord.Enabled = false;
			tbXCoord.Font = new Font("Consolas", 12F, FontStyle.Regular, GraphicsUnit.Point);
			tbXCoord.ForeColor = Color.White;
			tbXCoord.Location = new Point(30, 143);
			tbXCoord.Name = "tbXCoord";
			tbXCoord.Size = new Size(78, 19);
			tbXCoord.TabIndex = 41;
			tbXCoord.Text = "0";
			// 
			// tbYCoord
			// 
			tbYCoord.BackColor = Color.Black;
			tbYCoord.BorderStyle = BorderStyle.None;
			tbYCoord.Enabled = false;
			tbYCoord.Font = new Font("Consolas", 12F, FontStyle.Regular, GraphicsUnit.Point);
			tbYCoord.ForeColor = Color.White;
			tbYCoord.Location = new Point(30, 164);
			tbYCoord.Name = "tbYCoord";
			tbYCoord.Size = new Size(78, 19);
			tbYCoord.TabIndex = 42;
			tbYCoord.Text = "0";
			// 
			// btnGoToCoordinates
			// 
			btnGoToCoordinates.BackColor = Color.FromArgb(16, 16, 16);
			btnGoToCoordinates.Enabled = false;
			btnGoToCoordinates.FlatAppearance.BorderSize = 0;
			btnGoToCoordinates.FlatStyle = FlatStyle.Flat;
			btnGoToCoordinates.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnGoToCoordinates.Location = new Point(15, 113);
			btnGoToCoordinates.Name = "btnGoToCoordinates";
			btnGoToCoordinates.Size = new Size(93, 23);
			btnGoToCoordinates.TabIndex = 45;
			btnGoToCoordinates.Text = "GoTo Coords";
			btnGoToCoordinates.UseVisualStyleBackColor = false;
			btnGoToCoordinates.Click += btnGoToCoordinates_Click;
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.Location = new Point(14, 163);
			label7.Name = "label7";
			label7.Size = new Size(16, 17);
			label7.TabIndex = 44;
			label7.Text = "Y";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new Point(14, 141);
			label2.Name = "label2";
			label2.Size = new Size(16, 17);
			label2.TabIndex = 43;
			label2.Text = "X";
			// 
			// btnGotoBottom
			// 
			btnGotoBottom.BackColor = Color.FromArgb(16, 16, 16);
			btnGotoBottom.Enabled = false;
			btnGotoBottom.FlatAppearance.BorderSize = 0;
			btnGotoBottom.FlatStyle = FlatStyle.Flat;
			btnGotoBottom.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnGotoBottom.Location = new Point(46, 79);
			btnGotoBottom.Name = "btnGotoBottom";
			btnGotoBottom.Size = new Size(31, 23);
			btnGotoBottom.TabIndex = 40;
			btnGotoBottom.Text = "\\/";
			btnGotoBottom.UseVisualStyleBackColor = false;
			btnGotoBottom.Click += btnGotoBottom_Click;
			// 
			// btnGotoTop
			// 
			btnGotoTop.BackColor = Color.FromArgb(16, 16, 16);
			btnGotoTop.Enabled = false;
			btnGotoTop.FlatAppearance.BorderSize = 0;
			btnGotoTop.FlatStyle = FlatStyle.Flat;
			btnGotoTop.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnGotoTop.Location = new Point(46, 33);
			btnGotoTop.Name = "btnGotoTop";
			btnGotoTop.Size = new Size(31, 23);
			btnGotoTop.TabIndex = 39;
			btnGotoTop.Text = "/\\";
			btnGotoTop.UseVisualStyleBackColor = false;
			btnGotoTop.Click += btnGotoTop_Click;
			// 
			// btnGotoRight
			// 
			btnGotoRight.BackColor = Color.FromArgb(16, 16, 16);
			btnGotoRight.Enabled = false;
			btnGotoRight.FlatAppearance.BorderSize = 0;
			btnGotoRight.FlatStyle = FlatStyle.Flat;
			btnGotoRight.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnGotoRight.Location = new Point(77, 56);
			btnGotoRight.Name = "btnGotoRight";
			btnGotoRight.Size = new Size(31, 23);
			btnGotoRight.TabIndex = 38;
			btnGotoRight.Text = ">";
			btnGotoRight.UseVisualStyleBackColor = false;
			btnGotoRight.Click += btnGotoRight_Click;
			// 
			// btnGotoLeft
			// 
			btnGotoLeft.BackColor = Color.FromArgb(16, 16, 16);
			btnGotoLeft.Enabled = false;
			btnGotoLeft.FlatAppearance.BorderSize = 0;
			btnGotoLeft.FlatStyle = FlatStyle.Flat;
			btnGotoLeft.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnGotoLeft.Location = new Point(15, 56);
			btnGotoLeft.Name = "btnGotoLeft";
			btnGotoLeft.Size = new Size(31, 23);
			btnGotoLeft.TabIndex = 37;
			btnGotoLeft.Text = "<";
			btnGotoLeft.UseVisualStyleBackColor = false;
			btnGotoLeft.Click += btnGotoLeft_Click;
			// 
			// pnLighterRectangle
			// 
			pnLighterRectangle.BackColor = Color.FromArgb(150, 150, 150);
			pnLighterRectangle.Location = new Point(239, 17);
			pnLighterRectangle.Name = "pnLighterRectangle";
			pnLighterRectangle.Size = new Size(22, 39);
			pnLighterRectangle.TabIndex = 9;
			pnLighterRectangle.Click += BrushSelect;
			// 
			// pnSelected
			// 
			pnSelected.BackColor = Color.White;
			pnSelected.Location = new Point(161, 188);
			pnSelected.Name = "pnSelected";
			pnSelected.Size = new Size(22, 10);
			pnSelected.TabIndex = 9;
			// 
			// pnTransparentRectangle
			// 
			pnTransparentRectangle.BackColor = Color.Purple;
			pnTransparentRectangle.Location = new Point(161, 62);
			pnTransparentRectangle.Name = "pnTransparentRectangle";
			pnTransparentRectangle.Size = new Size(22, 10);
			pnTransparentRectangle.TabIndex = 8;
			pnTransparentRectangle.Click += BrushSelect;
			// 
			// pnBlackDot
			// 
			pnBlackDot.BackColor = Color.Black;
			pnBlackDot.Location = new Point(317, 16);
			pnBlackDot.Name = "pnBlackDot";
			pnBlackDot.Size = new Size(22, 21);
			pnBlackDot.TabIndex = 8;
			pnBlackDot.Click += BrushSelect;
			// 
			// pnWhiteDot
			// 
			pnWhiteDot.BackColor = Color.White;
			pnWhiteDot.Location = new Point(291, 16);
			pnWhiteDot.Name = "pnWhiteDot";
			pnWhiteDot.Size = new Size(22, 21);
			pnWhiteDot.TabIndex = 8;
			pnWhiteDot.Click += BrushSelect;
			// 
			// pnWhiteRectangle
			// 
			pnWhiteRectangle.BackColor = Color.White;
			pnWhiteRectangle.Location = new Point(265, 16);
			pnWhiteRectangle.Name = "pnWhiteRectangle";
			pnWhiteRectangle.Size = new Size(22, 39);
			pnWhiteRectangle.TabIndex = 8;
			pnWhiteRectangle.Click += BrushSelect;
			// 
			// pnLightRectangle
			// 
			pnLightRectangle.BackColor = Color.FromArgb(96, 96, 96);
			pnLightRectangle.Location = new Point(213, 17);
			pnLightRectangle.Name = "pnLightRectangle";
			pnLightRectangle.Size = new Size(22, 39);
			pnLightRectangle.TabIndex = 8;
			pnLightRectangle.Click += BrushSelect;
			// 
			// pnDarkRectangle
			// 
			pnDarkRectangle.BackColor = Color.FromArgb(32, 32, 32);
			pnDarkRectangle.Location = new Point(187, 17);
			pnDarkRectangle.Name = "pnDarkRectangle";
			pnDarkRectangle.Size = new Size(22, 39);
			pnDarkRectangle.TabIndex = 8;
			pnDarkRectangle.Click += BrushSelect;
			// 
			// pnBlackRectangle
			// 
			pnBlackRectangle.BackColor = Color.Black;
			pnBlackRectangle.Location = new Point(161, 16);
			pnBlackRectangle.Name = "pnBlackRectangle";
			pnBlackRectangle.Size = new Size(22, 39);
			pnBlackRectangle.TabIndex = 7;
			pnBlackRectangle.Click += BrushSelect;
			// 
			// pnMatrixDraw
			// 
			pnMatrixDraw.BackColor = Color.FromArgb(64, 64, 64);
			pnMatrixDraw.Location = new Point(12, 213);
			pnMatrixDraw.Name = "pnMatrixDraw";
			pnMatrixDraw.Size = new Size(1208, 726);
			pnMatrixDraw.TabIndex = 6;
			// 
			// cbRasterColorPalette
			// 
			cbRasterColorPalette.BackColor = Color.Black;
			cbRasterColorPalette.DropDownStyle = ComboBoxStyle.DropDownList;
			cbRasterColorPalette.FlatStyle = FlatStyle.Flat;
			cbRasterColorPalette.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			cbRasterColorPalette.ForeColor = Color.White;
			cbRasterColorPalette.FormattingEnabled = true;
			cbRasterColorPalette.Items.AddRange(new object[] { "Monochrome", "Interted Mono", "Dead (Red)", "Neutral (DarkBlue)", "Silly (DarkGrey)", "Talkative (DarkCyan)", "Careless (DarkGreen)", "Wishful (DarkMagenta)", "Unlucky (DarkRed)", "Reasonable (DarkYellow)" });
			cbRasterColorPalette.Location = new Point(421, 478);
			cbRasterColorPalette.Name = "cbRasterColorPalette";
			cbRasterColorPalette.Size = new Size(208, 22);
			cbRasterColorPalette.TabIndex = 7;
			cbRasterColorPalette.SelectedIndexChanged += cbRasterColorPalette_SelectedIndexChanged;
			// 
			// panel1
			// 
			panel1.BackColor = Color.FromArgb(64, 64, 64);
			panel1.Controls.Add(tbSurroundings);
			panel1.Controls.Add(cbAutoTransparent);
			panel1.Controls.Add(cbShowTransparentChar);
			panel1.Controls.Add(tbGlyphRaster);
			panel1.Controls.Add(label4);
			panel1.Controls.Add(label3);
			panel1.Controls.Add(cbRasterColorPalette);
			panel1.Location = new Point(1226, 12);
			panel1.Name = "panel1";
			panel1.Size = new Size(644, 927);
			panel1.TabIndex = 9;
			// 
			// tbSurroundings
			// 
			tbSurroundings.BackColor = Color.Black;
			tbSurroundings.BorderStyle = BorderStyle.None;
			tbSurroundings.Font = new Font("Cascadia Mono", 5.5F, FontStyle.Regular, GraphicsUnit.Point);
			tbSurroundings.ForeColor = Color.White;
			tbSurroundings.Location = new Point(11, 32);
			tbSurroundings.Multiline = true;
			tbSurroundings.Name = "tbSurroundings";
			tbSurroundings.Size = new Size(618, 440);
			tbSurroundings.TabIndex = 10;
			// 
			// cbAutoTransparent
			// 
			cbAutoTransparent.AutoSize = true;
			cbAutoTransparent.Location = new Point(322, 479);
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
			cbShowTransparentChar.Location = new Point(239, 479);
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
			tbGlyphRaster.Location = new Point(11, 504);
			tbGlyphRaster.Multiline = true;
			tbGlyphRaster.Name = "tbGlyphRaster";
			tbGlyphRaster.Size = new Size(618, 409);
			tbGlyphRaster.TabIndex = 9;
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Font = new Font("Consolas", 10F, FontStyle.Regular, GraphicsUnit.Point);
			label4.Location = new Point(14, 9);
			label4.Name = "label4";
			label4.Size = new Size(192, 17);
			label4.TabIndex = 3;
			label4.Text = "Surroundings Map Raster";
			// 
			// pnBrushes
			// 
			pnBrushes.BackColor = Color.FromArgb(64, 64, 64);
			pnBrushes.Controls.Add(pnWallDown);
			pnBrushes.Controls.Add(pnWallUp);
			pnBrushes.Controls.Add(pnWallRight);
			pnBrushes.Controls.Add(pnWallLeft);
			pnBrushes.Controls.Add(pnBounce);
			pnBrushes.Controls.Add(lbLastLocation);
			pnBrushes.Controls.Add(pnExploder);
			pnBrushes.Controls.Add(pnFollower);
			pnBrushes.Controls.Add(pnHorizontalMover);
			pnBrushes.Controls.Add(pnVerticalMover);
			pnBrushes.Controls.Add(pnSword);
			pnBrushes.Controls.Add(pnBomb);
			pnBrushes.Controls.Add(pnDash);
			pnBrushes.Controls.Add(pnCoin);
			pnBrushes.Controls.Add(pnPlatformBackslash);
			pnBrushes.Controls.Add(pnPlatformSlash);
			pnBrushes.Controls.Add(pnPlatformDash);
			pnBrushes.Controls.Add(pnContextSpike);
			pnBrushes.Controls.Add(pnContextLava);
			pnBrushes.Controls.Add(lbRelatedCharacter);
			pnBrushes.Controls.Add(pnContextLevel);
			pnBrushes.Controls.Add(pnContextAlt);
			pnBrushes.Controls.Add(pnContextMain);
			pnBrushes.Controls.Add(pnContextStairs);
			pnBrushes.Controls.Add(pnEnemy);
			pnBrushes.Controls.Add(pnStairs);
			pnBrushes.Controls.Add(pnSilTree);
			pnBrushes.Controls.Add(pnUnTree);
			pnBrushes.Controls.Add(pnResTree);
			pnBrushes.Controls.Add(pnCubeTree);
			pnBrushes.Controls.Add(pnWishTree);
			pnBrushes.Controls.Add(pnLockedDoor);
			pnBrushes.Controls.Add(pnDoor);
			pnBrushes.Controls.Add(pnStone);
			pnBrushes.Controls.Add(pnTree);
			pnBrushes.Controls.Add(pnLineRectangle);
			pnBrushes.Controls.Add(pnPipeRectangle);
			pnBrushes.Controls.Add(pnLighterRectangle);
			pnBrushes.Controls.Add(pnBlackRectangle);
			pnBrushes.Controls.Add(lbSelectedBrush);
			pnBrushes.Controls.Add(pnSelected);
			pnBrushes.Controls.Add(pnDarkRectangle);
			pnBrushes.Controls.Add(pnTransparentRectangle);
			pnBrushes.Controls.Add(pnLightRectangle);
			pnBrushes.Controls.Add(pnBlackDot);
			pnBrushes.Controls.Add(pnWhiteRectangle);
			pnBrushes.Controls.Add(pnWhiteDot);
			pnBrushes.Location = new Point(870, 12);
			pnBrushes.Name = "pnBrushes";
			pnBrushes.Size = new Size(350, 195);
			pnBrushes.TabIndex = 11;
			pnBrushes.Paint += pnBrushes_Paint;
			// 
			// pnBounce
			// 
			pnBounce.BackColor = Color.Tomato;
			pnBounce.Location = new Point(317, 122);
			pnBounce.Name = "pnBounce";
			pnBounce.Size = new Size(22, 10);
			pnBounce.TabIndex = 38;
			pnBounce.Click += BrushSelect;
			// 
			// lbLastLocation
			// 
			lbLastLocation.AutoSize = true;
			lbLastLocation.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			lbLastLocation.Location = new Point(10, 171);
			lbLastLocation.Name = "lbLastLocation";
			lbLastLocation.Size = new Size(14, 14);
			lbLastLocation.TabIndex = 46;
			lbLastLocation.Text = "0";
			// 
			// pnExploder
			// 
			pnExploder.BackColor = Color.Turquoise;
			pnExploder.Location = new Point(292, 121);
			pnExploder.Name = "pnExploder";
			pnExploder.Size = new Size(22, 10);
			pnExploder.TabIndex = 37;
			pnExploder.Click += BrushSelect;
			// 
			// pnFollower
			// 
			pnFollower.BackColor = Color.Olive;
			pnFollower.Location = new Point(265, 121);
			pnFollower.Name = "pnFollower";
			pnFollower.Size = new Size(22, 10);
			pnFollower.TabIndex = 36;
			pnFollower.Click += BrushSelect;
			// 
			// pnHorizontalMover
			// 
			pnHorizontalMover.BackColor = Color.Goldenrod;
			pnHorizontalMover.Location = new Point(240, 121);
			pnHorizontalMover.Name = "pnHorizontalMover";
			pnHorizontalMover.Size = new Size(22, 10);
			pnHorizontalMover.TabIndex = 35;
			pnHorizontalMover.Click += BrushSelect;
			// 
			// pnVerticalMover
			// 
			pnVerticalMover.BackColor = Color.Yellow;
			pnVerticalMover.Location = new Point(215, 121);
			pnVerticalMover.Name = "pnVerticalMover";
			pnVerticalMover.Size = new Size(22, 10);
			pnVerticalMover.TabIndex = 32;
			pnVerticalMover.Click += BrushSelect;
			// 
			// pnSword
			// 
			pnSword.BackColor = Color.DodgerBlue;
			pnSword.Location = new Point(187, 121);
			pnSword.Name = "pnSword";
			pnSword.Size = new Size(22, 10);
			pnSword.TabIndex = 31;
			pnSword.Click += BrushSelect;
			// 
			// pnBomb
			// 
			pnBomb.BackColor = Color.MediumBlue;
			pnBomb.Location = new Point(161, 121);
			pnBomb.Name = "pnBomb";
			pnBomb.Size = new Size(22, 10);
			pnBomb.TabIndex = 30;
			pnBomb.Click += BrushSelect;
			// 
			// pnDash
			// 
			pnDash.BackColor = Color.HotPink;
			pnDash.Location = new Point(291, 106);
			pnDash.Name = "pnDash";
			pnDash.Size = new Size(22, 10);
			pnDash.TabIndex = 34;
			pnDash.Click += BrushSelect;
			// 
			// pnCoin
			// 
			pnCoin.BackColor = Color.MediumSpringGreen;
			pnCoin.Location = new Point(265, 106);
			pnCoin.Name = "pnCoin";
			pnCoin.Size = new Size(22, 10);
			pnCoin.TabIndex = 33;
			pnCoin.Click += BrushSelect;
			// 
			// pnPlatformBackslash
			// 
			pnPlatformBackslash.BackColor = Color.Aqua;
			pnPlatformBackslash.Location = new Point(239, 105);
			pnPlatformBackslash.Name = "pnPlatformBackslash";
			pnPlatformBackslash.Size = new Size(22, 10);
			pnPlatformBackslash.TabIndex = 32;
			pnPlatformBackslash.Click += BrushSelect;
			// 
			// pnPlatformSlash
			// 
			pnPlatformSlash.BackColor = Color.Lime;
			pnPlatformSlash.Location = new Point(213, 105);
			pnPlatformSlash.Name = "pnPlatformSlash";
			pnPlatformSlash.Size = new Size(22, 10);
			pnPlatformSlash.TabIndex = 31;
			pnPlatformSlash.Click += BrushSelect;
			// 
			// pnPlatformDash
			// 
			pnPlatformDash.BackColor = Color.Gold;
			pnPlatformDash.Location = new Point(187, 105);
			pnPlatformDash.Name = "pnPlatformDash";
			pnPlatformDash.Size = new Size(22, 10);
			pnPlatformDash.TabIndex = 30;
			pnPlatformDash.Click += BrushSelect;
			// 
			// pnContextSpike
			// 
			pnContextSpike.BackColor = Color.OrangeRed;
			pnContextSpike.Location = new Point(161, 105);
			pnContextSpike.Name = "pnContextSpike";
			pnContextSpike.Size = new Size(22, 10);
			pnContextSpike.TabIndex = 29;
			pnContextSpike.Click += BrushSelect;
			// 
			// pnContextLava
			// 
			pnContextLava.BackColor = Color.MidnightBlue;
			pnContextLava.Location = new Point(291, 88);
			pnContextLava.Name = "pnContextLava";
			pnContextLava.Size = new Size(22, 10);
			pnContextLava.TabIndex = 28;
			pnContextLava.Click += BrushSelect;
			// 
			// lbRelatedCharacter
			// 
			lbRelatedCharacter.AutoSize = true;
			lbRelatedCharacter.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			lbRelatedCharacter.Location = new Point(10, 60);
			lbRelatedCharacter.Name = "lbRelatedCharacter";
			lbRelatedCharacter.Size = new Size(133, 14);
			lbRelatedCharacter.TabIndex = 27;
			lbRelatedCharacter.Text = "Related Character:";
			// 
			// pnContextLevel
			// 
			pnContextLevel.BackColor = Color.PaleVioletRed;
			pnContextLevel.Location = new Point(265, 90);
			pnContextLevel.Name = "pnContextLevel";
			pnContextLevel.Size = new Size(22, 10);
			pnContextLevel.TabIndex = 26;
			pnContextLevel.Click += BrushSelect;
			// 
			// pnContextAlt
			// 
			pnContextAlt.BackColor = Color.Indigo;
			pnContextAlt.Location = new Point(213, 90);
			pnContextAlt.Name = "pnContextAlt";
			pnContextAlt.Size = new Size(22, 10);
			pnContextAlt.TabIndex = 24;
			pnContextAlt.Click += BrushSelect;
			// 
			// pnContextMain
			// 
			pnContextMain.BackColor = Color.DarkSlateBlue;
			pnContextMain.Location = new Point(187, 90);
			pnContextMain.Name = "pnContextMain";
			pnContextMain.Size = new Size(22, 10);
			pnContextMain.TabIndex = 23;
			pnContextMain.Click += BrushSelect;
			// 
			// pnContextStairs
			// 
			pnContextStairs.BackColor = Color.SlateBlue;
			pnContextStairs.Location = new Point(161, 90);
			pnContextStairs.Name = "pnContextStairs";
			pnContextStairs.Size = new Size(22, 10);
			pnContextStairs.TabIndex = 22;
			pnContextStairs.Click += BrushSelect;
			// 
			// pnEnemy
			// 
			pnEnemy.BackColor = Color.Red;
			pnEnemy.Location = new Point(317, 62);
			pnEnemy.Name = "pnEnemy";
			pnEnemy.Size = new Size(22, 10);
			pnEnemy.TabIndex = 21;
			pnEnemy.Click += BrushSelect;
			// 
			// pnStairs
			// 
			pnStairs.BackColor = Color.RoyalBlue;
			pnStairs.Location = new Point(292, 61);
			pnStairs.Name = "pnStairs";
			pnStairs.Size = new Size(22, 10);
			pnStairs.TabIndex = 20;
			pnStairs.Click += BrushSelect;
			// 
			// pnSilTree
			// 
			pnSilTree.BackColor = Color.PapayaWhip;
			pnSilTree.Location = new Point(317, 76);
			pnSilTree.Name = "pnSilTree";
			pnSilTree.Size = new Size(22, 10);
			pnSilTree.TabIndex = 19;
			pnSilTree.Click += BrushSelect;
			// 
			// pnUnTree
			// 
			pnUnTree.BackColor = Color.IndianRed;
			pnUnTree.Location = new Point(291, 76);
			pnUnTree.Name = "pnUnTree";
			pnUnTree.Size = new Size(22, 10);
			pnUnTree.TabIndex = 18;
			pnUnTree.Click += BrushSelect;
			// 
			// pnResTree
			// 
			pnResTree.BackColor = Color.Orange;
			pnResTree.Location = new Point(265, 76);
			pnResTree.Name = "pnResTree";
			pnResTree.Size = new Size(22, 10);
			pnResTree.TabIndex = 17;
			pnResTree.Click += BrushSelect;
			// 
			// pnCubeTree
			// 
			pnCubeTree.BackColor = Color.PaleTurquoise;
			pnCubeTree.Location = new Point(239, 76);
			pnCubeTree.Name = "pnCubeTree";
			pnCubeTree.Size = new Size(22, 10);
			pnCubeTree.TabIndex = 16;
			pnCubeTree.Click += BrushSelect;
			// 
			// pnWishTree
			// 
			pnWishTree.BackColor = Color.Violet;
			pnWishTree.Location = new Point(213, 77);
			pnWishTree.Name = "pnWishTree";
			pnWishTree.Size = new Size(22, 10);
			pnWishTree.TabIndex = 15;
			pnWishTree.Click += BrushSelect;
			// 
			// pnLockedDoor
			// 
			pnLockedDoor.BackColor = Color.Coral;
			pnLockedDoor.Location = new Point(266, 62);
			pnLockedDoor.Name = "pnLockedDoor";
			pnLockedDoor.Size = new Size(22, 10);
			pnLockedDoor.TabIndex = 14;
			pnLockedDoor.Click += BrushSelect;
			// 
			// pnDoor
			// 
			pnDoor.BackColor = Color.Sienna;
			pnDoor.Location = new Point(240, 62);
			pnDoor.Name = "pnDoor";
			pnDoor.Size = new Size(22, 10);
			pnDoor.TabIndex = 13;
			pnDoor.Click += BrushSelect;
			// 
			// pnStone
			// 
			pnStone.BackColor = Color.DarkSeaGreen;
			pnStone.Location = new Point(161, 77);
			pnStone.Name = "pnStone";
			pnStone.Size = new Size(22, 10);
			pnStone.TabIndex = 12;
			pnStone.Click += BrushSelect;
			// 
			// pnTree
			// 
			pnTree.BackColor = Color.Green;
			pnTree.Location = new Point(187, 77);
			pnTree.Name = "pnTree";
			pnTree.Size = new Size(22, 10);
			pnTree.TabIndex = 11;
			pnTree.Click += BrushSelect;
			// 
			// pnLineRectangle
			// 
			pnLineRectangle.BackColor = Color.DarkCyan;
			pnLineRectangle.Location = new Point(213, 62);
			pnLineRectangle.Name = "pnLineRectangle";
			pnLineRectangle.Size = new Size(22, 10);
			pnLineRectangle.TabIndex = 10;
			pnLineRectangle.Click += BrushSelect;
			// 
			// pnPipeRectangle
			// 
			pnPipeRectangle.BackColor = Color.Maroon;
			pnPipeRectangle.Location = new Point(187, 62);
			pnPipeRectangle.Name = "pnPipeRectangle";
			pnPipeRectangle.Size = new Size(22, 10);
			pnPipeRectangle.TabIndex = 9;
			pnPipeRectangle.Click += BrushSelect;
			// 
			// panel2
			// 
			panel2.BackColor = Color.FromArgb(64, 64, 64);
			panel2.Controls.Add(label9);
			panel2.Controls.Add(btnGoToCoordinates);
			panel2.Controls.Add(btnGotoLeft);
			panel2.Controls.Add(btnGotoRight);
			panel2.Controls.Add(btnGotoTop);
			panel2.Controls.Add(tbXCoord);
			panel2.Controls.Add(btnGotoBottom);
			panel2.Controls.Add(tbYCoord);
			panel2.Controls.Add(label2);
			panel2.Controls.Add(label7);
			panel2.Location = new Point(505, 12);
			panel2.Name = "panel2";
			panel2.Size = new Size(123, 195);
			panel2.TabIndex = 12;
			// 
			// label9
			// 
			label9.AutoSize = true;
			label9.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			label9.Location = new Point(10, 7);
			label9.Name = "label9";
			label9.Size = new Size(105, 14);
			label9.TabIndex = 30;
			label9.Text = "Map Navigation";
			// 
			// panel3
			// 
			panel3.BackColor = Color.FromArgb(64, 64, 64);
			panel3.Controls.Add(cbSecure);
			panel3.Controls.Add(rbWorld);
			panel3.Controls.Add(label10);
			panel3.Controls.Add(cbBomb);
			panel3.Controls.Add(btnEnableServerEdit);
			panel3.Controls.Add(rbMega);
			panel3.Controls.Add(label12);
			panel3.Controls.Add(cbSword);
			panel3.Controls.Add(label11);
			panel3.Controls.Add(cbDash);
			panel3.Controls.Add(tbCharPosX);
			panel3.Controls.Add(rbLong);
			panel3.Controls.Add(tbCharPosY);
			panel3.Controls.Add(rbClimb);
			panel3.Controls.Add(btnLoadMap);
			panel3.Controls.Add(rbTunnel);
			panel3.Controls.Add(label14);
			panel3.Controls.Add(rbCavern);
			panel3.Controls.Add(label13);
			panel3.Controls.Add(tbWorldPosY);
			panel3.Controls.Add(tbWorldPosX);
			panel3.Location = new Point(634, 12);
			panel3.Name = "panel3";
			panel3.Size = new Size(230, 195);
			panel3.TabIndex = 46;
			// 
			// cbSecure
			// 
			cbSecure.AutoSize = true;
			cbSecure.Location = new Point(152, 8);
			cbSecure.Name = "cbSecure";
			cbSecure.Size = new Size(75, 21);
			cbSecure.TabIndex = 53;
			cbSecure.Text = "Secure";
			cbSecure.UseVisualStyleBackColor = true;
			// 
			// rbWorld
			// 
			rbWorld.AutoSize = true;
			rbWorld.Location = new Point(84, 110);
			rbWorld.Name = "rbWorld";
			rbWorld.Size = new Size(66, 21);
			rbWorld.TabIndex = 76;
			rbWorld.Text = "World";
			rbWorld.UseVisualStyleBackColor = true;
			// 
			// label10
			// 
			label10.AutoSize = true;
			label10.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			label10.Location = new Point(10, 7);
			label10.Name = "label10";
			label10.Size = new Size(84, 14);
			label10.TabIndex = 30;
			label10.Text = "Server Edit";
			// 
			// cbBomb
			// 
			cbBomb.AutoSize = true;
			cbBomb.Checked = true;
			cbBomb.CheckState = CheckState.Checked;
			cbBomb.Location = new Point(162, 89);
			cbBomb.Name = "cbBomb";
			cbBomb.Size = new Size(59, 21);
			cbBomb.TabIndex = 75;
			cbBomb.Text = "Bomb";
			cbBomb.UseVisualStyleBackColor = true;
			// 
			// btnEnableServerEdit
			// 
			btnEnableServerEdit.BackColor = Color.FromArgb(16, 16, 16);
			btnEnableServerEdit.FlatAppearance.BorderSize = 0;
			btnEnableServerEdit.FlatStyle = FlatStyle.Flat;
			btnEnableServerEdit.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnEnableServerEdit.Location = new Point(7, 35);
			btnEnableServerEdit.Name = "btnEnableServerEdit";
			btnEnableServerEdit.Size = new Size(115, 23);
			btnEnableServerEdit.TabIndex = 59;
			btnEnableServerEdit.Text = "Enable Server";
			btnEnableServerEdit.UseVisualStyleBackColor = false;
			btnEnableServerEdit.Click += btnEnableServerEdit_Click;
			// 
			// rbMega
			// 
			rbMega.AutoSize = true;
			rbMega.Location = new Point(9, 108);
			rbMega.Name = "rbMega";
			rbMega.Size = new Size(58, 21);
			rbMega.TabIndex = 72;
			rbMega.Text = "Mega";
			rbMega.UseVisualStyleBackColor = true;
			// 
			// label12
			// 
			label12.AutoSize = true;
			label12.Location = new Point(9, 143);
			label12.Name = "label12";
			label12.Size = new Size(16, 17);
			label12.TabIndex = 62;
			label12.Text = "X";
			// 
			// cbSword
			// 
			cbSword.AutoSize = true;
			cbSword.Checked = true;
			cbSword.CheckState = CheckState.Checked;
			cbSword.Location = new Point(162, 71);
			cbSword.Name = "cbSword";
			cbSword.Size = new Size(67, 21);
			cbSword.TabIndex = 74;
			cbSword.Text = "Sword";
			cbSword.UseVisualStyleBackColor = true;
			// 
			// label11
			// 
			label11.AutoSize = true;
			label11.Location = new Point(9, 165);
			label11.Name = "label11";
			label11.Size = new Size(16, 17);
			label11.TabIndex = 63;
			label11.Text = "Y";
			// 
			// cbDash
			// 
			cbDash.AutoSize = true;
			cbDash.Checked = true;
			cbDash.CheckState = CheckState.Checked;
			cbDash.Location = new Point(162, 108);
			cbDash.Name = "cbDash";
			cbDash.Size = new Size(59, 21);
			cbDash.TabIndex = 73;
			cbDash.Text = "Dash";
			cbDash.UseVisualStyleBackColor = true;
			// 
			// tbCharPosX
			// 
			tbCharPosX.BackColor = Color.Black;
			tbCharPosX.BorderStyle = BorderStyle.None;
			tbCharPosX.Font = new Font("Consolas", 12F, FontStyle.Regular, GraphicsUnit.Point);
			tbCharPosX.ForeColor = Color.White;
			tbCharPosX.Location = new Point(31, 141);
			tbCharPosX.Name = "tbCharPosX";
			tbCharPosX.Size = new Size(39, 19);
			tbCharPosX.TabIndex = 60;
			tbCharPosX.Text = "0";
			// 
			// rbLong
			// 
			rbLong.AutoSize = true;
			rbLong.Location = new Point(84, 68);
			rbLong.Name = "rbLong";
			rbLong.Size = new Size(58, 21);
			rbLong.TabIndex = 71;
			rbLong.Text = "Long";
			rbLong.UseVisualStyleBackColor = true;
			// 
			// tbCharPosY
			// 
			tbCharPosY.BackColor = Color.Black;
			tbCharPosY.BorderStyle = BorderStyle.None;
			tbCharPosY.Font = new Font("Consolas", 12F, FontStyle.Regular, GraphicsUnit.Point);
			tbCharPosY.ForeColor = Color.White;
			tbCharPosY.Location = new Point(31, 162);
			tbCharPosY.Name = "tbCharPosY";
			tbCharPosY.Size = new Size(39, 19);
			tbCharPosY.TabIndex = 61;
			tbCharPosY.Text = "0";
			// 
			// rbClimb
			// 
			rbClimb.AutoSize = true;
			rbClimb.Location = new Point(84, 89);
			rbClimb.Name = "rbClimb";
			rbClimb.Size = new Size(66, 21);
			rbClimb.TabIndex = 70;
			rbClimb.Text = "Climb";
			rbClimb.UseVisualStyleBackColor = true;
			// 
			// btnLoadMap
			// 
			btnLoadMap.BackColor = Color.FromArgb(16, 16, 16);
			btnLoadMap.Enabled = false;
			btnLoadMap.FlatAppearance.BorderSize = 0;
			btnLoadMap.FlatStyle = FlatStyle.Flat;
			btnLoadMap.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point);
			btnLoadMap.Location = new Point(128, 35);
			btnLoadMap.Name = "btnLoadMap";
			btnLoadMap.Size = new Size(92, 23);
			btnLoadMap.TabIndex = 58;
			btnLoadMap.Text = "Load map";
			btnLoadMap.UseVisualStyleBackColor = false;
			btnLoadMap.Click += btnLoadMap_Click;
			// 
			// rbTunnel
			// 
			rbTunnel.AutoSize = true;
			rbTunnel.Location = new Point(9, 89);
			rbTunnel.Name = "rbTunnel";
			rbTunnel.Size = new Size(74, 21);
			rbTunnel.TabIndex = 69;
			rbTunnel.Text = "Tunnel";
			rbTunnel.UseVisualStyleBackColor = true;
			// 
			// label14
			// 
			label14.AutoSize = true;
			label14.Location = new Point(83, 143);
			label14.Name = "label14";
			label14.Size = new Size(88, 17);
			label14.TabIndex = 66;
			label14.Text = "WorldPos X";
			// 
			// rbCavern
			// 
			rbCavern.AutoSize = true;
			rbCavern.Checked = true;
			rbCavern.Location = new Point(9, 68);
			rbCavern.Name = "rbCavern";
			rbCavern.Size = new Size(74, 21);
			rbCavern.TabIndex = 68;
			rbCavern.TabStop = true;
			rbCavern.Text = "Cavern";
			rbCavern.UseVisualStyleBackColor = true;
			// 
			// label13
			// 
			label13.AutoSize = true;
			label13.Location = new Point(83, 165);
			label13.Name = "label13";
			label13.Size = new Size(88, 17);
			label13.TabIndex = 67;
			label13.Text = "WorldPos Y";
			// 
			// tbWorldPosY
			// 
			tbWorldPosY.BackColor = Color.Black;
			tbWorldPosY.BorderStyle = BorderStyle.None;
			tbWorldPosY.Font = new Font("Consolas", 12F, FontStyle.Regular, GraphicsUnit.Point);
			tbWorldPosY.ForeColor = Color.White;
			tbWorldPosY.Location = new Point(172, 166);
			tbWorldPosY.Name = "tbWorldPosY";
			tbWorldPosY.Size = new Size(48, 19);
			tbWorldPosY.TabIndex = 65;
			tbWorldPosY.Text = "0";
			// 
			// tbWorldPosX
			// 
			tbWorldPosX.BackColor = Color.Black;
			tbWorldPosX.BorderStyle = BorderStyle.None;
			tbWorldPosX.Font = new Font("Consolas", 12F, FontStyle.Regular, GraphicsUnit.Point);
			tbWorldPosX.ForeColor = Color.White;
			tbWorldPosX.Location = new Point(172, 140);
			tbWorldPosX.Name = "tbWorldPosX";
			tbWorldPosX.Size = new Size(48, 19);
			tbWorldPosX.TabIndex = 64;
			tbWorldPosX.Text = "0";
			// 
			// pnWallLeft
			// 
			pnWallLeft.BackColor = SystemColors.ActiveCaption;
			pnWallLeft.Location = new Point(161, 138);
			pnWallLeft.Name = "pnWallLeft";
			pnWallLeft.Size = new Size(22, 10);
			pnWallLeft.TabIndex = 47;
			pnWallLeft.Click += BrushSelect;
			// 
			// pnWallRight
			// 
			pnWallRight.BackColor = SystemColors.GradientActiveCaption;
			pnWallRight.Location = new Point(187, 138);
			pnWallRight.Name = "pnWallRight";
			pnWallRight.Size = new Size(22, 10);
			pnWallRight.TabIndex = 48;
			pnWallRight.Click += BrushSelect;
			// 
			// pnWallUp
			// 
			pnWallUp.BackColor = SystemColors.InactiveCaption;
			pnWallUp.Location = new Point(213, 137);
			pnWallUp.Name = "pnWallUp";
			pnWallUp.Size = new Size(22, 10);
			pnWallUp.TabIndex = 49;
			pnWallUp.Click += BrushSelect;
			// 
			// pnWallDown
			// 
			pnWallDown.BackColor = SystemColors.MenuBar;
			pnWallDown.Location = new Point(239, 138);
			pnWallDown.Name = "pnWallDown";
			pnWallDown.Size = new Size(22, 10);
			pnWallDown.TabIndex = 50;
			pnWallDown.Click += BrushSelect;
			// 
			// DesignFormMap
			// 
			AutoScaleDimensions = new SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.FromArgb(32, 32, 32);
			ClientSize = new Size(1880, 951);
			Controls.Add(panel3);
			Controls.Add(panel2);
			Controls.Add(pnBrushes);
			Controls.Add(panel1);
			Controls.Add(pnMatrixDraw);
			Controls.Add(pnTopPanel);
			Font = new Font("Consolas", 10F, FontStyle.Regular, GraphicsUnit.Point);
			ForeColor = Color.White;
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon = (Icon)resources.GetObject("$this.Icon");
			KeyPreview = true;
			Name = "DesignFormMap";
			Text = "StepBack Map Designer";
			Load += MainForm_Load;
			KeyDown += DesignFormMap_KeyDown;
			KeyUp += DesignFormMap_KeyUp;
			pnTopPanel.ResumeLayout(false);
			pnTopPanel.PerformLayout();
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			pnBrushes.ResumeLayout(false);
			pnBrushes.PerformLayout();
			panel2.ResumeLayout(false);
			panel2.PerformLayout();
			panel3.ResumeLayout(false);
			panel3.PerformLayout();
			ResumeLayout(false);
		}
	}
}
