using System;
using System.Runtime.CompilerServices;
using System.Windows;

using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;
using NetAnalyzer.Log;
using NetAnalyzer.Components;

namespace NetAnalyzer
{
    public partial class FrmPayload
    {
        public int CurrSelectInex { get; set; }

        #region Constructor
        public FrmPayload()
        {
            this.InitializeComponent();
            ctrPayloadData.ShowStatus = new OptionHandlerStr(this.ShowLabStatusInfo);
            ctrPayloadData.Host = this;
            SetLocalLanguage();
        }
        #endregion

        
        #region Set the language of the Toolbar
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetLocalLanguage()
        {
            BtnPayloadAll.Header = Config.Common.UseDefaultConvert
                                  ? StringTable.StringLookup.x1lJGb81vx(6564)
                                  : StringTable.StringLookup.x1lJGb81vx(6552);
            BtnPayloadAll.LargeIcon=new System.Windows.Media.Imaging.BitmapImage(
                                Config.Common.UseDefaultConvert
                                  ? CommonResource.PayloadAllIconURL
                                  : CommonResource.PayloadIconURL);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void chkPayloadAll_Click(object sender, RoutedEventArgs e)
        {
            SetLocalLanguage();
            ctrPayloadData.Initepayload(CurrSelectInex);
            ctrPayloadData.loadTcpUdpData(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BtnRawData_Click(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.Initepayload(CurrSelectInex);
            ctrPayloadData.loadTcpUdpData(true);
        }
        #endregion

        #region Tcpdata ProcessingHome ribbontab item SplitButton
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void btnHttpAls_Click(object sender, EventArgs e)
        {
            ctrPayloadData.Initepayload(CurrSelectInex);
            ctrPayloadData.LoadHttpData();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnhttpPayload_Click(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.LoadHttpData();
        }
        #endregion

        #region Output
        #region Output Format
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnOutpdf_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog();
            saveDialog.Filter = StringTable.StringLookup.x1lJGb81vx(3498);
            saveDialog.FileName = StringTable.StringLookup.x1lJGb81vx(3524) + System.DateTime.Now.ToString(StringTable.StringLookup.x1lJGb81vx(3540));
            if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    ctrPayloadData.ExportPdf(saveDialog.FileName);
                }
                catch (Exception ex)
                {
                    NMessageBox.Show(this, ex.Message);
                    return;
                }

                NTips.Show(this, StringTable.StringLookup.x1lJGb81vx(3572), 3000);
            }
        }
        #endregion

        #region Output data
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnOutdata_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderDialog.Description = StringTable.StringLookup.x1lJGb81vx(3584);
            folderDialog.ShowNewFolderButton = true;
            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ctrPayloadData.ExportData(folderDialog.SelectedPath);
                NTips.Show(this, StringTable.StringLookup.x1lJGb81vx(3572), 3000);
            }
        }
        #endregion
        #endregion

        #region Clear

        #region Clear the analysis results
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnClearCarch_Click(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.ClearCarch();
        }
        #endregion

        #region Analysis of TCP sequence
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ribBtnTcpSeq1_Click(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.Initepayload(CurrSelectInex);
            ctrPayloadData.LoadTcpSeqlist();
        }
        #endregion

        #region Close the form
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ribBtnPayloadBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion
        #endregion

        #region decode
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnBse64Dcode_ButtonClick(object sender, RoutedEventArgs e)
        {
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ribBtnBase64Dcode_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region Button event
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Fluent.Button)
            {
                Fluent.Button button = sender as Fluent.Button;
                ctrPayloadData.InsertData(button.Header.ToString(), button.Tag.ToString());
            }
            else if (sender is Fluent.SplitButton)
            {
                Fluent.SplitButton splitButton = sender as Fluent.SplitButton;
                ctrPayloadData.InsertData(splitButton.Header.ToString(), splitButton.Tag.ToString());
            }
            else if (sender is Fluent.MenuItem)
            {
                Fluent.MenuItem menuItem = sender as Fluent.MenuItem;
                ctrPayloadData.InsertData(menuItem.Header.ToString(), menuItem.Tag.ToString());
            }
            else
            {
                NTips.Show(this, StringTable.StringLookup.x1lJGb81vx(3634) + sender.ToString(), 3000);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ribBtnConvert_Click(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.btnToConvert_Click(sender, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.PayloadPrint();
        }
        #endregion
      

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnHtml_Click(object sender, RoutedEventArgs e)
        {
            string selectedText = ctrPayloadData.txtPayloadData.Selection.Text;
            WinBrower browser = new WinBrower();
            browser.LoadHTML(selectedText);
            browser.Owner = this;
            browser.Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnTxtCopy_Click(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.txtPayloadData.Copy();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnTxtFontMin_Click(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.ScaleMin();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnTxtFontNormal_Click(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.ScaleNormal();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnTxtFontMax_Click(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.ScaleMax();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.ShowFind(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowLabStatusInfo(string msg)
        {
            LogForm.Write(msg);
            if (!LabStatus.CheckAccess())
            {
                LabStatus.Dispatcher.Invoke(new Action(delegate()
                {
                    LabStatus.Text=msg;
                }));
            }
            else
            {
                LabStatus.Text = msg;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
