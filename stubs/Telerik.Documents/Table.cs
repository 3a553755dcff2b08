// Stands in for Telerik Document Processing's tables
// (Telerik.Windows.Documents.Fixed.Model.Editing.Tables): rows of cells with preferred widths,
// padding and borders, split between rows across pages and drawn with PdfSharpCore.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PdfSharpCore.Drawing;
using Telerik.Documents.Primitives;

namespace Telerik.Windows.Documents.Fixed.Model.Editing.Tables
{
    public class Table : IBlockElement
    {
        int fitting;

        public TableRowCollection Rows { get; } = new TableRowCollection();

        public TableCellProperties DefaultCellProperties { get; } = new TableCellProperties();

        public bool HasPendingContent
        {
            get { return fitting < Rows.Count; }
        }

        public Size Measure(Size availableSize)
        {
            double height = 0;
            fitting = 0;
            foreach (TableRow row in Rows)
            {
                double rowHeight = measureRow(row);
                if (height + rowHeight > availableSize.Height)
                    break;
                height += rowHeight;
                fitting++;
            }
            return new Size(Rows.FirstOrDefault()?.Cells.Sum(c => c.PreferredWidth) ?? 0, height);
        }

        public IBlockElement Split()
        {
            var rest = new Table();
            rest.DefaultCellProperties.Padding = DefaultCellProperties.Padding;
            rest.Rows.AddRange(Rows.Skip(fitting));
            rest.fitting = rest.Rows.Count;
            Rows.RemoveFrom(fitting);
            return rest;
        }

        void IBlockElement.Draw(XGraphics graphics, double x, double y, Size size)
        {
            Thickness padding = DefaultCellProperties.Padding;
            foreach (TableRow row in Rows)
            {
                double height = measureRow(row);
                double left = x;
                foreach (TableCell cell in row.Cells)
                {
                    double top = y + padding.Top;
                    foreach (IBlockElement block in cell.Blocks.Items)
                    {
                        Size blockSize = new Size(cell.PreferredWidth - padding.Left - padding.Right, double.PositiveInfinity);
                        block.Draw(graphics, left + padding.Left, top, blockSize);
                        top += block.Measure(blockSize).Height;
                    }
                    TableCellBorders borders = cell.Borders;
                    double right = left + cell.PreferredWidth;
                    if (borders?.Left != null)
                        graphics.DrawLine(borders.Left.Pen, left, y, left, y + height);
                    if (borders?.Top != null)
                        graphics.DrawLine(borders.Top.Pen, left, y, right, y);
                    if (borders?.Right != null)
                        graphics.DrawLine(borders.Right.Pen, right, y, right, y + height);
                    if (borders?.Bottom != null)
                        graphics.DrawLine(borders.Bottom.Pen, left, y + height, right, y + height);
                    left = right;
                }
                y += height;
            }
        }

        double measureRow(TableRow row)
        {
            Thickness padding = DefaultCellProperties.Padding;
            double height = 0;
            foreach (TableCell cell in row.Cells)
            {
                Size blockSize = new Size(cell.PreferredWidth - padding.Left - padding.Right, double.PositiveInfinity);
                height = Math.Max(height, cell.Blocks.Items.Sum(b => b.Measure(blockSize).Height));
            }
            return height + padding.Top + padding.Bottom;
        }
    }

    public class TableCellProperties
    {
        public Thickness Padding { get; set; }
    }

    public class TableRowCollection : IEnumerable<TableRow>
    {
        readonly List<TableRow> rows = new List<TableRow>();

        internal int Count
        {
            get { return rows.Count; }
        }

        public TableRow AddTableRow()
        {
            var row = new TableRow();
            rows.Add(row);
            return row;
        }

        internal void AddRange(IEnumerable<TableRow> more)
        {
            rows.AddRange(more.ToList());
        }

        internal void RemoveFrom(int index)
        {
            rows.RemoveRange(index, rows.Count - index);
        }

        public IEnumerator<TableRow> GetEnumerator()
        {
            return rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class TableRow
    {
        public TableCellCollection Cells { get; } = new TableCellCollection();
    }

    public class TableCellCollection : IEnumerable<TableCell>
    {
        readonly List<TableCell> cells = new List<TableCell>();

        public TableCell AddTableCell()
        {
            var cell = new TableCell();
            cells.Add(cell);
            return cell;
        }

        public IEnumerator<TableCell> GetEnumerator()
        {
            return cells.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class TableCell
    {
        public TableCellBorders Borders { get; set; }

        public BlockCollection Blocks { get; } = new BlockCollection();

        /// <summary>
        /// In this stub, a cell with no preferred width is zero wide, so its blocks break after
        /// every word. Telerik's PreferredWidth is nullable, and it sizes such a cell from its
        /// content and the available width.
        /// </summary>
        public double PreferredWidth { get; set; }
    }

    public class BlockCollection
    {
        internal List<IBlockElement> Items { get; } = new List<IBlockElement>();

        public Block AddBlock()
        {
            var block = new Block();
            Items.Add(block);
            return block;
        }
    }

    public class TableCellBorders
    {
        public TableCellBorders(Border left, Border top, Border right, Border bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        internal Border Left { get; }

        internal Border Top { get; }

        internal Border Right { get; }

        internal Border Bottom { get; }
    }
}
