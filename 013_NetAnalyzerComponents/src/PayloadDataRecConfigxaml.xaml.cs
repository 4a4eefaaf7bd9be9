/*
 * Dialog for creating or editing a payload recognition entry: name, extension, display type, start
 * and end flag bytes typed as hex, and description. IsAdd picks the save path. When adding, the
 * fields become a new entry; when editing, the values are written into the item given to loadData,
 * so that call must come before saving with IsAdd false. Either way the recognition list is saved
 * and DialogResult is set to true.
 */
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using System.Windows;
using System.Windows.Media;

namespace NetAnalyzer.Components
{
    public partial class PayloadDataRecConfigxaml : Fluent.RibbonWindow
    {
        /// <summary>
        /// Defaults to adding; set it to false for editing, after loading an existing item.
        /// </summary>
        public bool IsAdd { get; set; } = true;
        public PayloadDataRecConfigxaml()
        {
            InitializeComponent();
        }
        //当前修改的数据
        private DataRecognitionItem FixCurrData { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies theme colors when the window loads, overriding any values from markup.
            txtName.Background = txtExt.Background = txtDesp.Background = txtStartFlag.Background = txtEndFlag.Background = new SolidColorBrush(Config.Theme.General_Background);
            txtName.Foreground = txtExt.Foreground = txtDesp.Foreground = txtStartFlag.Foreground = txtEndFlag.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);

            this.btnSave.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            this.btnSave.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
        }
        /// <summary>
        /// 保存操作
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Saving always ends with DialogResult = true, which closes the dialog.
            if (IsAdd)
            {
                AddRec();
            }
            else
            {
                FixRec();
            }
            this.DialogResult = true;
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="data"></param>
        public void loadData(DataRecognitionItem data)
        {
            FixCurrData = data;
            txtName.Text = data.Name;
            txtExt.Text = data.ExtName;
            SetDataType(data.DisplayType);
            // Flag bytes are shown as spaced hex text, which HexStrToBytes turns back into bytes
            // on save.
            txtStartFlag.Text = data.StartFlag.getArryStringWithSpace();
            txtEndFlag.Text = data.EndFlag.getArryStringWithSpace();
            txtDesp.Text = data.Description;
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="data"></param>
        public void loadData(byte[] data)
        {
            // Pre-fills only the start flag; the other fields keep their empty or default values.
            txtStartFlag.Text = data.getArryStringWithSpace();
        }
        /// <summary>
        /// 添加协议
        /// </summary>
        public void AddRec()
        {
            // The display type is taken from the combo box's text, not its index, so the item
            // texts must match the strings in GetDataType.
            NetAnalyzer.Core.DataRecognition.AddData(txtName.Text, txtExt.Text, GetDataType(cbxDisplayType.Text), ConvertTools.HexStrToBytes(txtStartFlag.Text), ConvertTools.HexStrToBytes(txtEndFlag.Text), txtDesp.Text);
            NetAnalyzer.Core.DataRecognition.SaveData();
        }
        /// <summary>
        /// 修改协议
        /// </summary>
        public void FixRec()
        {
            // Changes the loaded item in place and then saves the whole list.
            FixCurrData.Name = txtName.Text;
            FixCurrData.ExtName = txtExt.Text;
            FixCurrData.DisplayType = GetDataType(cbxDisplayType.Text);
            FixCurrData.StartFlag = ConvertTools.HexStrToBytes(txtStartFlag.Text);
            FixCurrData.EndFlag = ConvertTools.HexStrToBytes(txtEndFlag.Text);
            FixCurrData.Description = txtDesp.Text;

            NetAnalyzer.Core.DataRecognition.SaveData();
        }
        /// <summary>
        /// 获得数据类型
        /// </summary>
        /// <returns></returns>
        public RecDataType GetDataType(string name)
        {
            // Unknown or empty text falls back to File, so a new entry always gets a valid type.
            switch (name)
            {
                case "文件":
                    return RecDataType.File;
                case "图片":
                    return RecDataType.Image;
                case "视频":
                    return RecDataType.Video;
                case "音频":
                    return RecDataType.MP3;
                default:
                    return RecDataType.File;
            }
        }
        /// <summary>
        /// 设置数据显示类型
        /// </summary>
        /// <param name="rd"></param>
        public void SetDataType(RecDataType rd)
        {
            // The combo box indexes 0–3 must line up with the texts GetDataType reads; otherwise
            // loading and then saving would change an item's type.
            switch (rd)
            {
                case RecDataType.File:
                    cbxDisplayType.SelectedIndex = 0;
                    break;
                case RecDataType.Image:
                    cbxDisplayType.SelectedIndex = 1;
                    break;
                case RecDataType.Video:
                    cbxDisplayType.SelectedIndex = 2;
                    break;
                case RecDataType.MP3:
                    cbxDisplayType.SelectedIndex = 3;
                    break;
                default:
                    cbxDisplayType.SelectedIndex = 0;
                    break;
            }
        }


    }
}
