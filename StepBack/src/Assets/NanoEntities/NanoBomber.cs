/*
 * An enemy that tracks the player '@' but does not walk the route. Each Tick it finds the player
 * in the full raster or, under MP_OmegaRun, in a window around itself, and asks PathFinding for a
 * route. When far away it redraws itself as a random glyph, sometimes wandering to a free
 * neighbour. At middle range it calls Damage, which kills it and leaves a NanoEnemyBomb in its
 * place. Close in, it invokes Collision.
 */
using StepBack.Assets.Microprograms.Interaction;
using StepBack.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using StepBack.Rendering.Sound;


namespace StepBack.Assets.NanoEntities
{
	public class NanoBomber : NanoEntity
	{
		public override char Hold { get; set; } = ' ';
		public override char Character { get; set; } = 'Σ';

		/// <summary>
		/// Does not redraw its own cell. The new bomb is spawned at the same point and queued in
		/// EntitiesToSpawn rather than added to Entities. The spawn point is then blanked in
		/// GlyphMachine RAM, as in NanoFace.
		/// </summary>
		public override void Damage()
		{
			this.IsDead = true;
			StepBack.Rendering.Sound.SfxLogic.FireSfx("TunnelRun_Die");

			var newBomb = new NanoEnemyBomb().Spawn(World, this.CurrentLocation);
			NanoEntity.EntitiesToSpawn.Add(newBomb);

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
				// Same clamped window as NanoFace: radius 25 gives at most 51 by 51 cells, and
				// offset records the window's top-left corner in world coordinates.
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

				// The inner break ends only the row scan, so the lowest row holding '@' wins.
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
			Point pathStartLocation = new Point(CurrentLocation.X - offset.X, CurrentLocation.Y - offset.Y);

			// With no '@' in view the path stays null, and the bomber does nothing this tick.
			if (playerLocation.X != -1)
			{
				// Prepare pathfinding map
				char[][] barrier_placed = Helpers.AsciiHelpers.Copy2DCharArray(render);

				// Only the two endpoints are opened. No wall normalisation is done here, and the
				// last GetPath argument is 0 rather than NanoFace's 69.
				barrier_placed[pathStartLocation.Y][pathStartLocation.X] = ' ';
				barrier_placed[playerLocation.Y][playerLocation.X] = ' ';

				// Calculate path
				path = PathFinding.GetPath(barrier_placed, pathStartLocation, playerLocation, StepBack.Globals.IntemporalRandom, 0);
			}

			// Movement logic
			if (path != null)
			{
				// Thresholds on route length: over 6 it keeps roaming, 5 or 6 it self-destructs
				// into a bomb, and 4 or fewer it triggers Collision.
				if (path.Length > 6) // If path allows movement
				{
					// Blanks its cell first. If a wander step follows, Hold is written to the old
					// cell instead, overwriting this blank.
					World.WriteChar(' ', this.CurrentLocation);

					Point possibleLocation = this.CurrentLocation;

					int randomJump = StepBack.Globals.IntemporalRandom.Next(100);
					// Next(100) gives 0 to 99, so values 70 to 99 (30 of 100) try a step.
					if (randomJump > 69) // 30% chance to move alternatively
					{
						var influenceOptions = new List<Point>();

						var currentRaster = World.GetRaster();

						Point optionPointLeft = new Point(this.CurrentLocation.X - 1, this.CurrentLocation.Y);
						Point optionPointRight = new Point(this.CurrentLocation.X + 1, this.CurrentLocation.Y);
						Point optionPointUp = new Point(this.CurrentLocation.X, this.CurrentLocation.Y - 1);
						// Neighbours must stay off the outer rows and columns and must not hold a
						// wall or entity glyph; PickOne then chooses among those left.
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
						}
					}
					// Whether or not it moved, its cell shows one of five glyphs, all in the
					// entity set, so attacks and blasts can find it through FindEntity.
					World.WriteChar("ΣαßΓπ".PickOne(), this.CurrentLocation);
				}
				else if (path.Length > 4)
				{
					this.Damage();
				}
				else
				{
					Collision?.Invoke();
				}
			}
		}


		public override NanoEntity Spawn(StepBack.Rendering.CharLayer _World, Point _spawnLocation)
		{
			World = _World;
			this.SpawnLocation = _spawnLocation;
			this.CurrentLocation = this.SpawnLocation;

			return this;
		}
	}
}
