/*
 * Runs a timed bonus mini-game on a 36 by 18 grid that wraps at its edges, in the style of a
 * light-cycle game: a keyboard-steered player and three computer players each leave a fixed-length
 * trail, and running into any trail is fatal. The host calls Init once, then ProcessFrame every
 * frame; ProcessFrame shows a logo, then steps a Ready, Playing, GameOver or Victory state
 * machine, advancing the game every third frame, redrawing with DrawGame and reading keys through
 * SendKey. Picking up the collectible lengthens the trail, and the human earns spoils for it. The
 * spoils are handed back by writing executionContext.result, which makes the next ProcessFrame
 * call ProcessResult, or by calling ProcessResult directly when there is no execution context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StepBack.Game;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.Rendering.Midi;
using StepBack.Models;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
    public class MP_BonusElectron : Microprogram
    {
        /// <summary>
        /// Grid cell value. Being a struct, it compares by X and Y in List.Contains and equality
        /// checks.
        /// </summary>
        private struct EPoint
        {
            public int X;
            public int Y;
            public EPoint(int x, int y) { X = x; Y = y; }
        }

        /// <summary>
        /// One snake. Trail is ordered oldest cell first, and its last entry is always the current
        /// head cell.
        /// </summary>
        private class ElectronPlayer
        {
            public int X;
            public int Y;
            public int DX;
            public int DY;
            public List<EPoint> Trail = new List<EPoint>();
            public int MaxTrailLength;
            public bool IsDead;
            public bool IsAI;
            public ConsoleColor Color;
            public char HeadChar;
            public char TrailChar;

            /// <summary>
            /// The trail starts with just the spawn cell and grows by one cell per move until it
            /// reaches MaxTrailLength.
            /// </summary>
            public ElectronPlayer(int x, int y, int dx, int dy, bool isAI, ConsoleColor color, char head, char trail)
            {
                X = x; Y = y; DX = dx; DY = dy;
                IsAI = isAI;
                Color = color;
                HeadChar = head;
                TrailChar = trail;
                MaxTrailLength = MP_BonusElectron.InitialTrailLength;
                IsDead = false;
                Trail.Add(new EPoint(x, y));
            }
        }

        private enum GameState { Ready, Playing, GameOver, Victory }
        
        /// <summary>
        /// Ready counts stateTimer down before play starts. GameOver and Victory count it down
        /// before the result is reported.
        /// </summary>
        private GameState currentState = GameState.Ready;

        private const int InitialTrailLength = 5;
        private const int TrailGrowth = 3;
        private const int FrameDelay = 3;

        private bool _isExecuting = false;
        private OperationContext? ocx = null;
        private OperationExecutionContext? executionContext = null;
        private ScenePackage? scene = null;
        private Raster localRaster = null!;
        private CharLayer WorkLayer = null!;

        /// <summary>
        /// Frames left for the intro logo. Of the first 20 frames, 17 show the logo and the last 3
        /// are blank.
        /// </summary>
        private int preStart = 20;
        private Glyph? bonusGlyph = null;
        private bool musicStarted = false;
        private int stateTimer = 0;
        private int spoilsEarned = 0;
        /// <summary>
        /// Set once a round ends, so that ProcessFrame reports the result after the end-of-round
        /// delay.
        /// </summary>
        private bool completionQueued = false;
        /// <summary>
        /// Counts Playing frames so that UpdateGame runs once every FrameDelay (3) frames.
        /// </summary>
        private int frameCounter = 0;
        
        private List<ElectronPlayer> players = new List<ElectronPlayer>();
        /// <summary>
        /// Null when no free cell was found. SpawnCollectible is only called from ResetGame and on
        /// a pickup, so it then stays null for the round.
        /// </summary>
        private EPoint? collectible = null;
        private Random rnd = new Random();

        public override int boxSizeX => 36;
        public override int boxSizeY => 18;
        public override bool isExecuting => _isExecuting;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            executionContext = ocx?.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;

            // The grid size comes from boxSizeX/boxSizeY. WrapPosition and every centring
            // calculation rely on these same values.
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            bonusGlyph = new Glyph("BONUS_SML", null);

            ResetGame();

            MusicLogic.StopMusic();
            SfxLogic.FireSfx("BonusSfx");

            // Outside the selector, the world's rationale is adopted and its context is set to
            // WORLD. ProcessResult later restores the world scene from that rationale.
            if (!MP_BonusSelector.inSelector)
            {
                ocx.ctx_Rationale = SB.Rationale;
                ocx.ctx_Rationale.State.Context = WorldEmulator.GameContext.WORLD;
            }

            ActionFactory.SetAnimatedBackground(new ScenePackage()
            {
                Raster = GameEngine.Background_SubRaster,
                Name = "BG_JsPort_FIELD_ElectricTeeth",
                ctx_rationale = ocx.ctx_Rationale,
            });
        }

        /// <summary>
        /// The four snakes start two cells in from each corner, all heading clockwise round the
        /// box: the human at (2,15) moves right, red at (33,2) moves left, magenta at (2,2) moves
        /// down and green at (33,15) moves up.
        /// </summary>
        private void ResetGame()
        {
            players.Clear();
            // Human player starts below-left, first AI player starts above-right.
            players.Add(new ElectronPlayer(2, boxSizeY - 3, 1, 0, false, ConsoleColor.Cyan, '@', 'o'));
            players.Add(new ElectronPlayer(boxSizeX - 3, 2, -1, 0, true, ConsoleColor.Red, '#', '+'));
            players.Add(new ElectronPlayer(2, 2, 0, 1, true, ConsoleColor.Magenta, '#', '+'));
            players.Add(new ElectronPlayer(boxSizeX - 3, boxSizeY - 3, 0, -1, true, ConsoleColor.Green, '#', '+'));
            
            // Spawned after the players are added, so the collectible cannot land on a starting
            // cell.
            SpawnCollectible();
            
            currentState = GameState.Ready;
            // 60 Ready frames, during which the players do not move.
            stateTimer = 60;
            spoilsEarned = 0;
            completionQueued = false;
            musicStarted = false;
        }

        /// <summary>
        /// Tries up to 50 random cells inside the one-cell border (x 1..34, y 1..16). A cell is
        /// rejected if it holds any player's head or trail, including the trails of dead players,
        /// which still remain in their lists.
        /// </summary>
        private void SpawnCollectible()
        {
            int attempts = 0;
            while (attempts < 50)
            {
                int cx = rnd.Next(1, boxSizeX - 1);
                int cy = rnd.Next(1, boxSizeY - 1);
                bool collision = false;
                EPoint pt = new EPoint(cx, cy);
                
                foreach (var p in players)
                {
                    if (p.X == cx && p.Y == cy) collision = true;
                    if (p.Trail.Contains(pt)) collision = true;
                }
                
                if (!collision)
                {
                    collectible = pt;
                    return;
                }
                attempts++;
            }
            collectible = null;
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // A result already written by completion or Backspace is consumed here on the next
            // frame. ProcessResult then clears _isExecuting.
            if (isExecuting && executionContext?.result != null)
            {
                ProcessResult();
                return WorkLayer.GetRaster();
            }

            WorkLayer.FillLayer(' ');

            // Pre-start logo
            if (preStart > 0)
            {
                preStart--;
                // preStart has already been decremented, so the values 19 down to 3 draw the logo
                // and the values 2, 1 and 0 leave the frame blank.
                if (preStart >= 3)
                {
                    // Centres the glyph. For example, a glyph 20 wide gives logoX = 18 - 10 = 8.
                    int logoX = (WorkLayer.Width / 2) - (bonusGlyph!.size.Width / 2);
                    int logoY = (WorkLayer.Height / 2) - (bonusGlyph.size.Height / 2);
                    WorkLayer.DrawGlyph(bonusGlyph, logoX, logoY, false);
                }
                return WorkLayer.GetRaster();
            }

            // Music starts on the first frame after the logo, and ResetGame clears the flag.
            if (!musicStarted)
            {
                musicStarted = true;
                MidiLogic.PlayMidi("DOM_L03.mid");
            }

            if (currentState == GameState.Playing)
            {
                frameCounter++;
                if (frameCounter >= FrameDelay)
                {
                    frameCounter = 0;
                    UpdateGame();
                }
            }
            else if (currentState == GameState.Ready)
            {
                stateTimer--;
                if (stateTimer <= 0) currentState = GameState.Playing;
            }
            else if (currentState == GameState.GameOver || currentState == GameState.Victory)
            {
                stateTimer--;
                // Waits 60 frames after the round ends. The result null check stops the result
                // from being written twice, for example after Enter has already forced completion.
                if (completionQueued && stateTimer <= 0 && executionContext?.result == null)
                {
                    if (executionContext != null)
                    {
                        executionContext.result = (long)spoilsEarned;
                    }
                    else
                    {
                        _isExecuting = false;
                        ProcessResult();
                    }
                }
            }

            // Drawing and input also run during Ready and the end states, so the messages appear
            // and Enter and Backspace are handled.
            DrawGame();
            
            SendKey(scene!);

            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// One game tick. AI players choose their heading, then every living player moves. Deaths
        /// are found only after all moves, so players are judged against the same snapshot; the
        /// dead are then marked, the collectible is checked, and the end of the round is decided.
        /// </summary>
        private void UpdateGame()
        {
            // AI Movement Logic: check forward, turn randomly if blocked
            foreach (var p in players)
            {
                if (p.IsAI && !p.IsDead)
                {
                    // Each AI reads IsBlocked against the trails as they were before anyone moves
                    // this tick, so it does not foresee where the others will step.
                    UpdateAI(p);
                }
            }

            // Move players first, then resolve hits.
            var movedFrom = new Dictionary<ElectronPlayer, EPoint>();
            foreach (var p in players)
            {
                if (p.IsDead) continue;

                int oldX = p.X;
                int oldY = p.Y;
                p.X += p.DX;
                p.Y += p.DY;

                // Wraps around: stepping left from x=0 lands on x=35.
                WrapPosition(ref p.X, ref p.Y);
                p.Trail.Add(new EPoint(p.X, p.Y));
                movedFrom[p] = new EPoint(oldX, oldY);
                // Appends before trimming. With a length of 5, the sixth entry drops the oldest
                // cell, so the tail moves forward.
                if (p.Trail.Count > p.MaxTrailLength)
                {
                    p.Trail.RemoveAt(0);
                }
            }

            // Collision Check
            List<ElectronPlayer> newlyDead = new List<ElectronPlayer>();

            // A head dies if it shares a cell with any entry of any living trail, other players'
            // heads included, so two heads meeting in one cell kill both. Only the player's own
            // head entry is skipped. Trails of players who were already dead are ignored, so those
            // cells are free again.
            foreach (var p in players)
            {
                if (p.IsDead) continue;

                foreach (var other in players)
                {
                    if (other.IsDead) continue;
                    for (int k = 0; k < other.Trail.Count; k++)
                    {
                        if (other == p && k == other.Trail.Count - 1) continue; // Self head

                        if (other.Trail[k].X == p.X && other.Trail[k].Y == p.Y)
                        {
                            newlyDead.Add(p);
                            break;
                        }
                    }
                    if (newlyDead.Contains(p)) break;
                }
            }

            // Marking happens after the scan so that a death found earlier in the loop does not
            // remove its trail from later players' checks.
            foreach (var d in newlyDead)
            {
                d.IsDead = true;
                if (d.IsAI)
                    SfxLogic.FireSfx("Destroy");
            }

            // Collectible Check (step through each intermediate cell)
            if (collectible != null)
            {
                // Checked in list order with a break, so at most one pickup happens per tick. The
                // human is first in the list and wins a tie.
                foreach (var p in players)
                {
                    if (p.IsDead) continue;

                    // Every living player has an entry from the move loop, so the fallback to the
                    // current position only guards the lookup.
                    if (!movedFrom.TryGetValue(p, out EPoint start))
                    {
                        start = new EPoint(p.X, p.Y);
                    }

                    if (CollectibleHitDuringMove(p, start))
                    {
                        // Growth takes effect as the trail stops being trimmed: the length goes
                        // from 5 to 8, so the next three moves add cells.
                        p.MaxTrailLength += TrailGrowth;
                        if (!p.IsAI) spoilsEarned += 50; // The human player gets spoils
                        SpawnCollectible();
                        SfxLogic.FireSfx("CoinGet");
                        break; 
                    }
                }
            }
            
            // Check remaining targets
            var human = players.First(p => !p.IsAI);
            int aliveAI = players.Count(p => p.IsAI && !p.IsDead);

            // Checked before the AI count, so if the human dies in the same tick as the last AI,
            // the round is lost.
            if (human.IsDead)
            {
                SfxLogic.FireSfx("VRUN_DamageRespawn");
                currentState = GameState.GameOver;
                stateTimer = 60;
                QueueCompletion();
            }
            else if (aliveAI == 0)
            {
                currentState = GameState.Victory;
                spoilsEarned += 500; // Victory bonus
                stateTimer = 60;
                QueueCompletion();
            }
        }

        /// <summary>
        /// When the next cell is blocked, the AI picks a random open direction that is not a
        /// reversal. If none is open, it keeps its heading and will crash. When the way is clear,
        /// there is a 5% chance per tick that it turns to a random open side direction.
        /// </summary>
        private void UpdateAI(ElectronPlayer ai)
        {
            if (IsBlocked(ai.X + ai.DX, ai.Y + ai.DY))
            {
                var dirs = new List<Tuple<int, int>>();
                int[] dxOpts = { 0, 0, 1, -1 };
                int[] dyOpts = { 1, -1, 0, 0 };
                for (int i = 0; i < 4; i++)
                {
                    // do not reverse, check safety
                    if (dxOpts[i] == -ai.DX && dyOpts[i] == -ai.DY) continue;
                    if (!IsBlocked(ai.X + dxOpts[i], ai.Y + dyOpts[i]))
                    {
                        dirs.Add(new Tuple<int, int>(dxOpts[i], dyOpts[i]));
                    }
                }
                if (dirs.Count > 0)
                {
                    var pick = dirs[rnd.Next(dirs.Count)];
                    ai.DX = pick.Item1;
                    ai.DY = pick.Item2;
                }
            }
            else
            {
                // Occasionally randomizes movement
                if (rnd.Next(100) < 5)
                {
                    var dirs = new List<Tuple<int, int>>();
                    int[] dxOpts = { 0, 0, 1, -1 };
                    int[] dyOpts = { 1, -1, 0, 0 };
                    for (int i = 0; i < 4; i++)
                    {
                        if (dxOpts[i] == -ai.DX && dyOpts[i] == -ai.DY) continue;
                        if (dxOpts[i] == ai.DX && dyOpts[i] == ai.DY) continue; // skip straight this time
                        if (!IsBlocked(ai.X + dxOpts[i], ai.Y + dyOpts[i]))
                        {
                            dirs.Add(new Tuple<int, int>(dxOpts[i], dyOpts[i]));
                        }
                    }
                    if (dirs.Count > 0)
                    {
                        var pick = dirs[rnd.Next(dirs.Count)];
                        ai.DX = pick.Item1;
                        ai.DY = pick.Item2;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the target first, so the cells across the edge are tested. The head counts as
        /// blocking because it is the last trail entry. Dead players are skipped.
        /// </summary>
        private bool IsBlocked(int x, int y)
        {
            WrapPosition(ref x, ref y);
            foreach (var p in players)
            {
                if (p.IsDead) continue;
                // The AI cares if the TARGET position is on ANY trail
                if (p.IsDead) continue;
                foreach (var pt in p.Trail)
                {
                    if (pt.X == x && pt.Y == y) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks from the start cell along the sign of the heading for max(|DX|, |DY|) steps. With
        /// the unit headings used here, that is one step, landing on the new head cell. A zero
        /// heading falls back to testing the current cell.
        /// </summary>
        private bool CollectibleHitDuringMove(ElectronPlayer player, EPoint start)
        {
            if (collectible == null) return false;
            int steps = Math.Max(Math.Abs(player.DX), Math.Abs(player.DY));
            if (steps <= 0)
            {
                return player.X == collectible.Value.X && player.Y == collectible.Value.Y;
            }
            int sx = Math.Sign(player.DX);
            int sy = Math.Sign(player.DY);
            int ix = start.X;
            int iy = start.Y;
            for (int s = 0; s < steps; s++)
            {
                ix += sx;
                iy += sy;
                WrapPosition(ref ix, ref iy);
                if (ix == collectible.Value.X && iy == collectible.Value.Y)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Wraps by only one lap: -1 becomes the far edge and the size becomes 0, which is enough
        /// for moves of one cell.
        /// </summary>
        private void WrapPosition(ref int x, ref int y)
        {
            if (x < 0) x = boxSizeX - 1;
            else if (x >= boxSizeX) x = 0;
            
            if (y < 0) y = boxSizeY - 1;
            else if (y >= boxSizeY) y = 0;
        }

        /// <summary>
        /// Writes characters in painting order: the collectible, then each living trail with its
        /// head character over the last entry, then the spoils counter at the top-left over
        /// anything beneath it, then a centred state message.
        /// </summary>
        private void DrawGame()
        {
            // Draw Collectible
            if (collectible != null)
            {
                WorkLayer.WriteChar('$', collectible.Value.X, collectible.Value.Y);
            }

            foreach (var p in players)
            {
                if (p.IsDead) continue;
                foreach (var pt in p.Trail)
                {
                    WorkLayer.WriteChar(p.TrailChar, pt.X, pt.Y);
                }
                WorkLayer.WriteChar(p.HeadChar, p.X, p.Y);
            }
            
            // Draw Spoils
            string spoilsText = $"♦{spoilsEarned}";
            WorkLayer.WriteText(spoilsText, 0, 0);

            if (currentState == GameState.Ready)
            {
                string text = "READY";
                // Centres the message. For example, "READY" gives tx = (36 - 5) / 2 = 15 and ty =
                // 9.
                int tx = (boxSizeX - text.Length) / 2;
                int ty = boxSizeY / 2;
                WorkLayer.WriteText(text, tx, ty);
            }
            else if (currentState == GameState.GameOver)
            {
                string text = "YOU LOSE";
                int tx = (boxSizeX - text.Length) / 2;
                int ty = boxSizeY / 2;
                WorkLayer.WriteText(text, tx, ty);
            }
            else if (currentState == GameState.Victory)
            {
                string text = "YOU WIN!";
                int tx = (boxSizeX - text.Length) / 2;
                int ty = boxSizeY / 2;
                WorkLayer.WriteText(text, tx, ty);
            }

            ApplyColors();
        }

        /// <summary>
        /// Colours the same cells that DrawGame wrote, working on the scene rather than the layer.
        /// The texts and positions are repeated here, so a change to one method needs the same
        /// change in the other.
        /// </summary>
        private void ApplyColors()
        {
            if (collectible != null)
                scene!.ColorizeRegion(collectible.Value.X, collectible.Value.Y, 1, 1, ConsoleColor.Black, ConsoleColor.White);

            foreach (var p in players)
            {
                if (p.IsDead) continue;
                foreach (var pt in p.Trail)
                {
                    scene!.ColorizeRegion(pt.X, pt.Y, 1, 1, ConsoleColor.Black, p.Color);
                }
                scene!.ColorizeRegion(p.X, p.Y, 1, 1, ConsoleColor.Black, p.Color);
            }

            string spoilsText = $"♦{spoilsEarned}";
            scene!.ColorizeRegion(0, 0, spoilsText.Length, 1, ConsoleColor.Black, ConsoleColor.Yellow);

            if (currentState == GameState.Ready)
            {
                string text = "READY";
                int tx = (boxSizeX - text.Length) / 2;
                int ty = boxSizeY / 2;
                scene!.ColorizeRegion(tx, ty, text.Length, 1, ConsoleColor.Black, ConsoleColor.White);
            }
            else if (currentState == GameState.GameOver)
            {
                string text = "YOU LOSE";
                int tx = (boxSizeX - text.Length) / 2;
                int ty = boxSizeY / 2;
                scene!.ColorizeRegion(tx, ty, text.Length, 1, ConsoleColor.Black, ConsoleColor.Red);
            }
            else if (currentState == GameState.Victory)
            {
                string text = "YOU WIN!";
                int tx = (boxSizeX - text.Length) / 2;
                int ty = boxSizeY / 2;
                scene!.ColorizeRegion(tx, ty, text.Length, 1, ConsoleColor.Black, ConsoleColor.Green);
            }
        }

        /// <summary>
        /// Backspace quits at any point with the spoils earned so far. In the end states only Enter
        /// acts. Arrows act only while Playing. fn_input is cleared on every path, so each key is
        /// handled once.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            if (scene.fn_input == ConsoleKey.Backspace)
            {
                if (executionContext != null)
                {
                    executionContext.result = (long)spoilsEarned;
                }
                else
                {
                    ProcessResult();
                }
                scene.fn_input = null;
                return;
            }

            if (currentState == GameState.GameOver || currentState == GameState.Victory)
            {
                if (scene.fn_input == ConsoleKey.Enter)
                    QueueCompletion(forceImmediate: true);
                scene.fn_input = null;
                return;
            }

            if (currentState == GameState.Playing)
            {
                var player = players.FirstOrDefault(p => !p.IsAI);
                if (player != null && !player.IsDead)
                {
                    switch (scene.fn_input)
                    {
                        // A direct reversal is refused both by the current heading and by
                        // IsReverse. IsReverse catches two quick turns before a tick: moving right
                        // at (5,5) from (4,5), Up is accepted, but Left then targets (4,5), the
                        // previous cell, and is rejected.
                        case ConsoleKey.LeftArrow:  if (player.DX != 1 && !IsReverse(player, -1, 0))  { player.DX = -1; player.DY = 0; } break;
                        case ConsoleKey.RightArrow: if (player.DX != -1 && !IsReverse(player, 1, 0)) { player.DX = 1;  player.DY = 0; } break;
                        case ConsoleKey.UpArrow:    if (player.DY != 1 && !IsReverse(player, 0, -1))  { player.DX = 0;  player.DY = -1; } break;
                        case ConsoleKey.DownArrow:  if (player.DY != -1 && !IsReverse(player, 0, 1)) { player.DX = 0;  player.DY = 1; } break;
                    }
                }
            }
            scene.fn_input = null;
        }

        /// <summary>
        /// Adds the spoils to the world facts only when they exist and the spoils are positive.
        /// Outside the selector, it swaps the foreground back to the world scene and refreshes the
        /// colour and music from the rationale.
        /// </summary>
        public override void ProcessResult()
        {
            _isExecuting = false;
            // Sync Spoils if in world loop
            if (ocx?.ctx_Rationale?.State?.Facts != null && spoilsEarned > 0)
            {
                ocx.ctx_Rationale.State.Facts.Spoils += spoilsEarned;
            }

            if (!MP_BonusSelector.inSelector)
            {
                ActionFactory.SetAnimatedForeground(new ScenePackage()
                {
                    Raster = GameEngine.Foreground_SubRaster,
                    Name = "SCENE_World",
                    ctx_rationale = ocx?.ctx_Rationale,
                });
                ColorLogic.UpdateColor(ocx?.ctx_Rationale);
                MusicLogic.UpdateMusic(ocx?.ctx_Rationale);
            }
        }

        /// <summary>
        /// Compares the wrapped target cell with the second-to-last trail entry, which is the cell
        /// the head just left.
        /// </summary>
        private bool IsReverse(ElectronPlayer p, int dx, int dy)
        {
            if (p.Trail.Count < 2) return false;
            int nx = p.X + dx;
            int ny = p.Y + dy;
            WrapPosition(ref nx, ref ny);
            var prev = p.Trail[p.Trail.Count - 2];
            return prev.X == nx && prev.Y == ny;
        }

        /// <summary>
        /// forceImmediate skips the 60-frame wait. It writes the result for the next ProcessFrame,
        /// or ends at once when there is no execution context.
        /// </summary>
        private void QueueCompletion(bool forceImmediate = false)
        {
            completionQueued = true;
            if (forceImmediate)
            {
                if (executionContext != null)
                {
                    executionContext.result = (long)spoilsEarned;
                }
                else
                {
                    _isExecuting = false;
                    ProcessResult();
                }
            }
        }
    }
}
