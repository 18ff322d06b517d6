/*
 * Runs a blocking minigame in which three slashes scroll left toward a shield and the player
 * presses Enter while each one is inside the block window. Init builds the 46x10 layer.
 * ProcessFrame moves and draws the slashes, marks any slash that slips past as missed, then polls
 * SendKey, which grades the next unresolved slash in order. The result register counts successful
 * blocks, and ProcessResult maps that count to a damage reduction and a valor bonus.
 */
using System;
using System.Drawing;
using System.Timers;

using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
	class MP_3Slice_Defense : Microprogram
	{
		//default - required
		bool _isExecuting = false;
		OperationContext ocx = null;
		ScenePackage scene = null;

		//private custom
    Raster localRaster = null;
    CharLayer WorkLayer = null;

    /// <summary>
    /// Only decides when the program ends: with speed 1.42 it passes 92 after 65 frames, and the
    /// program stops on the next call.
    /// </summary>
    double timer = 0;
    double speed = 1.42;

    bool firstFrame = true;

    double freezeTime = 0;

    /// <summary>
    /// Index of the next slash to be graded; SendKey and the miss check in ProcessFrame both
    /// advance it, and SendKey sets it to 4 to stop further grading.
    /// </summary>
    int blockCount = 0;
    /// <summary>
    /// Per slash: 0 still incoming, 1 missed, any other value blocked.
    /// </summary>
    int[] slashState = new int[3];
    /// <summary>
    /// Starting x of each slash; they are spaced 9 apart, so they reach the window one after
    /// another.
    /// </summary>
    int[] slashXPos = new int[]{36, 45, 54};

    /// <summary>
    /// Number of shield draws left that use the filled square after an Enter press; it is counted
    /// down once for each slash drawn.
    /// </summary>
    int blockShow = 0;

		//provided public interfaces
		public override int boxSizeX => 46;
		public override int boxSizeY => 10;
		public override bool isExecuting => _isExecuting;

		//methods
		public override void Init(OperationContext _ocx, ScenePackage pck)
		{
			ocx = _ocx;
			scene = pck;
			_isExecuting = true;

			localRaster = new Raster(boxSizeX, boxSizeY); //make the local raster
      WorkLayer = localRaster.AddNewLayer<CharLayer>();
      WorkLayer.ResetLayer(); //bring up to spec
		}

		public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
		{
      if(isExecuting && firstFrame)
      {
        // A result already set before the first frame ends the program at once and applies
        // ProcessResult to it.
        if(ocx.ctx_ExecutionContext.result != null)
        {
          _isExecuting = false;
			    ProcessResult();
          return WorkLayer.GetRaster();
        }
        // Seeds the block count; SendKey increments it for each block.
        ocx.ctx_ExecutionContext.result = 0;
        firstFrame = false;
      }

			if (isExecuting)
			{
        if(timer > boxSizeX*2)
        {
          _isExecuting = false;
			    ProcessResult();
          return WorkLayer.GetRaster();
        }
        timer += speed;
        WorkLayer.FillLayer();

        var slashBar = new Glyph("SLASHBARSML");
        var partialShield = new Glyph("SQUAREFILLEDBIG");
        var fullShield = new Glyph("SQUAREOUTLINEBIG");
        var missSymbol = new Glyph("SYMBOLXSML");
        var hitSymbol = new Glyph("SYMBOLSMOKESML");

        for(int i = 0; i < 3; i++)
        {
          var slash = slashState[i];
          Point slPos = new Point( slashXPos[i], 5);

          switch(slash)
          {
            case 0:
               WorkLayer.DrawGlyph(slashBar, slPos);
               break;
            case 1:
               WorkLayer.DrawGlyph(missSymbol, slPos);
               break;
            default:
              WorkLayer.DrawGlyph(hitSymbol, slPos);
              break;
          }

          Point gPos = new Point (14, 4);
          if(blockShow > 0) { 
            WorkLayer.DrawGlyph(partialShield, gPos);
            blockShow--;
          }
          else WorkLayer.DrawGlyph(fullShield, gPos);

          // Moves after drawing, so the position SendKey checks this frame is already the new one;
          // the first slash reaches x 19 after 17 frames.
          slashXPos[i]--;
          // A slash still incoming at x 6 or less is marked missed only if it is the next one due,
          // which advances blockCount past it.
          if(slashXPos[i] <= 6 && slash == 0 && blockCount-1 < i)
          {
            blockCount++;
            slashState[i] = 1;
          }
        }

        WorkLayer.WriteText("Defend from the attacks", 2, 2);
        
        SendKey(scene);
			}

      return WorkLayer.GetRaster();
		}

		public override void SendKey(ScenePackage scene)
		{
      switch(scene.fn_input)
      {
        case ConsoleKey.Backspace:
          break;

        case ConsoleKey.Enter:

          if(blockCount < 3)
          {
            int sxpos = slashXPos[blockCount];
            // Block window is x 13 to 19 inclusive, seven positions wide; for the first slash that
            // is frames 17 to 23.
            if(13 <= sxpos && sxpos <= 19)
            {
              SfxLogic.FireSfx("SwordBlock");
              slashState[blockCount] = 2;
              ocx.ctx_ExecutionContext.result++;
            }
            else
            {
              SfxLogic.FireSfx("SwordHit");
              slashState[blockCount] = 1;
            }
            blockShow = 3;
            blockCount++;
          }
          // Setting 4 stops any further grading, and the timer jump to 87.74 lets four more frames
          // pass before the end check.
          if(blockCount == 3) { blockCount = 4; timer = boxSizeX*2 - (speed*3); }
          break;
      }

      scene.fn_input = null; //reset input
		}

		public override void ProcessResult()
		{
    //apply damage multipliers
/*
RESULT REGISTERS (number of blocked slashes):
0 - no block
1 - one block
2 - two blocks
3 - all three blocked
*/
      var rnd = ocx.ctx_Rationale.State.rnd;

      switch(ocx.ctx_ExecutionContext.result)
      {
        case 0: //no block, no damage multiplier
           break;
        case 1: //one block, no damage multiplier
           break;
        case 2: //two blocks, reduce                
           // For example, damage 30 becomes 19.98, which rounds to 20; with all three blocked it
           // would be 9.99, which rounds to 10.
           ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage * 0.666); //reduce to x out of 100
          break;
        case 3: //all blocked, include chance to cancel the damage
           ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage * 0.333); //reduce to x out of 100
          ValorSystem.AppendValor(2);

          // 69 of the 100 possible values cancel the reduced damage entirely.
          int hit = rnd.Next(100);
          if(hit < 69)
          {
            ocx.ctx_ExecutionContext.damage = 0;
          }
          break;
        case 4: //CounterAmbush, no damage
           break;
      }
		}
	}
}
