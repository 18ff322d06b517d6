/*
 * Provides animated scene backgrounds as properties that each return a delegate taking a
 * ScenePackage. Each delegate adds transparent character layers to the package's raster, builds
 * random starting state, then loops until ActionFactory.CurrentBackground stops matching its own
 * name. Every loop paces itself by polling GameEngine.Frame and sleeping while it has not
 * advanced. The per-frame drawing is handed to a helper: most helpers get a state object passed by
 * ref, while Clouds keeps its state in instance fields and calls step(). The four firmware battle
 * loops also toggle a flag to skip passes.
 */
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using System.Collections.Generic;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        /// <summary>
        /// Builds two lines of four points each; every point has a position scaled to the cw by ch
        /// grid and a velocity made as JS.random() * 2 - 1 per axis. The lines, both layers and the
        /// grid size are bundled into the state handed to CascadeImagePass.
        /// </summary>
        public System.Action<ScenePackage> BG_Battle_FirmwareReasonable
        {
            get => pck =>
            {
                var WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
                WorkLayer.SetTransparent();

                var TopLayer = pck.Raster.AddNewLayer<CharLayer>();
                TopLayer.SetTransparent();

                int cw = 119;
                int ch = 58;

                bool flag = true;

                var lines = new List<object>();

                for (int i = 0; i < 2; i++)
                {
                    var line = new List<dynamic>();
                    for (int u = 0; u < 4; u++)
                    {
                        dynamic obj = new System.Dynamic.ExpandoObject();
                        obj.x = JS.random() * cw;
                        obj.y = JS.random() * ch;
                        obj.dx = JS.random() * 2 - 1;
                        obj.dy = JS.random() * 2 - 1;
                        line.Add(obj);
                    }
                    lines.Add(line);
                }

                string linechars = "█▓▒░";

                int framesToDrawNew = 4;
                var reasonable = new BattleFirmwareReasonableState { TopLayer = TopLayer, WorkLayer = WorkLayer, lines = lines, cw = cw, ch = ch };
                int drawWhen = 0;

                var start = GameEngine.Frame;
                // The name is checked only at the top of each pass, so a background change is
                // noticed on the next pass, at worst one 15 ms sleep later.
                while (ActionFactory.CurrentBackground == "BG_Battle_FirmwareReasonable")
                {
                    // Waiting for the frame to advance ties every later step to engine frames, not
                    // to loop speed.
                    if (GameEngine.Frame == start)
                    {
                        System.Threading.Thread.Sleep(15);
                        continue;
                    }
                    start = GameEngine.Frame;

                    // drawWhen counts every new frame, skipped ones included. Tracing from flag =
                    // true: frames 1 and 3 are processed without drawing, and frame 5 is processed
                    // with drawWhen 5, so the cascade runs. The reset then falls on a processed
                    // frame, so frame 11 is the next one to reach 6 while processed, and later
                    // cascades come every six frames.
                    drawWhen++;
                    flag = !flag;
                    if (flag)
                        continue;

                    // CascadeImagePass runs when drawWhen exceeds 4 and the counter then restarts
                    // at 0, so it fires on the first processed frame after five counted frames.
                    if (drawWhen > framesToDrawNew)
                    {
                        // The state goes by ref, so any field the helper reassigns is still there
                        // on the next call.
                        CascadeImagePass(ref reasonable);
                        drawWhen = 0;
                    }
                }
            };
        }

        /// <summary>
        /// Same layout as the reasonable battle, with a single layer and no precomputed points.
        /// DecayAndDrawWaves gets the layer, the block characters and the grid size through the
        /// state.
        /// </summary>
        public System.Action<ScenePackage> BG_Battle_FirmwareSilly
        {
            get => pck =>
            {
                var WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
                WorkLayer.SetTransparent();

                int cw = 119;
                int ch = 58;

                bool flag = true;

                dynamic linechars = "█▓▒░";
                var silly = new CharLinesState { WorkLayer = WorkLayer, linechars = linechars, cw = cw, ch = ch };

                int framesToDrawNew = 2;
                int drawWhen = 0;

                var start = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_Battle_FirmwareSilly")
                {
                    // drawWhen is raised before the frame check. Tracing the steady state: after a
                    // draw it is 1, and the next pass raises it to 2 without sleeping and only
                    // flips flag back to true. The pass after reaches 3 and sleeps in 5 ms steps
                    // until the frame advances. Then flag flips to false, drawWhen resets to 1 and
                    // the helper runs. That gives about one draw per new frame. A frame that
                    // arrives during the non-sleeping pass is used up by the skip.
                    drawWhen++;
                    if (GameEngine.Frame == start)
                    {
                        if (drawWhen > framesToDrawNew)
                        {
                            System.Threading.Thread.Sleep(5);
                            continue; // Give it a hefty sleep to adjust
                        }
                    }
                    // When no sleep happened, start is set to the same frame again, so the next
                    // pass still sees no advance.
                    start = GameEngine.Frame;

                    flag = !flag;
                    if (flag)
                        continue;

                    // The reset to 1, not 0, lets the very next pass reach 2 and leave one
                    // non-sleeping pass before sleeping starts again.
                    if (drawWhen > framesToDrawNew)
                        drawWhen = 1;

                    DecayAndDrawWaves(ref silly);
                }
            };
        }

        /// <summary>
        /// Seeds 69 pixels, all with direction "left", and hands the list to
        /// AnimateDriftingBackground. The pacing follows the same trace as the silly battle.
        /// </summary>
        public System.Action<ScenePackage> BG_Battle_FirmwareTalkative
        {
            get => pck =>
            {
                var WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
                WorkLayer.SetTransparent();

                int cw = 119;
                int ch = 58;

                bool flag = true;

                dynamic linechars = "█▓▒░";

                List<dynamic> pixels = new();
                // The state holds the same list object as pixels, so adding to pixels below also
                // fills the state.
                var talkative = new BattleFirmwareTalkativeState { WorkLayer = WorkLayer, pixels = pixels };

                for (int i = 0; i < 69; i++)
                {
                    dynamic pixel = new System.Dynamic.ExpandoObject();
                    pixel.x = cw * JS.random();
                    // Floor makes y a whole row index. The literal 58.0 gives the same range as
                    // ch.
                    pixel.y = System.Math.Floor(JS.random() * 58.0);
                    pixel.direction = "left";
                    pixels.Add(pixel);
                }

                var framesToDrawNew = 2;
                var drawWhen = 0;

                var start = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_Battle_FirmwareTalkative")
                {
                    drawWhen++;
                    if (GameEngine.Frame == start)
                    {
                        if (drawWhen > framesToDrawNew)
                        {
                            System.Threading.Thread.Sleep(5);
                            continue; // Give it a hefty sleep to adjust
                        }
                    }
                    start = GameEngine.Frame;

                    flag = !flag;
                    if (flag)
                        continue;

                    if (drawWhen > framesToDrawNew)
                        drawWhen = 1;

                    AnimateDriftingBackground(ref talkative);
                }
            };
        }

        /// <summary>
        /// Seeds 250 points with x, y and z each made as 4 * JS.random() - 2. The same list is
        /// shared with the state that updateStaticRandom works on. The pacing matches the silly
        /// battle.
        /// </summary>
        public System.Action<ScenePackage> BG_Battle_FirmwareUnlucky
        {
            get => pck =>
            {
                var WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
                WorkLayer.SetTransparent();

                int cw = 119;
                int ch = 58;

                bool flag = true;

                dynamic linechars = "█▓▒░";

                // The rotation angle starts at 0; updateStaticRandom advances the copy held in the
                // state.
                double angle = 0.0;

                List<dynamic> points = new();
                var unlucky = new BattleFirmwareUnluckyState { WorkLayer = WorkLayer, points = points, angle = angle };

                for (int i = 0; i < 250; i++)
                {
                    dynamic point = new System.Dynamic.ExpandoObject();
                    point.x = 4.0 * JS.random() - 2.0;
                    point.y = 4.0 * JS.random() - 2.0;
                    point.z = 4.0 * JS.random() - 2.0;
                    points.Add(point);
                }

                var framesToDrawNew = 2;
                var drawWhen = 0;

                var start = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_Battle_FirmwareUnlucky")
                {
                    drawWhen++;
                    if (GameEngine.Frame == start)
                    {
                        if (drawWhen > framesToDrawNew)
                        {
                            System.Threading.Thread.Sleep(5);
                            continue; // Give it a hefty sleep to adjust
                        }
                    }
                    start = GameEngine.Frame;

                    flag = !flag;
                    if (flag)
                        continue;

                    if (drawWhen > framesToDrawNew)
                        drawWhen = 1;

                    updateStaticRandom(ref unlucky);
                }
            };
        }

        /// <summary>
        /// Starts three specks at random raster positions, each '▓' with a life of 20, and writes
        /// them at once. Each pass may add a speck and then steps every speck through a fading
        /// character sequence. There is no flag toggle, and framesToDrawNew is 4: after the reset
        /// to 1, passes at drawWhen 2, 3 and 4 run without waiting. Only the pass at 5 sleeps, so
        /// up to four passes can run per frame.
        /// </summary>
        public System.Action<ScenePackage> BG_Event_Unstable
        {
            get => pck =>
            {
                var WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
                WorkLayer.SetTransparent();

                int pointCount = 3;
                int pointLife = 20;

                var pointWatch = new List<MutableCharWatch>();
                for(int u = 0; u < pointCount; u++)
                {
                    // Next(Width) gives a column from 0 to Width - 1, and the row is chosen the
                    // same way, so seeds always lie inside the raster.
                    int x = Globals.IntemporalRandom.Next(pck.Raster.Width);
                    int y = Globals.IntemporalRandom.Next(pck.Raster.Height);
                    var point = new System.Drawing.Point(x, y);
                    pointWatch.Add(new MutableCharWatch(point, '▓', pointLife));
                }

                foreach(var point in pointWatch)
                {
                    WorkLayer.WriteChar(point.c, point.p);
                }

                var framesToDrawNew = 4;
                var drawWhen = 0;

                var unstable = new EventUnstableState { pck = pck, pointWatch = pointWatch, WorkLayer = WorkLayer };
                var start = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_Event_Unstable")
                {
                    drawWhen++;
                    if (GameEngine.Frame == start)
                    {
                        if (drawWhen > framesToDrawNew)
                        {
                            System.Threading.Thread.Sleep(5);
                            continue; // Give it a hefty sleep to adjust
                        }
                    }
                    start = GameEngine.Frame;

                    if (drawWhen > framesToDrawNew)
                        drawWhen = 1;

                    // Next(100) yields 0 to 99, so c > 90 keeps 91 to 99: a 9 in 100 chance of a
                    // new speck per pass.
                    int c = Globals.IntemporalRandom.Next(100);
                    if(c > 90)
                    {
                        int x = Globals.IntemporalRandom.Next(pck.Raster.Width);
                        int y = Globals.IntemporalRandom.Next(pck.Raster.Height);
                        var point = new System.Drawing.Point(x, y);
                        pointWatch.Add(new MutableCharWatch(point, '▓', pointLife));
                    }

                    // Enumerating a snapshot lets Remove change pointWatch inside the loop without
                    // breaking enumeration.
                    foreach(var point in pointWatch.ToArray())
                    {
                        // A speck whose life has fallen below 1 is dropped without being written
                        // again, so its last character stays on the layer.
                        if (point.life < 1)
                        {
                            pointWatch.Remove(point);
                            continue;
                        }

                        // A '▓' speck stays until it wins a 19 in 100 roll (81 to 99). After that
                        // it moves one step per pass: '▒', then '░', then '¶'. Any other character
                        // reaches default, whose continue skips the write.
                        switch (point.c)
                        {
                            case '▓':
                                c = Globals.IntemporalRandom.Next(100);
                                if(c > 80)
                                {
                                    // BulletStep receives the ▓ character and the speck's current
                                    // life just before the character changes to ▒.
                                    BulletStep(point, '▓', point.life, WorkLayer.GetRaster(), ref unstable);
                                    point.c = '▒';
                                }

                                break;
                            case '▒':
                                point.c = '░';
                                break;
                            case '░':
                                point.c = '¶';
                                break;
                            default:
                                continue;
                        }

                        // Each speck is rewritten every pass, including a '▓' that did not change.
                        WorkLayer.WriteChar(point.c, point.p);
                        // The '¶' is written before removal, so it stays on the layer and is never
                        // cleared here.
                        if(point.c == '¶')
                            pointWatch.Remove(point);
                    }
                }
            };
        }

        /// <summary>
        /// Seeds 200 particles at random canvas positions. Each new frame, Update advances them
        /// through the bundled state and the canvas is flushed to the work layer.
        /// </summary>
        public System.Action<ScenePackage> BG_JsPort_LineGravity
        {
            get => pck =>
            {
                var WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
                WorkLayer.SetTransparent();

                int cw = 119;
                int ch = 58;
                // The tuple is (width, height). Item1 and Item2 scale the particle positions
                // below.
                var canvas = (cw, ch);
                var ctx = new Canvas(cw, ch, "black");

                var particles = JS.Array();
                for (var i = 0; i < 200; i++)
                {
                    particles.push(LineGravityParticle((JS.random() * canvas.Item1), (JS.random() * canvas.Item2)));
                }

                int r = 0;

                bool dir = true;

                var scene = new BackgroundState { ctx = ctx, canvas = canvas, particles = particles };
                var start = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_JsPort_LineGravity")
                {
                    if (GameEngine.Frame == start)
                    {
                        System.Threading.Thread.Sleep(15);
                        continue;
                    }
                    start = GameEngine.Frame;

                    r++;

                    Update(ref scene);

                    // Flushing comes after Update, so the layer shows the state as of this frame.
                    ctx.flush(WorkLayer, false);
                }
            };
        }

        /// <summary>
        /// Seeds 100 particles from createParticle. This variant calls step() with no arguments
        /// once per new frame and then flushes the canvas.
        /// </summary>
        public System.Action<ScenePackage> BG_JsPort_Clouds
        {
            get => pck =>
            {
                var WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
                WorkLayer.SetTransparent();

                int cw = 119;
                int ch = 58;
                var canvas = (cw, ch);
                var ctx = new Canvas(cw, ch, "black");

                var particles = JS.Array();
                for (var i = 0; i < 100; i++)
                {
                    particles.push(createParticle((JS.random() * canvas.Item1), (JS.random() * canvas.Item2)));
                }

                int r = 0;

                bool dir = true;

                // step() has no parameters, so the canvas, size and particles must be in these
                // instance fields before the loop starts.
                this.ctx = ctx;
                this.canvas = canvas;
                this.particles = particles;
                var start = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_JsPort_Clouds")
                {
                    if (GameEngine.Frame == start)
                    {
                        System.Threading.Thread.Sleep(15);
                        continue;
                    }
                    start = GameEngine.Frame;

                    r++;

                    step();

                    ctx.flush(WorkLayer, false);
                }
            };
        }
        
        /// <summary>
        /// The particle array starts empty, so any snow must come from animateParticles, which gets
        /// the canvas, context and array through snowField by ref.
        /// </summary>
        public System.Action<ScenePackage> BG_JsPort_Snow
        {
            get => pck =>
            {
                var WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
                WorkLayer.SetTransparent();

                int cw = 119;
                int ch = 58;
                var canvas = (cw, ch);
                var ctx = new Canvas(cw, ch, "black");

                var particles = JS.Array();

                int r = 0;

                bool dir = true;

                var snowField = new ParticleField { canvas = canvas, ctx = ctx, particles = particles };
                var start = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_JsPort_Snow")
                {
                    if (GameEngine.Frame == start)
                    {
                        System.Threading.Thread.Sleep(15);
                        continue;
                    }
                    start = GameEngine.Frame;

                    r++;

                    // Running before the flush means the work layer gets the field as updated for
                    // this frame.
                    animateParticles(ref snowField);

                    ctx.flush(WorkLayer, false);
                }
            };
        }
    }
}
