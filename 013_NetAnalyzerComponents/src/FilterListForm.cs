/*
 * A dialog that offers fixed example filter expressions and a history of past ones, and returns
 * the chosen one through FilterString. The list order is fixed in InitializeComponent. Index 0 is
 * a header, 1 to 13 are the examples matched one by one to the descriptions in ragFilterArry, 14
 * is the history header, and from 15 on comes the history read from FilterList.xml in the startup
 * folder. Each file operation creates the file if absent, loads the whole document, edits the
 * FilterList root and saves it back.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
namespace NetAnalyzer.Components
{
    /// <summary>
    /// 过滤字符串选择窗口
    /// </summary>
    public class FilterListForm : Form
    {
        private ListBox listBox1;
        private Button btnOK;
        private Button btnCancel;
        private Button btnDelete;
        private Label label1;
        private Button btnDeleAll;
        /// <summary>
        /// 过滤条件历史记录
        /// </summary>
        private string HistoryFilterList = Application.StartupPath + "\\FilterList.xml";
        //示例说明
        private string[] ragFilterArry = new string[] {
        "获取IP数据包",
        "获取TCP数据包",
        "获取除TCP外的所有数据包",
        "获取主机硬件地址为：00-08-15-00-08-15 的数据包",
        "获取网络协议编号为：0x0806(ARP协议) 的数据包",
        "获取不包括广播地址和多播地址的数据包",
        "获取主机IP地址为：192.168.0.1 的数据包",
        "获取端口号为：80(HTTP协议)的地址",
        "获取端口号为：25(SMTP协议)或端口号为：110(POP3协议)的数据包",
        "获取传输层协议为TCP协议，应用层协议为HTTP协议的数据包",
        "获取源主机IP地址为：192.168.0.1 并且为TCP协议源端口为：8000的数据包",
        "拨号上网形式下获取IP地址为：192.168.0.1并且端口号为：80的数据包。",
        "获取目标主机8000~8009之间所有端口的TCP数据。"};
        /// <summary>
        /// Disposed in Dispose; InitializeComponent here adds nothing to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FilterListForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 最终过滤字符串
        /// </summary>
        public string FilterString
        {
            // Set by Confirm to the chosen item's text and cleared to empty when a header is
            // selected; callers read it after the dialog returns OK.
            get;
            private set;
        }
        /// <summary>
        /// 创建过滤历史记录列表，并预留历史
        /// </summary>
        private void CreatFilterList()
        {
            // Overwrites any existing file with a declaration and an empty FilterList root, which
            // the other methods select as their root.
            XmlDocument doc = new XmlDocument();

            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);
            XmlElement newFilterList = doc.CreateElement("FilterList");
            doc.AppendChild(newFilterList);

            doc.Save(HistoryFilterList);
        }
        /// <summary>
        /// 添加过滤条件
        /// </summary>
        /// <param name="filterStr">过滤字符串</param>
        public void AddFilter(string filterStr)
        {
            if (string.IsNullOrEmpty(filterStr)) return;
            // Skips strings already in the list, which holds the examples and any loaded history,
            // so saving "tcp" does nothing; the file is checked as well by trimmed comparison. The
            // list itself is not updated, so the new entry appears on the next ReadHistory.
            if (listBox1.Items.Contains(filterStr.Trim())) return;
            if (!File.Exists(HistoryFilterList))
            {
                CreatFilterList();
            }
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the loader from fetching external resources referenced by the
            // file.
            doc.XmlResolver = null;
            doc.Load(HistoryFilterList);
            XmlNode root = doc.SelectSingleNode("FilterList");
            XmlNodeList nodeList = doc.SelectNodes("FilterList/Filter");
            foreach (XmlNode xn in nodeList)
            {
                if (xn.InnerText.Trim() == filterStr.Trim())
                {
                    return;
                }
            }
            XmlElement newFilter = doc.CreateElement("Filter");
            // Stored trimmed on both ends, matching the trimmed comparison above.
            newFilter.InnerText = filterStr.TrimStart().TrimEnd();
            root.AppendChild(newFilter);

            doc.Save(HistoryFilterList);
        }
        /// <summary>
        /// 加载过滤条件历史
        /// </summary>
        private void ReadHistory()
        {
            if (!File.Exists(HistoryFilterList))
            {
                CreatFilterList();
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(HistoryFilterList);
            XmlNodeList nodeList = doc.SelectNodes("FilterList/Filter");
            foreach (XmlNode xn in nodeList)
            {
                // Appended after the history header, so history items start at index
                // ragFilterArry.Length + 2, which is 15.
                listBox1.Items.Add(xn.InnerText);
            }
        }
        /// <summary>
        /// 删除过滤条件
        /// </summary>
        /// <param name="filterStr">过滤条件</param>
        private void DeleteFilter(string filterStr)
        {
            if (!File.Exists(HistoryFilterList))
            {
                CreatFilterList();
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(HistoryFilterList);
            XmlNode root = doc.SelectSingleNode("FilterList");
            XmlNode nodeFilter = null;
            foreach (XmlNode xn in doc.SelectNodes("FilterList/Filter"))
            {
                // Exact, untrimmed match; only the first equal node is removed, and nothing is
                // saved when none matches.
                if (xn.InnerText == filterStr)
                {
                    nodeFilter = xn;
                    break;
                }
            }
            if (nodeFilter == null) return;
            root.RemoveChild(nodeFilter);

            doc.Save(HistoryFilterList);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (listBox1.SelectedItem != null)
            {
                // File first, then the list; listBox1.Text is the selected item's text here.
                DeleteFilter(listBox1.Text);
                listBox1.Items.RemoveAt(listBox1.SelectedIndex);
            }
        }
        /// <summary>
        /// 清除所有过滤条件
        /// </summary>
        private void DeleteAll()
        {
            if (!File.Exists(HistoryFilterList))
            {
                CreatFilterList();
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(HistoryFilterList);
            XmlNode root = doc.SelectSingleNode("FilterList");
            // RemoveAll also drops attributes of the root, leaving an empty FilterList element.
            root.RemoveAll();

            doc.Save(HistoryFilterList);
        }

        private void btnDeleAll_Click(object sender, EventArgs e)
        {
            DeleteAll();
            // Walks backwards from the last item so removals don't shift indices still to visit,
            // removing only indices 15 and up so headers and examples stay.
            for (int i = listBox1.Items.Count - 1; i >= ragFilterArry.Length + 2; i--)
            {
                listBox1.Items.RemoveAt(i);
            }
        }
        /// <summary>
        /// 加载历史过滤条件
        /// </summary>
        private void FilterListForm_Load(object sender, EventArgs e)
        {
            ReadHistory();
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Header rows clear the result and disable deletion. Example rows 1 to 13 show the
            // expression plus its description, so index 2 "tcp" uses ragFilterArry[1]. Indices
            // from 15 up are history and allow deletion.
            if (listBox1.SelectedIndex == 0 || listBox1.SelectedIndex == ragFilterArry.Length + 1)
            {
                btnDelete.Enabled = false;
                btnDeleAll.Enabled = false;
                FilterString = "";
                label1.Text = "";
            }
            else if (listBox1.SelectedIndex > -1 && listBox1.SelectedIndex < ragFilterArry.Length + 2)
            {
                btnDelete.Enabled = false;
                btnDeleAll.Enabled = false;
                label1.Text = listBox1.Text + "\r\n" + "  " + ragFilterArry[listBox1.SelectedIndex - 1];
            }
            else
            {
                btnDelete.Enabled = true;
                btnDeleAll.Enabled = true;
                label1.Text = "";
            }
        }
        /// <summary>
        /// 确认选择
        /// </summary>
        private void Confirm()
        {
            // A header leaves the dialog open with an empty result; any other item closes it with
            // OK. btnOK also carries DialogResult.OK from the designer, so clicking it closes a
            // modal dialog even on a header.
            if (listBox1.SelectedIndex == 0 || listBox1.SelectedIndex == ragFilterArry.Length + 1)
                FilterString = "";
            else
            {
                FilterString = listBox1.Text;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void listBox1_DoubleClick(object sender, EventArgs e)
        {
            Confirm();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Confirm();
        }
        /// <summary>
        /// 绘制项
        /// </summary>
        private void lst_DrawItem(object sender, DrawItemEventArgs e)
        {
            ListBox lst = sender as ListBox;
            //判断是否是起始项,有时起始项为-1
            if (e.Index != -1)
            {
                // Selected rows get a light fill with a blue border and others are white; header
                // rows are then painted over in CadetBlue whatever their state.
                if ((e.State & DrawItemState.Selected) != 0)
                {
                    SolidBrush sb = new SolidBrush(Color.FromArgb(230, 230, 240));
                    Rectangle rect2 = new Rectangle(0, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
                    e.Graphics.FillRectangle(sb, rect2);

                    Pen pen = new Pen(Color.DeepSkyBlue);
                    e.Graphics.DrawRectangle(pen, rect2);
                }
                else
                {
                    SolidBrush s = new SolidBrush(Color.FromArgb(255, 255, 255));
                    e.Graphics.FillRectangle(s, e.Bounds);
                }
                if (e.Index == 0 || e.Index == ragFilterArry.Length + 1)
                {
                    SolidBrush s = new SolidBrush(Color.CadetBlue);
                    e.Graphics.FillRectangle(s, e.Bounds);
                }
                // Text starts 3 pixels in, is centred vertically and turns grey when the list is
                // disabled.
                Rectangle rect = new Rectangle(3, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 2);
                string strText = lst.Items[e.Index].ToString();
                StringFormat sft = new StringFormat();
                sft.LineAlignment = StringAlignment.Center;
                SolidBrush brush = new SolidBrush(lst.Enabled ? Color.Black : Color.Gray);
                e.Graphics.DrawString(strText, new Font("微软雅黑", 10), brush, rect, sft);
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form 设计器生成的代码

        /// <summary>
        /// The item order set here defines the indices the handlers test; OwnerDrawFixed hands all
        /// item painting to lst_DrawItem.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnDeleAll = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 20;
            this.listBox1.Items.AddRange(new object[] {
            "----示例----",
            "ip",
            "tcp",
            "not tcp",
            "ether host 00:08:15:00:08:15",
            "ether proto 0x0806",
            "not broadcast and not multicast",
            "ip host 192.168.0.1",
            "port 80",
            "port 25 or port 110",
            "tcp and port http",
            "ip src host 192.168.0.1 and tcp src port 8000",
            "pppoes and (ip host 192.168.0.1 and tcp port 80)",
            "tcp dst portrange 8000-8009",
            "----历史记录----"});
            this.listBox1.Location = new System.Drawing.Point(24, 24);
            this.listBox1.Margin = new System.Windows.Forms.Padding(6);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(986, 704);
            this.listBox1.TabIndex = 0;
            this.listBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lst_DrawItem);
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            this.listBox1.DoubleClick += new System.EventHandler(this.listBox1_DoubleClick);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.White;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.Location = new System.Drawing.Point(1044, 56);
            this.btnOK.Margin = new System.Windows.Forms.Padding(6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(138, 46);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确  定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.White;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(1044, 136);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(138, 46);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取  消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.White;
            this.btnDelete.Enabled = false;
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDelete.Location = new System.Drawing.Point(1044, 275);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(6);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(138, 46);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "删  除";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(24, 758);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(988, 148);
            this.label1.TabIndex = 2;
            // 
            // btnDeleAll
            // 
            this.btnDeleAll.BackColor = System.Drawing.Color.White;
            this.btnDeleAll.Enabled = false;
            this.btnDeleAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleAll.Location = new System.Drawing.Point(1044, 334);
            this.btnDeleAll.Margin = new System.Windows.Forms.Padding(6);
            this.btnDeleAll.Name = "btnDeleAll";
            this.btnDeleAll.Size = new System.Drawing.Size(138, 46);
            this.btnDeleAll.TabIndex = 1;
            this.btnDeleAll.Text = "全部删除";
            this.btnDeleAll.UseVisualStyleBackColor = true;
            this.btnDeleAll.Click += new System.EventHandler(this.btnDeleAll_Click);
            // 
            // FilterListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1206, 922);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDeleAll);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.listBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilterListForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "过滤表达式示例与记录";
            this.Load += new System.EventHandler(this.FilterListForm_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
