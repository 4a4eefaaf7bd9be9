/*
 * Hosts report pages and zooms them. Pages and the DocViewer panel are changed in step by Add,
 * Remove, RemoveAt and Clear, so an index names the same page in both. Zoom moves the scaleHost
 * scale on both axes in steps of ScaleSpan, between 0.5 and 5. It is driven by ScaleMin, ScaleMax
 * and ScaleNormal, or by the mouse wheel while Ctrl is held.
 */
using NetAnalyzer.Unitls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace NetAnalyzer.Components.Report
{
    public partial class DocPageViewer : UserControl
    {
        public DocPageViewer()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Repaints the sp background from the theme's general background color.
        /// </summary>
        public void ChangeTheme()
        {
            this.sp.Background = new SolidColorBrush(Config.Theme.General_Background);

        }


        public List<DocPage> Pages { get; set; } = new List<DocPage>();
        public void Add(DocPage page)
        {
            this.Pages.Add(page);
            this.DocViewer.Children.Add(page);
        }
        public void Clear()
        {
            this.Pages.Clear();
            this.DocViewer.Children.Clear();
        }

        public void Remove(DocPage page)
        {
            this.Pages.Remove(page);
            this.DocViewer.Children.Remove(page);
        }
        /// <summary>
        /// Uses the same index on both lists, which relies on them having been changed only through
        /// these methods.
        /// </summary>
        public void RemoveAt(int pageIndex)
        {
            this.Pages.RemoveAt(pageIndex);
            this.DocViewer.Children.RemoveAt(pageIndex);
        }
        public void RefashPage()
        {

        }
        public DocPage this[int index]
        {
            get
            {
                return this.Pages[index];
            }
            set
            {
                this.Pages[index] = value;
            }
        }

        //单击一次放大倍数
        private Double ScaleSpan = 0.1;
        public void ScaleMin()
        {
           
            // Clamps at 0.5 instead of stepping. A value just above the bound, such as 0.55, still
            // steps once to 0.45, and the next call snaps it back to 0.5.
            if (this.scaleHost.ScaleX <=0.5)
            {
                this.scaleHost.ScaleX = 0.5;
                this.scaleHost.ScaleY = 0.5;
            }
            else
            {
                this.scaleHost.ScaleX = this.scaleHost.ScaleX - ScaleSpan;
                this.scaleHost.ScaleY = this.scaleHost.ScaleY - ScaleSpan;

                SetScaleMsg();
            }

        }
        public void ScaleMax()
        {
            // Mirrors ScaleMin: at 5 or more the scale is pinned to 5, otherwise it grows by
            // ScaleSpan.
            if (this.scaleHost.ScaleX >= 5)
            {
                this.scaleHost.ScaleX = 5;
                this.scaleHost.ScaleY = 5;
            }
            else
            {
                this.scaleHost.ScaleX = this.scaleHost.ScaleX + ScaleSpan;
                this.scaleHost.ScaleY = this.scaleHost.ScaleY + ScaleSpan;

                SetScaleMsg();
            }

        }
        /// <summary>
        /// Resets both axes to 1.2, so the "normal" zoom is 120 percent rather than 100.
        /// </summary>
        public void ScaleNormal()
        {
            this.scaleHost.ScaleX = 1.2;
            this.scaleHost.ScaleY = 1.2;

            SetScaleMsg();
        }

        private void SetScaleMsg()
        {
            

        }

        /// <summary>
        /// Zooms only while Ctrl is held: wheel up enlarges and wheel down shrinks. Marking the
        /// event handled keeps the wheel from reaching other handlers. Without Ctrl the event
        /// passes through untouched.
        /// </summary>
        private void cvHost_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (e.Delta > 0)
                {
                    this.ScaleMax();

                }
                else if (e.Delta < 0)
                {
                    this.ScaleMin();
                }


                e.Handled = true;
            }
        }
    }
}
