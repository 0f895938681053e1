// Stand-in for the iPCS platform's own assembly: the helper that puts resolved generic names into a definition.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.Common
{
    /// <summary>
    /// Helper methods for function definitions.
    /// </summary>
    public static class FunctionLinkHelper
    {
        /// <summary>
        /// Replaces each {Name} in the definition by its value; a name that the dictionary lacks stays as written.
        /// </summary>
        public static string ResolveGenericNames(string functionAndParameter, Dictionary<string, string> genericNames)
        {
            return Regex.Replace(functionAndParameter, @"\{([^{}]+)\}", delegate(Match match)
            {
                string value;
                return genericNames.TryGetValue(match.Groups[1].Value, out value) ? value : match.Value;
            });
        }
    }
}
