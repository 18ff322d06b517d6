/*
 * Makes a random six-letter cry by joining three two-letter syllables, each picked uniformly from
 * five.
 */
namespace StepBack.Game;

public static class NameGenerator
{
    public static string GetCryVoice()
    {
        // A new Random is made on each call instead of using the shared temporal random from the
        // global context.
        Random r = new Random();
        var res = "";
        for(int i = 0; i < 3; i++)
        {
            string add = "";
            switch (r.Next(5))
            {
                case 0:
                    add = "ne";
                    break;
                case 1:
                    add = "ve";
                    break;
                case 2:
                    add = "av";
                    break;
                case 3:
                    add = "ii";
                    break;
                case 4:
                    add = "vt";
                    break;
            }
            res += add;
        }
        return res.Trim();
    }
}
