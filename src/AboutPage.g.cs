namespace Search_service {
	using System.Diagnostics;
	using System.Windows;
	
	public partial class AboutPage {
	    internal System.Windows.Controls.TextBlock label_ver;
	    
	    private bool _contentLoaded;
	    
	    [DebuggerNonUserCode()]
	    public void InitializeComponent() {
	        if (_contentLoaded) {
	            return;
	        }
	        _contentLoaded = true;
	        Application.LoadComponent(this, new System.Uri("/Search_service;component/AboutPage.xaml", System.UriKind.Relative));
	        this.label_ver = ((System.Windows.Controls.TextBlock)(this.FindName("label_ver")));
	    }
	}
}
