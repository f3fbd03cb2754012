using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Template.Tests
{
    /// <summary>
    /// What the console (Debug's log and the audio device) shows while an action runs.
    /// </summary>
    static class Log
    {
        public static string Capture(Action action)
        {
            var output = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try { action(); }
            finally { Console.SetOut(output); }
            return log.ToString();
        }
    }
}
