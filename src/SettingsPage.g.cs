namespace Search_service {
	using System.Diagnostics;
	using System.Windows;
	
	public partial class Page1 {
	    internal System.Windows.Controls.Grid SetsGrid;
	    
	    internal Microsoft.Phone.Controls.ToggleSwitch ToggleSwitchGeo;
	    
	    internal Microsoft.Phone.Controls.ListPicker List_Selected_engine;
	    
	    internal Microsoft.Phone.Controls.ToggleSwitch ToggleSwitchSuggestions;
	    
	    internal Microsoft.Phone.Controls.LongListSelector LongList_all_engines;
	    
	    private bool _contentLoaded;
	    
	    [DebuggerNonUserCode()]
	    public void InitializeComponent() {
	        if (_contentLoaded) {
	            return;
	        }
	        _contentLoaded = true;
	        Application.LoadComponent(this, new System.Uri("/Search_service;component/SettingsPage.xaml", System.UriKind.Relative));
	        this.SetsGrid = ((System.Windows.Controls.Grid)(this.FindName("SetsGrid")));
	        this.ToggleSwitchGeo = ((Microsoft.Phone.Controls.ToggleSwitch)(this.FindName("ToggleSwitchGeo")));
	        this.List_Selected_engine = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("List_Selected_engine")));
	        this.ToggleSwitchSuggestions = ((Microsoft.Phone.Controls.ToggleSwitch)(this.FindName("ToggleSwitchSuggestions")));
	        this.LongList_all_engines = ((Microsoft.Phone.Controls.LongListSelector)(this.FindName("LongList_all_engines")));
	    }
	}
}
