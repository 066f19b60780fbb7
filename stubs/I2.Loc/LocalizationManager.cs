// Stand-in for the I2 Localization library's LocalizationManager: terms translated from the TextAsset Resources "I2Languages".
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, string> terms;

        // The translation of Term, or Term itself when the data has none. Only left-to-right English is held, so the RTL options change nothing.
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false)
        {
            // applyParameters is ignored here; in I2 Localization, true fills the term's
            // parameters into the text.
            if (terms == null) terms = Load();
            return Term != null && terms.TryGetValue(Term, out string text) ? text : Term;
        }

        // One term a line: "term=text", "\n" in the text for a line break; blank lines and lines starting with '#' are skipped.
        static Dictionary<string, string> Load()
        {
            Dictionary<string, string> table = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>("I2Languages");
            if (asset == null) return table;
            foreach (string line in asset.text.Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (line.StartsWith("#") || eq < 0) continue;
                table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
            return table;
        }
    }
}
