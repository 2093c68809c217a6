// Stand-in for the phone's devices: the camera (its preview frames show the picture the phone's "camera" command
// points it at, a binary PGM, centred on white), the camera key and the vibration motor.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Phone;

namespace Microsoft.Devices
{
    public class VibrateController
    {
        public static VibrateController Default { get; } = new VibrateController();

        public void Start(TimeSpan duration)
        {
            // Only prints the duration; on the phone this call runs the vibration motor.
            Host.Print("vibrate: " + duration.TotalSeconds.ToString(CultureInfo.InvariantCulture) + " s");
        }
    }

    public class CameraOperationCompletedEventArgs : EventArgs
    {
    }

    public static class CameraButtons
    {
        public static event EventHandler ShutterKeyHalfPressed;

        internal static void HalfPress()
        {
            ShutterKeyHalfPressed?.Invoke(null, EventArgs.Empty);
        }

        internal static void Reset()
        {
            ShutterKeyHalfPressed = null;
        }
    }

    /// <summary>
    /// Initialized comes from the dispatcher after creation, AutoFocusCompleted after each focus.
    /// </summary>
    public class PhotoCamera : IDisposable
    {
        const int Width = 640;
        const int Height = 480;

        internal static string Picture;

        bool disposed;

        public PhotoCamera()
        {
            Dispatcher.Current.BeginInvoke(() => Initialized?.Invoke(this, new CameraOperationCompletedEventArgs()));
        }

        public event EventHandler<CameraOperationCompletedEventArgs> Initialized;
        public event EventHandler<CameraOperationCompletedEventArgs> AutoFocusCompleted;

        public Size Resolution { get; set; }

        public Size PreviewResolution
        {
            get { return new Size(Width, Height); }
        }

        public IEnumerable<Size> AvailableResolutions
        {
            get { return new[] { new Size(Width, Height) }; }
        }

        public double Orientation
        {
            get { return 90; }
        }

        public void Focus()
        {
            if (!disposed)
                Dispatcher.Current.BeginInvoke(() => AutoFocusCompleted?.Invoke(this, new CameraOperationCompletedEventArgs()));
        }

        /// <summary>
        /// The point is ignored and a plain Focus() runs, unlike the phone, which focuses at the
        /// given point of the preview.
        /// </summary>
        public void FocusAtPoint(double x, double y)
        {
            Focus();
        }

        /// <summary>
        /// Copies the frame's luminance, one byte a pixel.
        /// </summary>
        public void GetPreviewBufferY(byte[] pixelBuffer)
        {
            byte[] frame = Enumerable.Repeat((byte)255, Width * Height).ToArray();
            if (Picture != null)
            {
                byte[] pgm = File.ReadAllBytes(Picture);
                int at = 0;
                string[] header = new string[4];
                for (int i = 0; i < 4; i++)
                    header[i] = Token(pgm, ref at);
                if (header[0] != "P5" || header[3] != "255")
                    throw new InvalidDataException("The camera takes binary 8-bit PGM pictures.");
                int w = int.Parse(header[1]);
                int h = int.Parse(header[2]);
                at++;
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                    {
                        int fx = (Width - w) / 2 + x;
                        int fy = (Height - h) / 2 + y;
                        if (fx >= 0 && fx < Width && fy >= 0 && fy < Height)
                            frame[fy * Width + fx] = pgm[at + y * w + x];
                    }
            }
            frame.CopyTo(pixelBuffer, 0);
        }

        static string Token(byte[] data, ref int at)
        {
            while (char.IsWhiteSpace((char)data[at]) || data[at] == '#')
            {
                if (data[at] == '#')
                    while (data[at] != '\n')
                        at++;
                at++;
            }
            int start = at;
            while (!char.IsWhiteSpace((char)data[at]))
                at++;
            return Encoding.ASCII.GetString(data, start, at - start);
        }

        /// <summary>
        /// Only marks the camera as disposed so that later Focus() calls raise nothing; the phone
        /// also frees the camera here.
        /// </summary>
        public void Dispose()
        {
            disposed = true;
        }
    }
}
