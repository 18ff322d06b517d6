/*
 * Receives NetCore messages for the game and turns each message type into an engine action: a
 * queued notification, a temp-map clear, a cavern ability flag, a random battle-coloured
 * background, a glyph replacement or a map run. Run creates the single Server once; its
 * constructor builds a ServerImplementation with this instance as the receiver for incoming
 * messages. Payloads arrive in the advanced message's objectValue as a string or string array
 * depending on the type, and any exception while handling is caught and printed to the console.
 */
using RTCV.NetCore;
using StepBack;
using StepBack.ActionFactories;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using System;
using System.Drawing;
using static StepBack.WorldEmulator.CavernWorkFlow;

namespace StepBack
{
	public class Server : IMessageReceiver
	{
		public static Server me = null;
		public static ServerImplementation server;
		public static bool isRunning = false;

		/// <summary>
		/// Guarded by isRunning, so repeated calls keep the first instance and do not build a
		/// second ServerImplementation.
		/// </summary>
		public static void Run()
		{
			if (!isRunning)
			{
				me = new Server();
				isRunning = true;
			}
		}

		public Server()
		{
			server = new ServerImplementation(this);
		}

		public void OnMessageReceived(NetCoreEventArgs e)
        {
			try
			{
				var message = e.message;
				// Every handled type reads its payload through advMsg, so senders must send an
				// advanced message; with a plain one the resulting exception lands in the catch
				// below.
				NetCoreAdvancedMessage advMsg = message as NetCoreAdvancedMessage;
				switch (message.Type)
				{
					case ("StepBack_MessageBox"):
                        {
							// Placed in the transition queue, so the notification is shown when
							// that queue runs rather than during this call.
							ActionFactory.AddCodeInTransitionQueue(() => Floaters.DisplayNotify(advMsg.objectValue.ToString(), null));
							break;
						}
					case ("StepBack_ClearTempMaps"):
                        {
							GlyphMachine.ClearTemp();
							break;
						}					
					// Unrecognised values set no flag, but the header is still refreshed.
					case ("StepBack_SetCavernFlag"):
						{
							var sender = advMsg.objectValue as string;
							switch (sender)
							{
								case ("DASH"):
									CavernWorkFlow.hasDash = true;
									break;
								case ("SWORD"):
									CavernWorkFlow.hasSword = true;
									break;
								case ("BOMB"):
									CavernWorkFlow.hasBomb = true;
									break;
							}

							AlwaysOnTop.UpdateHeader();
						}
						break;
					case ("StepBack_ChangeBackground"):
                        {
							var args = advMsg.objectValue as string;
							// Picks one of seven elements at random and applies its base battle
							// colours to the whole screen; the payload string only names the
							// animated scene.
							var element = new[] {Element.Reasonable, Element.Neutral, Element.Unlucky, Element.Talkative, Element.Careless, Element.Wishful, Element.Silly }.PickOne();
							try
							{
								var (Back, Fore) = ColorLogic.GetBattleSceneBaseColors(element);
								ColorLogic.SetWholeScreenColors(Back, Fore);
								ActionFactory.SetAnimatedBackground(new ScenePackage { Raster = Game.GameEngine.Background_SubRaster, Name = args });
							} catch { }
							break;
						}
					case ("StepBack_PushGlyphUpdate"):
                        {
							var args = advMsg.objectValue as string[];
							// More than two strings selects the layered form, which reads entries
							// 1 to 4, so a sender must pass five; otherwise the two-string linear
							// form is used.
							if (args.Length > 2)
							{
								(string, string, string, string, string) IceCream = ("A", "B", "C", "D", "E");
								var glyphName = args[0];
								IceCream.Item1 = args[1]; //new top layer
								IceCream.Item2 = args[2]; //new middle layer
								IceCream.Item3 = args[3]; //new bottom layer
								IceCream.Item4 = args[4]; //new stencil
								// Only the three layers pass through AutoTransparent; the stencil
								// is forwarded as sent.
								IceCream.Item1 = AsciiHelpers.AutoTransparent(IceCream.Item1);
								IceCream.Item2 = AsciiHelpers.AutoTransparent(IceCream.Item2);
								IceCream.Item3 = AsciiHelpers.AutoTransparent(IceCream.Item3);
								GlyphMachine.UpdateGlyph(glyphName, IceCream.Item1, IceCream.Item2, IceCream.Item3, IceCream.Item4);
								ActionFactory.AddCodeInTransitionQueue(() => Floaters.DisplayNotify("Updated Glyph -\u00AD> " + glyphName));

							}
							else
							{
								var glyphName = args[0];
								var linear = args[1];
								GlyphMachine.UpdateGlyph(glyphName, linear);
							}
							break;
						}
					case ("StepBack_PushMapUpdate"):
                        {
							// Expects seven strings: map name, microprogram, start X, start Y, world X,
							// world Y, and a security mode.
							var args = advMsg.objectValue as string[];
							var mapName = args[0];
							var microprogram = args[1];
							var startX = args[2];
							var startY = args[3];
							var worldX = args[4];
							var worldY = args[5];
							var security = args[6];
							var Env = new OperationContext(SB.Rationale, SB.Control);
							// The transaction queue is cleared before RunFlow starts the pushed
							// map.
							ActionFactory.ClearTransactionQueue(true);
                            // Coordinates are parsed with Convert.ToInt32, so non-numeric text
                            // throws and is caught below; only the exact, case-sensitive string
                            // SECURE marks the subject as secure.
                            RunFlow(operationContext: Env,
                                mapName: mapName, startPos: new Point(Convert.ToInt32(startX), Convert.ToInt32(startY)),
                                microprogram: microprogram, worldCoords: new Point(Convert.ToInt32(worldX), Convert.ToInt32(worldY)), secureSubject: security == "SECURE");
						}
						break;
				}
			}
			catch (Exception ex)
            {
				// Handler errors are printed and not rethrown to the caller.
				Console.WriteLine(ex);
            }
		}
	}
}
