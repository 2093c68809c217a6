using System;
using System.IO;
using System.Linq;
using PhoneHost;
using Search_service;
using Xunit;

// The app's statics (settings, dispatcher, store) are the phone's: one phone at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Search_service.Tests
{
    /// <summary>
    /// Runs the app on the phone stand-in as a user does: commands and message box answers, one a line.
    /// </summary>
    static class Phones
    {
        internal static string NewStorage()
        {
            return Directory.CreateTempSubdirectory("phone-").FullName;
        }

        /// <summary>
        /// Starts the app on the storage folder, after storing what "before" sets, and feeds it the lines. Gives
        /// what the phone printed, one step a command: step 0 is the start.
        /// </summary>
        internal static string[] Run(string storage, Action<AppSettings> before, params string[] lines)
        {
            var output = new StringWriter();
            var phone = new Phone(storage, new StringReader(string.Join("\n", lines)), output, true);
            before?.Invoke(new AppSettings());
            phone.Start();
            phone.RunAll();
            return ("\n" + output).Split("\n> ");
        }

        /// <summary>
        /// A run with the licence already accepted.
        /// </summary>
        internal static string[] Accepted(string storage, params string[] lines)
        {
            return Run(storage, settings => settings.isAccepted = true, lines);
        }

        internal static string Quote(string text)
        {
            return "\"" + text + "\"";
        }
    }
}
