/*
 * Plain data holders for the capture device list. DeviceItem is what GetDeviceNameList returns,
 * with DevType 0 for local and 1 for remote devices. The generic entry carries four display values
 * whose types the caller chooses.
 */
namespace NetAnalyzer.Core
{
    /// <summary>
    /// 设备项 DevType 0本地 1远程
    /// </summary>
    public class DeviceItem
    {
        public string DevName { get; set; }
        public int DevType { get; set; }
        public string IPAddress { get; set; }
    }

    /// <summary>
    /// 设备列表显示项（名称，图标，IP，前景色）
    /// </summary>
    public class DeviceEntry2<T1, T2, T3, T4>
    {
        public DeviceEntry2(T1 text, T2 imageSource, T3 ipAddress, T4 foreground)
        {
            Text = text; ImageSource = imageSource; IPAddress = ipAddress; Foreground = foreground;
        }
        public T1 Text { get; set; }
        public T2 ImageSource { get; set; }
        public T3 IPAddress { get; set; }
        public T4 Foreground { get; set; }
    }
}
