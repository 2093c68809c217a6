namespace Search_service {
	using System.Diagnostics;
	using System.Windows;
	
	public partial class HistoryPage {
	    internal Microsoft.Phone.Controls.LongListMultiSelector LongList_History;
	    
	    private bool _contentLoaded;
	    
	    [DebuggerNonUserCode()]
	    public void InitializeComponent() {
	        if (_contentLoaded) {
	            return;
	        }
	        _contentLoaded = true;
	        Application.LoadComponent(this, new System.Uri("/Search_service;component/HistoryPage.xaml", System.UriKind.Relative));
	        this.LongList_History = ((Microsoft.Phone.Controls.LongListMultiSelector)(this.FindName("LongList_History")));
	    }
	}
}
