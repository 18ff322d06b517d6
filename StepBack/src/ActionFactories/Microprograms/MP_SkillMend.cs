/*
 * Runs the Mend skill menu. It lists each party member whose carried item is a weapon. On Enter it
 * spends 9 Valor plus some Materials to restore a tenth of that weapon's maximum durability. Init
 * builds a 73x16 raster and the list; each ProcessFrame then redraws the Valor bar, the prompt and
 * the list, and passes the pending key to SendKey. SendKey checks the choice, applies the cost and
 * the repair, and rebuilds the list. Backspace writes -1 into the execution context's result,
 * which the next frame treats as the end of the menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using StepBack.Rendering;

namespace StepBack.ActionFactories.Microprograms {
	internal class MP_SkillMend : RootMicroprogram {
		/// <summary>
		/// Valor spent per mend, checked and deducted separately from the Materials cost.
		/// </summary>
		const int MEND_COST = 9;
		/// <summary>
		/// Fraction of maximum durability restored per mend; the same amount also sets the
		/// Materials cost, since one Material buys one durability point.
		/// </summary>
		const double MEND_PCT = 0.10;

		bool _isExecuting = false;
		public override bool isExecuting => _isExecuting;
		public override int boxSizeX => 73;
		public override int boxSizeY => 16;
		public override Point? location => null;

		WorldEmulator.OperationContext ocx = null;
		ScenePackage scene = null;
		/// <summary>
		/// Falls back to SB.Rationale when no operation context is stored or it carries no
		/// rationale, so party and facts lookups still resolve.
		/// </summary>
		WorldEmulator.Rationale rat => this.ocx?.ctx_Rationale ?? SB.Rationale;

		Rendering.Raster localRaster = null;
		Rendering.CharLayer WorkLayer = null;

		Rendering.ConsoleControls.ConsoleSelectList cslPlayers = null;

		int currentControl = 0;

		public override void Init(WorldEmulator.OperationContext _ocx, ScenePackage pck) {
			this.ocx = _ocx;
			this.scene = pck;

			this._isExecuting = true;

			this.localRaster = new Rendering.Raster(this.boxSizeX, this.boxSizeY);
			this.WorkLayer = this.localRaster.AddNewLayer<Rendering.CharLayer>();
			this.WorkLayer.SetTransparent();
			this.WorkLayer.ResetLayer();

			this.BuildPlayersList();

			AlwaysOnTop.UpdateHeader(this.ocx.ctx_Rationale);
		}

		/// <summary>
		/// Rebuilds the selection list from the friendly party, skipping empty slots, members
		/// without a character identity, and carried items that are missing, named "Nothing" or not
		/// weapons. Each entry pairs a padded text row with the entity itself, which SendKey reads
		/// back as the mend target. With keepPos the new list takes the old cursor index, as after
		/// a successful mend, so the cursor keeps its row.
		/// </summary>
		void BuildPlayersList(bool keepPos = false) {
			WorldEmulator.WorldEntity[] players = this.rat.GameCtx.FriendlyParty;
			List<(string, object)> _options = new List<(string, object)>();

			for (int x = 0; x < players.Length; x++) {
				WorldEmulator.WorldEntity ent = players[x];
				if (ent == null) continue;

				WorldEmulator.CharacterEntity cent = ent.CharacterIdentity;
				if (cent == null) continue;

				WorldEmulator.ItemEntity carry = ent.GetCarry();
				if (carry == null || carry.Name == "Nothing") continue;
				if (!(carry is Models.ItemWeapon w)) continue;

				// Compute current cost and available indication
				long max = StepBack.Game.LimiterLogic.GetWeaponMaxdur(w);
				// Repair amount is 10% of max, rounded and never below 1: max 47 gives 5, max 3
				// rounds to 0 and is raised to 1. Math.Round sends halves to even, so max 45 gives
				// 4.
				long dmg = Math.Max(1L, Convert.ToInt64(Math.Round(max * MEND_PCT)));
				long costMaterials = dmg; // 1 Material -> 1 durability
				string entry = (ent.GetName(false) ?? "").PadRight(6) +
				               $"[{w.GetNaturalName()}]".PadRight(23) +
				               $"DUR: {w.Value}/{max}".PadRight(15) +
				               $"ATK: {w.Power}".PadRight(10) +
				               $"COST: ♦{costMaterials}".PadRight(12);

				_options.Add((entry, ent));
			}

			// A placeholder with a null payload keeps the list non-empty; Enter on it fails the
			// target check in SendKey.
			if (_options.Count == 0) _options.Add(("(No party weapons)", null));

			// Read before the list is replaced, because the old list's cursor is gone once the new
			// one is assigned.
			int oldPos = this.cslPlayers?.selectPos ?? 0;
			this.cslPlayers = new Rendering.ConsoleControls.ConsoleSelectList(64, _options, null, false, 5);
			if (keepPos) this.cslPlayers.selectPos = oldPos;
		}

		public override char[][] ProcessFrame(WorldEmulator.OperationContext _ocx, ScenePackage pck) {
			// A result written into the execution context, such as the -1 from Backspace, ends the
			// menu on the next frame and returns the layer without redrawing it.
			if (isExecuting && _ocx?.ctx_ExecutionContext?.result != null) {
				this._isExecuting = false;
				this.ProcessResult();
				return this.WorkLayer.GetRaster();
			}

			if (isExecuting) {
				this.WorkLayer.FillLayer(' ');
				this.DrawValorBar();

				this.WorkLayer.WriteText($"Select target weapon to mend:", 2, 3);

				if (this.cslPlayers != null) this.WorkLayer.WriteText(this.cslPlayers.GetRaster(), 2, 6);

				this.WorkLayer.WriteText($"Action: Mend selected weapon (cost {MEND_COST} Valor).", 2, this.boxSizeY - 3);
				this.WorkLayer.WriteText($"Back: Exit.", 2, this.boxSizeY - 2);

				// The key is handled after the frame is drawn, so its effects appear on the
				// following frame.
				SendKey(pck);
			}

			return this.WorkLayer.GetRaster();
		}

		/// <summary>
		/// Draws a 40-cell bar of current over ceiling Valor, capped at full, with a zero or
		/// negative ceiling treated as 1. For 15 of 30, pct is 0.5 and 20 cells fill. Colouring
		/// starts at x + 8 because "Valor: [" is eight characters wide, which lines it up with the
		/// inside of the bar.
		/// </summary>
		void DrawValorBar() {
			int barLength = 40;
			int x = 2;
			int y = 1;
			int cur = WorldEmulator.ValorSystem.CurrentValor;
			int max = WorldEmulator.ValorSystem.ValorCeiling;
			if (max <= 0) max = 1;
			double pct = Math.Min(1.0, (double)cur / (double)max);
			int filled = Convert.ToInt32(Math.Round(pct * barLength));

			char[] bar = new char[barLength];
			for (int i = 0; i < barLength; i++) bar[i] = i < filled ? '■' : ' ';

			this.WorkLayer.WriteText($"Valor: [{new string(bar)}] {cur}/{max}", x, y);
			// Colorize the bar
			if (filled > 0) this.scene.ColorizeRegion(x + 8, y, filled, 1, ConsoleColor.Black, ConsoleColor.Yellow);
			this.scene.ColorizeRegion(x + 8 + filled, y, barLength - filled, 1, ConsoleColor.Black, ConsoleColor.White);
		}

		public override void SendKey(ScenePackage scene) {
			if (scene.fn_input == null) return;

			// Route to list
			if (this.cslPlayers != null) this.cslPlayers.EvalConsoleKey((ConsoleKey)scene.fn_input);

			// The list sees every key first, so arrow keys move its cursor and need nothing more
			// in this switch.
			switch (scene.fn_input) {
				case ConsoleKey.Enter:
					(string, object)? s1 = this.cslPlayers?.GetCurrentOption();
					WorldEmulator.WorldEntity target = s1?.Item2 as WorldEmulator.WorldEntity;
					if (target == null) {
						Rendering.Floaters.HeaderNotify($"No valid weapon target selected");
						Rendering.Sound.SfxLogic.FireSfx("Menu_Back");
						break;
					}

					WorldEmulator.ItemEntity carry = target.GetCarry();
					if (carry == null || !(carry is Models.ItemWeapon w2)) {
						Rendering.Floaters.HeaderNotify($"Selected target has no weapon to mend");
						Rendering.Sound.SfxLogic.FireSfx("Menu_Back");
						break;
					}

					// Use materials to mend: 10% of max dur, cost 1 Material per durability point
					long max2 = StepBack.Game.LimiterLogic.GetWeaponMaxdur(w2);
					long dmg2 = Math.Max(1L, Convert.ToInt64(Math.Round(max2 * MEND_PCT)));
					int materialCost = Convert.ToInt32(dmg2);
					// All checks run before anything is deducted, in this order: Materials, Valor,
					// then durability already at max. The first failure shows a notice, plays the
					// back sound and changes nothing.
					long materials = this.rat.State.Facts.Materials;
					if (materials < materialCost) {
						Rendering.Floaters.HeaderNotify($"Not enough Materials to use Mend");
						Rendering.Sound.SfxLogic.FireSfx("Menu_Back");
						break;
					}
					if (WorldEmulator.ValorSystem.CurrentValor < MEND_COST) {
						Rendering.Floaters.HeaderNotify($"Not enough Valor to use Mend");
						Rendering.Sound.SfxLogic.FireSfx("Menu_Back");
						break;
					}

					if (!(w2.Value < max2)) {
						Rendering.Floaters.HeaderNotify($"Weapon Dur already maxed out.");
						Rendering.Sound.SfxLogic.FireSfx("Menu_Back");
						break;
					}

					// Both pools are clamped at zero and the repair is capped at max. A weapon at
					// 45 of 47 gains only 2 yet still pays the full 5 Materials.
					this.rat.State.Facts.Materials = Math.Max(0L, this.rat.State.Facts.Materials - materialCost);
					WorldEmulator.ValorSystem.CurrentValor = Math.Max(0, WorldEmulator.ValorSystem.CurrentValor - MEND_COST);
					long old2 = w2.Value;
					w2.Value = Math.Min(max2, w2.Value + dmg2);
					Rendering.AlwaysOnTop.UpdateHeader(this.rat);
					Rendering.Floaters.HeaderNotify($"Repaired {target.GetName(false)}'s {w2.GetNaturalName()} : {old2} -> {w2.Value}");
					Rendering.Sound.SfxLogic.FireSfx("Text_Notify");
					this.BuildPlayersList(true);
					break;
				case ConsoleKey.Backspace:
					_isExecuting = false;
					if (this.ocx?.ctx_ExecutionContext != null) this.ocx.ctx_ExecutionContext.result = -1L;
					Rendering.Sound.SfxLogic.FireSfx("Menu_Back");
					break;
				case ConsoleKey.UpArrow:
				case ConsoleKey.DownArrow:
					break;
			}
			// Clearing the key makes sure it is handled once, including keys the switch ignores.
			scene.fn_input = null;
		}

		public override void ProcessResult() {
		}
	}
}
