namespace Search_service {
	using System.Diagnostics;
	using System.Windows;
	
	public partial class CreateProviderPage {
	    internal System.Windows.Controls.TextBox AddressBox;
	    
	    internal Microsoft.Phone.Controls.WebBrowser Browser;
	    
	    private bool _contentLoaded;
	    
	    [DebuggerNonUserCode()]
	    public void InitializeComponent() {
	        if (_contentLoaded) {
	            return;
	        }
	        _contentLoaded = true;
	        Application.LoadComponent(this, new System.Uri("/Search_service;component/CreateProviderPage.xaml", System.UriKind.Relative));
	        this.AddressBox = ((System.Windows.Controls.TextBox)(this.FindName("AddressBox")));
	        this.Browser = ((Microsoft.Phone.Controls.WebBrowser)(this.FindName("Browser")));
	    }
	}
}
