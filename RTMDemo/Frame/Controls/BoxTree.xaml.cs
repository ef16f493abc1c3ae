/*
 * Lays out and draws a tree of nodes as a top-down chart of bordered boxes joined by lines on
 * MyCanvas. Refresh drives the work: SetLevel assigns depth, order and child counts,
 * CalculateWidth sums subtree widths bottom-up, CalculateX places each subtree left to right and
 * centres parents over their children, and DrawSonNodes walks the tree creating boxes and
 * connector lines. Parent-child links are found on every pass by matching PID to ID, and all sizes
 * scale with drawingScale. Each box has three buttons wired to the shared handler fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Linq;

namespace RTMDemo.Frame.Controls
{
    public partial class BoxTree : UserControl
    {
        /// <summary>
        /// One tree entry, with a null PID for the root; the fields from Level down are layout
        /// state rewritten on every Refresh.
        /// </summary>
        public class Node
        {
            public Guid ID;
            public Guid? PID;
            public string PLCCode;
            public string Title;

            public int Level = 1;
            /// <summary>
            /// Width reserved for this node's whole subtree: one box plus spacing for a leaf, or
            /// the sum of its children's widths when that is larger.
            /// </summary>
            public double ChildWidth;
            public double X;
            public double StartX;
            public int SubNodes = 0;
            public int NodeOrder = 1;
        }

        /// <summary>
        /// Flat list of every node; children are found by PID, and their order within a parent
        /// follows their order in this list.
        /// </summary>
        public List<Node> Nodes = new List<Node>();
        public Node FirstNode;
        public double totalWidth;
        public double totalHeight;
        /// <summary>
        /// Multiplier on every size set in Refresh; at 0.5 a box is 100 by 25.
        /// </summary>
        public double drawingScale = 1;

        public double buttonWidth;
        public double buttonHeight;
        public double plusButtonWidth;
        public double plusButtonHeight;

        public double levelHeight;
        public double minHorizontalSpace;
        public double minVerticalSpace;
        public double fontSize;
        public SolidColorBrush LinesStroke;
        public double LinesStrokeThickness;
        /// <summary>
        /// Attached to each node's buttons when the boxes are built, so handlers must be assigned
        /// before Refresh to take effect.
        /// </summary>
        public RoutedEventHandler AddEvent;
        public RoutedEventHandler DelEvent;
        public RoutedEventHandler EditEvent;

        private int ammeterType;
        public int AmmeterType { get { return ammeterType; } set { ammeterType = value; } }

        public BoxTree()
        {
            // Required to initialize variables
            this.InitializeComponent();
        }

        private void init()
        {
            
        }

        /// <summary>
        /// Rebuilds the drawing from scratch; Nodes must be non-empty and FirstNode set. The passes
        /// must run in this order, since each one reads what the one before it wrote.
        /// </summary>
        public void Refresh()
        {
            this.MyCanvas.Children.Clear();

            buttonWidth = 200 * drawingScale;
            buttonHeight = 50 * drawingScale;
            minHorizontalSpace = 10 * drawingScale;
            minVerticalSpace = 20 * drawingScale;
            plusButtonWidth = 12 * drawingScale;
            plusButtonHeight = 12 * drawingScale;
            fontSize = 10 * drawingScale;
            LinesStrokeThickness = 1 * drawingScale;
            // Each row holds one box plus a gap above and below: 50 + 2 × 20 = 90 at scale 1.
            levelHeight = buttonHeight + minVerticalSpace * 2;

            this.MyCanvas.Width = buttonWidth;
            this.MyCanvas.Height = buttonHeight;

            totalWidth = this.MyCanvas.Width;
            totalHeight = this.MyCanvas.Height;

            Nodes[0].ChildWidth = buttonWidth + minHorizontalSpace;
            Nodes[0].StartX = 0;
            Nodes[0].X = Nodes[0].ChildWidth / 2;

            SetLevel(FirstNode, 1);
            CalculateWidth(FirstNode);
            CalculateX(FirstNode);

            DrawSonNodes(FirstNode);

            this.MyCanvas.Width += 300;
        }



        private void SetLevel(Node parent, int level)
        {

            parent.Level = level;

            // Grows the canvas to leave room two rows beyond the deepest level reached; level 3 at
            // scale 1 needs 90 × 5 = 450.
            if (totalHeight < levelHeight * (level + 2))
            {
                totalHeight = levelHeight * (level + 2);
                this.MyCanvas.Height = totalHeight;
            }

            var children = Nodes.Where(n => n.PID == parent.ID).ToArray();

            parent.SubNodes = children.Length;

            for (int i = 0; i < children.Length; i++)
            {
                children[i].NodeOrder = i + 1;
                // Resetting each child to a single box width lets CalculateWidth start from the
                // base size on every Refresh.
                children[i].ChildWidth = buttonWidth + minHorizontalSpace;

                SetLevel(children[i], parent.Level + 1);
            }
        }

        /// <summary>
        /// Post-order: children are sized first, then a parent widens to their sum if that is
        /// larger. Three leaves of 210 give a parent 630, and the canvas widens to 630 if it is
        /// narrower.
        /// </summary>
        private void CalculateWidth(Node parent)
        {
            if (parent.SubNodes > 0)
            {
                var children = Nodes.Where(n => n.PID == parent.ID).OrderBy(n => n.NodeOrder).ToArray();

                double totalChildWidth = 0;

                for (int i = 0; i < children.Length; i++)
                {
                    CalculateWidth(children[i]);
                    totalChildWidth += children[i].ChildWidth;
                }

                if (totalChildWidth > parent.ChildWidth)
                {
                    parent.ChildWidth = totalChildWidth;

                    if (this.MyCanvas.Width < totalChildWidth)
                    {
                        this.MyCanvas.Width = totalChildWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Gives each child a slot that starts where the previous one ended, then centres the
        /// parent between its first and last child. A parent at StartX 0 with three 210-wide leaves
        /// puts them at X 105, 315 and 525, and the parent at 315.
        /// </summary>
        private void CalculateX(Node parent)
        {
            if (parent.SubNodes > 0)
            {
                var children = Nodes.Where(n => n.PID == parent.ID).OrderBy(n => n.NodeOrder).ToArray();

                double start = parent.StartX;
                for (int i = 0; i < children.Length; i++)
                {
                    children[i].StartX = start;
                    children[i].X = children[i].StartX + (children[i].ChildWidth / 2);

                    CalculateX(children[i]);

                    start += children[i].ChildWidth;
                }

                if (children.Length > 1)
                {
                    parent.X = (children[0].X + children[children.Length - 1].X) / 2;
                }
                else
                {
                    parent.X = children[0].X;
                }
            }
        }

        /// <summary>
        /// Pre-order walk: the root is built here, each child box is built before its own subtree,
        /// and one horizontal bar spans from the first child's centre to the last child's.
        /// </summary>
        private void DrawSonNodes(Node parent)
        {
            //如果该节点还没创建
            if (!parent.PID.HasValue)
            {
                CreateNode(parent);
            }

            var children = Nodes.Where(n => n.PID == parent.ID).OrderBy(n => n.NodeOrder).ToArray();

            //draw horizontal lines between sub-nodes
            if (children.Length > 0)
            {
                Line horLine = new Line();
                horLine.X1 = children[0].X + buttonWidth / 2;
                horLine.X2 = children[children.Length - 1].X + buttonWidth / 2;
                // The bar sits minVerticalSpace below the parent's box; the connectors from the
                // child boxes rise to this same height.
                horLine.Y1 = parent.Level * levelHeight + buttonHeight + minVerticalSpace;
                horLine.Y2 = parent.Level * levelHeight + buttonHeight + minVerticalSpace;
                horLine.StrokeThickness = 1;
                horLine.Stroke = new SolidColorBrush(Colors.Black);
                this.MyCanvas.Children.Add(horLine);
            }

            foreach (var node in children)
            {
                CreateNode(node);

                DrawSonNodes(node);
            }
        }

        /// <summary>
        /// Builds one box holding the title and three buttons, plus a short line up to the parent's
        /// bar when it has a parent and a short line down when it has children.
        /// </summary>
        private void CreateNode(Node node)
        {
            Canvas can = new Canvas();
            can.Width = buttonWidth;
            can.Height = buttonHeight;

            Border b = new Border();
            b.BorderBrush = new SolidColorBrush(Colors.Black);
            b.BorderThickness = new Thickness(1);
            b.Width = can.Width;
            b.Height = can.Height;
            can.Children.Add(b);

            StackPanel sp = new StackPanel();
            sp.VerticalAlignment = VerticalAlignment.Center;
            sp.HorizontalAlignment = HorizontalAlignment.Center;
            b.Child = sp;

            TextBlock tb = new TextBlock()
            {
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = TextAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            };
            tb.Text = node.Title;

            Button delButton = new Button() { Content = "删" };
            Button addButton = new Button() { Content = "子" };
            Button editButton = new Button() { Content = "改" };
            delButton.Margin = new Thickness(4);
            addButton.Margin = new Thickness(4);
            editButton.Margin = new Thickness(4);
            // Each button is a third of the box less 10, plus a margin of 4 on each side: at 200
            // wide that is 3 × (56.7 + 8) ≈ 194, which fits.
            delButton.Width = can.Width / 3 - 10;
            addButton.Width = can.Width / 3 - 10;
            editButton.Width = can.Width / 3 - 10;
            // The Tag carries the node's ID so a shared handler can tell from the sender which
            // node's button was clicked.
            addButton.Tag = node.ID;
            editButton.Tag = node.ID;
            delButton.Tag = node.ID;
            addButton.Click += AddEvent;
            delButton.Click += DelEvent;
            editButton.Click += EditEvent;


            StackPanel buttonBar = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            buttonBar.Children.Add(editButton);
            buttonBar.Children.Add(addButton);
            buttonBar.Children.Add(delButton);


            sp.Children.Add(tb);
            sp.Children.Add(buttonBar);

            // X is the box's left edge, so the connector lines use X + buttonWidth / 2 to meet its
            // centre.
            Canvas.SetLeft(can, node.X);
            Canvas.SetTop(can, node.Level * levelHeight);

            this.MyCanvas.Children.Add(can);



            //draw the vertical line to parent node
            if (node.PID != null)
            {
                Line verLine = new Line();
                verLine.X1 = node.X + buttonWidth / 2;
                verLine.X2 = node.X + buttonWidth / 2;
                // Starts at the height of the parent's bar: Level × levelHeight − minVerticalSpace,
                // which is 180 − 20 = 160 for level 2.
                verLine.Y1 = node.Level * levelHeight - minVerticalSpace;
                verLine.Y2 = node.Level * levelHeight;
                verLine.StrokeThickness = 1;
                verLine.Stroke = new SolidColorBrush(Colors.Black);
                this.MyCanvas.Children.Add(verLine);
            }



            //draw vertical line to the childs
            if (Nodes.Where(n => n.PID == node.ID).Count() > 0)
            {
                Line verLine = new Line();
                verLine.X1 = node.X + buttonWidth / 2;
                verLine.X2 = node.X + buttonWidth / 2;
                // Runs from the bottom of the box down to the bar that DrawSonNodes draws for this
                // node's children.
                verLine.Y1 = node.Level * levelHeight + buttonHeight;
                verLine.Y2 = node.Level * levelHeight + buttonHeight + minVerticalSpace;
                verLine.StrokeThickness = 1;
                verLine.Stroke = new SolidColorBrush(Colors.Black);
                this.MyCanvas.Children.Add(verLine);
            }

        }

    }
}
