/*
 * A bindable tree node: setting Text, Foreground or Icon raises PropertyChanged with that
 * property's name so WPF bindings refresh.
 */
using System.Windows.Media;
using System.ComponentModel;

namespace NetAnalyzer.DataTrace
{
    class TreeItem : INotifyPropertyChanged
    {
        string _text;
        public string Text
        {
            get
            {
                return _text;
            }

            set
            {
                _text = value;
                // This is raised on every set, even when the value is unchanged.
                NotifyPropertyChanged("Text");
            }
        }

        /// <summary>
        /// This is a public field, so assigning it directly skips the Foreground change
        /// notification.
        /// </summary>
        public SolidColorBrush _foreground;
        public SolidColorBrush Foreground
        {
            get
            {
                return _foreground;
            }

            set
            {
                _foreground = value;
                NotifyPropertyChanged("Foreground");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propName)
        {
            // With no subscribers the event is null and nothing is raised.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        ImageSource _icon;
        public ImageSource Icon
        {
            get
            {
                return _icon;
            }

            set
            {
                _icon = value;
                NotifyPropertyChanged("Icon");
            }
        }

    }
}
