/*
 * Hosts the game's console display in a window: a DirectX render control fills or is scaled inside
 * the form, and a framebuffer sized from the tile grid is drawn to it. The constructor sets the
 * shared static grid sizes, builds the framebuffer, creates the render control, registers the form
 * as an application-wide message filter and forces a first layout. PreFilterMessage catches
 * keyboard messages and turns them into ConsoleKey down and up events for the engine; a few
 * function keys run reset, rescue and debug actions. Mouse moves are mapped onto a 120 by 30 cell
 * grid in MouseHelper. Resize events are debounced through one UI timer before ResizeControl lays
 * out the render control.
 */
using SharpDX.Mathematics.Interop;
using SharpDX;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using StepBack.Helpers;
using StepBack.Rendering;
using System.Runtime.ExceptionServices;
using System.Collections.Concurrent;
using StepBack.WorldEmulator;
using StepBack.ActionFactories;
using StepBack.Assets.Microprograms.Interaction;
using System.Diagnostics;

namespace StepBackRender
{
  public partial class RenderForm : Form, IMessageFilter
  {
    /// <summary>
    /// Grid size in cells minus one; the pixel size adds one back, so 119 gives 9 * 120 = 1080
    /// pixels wide and 29 gives 17 * 30 = 510 high, which matches the designer's client size.
    /// </summary>
    public static int defaultResWidth = 119;
    public static int defaultResHeight = 29;
    /// <summary>
    /// These are static, so a constructor call with overrides changes them for all code that reads
    /// them through the class.
    /// </summary>
    public static int ConsoleWidth = TileWidth * (defaultResWidth + 1);
    public static int ConsoleHeight = TileHeight * (defaultResHeight + 1);
    /// <summary>
    /// Set from the constructor's optional drift arguments; they stay 0 when those arguments are
    /// null.
    /// </summary>
    public static int driftSeekX = 0;
    public static int driftSeekY = 0;

    /// <summary>
    /// Refers to the most recently constructed form; set in the constructor right after
    /// InitializeComponent.
    /// </summary>
    public static RenderForm rf;
    /// <summary>
    /// Pixel size of one character cell; glyphs are copied from the tileset in blocks of this size.
    /// </summary>
    public const int TileWidth = 9;
    public const int TileHeight = 17;

    // For rendering ...
    public StepBack.Helpers.DirectBitmap framebuffer;
    /// <summary>
    /// Created by InitDxRender and also held as renderControl; Draw pushes the framebuffer to the
    /// screen.
    /// </summary>
    public DXRenderer DxRender; // DirectX Rendering device. Control.
    public bool ready = false;
    Timer localTimer;

    public SharpDX.Direct2D1.BitmapInterpolationMode bmpInterpolation = SharpDX.Direct2D1.BitmapInterpolationMode.Linear;

    public bool duringBoot = true;

    /// <summary>
    /// Counts F12 presses made without a debugger; after 20 counted presses the next one sets
    /// userRescue.
    /// </summary>
    int F12Tries = 0;
    /// <summary>
    /// Once true it stays true for the form's life and unlocks the Delete and F4 actions.
    /// </summary>
    bool userRescue = false;

    /// <summary>
    /// Used only by the character test in RenderForm_Load, where it chooses between black-on-white
    /// and random colours.
    /// </summary>
    bool MonochromeTest = true;

    /// <summary>
    /// Each flag is true while its key is held, so the auto-repeated WM_KEYDOWN messages of a held
    /// key reach the engine only once; the matching WM_KEYUP clears the flag.
    /// </summary>
    bool LeftUsed = false;
    bool RightUsed = false;
    bool UpUsed = false;
    bool DownUsed = false;

    /// <summary>
    /// B_Used is shared by Enter and by X/Space: while one of them is held, a press of the other
    /// sends no key-down.
    /// </summary>
    bool A_Used = false;
    bool B_Used = false;

    bool Select_Used = false;
    /// <summary>
    /// Win32 message ids compared against Message.Msg.
    /// </summary>
    const int WM_KEYDOWN = 0x100;
    const int WM_KEYUP = 0x101;

    /// <summary>
    /// The control that ResizeControl docks, sizes and centres and that receives the mouse
    /// handlers; null until InitDxRender runs.
    /// </summary>
    Control renderControl = null;

    /// <summary>
    /// Guards prevSize and resizeTimer, which ScheduleResize and ResizeTimer_Tick both touch.
    /// </summary>
    object resizeLock = new object();
    Size prevSize = new Size(0, 0);
    System.Windows.Forms.Timer resizeTimer;

    /// <summary>
    /// Window bounds saved before F8 makes the window borderless, and restored when F8 is pressed
    /// again.
    /// </summary>
    Size prevWindowSize;
    Point prevWindowLocation;

    //---------------------------------------------------------------------------------------


    public RenderForm(int? overrideWidth = null, int? overrideHeight = null, int? _driftSeekX = null, int? _driftSeekY = null, int zoom = 1, string overrideTitle = null, System.Drawing.Icon overrideIcon = null)
    {
      // Overrides must be applied before the framebuffer is built, because its pixel size comes
      // from ConsoleWidth and ConsoleHeight. Example: overrideWidth 79 gives 9 * 80 = 720 pixels.
      if (overrideWidth != null)
      {
        defaultResWidth = (int)overrideWidth;
        ConsoleWidth = TileWidth * (defaultResWidth + 1);
      }

      if (overrideHeight != null)
      {
        defaultResHeight = (int)overrideHeight;
        ConsoleHeight = TileHeight * (defaultResHeight + 1);
      }

      if (_driftSeekX != null) driftSeekX = (int)_driftSeekX;
      if (_driftSeekY != null) driftSeekY = (int)_driftSeekY;

      framebuffer = new StepBack.Helpers.DirectBitmap(ConsoleWidth, ConsoleHeight);

      InitializeComponent();

      rf = this;

      // Only a width override replaces the designer's minimum size, and it then uses both current
      // console dimensions.
      if (overrideWidth != null)
      {
        this.MinimumSize = new Size(ConsoleWidth, ConsoleHeight);
      }

      if (overrideTitle != null) this.Text = overrideTitle;
      if (overrideIcon != null)
      {
        this.Icon = overrideIcon;
      }

      // The window bounds are set from a rectangle of zoom times the console size, mapped to
      // screen coordinates; zoom 2 with the defaults asks for 2160 by 1020.
      Rectangle r = this.ClientRectangle;
      r.Size = new Size(StepBackRender.RenderForm.ConsoleWidth * zoom, StepBackRender.RenderForm.ConsoleHeight * zoom);
      this.Bounds = this.RectangleToScreen(r);

      // ConsoleRender.Init runs before the render control exists; InitDxRender later installs a
      // new ConsoleRender instance into ColorGrid.
      StepBackRender.ConsoleRender.Init();

      // As a message filter, the form sees each message of the application's loop in
      // PreFilterMessage before any control gets it, so keys work whichever control has focus.
      Application.AddMessageFilter(this);
      
      this.InitDxRender();
      this.Text += " - v129";

      // The first layout runs only when the debounce timer fires, about 420 ms later.
      this.ScheduleResize(true);

      // Lets engine code request a layout that runs even when the client size is unchanged.
      StepBack.Program.NudgeResizeAction = () =>
      {
        this.ScheduleResize(true);
      };
    }

    /// <summary>
    /// Needs renderControl to be set already; it also resets MouseHelper's state.
    /// </summary>
    public void InitMouse()
    {
      renderControl.MouseMove += RenderControl_MouseMove;
      renderControl.MouseEnter += RenderControl_MouseEnter;
      renderControl.MouseLeave += RenderControl_MouseLeave;
      renderControl.MouseUp += RenderControl_MouseUp;
      renderControl.MouseDown += RenderControl_MouseDown;
      MouseHelper.Reset();
    }

    public void InitDxRender()
    {
      // The renderer is built through its parameterless constructor by reflection. PreInit runs
      // before the control is docked and added to the form, and Init only after it belongs to the
      // form.
      DxRender = (DXRenderer)typeof(DXRenderer).GetConstructor(new Type[0]).Invoke(new object[0]);
      DxRender.PreInit(this);
      this.renderControl = DxRender;
      this.renderControl.TabStop = false;
      this.renderControl.Dock = DockStyle.Fill;
      InitMouse();
      this.Controls.Add(this.renderControl);
      DxRender.Init(this);

      StepBack.Rendering.ColorGrid.ConsoleRender = new StepBackRender.ConsoleRender();
    }

    private void RenderControl_MouseDown(object sender, MouseEventArgs e)
    {
      // Every mouse handler returns at once while MouseHelper.MouseEnabled is false, so button and
      // position state stay as they were.
      if (!MouseHelper.MouseEnabled) return;

      if (e.Button == MouseButtons.Left)
      {
        MouseHelper.MouseLeft = true;
      }

      if (e.Button == MouseButtons.Right)
      {
        MouseHelper.MouseRight = true;
      }
    }

    private void RenderControl_MouseUp(object sender, MouseEventArgs e)
    {
      if (!MouseHelper.MouseEnabled) return;

      if (e.Button == MouseButtons.Left)
      {
        MouseHelper.MouseLeft = false;
      }

      if (e.Button == MouseButtons.Right)
      {
        MouseHelper.MouseRight = false;
      }
    }


    private void RenderControl_MouseLeave(object sender, EventArgs e)
    {
      // -1 marks the pointer as outside the grid; valid positions are 0 to 119 and 0 to 29.
      if (!MouseHelper.MouseEnabled) return;
      AlwaysOnTop.HideMouse();
      MouseHelper.MouseX = -1;
      MouseHelper.MouseY = -1;
    }

    private void RenderControl_MouseEnter(object sender, EventArgs e)
    {
      if (!MouseHelper.MouseEnabled) return;
    }

    private void RenderControl_MouseMove(object sender, MouseEventArgs e)
    {
      if (!MouseHelper.MouseEnabled) return;
      // The pointer is mapped onto a fixed 120 by 30 cell grid whatever the console size fields
      // hold. Example: a 2160-pixel-wide control with e.X = 1000 gives 1000 * 120 / 2160 = 55.5,
      // floored to column 55.
      double cdLimitWidth = 120;
      double cdLimitHeight = 30;

      if (sender != null && sender is Control control)
      {
        double mx = e.X;
        double my = e.Y;
        double rw = control.Width;
        double rh = control.Height;

        // Coordinates outside the control leave the last position unchanged.
        if (mx < 0 || mx >= rw) return;
        if (my < 0 || my >= rh) return;

        double wRatio = cdLimitWidth / rw;
        double hRatio = cdLimitHeight / rh;

        int adjustedX = System.Convert.ToInt32(Math.Floor(mx * wRatio));
        int adjustedY = System.Convert.ToInt32(Math.Floor(my * hRatio));

        // Clamping keeps the result within 0 to 119 and 0 to 29 even if floating-point rounding of
        // the ratio lands on the edge.
        if (adjustedX < 0) adjustedX = 0;
        if (adjustedY < 0) adjustedY = 0;

        if (adjustedX >= (int)cdLimitWidth) adjustedX = (int)cdLimitWidth - 1;
        if (adjustedY >= (int)cdLimitHeight) adjustedY = (int)cdLimitHeight - 1;

        MouseHelper.MouseX = adjustedX;
        MouseHelper.MouseY = adjustedY;
      }
    }

    private void RenderForm_Load(object sender, EventArgs e)
    {
      // Character test mode only: every 16 ms the whole grid is refilled with random glyphs and
      // colours and drawn, without involving the game.
      if (StepBack.Program.CharTest)
      {
        localTimer = new Timer();
        localTimer.Interval = (16);
        localTimer.Tick += (s, a) =>
        {
          // A new generator is created each tick, seeded with the clock's tick count truncated to
          // int.
          System.Random r = new System.Random((int)DateTime.UtcNow.Ticks);
          // The colour mode flips with a chance of 69 in 10000 per tick, about once every 145
          // ticks, roughly 2.3 seconds at 16 ms.
          if (r.Next(0, 100 * 100) < 69) MonochromeTest = !MonochromeTest;
          // The fixed 30 by 120 loop matches the default framebuffer of 1080 by 510 pixels.
          for (int cy = 0; cy < 30; cy++)
          {
            for (int cx = 0; cx < 120; cx++)
            {
              // Next(0, 255) returns 0 to 254, so glyph 255 is never chosen.
              byte c = (byte)r.Next(0, 255);
              Point p = new Point(cx * TileWidth, cy * TileHeight);
              Size sz = new Size(TileWidth, TileHeight);
              Rectangle bg = new Rectangle(p, sz);
              System.ConsoleColor cBG = (System.ConsoleColor)r.Next(16);
              System.ConsoleColor cFG = (System.ConsoleColor)r.Next(16);
              DirectBitmap t;
              if (MonochromeTest) t = StepBackRender.ConsoleRender.textRender.GetColorTileset(System.ConsoleColor.Black, System.ConsoleColor.White);
              else t = StepBackRender.ConsoleRender.textRender.GetColorTileset(cBG, cFG);
              // GetTileLocation gives the glyph's top-left pixel in the chosen colour tileset; the
              // 9 by 17 block is then copied pixel by pixel into the cell at cx * 9, cy * 17.
              Point tl = StepBackRender.ConsoleRender.textRender.GetTileLocation(c);
              for (int cty = 0; cty < TileHeight; cty++)
              {
                for (int ctx = 0; ctx < TileWidth; ctx++)
                {
                  int cPix = t.GetPixelInt(ctx + tl.X, cty + tl.Y);
                  framebuffer.SetPixelInt(bg.Location.X + ctx, bg.Location.Y + cty, cPix);
                }
              }
            }
          }
          // The frame is presented once, after the whole grid has been written.
          this.DxRender.Draw(this.framebuffer);
        };
        this.Text = "StepBack DxRender [ Console Fill Test ]";
        localTimer.Start();
      }
    }

    public void SafetyBreak()
    {
      // Returns the game to a known state: queued transitions, the background and foreground
      // layers and the cavern flow are cleared before a context transition is scheduled.
      var rat = StepBack.SB.Rationale;
      ActionFactory.ClearTransactionQueue(true);
      ActionFactory.CurrentBackground = null;
      ActionFactory.CurrentForeground = null;
      StepBack.Game.GameEngine.Foreground_SubRaster.ClearLayers();
      ActionFactory.InCavernFlow = false;
      CavernWorkFlow.IsInCavern = false;
      CavernWorkFlow.ResetWorkFlow();
      // Fix states after pressing SelectQuit
      if (rat.State.Context == GameContext.BATTLE)
      {
        // Enemy references are refreshed before the party is evacuated and battle variables are
        // reset, and the context drops back to WORLD.
        BattleWorkFlow.RefreshEnemyPartyReferences(rat);
        BattleWorkFlow.EvacuateEnemyParty(rat);
        BattleWorkFlow.ResetBattleVariables(rat);
        rat.State.Context = GameContext.WORLD;
      }
      // The transition is scheduled before the music and colour refresh is added to the transition
      // queue, so the refresh is placed after it.
      ActionFactory.ScheduleContextTransition(rat, true);
      ActionFactory.AddCodeInTransitionQueue(() =>
      {
        StepBack.Rendering.Sound.MusicLogic.HoldOnMusic(false); // for mod support. In-game, this is effectively killing the "boss battle song" track, but not the others
        StepBack.Rendering.ColorLogic.UpdateColor(rat);
        StepBack.Rendering.Sound.MusicLogic.UpdateMusic(rat);
      }, false);
    }

    public bool PreFilterMessage(ref Message msg)
    {
      // WParam is read as both a Keys value and a ConsoleKey for every message; the switch names
      // the ConsoleKey explicitly for backspace, enter, escape and the arrows, and the key
      // branches below act only when Msg is a key-down or key-up.
      Keys keyCode = (Keys)(int)(long)msg.WParam;
      ConsoleKey ck = (ConsoleKey)(int)(long)msg.WParam;
      switch (keyCode)
      {
        case Keys.Back:
          ck = ConsoleKey.Backspace;
          break;
        case Keys.Enter:
          ck = ConsoleKey.Enter;
          break;
        case Keys.Escape:
          ck = ConsoleKey.Escape;
          break;
        case Keys.Left:
          ck = ConsoleKey.LeftArrow;
          break;
        case Keys.Right:
          ck = ConsoleKey.RightArrow;
          break;
        case Keys.Up:
          ck = ConsoleKey.UpArrow;
          break;
        case Keys.Down:
          ck = ConsoleKey.DownArrow;
          break;
      }
      // If Brk_OnAnyKey consumes a key-down, the method returns false at once, so none of the
      // branches below run for that press and no held flag is set.
      if (msg.Msg == WM_KEYDOWN && StepBack.Program.Brk_OnAnyKey(ck))
      {
        return false;
      }
      else if (msg.Msg == WM_KEYUP && (keyCode == Keys.Up || keyCode == Keys.W))
      {
        // Each key pair works the same way: key-up always reports and clears the flag, and
        // key-down reports only if the flag was clear. W, S, A and D act as the arrows. Example:
        // holding Up sends one Brk_OnKeyDown(UpArrow) however many repeats arrive, then one
        // Brk_OnKeyUp on release.
        StepBack.Program.Brk_OnKeyUp(ConsoleKey.UpArrow);
        this.UpUsed = false;
      }
      else if (msg.Msg == WM_KEYDOWN && (keyCode == Keys.Up || keyCode == Keys.W))
      {
        if (!this.UpUsed)
        {
          StepBack.Program.Brk_OnKeyDown(ConsoleKey.UpArrow);
          this.UpUsed = true;
        }
      }
      else if (msg.Msg == WM_KEYUP && (keyCode == Keys.Down || keyCode == Keys.S))
      {
        StepBack.Program.Brk_OnKeyUp(ConsoleKey.DownArrow);
        this.DownUsed = false;
      }
      else if (msg.Msg == WM_KEYDOWN && (keyCode == Keys.Down || keyCode == Keys.S))
      {
        if (!this.DownUsed)
        {
          StepBack.Program.Brk_OnKeyDown(ConsoleKey.DownArrow);
          this.DownUsed = true;
        }
      }
      else if (msg.Msg == WM_KEYUP && (keyCode == Keys.Left || keyCode == Keys.A))
      {
        StepBack.Program.Brk_OnKeyUp(ConsoleKey.LeftArrow);
        this.LeftUsed = false;
      }
      else if (msg.Msg == WM_KEYDOWN && (keyCode == Keys.Left || keyCode == Keys.A))
      {
        if (!this.LeftUsed)
        {
          StepBack.Program.Brk_OnKeyDown(ConsoleKey.LeftArrow);
          this.LeftUsed = true;
        }
      }
      else if (msg.Msg == WM_KEYUP && (keyCode == Keys.Right || keyCode == Keys.D))
      {
        StepBack.Program.Brk_OnKeyUp(ConsoleKey.RightArrow);
        this.RightUsed = false;
      }
      else if (msg.Msg == WM_KEYDOWN && (keyCode == Keys.Right || keyCode == Keys.D))
      {
        if (!this.RightUsed)
        {
          StepBack.Program.Brk_OnKeyDown(ConsoleKey.RightArrow);
          this.RightUsed = true;
        }
      }
      else if (msg.Msg == WM_KEYUP && (keyCode == Keys.Back || keyCode == Keys.Z))
      {
        // Backspace and Z both report as Backspace and share A_Used.
        StepBack.Program.Brk_OnKeyUp(ConsoleKey.Backspace);
        this.A_Used = false;
      }
      else if (msg.Msg == WM_KEYDOWN && (keyCode == Keys.Back || keyCode == Keys.Z))
      {
        if (!this.A_Used)
        {
          StepBack.Program.Brk_OnKeyDown(ConsoleKey.Backspace);
          this.A_Used = true;
        }
      }
      else if (msg.Msg == WM_KEYUP && (keyCode == Keys.Escape))
      {
        StepBack.Program.Brk_OnKeyUp(ConsoleKey.Escape);
        this.Select_Used = false;
      }
      else if (msg.Msg == WM_KEYDOWN && (keyCode == Keys.Escape))
      {
        if (!this.Select_Used)
        {
          StepBack.Program.Brk_OnKeyDown(ConsoleKey.Escape);
          this.Select_Used = true;
        }
      }
      else if (msg.Msg == WM_KEYUP && (keyCode == Keys.Enter))
      {
        // Enter reports as Enter and X/Space as Spacebar, but both use B_Used, and releasing
        // either one clears it.
        StepBack.Program.Brk_OnKeyUp(ConsoleKey.Enter);
        this.B_Used = false;
      }
      else if (msg.Msg == WM_KEYDOWN && (keyCode == Keys.Enter))
      {
        if (!this.B_Used)
        {
          StepBack.Program.Brk_OnKeyDown(ConsoleKey.Enter);
          this.B_Used = true;
        }
      }
      else if (msg.Msg == WM_KEYUP && (keyCode == Keys.X || keyCode == Keys.Space))
      {
        StepBack.Program.Brk_OnKeyUp(ConsoleKey.Spacebar);
        this.B_Used = false;
      }
      else if (msg.Msg == WM_KEYDOWN && (keyCode == Keys.X || keyCode == Keys.Space))
      {
        if (!this.B_Used)
        {
          StepBack.Program.Brk_OnKeyDown(ConsoleKey.Spacebar);
          this.B_Used = true;
        }
      }
      else if (msg.Msg == WM_KEYDOWN && keyCode == Keys.Delete && (userRescue || Debugger.IsAttached))
      {
        // Delete acts on the entity returned by the target lookup: door names are swapped, and any
        // other target gets a new dirt entity pushed at its location.
        var rat = StepBack.SB.Rationale;
        var v = LocalWorldWorkFlow.GetTargetEntity(rat);
        var l = v.Location;
        // The dirt entity is created on every press but pushed only in the final branch.
        var dirt = new WorldEntity(StepBack.Game.Terrain.TerrainTemplates.Dirt);
        // Door state is recognised by name. Toggling it keeps the name and the BLOCKING flag in
        // step.
        bool isUnlocked = v.GetName() == "Door";
        bool isLocked = v.GetName() == "LockedDoor";
        if (isUnlocked)
        {
          v.CharacterIdentity.Name = "LockedDoor";
          var flags = v.GetFlags().ToList();
          flags.Add(WorldEntityFlags.BLOCKING);
          v.CharacterIdentity.Flags = flags.ToArray();
          StepBack.Rendering.Sound.SfxLogic.FireSfx("Menu_Action");
        }
        else if (isLocked)
        {
          v.CharacterIdentity.Name = "Door";
          var flags = v.GetFlags().ToList();
          flags.Remove(WorldEntityFlags.BLOCKING);
          v.CharacterIdentity.Flags = flags.ToArray();
          StepBack.Rendering.Sound.SfxLogic.FireSfx("Menu_Action");
        }
        else
        {
          rat.State.PushEntity(dirt, l);
          StepBack.Rendering.Sound.SfxLogic.FireSfx("Bonk");
        }
        // A forced redraw only happens in the WORLD context.
        if (rat.State.Context == GameContext.WORLD) WorldSceneController.WorldForceUpdate(rat);
      }
      else if (msg.Msg == WM_KEYDOWN && keyCode == Keys.F12 && !Debugger.IsAttached)
      {
        // Secret key ...
        if (F12Tries < 20)
        {
          // Presses 1 to 20 only count; the 21st sets userRescue and turns engine debug on, and
          // later presses change nothing.
          F12Tries += 1;
        }
        else
        {
          if (!this.userRescue)
          {
            this.userRescue = true;
            StepBack.Game.GameEngine.SetDebug(true);
            StepBack.Rendering.Sound.SfxLogic.FireSfx("Item_Break");
          }
        }
      } // "Break is Sacred" is not meant for public use. It as a development tool ...
      else if (msg.Msg == WM_KEYDOWN && keyCode == Keys.F12 && Debugger.IsAttached)
      {
        // With a debugger attached, F12 gathers engine state into locals and breaks so the values
        // can be inspected; most reads use ?. so a missing state yields nulls instead of throwing
        // before the break.
        var rat = StepBack.SB.Rationale;
        var state = rat?.State;
        var gameState = rat?.GameCtx;
        var ctrl = gameState?.GetControlEntity();
        var tgt = LocalWorldWorkFlow.GetTargetEntity(rat);
        var fParty = gameState?.FriendlyParty;
        var eParty = gameState?.EnemyParty;
        var cv = state?.Facts?.Spoils;
        var cfi = state?.Facts?.Dynamic;
        var q = StepBack.ActionFactories.ActionFactory.RequestedTransitionQueue;
        var ct = StepBack.ActionFactories.ActionFactory.CurrentTransition;
        var ctpkg = StepBack.ActionFactories.ActionFactory.CurrentTransitionPackage;
        var mp = RunnerCommon.mpRef;
        Debugger.Break();
      }
      else if (msg.Msg == WM_KEYDOWN && keyCode == Keys.F9 && Debugger.IsAttached)
      {
        // Debugger only: F9 sets valor to 99, adds 5 valor levels and 5 level-ups, and sets enemy
        // hits to 5 and tokens to 9.
        ValorSystem.CurrentValor = 99;
        ValorSystem.CurrentValorLevel = ValorSystem.CurrentValorLevel + 5;
        BattleWorkFlow.ValorLevelUps = BattleWorkFlow.ValorLevelUps + 5L;
        StepBack.SB.Rationale.GameCtx.EnemyHits = 5;
        ValorSystem.Tokens = 9L;
      }
      else if (msg.Msg == WM_KEYDOWN && keyCode == Keys.F4)
      {
        // This is a "Quit Game" / "Reset to Home" function so that one doesn't get locked in some editor state ...

        // you can also soft-brick the executable in some odd cases in literal, primar, and personal edit modes due to bad input...
        // e.g. in primar mode you can choose "Quit" object type then select some random tile to place

        if (StepBack.Game.GameEngine.InPOST || StepBack.Game.GameEngine.Debug || userRescue)
        {
          // From POST or the boot intro, the context is forced to BIOS and the boot sounds are stopped
          // before the common reset.
          if (StepBack.Game.GameEngine.InPOST || StepBack.SB.Rationale.State.Context == StepBack.WorldEmulator.GameContext.INTRO)
          {
            StepBack.SB.Rationale.State.Context = GameContext.BIOS;
            StepBack.Rendering.Sound.SfxLogic.StopAllSfx("Boot1", "Boot2", "Boot3", "Boot4", "Boot5");
          }
          // SafetyBreak then performs the common reset; without POST, debug mode or userRescue, F4
          // does nothing.
          SafetyBreak();
        }
      }
      else if (msg.Msg == WM_KEYDOWN && keyCode == Keys.F8)
      {
        // F8 toggles borderless full screen. Size and location are saved before the border is
        // removed, and on return the border is restored before the saved size and location are
        // applied.
        if (this.FormBorderStyle == FormBorderStyle.None)
        {
          this.FormBorderStyle = FormBorderStyle.Sizable;
          this.Size = prevWindowSize;
          this.Location = prevWindowLocation;
          this.WindowState = FormWindowState.Normal;
        }
        else
        {
          this.prevWindowSize = this.Size;
          this.prevWindowLocation = this.Location;
          this.FormBorderStyle = FormBorderStyle.None;
          this.WindowState = FormWindowState.Maximized;
        }
      }
      // The result of the form's key-preview processing is returned; for a message filter, true
      // stops the message from being dispatched.
      return base.ProcessKeyPreview(ref msg);
    }

    private void RenderForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Ends the whole process with exit code 0 as soon as closing starts, which also ends any
      // other threads.
      Environment.Exit(0);
    }

    public void FormExecute(Action a)
    {
      // Runs the action on the form's UI thread: directly if already on it, otherwise through a
      // blocking Invoke that rethrows the action's exception to the caller.
      if (a == null) throw new ArgumentNullException("a");
      if (this.InvokeRequired)
      {
        this.InvokeCorrectly(this, (MethodInvoker)a.Invoke);
      }
      else
      {
        a.Invoke();
      }
    }

    private object InvokeCorrectly(Control control, Delegate method, params object[] args)
    {
      // DynamicInvoke wraps an exception from the target in a TargetInvocationException, so the
      // inner exception is kept and rethrown on the calling thread through ExceptionDispatchInfo,
      // which preserves its original stack trace.
      Exception failure = null;
      object result = control.Invoke<object>(() =>
      {
        try
        {
          return method.DynamicInvoke(args);
        }
        catch (Exception ex)
        {
          failure = ex.InnerException;
          return failure;
        }
      });

      if (failure != null)
        ExceptionDispatchInfo.Capture(failure).Throw();

      // For a MethodInvoker the result is null, because the delegate returns nothing.
      return result;
    }

    /// <summary>
    /// Reading Handle creates the window handle if it does not exist yet.
    /// </summary>
    public IntPtr GetHandle() => this.Handle;

    public void ResizeControl()
    {
      // Three layouts: with stretching off, the control keeps the native console size and is
      // centred; with aspect ratio ignored, it fills the client area; otherwise it is scaled to
      // fit and centred, by whole multiples when integer scaling is on.
      bool fStretchEnabled = !StepBack.Program.noStretching;
      bool fIgnoreAspectRatio = StepBack.Program.ignoreAspectRatio;
      bool fIntegerScaling = StepBack.Program.integerScaling;

      if (!fStretchEnabled)
      {
        if (this.renderControl.Dock != DockStyle.None) this.renderControl.Dock = DockStyle.None;
        this.renderControl.Size = new Size(ConsoleWidth, ConsoleHeight);
        // Example: a 1920 by 1080 client with the default 1080 by 510 console gives x = 960 - 540
        // = 420 and y = 540 - 255 = 285; a smaller client gives negative offsets.
        int x = this.ClientRectangle.Width / 2 - ConsoleWidth / 2;
        int y = this.ClientRectangle.Height / 2 - ConsoleHeight / 2;
        this.renderControl.Location = new Point(x, y);
      }
      else
      {
        if (fIgnoreAspectRatio)
        {
          if (this.renderControl.Dock != DockStyle.Fill) this.renderControl.Dock = DockStyle.Fill;
        }
        else
        {
          if (fIntegerScaling)
          {
            // The scale is truncated to a whole number. Example: a 2200 by 1100 client gives
            // min(2.04, 2.16) = 2, a 2160 by 1020 control at (20, 40). A client smaller than the
            // console gives scale 0 and a zero-size control.
            int scalar = (int)Math.Min((double)this.ClientRectangle.Size.Width / ConsoleWidth, (double)this.ClientRectangle.Size.Height / ConsoleHeight);
            int w = ConsoleWidth * scalar;
            int h = ConsoleHeight * scalar;
            if (this.renderControl.Dock != DockStyle.None) this.renderControl.Dock = DockStyle.None;
            this.renderControl.Size = new Size(w, h);
            int x = this.ClientRectangle.Size.Width / 2 - w / 2;
            int y = this.ClientRectangle.Size.Height / 2 - h / 2;
            this.renderControl.Location = new Point(x, y);
          }
          else
          {
            // Decimal division keeps the ratio exact enough before flooring. Example: a 1600 by
            // 900 client gives a scale of about 1.481, a 1600 by 755 control at (0, 73).
            decimal scalar = Math.Min((decimal)this.ClientRectangle.Size.Width / ConsoleWidth, (decimal)this.ClientRectangle.Size.Height / ConsoleHeight);
            int w = (int)Math.Floor(ConsoleWidth * scalar);
            int h = (int)Math.Floor(ConsoleHeight * scalar);
            if (this.renderControl.Dock != DockStyle.None) this.renderControl.Dock = DockStyle.None;
            this.renderControl.Size = new Size(w, h);
            int x = this.ClientRectangle.Width / 2 - w / 2;
            int y = this.ClientRectangle.Height / 2 - h / 2;
            this.renderControl.Location = new Point(x, y);
          }
        }
      }
    }

    public void ScheduleResize(bool force = false)
    {
      this.FormExecute(() =>
      {
        // The lock guards prevSize and the timer; the body itself already runs on the UI thread
        // through FormExecute.
        lock (resizeLock)
        {
          // Unless forced, a call with the same client size as last time does nothing, so the
          // several events raised for one size change start only one layout.
          if (this.prevSize == this.ClientRectangle.Size && !force) return;
          this.prevSize = this.ClientRectangle.Size;
          if (this.resizeTimer == null)
          {
            // Created once and reused; stopping and restarting it on every call means the layout
            // runs 420 ms after the last size change, not during a drag.
            this.resizeTimer = new Timer();
            this.resizeTimer.Interval = 420;
            this.resizeTimer.Tick += ResizeTimer_Tick;
          }
          this.resizeTimer.Stop();
          this.resizeTimer.Start();
        }
      });
    }

    /// <summary>
    /// Resize, ResizeEnd and SizeChanged all go through ScheduleResize, where the prevSize check
    /// drops repeats.
    /// </summary>
    private void RenderForm_Resize(object sender, EventArgs e)
    {
      this.ScheduleResize();
    }

    private void RenderForm_ResizeEnd(object sender, EventArgs e)
    {
      this.ScheduleResize();
    }

    private void RenderForm_SizeChanged(object sender, EventArgs e)
    {
      this.ScheduleResize();
    }

    private void ResizeTimer_Tick(object sender, EventArgs e)
    {
      lock (resizeLock)
      {
        // Stopping first makes each timer start produce one layout; ResizeControl itself runs
        // outside the lock.
        this.resizeTimer.Stop();
      }
      this.ResizeControl();
    }
  }
}
