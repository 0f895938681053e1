// Stand-in for the iPCS platform's own assembly: the contract of a function runtime provider.
using Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.Common;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.Common.Interfaces
{
    /// <summary>
    /// A plug-in that executes function definitions of the graphic view.
    /// </summary>
    public interface IFunctionRuntimeProvider
    {
        /// <summary>
        /// Executes the function definition.
        /// </summary>
        void Execute(string functionAndParameter, ExecutionArgs execArgs);

        /// <summary>
        /// Tells whether the function definition can be executed.
        /// </summary>
        bool CanExecute(string functionAndParameter);
    }
}
