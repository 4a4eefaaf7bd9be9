/*
 * A page control with three regions: a header panel, a content panel and a footer with two text
 * blocks. DocContent and Head each hold one element, while Docs exposes the whole content
 * collection so several elements can be added. Header and footer visibility are toggled together
 * with their borders, and derived pages switch them off in their constructors.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace NetAnalyzer.Components.Report
{
    /// <summary>
    /// Interaction logic for DocPage.xaml
    /// </summary>
    public partial class DocPage : UserControl
    {
        public DocPage()
        {
            InitializeComponent();


        }
        /// <summary>
        /// Returns the first content child, or null when the panel is empty. Setting it clears the
        /// panel first, so the page then holds only the assigned element.
        /// </summary>
        public UIElement DocContent
        {
            get
            {
                if (this.PageContent.Children.Count > 0)
                    return this.PageContent.Children[0];
                else
                    return null;
            }
            set
            {
                this.PageContent.Children.Clear();
                this.PageContent.Children.Add(value);
            }
        }

        /// <summary>
        /// The live collection of the content panel, so callers can add more than one element;
        /// DocContent only sees the first one.
        /// </summary>
        public UIElementCollection Docs
        {
            get

            {
                return PageContent.Children;
            }
        }

        /// <summary>
        /// Read from the border alone, while the setter changes the border and the header panel
        /// together. Hidden, not Collapsed, keeps their layout space.
        /// </summary>
        public Boolean IsShowPageHead
        {
            get
            {
                return this.broPageHead.Visibility == Visibility.Visible;
            }
            set
            {
                this.broPageHead.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                this.PageHeader.Visibility = value ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// Follows the same one-child rule as DocContent, applied to the header panel.
        /// </summary>
        public UIElement Head
        {
            get
            {
                if (this.PageHeader.Children.Count > 0)
                    return this.PageHeader.Children[0];
                else
                    return null;
            }
            set
            {
                this.PageHeader.Children.Clear();
                this.PageHeader.Children.Add(value);
            }
        }

        /// <summary>
        /// Toggles the footer border and both footer text blocks; the getter checks only the
        /// border.
        /// </summary>
        public Boolean IsShowPageFoot
        {
            get
            {
                return this.broPageFoot.Visibility == Visibility.Visible;
            }
            set
            {
                this.broPageFoot.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                this.txtPageFootContent.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                this.txtPageFootPageInfo.Visibility = value ? Visibility.Visible : Visibility.Hidden;
            }
        }
        public String PageFootInfo
        {
            get
            {
                return this.txtPageFootContent.Text;
            }
            set
            {
                this.txtPageFootContent.Text = value;
            }
        }
        public String PageFootCountInfo
        {
            get
            {
                return this.txtPageFootPageInfo.Text;
            }
            set
            {
                this.txtPageFootPageInfo.Text = value;
            }
        }
    }
}
