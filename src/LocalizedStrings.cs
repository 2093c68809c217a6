using Search_service.Resources;
using System.Windows;
namespace Search_service
{
    /// <summary>
    /// Provides access to string resources.
    /// </summary>
    public class LocalizedStrings
    {

        /// <summary>
        /// One shared resource instance serves every binding to LocalizedResources.
        /// </summary>
        private static AppResources _localizedResources = new AppResources();

        public AppResources LocalizedResources { get { return _localizedResources; } }
    }
}
