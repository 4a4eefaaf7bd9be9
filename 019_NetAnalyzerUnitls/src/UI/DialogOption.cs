using System.Windows;

namespace NetAnalyzer.Unitls.UI
{
    /// <summary>
    /// 提示框按钮事件处理Yes, No, OK, Cancel。
    /// </summary>
    public enum NDialogResult
    {
        /// <summary>
        /// 是。
        /// </summary>
        Yes,
        /// <summary>
        /// 否。
        /// </summary>
        No,
        /// <summary>
        /// 确定。
        /// </summary>
        OK,
        /// <summary>
        /// 取消。
        /// </summary>
        Cancel
    }

    /// <summary>
    /// 提示框按钮类型。
    /// </summary>
    public enum NMessageButton
    {
        /// <summary>
        /// 是、否、取消。
        /// </summary>
        YesNoCancel,
        /// <summary>
        /// 确定、取消。
        /// </summary>
        OkCancel,
        /// <summary>
        /// 是、否。
        /// </summary>
        YesNo,
        /// <summary>
        /// 确定。
        /// </summary>
        OK,
        /// <summary>
        /// 是、取消。
        /// </summary>
        YesCancel,
        // 各程序沿用的旧名称
        OKCancel = OkCancel,
        YesNoCancle = YesNoCancel,
        Button1 = OK
    }
}
