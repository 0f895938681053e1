/*
 * Contract for a runner that takes and performs a whole definition string.
 */
namespace Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider.RuntimeInterface
{
    interface IExecuteFunction
    {
        void Execute(string parameter);
    }
}
