/*
 * A sized, hideable element that returns a char raster and is tied to a Raster by Init.
 */
namespace StepBack.Rendering
{
    public interface IRasterizable
    {
        int Width { get; }
        int Height { get; }
        bool IsHidden { get; set; }
        char[][] GetRaster();
        void Init(Raster raster);
    }
}
