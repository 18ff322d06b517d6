using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {

        private static void axd(ref RotatingCloudState mca) {
            fillBackground(ref mca);

            // Both angles grow 0.001 radian per call, so rotation speed follows call rate.
            mca.angleX += 0.001;
            mca.angleY += 0.001;

            for(int i = 0; i < mca.points.length; i++) {
                var point = mca.points[i];

                dynamic x = (point[0] * JS.cos(mca.angleY)) - (point[2] * JS.sin(mca.angleY));
                dynamic y = point[1];
                dynamic z = (point[0] * JS.sin(mca.angleY)) + (point[2] * JS.cos(mca.angleY));

                dynamic xr = (x * JS.cos(mca.angleX)) - (z * JS.sin(mca.angleX));
                z = (x * JS.sin(mca.angleX)) + (z * JS.cos(mca.angleX));
                x = xr;
                int fl = 100;
                // Perspective divide with the viewer at z = 4. For example, z = 0 gives scale 25
                // and z = 2 gives 50. At z = 4 or beyond, the scale blows up or flips sign.
                dynamic scale = fl / (4 - z);
                //Normalization of coordinates, center it on screen
                dynamic xq = JS.floor((x * scale) + (mca.canvas.Item1 / 2));
                dynamic yq = JS.floor((y * scale) + (mca.canvas.Item2 / 2));
                // Only pixels inside the canvas reach set_white_pixel, so it never receives negative or
                // out-of-range coordinates.
                if((xq >= 0) && (xq < mca.canvas.Item1) && (yq >= 0) && (yq < mca.canvas.Item2)) {
                    set_white_pixel((int)xq, (int)yq, ref mca);
                }
            }
        }

    }

}
