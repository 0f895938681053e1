// Example host: does the iPCS platform's part for the plug-in (creates it, hands it the generic-name
// component, and calls CanExecute and Execute on the WPF UI thread). WPF, and so this host, needs Windows.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.Common;
using Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider;
using Welbetor.IA.iPCS.Platform.View.Graphic.GenericName;

namespace Host
{
    /// <summary>
    /// Reads one function definition a line from standard input and executes it through the plug-in.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Starts the host; each argument Name=Value sets a generic name.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            FunctionLinkProvider provider = new FunctionLinkProvider();
            provider.GenericNameComponent = new GenericNameComponent();

            Dictionary<string, string> table = new Dictionary<string, string>();
            foreach (string arg in args)
            {
                int separator = arg.IndexOf('=');
                // An argument without '=' or beginning with it is skipped. Only the first '='
                // splits, so "A=b=c" gives A the value "b=c", and a repeated name keeps its last
                // value.
                if (separator > 0)
                {
                    table[arg.Substring(0, separator)] = arg.Substring(separator + 1);
                }
            }
            ExecutionArgs execArgs = new ExecutionArgs();
            // Every given name is requested, and the table itself is the context that the
            // generic-name component reads.
            execArgs.GenericNames = new List<string>(table.Keys);
            execArgs.GenericNameContext = table;

            Application application = new Application();
            // Run keeps going with no window open until the reader thread calls Shutdown at the
            // end of input.
            application.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            Thread reader = new Thread(delegate()
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string functionAndParameter = line;
                    // Invoke waits for the delegate, so lines execute one at a time and in input
                    // order.
                    application.Dispatcher.Invoke(new Action(delegate()
                    {
                        if (provider.CanExecute(functionAndParameter))
                        {
                            provider.Execute(functionAndParameter, execArgs);
                        }
                        else
                        {
                            Console.WriteLine("The function cannot be executed: {0}", functionAndParameter);
                        }
                    }));
                }
                // Shutdown goes through the dispatcher so it runs on the thread that owns the
                // application.
                application.Dispatcher.Invoke(new Action(application.Shutdown));
            });
            // A background thread does not keep the process alive once Run returns.
            reader.IsBackground = true;
            reader.Start();

            application.Run();
        }
    }
}
