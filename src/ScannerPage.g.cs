namespace Search_service {
	using System.Diagnostics;
	using System.Windows;
	
	public partial class ScannerPage {
	    internal System.Windows.Controls.Canvas _preview;
	    
	    internal System.Windows.Media.VideoBrush _previewVideo;
	    
	    internal System.Windows.Media.CompositeTransform VideoTransform;
	    
	    internal System.Windows.Controls.TextBlock TextBlock_Result;
	    
	    private bool _contentLoaded;
	    
	    [DebuggerNonUserCode()]
	    public void InitializeComponent() {
	        if (_contentLoaded) {
	            return;
	        }
	        _contentLoaded = true;
	        Application.LoadComponent(this, new System.Uri("/Search_service;component/ScannerPage.xaml", System.UriKind.Relative));
	        this._preview = ((System.Windows.Controls.Canvas)(this.FindName("_preview")));
	        this._previewVideo = ((System.Windows.Media.VideoBrush)(this.FindName("_previewVideo")));
	        this.VideoTransform = ((System.Windows.Media.CompositeTransform)(this.FindName("VideoTransform")));
	        this.TextBlock_Result = ((System.Windows.Controls.TextBlock)(this.FindName("TextBlock_Result")));
	    }
	}
}
