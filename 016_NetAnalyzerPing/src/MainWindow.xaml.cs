/*
 * Runs a ping window that probes one host with payloads that grow over time. Start turns the
 * shared Config settings into PingOptions and a zero-filled buffer, then starts a background
 * thread that sends one asynchronous request at a time. Ping_PingCompleted moves each result onto
 * the UI thread, appends it to the rich-text log, and doubles the buffer size after every five
 * replies. A run ends through Stop, which resets the controls and logs an end marker. That happens
 * on a cancellation, on an error with no reply, or when all five replies of a round fail. Ribbon
 * settings are saved before each run, and new addresses join the history list.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Fluent;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;

namespace NetAnalyzer.Ping
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// ping操作对象
        /// </summary>
        System.Net.NetworkInformation.Ping ping;
        /// <summary>
        ///  进行测试目标的地址信息
        /// </summary>
        private string hostOrIPaddress;
        /// <summary>
        /// pingOptions具体参数
        /// </summary>
        private PingOptions pingOptions;
        /// <summary>
        /// 设置数据包的大小
        /// </summary>
        private byte[] BufferArry;

        /// <summary>
        /// 参数开关（此处用到的是线程的参数开关，优化用户体验）
        /// </summary>
        private bool isBackGroundStart = false;

        /// <summary>
        /// 是否有尚未完成的ping请求
        /// </summary>
        private volatile bool isPingPending = false;

        /// <summary>
        /// 扩容数据量==》用来处理数据丢失问题：确保稳定基准值（可消除数据丢失的情况出现）
        /// </summary>
        private int baseCount = 64;
        /// <summary>
        /// 已发送数据包的计数器
        /// </summary>
        public int BufferCount = 0;
        /// <summary>
        /// 判断是否到五次执行周期的计数器
        /// </summary>
        private int ToDoCount = 0;
        /// <summary>
        /// 判断是否错误到五次，控制着反馈频率
        /// </summary>
        private int ErrCount = 0;
        /// <summary>
        /// 线程锁头标，控制着ping对象在默认数据包扩容时的线程安全问题
        /// </summary>
        private object lockQueue;
        /// <summary>
        /// 线程对象（发送数据包和接受数据包异步线程不安全，定时器结合线程来优化）
        /// </summary>
        private Thread pingThread;

        /// <summary>
        /// 控件状态控制委托
        /// </summary>
        /// <param name="isConfig"></param>
        private delegate void UIConfigHandler(bool isConfig);

        /// <summary>
        /// 主窗口初始化
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // One Ping instance serves the whole window. Its completion handler is attached only
            // here, so every SendAsync from any run reports to Ping_PingCompleted.
            ping = new System.Net.NetworkInformation.Ping();
            ping.PingCompleted += Ping_PingCompleted;
            lockQueue = new object();
            // The file settings reach the ribbon controls before the address history is filled
            // from the same Cfg.
            ReadConfig();
            foreach (var item in Config.Cfg.Plist)
            {
                ribCbxAddress.Items.Add(item);
            }
            txtPingContent.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            txtPingContent.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
            ctrAbout.SetInfo(new BitmapImage(PingIcon), "NetAnalyzer.Ping", "1.0.0.0");
        }
        /// <summary>
        /// 创建配置
        /// </summary>
        /// <param name="TTL">默认255</param>
        /// <param name="dontFragment">是否启用数据断点</param>
        /// <returns></returns>
        private PingOptions CreatPingOptions(int TTL, int dontFragment)
        {
            if (TTL <= 0 || TTL > 255)
            {
                new ArgumentOutOfRangeException("无效的参数！");
            }
            // A stored DontFragment of 1, which is the ticked checkbox in ReadConfig, gives false
            // for the PingOptions flag; any other value gives true.
            bool isDontFragment = dontFragment == 1 ? false : true;
            PingOptions pingOptions = new PingOptions(TTL, isDontFragment);
            return pingOptions;
        }
        /// <summary>
        /// 创建基础数据包
        /// </summary>
        /// <param name="size">数据的最大数据是65500</param>
        /// <returns></returns>
        private byte[] CreatBuffer(int size)
        {
            if (size < 0 || size > 65500)
            {
                new ArgumentOutOfRangeException("无效的参数！");
            }
            // The payload is all zero bytes, so only its length matters; Size 64 sends a 64-byte
            // payload.
            byte[] buffer = new byte[size];
            return buffer;
        }
        /// <summary>
        /// 控件的状态控制
        /// </summary>
        /// <param name="isStart">判断开始和停止</param>
        private void UIConfig(bool isStart)
        {
            // When true, only the Stop button is enabled and the address and settings controls are
            // locked; false restores the idle state.
            btnStartPing.IsEnabled = !isStart;
            btnStopPing.IsEnabled = isStart;
            ribGroupCfg.IsEnabled = !isStart;
            ribCbxAddress.IsEnabled = !isStart;
        }
        /// <summary>
        /// 读取数据
        /// </summary>
        private void ReadConfig()
        {
            Config.ReadConfig();
            txtData.Value = Config.Cfg.Size;
            txtTTL.Value = Config.Cfg.TTL;
            // The checkbox is ticked exactly when the stored value is 1.
            cbxTog.IsChecked = (Config.Cfg.DontFragment == 1);
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        private void SaveConfig()
        {
            // The control values are copied into Cfg before the write, and Start then reads Cfg,
            // so a run uses what is on screen.
            Config.Cfg.Size = (int)txtData.Value;
            Config.Cfg.TTL = (int)txtTTL.Value;
            Config.Cfg.DontFragment = cbxTog.IsChecked.Value ? 1 : 0;
            Config.SaveConfig();
        }
        /// <summary>
        ///  进行数据的开始 
        /// </summary>
        private void Start()
        {
            //配置数据
            pingOptions = CreatPingOptions(Config.Cfg.TTL, Config.Cfg.DontFragment);
            // The size restarts at the configured value on every run because each round of five
            // replies doubles it.
            baseCount = Config.Cfg.Size;
            BufferArry = CreatBuffer(baseCount);
            //清空数据
            txtPingContent.Document = new FlowDocument();
            LabStatus.Text = "";
            // The counters go back to zero so that rounds and failure counts from an earlier run
            // do not carry over.
            BufferCount = 0;
            ToDoCount = 0;
            ErrCount = 0;
            //设置数据
            hostOrIPaddress = ribCbxAddress.Text;
            UIConfig(true);
            // This flag must be set before the thread starts, or the while loop in ThreadMethod
            // would exit at once.
            isBackGroundStart = true;
            txtPingContent.Document.Blocks.Add(PingTools.AddSegument(string.Format("开始测试：{0}，数据量：{1}", hostOrIPaddress, baseCount.ToString())));
            pingThread = new Thread(ThreadMethod);
            // As a background thread it does not keep the process alive after the window's
            // foreground threads end.
            pingThread.IsBackground = true;
            pingThread.Start();
        }
        /// <summary>
        /// 进行数据的结束
        /// </summary>
        private void Stop()
        {
            // Clearing the flag first makes the send loop leave at its next check.
            isBackGroundStart = false;
            // Dispatcher.Invoke lets Stop be called from any thread; on the UI thread it runs the
            // delegate directly.
            Dispatcher.Invoke(new UIConfigHandler(UIConfig), false);
            if (pingThread != null && pingThread.IsAlive)
            {
                // An outstanding send then completes with Cancelled set, and that branch of
                // Ping_PingCompleted calls Stop once more.
                ping.SendAsyncCancel();
                pingThread.Abort();
            }
            //添加ping结束信息
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    txtPingContent.Document.Blocks.Add(PingTools.AddSegument("当前测试已经结束"));
                    txtPingContent.ScrollToEnd();
                }));
            }
            else
            {
                txtPingContent.Document.Blocks.Add(PingTools.AddSegument("当前测试已经结束"));
                txtPingContent.ScrollToEnd();
            }
        }
        /// <summary>
        /// 发送数据线程函数
        /// </summary>
        private void ThreadMethod()
        {
            // One request is sent per second, once the previous one has completed, until Stop
            // clears the flag. The lock keeps the send from reading BufferArry while the
            // completion handler swaps it.
            while (isBackGroundStart)
            {
                lock (lockQueue)
                {
                    try
                    {
                        // A Ping object accepts only one asynchronous send at a time. If a reply
                        // takes longer than the one-second sleep, later passes skip sending until
                        // Ping_PingCompleted clears the flag.
                        if (!isPingPending)
                        {
                            isPingPending = true;
                            // BufferCount counts every request handed to SendAsync, including ones
                            // that later fail.
                            BufferCount++;
                            //start ping
                            ping.SendAsync(hostOrIPaddress, Config.Cfg.TimeOut, BufferArry, pingOptions, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Clearing the flag means no request counts as outstanding after the
                        // failed call.
                        isPingPending = false;
                        // SendAsync throws here when the host is invalid; the error is shown and
                        // the run stops.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            txtPingContent.Document.Blocks.Add(PingTools.AddSegument("错误：" + ex.Message));
                            txtPingContent.ScrollToEnd();
                            Stop();
                        }));
                    }
                }
                // With a fast host, a round of five replies takes about five seconds before the
                // size doubles.
                Thread.Sleep(1000);
            }
        }
        #region 事件

        /// <summary>
        ///  ping后回发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ping_PingCompleted(object sender, PingCompletedEventArgs e)
        {
            // The flag is cleared before dispatching to the UI, so the send loop can go on without
            // waiting for the log update.
            isPingPending = false;
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Every completion is logged first, whatever branch follows.
                txtPingContent.Document.Blocks.Add(PingTools.GetCurrParagraph(e));
                txtPingContent.ScrollToEnd();
                //可处理情况
                if (e.Cancelled)
                {
                    txtPingContent.Document.Blocks.Add(PingTools.AddSegument("已经取消当前测试"));
                    txtPingContent.ScrollToEnd();
                    Stop();
                }
                else if (null == e.Reply)
                {
                    txtPingContent.Document.Blocks.Add(PingTools.AddSegument(e.Error.Message));
                    txtPingContent.ScrollToEnd();
                    Stop();
                }
                else
                {
                    // Any status other than Success, such as a timeout, counts as a failure even
                    // though a reply object exists.
                    if (e.Reply.Status != IPStatus.Success)
                    {
                        ErrCount++;
                    }
                    ToDoCount++;
                    //判断错误函数
                    if (ErrCount >= 5)
                    {
                        txtPingContent.Document.Blocks.Add(PingTools.AddSegument("当前数据量：" + baseCount.ToString() + " 产生多次失败，已经终止测试"));
                        txtPingContent.ScrollToEnd();
                        Stop();
                    }
                    else
                    {
                        //进行数据的扩容|重发
                        if (ToDoCount >= 5)
                        {
                            // Starting from Size 64, the payload becomes 128 after the first
                            // round, then 256, then 512, and so on.
                            baseCount = baseCount * 2;
                            BufferArry = CreatBuffer(baseCount);
                            txtPingContent.Document.Blocks.Add(PingTools.AddSegument("设置数据量：" + baseCount.ToString()));
                            txtPingContent.ScrollToEnd();
                            // Both counters reset so that each new size gets its own round of five
                            // replies.
                            ErrCount = 0;
                            ToDoCount = 0;
                        }
                    }
                }

            }));
        }

        /// <summary>
        /// 开始Ping
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStartPing_Click(object sender, RoutedEventArgs e)
        {
            // An empty address is rejected before any settings are saved or a run begins.
            if (string.IsNullOrEmpty(ribCbxAddress.Text))
            {
                NTips.Show(this, "地址不能为空！", 3000);
                return;
            }
            // Settings are written first because Start reads them back from Config.Cfg.
            SaveConfig();
            this.Start();
            // Each address enters the history once. The list is saved right away, a second write
            // after the one in SaveConfig.
            if (!Config.Cfg.Plist.Contains(ribCbxAddress.Text))
            {
                Config.Cfg.Plist.Add(ribCbxAddress.Text);
                ribCbxAddress.Items.Add(ribCbxAddress.Text);
                Config.SaveConfig();
            }
        }
        /// <summary>
        /// 停止Ping
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStopPing_Click(object sender, RoutedEventArgs e)
        {
            this.Stop();
        }
        #endregion

        /// <summary>
        /// Ping图标
        /// </summary>
        public static Uri PingIcon = new Uri(
             "pack://application:,,,/NetAnalyzer.Ping;component/Images/pingicon.png"
             , UriKind.Absolute);

        /// <summary>
        /// 关闭窗口退出按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

    }
}
