/*
 * Debug window that renders an assembled script as a WPF tree: one expanded item per page, with
 * its enums and blocks beneath it. BlockItem and AddNodes call each other, so nodes nested through
 * SubNode, WhileNodes, switch cases and default blocks are shown to any depth. DrawContent
 * rebuilds the whole tree on each call.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MangoScriptLib;

namespace FenlerenExpress
{
    /// <summary>
    /// 调试：显示汇编后的脚本结构（页面、枚举、块、节点及 switch 分支）
    /// </summary>
    public partial class WinCodeMap : Window
    {
        public WinCodeMap()
        {
            InitializeComponent();
        }

        public void DrawContent(ScriptAssem assem)
        {
            // Earlier content is removed first; a null assembly leaves the tree empty.
            treeMap.Items.Clear();
            if (assem == null)
            {
                return;
            }
            foreach (var page in assem.Pages.Values)
            {
                // Page headers show the page name and its file path; enums are listed as plain
                // text leaves before the blocks.
                TreeViewItem pageItem = new TreeViewItem { Header = "page " + page.PageName + "  " + page.FilePath, IsExpanded = true };
                foreach (var en in page.DisplayList.Values)
                {
                    pageItem.Items.Add("enum " + en.Name);
                }
                foreach (var block in page.BlockDic.Values)
                {
                    pageItem.Items.Add(BlockItem("block " + block.Name + "  \"" + block.Title + "\"", block));
                }
                treeMap.Items.Add(pageItem);
            }
        }

        private TreeViewItem BlockItem(string header, Block block)
        {
            TreeViewItem item = new TreeViewItem { Header = header, IsExpanded = true };
            // A block's item holds one child per node in NodeList, each expanded recursively.
            AddNodes(block.NodeList, item);
            return item;
        }

        private void AddNodes(List<Node> nodes, TreeViewItem parent)
        {
            foreach (Node node in nodes)
            {
                // Child order under a node: sub nodes, while-loop nodes, one "case key > block
                // name" item per switch case, then "def" if there is a default block.
                TreeViewItem item = new TreeViewItem { Header = "node " + node.Name + " = " + node.FunctionCode, IsExpanded = true };
                AddNodes(node.SubNode, item);
                AddNodes(node.WhileNodes, item);
                foreach (var kv in node.SwitchBlockMap.SwitchBlocks)
                {
                    item.Items.Add(BlockItem("case " + kv.Key + " > " + kv.Value.Name, kv.Value));
                }
                if (node.SwitchBlockMap.DefBlock != null)
                {
                    item.Items.Add(BlockItem("def", node.SwitchBlockMap.DefBlock));
                }
                parent.Items.Add(item);
            }
        }
    }
}
