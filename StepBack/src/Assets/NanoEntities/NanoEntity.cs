/*
 * Base type for the grid enemies and effects. Each subclass holds a position on a CharLayer, draws
 * itself there, and implements Spawn, Tick and Damage. Static lists hold the live entities and
 * those waiting to join. SpawnIfNeeded turns a map glyph into a new entity, and FindEntity maps a
 * grid point back to its entity for attacks and blasts.
 */
using StepBack.Assets.Microprograms.Interaction;
using StepBack.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace StepBack.Assets.NanoEntities
{
	public abstract class NanoEntity
	{
		public static List<NanoEntity> Entities = new List<NanoEntity>();
		public static List<NanoEntity> EntitiesToSpawn = new List<NanoEntity>();

		public Point SpawnLocation { get; set; } = new Point(0, 0);
		public Point CurrentLocation { get; set; } = new Point(0, 0);
		/// <summary>
		/// Holds the glyph a subclass covered when it spawned. Attack effects store a char here and
		/// cast it back in Damage.
		/// </summary>
		public object Memory { get; set; } = null;

		public abstract char Character { get; set; }
		public abstract char Hold { get; set; }

		public StepBack.Rendering.CharLayer World { get; set; } = null;
		public Action Collision { get; set; } = null;

		public bool IsDead { get; internal set; } = false;

		protected NanoEntity()
		{
			
		}

		public abstract void Tick();
		public abstract void Damage();
		public abstract NanoEntity Spawn(StepBack.Rendering.CharLayer _World, Point _spawnLocation);

		public void Kill()
		{
			this.IsDead = true;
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



		/// <summary>
		/// Only the four listed glyphs create an entity; any other character yields null. The
		/// optional action is stored as Collision before Spawn runs.
		/// </summary>
		public static NanoEntity SpawnIfNeeded(StepBack.Rendering.CharLayer _World, Point _spawnLocation, char _Character, Action _BadCollision = null)
		{
			switch (_Character)
			{
				case '☺': return new NanoFace() { Collision = _BadCollision }.Spawn(_World, _spawnLocation);
				case '↔': return new NanoHorizontalMover() { Collision = _BadCollision }.Spawn(_World, _spawnLocation);
				case '↕': return new NanoVerticalMover() { Collision = _BadCollision }.Spawn(_World, _spawnLocation);
				case 'Σ': return new NanoBomber() { Collision = _BadCollision }.Spawn(_World, _spawnLocation);
			}
			return null;
		}

		public static NanoEntity FindEntity(int x, int y)
		{
			return FindEntity(new Point(x, y));
		}

		/// <summary>
		/// Linear scan that returns the first entity at that point, or null. Nothing here skips
		/// entities with IsDead set.
		/// </summary>
		public static NanoEntity FindEntity(Point TargetLocation)
		{
			foreach (var nanoEntity in Entities)
			{
				if (nanoEntity.CurrentLocation == TargetLocation)
				{
					return nanoEntity;
				}
			}
			return null;
		}
	}
}
