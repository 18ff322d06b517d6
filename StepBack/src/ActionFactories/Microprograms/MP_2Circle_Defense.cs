/*
 * Runs a timing minigame that scales incoming damage: two circles slide toward each other and the
 * player presses Enter when they line up. Init must run first to bind the context and build the
 * 36x10 drawing layer. Each ProcessFrame call then advances the timer, draws the frame and polls
 * SendKey, which grades the press into the result register. Once the timer passes its limit,
 * ProcessResult turns that result into a damage multiplier and a valor bonus.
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
	class MP_2Circle_Defense : Microprogram
	{
		//default - required
		bool _isExecuting = false;
		/// <summary>
		/// Shared context whose result and damage this program reads and writes; Init sets it, and
		/// SendKey and ProcessResult rely on it.
		/// </summary>
		OperationContext ocx = null;
		/// <summary>
		/// ProcessFrame polls SendKey with this package stored by Init, not the one passed into
		/// ProcessFrame.
		/// </summary>
		ScenePackage scene = null;

		//private custom
    Raster localRaster = null;
    CharLayer WorkLayer = null;

    /// <summary>
    /// Advances by speed once per frame and serves as the bar length, the circle offset and the
    /// grading key.
    /// </summary>
    double timer = 0;
    double speed = 1;

    bool firstFrame = true;

    /// <summary>
    /// Timer value at the moment Enter was pressed, used to hold the circles still after grading.
    /// </summary>
    double freezeTime = 0;

		//provided public interfaces
		public override int boxSizeX => 36;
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
        // A result already present on the first frame ends the program at once and applies
        // ProcessResult to that existing value.
        if(ocx.ctx_ExecutionContext.result != null)
        {
          _isExecuting = false;
			    ProcessResult();
          return WorkLayer.GetRaster();
        }
        ocx.ctx_ExecutionContext.result = 0;
        firstFrame = false;
      }

			if (isExecuting)
			{
        // With speed 1 and no Enter, the timer exceeds 45 on the 46th frame, ending with result 0,
        // which ProcessResult leaves alone.
        if(timer > boxSizeX + 9)
        {
          _isExecuting = false;
			    ProcessResult();
          return WorkLayer.GetRaster();
        }
        timer += speed;
        WorkLayer.FillLayer();

        int circlePos;
        if(ocx.ctx_ExecutionContext.result == 0)
        {
          string borderStr = AsciiHelpers.GetFilledLine('░', boxSizeX);
          string innerStr = AsciiHelpers.GetFilledLine('▒', Convert.ToInt32(timer));
          WorkLayer.WriteText(borderStr, 0, 0);
          WorkLayer.WriteText(innerStr, 0, 0);
          circlePos = Convert.ToInt32(timer);
        }
        else
        {
          circlePos = Convert.ToInt32(freezeTime);
        }

        var g1OutLine = new Glyph("BIGCIRCLEOUTLINE");
        var g1Fill = new Glyph("BIGCIRCLEFILLED");
        var goodGlyph = ocx.ctx_ExecutionContext.result == 3 ? g1Fill : g1OutLine;

        // The circles move toward each other, one step per frame each; at timer 22 they sit at x
        // 13 and x 14.
        Point pos1 = new Point( -9 + circlePos, 5);
        Point pos2 = new Point (boxSizeX - circlePos, 5);

        WorkLayer.DrawGlyph(goodGlyph, pos1);
        WorkLayer.DrawGlyph(goodGlyph, pos2);

        WorkLayer.WriteText("Align to defend", 2, 2);
        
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
          if(ocx.ctx_ExecutionContext.result == 0)
          {
            // The timer starts at 0 and grows by exactly 1, so it only holds whole values and
            // these constants can match; Enter at 22 or 23 scores 3, at 20, 21, 24 or 25 scores 2,
            // anything else scores 1.
            int result = timer switch
            {
              20 => 2,
              21 => 2,
              22 => 3,
              23 => 3,
              24 => 2,
              25 => 2,
              _ => 1
            };

            ocx.ctx_ExecutionContext.result = result; 
            freezeTime = timer;
            if(result > 1) SfxLogic.FireSfx("PunchBlock");
            // Jumps the timer to 42, so the frozen frame is drawn four more times (43 to 46) and
            // the program ends on the following call.
            timer = boxSizeX + 9 - (speed*3);
          }
          break;
      }

      scene.fn_input = null; //reset input
		}

		public override void ProcessResult()
		{
    //apply damage multipliers
/*
RESULT REGISTERS:
0 - default, that the minigame hasn't started yet
1 - result: Start present
2 - result: Hit
3 - result: Perfect Hit
4 - result: CounterAmbush
*/
      var rnd = ocx.ctx_Rationale.State.rnd;

      switch(ocx.ctx_ExecutionContext.result)
      {
        case 0: //default, did not play, should not be here in any case
           break;
        case 1: //start present, no damage multiplier
           break;
        case 2: //regular hit, reduce                
           // For example, damage 10 becomes 6.9, which rounds to 7.
           ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage * 0.69); //reduce to x out of 100
          break;
        case 3: //perfect hit, consider, include CA chance
           ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage * 0.42); //reduce to x out of 100
          ValorSystem.AppendValor(2);

          // 69 of the 100 possible values cancel the already-reduced damage entirely.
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
