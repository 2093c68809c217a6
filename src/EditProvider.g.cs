namespace Search_service {
	using System.Diagnostics;
	using System.Windows;
	
	public partial class EditProvider {
	    internal System.Windows.Controls.TextBlock TextSubHeader;
	    
	    internal System.Windows.Controls.StackPanel ContentPanel;
	    
	    internal System.Windows.Controls.Image Image_fav;
	    
	    internal System.Windows.Controls.TextBox TextBox_Name;
	    
	    internal Microsoft.Phone.Controls.PhoneTextBox TextBox_string;
	    
	    internal System.Windows.Controls.Button Button_AddVar;
	    
	    internal System.Windows.Controls.TextBox TextBox_Keyword;
	    
	    private bool _contentLoaded;
	    
	    [DebuggerNonUserCode()]
	    public void InitializeComponent() {
	        if (_contentLoaded) {
	            return;
	        }
	        _contentLoaded = true;
	        Application.LoadComponent(this, new System.Uri("/Search_service;component/EditProvider.xaml", System.UriKind.Relative));
	        this.TextSubHeader = ((System.Windows.Controls.TextBlock)(this.FindName("TextSubHeader")));
	        this.ContentPanel = ((System.Windows.Controls.StackPanel)(this.FindName("ContentPanel")));
	        this.Image_fav = ((System.Windows.Controls.Image)(this.FindName("Image_fav")));
	        this.TextBox_Name = ((System.Windows.Controls.TextBox)(this.FindName("TextBox_Name")));
	        this.TextBox_string = ((Microsoft.Phone.Controls.PhoneTextBox)(this.FindName("TextBox_string")));
	        this.Button_AddVar = ((System.Windows.Controls.Button)(this.FindName("Button_AddVar")));
	        this.TextBox_Keyword = ((System.Windows.Controls.TextBox)(this.FindName("TextBox_Keyword")));
	    }
	}
}
