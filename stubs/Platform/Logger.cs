// Stand-in for the iPCS platform's own assembly: the platform's logging service.
using System;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.Common.Services
{
    /// <summary>
    /// Writes the platform's log messages to standard error.
    /// </summary>
    public sealed class Logger
    {
        private static readonly Logger instance = new Logger();

        private Logger()
        {
        }

        /// <summary>
        /// Gets the one logger.
        /// </summary>
        public static Logger Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        public void Error(string message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
