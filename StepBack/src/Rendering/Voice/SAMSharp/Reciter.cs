using System.Collections.Generic;
using System.Text;

namespace StepBack.Rendering.Voice.SAMSharp;

/// <summary>
/// English text to SAM phonemes by letter rules. A rule "prefix(match)suffix=phonemes" applies
/// where the text at the position starts with match and the text around it fits the prefix and
/// suffix patterns; letters stand for themselves and the signs for classes of letters.
/// </summary>
internal static class Reciter
{
    /// <summary>
    /// Each bit marks one class of character in Tables.charFlags; only codes below 128 are looked
    /// up there.
    /// </summary>
    const int FLAG_NUMERIC = 0x01, FLAG_RULESET2 = 0x02, FLAG_VOICED = 0x04, FLAG_0X08 = 0x08;
    const int FLAG_DIPHTHONG = 0x10, FLAG_CONSONANT = 0x20, FLAG_VOWEL_OR_Y = 0x40, FLAG_ALPHA_OR_QUOT = 0x80;

    class Rule
    {
        public string pre, match, post, target;
        public Rule(string rule)
        {
            // The last '=' splits the rule, so an '=' earlier in it stays part of the source.
            int eq = rule.LastIndexOf('=');
            target = rule.Substring(eq + 1);
            string source = rule.Substring(0, eq);
            int open = source.LastIndexOf('(');
            int close = source.IndexOf(')', open);
            pre = source.Substring(0, open);
            match = source.Substring(open + 1, close - open - 1);
            post = source.Substring(close + 1);
        }
    }

    static readonly Dictionary<char, List<Rule>> rules = new Dictionary<char, List<Rule>>();
    static readonly List<Rule> rules2 = new List<Rule>();

    static Reciter()
    {
        foreach (var r in Tables.rules)
        {
            var rule = new Rule(r);
            // Rules are grouped by the first letter of their match and kept in table order, and
            // the first one that fits wins, so the order in Tables.rules matters.
            if (!rules.TryGetValue(rule.match[0], out var list)) rules[rule.match[0]] = list = new List<Rule>();
            list.Add(rule);
        }
        foreach (var r in Tables.rules2) rules2.Add(new Rule(r));
    }

    /// <summary>
    /// Outside the text this gives '\0', so patterns near either end compare against that instead
    /// of throwing.
    /// </summary>
    static char At(string text, int pos) => pos >= 0 && pos < text.Length ? text[pos] : '\0';
    static bool Flags(char c, int flag) => c < 128 && (Tables.charFlags[c] & flag) != 0;
    static bool FlagsAt(string text, int pos, int flag) => Flags(At(text, pos), flag);
    static string Sub(string text, int pos, int len) => pos >= 0 && pos < text.Length ? text.Substring(pos, System.Math.Min(len, text.Length - pos)) : "";

    static bool CheckPrefix(Rule rule, string text, int pos)
    {
        // The prefix is read right to left, with pos stepping left from the first matched
        // character.
        for (int i = rule.pre.Length - 1; i > -1; i--)
        {
            char c = rule.pre[i];
            if (Flags(c, FLAG_ALPHA_OR_QUOT))
            {
                if (At(text, --pos) != c) return false;
                continue;
            }
            bool ok;
            switch (c)
            {
                case ' ': ok = !FlagsAt(text, --pos, FLAG_ALPHA_OR_QUOT); break;
                case '#': ok = FlagsAt(text, --pos, FLAG_VOWEL_OR_Y); break;
                case '.': ok = FlagsAt(text, --pos, FLAG_0X08); break;
                // When the flag test fails, pos steps back once more, and the two characters from
                // there must be CH or SH.
                case '&': ok = FlagsAt(text, --pos, FLAG_DIPHTHONG) || Sub(text, --pos, 2) is "CH" or "SH"; break;
                case '@': ok = FlagsAt(text, --pos, FLAG_VOICED); break;
                case '^': ok = FlagsAt(text, --pos, FLAG_CONSONANT); break;
                case '+': ok = At(text, --pos) is 'E' or 'I' or 'Y'; break;
                // This takes zero or more consonants, so it never fails.
                case ':':
                    while (pos >= 0 && FlagsAt(text, pos - 1, FLAG_CONSONANT)) pos--;
                    ok = true;
                    break;
                default: ok = false; break;
            }
            if (!ok) return false;
        }
        return true;
    }

    static bool CheckSuffix(Rule rule, string text, int pos)
    {
        // The suffix is read left to right, starting from the last matched character.
        foreach (char c in rule.post)
        {
            if (Flags(c, FLAG_ALPHA_OR_QUOT))
            {
                if (At(text, ++pos) != c) return false;
                continue;
            }
            bool ok;
            switch (c)
            {
                case ' ': ok = !FlagsAt(text, ++pos, FLAG_ALPHA_OR_QUOT); break;
                case '#': ok = FlagsAt(text, ++pos, FLAG_VOWEL_OR_Y); break;
                case '.': ok = FlagsAt(text, ++pos, FLAG_0X08); break;
                case '&': ok = FlagsAt(text, ++pos, FLAG_DIPHTHONG) || Sub(text, ++pos - 2, 2) is "HC" or "HS"; break;
                case '@': ok = FlagsAt(text, ++pos, FLAG_VOICED); break;
                case '^': ok = FlagsAt(text, ++pos, FLAG_CONSONANT); break;
                case '+': ok = At(text, ++pos) is 'E' or 'I' or 'Y'; break;
                case ':':
                    while (FlagsAt(text, pos + 1, FLAG_CONSONANT)) pos++;
                    ok = true;
                    break;
                case '%':
                    // ING, E at a word end, ER, ES, ED, EFUL or ELY.
                    if (At(text, pos + 1) != 'E')
                    {
                        ok = Sub(text, pos + 1, 3) == "ING";
                        if (ok) pos += 3;
                    }
                    else if (!FlagsAt(text, pos + 2, FLAG_ALPHA_OR_QUOT)) { pos++; ok = true; }
                    else if (At(text, pos + 2) is 'R' or 'S' or 'D') { pos += 2; ok = true; }
                    else if (At(text, pos + 2) != 'L')
                    {
                        ok = Sub(text, pos + 2, 3) == "FUL";
                        if (ok) pos += 4;
                    }
                    else
                    {
                        ok = At(text, pos + 3) == 'Y';
                        if (ok) pos += 3;
                    }
                    break;
                default: ok = false; break;
            }
            if (!ok) return false;
        }
        return true;
    }

    /// <summary>
    /// The match must lie wholly inside the text before the context is tested.
    /// </summary>
    static bool Matches(Rule rule, string text, int pos) =>
        string.CompareOrdinal(text, pos, rule.match, 0, rule.match.Length) == 0 && pos + rule.match.Length <= text.Length
        && CheckPrefix(rule, text, pos) && CheckSuffix(rule, text, pos + rule.match.Length - 1);

    /// <summary>
    /// Converts the text (up to the first zero byte) to phonemes, written back into the same
    /// buffer and ended by a zero byte; words that do not fit are cut off. False, leaving the buffer
    /// as it was, when the text holds a character the rules do not know.
    /// </summary>
    public static bool TextToPhonemes(byte[] input)
    {
        // The leading space puts a word boundary before the first word, as there is before every
        // later one.
        var sb = new StringBuilder(" ");
        foreach (var b in input)
        {
            if (b == 0) break;
            sb.Append(char.ToUpperInvariant((char)b));
        }
        string text = sb.ToString();
        var output = new StringBuilder();
        int inputPos = 0;
        // If a character has no rule that fits, inputPos does not move. The guard caps the loop at
        // 10000 passes so it still ends.
        int guard = 0;
        while (inputPos < text.Length && guard++ < 10000)
        {
            char c = text[inputPos];
            // A period is written as '.' unless a numeric character follows it. In that case it
            // goes through the rules like any other character.
            if (c != '.' || FlagsAt(text, inputPos + 1, FLAG_NUMERIC))
            {
                if (Flags(c, FLAG_RULESET2))
                {
                    foreach (var rule in rules2)
                        if (Matches(rule, text, inputPos)) { output.Append(rule.target); inputPos += rule.match.Length; break; }
                    continue;
                }
                // Codes of 128 and above would index past charFlags, so they are refused here.
                if (c >= 128 || Tables.knownChars.IndexOf(c) < 0) return false;
                if (Tables.charFlags[c] != 0)
                {
                    if (!Flags(c, FLAG_ALPHA_OR_QUOT)) return false;
                    if (rules.TryGetValue(c, out var list))
                        foreach (var rule in list)
                            if (Matches(rule, text, inputPos)) { output.Append(rule.target); inputPos += rule.match.Length; break; }
                    continue;
                }
                // A known character with no flags becomes a space.
                output.Append(' ');
                inputPos++;
                continue;
            }
            output.Append('.');
            inputPos++;
        }
        int n = output.Length;
        // One byte is kept for the closing zero.
        if (n > input.Length - 1)
        {
            // Cut at a word boundary, so no phoneme is split.
            n = output.ToString().LastIndexOf(' ', input.Length - 1);
            if (n < 0) n = 0;
        }
        // Every byte from n on is zeroed, so the result always ends in a zero byte.
        for (int i = 0; i < input.Length; i++)
            input[i] = i < n ? (byte)output[i] : (byte)0;
        return true;
    }
}
