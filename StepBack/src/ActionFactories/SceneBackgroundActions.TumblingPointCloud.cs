/*
 * Each call advances two rotation angles, rotates every stored point twice in the x-z plane,
 * projects it with perspective around the canvas centre and hands in-bounds results to
 * set_white_pixel.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {

        private static void DrawRotatingPointCloud(ref RotatingCloudState props) {
            fillBackground(ref props);

            // The angles are kept in props, so they keep growing across calls.
            props.angleX += 0.001;
            props.angleY += 0.001;

            for(int i = 0; i < props.points.length; i++) {
                var point = props.points[i];

                dynamic x = (point[0] * JS.cos(props.angleY)) - (point[2] * JS.sin(props.angleY));
                dynamic y = point[1];
                dynamic z = (point[0] * JS.sin(props.angleY)) + (point[2] * JS.cos(props.angleY));

                // xr holds the new x so that the z update below still reads the old x.
                dynamic xr = (x * JS.cos(props.angleX)) - (z * JS.sin(props.angleX));
                z = (x * JS.sin(props.angleX)) + (z * JS.cos(props.angleX));
                x = xr;
                int fl = 100;
                // Perspective factor: z = 0 gives 100 / 4 = 25 and z = 2 gives 50, so larger z
                // spreads points farther from the centre.
                dynamic scale = fl / (4 - z);
                //Normalization of coordinates, center it on screen
                dynamic xq = JS.floor((x * scale) + (props.canvas.Item1 / 2));
                dynamic yq = JS.floor((y * scale) + (props.canvas.Item2 / 2));
                // Only pixels inside the canvas reach set_white_pixel, so it never receives negative or
                // out-of-range coordinates.
                if((xq >= 0) && (xq < props.canvas.Item1) && (yq >= 0) && (yq < props.canvas.Item2)) {
                    set_white_pixel((int)xq, (int)yq, ref props);
                }
            }
        }

    }

}
