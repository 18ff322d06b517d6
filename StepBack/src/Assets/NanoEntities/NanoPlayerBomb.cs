/*
 * A timed bomb the player drops. Spawn saves the covered glyph, draws '○' and plays a sound, and
 * the fifth Tick calls Damage, which detonates it. BombExplode walks a 5 by 3 block centred on the
 * bomb. For each cell it hits the player through Collision, damages entities, or turns breakable
 * blocks into '░'.
 */
using StepBack.Rendering.Sound;
using System.Collections.Generic;
using System.Drawing;

namespace StepBack.Assets.NanoEntities
{
	public class NanoPlayerBomb : NanoEntity
	{
		private int tick = 0;
		public override char Hold { get; set; } = ' ';
		public override char Character { get; set; } = '○';

		public override void Damage()
		{
			IsDead = true;
			char[][] render = World.GetRaster();
			BombExplode(render, this.CurrentLocation);
		}

		public override void Tick()
		{
			if (++tick == 5)
				this.Damage();
		}

		public override NanoEntity Spawn(StepBack.Rendering.CharLayer _World, System.Drawing.Point _spawnLocation)
		{
			this.World = _World;
			this.SpawnLocation = _spawnLocation;
			this.CurrentLocation = this.SpawnLocation;

			var render = this.World.GetRaster();
			this.Memory = render[this.CurrentLocation.Y][this.CurrentLocation.X];
			render[this.CurrentLocation.Y][this.CurrentLocation.X] = this.Character;

			StepBack.Rendering.Sound.SfxLogic.FireSfx("VRUN_DamageRespawn");

			return this;
		}

		/// <summary>
		/// Offsets cover X - 2 to X + 2 and Y - 1 to Y + 1: fifteen cells, including the bomb's
		/// own.
		/// </summary>
		private void BombExplode(char[][] render, System.Drawing.Point currentLocation)
		{
			List<System.Drawing.Point> blastZone = new List<System.Drawing.Point>()
		{
		new Point( currentLocation.X - 2, currentLocation.Y - 1 ),
		new Point( currentLocation.X - 1, currentLocation.Y - 1 ),
		new Point( currentLocation.X, currentLocation.Y - 1 ),
		new Point( currentLocation.X + 1, currentLocation.Y - 1 ),
		new Point( currentLocation.X + 2, currentLocation.Y - 1 ),
		new Point( currentLocation.X - 2, currentLocation.Y ),
		new Point( currentLocation.X - 1, currentLocation.Y ),
		new Point( currentLocation.X, currentLocation.Y ),
		new Point( currentLocation.X + 1, currentLocation.Y ),
		new Point( currentLocation.X + 2, currentLocation.Y ),
		new Point( currentLocation.X - 2, currentLocation.Y + 1 ),
		new Point( currentLocation.X - 1, currentLocation.Y + 1 ),
		new Point( currentLocation.X, currentLocation.Y + 1 ),
		new Point( currentLocation.X + 1, currentLocation.Y + 1 ),
		new Point( currentLocation.X + 2, currentLocation.Y + 1 )
		};

			foreach (var target in blastZone)
			{
				// Check Bounds
				if (target.X < 0 || target.X > render[0].Length - 1 ||
					target.Y < 0 || target.Y > render.Length - 1)
				{
					continue;
				}
				// Branches are tried in order and the first match wins. A blank cell matches none
				// of them and is left alone.
				var targetChar = render[target.Y][target.X];
				if (targetChar == '@')
				{
					// Player
					Collision?.Invoke();
				}
				else if ("*+$%.░♦♥♣♠§♫ⁿ°".Contains(targetChar))
				{
					// Debris and pickup glyphs are left as they are; this test runs before the
					// entity and block tests.
					continue;
				}
				else if ("↕↔☺☻ΣαßΓπ".Contains(targetChar))
				{
					// Entity
					var otherEntity = NanoEntity.FindEntity(target);
					if (otherEntity != null)
					{
						otherEntity.Damage();
					}
				}
				else if ("▓".Contains(targetChar))
				{
					// For '▓' only, ' ' is also written at the same point in GlyphMachine RAM
					// under the current sub-world name.
					render[target.Y][target.X] = '░';
					var ijkMP = Assets.Microprograms.Interaction.MP_CavernRun.latestInstance;
					if (ijkMP != null)
					{
						var subContext = ijkMP.ocx.ctx_Payload as Assets.Microprograms.Interaction.SubWorldContext;
						var currentCDName = subContext?.GetCurrentFullName();

						StepBack.Rendering.GlyphMachine.WriteCharToRAM(currentCDName, ' ', target);

					}
				}
				else if ("▒▓[]○".Contains(targetChar))
				{
					// '▓' was already taken by the branch above, so this branch changes '▒', '[',
					// ']' and '○' to '░'. The bomb's own cell becomes '░' if it still shows '○'.
					render[target.Y][target.X] = '░';
				}
				else if ("┌┬┐─│├┼┤└┴┘╔╦╗═║╠╬╣╚╩╝#▓▒[]S!".Contains(targetChar) ||
						"*+$%.░♦♥♣♠§♫ⁿ°".Contains(targetChar) ||
						"▲▼►◄¢ù¥₧".Contains(targetChar) ||
						"⌂☼".Contains(targetChar) )
				{
					// Wall
					if ("/\\-".Contains(targetChar))
						continue;

					if (targetChar == ' ')
						render[target.Y][target.X] = '░';
				}
			}

			// The sound plays once per explosion, after every cell has been handled.
			StepBack.Rendering.Sound.SfxLogic.FireSfx("PunchBlock");
		}
	}
}
