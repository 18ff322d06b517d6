using System;

namespace StepBack.WorldEmulator
{
  // 911997654321999988887654
  //    |        ↑  ↑  ↑    ↑
  // MEGA        K  H  D    O (ticks)
  public class Clock
  {
    // WHY: so we can see epoch as number
    public static long GetMegaTicks(DateTime? time = null)
    {
      // Null means the current UTC instant; a given DateTime is used as is, whatever its Kind.
      decimal tics = (decimal)((time is not null) ? ((DateTime)time).Ticks : DateTime.UtcNow.Ticks);
      // Dividing by a million turns 100 ns ticks into tenths of a second, e.g. 638000000000000000
      // ticks gives 638000000000.
      decimal mtcs = tics / 1000 / 1000; //ticks/K/H = M
      long mtc = Convert.ToInt64(mtcs);
      return mtc;
    }

    // WHY: so we can see epoch as number
    public static string GetEpoch(DateTime? time = null)
    {
      long MT = GetMegaTicks(time);
      return GetEpoch(MT);
    }
    /// <summary>
    /// Keeps "Epoch-" plus the first two groups and their colons, e.g. "Epoch-638:000".
    /// </summary>
    public static string GetEpochSmall(DateTime? time = null) => GetEpoch(time).Substring(0, 13);
    public static string GetEpoch(long MT)
    {
      string MTi = MT.ToString();
      // Needs at least 11 digits or Substring throws; a 12-digit value drops its last digit.
      string epoch = $"Epoch-{MTi.Substring(0, 3)}:{MTi.Substring(3, 3)}:{MTi.Substring(6, 3)}::{MTi.Substring(9, 2)}";
      return epoch;
    }
  }
}
