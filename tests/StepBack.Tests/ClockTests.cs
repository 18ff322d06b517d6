using StepBack.WorldEmulator;
using Xunit;

namespace StepBack.Tests
{
    public class ClockTests
    {
        [Fact]
        public void EpochOfAGivenInstantGroupsItsMegaTicks()
        {
            var time = new DateTime(2023, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            long mega = Clock.GetMegaTicks(time);
            // One mega tick is 1,000,000 ticks of 100 ns, which is 0.1 s.
            Assert.Equal(time.Ticks / 1000000, mega);
            string s = mega.ToString();
            // The first eleven digits are grouped 3:3:3::2.
            Assert.Equal($"Epoch-{s.Substring(0, 3)}:{s.Substring(3, 3)}:{s.Substring(6, 3)}::{s.Substring(9, 2)}", Clock.GetEpoch(time));
            Assert.Equal(Clock.GetEpoch(time).Substring(0, 13), Clock.GetEpochSmall(time));
        }
    }
}
