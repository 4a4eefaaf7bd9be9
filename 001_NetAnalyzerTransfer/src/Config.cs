/*
 * Holds the shared window title that the main window shows and extends.
 */
namespace NetAnalyzer.Transfer {
    public class Config {
        public Config() { }

        public static string Title = "DataTransfer 体验版";
       
    }
}
