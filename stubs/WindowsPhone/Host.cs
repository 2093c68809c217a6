// Stand-in: what the phone (stubs/PhoneHost) reaches inside the platform slice: where it prints what happens, and
// the start of a new app run. Namespaces the app imports but takes nothing from are declared here too.
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Devices;

namespace Microsoft.Phone
{
    internal static class Host
    {
        internal static TextWriter Out = Console.Out;

        internal static void Print(string line)
        {
            Out.WriteLine(line);
        }

        /// <summary>
        /// Forgets the last app run: its settings in memory, its queue and timers, the focus, the camera's picture
        /// and its key's handlers. The settings are read again from the storage folder.
        /// </summary>
        internal static void NewRun(string storage)
        {
            IsolatedStorageSettings.NewRun(storage);
            Dispatcher.Current = new Dispatcher();
            Control.Focused = null;
            CameraButtons.Reset();
            PhotoCamera.Picture = null;
        }
    }

    /// <summary>
    /// Thrown by Application.Terminate: the app ends at once, and the phone catches it.
    /// </summary>
    internal sealed class AppClosed : Exception
    {
    }
}

namespace Microsoft.Phone.Info
{
    internal static class Placeholder
    {
    }
}

namespace Microsoft.Phone.Net.NetworkInformation
{
    internal static class Placeholder
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    internal static class Placeholder
    {
    }
}
