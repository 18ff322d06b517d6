/*
 * Defines the game's named sound effects and the throttled playback object each one becomes. Each
 * SfxTemplates property builds a fresh SfxEntity on every read, with Name set from the property's
 * own identifier; Voice alone also sets Path and Volume. An SfxEntity needs its sfxWrapper
 * assigned before Fire or Stop. Fire forwards Path, Volume and an optional stream to that
 * wrapper's PlayFile at most once per 60 ms window, tracked in LastFire.
 */
using System;
using System.IO;

namespace StepBack.Rendering.Sound
{
    /// <summary>
    /// The class has no fields, so reading a property never returns a cached instance. Two reads of
    /// the same property give distinct objects with separate LastFire and sfxWrapper, and reference
    /// comparison between them is false. Compare Name instead, or keep one instance when the 60 ms
    /// throttle must apply across calls.
    /// </summary>
    public class SfxTemplates
    {
        /// <summary>
        /// Voice is the only template with Path and Volume set: Fire passes the string "Voice" as
        /// the path and 33 as the volume to PlayFile.
        /// </summary>
        public SfxEntity Voice => new SfxEntity { Name = nameof(Voice), Path = "Voice", Volume = 33};

        /// <summary>
        /// From here on each template sets only Name, so Path and Volume stay null on the new
        /// instance, and Fire passes null for both unless they are assigned after the property is
        /// read.
        /// </summary>
        public SfxEntity BonusSfx => new SfxEntity { Name = nameof(BonusSfx)};
        public SfxEntity HDDNoises => new SfxEntity { Name = nameof(HDDNoises)};
        public SfxEntity HardReboot => new SfxEntity { Name = nameof(HardReboot)};
        public SfxEntity CorruptionDamage => new SfxEntity { Name = nameof(CorruptionDamage)};
        public SfxEntity Rescue => new SfxEntity { Name = nameof(Rescue)};
        public SfxEntity Pickup_Artifact => new SfxEntity { Name = nameof(Pickup_Artifact)};
        public SfxEntity Mine => new SfxEntity { Name = nameof(Mine)};
        public SfxEntity GhostCoinGet => new SfxEntity { Name = nameof(GhostCoinGet)};
        public SfxEntity CoinGet => new SfxEntity { Name = nameof(CoinGet)};
        public SfxEntity Escape => new SfxEntity { Name = nameof(Escape)};
        public SfxEntity SwordBlock => new SfxEntity { Name = nameof(SwordBlock)};
        /// <summary>
        /// nameof makes each Name string match its property identifier exactly, including case and
        /// underscores, so renaming a property also changes the Name value any lookup by string
        /// sees.
        /// </summary>
        public SfxEntity SwordHit => new SfxEntity { Name = nameof(SwordHit)};
        public SfxEntity SwordCombo => new SfxEntity { Name = nameof(SwordCombo)};
        public SfxEntity CrashBlock => new SfxEntity { Name = nameof(CrashBlock)};
        public SfxEntity Crash => new SfxEntity { Name = nameof(Crash)};
        public SfxEntity CrashPrepare => new SfxEntity { Name = nameof(CrashPrepare)};
        public SfxEntity Hammer => new SfxEntity { Name = nameof(Hammer)};
        public SfxEntity Slice => new SfxEntity { Name = nameof(Slice)};
        public SfxEntity Stab => new SfxEntity { Name = nameof(Stab)};
        public SfxEntity StabBlock => new SfxEntity { Name = nameof(StabBlock)};
        public SfxEntity Bonk => new SfxEntity { Name = nameof(Bonk)};
        /// <summary>
        /// Numbered variants such as Punch1 to Punch3 are unrelated entities with their own
        /// LastFire, so firing Punch1 and then Punch2 within 60 ms calls PlayFile for both; the
        /// throttle applies only per instance.
        /// </summary>
        public SfxEntity Punch1 => new SfxEntity { Name = nameof(Punch1)};
        public SfxEntity Punch2 => new SfxEntity { Name = nameof(Punch2)};
        public SfxEntity Punch3 => new SfxEntity { Name = nameof(Punch3)};
        public SfxEntity Slash => new SfxEntity { Name = nameof(Slash)};
        public SfxEntity SlashWrong => new SfxEntity { Name = nameof(SlashWrong)};
        public SfxEntity SlashRight => new SfxEntity { Name = nameof(SlashRight)};
        public SfxEntity PunchBlock => new SfxEntity { Name = nameof(PunchBlock)};
        public SfxEntity NewGame => new SfxEntity { Name = nameof(NewGame)};
        public SfxEntity Startup => new SfxEntity { Name = nameof(Startup)};
        public SfxEntity LoudBang => new SfxEntity { Name = nameof(LoudBang)};
        public SfxEntity MiniBonus => new SfxEntity { Name = nameof(MiniBonus)};
        public SfxEntity World_Move => new SfxEntity { Name = nameof(World_Move)};
        public SfxEntity MicroWorld_Move => new SfxEntity { Name = nameof(MicroWorld_Move)};
        public SfxEntity TunnelRun_Turn => new SfxEntity { Name = nameof(TunnelRun_Turn)};
        public SfxEntity TunnelRun_Land => new SfxEntity { Name = nameof(TunnelRun_Land)};
        public SfxEntity TunnelRun_Jump => new SfxEntity { Name = nameof(TunnelRun_Jump)};
        public SfxEntity TunnelRun_Die => new SfxEntity { Name = nameof(TunnelRun_Die)};
        public SfxEntity TunnelRun_WallJump => new SfxEntity { Name = nameof(TunnelRun_WallJump)};
        public SfxEntity TunnelRun_EnterVRUN => new SfxEntity { Name = nameof(TunnelRun_EnterVRUN)};
        public SfxEntity VRUN_HealthGet => new SfxEntity { Name = nameof(VRUN_HealthGet)};
        public SfxEntity VRUN_DamageRespawn => new SfxEntity { Name = nameof(VRUN_DamageRespawn)};
        public SfxEntity VRUN_Teleport => new SfxEntity { Name = nameof(VRUN_Teleport)};
        public SfxEntity VRUN_BreakBlock => new SfxEntity { Name = nameof(VRUN_BreakBlock)};
        public SfxEntity Cavern_Open => new SfxEntity { Name = nameof(Cavern_Open)};
        public SfxEntity Cavern_Mega => new SfxEntity { Name = nameof(Cavern_Mega)};
        public SfxEntity Viral_Open => new SfxEntity { Name = nameof(Viral_Open)};
        public SfxEntity Viral_Close => new SfxEntity { Name = nameof(Viral_Close)};
        public SfxEntity Text_Item => new SfxEntity { Name = nameof(Text_Item)};
        public SfxEntity Text => new SfxEntity { Name = nameof(Text)};
        public SfxEntity TextQuad => new SfxEntity { Name = nameof(TextQuad)};
        public SfxEntity Scanner => new SfxEntity { Name = nameof(Scanner)};
        public SfxEntity BiosCrunch => new SfxEntity { Name = nameof(BiosCrunch)};
        public SfxEntity Text_Stop => new SfxEntity { Name = nameof(Text_Stop)};
        public SfxEntity Menu_Move => new SfxEntity { Name = nameof(Menu_Move)};
        public SfxEntity Menu_Back => new SfxEntity { Name = nameof(Menu_Back)};
        public SfxEntity Menu_Select => new SfxEntity { Name = nameof(Menu_Select)};
        public SfxEntity Menu_Action => new SfxEntity { Name = nameof(Menu_Action)};
        public SfxEntity Text_Notify => new SfxEntity { Name = nameof(Text_Notify)};
        public SfxEntity Text_Open => new SfxEntity { Name = nameof(Text_Open)};
        public SfxEntity Text_Close => new SfxEntity { Name = nameof(Text_Close)};
        public SfxEntity Damage => new SfxEntity { Name = nameof(Damage)};
        public SfxEntity SimulationCritical => new SfxEntity { Name = nameof(SimulationCritical)};
        public SfxEntity SimulationError => new SfxEntity { Name = nameof(SimulationError)};
        public SfxEntity Loaded => new SfxEntity { Name = nameof(Loaded)};
        public SfxEntity LoadedFirmware => new SfxEntity { Name = nameof(LoadedFirmware)};
        public SfxEntity Item_Break => new SfxEntity { Name = nameof(Item_Break)};
        public SfxEntity Item_Get => new SfxEntity { Name = nameof(Item_Get)};
        public SfxEntity Noise => new SfxEntity { Name = nameof(Noise)};
        public SfxEntity UpcomingCall => new SfxEntity { Name = nameof(UpcomingCall)};
        public SfxEntity Destroy => new SfxEntity { Name = nameof(Destroy)};
        /// <summary>
        /// The digits in Victory15, Victory27 and the other Victory names are part of the
        /// identifier only; nothing in this class turns them into values.
        /// </summary>
        public SfxEntity Victory15 => new SfxEntity { Name = nameof(Victory15)};
        public SfxEntity Victory27 => new SfxEntity { Name = nameof(Victory27)};
        public SfxEntity Victory3 => new SfxEntity { Name = nameof(Victory3)};
        public SfxEntity Victory4 => new SfxEntity { Name = nameof(Victory4)};
        public SfxEntity Victory6 => new SfxEntity { Name = nameof(Victory6)};
        public SfxEntity FirmwareCarelessVictory => new SfxEntity { Name = nameof(FirmwareCarelessVictory)};
        public SfxEntity TinyClock => new SfxEntity { Name = nameof(TinyClock)};
        public SfxEntity Defeat => new SfxEntity { Name = nameof(Defeat)};
        public SfxEntity CrashBoot => new SfxEntity { Name = nameof(CrashBoot)};
        public SfxEntity CrashBoot2 => new SfxEntity { Name = nameof(CrashBoot2)};
        /// <summary>
        /// Boot1 through Boot5 follow the same pattern as the other numbered families: five
        /// separate properties with no shared state between the objects they return.
        /// </summary>
        public SfxEntity Boot1 => new SfxEntity { Name = nameof(Boot1)};
        public SfxEntity Boot2 => new SfxEntity { Name = nameof(Boot2)};
        public SfxEntity Boot3 => new SfxEntity { Name = nameof(Boot3)};
        public SfxEntity Boot4 => new SfxEntity { Name = nameof(Boot4)};
        public SfxEntity Boot5 => new SfxEntity { Name = nameof(Boot5)};
        public SfxEntity CoreMiss => new SfxEntity { Name = nameof(CoreMiss)};
        public SfxEntity OpenPointer => new SfxEntity { Name = nameof(OpenPointer)};
        public SfxEntity CoreSlice => new SfxEntity { Name = nameof(CoreSlice)};
        public SfxEntity CoreOpenMenu => new SfxEntity { Name = nameof(CoreOpenMenu)};
        public SfxEntity CoreBanner => new SfxEntity { Name = nameof(CoreBanner)};
        public SfxEntity CorePlayerDefense => new SfxEntity { Name = nameof(CorePlayerDefense)};
        public SfxEntity CorePlayerAttack => new SfxEntity { Name = nameof(CorePlayerAttack)};
        /// <summary>
        /// The VHS_ group holds the largest numbered families, up to VHS_Laser1 through VHS_Laser7;
        /// each is still a plain Name-only template.
        /// </summary>
        public SfxEntity VHS_Blast1 => new SfxEntity { Name = nameof(VHS_Blast1)};
        public SfxEntity VHS_Blast2 => new SfxEntity { Name = nameof(VHS_Blast2)};
        public SfxEntity VHS_Blast3 => new SfxEntity { Name = nameof(VHS_Blast3)};
        public SfxEntity VHS_Blast4 => new SfxEntity { Name = nameof(VHS_Blast4)};
        public SfxEntity VHS_Charge1 => new SfxEntity { Name = nameof(VHS_Charge1)};
        public SfxEntity VHS_Charge2 => new SfxEntity { Name = nameof(VHS_Charge2)};
        public SfxEntity VHS_Charge3 => new SfxEntity { Name = nameof(VHS_Charge3)};
        public SfxEntity VHS_Charge4 => new SfxEntity { Name = nameof(VHS_Charge4)};
        public SfxEntity VHS_Chime1 => new SfxEntity { Name = nameof(VHS_Chime1)};
        public SfxEntity VHS_Chime2 => new SfxEntity { Name = nameof(VHS_Chime2)};
        public SfxEntity VHS_Deflect1 => new SfxEntity { Name = nameof(VHS_Deflect1)};
        public SfxEntity VHS_Deflect2 => new SfxEntity { Name = nameof(VHS_Deflect2)};
        public SfxEntity VHS_Deflect3 => new SfxEntity { Name = nameof(VHS_Deflect3)};
        public SfxEntity VHS_Deflect4 => new SfxEntity { Name = nameof(VHS_Deflect4)};
        public SfxEntity VHS_Explosion1 => new SfxEntity { Name = nameof(VHS_Explosion1)};
        public SfxEntity VHS_Explosion2 => new SfxEntity { Name = nameof(VHS_Explosion2)};
        public SfxEntity VHS_Explosion3 => new SfxEntity { Name = nameof(VHS_Explosion3)};
        public SfxEntity VHS_Impact1 => new SfxEntity { Name = nameof(VHS_Impact1)};
        public SfxEntity VHS_Impact2 => new SfxEntity { Name = nameof(VHS_Impact2)};
        public SfxEntity VHS_Impact3 => new SfxEntity { Name = nameof(VHS_Impact3)};
        public SfxEntity VHS_Jump1 => new SfxEntity { Name = nameof(VHS_Jump1)};
        public SfxEntity VHS_Jump2 => new SfxEntity { Name = nameof(VHS_Jump2)};
        public SfxEntity VHS_Laser1 => new SfxEntity { Name = nameof(VHS_Laser1)};
        public SfxEntity VHS_Laser2 => new SfxEntity { Name = nameof(VHS_Laser2)};
        public SfxEntity VHS_Laser3 => new SfxEntity { Name = nameof(VHS_Laser3)};
        public SfxEntity VHS_Laser4 => new SfxEntity { Name = nameof(VHS_Laser4)};
        public SfxEntity VHS_Laser5 => new SfxEntity { Name = nameof(VHS_Laser5)};
        public SfxEntity VHS_Laser6 => new SfxEntity { Name = nameof(VHS_Laser6)};
        public SfxEntity VHS_Laser7 => new SfxEntity { Name = nameof(VHS_Laser7)};
        public SfxEntity VHS_Spring => new SfxEntity { Name = nameof(VHS_Spring)};
        public SfxEntity VHS_Step1 => new SfxEntity { Name = nameof(VHS_Step1)};
        public SfxEntity VHS_Step2 => new SfxEntity { Name = nameof(VHS_Step2)};
        public SfxEntity VHS_Step3 => new SfxEntity { Name = nameof(VHS_Step3)};
        public SfxEntity VHS_Wave => new SfxEntity { Name = nameof(VHS_Wave)};
        public SfxEntity ValorChoiceHigh => new SfxEntity { Name = nameof(ValorChoiceHigh)};
        public SfxEntity ValorChoiceLow => new SfxEntity { Name = nameof(ValorChoiceLow)};
        public SfxEntity ValorWindow => new SfxEntity { Name = nameof(ValorWindow)};
        public SfxEntity ValorLost => new SfxEntity { Name = nameof(ValorLost)};
        public SfxEntity ValorTick => new SfxEntity { Name = nameof(ValorTick)};
        /// <summary>
        /// ValorFull closes the list; a new sound is added as another property in the same form,
        /// with Name only or with Path and Volume set as Voice does.
        /// </summary>
        public SfxEntity ValorFull => new SfxEntity { Name = nameof(ValorFull)};
    }

    /// <summary>
    /// One playable sound: it holds what to play (Path, Volume), how to play it (sfxWrapper) and
    /// when it last played (LastFire), all as instance state that entities do not share.
    /// </summary>
    public class SfxEntity
    {
        /// <summary>
        /// Handed as the first argument to PlayFile; Name is not read by Fire or Stop.
        /// </summary>
        public string Path;
        public string Name;
        /// <summary>
        /// Starts null and must be assigned before Fire or Stop, which call it with no null check.
        /// </summary>
        public AudioWrapper_NAudio sfxWrapper = null;
        /// <summary>
        /// Null means no volume was chosen; Fire passes the nullable value through as is.
        /// </summary>
        public int? Volume = null;
        /// <summary>
        /// UtcNow of the last call that reached PlayFile; null until then, which lets the first
        /// Fire skip the throttle check.
        /// </summary>
        public DateTime? LastFire = null;
        public void Fire(MemoryStream stream = null)
        {
            if (LastFire != null)
            {
                // diff is the time past the end of the 60 ms window. With LastFire at 10.000 s, a
                // call at 10.050 s gives -10 ms and is dropped without touching LastFire. A call
                // at 10.070 s gives +10 ms, calls PlayFile, and restarts the window at 10.070 s. A
                // call at exactly 60 ms gives zero and is dropped.
                var diff = DateTime.UtcNow - (LastFire.Value + TimeSpan.FromMilliseconds(60));
                if (diff.TotalMilliseconds > 0)
                {
                    sfxWrapper.PlayFile(Path, false, Volume, stream);
                    // Set only after PlayFile returns, so if PlayFile throws, the window is not
                    // restarted.
                    LastFire = DateTime.UtcNow;
                }
            }
            else
            {
                // First play on this instance: there is no window to check, so it always calls
                // PlayFile and starts the window.
                sfxWrapper.PlayFile(Path, false, Volume, stream);
                LastFire = DateTime.UtcNow;
            }
        }
        public void Stop()
        {
            // Stop leaves LastFire alone, so a Fire within 60 ms of the last play is still dropped
            // after stopping.
            sfxWrapper.StopFile();
        }
    }
}
