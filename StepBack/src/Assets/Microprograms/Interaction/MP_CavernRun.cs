using System.Linq;
using StepBack.ActionFactories;
using StepBack.Assets.NanoEntities;
using StepBack.WorldEmulator;

namespace StepBack.Assets.Microprograms.Interaction
{
    /// <summary>
    /// The cavern room runner that CavernWorkFlow starts by name: a MP_TunnelRun whose rooms hold
    /// enemies. Each enemy glyph of a room becomes a NanoEntity when the room is entered; they move
    /// every frame, and one that reaches the character ends the run as a crash.
    /// </summary>
    public class MP_CavernRun : MP_TunnelRun
    {
        /// <summary>
        /// The run that started last, read by the enemies.
        /// </summary>
        public static MP_CavernRun latestInstance = null;
        private string spawnedRoom = null;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            latestInstance = this;
            base.Init(_ocx, pck);
        }

        public override char[][] ProcessFrame(OperationContext _ocx, ScenePackage pck)
        {
            var frame = base.ProcessFrame(_ocx, pck);
            if (!isExecuting) return frame;

            string room = (ocx.ctx_Payload as SubWorldContext)?.GetCurrentFullName();
            if (room != spawnedRoom)
            {
                spawnedRoom = room;
                NanoEntity.Entities.Clear();
                NanoEntity.EntitiesToSpawn.Clear();
                var cells = WorkLayer.GetRaster();
                for (int y = 0; y < cells.Length; y++)
                    for (int x = 0; x < cells[y].Length; x++)
                    {
                        var enemy = NanoEntity.SpawnIfNeeded(WorkLayer, new System.Drawing.Point(x, y), cells[y][x], Crash);
                        if (enemy != null) NanoEntity.Entities.Add(enemy);
                    }
            }
            foreach (var enemy in NanoEntity.Entities.Where(it => !it.IsDead)) enemy.Tick();
            NanoEntity.Entities.AddRange(NanoEntity.EntitiesToSpawn);
            NanoEntity.EntitiesToSpawn.Clear();
            return WorkLayer.GetRaster();
        }

        private void Crash()
        {
            if (ocx.ctx_ExecutionContext.result != null) return;
            Rendering.Sound.SfxLogic.FireSfx("TunnelRun_Die");
            ocx.ctx_ExecutionContext.result = (int)RunnerState.Crashed;
        }
    }
}
