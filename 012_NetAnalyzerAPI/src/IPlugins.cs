namespace NetAnalyzer.API
{
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Represents the abstract implementation of all plug-ins
    /// </summary>
    public interface IPlugins
    {
        /// <summary>
        /// The name of the plugin
        /// </summary>
        string PluginName { get; }

        /// <summary>
        /// Version of the plugin
        /// </summary>
        string Version { get; }

        /// <summary>
        /// The icon of the plugin
        /// </summary>
        BitmapSource Icon { get; }

        /// <summary>
        /// The author of the plugin
        /// </summary>
        string PluginAuthor { get; }

        /// <summary>
        /// Home page URL of the plugin
        /// </summary>
        string PluginUrl { get; }

        /// <summary>
        /// Describe the plugin
        /// </summary>
        string PluginDescription { get; }
    }
}
