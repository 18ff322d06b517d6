/*
 * Shows an entrance status panel with a spinning "Unlocking..." line for a fixed number of frames,
 * then sets the result so the next call ends the program. Init reads the entrance name from the
 * payload to pick a longer wait when the once-instance check returns true. ProcessFrame redraws
 * the name, lock status and valor requirement each frame. Key input is cleared without effect.
 */
using System;
using System.Timers;

using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
	class MP_EntranceDialog : Microprogram
	{
    //custom properties
    int currentFrame = 0;
    /// <summary>
    /// Spinner frames; each character shows for two frames.
    /// </summary>
    string rotatingChars = "-\\|/";

		//default - required
		bool _isExecuting = false;
		OperationExecutionContext executionContext = null;
		ScenePackage scene = null;

    Raster localRaster = null;
    CharLayer WorkLayer = null;

    /// <summary>
    /// With 0.69 the result is set on frame 48, because the threshold is 47.61; with 1.69 the
    /// threshold is 116.61, so it is set on frame 117.
    /// </summary>
    double waitMultiplier = 0.69;

    //provided public interfaces
		public override int boxSizeX => 48;
    public override int boxSizeY => 14;
		public override bool isExecuting => _isExecuting;

		//methods
		public override void Init(OperationContext ocx, ScenePackage pck)
		{
			executionContext = ocx.ctx_ExecutionContext;
			scene = pck;
			_isExecuting = true;

			localRaster = new Raster(boxSizeX, boxSizeY); //make the local raster
      WorkLayer = localRaster.AddNewLayer<CharLayer>();
      WorkLayer.ResetLayer(); //bring up to spec

      //check if there is a once instance of this entrance
      string[] payload = (string[])executionContext.inputPayload;
      // The payload must be a string array with at least three entries, since ProcessFrame reads
      // indexes 0 to 2.
      string entranceName = payload[0];
      if(Game.UniqueTriggers.OnceInstance(entranceName)) waitMultiplier = 1.69;

		}

		public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
		{
      // Any non-null result, including the 420 set below, stops the program on the following call.
      if(isExecuting && executionContext.result != null)
      {
        _isExecuting = false;
			  ProcessResult();
        return WorkLayer.GetRaster();
      }
			if (isExecuting)
			{
        currentFrame++;
/*
inputPayload: param1,param2,param3...

PAYLOAD:
0 - string: entrance name
1 - string: "Locked" or "Temporarily locked"
2 - string: numeric: valor power required

*/
        string[] payload = (string[])executionContext.inputPayload;
        string entranceName = payload[0];
        string lockedStr = payload[1];
        string vpReqStr = payload[2];

        WorkLayer.FillLayer();
        
        WorkLayer.WriteText($"Now entering :", 8, 3);
        WorkLayer.WriteText(entranceName, 8, 4);
        WorkLayer.WriteText($"Status: {lockedStr}", 8, 6);
        WorkLayer.WriteText($"Entrance requires ♣{vpReqStr}", 8, 8);

        // currentFrame/2 advances once every two frames and the modulo wraps it through the four
        // spinner characters.
        WorkLayer.WriteText($"{rotatingChars[currentFrame/2%rotatingChars.Length]} Unlocking...", 8, 9);

        // The value 420 is only used here to mark completion, since ProcessResult does nothing
        // with it.
        if(currentFrame > 69 * waitMultiplier) executionContext.result = 420;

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
        break;
    }

    // Every key press is discarded, so the player cannot skip or cancel the wait.
    scene.fn_input = null; //reset input
		}

		public override void ProcessResult()
		{
		}

	}
}
