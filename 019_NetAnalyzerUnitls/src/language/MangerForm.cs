/*
 * Edits language packs in a three-column grid: public field name, its default LanguageMode value,
 * and a translation. On load, the combo box lists the .xml files in the language folder. Loading a
 * pack fills the third column from that file, and saving passes the third column to
 * LanguageManger.Builder, writing the folder path plus the chosen name plus ".xml". Rows map to
 * fields by position in GetFields order, so the grid must first be filled by the new-pack button.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using System.Collections.Generic;
using System.Xml;

namespace NetAnalyzer.Unitls.language
{
    public class MangerForm : Form
    {
        /// <summary>
        /// Paths are built by plain concatenation, so this must end with a directory separator.
        /// </summary>
        private string languageDirPath;

        #region DECLARATION
        
        private IContainer components;
        private Button btnSave;
        private Button btnLoadFile;
        private Button btnNew;
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn columnField;
        private DataGridViewTextBoxColumn columnName;
        private DataGridViewTextBoxColumn columnValue;
        private Label label2;
        private ComboBox comboBoxLang;
        private LinkLabel linkLabel;

        #endregion


        public MangerForm()
        {
            languageDirPath = Config.languageDirPath;
            components = null;
            InitializeComponent();
            // Ensures the folder exists before Load lists its files, since GetFiles throws on a
            // missing directory.
            if (!Directory.Exists(languageDirPath))
            {
                Directory.CreateDirectory(languageDirPath);
            }
        }

        /*
         * 显示系统全部字段，列在界面上
         * 
         * */
        void showSysFields()
        {
            this.dataGridView.Rows.Clear();
            LanguageMode model = new LanguageMode();
            FieldInfo[] fields;
            Type type = typeof(LanguageMode);//System.Type 类型.反射的起点
            fields = type.GetFields();  //GetFields 返回 LanguageMode 中的所有公共字段。
            foreach (FieldInfo item in fields)
            {
                // ToString on each default value requires every public LanguageMode field to be
                // non-null.
                this.dataGridView.Rows.Add(new string[] { item.Name, item.GetValue(model).ToString(), "" });//逐行添加代码反射到的数据。
            }
        }


        #region 按钮事件

        /// <summary>
        /// 新的语言包
        /// </summary>
        void btnNew_Click(object sender, EventArgs e)
        {
            
            showSysFields();
        }

        /*
         * 加载选择的 语言xml 文件。
         *
         */
        void loadSelectedLanguage(object sender, EventArgs e)
        {

            if (string.IsNullOrEmpty(comboBoxLang.Text))
            {
                return;
            }
            LanguageManger lazyLM = new LanguageManger();
            LanguageMode model = lazyLM.GetLanguage(languageDirPath + comboBoxLang.Text + ".xml");
            FieldInfo[] fields;
            Type type = typeof(LanguageMode);
            fields = type.GetFields();
            // Row i is matched to fields[i], so the rows must come from showSysFields in the same
            // field order. An empty grid leaves nothing filled.
            for (int i = 0; i < this.dataGridView.Rows.Count; i++)
            {
                DataGridViewRow cell= this.dataGridView.Rows[i];
                cell.Cells[2].Value  = fields[i].GetValue(model).ToString();
            }
        }


        /// <summary>
        /// dataGridView 共有 3 列，第 3 列的值放到键值对中，即 LanguageMode 类中的属性与值
        /// 将新语言包保存到指定路径
        /// </summary>
        void btnSave_Click(object sender, EventArgs e)
        {

            if (string.IsNullOrEmpty(comboBoxLang.Text))
            {
                return;
            }

            if (this.dataGridView.Rows.Count == 0)
            {
                return;
            }

            //new 一个语言操作对象
            LanguageManger lazyLM = new LanguageManger();

            //dataGridView 的列内容
            List<string> values = new List<string>();

            // Values are collected in row order, which is the positional order Builder receives.
            foreach (DataGridViewRow r in this.dataGridView.Rows)
            {
                //取第 3 列值
                values.Add(r.Cells[2].Value.ToString());
            }


            XmlDocument xd = lazyLM.Builder(values, comboBoxLang.Text);
            xd.Save(languageDirPath + comboBoxLang.Text + ".xml");
            MessageBox.Show("保存成功！");

        }




        /*
         * 页面加载时，把语言文件夹下的全部语言文件读取并显示到界面下拉栏
         * 
         */
        void CustomForm_Load(object sender, EventArgs e)
        {
            //读取语言文件夹
            string[] files = Directory.GetFiles(languageDirPath);

            //为界面上的下拉选择控件添加所有 .xml 语言文件
            foreach (string file in files)
            {
                // EndsWith is case-sensitive, so files ending in another casing such as ".XML" are
                // not listed.
                if (file.EndsWith(".xml"))
                    this.comboBoxLang.Items.Add(Path.GetFileNameWithoutExtension(file));
            }

        }


        /*
         * 语言文件夹打开按钮事件
         * 
         */
        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Hands the folder path to Process.Start to open it.
            System.Diagnostics.Process.Start(languageDirPath);
        }



        #endregion



        #region designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid forbids user-added or user-deleted rows, so its rows come only from
        /// showSysFields.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.btnSave = new Button();
            this.btnLoadFile = new Button();
            this.btnNew = new Button();
            this.dataGridView = new DataGridView();
            this.columnField = new DataGridViewTextBoxColumn();
            this.columnName = new DataGridViewTextBoxColumn();
            this.columnValue = new DataGridViewTextBoxColumn();
            this.label2 = new Label();
            this.comboBoxLang = new ComboBox();
            this.linkLabel = new LinkLabel();
            ((ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.btnSave.Location = new System.Drawing.Point(789, 488);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 23);
            this.btnSave.TabIndex = 8;
            this.btnSave.Text = "保存语言文件";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += this.btnSave_Click;
            // 
            // btnLoadFile
            // 
            this.btnLoadFile.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.btnLoadFile.Location = new System.Drawing.Point(522, 487);
            this.btnLoadFile.Name = "btnLoadFile";
            this.btnLoadFile.Size = new System.Drawing.Size(96, 23);
            this.btnLoadFile.TabIndex = 7;
            this.btnLoadFile.Text = "加载语言文件";
            this.btnLoadFile.UseVisualStyleBackColor = true;
            this.btnLoadFile.Click += this.loadSelectedLanguage;
            // 
            // btnNew
            // 
            this.btnNew.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.btnNew.Location = new System.Drawing.Point(17, 487);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(94, 23);
            this.btnNew.TabIndex = 6;
            this.btnNew.Text = "新语言包";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += this.btnNew_Click;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeColumns = false;
            this.dataGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.dataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.columnField,
            this.columnName,
            this.columnValue});
            this.dataGridView.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dataGridView.Location = new System.Drawing.Point(12, 12);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.ScrollBars = ScrollBars.Vertical;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(944, 459);
            this.dataGridView.TabIndex = 5;
            // 
            // columnField
            // 
            this.columnField.HeaderText = "字段";
            this.columnField.Name = "columnField";
            // 
            // columnName
            // 
            this.columnName.HeaderText = "属性名称";
            this.columnName.Name = "columnName";
            // 
            // columnValue
            // 
            this.columnValue.HeaderText = "值";
            this.columnValue.Name = "columnValue";
            // 
            // label2
            // 
            this.label2.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(124, 494);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(245, 12);
            this.label2.TabIndex = 10;
            this.label2.Text = "最新的需要人工翻译，建议在原语言包基础修改。";
            // 
            // comboBoxLang
            // 
            this.comboBoxLang.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.comboBoxLang.FormattingEnabled = true;
            this.comboBoxLang.Location = new System.Drawing.Point(376, 490);
            this.comboBoxLang.Name = "comboBoxLang";
            this.comboBoxLang.Size = new System.Drawing.Size(140, 20);
            this.comboBoxLang.TabIndex = 11;
            // 
            // linkLabel
            // 
            this.linkLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.linkLabel.AutoSize = true;
            this.linkLabel.Location = new System.Drawing.Point(891, 494);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Size = new System.Drawing.Size(65, 12);
            this.linkLabel.TabIndex = 12;
            this.linkLabel.TabStop = true;
            this.linkLabel.Text = "打开文件夹";
            this.linkLabel.LinkClicked += this.linkLabel_LinkClicked;
            // 
            // CustomForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(968, 522);
            this.Controls.Add(this.linkLabel);
            this.Controls.Add(this.comboBoxLang);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnLoadFile);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.label2);
            this.Name = "CustomForm";
            this.Text = "CustomForm";
            Load += this.CustomForm_Load;
            ((ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
