/*
 * Sets up, in code, the WinForms parts of the main window: the packet grid's six columns and dark
 * styling, an image list of protocol icons for the connection tree, and one context menu each for
 * the grid and the tree. All of it runs in a single method that builds the objects in order:
 * columns, styles and icons first, then menu items, then the finished menus attached to their
 * controls. Several commands are reachable from both menus because their items share a handler and
 * a text id. Display text and names come from StringTable.StringLookup by numeric id. Both
 * System.Windows and System.Windows.Forms are imported, so clashing names such as Font, Point,
 * Size, Color and the event handler types are written out in full.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using Fluent;
using System.Windows.Interop;
using System.IO.Pipes;
using System.Data;
using System.Collections.Concurrent;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace NetAnalyzer
{
    /// <summary>
    /// FrmMain.xaml 的交互逻辑
    /// </summary>
    public partial class FrmMain : RibbonWindow
    {
        /// <summary>
        /// NoInlining keeps the JIT from inlining this method into its caller. Call it once, after
        /// the grid, tree, column objects, headerCellStyle and rowCellStyle exist: it uses them
        /// without null checks. A second call would subscribe every handler again and try to add
        /// column objects the grid already holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildLayout()
        {
            // Each column gets the same setup: fixed size mode, header text, Name and
            // DataPropertyName from the string table, read-only, and a width. DataPropertyName
            // binds the column to a field of a bound data source; HeaderText only labels it.
            this.colNumber.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.colNumber.HeaderText = StringTable.StringLookup.GetString(0xf94);
            this.colNumber.Name = StringTable.StringLookup.GetString(0xfa0);
            this.colNumber.DataPropertyName = StringTable.StringLookup.GetString(0xfb2);
            this.colNumber.ReadOnly = true;
            this.colNumber.Width = 80;
            this.colTime.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.colTime.HeaderText = StringTable.StringLookup.GetString(0xfba);
            this.colTime.Name = StringTable.StringLookup.GetString(0xfc6);
            this.colTime.DataPropertyName = StringTable.StringLookup.GetString(0xfd8);
            this.colTime.ReadOnly = true;
            this.colTime.Width = 80;
            this.colSource.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.colSource.HeaderText = StringTable.StringLookup.GetString(0xfea);
            this.colSource.Name = StringTable.StringLookup.GetString(0x1002);
            this.colSource.DataPropertyName = StringTable.StringLookup.GetString(0x1014);
            this.colSource.ReadOnly = true;
            this.colSource.Width = 150;
            this.colDestination.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.colDestination.HeaderText = StringTable.StringLookup.GetString(0x1020);
            this.colDestination.Name = StringTable.StringLookup.GetString(0x102a);
            this.colDestination.DataPropertyName = StringTable.StringLookup.GetString(0x103c);
            this.colDestination.ReadOnly = true;
            this.colDestination.Width = 260;
            this.colProtocol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.colProtocol.HeaderText = StringTable.StringLookup.GetString(0x1054);
            this.colProtocol.Name = StringTable.StringLookup.GetString(0x1060);
            this.colProtocol.DataPropertyName = StringTable.StringLookup.GetString(0x1072);
            this.colProtocol.ReadOnly = true;
            this.colProtocol.Width = 260;
            // Info is the only Fill column. The other five are fixed at 80+80+150+260+260 = 830
            // pixels, and Info takes the rest, e.g. about 170 pixels in a 1000-pixel grid, minus
            // borders and the scroll bar. It has no Width because Fill mode sizes it from
            // FillWeight.
            this.colInfo.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colInfo.HeaderText = StringTable.StringLookup.GetString(0x108a);
            this.colInfo.Name = StringTable.StringLookup.GetString(0x1092);
            this.colInfo.DataPropertyName = StringTable.StringLookup.GetString(0x10a4);
            this.colInfo.ReadOnly = true;
            // The grid is display-only: no adding, deleting or editing rows, and fixed row
            // heights. Dragging columns into a new order is allowed, but that changes each
            // column's DisplayIndex, not the index used by Rows[i].Cells[j].
            this.PacketGrid.AllowUserToAddRows = false;
            this.PacketGrid.AllowUserToDeleteRows = false;
            this.PacketGrid.AllowUserToOrderColumns = true;
            this.PacketGrid.AllowUserToResizeRows = false;
            // A new 9-point font is created on each call, with the family name taken from the
            // string table.
            this.PacketGrid.Font = new System.Drawing.Font(StringTable.StringLookup.GetString(0x10bc), 9f);
            this.PacketGrid.BorderStyle = BorderStyle.None;
            // This must stay false for the header style below to show, because with visual styles
            // on, the grid ignores the header BackColor and ForeColor.
            this.PacketGrid.EnableHeadersVisualStyles = false;
            // Headers are centred, gray on the same 45,45,45 dark gray as the rows, and black when
            // selected.
            this.headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.headerCellStyle.BackColor = System.Drawing.Color.FromArgb(0x2d, 0x2d, 0x2d);
            this.headerCellStyle.ForeColor = System.Drawing.Color.Gray;
            this.headerCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.headerCellStyle.SelectionForeColor = System.Drawing.Color.Gray;
            this.headerCellStyle.WrapMode = DataGridViewTriState.True;
            // The style object is fully configured before it is assigned, so the grid picks up all
            // of its values at once.
            this.PacketGrid.ColumnHeadersDefaultCellStyle = this.headerCellStyle;
            // Header height is 0x1c = 28 pixels, and DisableResizing keeps neither the user nor
            // auto-sizing from changing it.
            this.PacketGrid.ColumnHeadersHeight = 0x1c;
            this.PacketGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.PacketGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            // AddRange order sets the column indexes: Number 0, Time 1, Source 2, Destination 3,
            // Protocol 4, Info 5. The copy submenu's CopyFourthCellValue and CopyFifthCellValue
            // line up with indexes 3 and 4 by position.
            this.PacketGrid.Columns.AddRange(new DataGridViewColumn[] { this.colNumber, this.colTime, this.colSource, this.colDestination, this.colProtocol, this.colInfo });
            this.PacketGrid.Location = new System.Drawing.Point(0, 0);
            this.PacketGrid.MultiSelect = false;
            this.PacketGrid.ReadOnly = true;
            this.PacketGrid.RowHeadersVisible = false;
            // Both the grid DefaultCellStyle and RowsDefaultCellStyle get 45,45,45. For row cells,
            // RowsDefaultCellStyle takes precedence, so rowCellStyle decides row appearance and
            // DefaultCellStyle fills in whatever it leaves unset.
            this.PacketGrid.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(0x2d, 0x2d, 0x2d);
            this.rowCellStyle.BackColor = System.Drawing.Color.FromArgb(0x2d, 0x2d, 0x2d);
            this.PacketGrid.RowsDefaultCellStyle = this.rowCellStyle;
            // New rows copy the template's 0x17 = 23-pixel height. With row resizing off, they
            // keep it.
            this.PacketGrid.RowTemplate.Height = 0x17;
            this.PacketGrid.ScrollBars = ScrollBars.Vertical;
            // With FullRowSelect and MultiSelect false, clicking any cell selects exactly one
            // whole row.
            this.PacketGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Error glyphs, cell tooltips and the editing pencil are all turned off, so cells show
            // only their text.
            this.PacketGrid.ShowCellErrors = false;
            this.PacketGrid.ShowCellToolTips = false;
            this.PacketGrid.ShowEditingIcon = false;
            this.PacketGrid.ShowRowErrors = false;
            // CellEnter and CellLeave fire as the current cell moves. CellMouseDown fires for any
            // button, including the right press that leads to the context menu. KeyUp fires on key
            // release, and Paint on every repaint of the grid.
            this.PacketGrid.CellEnter += new DataGridViewCellEventHandler(this.OnGridCellEnter);
            this.PacketGrid.CellLeave += new DataGridViewCellEventHandler(this.OnGridCellLeave);
            this.PacketGrid.CellMouseDown += new DataGridViewCellMouseEventHandler(this.OnGridCellMouseDown);
            this.PacketGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnGridKeyUp);
            this.PacketGrid.Paint += new PaintEventHandler(this.OnGridPaint);
            // Images are stored under string-table keys in the order they are added, so the first
            // one, Frame, is index 0. Tree nodes can pick an icon by key, and ImageList key lookup
            // ignores case.
            this.protocolIcons = new ImageList();
            // With Color.Transparent as the transparent color, no ordinary pixel color is keyed
            // out of the added images.
            this.protocolIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x10e4), Properties.Resources.Frame);
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x10f2), Properties.Resources.link);
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x10fe), Properties.Resources.Arp);
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x1108), Properties.Resources.ip);
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x1110), Properties.Resources.icmp);
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x946), Properties.Resources.udp);
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x93c), Properties.Resources.tcp);
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x111c), Properties.Resources.IE);
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x1124), Properties.Resources.Unknown);
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x1136), Properties.Resources.wpZo1qHMyB());
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x114a), Properties.Resources.xFQJJlhFe3());
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x116e), Properties.Resources.TCaoNyheCJ());
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x118a), Properties.Resources.uUyouuQWnV());
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x1198), Properties.Resources.doc);
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x11a2), Properties.Resources.Vwco4GTvV5());
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x11aa), Properties.Resources.AKLopQaCZg());
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x11ba), Properties.Resources.llGoOVIMPY());
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x11c4), Properties.Resources.dAsoWpoSpK());
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x11d0), Properties.Resources.qq);
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x11d8), Properties.Resources.FDToYyxswl());
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x11fe), Properties.Resources.app);
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x1208), Properties.Resources.OSFoF0amvI());
            this.protocolIcons.Images.Add(StringTable.StringLookup.GetString(0x121c), Properties.Resources.Fe5oKkqS7u());
            // In the tree, FullRowSelect highlights the whole row of a selected node, and
            // HotTracking underlines a node while the mouse is over it.
            this.ConnectionTree.BorderStyle = BorderStyle.None;
            this.ConnectionTree.Font = new System.Drawing.Font(StringTable.StringLookup.GetString(0x122a), 9f);
            this.ConnectionTree.FullRowSelect = true;
            this.ConnectionTree.HotTracking = true;
            this.ConnectionTree.Location = new System.Drawing.Point(0, 0);
            // Nodes with no image of their own show image 0, the Frame icon, whether or not they
            // are selected.
            this.ConnectionTree.ImageIndex = 0;
            this.ConnectionTree.SelectedImageIndex = 0;
            // Attached after all icons are added, so the tree sees the full list.
            this.ConnectionTree.ImageList = this.protocolIcons;
            // OnTreeMouseUp is attached to MouseDown, so it runs when a button is pressed. That is
            // before the tree's context menu opens on release.
            this.ConnectionTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnTreeMouseUp);
            // All menu objects are created before any AddRange, since AddRange and
            // DropDownItems.AddRange need real instances.
            this.gridContextMenu = new ContextMenuStrip();
            this.gridMenuPayload = new ToolStripMenuItem();
            this.gridMenuSave = new ToolStripMenuItem();
            this.gridMenuMark = new ToolStripMenuItem();
            this.gridMenuExport = new ToolStripMenuItem();
            this.gridMenuSeparator1 = new ToolStripSeparator();
            this.gridMenuDelete = new ToolStripMenuItem();
            this.gridMenuSearch = new ToolStripMenuItem();
            this.gridMenuSeparator5 = new ToolStripSeparator();
            this.gridMenuOpen = new ToolStripMenuItem();
            this.gridMenuSaveRow = new ToolStripMenuItem();
            this.gridMenuSeparator2 = new ToolStripSeparator();
            this.gridMenuSelectAll = new ToolStripMenuItem();
            this.gridMenuFind = new ToolStripMenuItem();
            this.gridMenuHide = new ToolStripMenuItem();
            this.gridMenuShow = new ToolStripMenuItem();
            this.gridMenuColor = new ToolStripMenuItem();
            this.gridMenuClear = new ToolStripMenuItem();
            this.gridMenuSeparator3 = new ToolStripSeparator();
            this.gridMenuProperties = new ToolStripMenuItem();
            this.gridMenuRefresh = new ToolStripMenuItem();
            this.gridMenuMoveTop = new ToolStripMenuItem();
            this.gridMenuMoveBottom = new ToolStripMenuItem();
            this.gridMenuCustom = new ToolStripMenuItem();
            this.gridMenuRename = new ToolStripMenuItem();
            this.gridMenuRemove = new ToolStripMenuItem();
            this.gridMenuFirstTab = new ToolStripMenuItem();
            this.gridMenuSeparator4 = new ToolStripSeparator();
            this.gridMenuExpand = new ToolStripMenuItem();
            this.gridMenuCollapse = new ToolStripMenuItem();
            this.gridMenuCopyRow = new ToolStripMenuItem();
            // These 22 entries are in display order, which is why Show appears above Hide even
            // though Hide is configured first. Delete and Custom hold submenus, and separators
            // split the list into groups.
            this.gridContextMenu.Items.AddRange(new ToolStripItem[] { 
            this.gridMenuPayload, this.gridMenuSave, this.gridMenuMark, this.gridMenuExport, this.gridMenuSeparator1, this.gridMenuDelete, this.gridMenuSeparator2, this.gridMenuSelectAll, this.gridMenuFind, this.gridMenuShow, 
            this.gridMenuHide, this.gridMenuClear, this.gridMenuSeparator3, this.gridMenuProperties, this.gridMenuRefresh, this.gridMenuMoveTop, this.gridMenuMoveBottom, this.gridMenuCustom, this.gridMenuSeparator4, this.gridMenuExpand, 
            this.gridMenuCollapse, this.gridMenuCopyRow
             });
            this.gridContextMenu.Name = StringTable.StringLookup.GetString(0x123e);
            // The strip is 193x458, with items at 192x22 and separators at 189x6. With AutoSize
            // left at its default, a ContextMenuStrip resizes itself to its items, so these sizes
            // are only starting values.
            this.gridContextMenu.Size = new System.Drawing.Size(0xc1, 0x1ca);
            // This item starts disabled, and this method never enables it. A disabled item ignores
            // clicks and its Alt+Z shortcut alike.
            this.gridMenuPayload.Enabled = false;
            this.gridMenuPayload.Name = StringTable.StringLookup.GetString(0x1264);
            this.gridMenuPayload.ShortcutKeys = Keys.Alt | Keys.Z;
            this.gridMenuPayload.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuPayload.Text = StringTable.StringLookup.GetString(0x128e);
            // Payload and Save call ShowPayloadView and ShowHttpPayload, with shortcuts Alt+Z and
            // Alt+H.
            this.gridMenuPayload.Click += new EventHandler(this.ShowPayloadView);
            this.gridMenuSave.Enabled = false;
            this.gridMenuSave.Name = StringTable.StringLookup.GetString(0x1264);
            this.gridMenuSave.ShortcutKeys = Keys.Alt | Keys.H;
            this.gridMenuSave.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuSave.Text = StringTable.StringLookup.GetString(0x12a0);
            this.gridMenuSave.Click += new EventHandler(this.ShowHttpPayload);
            this.gridMenuMark.Enabled = false;
            this.gridMenuMark.Name = StringTable.StringLookup.GetString(0x12b0);
            this.gridMenuMark.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuMark.Text = StringTable.StringLookup.GetString(0x12de);
            // The click handler, not the field name, decides what an item does: gridMenuMark opens
            // ShowStatisticsPage.
            this.gridMenuMark.Click += new EventHandler(this.ShowStatisticsPage);
            // Unlike most items around it, this one has no Name and is never disabled here, so
            // OnFindClick can be reached as soon as the menu exists.
            this.gridMenuExport.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuExport.Text = StringTable.StringLookup.GetString(0x12ea);
            this.gridMenuExport.Click += new EventHandler(this.OnFindClick);
            this.gridMenuSeparator1.Name = StringTable.StringLookup.GetString(0x12f2);
            this.gridMenuSeparator1.Size = new System.Drawing.Size(0xbd, 6);
            // The three items and separator become children of gridMenuDelete. That parent starts
            // disabled, so its whole submenu is unreachable until it is enabled.
            this.gridMenuDelete.DropDownItems.AddRange(new ToolStripItem[] { this.gridMenuSearch, this.gridMenuSeparator5, this.gridMenuOpen, this.gridMenuSaveRow });
            this.gridMenuDelete.Enabled = false;
            this.gridMenuDelete.Name = StringTable.StringLookup.GetString(0x131a);
            this.gridMenuDelete.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuDelete.Text = StringTable.StringLookup.GetString(0x132e);
            this.gridMenuSearch.Name = StringTable.StringLookup.GetString(0x1336);
            this.gridMenuSearch.Size = new System.Drawing.Size(0x7c, 0x16);
            this.gridMenuSearch.Text = StringTable.StringLookup.GetString(0x1350);
            // The submenu's three entries call CopyRowDetails, CopyFourthCellValue and
            // CopyFifthCellValue, in that order.
            this.gridMenuSearch.Click += new EventHandler(this.CopyRowDetails);
            this.gridMenuSeparator5.Name = StringTable.StringLookup.GetString(0x135c);
            this.gridMenuSeparator5.Size = new System.Drawing.Size(0x79, 6);
            this.gridMenuOpen.Name = StringTable.StringLookup.GetString(0x1386);
            this.gridMenuOpen.Size = new System.Drawing.Size(0x7c, 0x16);
            // The Open and SaveRow texts reuse the Destination and Protocol header ids (0x1020 and
            // 0x1054), so the labels match the column headers they sit beside.
            this.gridMenuOpen.Text = StringTable.StringLookup.GetString(0x1020);
            this.gridMenuOpen.Click += new EventHandler(this.CopyFourthCellValue);
            this.gridMenuSaveRow.Name = StringTable.StringLookup.GetString(0x13a6);
            this.gridMenuSaveRow.Size = new System.Drawing.Size(0x7c, 0x16);
            this.gridMenuSaveRow.Text = StringTable.StringLookup.GetString(0x1054);
            this.gridMenuSaveRow.Click += new EventHandler(this.CopyFifthCellValue);
            this.gridMenuSeparator2.Name = StringTable.StringLookup.GetString(0x13c6);
            this.gridMenuSeparator2.Size = new System.Drawing.Size(0xbd, 6);
            this.gridMenuSelectAll.Name = StringTable.StringLookup.GetString(0x13f0);
            this.gridMenuSelectAll.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuSelectAll.Text = StringTable.StringLookup.GetString(0xa1a);
            this.gridMenuSelectAll.Tag = StringTable.StringLookup.GetString(0xa1a);
            // SelectAll, Find, Hide, Show and Color all share OnEncodingMenuItemClick, so only the
            // sender, such as its Tag, tells them apart. For SelectAll, Hide, Show and Clear, Tag
            // and Text use the same id; Find and Color get a Tag id different from their Text id.
            this.gridMenuSelectAll.Click += new EventHandler(this.OnEncodingMenuItemClick);
            this.gridMenuFind.Name = StringTable.StringLookup.GetString(0x1406);
            this.gridMenuFind.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuFind.Text = StringTable.StringLookup.GetString(0x141e);
            this.gridMenuFind.Tag = StringTable.StringLookup.GetString(0xa4e);
            this.gridMenuFind.Click += new EventHandler(this.OnEncodingMenuItemClick);
            this.gridMenuHide.Name = StringTable.StringLookup.GetString(0x1438);
            this.gridMenuHide.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuHide.Text = StringTable.StringLookup.GetString(0x144c);
            this.gridMenuHide.Tag = StringTable.StringLookup.GetString(0x144c);
            this.gridMenuHide.Click += new EventHandler(this.OnEncodingMenuItemClick);
            this.gridMenuShow.Name = StringTable.StringLookup.GetString(0x1458);
            this.gridMenuShow.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuShow.Text = StringTable.StringLookup.GetString(0xa28);
            this.gridMenuShow.Tag = StringTable.StringLookup.GetString(0xa28);
            this.gridMenuShow.Click += new EventHandler(this.OnEncodingMenuItemClick);
            this.gridMenuColor.Name = StringTable.StringLookup.GetString(0x146a);
            this.gridMenuColor.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuColor.Text = StringTable.StringLookup.GetString(0x1486);
            this.gridMenuColor.Tag = StringTable.StringLookup.GetString(0xa36);
            this.gridMenuColor.Click += new EventHandler(this.OnEncodingMenuItemClick);
            this.gridMenuClear.Name = StringTable.StringLookup.GetString(0x14a0);
            this.gridMenuClear.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuClear.Text = StringTable.StringLookup.GetString(0x14ba);
            this.gridMenuClear.Tag = StringTable.StringLookup.GetString(0x14ba);
            // Clear shares the same handler, with a Tag equal to its Text.
            this.gridMenuClear.Click += new EventHandler(this.OnEncodingMenuItemClick);
            this.gridMenuSeparator3.Name = StringTable.StringLookup.GetString(0x14cc);
            this.gridMenuSeparator3.Size = new System.Drawing.Size(0xbd, 6);
            this.gridMenuProperties.Enabled = false;
            this.gridMenuProperties.Name = StringTable.StringLookup.GetString(0x14f4);
            this.gridMenuProperties.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuProperties.Text = StringTable.StringLookup.GetString(0x1510);
            // Properties, Refresh, MoveTop and MoveBottom share handlers and text ids with four
            // tree-menu items: ExportTreePdf (0x1510), ExportTreeHeaderInfo (0x1546),
            // ExportTreeHtml (0x1572) and OnSaveCurrentPacket (0x15a6). Changing one of these
            // handlers changes both menus.
            this.gridMenuProperties.Click += new EventHandler(this.ExportTreePdf);
            this.gridMenuRefresh.Enabled = false;
            this.gridMenuRefresh.Name = StringTable.StringLookup.GetString(0x1520);
            this.gridMenuRefresh.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuRefresh.Text = StringTable.StringLookup.GetString(0x1546);
            this.gridMenuRefresh.Click += new EventHandler(this.ExportTreeHeaderInfo);
            this.gridMenuMoveTop.Enabled = false;
            this.gridMenuMoveTop.Name = StringTable.StringLookup.GetString(0x1554);
            this.gridMenuMoveTop.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuMoveTop.Text = StringTable.StringLookup.GetString(0x1572);
            this.gridMenuMoveTop.Click += new EventHandler(this.ExportTreeHtml);
            this.gridMenuMoveBottom.Enabled = false;
            this.gridMenuMoveBottom.Name = StringTable.StringLookup.GetString(0x1584);
            this.gridMenuMoveBottom.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuMoveBottom.Text = StringTable.StringLookup.GetString(0x15a6);
            this.gridMenuMoveBottom.Click += new EventHandler(this.OnSaveCurrentPacket);
            // The Custom submenu is enabled from the start. Its entries call SelectThirdTab,
            // SelectSecondTab and SelectFirstTab in that order, so the top entry selects the third
            // tab.
            this.gridMenuCustom.DropDownItems.AddRange(new ToolStripItem[] { this.gridMenuRename, this.gridMenuRemove, this.gridMenuFirstTab });
            this.gridMenuCustom.Name = StringTable.StringLookup.GetString(0x15b4);
            this.gridMenuCustom.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuCustom.Text = StringTable.StringLookup.GetString(0x15ea);
            this.gridMenuRename.Name = StringTable.StringLookup.GetString(0x15fc);
            this.gridMenuRename.Size = new System.Drawing.Size(0x6e, 0x16);
            this.gridMenuRename.Text = StringTable.StringLookup.GetString(0x1628);
            this.gridMenuRename.Click += new EventHandler(this.SelectThirdTab);
            this.gridMenuRemove.Name = StringTable.StringLookup.GetString(0x1632);
            this.gridMenuRemove.Size = new System.Drawing.Size(0x6e, 0x16);
            this.gridMenuRemove.Text = StringTable.StringLookup.GetString(0x165e);
            this.gridMenuRemove.Click += new EventHandler(this.SelectSecondTab);
            this.gridMenuFirstTab.Name = StringTable.StringLookup.GetString(0x1668);
            this.gridMenuFirstTab.Size = new System.Drawing.Size(0x6e, 0x16);
            this.gridMenuFirstTab.Text = StringTable.StringLookup.GetString(0x1698);
            this.gridMenuFirstTab.Click += new EventHandler(this.SelectFirstTab);
            this.gridMenuSeparator4.Name = StringTable.StringLookup.GetString(0x16a4);
            this.gridMenuSeparator4.Size = new System.Drawing.Size(0xbd, 6);
            this.gridMenuExpand.Enabled = false;
            this.gridMenuExpand.Name = StringTable.StringLookup.GetString(0x16ce);
            this.gridMenuExpand.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuExpand.Text = StringTable.StringLookup.GetString(0x16f0);
            // Expand, Collapse and CopyRow start disabled and call SaveConnectionsOfType1, 2 and 3
            // respectively.
            this.gridMenuExpand.Click += new EventHandler(this.SaveConnectionsOfType1);
            this.gridMenuCollapse.Enabled = false;
            this.gridMenuCollapse.Name = StringTable.StringLookup.GetString(0x170a);
            this.gridMenuCollapse.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuCollapse.Text = StringTable.StringLookup.GetString(0x1730);
            this.gridMenuCollapse.Click += new EventHandler(this.SaveConnectionsOfType2);
            this.gridMenuCopyRow.Enabled = false;
            this.gridMenuCopyRow.Name = StringTable.StringLookup.GetString(0x174e);
            this.gridMenuCopyRow.Size = new System.Drawing.Size(0xc0, 0x16);
            this.gridMenuCopyRow.Text = StringTable.StringLookup.GetString(0x1768);
            this.gridMenuCopyRow.Click += new EventHandler(this.SaveConnectionsOfType3);
            // Attached only after every item and submenu is built, so a right-click on the grid
            // opens the finished menu.
            this.PacketGrid.ContextMenuStrip = this.gridContextMenu;
            // The tree menu has ten entries in the order of the AddRange below.
            this.treeContextMenu = new ContextMenuStrip();
            this.treeMenuExpand = new ToolStripMenuItem();
            this.treeMenuCollapse = new ToolStripMenuItem();
            this.treeMenuSeparator1 = new ToolStripSeparator();
            this.treeMenuCopy = new ToolStripMenuItem();
            this.treeMenuSearch = new ToolStripMenuItem();
            this.treeMenuSeparator2 = new ToolStripSeparator();
            this.treeMenuExportPdf = new ToolStripMenuItem();
            this.treeMenuRename = new ToolStripMenuItem();
            this.treeMenuRemove = new ToolStripMenuItem();
            this.treeMenuDetails = new ToolStripMenuItem();
            this.treeContextMenu.Items.AddRange(new ToolStripItem[] { this.treeMenuExpand, this.treeMenuCollapse, this.treeMenuSeparator1, this.treeMenuCopy, this.treeMenuSearch, this.treeMenuSeparator2, this.treeMenuExportPdf, this.treeMenuRename, this.treeMenuRemove, this.treeMenuDetails });
            this.treeContextMenu.Name = StringTable.StringLookup.GetString(0x177a);
            // Set to 147x170. As with the grid menu, AutoSize recomputes this from the items.
            this.treeContextMenu.Size = new System.Drawing.Size(0x93, 170);
            // Opening runs before the tree menu appears, and its handler can stop the menu from
            // showing by setting Cancel on the event arguments. The grid menu gets no such handler
            // here.
            this.treeContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnTreeMenuOpening);
            // This entry is hidden and has no click handler or size. It stays invisible unless
            // something sets Visible to true.
            this.treeMenuExpand.Visible = false;
            // The entry is already in the strip from the AddRange above, so its Font reads the
            // inherited strip font. The bold copy keeps that family and size.
            this.treeMenuExpand.Font = new System.Drawing.Font(this.treeMenuExpand.Font.FontFamily, this.treeMenuExpand.Font.Size, System.Drawing.FontStyle.Bold);
            this.treeMenuExpand.Text = StringTable.StringLookup.GetString(0x178c);
            this.treeMenuExpand.Name = StringTable.StringLookup.GetString(0x179a);
            this.treeMenuCollapse.Enabled = false;
            this.treeMenuCollapse.Name = StringTable.StringLookup.GetString(0x17bc);
            this.treeMenuCollapse.Size = new System.Drawing.Size(0x92, 0x16);
            // Its text reuses id 0x132e, the same as gridMenuDelete's submenu label.
            this.treeMenuCollapse.Text = StringTable.StringLookup.GetString(0x132e);
            // By handler, the three entries call OnCopyNodeTextClick, OnExpandAllClick and
            // OnCollapseAllClick in turn. All three start disabled.
            this.treeMenuCollapse.Click += new EventHandler(this.OnCopyNodeTextClick);
            this.treeMenuSeparator1.Name = StringTable.StringLookup.GetString(0x17d8);
            this.treeMenuSeparator1.Size = new System.Drawing.Size(0x8f, 6);
            this.treeMenuCopy.Enabled = false;
            this.treeMenuCopy.Name = StringTable.StringLookup.GetString(0x1800);
            this.treeMenuCopy.Size = new System.Drawing.Size(0x92, 0x16);
            this.treeMenuCopy.Text = StringTable.StringLookup.GetString(0x181a);
            this.treeMenuCopy.Click += new EventHandler(this.OnExpandAllClick);
            this.treeMenuSearch.Enabled = false;
            this.treeMenuSearch.Name = StringTable.StringLookup.GetString(0x1826);
            this.treeMenuSearch.Size = new System.Drawing.Size(0x92, 0x16);
            this.treeMenuSearch.Text = StringTable.StringLookup.GetString(0x1842);
            this.treeMenuSearch.Click += new EventHandler(this.OnCollapseAllClick);
            this.treeMenuSeparator2.Name = StringTable.StringLookup.GetString(0x184e);
            this.treeMenuSeparator2.Size = new System.Drawing.Size(0x8f, 6);
            this.treeMenuExportPdf.Enabled = false;
            this.treeMenuExportPdf.Name = StringTable.StringLookup.GetString(0x1876);
            this.treeMenuExportPdf.Size = new System.Drawing.Size(0x92, 0x16);
            this.treeMenuExportPdf.Text = StringTable.StringLookup.GetString(0x1510);
            // The last four tree entries mirror the grid's Properties, Refresh, MoveTop and
            // MoveBottom: same text ids, same handlers, all disabled at first.
            this.treeMenuExportPdf.Click += new EventHandler(this.ExportTreePdf);
            this.treeMenuRename.Enabled = false;
            this.treeMenuRename.Name = StringTable.StringLookup.GetString(0x1890);
            this.treeMenuRename.Size = new System.Drawing.Size(0x92, 0x16);
            this.treeMenuRename.Text = StringTable.StringLookup.GetString(0x1546);
            this.treeMenuRename.Click += new EventHandler(this.ExportTreeHeaderInfo);
            this.treeMenuRemove.Enabled = false;
            this.treeMenuRemove.Name = StringTable.StringLookup.GetString(0x18ae);
            this.treeMenuRemove.Size = new System.Drawing.Size(0x92, 0x16);
            this.treeMenuRemove.Text = StringTable.StringLookup.GetString(0x1572);
            this.treeMenuRemove.Click += new EventHandler(this.ExportTreeHtml);
            this.treeMenuDetails.Enabled = false;
            this.treeMenuDetails.Name = StringTable.StringLookup.GetString(0x18ca);
            this.treeMenuDetails.Size = new System.Drawing.Size(0x92, 0x16);
            this.treeMenuDetails.Text = StringTable.StringLookup.GetString(0x15a6);
            this.treeMenuDetails.Click += new EventHandler(this.OnSaveCurrentPacket);
            // Attaching the menu makes a right-click on the tree raise Opening and then show the
            // menu.
            this.ConnectionTree.ContextMenuStrip = this.treeContextMenu;
        }

    }
}
