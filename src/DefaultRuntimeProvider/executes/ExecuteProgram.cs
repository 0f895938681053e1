/*
 * Starts an external process from the "programName" key and the optional "parameter" key of the
 * definition, expanding environment variables in both. It does not wait for the process.
 * Exceptions from Process.Start propagate to the caller, which in FunctionLinkProvider is
 * ExecuteAction, where they are logged.
 */
using System;
using System.Diagnostics;
using Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider.RuntimeInterface;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider.executes
{
    internal class ExecuteProgram : IExecuteFunction
    {
        #region Methods

        #region IExecuteFunction Implementation

        public void Execute(string parameter)
        {
            string programName, programParameter;

            GetProgramNameAndParameter(parameter, out programName, out programParameter);

            Process program = new Process();

            program.StartInfo.FileName = Environment.ExpandEnvironmentVariables(programName);
            program.StartInfo.CreateNoWindow = true;

            if (!string.IsNullOrEmpty(programParameter))
            {
                program.StartInfo.Arguments = Environment.ExpandEnvironmentVariables(programParameter);
            }

            // With an empty programName there is no file to start, and Start throws.
            program.Start();
        }

        #endregion

        /// <summary>
        /// Keys are trimmed and case-sensitive, a repeated key keeps its last value, and missing
        /// keys leave empty strings. A value keeps everything after its first '=', so
        /// "parameter=/x=1" yields "/x=1". A ';' inside the arguments still splits them, so
        /// "parameter=a;b" yields only "a".
        /// </summary>
        private void GetProgramNameAndParameter(string programNameAndParameter, out string programName, out string programParameter)
        {
            programName = string.Empty;
            programParameter = string.Empty;

            // Split the parameter in the form of "Type=Executable; Name=exename.exe"
            // into "Type=Executable" and "Name=+exename.exe"
            string[] parms = programNameAndParameter.Split(';');

            foreach (string param in parms)
            {

                // Split the "Name=+exename.exe" into
                // "Name" and "+exename.exe"
                string[] keyValue = param.Split('=');

                // if the value has more than one (1) element.
                if (keyValue.Length > 1)
                {
                    string key = keyValue[0].Trim();
                    string value = param.Substring(keyValue[0].Length + 1).Trim();
                    switch (key)
                    {

                        case "programName":
                            programName = value;
                            break;

                        case "parameter":
                            programParameter = value;
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        #endregion
    }
}
