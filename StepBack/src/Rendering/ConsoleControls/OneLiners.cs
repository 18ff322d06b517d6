/*
 * Builds a one-line bar of maxValue cells framed by a marker at each end, filling the first
 * currentValue cells. For example, max 3, current 1, party gives ▄▓░░▄, while a full bar uses █
 * for its filled cells.
 */
namespace StepBack.Rendering.ConsoleControls
{
    public static class OneLiners
    {
        public static char[] GetTurnCounter(int maxValue, int currentValue, bool isParty)
        {
            // The two extra slots hold the end markers, so the cells occupy indices 1 to maxValue.
            int lenOfArray = maxValue + 2;
            char[] func = new char[lenOfArray];
            char marker = (isParty ? '▄' : '▀');
            char lineEmpty = '░';
            char lineBoundaryIndicator = '▓';
            if (currentValue >= maxValue)
                lineBoundaryIndicator = '█';
            for (int i = 0; i < maxValue; i++)
            {
                int arrayKey = i + 1;
                if (i < currentValue)
                    func[arrayKey] = lineBoundaryIndicator;
                else
                    func[arrayKey] = lineEmpty;
            }
            func[0] = marker;
            func[lenOfArray - 1] = marker;
            return func;
        }
    }
}
