/*
 * Holds the state of one core battle (stances, the fight strip, quick-time-event word and result,
 * damage and counter flags) behind the static Instance. InitInstance builds Instance and the
 * battle YAML data, lays out the starting strip, switches the game context, queues a transition,
 * updates the header and background, and then hands control to CoreBattleWorkFlow.TickCoreBattle.
 * ProcessFight records the old strip before applying an impact through Fight.
 * UpdateAudiovisualState queues code that picks music and border colours from where the wall sits
 * in the strip.
 */
using System;
using System.Text;

namespace StepBack.WorldEmulator
{
  public class CoreBattleContext
  {
    public string BattleName;

    public CoreBattleState State;
    public CoreBattleStance PlayerStance;
    public CoreBattleStance EnemyStance;

    /// <summary>
    /// Parsed from the YAML ROOT section on every read, so CoreBattleYaml.Instance must already be
    /// set, and Enum.Parse throws if the value is not a ConsoleColor name.
    /// </summary>
    internal ConsoleColor LightColor => (ConsoleColor)Enum.Parse(typeof(ConsoleColor), CoreBattleYaml.Instance.Battle["ROOT"]["EnemyColor"]);
    internal ConsoleColor DarkColor => (ConsoleColor)Enum.Parse(typeof(ConsoleColor), CoreBattleYaml.Instance.Battle["ROOT"]["EnemyDarkColor"]);

    public static CoreBattleContext Instance { get; set; }

    public string PrevFight = ">>>>>▓<<<<<";
    public string CurrentFight = ">>>>>▓<<<<<";

    public string? QTE_Word = null;
    public bool QTE_Success = false;

    public CoreBattleSide ResultSide = CoreBattleSide.None;
    public int ResultDmg = 0;

    public bool AllowedToCounter = false;
    public bool IsCountering = false;

    public CoreBattleContext(string battleName)
    {
      this.BattleName = battleName;
      this.State = CoreBattleState.FirstStart;
      this.PlayerStance = CoreBattleStance.Attack;
      this.EnemyStance = (CoreBattleStance)SB.Random.Next(2);
    }

    /// <summary>
    /// Builds player arrows, gap spaces, the wall and core arrows, so (2, 1, 3) gives "&gt;&gt;
    /// ▓&lt;&lt;&lt;" and the defaults give the same strip as the field initialisers.
    /// </summary>
    public Fight GenerateFight(int player = 5, int walldistance = 0, int core = 5)
    {
      StringBuilder sbStr = new StringBuilder();
      for (int i = 0; i < player; i++) sbStr.Append('>');
      for (int i = 0; i < walldistance; i++) sbStr.Append(' ');
      sbStr.Append('▓');
      for (int i = 0; i < core; i++) sbStr.Append('<');
      return new Fight(sbStr.ToString());
    }

    internal void ProcessFight(CoreBattleSide side, int dmg)
    {
      // The old strip is kept before the change so PrevFight and CurrentFight can be compared
      // after the impact.
      this.PrevFight = this.CurrentFight;
      Fight current = new Fight(this.CurrentFight);
      current.ExecImpact(side, dmg);
      this.CurrentFight = current.ToString();
    }

    public static void InitInstance(string _BattleName, OperationContext ocx)
    {
      Instance = new(_BattleName);
      // Set here before anything reads LightColor or DarkColor.
      CoreBattleYaml.Instance = new(_BattleName);

      // The strip is 11 + 1 + 20 = 32 characters, and PrevFight is made equal so no change shows
      // on the first tick.
      Instance.CurrentFight = Instance.GenerateFight(11, 0, 20).ToString();
      Instance.PrevFight = Instance.CurrentFight;

      ocx.ctx_Rationale.State.Context = GameContext.COREBATTLE;

      var transition = new StepBack.ActionFactories.ScenePackage()
      {
        Raster = StepBack.Game.GameEngine.Transition_SubRaster,
        Name = "TR_LineWipeScreenReverseShow",
      };
      StepBack.ActionFactories.ActionFactory.RequestTransition(transition, false);

      StepBack.Rendering.AlwaysOnTop.UpdateHeader((WorldState)null);

      StepBack.ActionFactories.ActionFactory.SetDynamicAnimationBackground(_BattleName, true);

      // Called last so the workflow starts with context, transition and background already in
      // place.
      CoreBattleWorkFlow.TickCoreBattle(Instance);
    }

    public static void UpdateAudiovisualState() => 
      StepBack.ActionFactories.ActionFactory.AddCodeInTransitionQueue(new Action(() =>
      {
        string aSide = CoreBattleContext.Instance.CurrentFight;
        int x = aSide.IndexOf('▓');
        var params1 = new Action(() =>
        {
          string bground = "Battle12_BossPlayerCritical";
          // The check keeps music and the sound effect from firing again while the same track is
          // already playing.
          if (StepBack.Rendering.Sound.MusicLogic.CurrentMusic != bground)
          {
            StepBack.Rendering.Sound.MusicLogic.TransitionMusic(bground);
            StepBack.Rendering.Sound.SfxLogic.FireSfx("CorruptionDamage");

            StepBack.Rendering.ColorGrid.ColorizeRegion(
                  0, 1, 119, 1,
                  ConsoleColor.Black,
                  ConsoleColor.DarkRed);
            StepBack.Rendering.ColorGrid.ColorizeRegion(
                  0, 27, 119, 1,
                  ConsoleColor.Black,
                  ConsoleColor.DarkRed);
          }
        });
        var params2 = new Action(() =>
        {
          string bground = "Battle12_Boss";
          if (StepBack.Rendering.Sound.MusicLogic.CurrentMusic != bground)
          {
            StepBack.Rendering.Sound.MusicLogic.TransitionMusic(bground);
            StepBack.Rendering.Sound.SfxLogic.FireSfx("VRUN_HealthGet");

            StepBack.Rendering.ColorGrid.ColorizeRegion(
                  0, 1, 119, 1,
                  ConsoleColor.Black,
                  ConsoleColor.White);
            StepBack.Rendering.ColorGrid.ColorizeRegion(
                  0, 27, 119, 1,
                  ConsoleColor.Black,
                  ConsoleColor.White);
          }
        });
        // With the starting 32-character strip the cut-off is 32 / 3 = 10; the wall starts at
        // index 11, so the normal track plays until the wall falls below index 10.
        if (x < aSide.Length / 3)
          params1();
        else
          params2();
      }), false);

  }
}
