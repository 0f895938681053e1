// Stand-in for the iPCS platform's own assembly: the contract of the generic-name component.
using System.Collections.Generic;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.GenericName
{
    /// <summary>
    /// Resolves generic names to their current values.
    /// </summary>
    public interface IGenericName
    {
        /// <summary>
        /// Returns the current value of each generic name that the context holds.
        /// </summary>
        Dictionary<string, string> ResolveGNCurrent(object context, List<string> genericNames);
    }

    /// <summary>
    /// A plug-in that is handed the generic-name component.
    /// </summary>
    public interface IRequireGenericName
    {
        /// <summary>
        /// Sets the generic-name component.
        /// </summary>
        IGenericName GenericNameComponent { set; }
    }
}
