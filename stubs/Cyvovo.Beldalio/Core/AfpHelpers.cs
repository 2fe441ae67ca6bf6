// Stand-in for the model engine's helpers (Cyvovo.Beldalio.Core) that the AFP part (001) calls:
// the folder of the user's own rule sets, and merging two lists without repeating an item.
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvovo.Beldalio.Core
{
    public static class FilePathHelper
    {
        /// <summary>The folder of the user's own AFP rule sets, created when missing.</summary>
        public static string PathAFPRuleSetAsUserDefined()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Beldalio", "AFP", "RuleSet");
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static class Util
    {
        /// <summary>
        /// The items of the first list followed by those of the second that equal none already
        /// taken.
        /// </summary>
        public static List<T> Union<T>(IEnumerable<T> first, IEnumerable<T> second, Func<T, T, bool> equals)
        {
            var result = new List<T>();
            foreach (T item in first)
                if (!result.Exists(r => equals(r, item)))
                    result.Add(item);
            foreach (T item in second)
                if (!result.Exists(r => equals(r, item)))
                    result.Add(item);
            return result;
        }
    }
}
