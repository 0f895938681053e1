// Stand-in for the iPCS platform's own generic-name component.
using System.Collections.Generic;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.GenericName
{
    /// <summary>
    /// Resolves generic names from a context that is the current name-to-value table.
    /// </summary>
    public class GenericNameComponent : IGenericName
    {
        /// <summary>
        /// Returns the value of each asked name that the table (an <see cref="IDictionary{TKey, TValue}"/>) holds.
        /// </summary>
        public Dictionary<string, string> ResolveGNCurrent(object context, List<string> genericNames)
        {
            Dictionary<string, string> resolved = new Dictionary<string, string>();
            IDictionary<string, string> table = context as IDictionary<string, string>;
            string value;

            foreach (string name in genericNames)
            {
                if (table != null && table.TryGetValue(name, out value))
                {
                    resolved[name] = value;
                }
            }
            return resolved;
        }
    }
}
