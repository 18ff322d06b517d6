/*
 * Helper routines and two scene transitions for a console renderer. The helpers flood-fill cells
 * outward from a point, move particles across a layer and fade them through shade characters,
 * build a random nested call-trace text, track a window of recent keys and match key sequences.
 * Their shared state travels in small structs passed by ref, so changes reach the caller.
 * MessageProfileTransition and ExecuteMicroprogramFullscreenTransition each add a layer to the
 * package raster and take one step per new GameEngine.Frame while ActionFactory.CurrentTransition
 * still holds their name. In finally they clear the layers and release CurrentTransition only if
 * it still holds their own name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Drawing;
using StepBack.Rendering;
using StepBack.Helpers;
using StepBack.Assets.Microprograms.Interaction;
using StepBack.Rendering.ConsoleControls;
using StepBack.WorldEmulator;
using StepBack.Models;
using StepBack.Game;
using StepBack.ActionFactories.Microprograms;
using MoonSharp.Interpreter;
using Path = System.IO.Path;


namespace StepBack.ActionFactories
{
    
    internal partial class SceneTransitionActions
	{
        
        #region HELFERLEIN
        
		
		/// <summary>
		/// Marks the four orthogonal neighbours of watch.p that are inside the raster and not yet
		/// recorded. Each one is added to b.pointWatch and drawn with charCheck on b.WorkLayer.
		/// Recorded points are never marked again, so calling this on newly added points grows a
		/// fill outward without revisiting cells.
		/// </summary>
		static void SpreadToNeighbours(MutableCharWatch watch, char charCheck, ref FloodScope a, ref FloodLayer b)
		{
			// Candidates are gathered first and committed afterwards. The four points are
			// distinct, so this gives the same set as adding them directly.
			List<MutableCharWatch> list = new List<MutableCharWatch>();
			Point point = new Point(watch.p.X - 1, watch.p.Y);
			if (IsFreeCell(point.X, point.Y, ref a, ref b))
			{
				list.Add(new MutableCharWatch(point, charCheck, 0));
			}
			Point point2 = new Point(watch.p.X + 1, watch.p.Y);
			if (IsFreeCell(point2.X, point2.Y, ref a, ref b))
			{
				list.Add(new MutableCharWatch(point2, charCheck, 0));
			}
			Point point3 = new Point(watch.p.X, watch.p.Y - 1);
			if (IsFreeCell(point3.X, point3.Y, ref a, ref b))
			{
				list.Add(new MutableCharWatch(point3, charCheck, 0));
			}
			Point point4 = new Point(watch.p.X, watch.p.Y + 1);
			if (IsFreeCell(point4.X, point4.Y, ref a, ref b))
			{
				list.Add(new MutableCharWatch(point4, charCheck, 0));
			}
			if (list.Count > 0)
			{
				foreach (MutableCharWatch context in list)
				{
					b.pointWatch.Add(context);
					b.WorkLayer.WriteChar(context.c, context.p);
				}
			}
		}
		
		/// <summary>
		/// Like SpreadToNeighbours, but marks the four diagonal neighbours as well.
		/// </summary>
		static void MutableBiPoint(MutableCharWatch watch, char charCheck, ref FloodScope a, ref FloodLayer b)
		{
			SpreadToNeighbours(watch, charCheck, ref a, ref b);
			// dx and dy each take only -1 and 1, which gives the four corner cells. IsFreeCell
			// runs after the orthogonal cells are recorded, so no cell is added twice.
			for (int dx = -1; dx <= 1; dx += 2)
			{
				for (int dy = -1; dy <= 1; dy += 2)
				{
					Point point = new Point(watch.p.X + dx, watch.p.Y + dy);
					if (IsFreeCell(point.X, point.Y, ref a, ref b))
					{
						MutableCharWatch context = new MutableCharWatch(point, charCheck, 0);
						b.pointWatch.Add(context);
						b.WorkLayer.WriteChar(context.c, context.p);
					}
				}
			}
		}

		/// <summary>
		/// A cell is free when it lies within the package raster and no entry of pointWatch is at
		/// (x, y). The second test is what keeps a flood from revisiting cells.
		/// </summary>
		static bool IsFreeCell(int x, int y, ref FloodScope a, ref FloodLayer b)
		{
			return a.pck.Raster.IsInbound(x, y) && !PathFinding.ContainsPoint(b.pointWatch, x, y);
		}
		
		/// <summary>
		/// Builds four to seven lines of the form "at Head.name.name…:N". Each line is indented two
		/// spaces more than the one before and ends with a newline.
		/// </summary>
		internal static string GenerateFakeStackTrace()
		{
			List<string> list = new List<string>
			{
				"Simulation", "Unit", "Systemic.XY", "Converge", "LayerX", "WorkflowExecutor", "WorkflowExecutor.GlobalContext", "WorkflowExecutor.LocalContext", "WorkflowExecutor.EntityContext", "WorkflowExecutor.GenericContext"
			};
			List<string> list2 = new List<string>
			{
				"wX", "wY", "sX", "sY", "lY", "Wloc", "WorkflowContext", "entity", "WorldEntity", "PullEntity()"
			};
			List<string> list3 = new List<string>
			{
				"GetEntity()", "MoveEntity()", "ExecuteEntity()", "Perform()", "NextBound()", "CheckCC()", "EnterContext()", "Various()", "From()", "To()"
			};
			// Line numbers run from 69 through 6734, since Range takes a start and a count.
			List<int> list4 = Enumerable.Range(69, 6666).ToList();
			string arg = "";
			// Random.Next excludes its upper bound, so num is 4 to 7 lines and num2 is 3 to 6
			// segments per line.
			int num = Globals.IntemporalRandom.Next(4, 8);
			int num2 = Globals.IntemporalRandom.Next(3, 7);
			// flag lives outside both loops, so the alternation carries across lines. With num2 =
			// 3, the first line gets list2, list3, list2 and then an extra list3 name. The next
			// line then starts with a list3 name.
			bool flag = false;
			for (int i = 0; i < num; i++)
			{
				string text = list.PickOne();
				for (int j = 0; j < num2; j++)
				{
					flag = !flag;
					if (flag)
					{
						text = text + "." + list2.PickOne();
					}
					else
					{
						text = text + "." + list3.PickOne();
					}
				}
				// When the last segment came from list2, one more list3 entry is added, so every
				// line ends with a list3 name.
				if (flag)
				{
					text = text + "." + list3.PickOne();
				}
				string str = "";
				for (int k = 0; k < i; k++)
				{
					str += "  ";
				}
				text = $"{str}at {text}:{list4.PickOne()}" + Environment.NewLine;
				arg += text;
			}
			return arg;
		}
		
		/// <summary>
		/// Next(5) gives 0 to 4, and each value maps to one fixed string. 0 reaches the final
		/// return.
		/// </summary>
		internal static string PickNoisePattern()
		{
			int num = Globals.IntemporalRandom.Next(5);
			if (num != 0)
			{
				if (num != 1)
				{
					if (num != 2)
					{
						if (num != 3)
						{
							if (num == 4)
							{
								return "##▓▓▓#░░░###▓▓#░##";
							}
						}
						else
						{
							return "░#▒#▓▓▓##░##▒▒▒##";
						}
					}
					else
					{
						return "#▓▓##░░#▓▒▓##▒▒▒";
					}
				}
				else
				{
					return "####░░###▓▓##▒▒#";
				}
			}
			return "##▓▓▓▓▓##▒##░░░##";
		}
		
		/// <summary>
		/// Builds a '♦' path that starts at the layer centre. It moves to a random point 16 columns
		/// left to 15 right and 8 rows up to 7 down, taking 5 to 19 frames. It holds there for 5 to
		/// 9 extra frames, then travels to (0, 0) over another 5 to 19 frames.
		/// </summary>
		static CharAnimatedParticle CreateSpoilParticle(ref ParticleLayer a)
		{
			CharAnimatedParticle charAnimatedParticle = new CharAnimatedParticle();
			charAnimatedParticle.c = '♦';
			int count = Globals.IntemporalRandom.Next(5, 20);
			int count2 = Globals.IntemporalRandom.Next(5, 20);
			int num = Globals.IntemporalRandom.Next(32) - 16;
			int num2 = Globals.IntemporalRandom.Next(16) - 8;
			int x = a.width / 2 + num;
			int y = a.height / 2 + num2;
			// InterpolateLine returns count + 1 points. The second leg also starts at (x, y), so
			// the pause point appears once more than the padding count.
			List<Point> list = InterpolateLine(count, new Point(a.width / 2, a.height / 2), new Point(x, y));
			int num3 = Globals.IntemporalRandom.Next(5, 10);
			for (int i = 0; i < num3; i++)
			{
				list.Add(list.Last());
			}
			List<Point> collection = InterpolateLine(count2, new Point(x, y), new Point(0, 0));
			list.AddRange(collection);
			charAnimatedParticle.animationPoints = list;
			return charAnimatedParticle;
		}
		
		/// <summary>
		/// Each call consumes the front point of the path and draws the particle there, so the path
		/// length equals the number of frames it is shown. If the particle no longer reports
		/// playing after this step, Materials rises by one, Spoils falls by one and the header is
		/// redrawn. b.firesound is also raised, and the caller sees it because b is passed by ref.
		/// </summary>
		static void AdvanceParticle(CharAnimatedParticle particle, ref ParticleScope a, ref ParticleLayer b)
		{
			if (particle.animationPlaying)
			{
				Point p = particle.animationPoints[0];
				particle.animationPoints.RemoveAt(0);
				b.WorkLayer.WriteChar(particle.c, p);
				if (!particle.animationPlaying)
				{
					a.pck.ctx_rationale.State.Facts.Materials++;
					a.pck.ctx_rationale.State.Facts.Spoils--;
					AlwaysOnTop.UpdateHeader(a.pck.ctx_rationale);
					b.firesound = true;
				}
			}
		}
		
		/// <summary>
		/// Ages each cell one shade per call: '♦' becomes '▓', then '▒', then '░', then '¶', the
		/// same filler MessageProfileTransition uses for blanked rows. Other characters are left as
		/// they are. Only the first height rows and width columns are visited.
		/// </summary>
		static char[][] FadeRaster(ref ParticleLayer a)
		{
			char[][] raster = a.WorkLayer.GetRaster();
			for (int i = 0; i < a.height; i++)
			{
				for (int j = 0; j < a.width; j++)
				{
					char c = raster[i][j];
					switch (c)
					{
					case '♦':
						raster[i][j] = '▓';
						break;
					case '▓':
						raster[i][j] = '▒';
						break;
					case '▒':
						raster[i][j] = '░';
						break;
					case '░':
						raster[i][j] = '¶';
						break;
					}
				}
			}
			return raster;
		}
		
		/// <summary>
		/// Cells holding '♦' get the Black/Yellow pair. Other cells get Black/White when
		/// disableColors is set; otherwise they get their colours back from colorSnapshot. The
		/// snapshot grids are indexed [row][column], matching ColorizeRegion(j, i, …).
		/// </summary>
		static void ColorizeParticles(ref ParticleLayer a)
		{
			char[][] raster = a.WorkLayer.GetRaster();
			for (int i = 0; i < a.height; i++)
			{
				for (int j = 0; j < a.width; j++)
				{
					char c = raster[i][j];
					if (c == '♦')
					{
						ColorGrid.ColorizeRegion(j, i, ConsoleColor.Black, ConsoleColor.Yellow, null, null);
					}
					else
					{
						if (a.disableColors)
						{
							ColorGrid.ColorizeRegion(j, i, ConsoleColor.Black, ConsoleColor.White, null, null);
						}
						else
						{
							ColorGrid.ColorizeRegion(j, i, a.colorSnapshot.Item1[i][j], a.colorSnapshot.Item2[i][j], null, null);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Returns frames + 1 points: the exact start, frames - 1 intermediate points truncated
		/// toward zero, and the exact end. For frames 4 from (0,0) to (10,-3), the steps are 2.5
		/// and -0.75, giving (0,0), (2,0), (5,-1), (7,-2), (10,-3). With frames of 0 or 1, only
		/// start and end are returned.
		/// </summary>
		internal static List<Point> InterpolateLine(int frames, Point startPoint, Point endPoint)
		{
			List<Point> list = new List<Point>();
			int num = endPoint.X - startPoint.X;
			int num2 = endPoint.Y - startPoint.Y;
			double num3 = (double)num / (double)frames;
			double num4 = (double)num2 / (double)frames;
			list.Add(startPoint);
			for (int i = 1; i < frames; i++)
			{
				double num5 = (double)startPoint.X + num3 * (double)i;
				double num6 = (double)startPoint.Y + num4 * (double)i;
				Point item = new Point((int)num5, (int)num6);
				list.Add(item);
			}
			list.Add(endPoint);
			return list;
		}
		
		/// <summary>
		/// Keeps a.keys as a fixed-length window of the latest keys by dropping the oldest
		/// character and appending c. keys must not be empty, since RemoveAt(0) throws on an empty
		/// list.
		/// </summary>
		static void PushKey(char c, ref KeyScope a)
		{
			List<char> list = ((IEnumerable<char>)a.keys).ToList<char>();
			list.RemoveAt(0);
			list.Add(c);
			a.keys = new string(list.ToArray());
		}
		
		/// <summary>
		/// Only an exact match of s against the ten-character sequence has any effect. A match
		/// turns on Program.forceDebug, plays a sound, sets the package output to
		/// ItemTemplates.Nothing and raises b.returnSet for the caller. Any other input leaves
		/// everything unchanged.
		/// </summary>
		static void HandleKeySequence(string s, ref KeyScope a, ref ReturnScope b)
		{
			string cheat = s;
            if (cheat == "UUDDLRLRBA")
            {
                Program.forceDebug = true;
                StepBack.Rendering.Sound.SfxLogic.FireSfx("VRUN_HealthGet");
                a.pck.fn_output = Game.Items.ItemTemplates.Nothing;
                b.returnSet = true;
                return;
            }
		}
		
		/// <summary>
		/// True when build begins with all of target. Extra trailing characters in build are
		/// ignored, and an empty target always matches. For target "AB", "ABC" matches while "A"
		/// and "AC" do not.
		/// </summary>
		static bool SequenceMatches(ref SequencePair a)
		{
			for (int i = 0; i < a.target.Count; i++)
			{
				if (i >= a.build.Count)
				{
					return false;
				}
				if (a.target[i] != a.build[i])
				{
					return false;
				}
			}
			return true;
		}
		
		#endregion
		
		#region IMPLEMENTATIONS
		

        /// <summary>
        /// Next(100) &gt; 69 holds for 70 to 99, so DarkGray comes back about 30 percent of the
        /// time and Black otherwise.
        /// </summary>
        internal static ConsoleColor RandomDimColor() => SB.Random.Next(100) > 69 ? ConsoleColor.DarkGray : ConsoleColor.Black;

		/// <summary>
		/// Payload (text, entity): the text in a bordered box beside the entity's profile glyph, page
		/// by page.
		/// </summary>
		public Action<ScenePackage> TR_MessageProfile => MessageProfileTransition;

		/// <summary>
		/// Each engine frame is one step. The frame opens two rows at a time, then the text pages
		/// follow one per step, and finally the panel closes one row per step as the saved colours
		/// are restored.
		/// </summary>
		internal static void MessageProfileTransition(ScenePackage pck)
		{
			bool previousSuspend = false;
			try
			{
				// In the world context, the world is redrawn once and its colour drawing is
				// suspended. The previous flag value is kept so finally can put it back.
				if (pck.ctx_rationale?.State.Context == GameContext.WORLD)
				{
					WorldSceneController.WorldForceUpdate(null, null, false);
					previousSuspend = SceneForegroundActions.SuspendWorldDrawColors;
					SceneForegroundActions.SuspendWorldDrawColors = true;
				}
				(ConsoleColor[][], ConsoleColor[][]) colorBackup = ColorGrid.GetColorBackup(false);
				CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
				layer.SetTransparent();
				int width = pck.Raster.Width;
				int height = pck.Raster.Height;
				int panelWidth = 70;
				int panelHeight = 22;
				(string, WorldEntity) payload = pck.ctx_payload != null
					? ((string, WorldEntity))pck.ctx_payload
					: ((string)null, (WorldEntity)null);
				string message = payload.Item1;
				WorldEntity entity = payload.Item2;
				Type[] flippedTypes = new Type[] { typeof(CharacterCitizen), typeof(CharacterGuard), typeof(CharacterParty) };
				// The glyph is mirrored only when the identity has the default Side and its
				// runtime type is exactly one of the three listed. Subclasses do not match,
				// because GetType is compared for equality.
				bool flip = entity != null
					&& entity.CharacterIdentity != null
					&& entity.CharacterIdentity.Side == default
					&& flippedTypes.Any(it => entity.CharacterIdentity.GetType() == it);
				Glyph glyph = entity != null ? EntityAvatar.GetGlyph(entity, DisplayLevel.PROFILE, null) : null;
				if (flip)
				{
					glyph.FlipHorizontally();
				}
				int glyphWidth = glyph != null ? glyph.size.Width : 0;
				// Centres panel and glyph together, then shifts two more columns left when a glyph
				// exists. For example, width 120 and glyph width 20 give left = 60 - 45 = 15, then
				// 13.
				int left = width / 2 - (panelWidth + glyphWidth) / 2;
				int top = height / 2 - panelHeight / 2;
				if (glyphWidth != 0)
				{
					left -= 2;
				}
				if (message == null)
				{
					message = "The Notification textbox had no payload.";
				}
				ConsoleTextPanel framePanel = new ConsoleTextPanel(panelWidth, panelHeight, "", '┼', 2, false);
				ConsoleTextPanel textPanel = new ConsoleTextPanel(panelWidth, panelHeight, message, '┼', 2, true);
				char[][] frameRows = framePanel.GetRaster();
				List<(char[][], string)> pages = textPanel.GetRasters(false, false);
				int pageCount = pages.Count;
				// The loop stops once step passes lastStep. For example, 3 pages give 22 + 10 + 3
				// = 35.
				int lastStep = panelHeight + 10 + pageCount;
				int step = 0;
				long frameNumber = GameEngine.Frame;
				// Each pass waits for GameEngine.Frame to change, polling every 2 ms. Changing
				// CurrentTransition ends the loop at any time.
				while (ActionFactory.CurrentTransition == "TR_MessageProfile")
				{
					if (GameEngine.Frame == frameNumber)
					{
						Thread.Sleep(2);
						continue;
					}
					frameNumber = GameEngine.Frame;

					// Opening step n draws frame rows 2n and 2n+1 and repeats the frame's last row
					// just below them as a temporary bottom edge, so the box grows downward. With
					// 22 frame rows, openSteps is 12 and step 11 draws nothing.
					int openSteps = frameRows.Length / 2 + 1;
					if (step < openSteps)
					{
						if (step == 0)
						{
							StepBack.Rendering.Sound.SfxLogic.FireSfx("Text_Open", null);
						}
						int upper = step * 2;
						int lower = step * 2 + 1;
						int bottom = step * 2 + 2;
						if (lower < frameRows.Length)
						{
							char[] upperRow = frameRows[upper];
							char[] lowerRow = frameRows[lower];
							layer.WriteLine(upperRow, left, top + upper);
							layer.WriteLine(lowerRow, left, top + lower);
							ColorGrid.ColorizeRegion(left, top + upper, upperRow.Length, 2, ConsoleColor.Black, ConsoleColor.White, null, null);
						}
						else if (upper < frameRows.Length)
						{
							char[] upperRow = frameRows[upper];
							layer.WriteLine(upperRow, left, top + upper);
							ColorGrid.ColorizeRegion(left, top + upper, upperRow.Length, 1, ConsoleColor.Black, ConsoleColor.White, null, null);
						}
						if (bottom < frameRows.Length)
						{
							char[] lastRow = frameRows[frameRows.Length - 1];
							layer.WriteLine(lastRow, left, top + bottom);
							ColorGrid.ColorizeRegion(left, top + bottom, frameRows[upper].Length, 1, ConsoleColor.Black, ConsoleColor.White, null, null);
						}
					}

					// Text steps follow the opening, one page each. The glyph and its element
					// colours are redrawn on every page.
					int textEnd = openSteps + pageCount;
					if (step >= openSteps && step < textEnd)
					{
						if (glyph != null)
						{
							int glyphX = left + panelWidth + 3;
							int glyphY = top + 3;
							layer.DrawGlyph(glyph, glyphX, glyphY, false);
							(ConsoleColor, ConsoleColor) colors = ColorLogic.GetBattleSceneCharacterColors(entity.GetElement());
							ColorGrid.ColorizeRegion(glyphX, glyphY, glyph.size.Width, glyph.size.Height, colors.Item1, colors.Item2, null, null);
						}
						StepBack.Rendering.Sound.SfxLogic.FireSfx("Text", null);
						int page = step - openSteps;
						char[][] pageRaster = pages[page].Item1;
						StepBack.Rendering.Sound.SfxLogic.TextSound(pages[page].Item2);
						// A page with no raster blocks here until Enter appears in fn_input or the
						// transition changes, polling every 33 ms. Other keys are discarded, and
						// the outer frame loop does not advance meanwhile.
						if (pageRaster != null)
						{
							layer.WriteText(pageRaster, left, top, false);
						}
						else
						{
							pck.fn_input = null;
							while (ActionFactory.CurrentTransition == "TR_MessageProfile")
							{
								if (pck.fn_input.HasValue)
								{
									if (pck.fn_input == ConsoleKey.Enter)
									{
										break;
									}
									pck.fn_input = null;
								}
								Thread.Sleep(33);
							}
						}
					}

					// Closing covers the last frameRows.Length steps. Step closeStart + 1 + r
					// blanks panel row r with '¶' and draws the top frame row on row r + 1, so the
					// top edge slides down. It also restores backup colours across the full screen
					// width of that row. With 22 rows and 3 pages, closeStart is 13.
					int closeStart = lastStep - frameRows.Length;
					if (step > closeStart)
					{
						if (step == closeStart + 1)
						{
							StepBack.Rendering.Sound.SfxLogic.FireSfx("Text_Close", null);
						}
						int row = step - 1 - closeStart;
						if (row + 1 < frameRows.Length && row < frameRows.Length - 1)
						{
							layer.WriteLine(frameRows[0], left, top + row + 1);
						}
						string blankLine = AsciiHelpers.GetFilledLine('¶', frameRows[0].Length);
						layer.WriteLine(blankLine, left, top + row);
						int screenRow = top + row;
						for (int x = 0; x < width; x++)
						{
							ColorGrid.ColorizeRegion(x, screenRow, 1, 1, colorBackup.Item1[screenRow][x], colorBackup.Item2[screenRow][x], null, null);
						}
					}

					step++;
					if (step > lastStep)
					{
						break;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLogic.Throw(ex);
			}
			finally
			{
				// Runs on every exit path, including errors. It removes all layers, restores the
				// world colour flag and frees CurrentTransition only if no other transition has
				// taken it.
				pck.Raster.ClearLayers();
				SceneForegroundActions.SuspendWorldDrawColors = previousSuspend;
				if (ActionFactory.CurrentTransition == "TR_MessageProfile")
				{
					ActionFactory.CurrentTransition = null;
				}
			}
		}

		/// <summary>
		/// Runs a fullscreen microprogram frame by frame at its origin until it stops executing.
		/// </summary>
		public Action<ScenePackage> TR_ExecuteMicroprogramFullscreen => ExecuteMicroprogramFullscreenTransition;

		/// <summary>
		/// Runs a microprogram taken from the OperationContext payload. A stored resume instance is
		/// continued with Resume; otherwise a new one is built from the microprogram entry and
		/// started with Init. On each new engine frame, its output is written into an off-screen
		/// buffer at the origin and the whole buffer is copied to the screen layer. This continues
		/// until the program stops executing or the transition changes.
		/// </summary>
		internal static void ExecuteMicroprogramFullscreenTransition(ScenePackage pck)
		{
			try
			{
				(ConsoleColor[][], ConsoleColor[][]) colorBackup = ColorGrid.GetColorBackup(false);
				OperationContext operation = pck.ctx_payload as OperationContext;
				Microprogram microprogram = null;
				if (operation.ctx_ExecutionContext.resume != null)
				{
					microprogram = operation.ctx_ExecutionContext.resume;
				}
				else if (operation.ctx_ExecutionContext.microprogram != null)
				{
					microprogram = WorldEntityDefaultCache.BLINDMAKE(operation.ctx_ExecutionContext.microprogram) as Microprogram;
				}
				// With nothing to run, the early return still passes through finally, which clears
				// layers and releases the transition.
				if (microprogram == null)
				{
					return;
				}
				// Programs draw at (0, 0) unless they are a FullscreenCavernMicroprogram with a
				// location. The same origin becomes the package's virtual position.
				Point? origin = new Point(0, 0);
				if ((object)microprogram is FullscreenCavernMicroprogram cavern && cavern.location.HasValue)
				{
					origin = cavern.location;
				}
				pck.VirtualX = origin.Value.X;
				pck.VirtualY = origin.Value.Y;
				CharLayer screenLayer = pck.Raster.AddNewLayer<CharLayer>();
				screenLayer.SetTransparent();
				// The off-screen buffer is sized to the global raster rather than the package
				// raster.
				Raster buffer = new Raster(Globals.raster.Width, Globals.raster.Height);
				CharLayer bufferLayer = buffer.AddNewLayer<CharLayer>();
				bufferLayer.SetTransparent();
				int width = pck.Raster.Width;
				int height = pck.Raster.Height;
				if (operation.ctx_ExecutionContext.resume == null)
				{
					microprogram.Init(operation, pck);
				}
				else
				{
					microprogram.Resume(operation, pck);
				}
				long frameNumber = GameEngine.Frame;
				while (ActionFactory.CurrentTransition == "TR_ExecuteMicroprogramFullscreen")
				{
					if (GameEngine.Frame == frameNumber)
					{
						Thread.Sleep(4);
						continue;
					}
					frameNumber = GameEngine.Frame;
					// isExecuting is checked before ProcessFrame, so a stopped program renders no
					// further frame. A raised DontRestoreColorsBeforeExit is reset here and skips
					// the restore. Otherwise colours are restored from the backup only when the
					// rationale context is not its default value.
					if (!microprogram.isExecuting)
					{
						if (ColorGrid.DontRestoreColorsBeforeExit)
						{
							ColorGrid.DontRestoreColorsBeforeExit = false;
						}
						else if (SB.Rationale.State.Context != default)
						{
							for (int y = 0; y < height; y++)
							{
								for (int x = 0; x < width; x++)
								{
									ColorGrid.ColorizeRegion(x, y, 1, 1, colorBackup.Item1[y][x], colorBackup.Item2[y][x], null, null);
								}
							}
						}
						return;
					}
					char[][] output = microprogram.ProcessFrame(operation, pck);
					bufferLayer.WriteText(output, origin.Value.X, origin.Value.Y, false);
					screenLayer.WriteText(bufferLayer.GetRaster(), false);
				}
			}
			catch (Exception ex)
			{
				ErrorLogic.Throw(ex);
			}
			finally
			{
				pck.Raster.ClearLayers();
				if (ActionFactory.CurrentTransition == "TR_ExecuteMicroprogramFullscreen")
				{
					ActionFactory.CurrentTransition = null;
				}
			}
		}
        
        #endregion

		/// <summary>
		/// Flood state passed by ref. pck supplies the raster bounds that IsFreeCell checks.
		/// </summary>
		private struct FloodScope
		{
			public ScenePackage pck;
		}

		/// <summary>
		/// pointWatch is both the visited set checked by IsFreeCell and the list of cells marked so
		/// far.
		/// </summary>
		private struct FloodLayer
		{
			public List<MutableCharWatch> pointWatch;
			public CharLayer WorkLayer;
		}

		private struct ParticleScope
		{
			public ScenePackage pck;
		}

		/// <summary>
		/// Particle state shared by ref between AdvanceParticle, FadeRaster and ColorizeParticles.
		/// width and height bound the raster loops, firesound is raised by AdvanceParticle for the
		/// caller, and colorSnapshot holds two colour grids indexed [row][column].
		/// </summary>
		private struct ParticleLayer
		{
			public int width;
			public int height;
			public CharLayer WorkLayer;
			public bool firesound;
			public bool disableColors;
			public (ConsoleColor[][], ConsoleColor[][]) colorSnapshot;
		}

		/// <summary>
		/// keys is the fixed-length window maintained by PushKey.
		/// </summary>
		private struct KeyScope
		{
			public string keys;
			public ScenePackage pck;
		}

		/// <summary>
		/// Raised by HandleKeySequence to tell the caller to return.
		/// </summary>
		private struct ReturnScope
		{
			public bool returnSet;
		}

		/// <summary>
		/// SequenceMatches tests whether build starts with target.
		/// </summary>
		private struct SequencePair
		{
			public List<char> target;
			public List<char> build;
		}
	}
}
