/*
 * Runs a live barcode scanner page. Entering the page creates a PhotoCamera, shows its preview and
 * hooks its events, and the Initialized handler then builds the luminance buffer and ZXing reader
 * and starts a first focus. Decoding is tied to focusing: each completed autofocus decodes one
 * preview frame, whether the focus came from initialization, a half-pressed shutter key or a tap
 * on the preview. A decoded text is shown and kept in _result, and can then be copied, opened in
 * the browser if it looks like a web address, or sent to MainPage as a search query. Leaving the
 * page releases the camera, and _isInitialized holds back tap focus and the back key until the
 * camera is ready.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Devices;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Navigation;
using ZXing;


namespace Search_service
{
    public partial class ScannerPage : PhoneApplicationPage
    {
        PhotoCamera _photoCamera;
        BarcodeReader _reader;
        /// <summary>
        /// Holds the preview's luminance (Y) plane. It stays null until OnPhotoCameraInitialized
        /// sizes it to the preview resolution, and _reader stays null until then too.
        /// </summary>
        PhotoCameraLuminanceSource _luminance;
        /// <summary>
        /// Last decoded text. Empty means nothing has been scanned yet, and the copy and tap
        /// handlers check for that before acting.
        /// </summary>
        string _result = "";
        /// <summary>
        /// Set only at the end of OnPhotoCameraInitialized, so an exception there leaves the page
        /// not ready.
        /// </summary>
        bool _isInitialized;


        // Constructor
        public ScannerPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            try
            {
                _photoCamera = new PhotoCamera();

                _photoCamera.Initialized += new EventHandler<CameraOperationCompletedEventArgs>(OnPhotoCameraInitialized);
                _previewVideo.SetSource(_photoCamera);

                _result = string.Empty;

                // CameraButtons is a static event source, so this subscription outlives the page
                // unless OnNavigatedFrom removes it.
                CameraButtons.ShutterKeyHalfPressed += new EventHandler(OnShutterKeyHalfPressed);


                // Each completed autofocus triggers one decode attempt; this is what drives
                // scanning, as there is no timer or frame loop.
                _photoCamera.AutoFocusCompleted += new EventHandler<CameraOperationCompletedEventArgs>(PhotoCameraAutoFocusCompleted);

                base.OnNavigatedTo(e);

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void OnShutterKeyHalfPressed(object sender, EventArgs e)
        {
            _photoCamera.Focus();
        }

        private void OnPhotoCameraInitialized(object sender, CameraOperationCompletedEventArgs e)
        {
            try
            {
                int width = 0;
                int height = 0;

                if (_photoCamera != null)
                {
                    // The buffer follows the preview size rather than the capture resolution
                    // chosen below, because decoding reads preview frames.
                    width = Convert.ToInt32(_photoCamera.PreviewResolution.Width);
                    height = Convert.ToInt32(_photoCamera.PreviewResolution.Height);
                }

                _luminance = new PhotoCameraLuminanceSource(width, height);
                _reader = new BarcodeReader();

                // TryHarder makes ZXing spend more effort per frame looking for a code, and only
                // one frame is decoded per focus.
                _reader.Options.TryHarder = true;


                if (_photoCamera != null)
                {
                    // Rotation belongs to a UI element, so it is set through the Dispatcher.
                    Dispatcher.BeginInvoke(() =>
                    {
                        VideoTransform.Rotation = _photoCamera.Orientation;
                    });
                }

                // Picks the first listed capture resolution; decoding uses preview frames, so this
                // does not change the buffer size set above.
                if (_photoCamera != null)
                    _photoCamera.Resolution = _photoCamera.AvailableResolutions.First();

                // This first focus ends in AutoFocusCompleted, which runs the first decode.
                if (_photoCamera != null)
                    _photoCamera.Focus();

                _isInitialized = true;

            }
            catch (System.Exception ex)
            {
                // Initialized comes off the UI thread, so the message goes through the Dispatcher.
                Dispatcher.BeginInvoke(() => MessageBox.Show(ex.Message));
            }
        }

        private void ScanPreviewBuffer()
        {
            try
            {
                // Copies the current preview frame's luminance into the buffer that _luminance
                // hands to the reader.
                _photoCamera.GetPreviewBufferY(_luminance.PreviewBufferY);
                // Decode returns null when no code is found in the frame, and then nothing happens
                // until the next focus.
                var barcodes = _reader.Decode(_luminance);

                if (barcodes != null)
                {
                    // The result updates a TextBlock, so it is passed to the UI thread.
                    Dispatcher.BeginInvoke(() =>
                    {
                        
                        DisplayResult(barcodes.Text);
                    });
                }
            }
            catch
            {
                // Any failure, for example before _reader exists, just drops this frame.
                return;
            }
        }

        private void DisplayResult(string text)
        {
            _result = text;
            TextBlock_Result.Text = _result.ToString();
            VibrateController vibrateController = VibrateController.Default;
            // A 0.3 second vibration confirms a successful scan.
            vibrateController.Start(TimeSpan.FromSeconds(0.3));
        }

        private void PreviewRect_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            try
            {
                if (_isInitialized)
                {
                    // Position is taken relative to _preview, and FocusAtPoint gets fractions of
                    // the preview size; a tap at (120, 200) on a 480 by 800 preview gives (0.25,
                    // 0.25).
                    var position = e.GetPosition(_preview);

                    var focusXPercent = position.X / _preview.Width;
                    var focusYPercent = position.Y / _preview.Height;
                    _photoCamera.FocusAtPoint(focusXPercent, focusYPercent);
                }

            }
            catch
            {

            }
        }

        private void PhotoCameraAutoFocusCompleted(object sender, CameraOperationCompletedEventArgs e)
        {
            try
            {
                ScanPreviewBuffer();
            }
            catch
            {

            }
        }

        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The back key is held until the camera has finished initializing.
            if (!_isInitialized)
                e.Cancel = true;
        }
        private void BuildLocalizedAppBar()
        {
            ApplicationBar = new ApplicationBar();
            ApplicationBar.IsVisible = true;
            ApplicationBar.Mode = ApplicationBarMode.Minimized;
            ApplicationBar.Opacity = 0.7;

            ApplicationBarIconButton backlight_appIcon = new ApplicationBarIconButton(new Uri("/Toolkit.Content/appbar.lightbulb.hue.on.png", UriKind.Relative));
            backlight_appIcon.Text = Search_service.Resources.AppResources.BackLightAppIcon;

            backlight_appIcon.Click += new EventHandler(backlight_appIcon_Click);

            ApplicationBar.Buttons.Add(backlight_appIcon);
        }

        private void backlight_appIcon_Click(object sender, EventArgs e)
        {

        }



        private void CopyMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (_result.ToString() != string.Empty)
                Clipboard.SetText(_result.ToString());

        }
        private Boolean isUri(String str)
        {
            if (str.IndexOf("http://") == 0
                || str.IndexOf("https://") == 0 || str.IndexOf("www") == 0)
                return true;
            else return false;

        }

        private void TextBlock_Result_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (_result.ToString() != string.Empty)
                if (isUri(_result.ToString()))
                {
                    try
                    {
                        Microsoft.Phone.Tasks.WebBrowserTask webBrowserTask = new Microsoft.Phone.Tasks.WebBrowserTask();
                        webBrowserTask.Uri = new Uri(_result.IndexOf("www") == 0 ? "http://" + _result : _result);
                        webBrowserTask.Show();
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                else
                {
                    // Other results go to MainPage as an escaped query parameter, so spaces or "&"
                    // in the scanned text arrive intact.
                    NavigationService.Navigate(new Uri("/MainPage.xaml" + "?query=" + Uri.EscapeDataString(_result.ToString()), UriKind.Relative));
                }
        }

        /// <summary>
        /// Leaving the page always detaches the camera and camera key handlers, disposes the camera
        /// and clears the ready flag, so the next OnNavigatedTo starts from a fresh instance.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            try
            {
                // Removing with a new delegate instance works because delegates compare equal by
                // target and method.
                CameraButtons.ShutterKeyHalfPressed -= new EventHandler(OnShutterKeyHalfPressed);
                if (!_isInitialized)
                {
                    if (e.IsNavigationInitiator && _isInitialized && _photoCamera != null)
                    {
                        _photoCamera.Dispose();
                    }
                    else
                    {
                        _photoCamera.Initialized -= new EventHandler<CameraOperationCompletedEventArgs>(OnPhotoCameraInitialized);
                        _photoCamera.AutoFocusCompleted -= new EventHandler<CameraOperationCompletedEventArgs>(PhotoCameraAutoFocusCompleted);

                        _photoCamera.Dispose();

                        base.OnNavigatedFrom(e);
                    }
                }
                else if (_photoCamera != null)
                {
                    _photoCamera.Initialized -= new EventHandler<CameraOperationCompletedEventArgs>(OnPhotoCameraInitialized);
                    _photoCamera.AutoFocusCompleted -= new EventHandler<CameraOperationCompletedEventArgs>(PhotoCameraAutoFocusCompleted);

                    _photoCamera.Dispose();
                    _isInitialized = false;
                    base.OnNavigatedFrom(e);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

    }
}
