/*
 * Composites a stack of layers into one character grid. Layers join through AddNewLayer or
 * RegisterLayer and are drawn in insertion order, so later layers cover earlier ones except where
 * a layer holds '¶'. A Raster is itself IRasterizable, so it can be nested as a layer whose size
 * follows its parent.
 */
using System.Collections.Generic;
using System.Drawing;
using StepBack.Helpers;

namespace StepBack.Rendering
{
    public class Raster : IRasterizable
    {
        /// <summary>
        /// When attached to a parent, the raster takes the parent's size. Otherwise it uses the
        /// size given to the constructor, which is 0 for the parameterless one.
        /// </summary>
        public virtual int Width => Parent?.Width ?? _width;

        public virtual int Height => Parent?.Height ?? _height;

        private List<IRasterizable> layers = new();

        private int _width;

        private int _height;

        public Raster Parent { get; set; } = null;

        /// <summary>
        /// T needs a public parameterless constructor. Init runs before the layer is added, so a
        /// CharLayer gets a grid sized to this raster straight away.
        /// </summary>
        public T AddNewLayer<T>()
        {
            var type = typeof(T);
            T newLayer = (T)System.Activator.CreateInstance(type);
            if (newLayer is not IRasterizable rast) throw new System.Exception("This type does not implement the IRasterizable interface");
            rast.Init(this);
            layers.Add(rast);
            return newLayer;
        }

        public void ClearLayers()
        {
            layers.Clear();
        }

        public bool IsInbound(Point p) => AsciiHelpers.IsInbound(Width, Height, p.X, p.Y);
        public bool IsInbound(int x, int y) => AsciiHelpers.IsInbound(Width,Height, x, y);


        private bool transparent = false;
        public bool forcedPassthrough { get; set; } = false;

        public void SetTransparent()
        {
            transparent = true;
        }

        public void UnsetTransparent()
        {
            transparent = false;
        }

		public bool IsHidden { get; set; } = false;

		public Raster()
        {

        }

        internal List<IRasterizable> GetLayers()
        {
            return layers;
        }

        public Raster(int width, int height)
        {
            _width = width;
            _height = height;
        }

        public virtual void Init(Raster raster)
        {
            Parent = raster;
        }

        public string GetRasterSquare() => AsciiHelpers.GetSquare(GetRaster());

        /// <summary>
        /// Starts from a background of '¶' when transparent and a space otherwise, then copies
        /// every non-'¶' cell of each visible layer over it.
        /// </summary>
        public char[][] GetRaster()
        {
            char[][] cDat;

            // With forcedPassthrough the background is the '的' sentinel. The final pass turns it
            // into '¶', so cells that no layer covered come out see-through whatever transparent
            // says.
            if (forcedPassthrough)
            {
                cDat = AsciiHelpers.GetFilled2dCharArray(Width, Height, '的');
            }
            else
            {
                cDat = AsciiHelpers.GetFilled2dCharArray(Width, Height, transparent ? '¶' : ' ');
            }
            for (int i = 0; i < layers.Count; i++)
            {
                var iRaster = layers[i];
                if (iRaster?.IsHidden is true) continue;
                var lCdat = iRaster?.GetRaster(); // should NOT be recursive
                // A layer that returns null is asked once more after a 666 ms sleep. If it is
                // still null, that layer is skipped.
                if (lCdat is null)
                {
                    System.Threading.Thread.Sleep(666);
                    lCdat = iRaster?.GetRaster();
                    if (lCdat is null) continue;
                }
                // Reads exactly Width by Height cells from each layer, so every layer's grid must
                // be at least that large.
                for (int y = 0; y < Height; y++)
                {
                    for (int x = 0; x < Width; x++)
                    {
                        var ch = lCdat[y][x];

                        if (ch != '¶')
                        {
                            cDat[y][x] = ch;
                        }
                    }
                }

            }

            if (forcedPassthrough)
            {
                for (int _y = 0; _y < Height; _y++)
                {
                    for (int _x = 0; _x < Width; _x++)
                    {
                        var _ch = cDat[_y][_x];

                        if (_ch == '的')
                        {
                            cDat[_y][_x] = '¶';
                        }
                    }
                }
            }

            return cDat;
        }

        internal void RegisterLayer(IRasterizable layer)
        {
            layers.Add(layer);
        }
    }
}
