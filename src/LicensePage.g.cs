namespace Search_service {
	using System.Diagnostics;
	using System.Windows;
	
	public partial class LicensePage {
	    internal System.Windows.Controls.Button ButtonAccept;
	    
	    private bool _contentLoaded;
	    
	    [DebuggerNonUserCode()]
	    public void InitializeComponent() {
	        if (_contentLoaded) {
	            return;
	        }
	        _contentLoaded = true;
	        Application.LoadComponent(this, new System.Uri("/Search_service;component/LicensePage.xaml", System.UriKind.Relative));
	        this.ButtonAccept = ((System.Windows.Controls.Button)(this.FindName("ButtonAccept")));
	    }
	}
}
