namespace NetAnalyzer.API
{
    /// <summary>
    /// extension handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">parameter</param>
    public delegate void ExtensionHandler(object sender, ExtensionEventArgs e);

    /// <summary>
    /// Callback that receives true to show the output panel and false to hide it; implementations
    /// act on the flag alone, with no sender or event arguments.
    /// </summary>
    public delegate void CvrtShowOutputHandler(bool isShow);

    /// <summary>
    /// extension information type
    /// </summary>
    public enum ExtensionMessageType
    {
        /// <summary>
        /// information type
        /// </summary>
        Info,

        /// <summary>
        /// warning type
        /// </summary>
        Warning,

        /// <summary>
        /// error type
        /// </summary>
        Error
    }
}
