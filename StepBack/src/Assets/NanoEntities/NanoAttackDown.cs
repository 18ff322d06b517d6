/*
 * A short-lived downward strike. Spawn saves the glyph under it in Memory, draws '▼', strikes at
 * once and plays a sound. Each Tick strikes again, and the second Tick calls Damage, which marks
 * it dead and writes the saved glyph back. It therefore hits three times in all.
 */
using StepBack.Rendering.Sound;

namespace StepBack.Assets.NanoEntities
{
	public class NanoAttackDown : NanoEntity
	{
		private int tick = 0;
		public override char Hold { get; set; } = ' ';
		public override char Character { get; set; } = '▼';

		public override void Damage()
		{
			this.IsDead = true;
			World.WriteChar((char)Memory, CurrentLocation);
		}

		public override void Tick()
		{
			char[][] render = World.GetRaster();
			NanoAttack.AttackDown(render, this.CurrentLocation);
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
			NanoAttack.AttackDown(render, this.CurrentLocation);

			StepBack.Rendering.Sound.SfxLogic.FireSfx("TunnelRun_Land");


			return this;
		}
	}
}
