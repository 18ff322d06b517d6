/*
 * Holds three counters, each starting at zero, of spikes, blocks and symbols eaten.
 */
namespace StepBack
{
    public class VrunReport
    {
        public int SpikesEaten = 0;
        public int BlocksEaten = 0;
        public int SymbolsEaten = 0;
    }
}
