#pragma warning disable 1591

namespace NetAnalyzer {
    
    /// <summary>
    /// FrmMain
    /// </summary>
    public partial class FrmMain : Fluent.RibbonWindow, System.Windows.Markup.IComponentConnector {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CopyFifthCellValue(object sender, System.EventArgs e) {
            try {
                System.Windows.Forms.Clipboard.SetText(this.PacketGrid.Rows[this.selectedRowIndex].Cells[4].Value.ToString());
            } catch (System.Exception) {
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Clipboard.SetText(this.PacketGrid.Rows[this.selectedRowIndex].Cells[4].Value.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CopyFourthCellValue(object sender, System.EventArgs e) {
            try {
                System.Windows.Forms.Clipboard.SetText(this.PacketGrid.Rows[this.selectedRowIndex].Cells[3].Value.ToString());
            } catch (System.Exception) {
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Clipboard.SetText(this.PacketGrid.Rows[this.selectedRowIndex].Cells[3].Value.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CopyRowDetails(object sender, System.EventArgs e) {
            System.Text.StringBuilder details = new System.Text.StringBuilder();
            System.Windows.Forms.DataGridViewCellCollection cells = this.PacketGrid.Rows[this.selectedRowIndex].Cells;
            details.Append(StringTable.StringLookup.x1lJGb81vx(6378) + cells[0].Value.ToString());
            details.Append(StringTable.StringLookup.x1lJGb81vx(6388) + cells[1].Value.ToString());
            details.Append(StringTable.StringLookup.x1lJGb81vx(6400) + cells[2].Value.ToString() + StringTable.StringLookup.x1lJGb81vx(6416));
            details.Append(StringTable.StringLookup.x1lJGb81vx(6432) + cells[3].Value.ToString());
            details.Append(StringTable.StringLookup.x1lJGb81vx(6446) + cells[4].Value.ToString());
            details.Append(StringTable.StringLookup.x1lJGb81vx(6462) + cells[5].Value.ToString());
            string text = details.ToString();
            try {
                System.Windows.Forms.Clipboard.SetText(text);
            } catch (System.Exception) {
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Clipboard.SetText(text);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal System.Delegate CreateEventHandler(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
    }
}

#pragma warning restore 1591
