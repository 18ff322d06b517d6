/*
 * Moves a chasing enemy one step per Tick toward the player '@'. Tick copies either the whole
 * raster or, under MP_OmegaRun, a window of up to 51 by 51 cells around the enemy. It finds '@',
 * builds a wall map and asks PathFinding for a route. It then steps onto the route's second point,
 * invokes Collision when close, or, with no route, sometimes wanders to a free neighbour. Hold
 * carries the glyph it stands on so it can be put back.
 */
using StepBack.Assets.Microprograms.Interaction;
using StepBack.Helpers;
using StepBack.Rendering;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using StepBack.Rendering.Sound;


namespace StepBack.Assets.NanoEntities
{
	public class NanoFace : NanoEntity
	{
		public override char Hold { get; set; } = ' ';
		public override char Character { get; set; } = '☺';

		/// <summary>
		/// Marks the face dead, plays the death sound and leaves '░' at its cell. When an
		/// MP_CavernRun instance exists, it also writes ' ' into GlyphMachine RAM at the spawn
		/// point under the current sub-world name, which is null if the payload is not a
		/// SubWorldContext.
		/// </summary>
		public override void Damage()
		{
			IsDead = true;
			StepBack.Rendering.Sound.SfxLogic.FireSfx("TunnelRun_Die");
			World.WriteChar('░', CurrentLocation);

			var ijkMP = Assets.Microprograms.Interaction.MP_CavernRun.latestInstance;
			if (ijkMP != null)
			{
				var subContext = ijkMP.ocx.ctx_Payload as SubWorldContext;
				var currentCDName = subContext?.GetCurrentFullName();

				StepBack.Rendering.GlyphMachine.WriteCharToRAM(currentCDName, ' ', SpawnLocation);

			}
		}

		public override void Tick()
		{
			bool TunnelRunThief_Override = RunnerCommon.mpRef is MP_OmegaRun;

			char[][] render;
			Point playerLocation = new Point(-1, -1);
			Point offset = new Point(0, 0);

			if (TunnelRunThief_Override)
			{
				// Handle large-scale maps under certain conditions
				int fovRadius = 25;
				// Window bounds are clamped to the world. Example: at (10, 40) in a 100 by 60
				// world, X runs 0 to 35 and Y runs 15 to 59, giving a 36 by 45 window with offset
				// (0, 15).
				int startX = Math.Max(0, CurrentLocation.X - fovRadius);
				int endX = Math.Min(World.Width, CurrentLocation.X + fovRadius + 1);
				int startY = Math.Max(0, CurrentLocation.Y - fovRadius);
				int endY = Math.Min(World.Height, CurrentLocation.Y + fovRadius + 1);

				// Create a temporary subarea for rendering
				int areaWidth = endX - startX;
				int areaHeight = endY - startY;
				render = new char[areaHeight][];
				for (int row = 0; row < areaHeight; row++)
				{
					render[row] = new char[areaWidth];
					Array.Copy(World.GetRaster()[startY + row], startX, render[row], 0, areaWidth);
				}

				// Adjust offset and locate player in the subarea
				offset = new Point(startX, startY);
				for (int y = 0; y < areaHeight; y++)
				{
					for (int x = 0; x < areaWidth; x++)
					{
						if (render[y][x] == '@')
						{
							playerLocation = new Point(x, y);
							break;
						}
					}
					if (playerLocation.X != -1) break;
				}
			}
			else
			{
				// Use the full raster for smaller maps
				render = Helpers.AsciiHelpers.Copy2DCharArray(World.GetRaster());

				// Here the inner break leaves only the row loop, so if '@' appears on several
				// rows, the one on the lowest row is kept.
				for (int y = 0; y < World.Height; y++)
				{
					for (int x = 0; x < World.Width; x++)
					{
						if (render[y][x] == '@')
						{
							playerLocation = new Point(x, y);
							break;
						}
					}
				}
			}

			// Pathfinding logic
			Point[] path = null;
			// Converts the world position to window coordinates; in the full-map case the offset
			// is zero. For example, (10, 40) with offset (0, 15) becomes (10, 25).
			Point pathStartLocation = new Point(CurrentLocation.X - offset.X, CurrentLocation.Y - offset.Y);

			if (playerLocation.X != -1)
			{
				// Prepare pathfinding map
				render[pathStartLocation.Y][pathStartLocation.X] = ' ';
				render[playerLocation.Y][playerLocation.X] = ' ';

				char[][] barrier_placed = Helpers.AsciiHelpers.Copy2DCharArray(render);

				// Normalises the map for the pathfinder: '.' becomes open space and every wall
				// glyph becomes '▒'. Other glyphs, including entities, pass through unchanged.
				for (int y = 0; y < render.Length; y++)
				{
					for (int x = 0; x < render[0].Length; x++)
					{
						char cell = barrier_placed[y][x];

						if (cell == '.')
						{
							barrier_placed[y][x] = ' ';
						}
						else if ("┌┬┐─│├┼┤└┴┘╔╦╗═║╠╬╣╚╩╝#▓▒[]S!".Contains(cell))
						{
							barrier_placed[y][x] = '▒';
						}
					}
				}

				// Calculate path
				path = PathFinding.GetPath(barrier_placed, pathStartLocation, playerLocation, StepBack.Globals.IntemporalRandom, 69);
			}

			// Movement logic
			if (path != null)
			{
				// A route of three or more points gives a step. path[1] is in window coordinates,
				// and adding the offset maps it back to the world.
				if (path.Length > 2) // If path allows movement
				{
					Point nextStep = path[1];
					Point actualNextStep = new Point(nextStep.X + offset.X, nextStep.Y + offset.Y);

					char nextTile = World.GetRaster()[actualNextStep.Y][actualNextStep.X];
					// The live raster is checked, not the path map, so a wall or entity now in
					// that cell keeps the face in place.
					if (!("┌┬┐─│├┼┤└┴┘╔╦╗═║╠╬╣╚╩╝#▓▒[]S!".Contains(nextTile)) &&
						!("↕↔☺☻ΣαßΓπ".Contains(nextTile))) // Ensure valid movement
					{
						// Restores the glyph it was covering, then remembers the one it is about
						// to cover.
						World.WriteChar(this.Hold, this.CurrentLocation);
						this.Hold = nextTile;
						this.CurrentLocation = actualNextStep;
						World.WriteChar(this.Character, this.CurrentLocation);

					}
				}
				else
				{
					// A route of two points or fewer counts as reaching the player.
					Collision?.Invoke();
				}
			}
			else
			{
				// Alternative movement when no path is available
				Point possibleLocation = this.CurrentLocation;

				// Next(100) yields 0 to 99, so 70 to 99 (30 values) triggers a wander step.
				int randomJump = StepBack.Globals.IntemporalRandom.Next(100);
				if (randomJump > 69) // 30% chance to move alternatively
				{
					var influenceOptions = new List<Point>();

					var currentRaster = World.GetRaster();

					// Candidates must lie strictly inside the edges (X > 0, X < width - 1, and the
					// same for Y), so the outer rows and columns are never entered.
					Point optionPointLeft = new Point(this.CurrentLocation.X - 1, this.CurrentLocation.Y);
					Point optionPointRight = new Point(this.CurrentLocation.X + 1, this.CurrentLocation.Y);
					Point optionPointUp = new Point(this.CurrentLocation.X, this.CurrentLocation.Y - 1);
					Point optionPointDown = new Point(this.CurrentLocation.X, this.CurrentLocation.Y + 1);
					// Same bounds checking
					if (optionPointLeft.X > 0)
					{
						char targetChar = currentRaster[optionPointLeft.Y][optionPointLeft.X];
						if (!("┌┬┐─│├┼┤└┴┘╔╦╗═║╠╬╣╚╩╝#▓▒[]S!".Contains(targetChar)) &&
							 !("↕↔☺☻ΣαßΓπ".Contains(targetChar))) // Ensure valid movement
						{
							influenceOptions.Add(optionPointLeft);
						}
					}
					if (optionPointRight.X < currentRaster[0].Length - 1)
					{
						char targetChar = currentRaster[optionPointRight.Y][optionPointRight.X];
						if (!("┌┬┐─│├┼┤└┴┘╔╦╗═║╠╬╣╚╩╝#▓▒[]S!".Contains(targetChar)) &&
							 !("↕↔☺☻ΣαßΓπ".Contains(targetChar))) // Ensure valid movement
						{
							influenceOptions.Add(optionPointRight);
						}
					}
					if (optionPointUp.Y > 0)
					{
						char targetChar = currentRaster[optionPointUp.Y][optionPointUp.X];
						if (!("┌┬┐─│├┼┤└┴┘╔╦╗═║╠╬╣╚╩╝#▓▒[]S!".Contains(targetChar)) &&
							 !("↕↔☺☻ΣαßΓπ".Contains(targetChar))) // Ensure valid movement
						{
							influenceOptions.Add(optionPointUp);
						}
					}
					if (optionPointDown.Y < currentRaster.Length - 1)
					{
						char targetChar = currentRaster[optionPointDown.Y][optionPointDown.X];
						if (!("┌┬┐─│├┼┤└┴┘╔╦╗═║╠╬╣╚╩╝#▓▒[]S!".Contains(targetChar)) &&
							 !("↕↔☺☻ΣαßΓπ".Contains(targetChar))) // Ensure valid movement
						{
							influenceOptions.Add(optionPointDown);
						}
					}

					if (influenceOptions.Count > 0)
					{
						possibleLocation = influenceOptions.PickOne();
						char nextTile = currentRaster[possibleLocation.Y][possibleLocation.X];

						World.WriteChar(this.Hold, this.CurrentLocation);
						this.Hold = nextTile;
						this.CurrentLocation = possibleLocation;
						World.WriteChar(this.Character, this.CurrentLocation);
					}
				}
			}
		}


		public override NanoEntity Spawn(CharLayer _World, Point _spawnLocation)
		{
			World = _World;
			this.SpawnLocation = _spawnLocation;
			this.CurrentLocation = this.SpawnLocation;

			return this;
		}
	}
}
