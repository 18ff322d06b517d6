/*
 * Shows a world map screen: a terrain or dungeon colour backdrop, entity and point-of-interest
 * markers over it, and a legend on the left. Init copies the scene's virtual offsets, allocates a
 * 96x18 raster and collects the locations of named demons, "Chester" entities and character
 * entities. Each ProcessFrame clears the layer and paints the backdrop; in colour mode this
 * happens only on the first frame. It then draws markers through ToMapPoint, blinks the player's
 * '@', writes the legend and handles the key. Enter ends the screen with result 2 and Backspace
 * with result 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace StepBack.ActionFactories.Microprograms {
	internal class MP_WorldMap : Microprogram {

		public override int boxSizeX => 96;
		public override int boxSizeY => 18;

		bool _isExecuting = false;
		public override bool isExecuting => _isExecuting;


		WorldEmulator.OperationContext ocx = null;
		ScenePackage scene = null;

		Rendering.Raster localRaster = null;
		Rendering.CharLayer WorkLayer;

		public override void Init(WorldEmulator.OperationContext _ocx, ScenePackage pck) {
			this.ocx = _ocx;
			scene = pck;

			// Window drift is this box's absolute screen position. ColorGrid writes need it, while
			// WorkLayer writes use local positions.
			Window_xDrift = scene.VirtualX;
			Window_yDrift = scene.VirtualY;

			_isExecuting = true;

			localRaster = new Rendering.Raster(this.boxSizeX, this.boxSizeY);
			WorkLayer = localRaster.AddNewLayer<Rendering.CharLayer>();
			WorkLayer.ResetLayer();

			FindDoxables();
		}

		public int Window_xDrift = 0;
		public int Window_yDrift = 0;

		/// <summary>
		/// Map origin inside the box, 35 columns right of the legend edge; the scales below make
		/// each map square 6 columns by 2 rows.
		/// </summary>
		public int Map_xDrift = 35;
		public int Map_yDrift = 0;

		public int Map_xScale = 6;
		public int Map_yScale = 2;

		/// <summary>
		/// In colour mode this is set once the backdrop is painted into the ColorGrid, so later
		/// frames skip it. The text-shading path never sets it, so it redraws every frame after
		/// ProcessFrame clears the layer.
		/// </summary>
		bool MapColorsDrawn = false;

		/// <summary>
		/// Blink state of the '@' marker, toggled by MapPointsTimer.
		/// </summary>
		bool MapPointsDrawn = true;
		int MapPointsTimer = 0;

		List<WorldEmulator.WLoc> demons = new List<WorldEmulator.WLoc>();
		List<WorldEmulator.WLoc> chesters = new List<WorldEmulator.WLoc>();
		List<WorldEmulator.WLoc> characters = new List<WorldEmulator.WLoc>();



		/// <summary>
		/// Sorts every entity's location into demons (four fixed names), chesters ("Chester") and
		/// characters (any entity with a character identity). One entity can land in both a name
		/// list and characters. Fresh lists are built and then swapped in, replacing the previous
		/// ones.
		/// </summary>
		public void FindDoxables() {
			List<WorldEmulator.WLoc> demonLocs = new List<WorldEmulator.WLoc>();
			List<WorldEmulator.WLoc> chesterLocs = new List<WorldEmulator.WLoc>();
			List<WorldEmulator.WLoc> characterLocs = new List<WorldEmulator.WLoc>();

			List<WorldEmulator.WorldEntity> ents = ocx.ctx_Rationale.State.GetAllEntities();
			foreach (var ent in ents) {
				switch (ent.GetName(false)) {
					case "Treeser":
					case "Ander":
					case "Nazul":
					case "Tulis":
						demonLocs.Add(ent.Location);
						break;

					case "Chester":
						chesterLocs.Add(ent.Location);
						break;
				}

				if (ent.CharacterIdentity != null) {
					characterLocs.Add(ent.Location);
				}
			}

			demons = demonLocs;
			chesters = chesterLocs;
			characters = characterLocs;
		}

		/// <summary>
		/// Converts a world location to a box cell. Worlds hold 3 screens per axis, so wX*3+sX
		/// indexes the screen, which is scaled by 6x2; the tile's fraction of a 48x14 screen is
		/// then scaled into that span. For wX 1, sX 2, lX 24: flat is 5 and the fraction 0.5 gives
		/// 3, so x = 35 + 30 + 3 = 68. For wY 0, sY 1, lY 7: y = 0 + 2 + 1 = 3.
		/// </summary>
		Point ToMapPoint(WorldEmulator.WLoc loc) {
			int flat_x = (loc.wX * 3) + loc.sX;
			int flat_y = (loc.wY * 3) + loc.sY;
			double pct_x = ((double)loc.lX / 48.0);
			double pct_y = ((double)loc.lY / 14.0);

			int lngsc_x = System.Convert.ToInt32(Math.Floor(pct_x * this.Map_xScale));
			int lngsc_y = System.Convert.ToInt32(Math.Floor(pct_y * this.Map_yScale));

			int rx = this.Map_xDrift + (flat_x * this.Map_xScale) + lngsc_x;
			int ry = this.Map_yDrift + (flat_y * this.Map_yScale) + lngsc_y;

			return new Point(rx, ry);
		}

		public void DrawMapColors() {
			if (MapColorsDrawn) return;



			// Each character of this glyph is one map square, and its colour pair comes from
			// GetWorldAreaColor.
			Models.Glyph mapglyph = new Models.Glyph($"{this.ocx.ctx_Rationale.State.FirmwareContext}_ELEMENTS");

			// Without colour, squares are shaded by their text colour: Cyan dense, Red or Green
			// medium, Gray or Black blank, anything else light.
			if (Rendering.ColorGrid.ColorEnabled == false) {
				for (int row = 0; row < mapglyph.charArrays.Length; row++) {
					char[] rchars = mapglyph.charArrays[row];

					for (int col = 0; col < rchars.Length; col++) {
						char kchar = rchars[col];
						(ConsoleColor backText, ConsoleColor backColor) = Rendering.ColorLogic.GetWorldAreaColor(kchar);

						int dxpos = this.Map_xDrift + this.Window_xDrift + (col * this.Map_xScale);
						int dypos = this.Map_yDrift + this.Window_yDrift + (row * this.Map_yScale);

						for (int x = 0; x < this.Map_xScale; x++) {
							for (int y = 0; y < this.Map_yScale; y++) {
								char pchar = ' ';

								switch (backText) {
									case ConsoleColor.Cyan:
										pchar = '▓';
										break;
									case ConsoleColor.Red:
									case ConsoleColor.Green:
										pchar = '▒';
										break;
									case ConsoleColor.Gray:
									case ConsoleColor.Black:
										pchar = ' ';
										break;
									default:
										pchar = '░';
										break;
								}

								// Window drift is added and then removed, so the character lands
								// at its local position on WorkLayer.
								this.WorkLayer.WriteChar(pchar, dxpos - this.Window_xDrift + x, dypos - this.Window_yDrift + y);
							}
						}
					}
				}
			}
			else {
				for (int row = 0; row < mapglyph.charArrays.Length; row++) {
					char[] rchars = mapglyph.charArrays[row];

					for (int col = 0; col < rchars.Length; col++) {
						char kchar = rchars[col];
						(ConsoleColor backText, ConsoleColor backColor) = Rendering.ColorLogic.GetWorldAreaColor(kchar);

						int dxpos = this.Map_xDrift + this.Window_xDrift + (col * this.Map_xScale);
						int dypos = this.Map_yDrift + this.Window_yDrift + (row * this.Map_yScale);

						for (int x = 0; x < this.Map_xScale; x++) {
							for (int y = 0; y < this.Map_yScale; y++) {
								// Colour mode paints absolute screen positions in the ColorGrid,
								// hence the window drift here.
								Rendering.ColorGrid.ColorizeRegion(dxpos + x, dypos + y, backText, backColor);
							}
						}
					}
				}

				// Leaves only blanks on the layer; the colour now lives in the ColorGrid.
				WorkLayer.FillLayer(' ');
				MapColorsDrawn = true;
			}
		}

		/// <summary>
		/// Paints a 54x18 dungeon overview of 3x3 worlds of 3x3 screens, 432x126 tiles in all. Each
		/// tile is sampled once and folded into the cell at floor(x/8), floor(y/7). A cell keeps
		/// the stronger of its tiles' elements as decided by ElementLogic, and Neutral shows as
		/// Blue on White.
		/// </summary>
		public void DrawDungeonMapColors() {
			if (MapColorsDrawn) return;

			int dxpos = this.Map_xDrift + this.Window_xDrift;
			int dypos = this.Map_yDrift + this.Window_yDrift;
			int xwidth = 9 * this.Map_xScale;
			int yheight = 9 * this.Map_yScale;

			const int room_hgt = 3;
			const int room_wid = 3;
			const int pixls_wid = 48 * 9;
			const int pixls_hgt = 14 * 9;

			Models.Element[][] elementPixels = new Models.Element[yheight][];
			for (int y = 0; y < yheight; y++) {
				elementPixels[y] = new Models.Element[xwidth];
				for (int x = 0; x < xwidth; x++) {
					elementPixels[y][x] = Models.Element.Neutral;
				}
			}

			ConsoleColor[][] colorPixels = new ConsoleColor[yheight][];
			for (int y = 0; y < yheight; y++) {
				colorPixels[y] = new ConsoleColor[xwidth];
				for (int x = 0; x < xwidth; x++) {
					colorPixels[y][x] = ConsoleColor.Black;
				}
			}

			for (int y = 0; y < pixls_hgt; y++) {
				for (int x = 0; x < pixls_wid; x++) {
					WorldEmulator.WLoc loff = new WorldEmulator.WLoc();
					double _pct1 = ((double)x / (double)pixls_wid);
					double _pct2 = ((double)y / (double)pixls_hgt);

					int rx = Convert.ToInt32(Math.Floor(xwidth * _pct1));
					int ry = Convert.ToInt32(Math.Floor(yheight * _pct2));

					// Splits the flat tile index: x 200 gives wX 1 (200/144), sX 1 (56/48) and lX
					// 8.
					loff.wX = x / (48 * room_wid);
					loff.wY = y / (14 * room_hgt);
					loff.sX = (x - (loff.wX * (48 * room_wid))) / (48);
					loff.sY = (y - (loff.wY * (14 * room_hgt))) / (14);
					loff.lX = (x - (loff.wX * (48 * room_wid)) - (loff.sX * 48));
					loff.lY = (y - (loff.wY * (14 * room_hgt)) - (loff.sY * 14));

					WorldEmulator.WorldEntity ent = ocx.ctx_Rationale.State.GetEntity(loff);
					Models.Element lentel = ent.GetElement();

					(ConsoleColor txt, ConsoleColor back) lcolors = Rendering.ColorLogic.GetWorldSceneColors(lentel, false);
					if (lentel == Models.Element.Neutral) lcolors = (ConsoleColor.Blue, ConsoleColor.White);

					Models.Element cypix = elementPixels[ry][rx];

					Models.Element dEl = StepBack.Game.ElementLogic.GetResultingStrongerElement(lentel, cypix);
					lcolors = Rendering.ColorLogic.GetWorldSceneColors(dEl, false);
					if (dEl == Models.Element.Neutral) lcolors = (ConsoleColor.Blue, ConsoleColor.White);

					lentel = dEl;

					// A Void-named tile blanks its cell to Black and resets its element only while
					// the cell is still Black. A cell already coloured by another tile is
					// therefore not blanked by a later Void tile.
					if (ent.GetName(false).Contains("Void") && colorPixels[ry][rx] == ConsoleColor.Black) {
						lentel = Models.Element.Neutral;
						lcolors = (ConsoleColor.Black, ConsoleColor.White);
					}

					Rendering.ColorGrid.ColorizeRegion(rx + dxpos, ry + dypos, lcolors.txt, lcolors.back);
					colorPixels[ry][rx] = lcolors.txt;
					elementPixels[ry][rx] = lentel;
				}
			}

			WorkLayer.FillLayer(' ');
			MapColorsDrawn = true;
		}

		public override char[][] ProcessFrame(WorldEmulator.OperationContext ocx, ScenePackage pck) {
			if (this.isExecuting && ocx.ctx_ExecutionContext.result != null) {
				_isExecuting = false;
				this.ProcessResult();
			}
			else {
				if (this.isExecuting) {
					WorkLayer.FillLayer(' ');

					if (ocx.ctx_Rationale.State.Facts.InDungeon)
						DrawDungeonMapColors();
					else
						DrawMapColors();

					// The timer climbs to 21 before it resets, so the '@' is shown for 21 frames
					// and then hidden for 21.
					MapPointsTimer++;
					if (MapPointsTimer > 20) {
						MapPointsTimer = 0;
						MapPointsDrawn = !MapPointsDrawn;
					}

					// Column 26 divides the legend from the map, which starts at column 35.
					for (int x = 0; x < WorkLayer.Height; x++) {
						WorkLayer.WriteChar('|', 26, x);
					}

					WorldEmulator.Rationale rt = pck.ctx_rationale;
					WorldEmulator.WorldEntity ctrldent = rt.GameCtx.GetControlEntity();
					WorldEmulator.WLoc ctrldloc = ctrldent.Location;

					for (int x = 0; x < rt.State.Facts.KnownPOI.Count; x++) {
						var ppt = rt.State.Facts.KnownPOI[x];


						// These three icons stand for groups. Each draws at every location that
						// FindDoxables collected, while all other icons draw at the POI's own
						// record.
						if (ppt.ichar == '☺') {
							foreach (var fpt in this.characters) {
								WorkLayer.WriteChar(ppt.ichar, this.ToMapPoint(fpt));
							}
						}
						else if (ppt.ichar == '☻') {
							foreach (var fpt in this.demons) {
								WorkLayer.WriteChar(ppt.ichar, this.ToMapPoint(fpt));
							}
						}
						else if (ppt.ichar == '$') {
							foreach (var fpt in this.chesters) {
								WorkLayer.WriteChar(ppt.ichar, this.ToMapPoint(fpt));
							}
						}
						else {
							WorkLayer.WriteChar(ppt.ichar, this.ToMapPoint(ppt.records));
						}
					}

					if (this.MapPointsDrawn) {
						WorkLayer.WriteChar('@', this.ToMapPoint(ctrldloc));
					}

					WorkLayer.WriteLine($"World Map", 0, 0);
					WorkLayer.WriteLine($"--------------------------", 0, 1);

					WorkLayer.WriteLine($"Your Location : @", 0, 3);

					// The legend lists each icon once, labelled by the first POI that holds it,
					// from row 5 down.
					var dkpt = rt.State.Facts.KnownPOI.DistinctBy(x => x.ichar).ToArray();
					for (int x = 0; x < dkpt.Length; x++) {
						var entr = dkpt[x];
						WorkLayer.WriteLine($"{entr.Item1} : {entr.ichar}", 0, 5 + x);
					}

					// Reads the pending key from the scene stored by Init, not from pck.
					SendKey(scene);
				}
			}
			return WorkLayer.GetRaster();
		}

		/// <summary>
		/// Enter ends the screen with result 2 and Backspace with result 1. Arrow keys do nothing,
		/// and the key is cleared in every case.
		/// </summary>
		public override void SendKey(ScenePackage scene) {
			if (scene.fn_input is ConsoleKey ckey) {
				switch (ckey) {
					case ConsoleKey.Enter:
						_isExecuting = false;
						ocx.ctx_ExecutionContext.result = 2L;
						ProcessResult();
						break;
					case ConsoleKey.LeftArrow:
					case ConsoleKey.RightArrow:
					case ConsoleKey.UpArrow:
					case ConsoleKey.DownArrow:
						break;
					case ConsoleKey.Backspace:
						_isExecuting = false;
						ocx.ctx_ExecutionContext.result = 1L;
						ProcessResult();
						break;
				}
			}
			scene.fn_input = null;
		}

		/// <summary>
		/// Reads the result but takes no action for any value.
		/// </summary>
		public override void ProcessResult() {
			if (ocx.ctx_ExecutionContext.result is long realresult) {
				switch (realresult) {
					case 1L:
						break;
					case 2L:
						break;
					default:
						break;
				}
			}
		}
	}
}
