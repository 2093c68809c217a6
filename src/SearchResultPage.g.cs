namespace Search_service {
	using System.Diagnostics;
	using System.Windows;
	
	public partial class SearchResultPage {
	    internal Microsoft.Phone.Controls.WebBrowser WebBrowser_Search;
	    
	    private bool _contentLoaded;
	    
	    [DebuggerNonUserCode()]
	    public void InitializeComponent() {
	        if (_contentLoaded) {
	            return;
	        }
	        _contentLoaded = true;
	        Application.LoadComponent(this, new System.Uri("/Search_service;component/SearchResultPage.xaml", System.UriKind.Relative));
	        this.WebBrowser_Search = ((Microsoft.Phone.Controls.WebBrowser)(this.FindName("WebBrowser_Search")));
	    }
	}
}
