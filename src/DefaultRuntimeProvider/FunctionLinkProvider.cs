/*
 * Runs a function-link definition such as "type=executeProgram;programName=x.exe" by choosing a
 * runner from its "type" key. Execute first substitutes generic names when the execution arguments
 * carry both names and a context. That substitution goes through the IGenericName component set by
 * GenericNameComponent, so the setter has to run before such calls. Program runs go to a new
 * ExecuteProgram through a delegate's BeginInvoke, so the caller does not wait for the process to
 * start. All multimedia requests share one lazily created ExecutePlayMedia, which keeps its own
 * queue. CanExecute only checks that a programName key, if present, has a non-empty value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.Common;
using Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.Common.Interfaces;
using Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.Common.Services;
using Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider.RuntimeInterface;
using Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider.executes;
using Welbetor.IA.iPCS.Platform.View.Graphic.GenericName;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider
{
    public class FunctionLinkProvider : IFunctionRuntimeProvider, IRequireGenericName
    {

        /// <summary>
        /// Used only to run ExecuteAction asynchronously through BeginInvoke.
        /// </summary>
        private delegate void ExecuteActionDelegate(IExecuteFunction function, string parameter);

        #region Private members

        /// <summary>
        /// Field holder for Multimedia function
        /// </summary>
        private IExecuteFunction mediaFunction;
        /// <summary>
        /// Set through GenericNameComponent and read only in Execute to resolve generic names.
        /// </summary>
        private IGenericName genericName;
        #endregion


        public void Execute(string functionAndParameter, ExecutionArgs execArgs)
        {

            if (!string.IsNullOrEmpty(functionAndParameter))
            {
                string functionDef = functionAndParameter;
                // Stays null unless both generic names and a context are supplied; in that case
                // functionDef is the input unchanged.
                Dictionary<string, string> genericNamesResolved = null;

                if (execArgs.GenericNames != null && execArgs.GenericNameContext != null)
                {
                    genericNamesResolved = genericName.ResolveGNCurrent(execArgs.GenericNameContext, execArgs.GenericNames);
                }
                if (genericNamesResolved != null)
                {
                    functionDef = FunctionLinkHelper.ResolveGenericNames(functionAndParameter, genericNamesResolved);
                }

                //Gets the defined function type
                string functionType = GetFunction(functionDef);

                // The comparison is exact and case-sensitive, so "type=ExecuteProgram" falls
                // through to the error branch.
                if (functionType == "executeProgram")
                {
                    IExecuteFunction function = new ExecuteProgram();
                    ExecuteActionDelegate executeDelegate = new ExecuteActionDelegate(ExecuteAction);
                    // Runs ExecuteAction off the caller's thread, so a failure to start the
                    // process is caught and logged there instead of reaching this caller.
                    executeDelegate.BeginInvoke(function, functionDef, null, null);
                }
                else if (functionType == "executeMultimedia")
                {
                    // A single instance is reused so its queue and current player last across
                    // calls; a Stop request must reach the same instance that started playback.
                    if (mediaFunction == null)
                    {
                        mediaFunction = new ExecutePlayMedia();
                    }

                    // Called on the caller's thread; ExecutePlayMedia itself moves playback onto
                    // the application dispatcher.
                    mediaFunction.Execute(functionDef);
                }
                else
                {
                    Logger.Instance.Error("Failed to execute function. Function type is not recognized.");
                }
            }
        }

        /// <summary>
        /// Returns the trimmed value of the first part whose trimmed key is exactly "type", or an
        /// empty string if there is none, which Execute then logs as unrecognized. For example,
        /// "programName=a.exe; type = executeProgram" gives "executeProgram".
        /// </summary>
        private string GetFunction(string functionAndParameter)
        {
            string functionType = string.Empty;

            if (!string.IsNullOrEmpty(functionAndParameter))
            {
                // Split the parameter in the form of "Type=Executable; Name=exename.exe"
                // into "Type=Executable" and "Name=+exename.exe"
                string[] parms = functionAndParameter.Split(';');

                foreach (string param in parms)
                {

                    // Split the "Name=+exename.exe" into
                    // "Name" and "+exename.exe"
                    string[] keyValue = param.Split('=');

                    // if the value has more than one (1) element.
                    if (keyValue.Length > 1)
                    {
                        string key = keyValue[0].Trim();
                        // Takes everything after the first '=' rather than keyValue[1], so a value
                        // that itself contains '=' stays whole; "type=a=b" gives "a=b".
                        string value = param.Substring(keyValue[0].Length + 1).Trim();
                        if (key.Equals("type"))
                        {
                            functionType = value;
                            break;
                        }
                    }
                }
            }
            return functionType;
        }

        /// <summary>
        /// Catches every exception from the runner, because on the BeginInvoke thread it would
        /// otherwise go unobserved.
        /// </summary>
        private void ExecuteAction(IExecuteFunction function, string parameter)
        {
            try
            {
                function.Execute(parameter);
            }
            catch (Exception exception)
            {
                Logger.Instance.Error(String.Format("Failed executing program. {0}.", exception.Message));
            }
        }

        /// <summary>
        /// Check if the function can be execute based on required parameter is valid.
        /// </summary>
        public bool CanExecute(string functionAndParameter)
        {
            // Starts true, so null, empty or programName-less input counts as executable; only
            // "programName=" followed by blanks gives false.
            bool canExecute = true;

            if (!string.IsNullOrEmpty(functionAndParameter))
            {
                string[] parms = functionAndParameter.Split(';');

                foreach (string param in parms)
                {

                    // Split the "Name=+exename.exe" into
                    // "Name" and "+exename.exe"
                    string[] keyValue = param.Split('=');

                    // if the value has more than one (1) element.
                    if (keyValue.Length > 1)
                    {
                        string key = keyValue[0].Trim();

                        if (key.Equals("programName"))
                        {
                            string value = param.Substring(keyValue[0].Length + 1).Trim();
                            canExecute = !string.IsNullOrEmpty(value);
                            break;
                        }
                    }
                }
            }
            return canExecute;
        }

        /// <summary>
        /// Write-only injection point for the component used by Execute.
        /// </summary>
        public IGenericName GenericNameComponent
        {
            set
            {
                this.genericName = value;
            }
        }
    }
}
