/*
 * Sets the test-mode flag from command-line arguments. Each Initialize call first resets
 * TestModeEnabled to false, and only "--debug" followed by a parseable bool changes it.
 */
using Newtonsoft.Json;
using System;
using System.Security;

namespace Daldavex.Player.Application.Services
{
    internal class EnvironmentService : IEnvironmentService
    {
        public void Initialize(string[] arguments)
        {
            TestModeEnabled = false;

            if (arguments != null && arguments.Length > 0)
            {
                CheckDebugArgument(arguments);
            }
        }

        public bool TestModeEnabled { get; private set; }

        private void CheckDebugArgument(string[] arguments)
        {
            // Only the first "--debug" counts. "--debug true" enables test mode, while "--debug"
            // as the last argument, or "--debug yes", leaves it false.
            var index = Array.IndexOf(arguments, "--debug");
            if (index != -1 && index + 1 < arguments.Length)
            {
                if (bool.TryParse(arguments[index + 1], out var debugEnabled))
                {
                    TestModeEnabled = debugEnabled;
                }
            }
        }
    }
}
