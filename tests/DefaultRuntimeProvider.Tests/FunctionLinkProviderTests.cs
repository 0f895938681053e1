/*
 * Tests FunctionLinkProvider the way the platform drives it: xUnit builds a new instance for each
 * test, so every test gets its own temporary directory and a provider already handed a
 * GenericNameComponent. A test calls Execute or CanExecute, then polls for a side effect, either a
 * file the started program writes or a message on standard error. The program tests run /bin/sh,
 * so they need a Unix shell.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.Common;
using Welbetor.IA.iPCS.Platform.View.Graphic.GenericName;
using Xunit;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider.Tests
{
    /// <summary>
    /// Drives <see cref="FunctionLinkProvider"/> as the platform does.
    /// </summary>
    public class FunctionLinkProviderTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format gives a fresh name without hyphens, so runs never share a
        /// directory; Dispose deletes it with all its contents.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly FunctionLinkProvider provider = new FunctionLinkProvider();

        public FunctionLinkProviderTests()
        {
            Directory.CreateDirectory(directory);
            // The component is set before any call, as the platform does, so Execute can resolve
            // generic names.
            provider.GenericNameComponent = new GenericNameComponent();
        }

        public void Dispose()
        {
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// Waits a bounded time, since the provider starts programs asynchronously.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            // At most 100 tries of 100 ms bound the wait to about ten seconds; the final check
            // reports a condition that became true during the last sleep.
            for (int i = 0; i < 100 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            return condition();
        }

        private string ReadWhenWritten(string path)
        {
            // The file must also be non-empty, because the shell creates it before echo writes
            // into it.
            Assert.True(WaitFor(() => File.Exists(path) && new FileInfo(path).Length > 0), path + " was not written");
            return File.ReadAllText(path).Trim();
        }

        [Fact]
        public void ExecuteProgramStartsTheProgramWithItsParameterAndEnvironmentVariablesExpanded()
        {
            string output = Path.Combine(directory, "program.txt");
            // The %NAME% form is not expanded by /bin/sh, so the expected "expanded" proves that
            // the provider replaced it first.
            Environment.SetEnvironmentVariable("PROVIDER_TEST_WORD", "expanded");

            provider.Execute("type=executeProgram;programName=/bin/sh;parameter=-c \"echo %PROVIDER_TEST_WORD% > " + output + "\"", new ExecutionArgs());

            Assert.Equal("expanded", ReadWhenWritten(output));
        }

        [Fact]
        public void ExecuteResolvesGenericNamesThroughTheComponentBeforeTheProgramStarts()
        {
            string output = Path.Combine(directory, "generic.txt");
            ExecutionArgs args = new ExecutionArgs();
            args.GenericNames = new List<string> { "GraphicDirName" };
            // GenericNameComponent resolves only names listed in GenericNames, looking each one up
            // in this table.
            args.GenericNameContext = new Dictionary<string, string> { { "GraphicDirName", directory } };

            provider.Execute("type=executeProgram;programName=/bin/sh;parameter=-c \"echo resolved > {GraphicDirName}/generic.txt\"", args);

            Assert.Equal("resolved", ReadWhenWritten(output));
        }

        [Theory]
        [InlineData("type=executeProgram;programName= ;parameter=x", false)]
        [InlineData("type=executeProgram;programName=/bin/sh", true)]
        [InlineData("type=executeMultimedia;executeType=Stop;fileName=a.wav", true)]
        public void CanExecuteIsFalseOnlyForAnEmptyProgramName(string definition, bool expected)
        {
            Assert.Equal(expected, provider.CanExecute(definition));
        }

        [Theory]
        [InlineData("type=executeProgram;programName=/no/such/program", "Failed executing program.")]
        [InlineData("type=openWindow;name=x", "Function type is not recognized.")]
        public void FailuresAreLogged(string definition, string expected)
        {
            StringWriter error = new StringWriter();
            TextWriter standardError = Console.Error;
            // Logger writes to Console.Error, so the swap captures its messages; the finally block
            // restores the real stream even when the assertion fails.
            Console.SetError(error);
            try
            {
                provider.Execute(definition, new ExecutionArgs());

                Assert.True(WaitFor(() => error.ToString().Contains(expected)), "logged: " + error);
            }
            finally
            {
                Console.SetError(standardError);
            }
        }
    }
}
