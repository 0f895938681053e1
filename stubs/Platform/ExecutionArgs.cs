// Stand-in for the iPCS platform's own assembly: the arguments handed to a function runtime provider.
using System.Collections.Generic;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.Common
{
    /// <summary>
    /// The arguments of one function execution.
    /// </summary>
    public class ExecutionArgs
    {
        /// <summary>
        /// Gets or sets the generic names that the function uses.
        /// </summary>
        public List<string> GenericNames { get; set; }

        /// <summary>
        /// Gets or sets the context in which the platform resolves the generic names.
        /// </summary>
        public object GenericNameContext { get; set; }
    }
}
