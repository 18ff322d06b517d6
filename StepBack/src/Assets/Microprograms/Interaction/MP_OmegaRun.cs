using StepBack.ActionFactories;
using StepBack.Rendering;
using StepBack.WorldEmulator;

namespace StepBack.Assets.Microprograms.Interaction
{
    /// <summary>
    /// A MP_MegaRun level with shots: the particles (bullets, blasts) move in the level and are
    /// drawn through the camera. The camera is the MP_MegaRun window, boxSizeX by boxSizeY,
    /// centred on the character and kept inside the level; backgrounds read it.
    /// </summary>
    public class MP_OmegaRun : MP_MegaRun
    {
        public int virtualBoxSizeX => virtualWorkLayer?.Width ?? 0;
        public int virtualBoxSizeY => virtualWorkLayer?.Height ?? 0;

        /// <summary>
        /// Enemies live in the level layer.
        /// </summary>
        public CharLayer enemyLayer => virtualWorkLayer;

        public double camX => Camera(RunnerCommon.getCurrentPos(this, inDash ? '‼' : '@').X, boxSizeX, virtualBoxSizeX);
        public double camY => Camera(RunnerCommon.getCurrentPos(this, inDash ? '‼' : '@').Y, boxSizeY, virtualBoxSizeY);

        private static int Camera(int pos, int box, int level)
        {
            if (pos - box / 2 < 0) return 0;
            if (pos + (box - box / 2) > level - 1) return level - box;
            return pos - box / 2;
        }

        public override char[][] ProcessFrame(OperationContext _ocx, ScenePackage pck)
        {
            var frame = base.ProcessFrame(_ocx, pck);
            if (!isExecuting || virtualWorkLayer == null) return frame;
            ParticleSystem.Tick(virtualWorkLayer);
            ParticleSystem.Render(WorkLayer, (int)camX, (int)camY, boxSizeX, boxSizeY);
            return WorkLayer.GetRaster();
        }
    }
}
