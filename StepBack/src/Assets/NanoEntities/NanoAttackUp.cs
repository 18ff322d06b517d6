/*
 * A short-lived upward strike, reaching one row. Spawn records the glyph underneath in Memory,
 * draws '▲', attacks and plays a sound. Tick attacks again each call, and the second Tick ends it
 * through Damage, which sets IsDead and writes the recorded glyph back to its cell.
 */
using StepBack.Rendering.Sound;

namespace StepBack.Assets.NanoEntities
{
	public class NanoAttackUp : NanoEntity
	{
		private int tick = 0;
		public override char Hold { get; set; } = ' ';
		public override char Character { get; set; } = '▲';

		public override void Damage()
		{
			IsDead = true;
			World.WriteChar((char)Memory, CurrentLocation);
		}

		public override void Tick()
		{
			char[][] render = World.GetRaster();
			NanoAttack.AttackUp(render, this.CurrentLocation);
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
			NanoAttack.AttackUp(render, this.CurrentLocation);

			StepBack.Rendering.Sound.SfxLogic.FireSfx("TunnelRun_Land");


			return this;
		}
	}
}
