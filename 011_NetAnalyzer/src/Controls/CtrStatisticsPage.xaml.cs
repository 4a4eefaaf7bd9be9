/*
 * Builds a paged statistics report for the current capture inside docHost and lets it be saved as
 * PNG images or a PDF. Each public page method returns early when no packets have been captured.
 * Otherwise it stores a delegate in op that clears docHost, adds an optional front cover, adds its
 * own content pages, adds an optional back cover and then numbers the footers. It then calls
 * Display to run that delegate. Because op reads the manager data only when it runs, a later
 * Display call rebuilds the same kind of report from the data as it is then.
 */
using NetAnalyzer.Components;
using NetAnalyzer.Components.Report;
using NetAnalyzer.Components.Report.StatisContent;
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace NetAnalyzer.Controls
{
    /// <summary>
    /// 分析统计控件
    /// </summary>
    public partial class CtrStatisticsPage : UserControl
    {
        #region 属性与字段
        /// <summary>
        /// Owner window passed to NTips.Show, so the tip messages appear over it.
        /// </summary>
        public Window host { get; set; }
        /// <summary>
        /// The last report-building action. It stays null until a page method runs with captured
        /// packets, and until then Display shows a "no data" tip instead.
        /// </summary>
        private OptionHandler op;
        private bool isShowCoverPage = false;
        /// <summary>
        /// 是否显示封面
        /// </summary>
        public bool IsShowCoverPage
        {
            get { return isShowCoverPage; }
            set { isShowCoverPage = value; }
        }
        /// <summary>
        /// Only the footer part of this flag is applied, copied onto each DocPage in
        /// PageFootCountInfo.
        /// </summary>
        private bool isShowPageHeadPageFoot = true;
        /// <summary>
        /// 是否显示页头页脚
        /// </summary>
        public bool IsShowHeadFoot
        {
            get { return isShowPageHeadPageFoot; }
            set { isShowPageHeadPageFoot = value; }
        }
        #endregion

        #region 构造方法
        public CtrStatisticsPage()
        {
            IsShowCoverPage = false;
            IsShowHeadFoot = true;
            InitializeComponent();
        }
        /// <summary>
        /// 显示数据
        /// </summary>
        public void Display()
        {
            // Replays the stored builder, so the cover and footer flags and the manager data are
            // read again at this moment rather than when op was created.
            if (op != null)
            {
                op();
            }
            else
            {
                NTips.Show(host, "没有可显示的数据！", 3000);
            }
        }
        /// <summary>
        /// 显示传输流与流程树分析页 
        /// </summary>
        public void ShowPage()
        {
            // With no captured packets this returns without touching op or docHost and without
            // calling Display, so the previous report stays on screen and no tip is shown.
            if (PacketCaptureManager.CurrPacketList == null || PacketCaptureManager.CurrPacketList.Count == 0)
                return;
            op = new OptionHandler(()=>
            {
                // Clearing first keeps pages from piling up when the builder is replayed. Footer
                // numbering runs last so its total covers every content page added above.
                docHost.Clear();
                FrontPageDisplay();
                #region 显示传输分析页
                //封面
                DocPage frontPage = new DocPage();
                CtrMianPage cMian = new CtrMianPage();
                cMian.ShowInContentinfo();
                frontPage.DocContent = cMian;
                docHost.Add(frontPage);
                // 流程树首页
                DocPage relPage = new DocPage();
                CtrHostRel cRel = new CtrHostRel();
                cRel.ShowRelationChart();
                relPage.DocContent = cRel;
                docHost.Add(relPage);
                // 统计图（TCP/UDP）
                int pageMargin = 1;
                DocPage docpage = new DocPage();
                docHost.Add(docpage);
                foreach (var item in PacketTransferManager.buffer)
                {
                    if (pageMargin > 6)
                    {
                        docpage = new DocPage();
                        docHost.Add(docpage);
                        pageMargin = 1;
                    }
                    var tcpudp = new CtrTcpUdpBar();
                    tcpudp.DisplayData(item.Key, item.Value);
                    docpage.Docs.Add(tcpudp);
                    pageMargin++;
                }
                // 统计图（ARP）
                foreach (var item in PacketArpManger.ArpList)
                {
                    // Each ARP entry gets a page to itself, and an empty ArpList adds no pages.
                    DocPage docpageArp = new DocPage();
                    docHost.Add(docpageArp);
                    var arp = new CtrArpBar();
                    arp.DisplayData(item.Value);
                    docpageArp.Docs.Add(arp);
                }
                #endregion
                BackCoverPageDisplay();
                PageFootCountInfo();
            }); ;
            // op was just assigned, so Display always builds the report here rather than showing
            // the tip.
            Display();
        }
        /// <summary>
        /// 显示主页 
        /// </summary>
        public void MainPage()
        {
            if (PacketCaptureManager.CurrPacketList == null || PacketCaptureManager.CurrPacketList.Count == 0)
                return;
            op = new OptionHandler(() =>
            {
                docHost.Clear();
                FrontPageDisplay();
                #region
                //封面
                DocPage frontPage = new DocPage();
                // This variant produces only the summary page, framed by the optional covers.
                CtrMianPage cMian = new CtrMianPage();
                cMian.ShowInContentinfo();
                frontPage.DocContent = cMian;
                docHost.Add(frontPage);
                #endregion
                BackCoverPageDisplay();
                PageFootCountInfo();
            });
            Display();
        }
        /// <summary>
        /// 显示树状流程图分析页
        /// </summary>
        public void MatrixPage()
        {
            if (PacketCaptureManager.CurrPacketList == null || PacketCaptureManager.CurrPacketList.Count == 0)
                return;
            op = new OptionHandler(() =>
            {
                docHost.Clear();
                FrontPageDisplay();
                #region 显示传输分析页
                // 流程树
                DocPage relPage = new DocPage();
                // Relationship chart alone on one page, with no TCP/UDP or ARP statistics.
                CtrHostRel cRel = new CtrHostRel();
                cRel.ShowRelationChart();
                relPage.DocContent = cRel;
                docHost.Add(relPage);
                #endregion
                BackCoverPageDisplay();
                PageFootCountInfo();
            });
            Display();
        }
        /// <summary>
        /// 显示传输分析页 
        /// </summary>
        public void TcpUdpPage()
        {
            if (PacketCaptureManager.CurrPacketList == null || PacketCaptureManager.CurrPacketList.Count == 0)
                return;
            op = new OptionHandler(() =>
            {
                docHost.Clear();
                 FrontPageDisplay();
                #region 
                // 统计图（TCP/UDP）
                int pageMargin = 1;
                // Same six-charts-per-page packing as in ShowPage. The first page is added before
                // the loop, so an empty buffer still yields one blank page.
                DocPage docpage = new DocPage();
                docHost.Add(docpage);
                foreach (var item in PacketTransferManager.buffer)
                {
                    if (pageMargin > 6)
                    {
                        docpage = new DocPage();
                        docHost.Add(docpage);
                        pageMargin = 1;
                    }
                    var tcpudp = new CtrTcpUdpBar();
                    tcpudp.DisplayData(item.Key, item.Value);
                    docpage.Docs.Add(tcpudp);
                    pageMargin++;
                }
                #endregion
                BackCoverPageDisplay();
                PageFootCountInfo();
            });
            Display();
        }
        /// <summary>
        /// 显示arp
        /// </summary>
        public void ArpPage()
        {
            if (PacketCaptureManager.CurrPacketList == null || PacketCaptureManager.CurrPacketList.Count == 0)
                return;
            op = new OptionHandler(() =>
            {
                docHost.Clear();
                FrontPageDisplay();
                #region 
                // Same one-page-per-entry layout as the ARP part of ShowPage.
                foreach (var item in PacketArpManger.ArpList)
                {
                    DocPage docpageArp = new DocPage();
                    docHost.Add(docpageArp);
                    var arp = new CtrArpBar();
                    arp.DisplayData(item.Value);
                    docpageArp.Docs.Add(arp);
                }
                #endregion
                BackCoverPageDisplay();
                PageFootCountInfo();
            });
            Display();
        }
        /// <summary>
        /// Covers are CoverPages, not DocPage, so PageFootCountInfo neither counts nor numbers
        /// them.
        /// </summary>
        private void FrontPageDisplay()
        {
            if (IsShowCoverPage)
            {
                // 前页
                CoverPages coverpage = new CoverPages();
                coverpage.DocContent = new FrontCover();
                docHost.Add(coverpage);
            }
        }
        private void BackCoverPageDisplay()
        {
            if (IsShowCoverPage)
            {
                // 末页
                CoverPages coverpage = new CoverPages();
                coverpage.DocContent = new BackCover();
                docHost.Add(coverpage);
            }
        }
        private void PageFootCountInfo()
        {
            // Only DocPage instances are kept, so covers are skipped. The query is enumerated
            // twice, once by Count and once by the loop, and both runs see the same Pages. With
            // covers on and three content pages, the footers read 1 of 3, 2 of 3 and 3 of 3.
            var docpages = docHost.Pages.Where(P => P is DocPage);
            int total = docpages.Count();
            int index = 1;
            foreach (var page in docpages)
            {
                page.IsShowPageFoot = this.IsShowHeadFoot;
                // index is post-incremented, so numbering starts at 1 in page order.
                page.PageFootCountInfo = "第 " + (index++) + "页，共" + total + "页";
            }
        }
        /// <summary>
        /// 截取页面为图片
        /// </summary>
        public void CaputrePages(string dir)
        {
            // Every page is captured, covers included. File names use dir, a fixed prefix and the
            // zero-based index i, so the first file ends in 0.png. The success tip follows once
            // the loop finishes.
            for (int i = 0; i < docHost.Pages.Count; i++)
            {
                Tools.SnapShotPNG(docHost.Pages[i], dir + "\\" + "截取图片" + i + ".png");
            }
            NTips.Show(host, "截图成功！", 3000);
        }
        /// <summary>
        /// 截取到pdf
        /// </summary>
        public void ExportPDF(string filePath)
        {
            var pics = new List<byte[]>();
            // Snapshots are collected in page order, so the PDF keeps the on-screen page sequence.
            for (int i = 0; i < docHost.Pages.Count; i++)
            {
                var bytes = Tools.SnapShotPNGToStream(docHost.Pages[i]);
                if (bytes == null || bytes.Length == 0)
                {
                    // A single null or empty snapshot abandons the whole export with no file
                    // written and no tip. Images already collected are discarded.
                    return;
                }
                pics.Add(bytes);
            }
            RepoerManager.ExportPDF( pics,filePath);
        }
        #endregion
    }
}
