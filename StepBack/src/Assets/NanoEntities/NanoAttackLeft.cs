/*
 * A short-lived strike to the left, reaching two cells. Spawn keeps the covered glyph in Memory,
 * draws '◄', attacks and plays a sound. Tick attacks again and, on its second call, Damage sets
 * IsDead and restores the covered glyph, giving three strikes before it vanishes.
 */
using StepBack.Rendering.Sound;

namespace StepBack.Assets.NanoEntities
{
	public class NanoAttackLeft : NanoEntity
	{
		private int tick = 0;
		public override char Hold { get; set; } = ' ';
		public override char Character { get; set; } = '◄';

		public override void Damage()
		{
			IsDead = true;
			World.WriteChar((char)Memory, CurrentLocation);
		}

		public override void Tick()
		{
			char[][] render = World.GetRaster();
			NanoAttack.AttackLeft(render, this.CurrentLocation);
			if (++tick == 2)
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
			NanoAttack.AttackLeft(render, this.CurrentLocation);

			StepBack.Rendering.Sound.SfxLogic.FireSfx("TunnelRun_Land");

			return this;
		}
	}
}
