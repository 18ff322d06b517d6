/*
 * A short-lived strike to the right, reaching two cells. Spawn stores the glyph it covers, draws
 * '►', attacks immediately and plays a sound. Every Tick repeats the attack; once the tick counter
 * reaches 2, Damage flags it dead and puts the stored glyph back on the grid.
 */
using StepBack.Rendering.Sound;

namespace StepBack.Assets.NanoEntities
{
	public class NanoAttackRight : NanoEntity
	{
		private int tick = 0;
		public override char Hold { get; set; } = ' ';
		public override char Character { get; set; } = '►';
		public override void Damage()
		{
			IsDead = true;
			World.WriteChar((char)Memory, CurrentLocation);
		}

		public override void Tick()
		{
			char[][] render = World.GetRaster();
			NanoAttack.AttackRight(render, this.CurrentLocation);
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
			NanoAttack.AttackRight(render, this.CurrentLocation);

			StepBack.Rendering.Sound.SfxLogic.FireSfx("TunnelRun_Land");

			return this;
		}
	}
}
