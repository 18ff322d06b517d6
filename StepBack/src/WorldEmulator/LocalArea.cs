/*
 * Holds one fixed grid of world entities, 14 rows by 48 columns, together with its element, level,
 * serial and time context. Init must run before the grid is read: it takes a fresh serial and
 * fills every cell with an air or void terrain entity. Clone copies the cells one by one and
 * assigns the other fields as they are.
 */
using StepBack.Game;
using StepBack.Game.Terrain;
using StepBack.Models;

namespace StepBack.WorldEmulator
{
    //Entities within space context

    [Ceras.MemberConfig(Ceras.TargetMember.AllPublic)]
    [Serializable]
    public class LocalArea : ICloneable
    {
        //Location data and serialization
        public long Serial { get; set; }
        //Local space of the area
        public const int localWidth = 48;
        public const int localHeight = 14;
        /// <summary>
        /// Indexed as entities[row][column], that is [lY][lX]; it stays null until Init runs or a
        /// clone of an initialized area sets it.
        /// </summary>
        public WorldEntity[][] entities { get; set; }
        public ProviderFirmwareContext TimeContext { get; set; }

        public object Clone()
        {
            LocalArea n = new LocalArea();
            n.BaseElement = BaseElement;
            n.AreaLevel = AreaLevel;
            n.Serial = Serial;
            n.TimeContext = TimeContext;
            if (this.entities != null)
            {
                n.entities = new WorldEntity[localHeight][];
                for (int ih = 0; ih < localHeight; ih++)
                {
                    // Each source cell is cloned, so every cell must be non-null. The copy keeps
                    // the same serial rather than taking a new one.
                    n.entities[ih] = new WorldEntity[localWidth];
                    for (int iw = 0; iw < localWidth; iw++)
                        n.entities[ih][iw] = (WorldEntity)this.entities[ih][iw].Clone();
                }
            }
            else
                n.entities = null;
            return n;
        }

        /// <summary>
        /// Basic attribute of the area, cannot be changed at runtime
        /// </summary>
        public Element BaseElement { get; set; } = Element.Neutral;
        public int AreaLevel { get; set; } = 0;

        public LocalArea()
        {
        }

        /// <summary>
        /// fillWithAir puts Air in every cell, otherwise Void. Calling it again replaces the whole
        /// grid and the serial.
        /// </summary>
        public void Init(bool fillWithAir)
        {
            Serial = Globals.Ctx.UniqueSerial;
            entities = new WorldEntity[localHeight][];
            for (int i = 0; i < localHeight; i++)
            {
                entities[i] = new WorldEntity[localWidth];
                for (int j = 0; j < localWidth; j++)
                {
                    if (fillWithAir)
                        entities[i][j] = new WorldEntity(TerrainTemplates.Air);
                    else
                        entities[i][j] = new WorldEntity(TerrainTemplates.Void);
                }
            }
        }

        internal void PutEntity(WorldEntity entity, WLoc originalLocation)
        {
            // There is no bounds check, so an lX outside 0..47 or an lY outside 0..13 throws
            // IndexOutOfRangeException.
            entities[originalLocation.lY][originalLocation.lX] = entity;
        }
    }
}
