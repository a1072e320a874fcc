using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Caldafen.Common
{
    public class PrintBitmapEventArgs : EventArgs
    {
        public Bitmap PrintImage { get; set; }
    }

    public delegate void PrintBitmapEventHandler(PrintBitmapEventArgs e);

    public class PrintDataGridViewEventArgs : EventArgs
    {
        public DataGridView PrintTable { get; set; }
    }

    public delegate void PrintDataGridViewEventHandler(PrintDataGridViewEventArgs e);

    /// <summary>
    /// The base form of the views: it keeps the places of the form's tool strips and prints,
    /// through one print document, the bitmap or the table that the form hands it.
    /// </summary>
    public class HelpfulForm : Form
    {
        PrintDocument printDocument_;

        ToolStripConfig[] toolStripConfigList_;

        bool printsTable_;

        // The next table row to print, across pages.
        int printRow_;

        // True while the form's own preview dialog is open.
        bool previewing_;

        /// <summary>
        /// Raised for each page in bitmap mode, the default; the handler sets PrintImage.
        /// </summary>
        public event PrintBitmapEventHandler OnPrintBitmap;

        /// <summary>
        /// Raised for each page in table mode; the handler sets PrintTable.
        /// </summary>
        public event PrintDataGridViewEventHandler OnPrintDataGridView;

        public HelpfulForm()
        {
            printDocument_ = new PrintDocument();
            printDocument_.BeginPrint += delegate { printRow_ = 0; };
            printDocument_.PrintPage += PrintPageHandler;
        }

        /// <summary>
        /// The configs of the form's strips; read, they hold each strip's current panel and
        /// location.
        /// </summary>
        public ToolStripConfig[] ToolStripConfigList
        {
            get
            {
                if (toolStripConfigList_ != null)
                {
                    foreach (ToolStripConfig config in toolStripConfigList_)
                    {
                        if (config != null)
                            config.ReadStrip();
                    }
                }
                return toolStripConfigList_;
            }
            [param: In]set { toolStripConfigList_ = value; }
        }

        /// <summary>
        /// Pages print the table of OnPrintDataGridView instead of a bitmap.
        /// </summary>
        public void SetPrintDocumentAsDataGridView()
        {
            printsTable_ = true;
        }

        public void PageSetup()
        {
            using (PageSetupDialog dialog = new PageSetupDialog())
            {
                dialog.Document = printDocument_;
                dialog.ShowDialog(this);
            }
        }

        public void PrintPreview()
        {
            // Mono's preview leaves its own controller on the document; Print needs the one before.
            PrintController controller = printDocument_.PrintController;
            using (PrintPreviewDialog dialog = new PrintPreviewDialog())
            {
                dialog.Document = printDocument_;
                previewing_ = true;
                dialog.ShowDialog(this);
                previewing_ = false;
            }
            printDocument_.PrintController = controller;
        }

        public void Print()
        {
            // Mono's print dialog leaves the printer's controller on the document; the preview needs the one before.
            PrintController controller = printDocument_.PrintController;
            using (PrintDialog dialog = new PrintDialog())
            {
                dialog.Document = printDocument_;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    printDocument_.Print();
            }
            printDocument_.PrintController = controller;
        }

        /// <summary>
        /// Lays out anew the panels that hold the strips and fixes their height: Mono sizes a
        /// panel to its first row of strips until it is laid out from no height, and its
        /// container lays out an auto-sized panel at that first height again. Each strip is laid
        /// out anew too: Mono leaves its items where its overflow had put them.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (toolStripConfigList_ == null)
                return;
            foreach (ToolStripConfig config in toolStripConfigList_)
            {
                ToolStripPanel panel = config == null ? null : config.Strip.Parent as ToolStripPanel;
                if (panel != null)
                {
                    panel.Height = 0;
                    panel.PerformLayout();
                    panel.AutoSize = false;
                    panel.Parent.PerformLayout();
                }
                if (config != null)
                    config.Strip.PerformLayout();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                printDocument_.Dispose();
            base.Dispose(disposing);
        }

        void PrintPageHandler(object sender, PrintPageEventArgs e)
        {
            if (printsTable_)
            {
                PrintDataGridViewEventArgs args = new PrintDataGridViewEventArgs();
                PrintDataGridViewEventHandler handler = OnPrintDataGridView;
                if (handler != null)
                    handler(args);
                if (args.PrintTable != null)
                    e.HasMorePages = PrintTable(e.Graphics, e.MarginBounds, args.PrintTable);
            }
            else
            {
                PrintBitmapEventArgs args = new PrintBitmapEventArgs();
                PrintBitmapEventHandler handler = OnPrintBitmap;
                if (handler != null)
                    handler(args);
                if (args.PrintImage != null)
                    PrintBitmap(e.Graphics, e.MarginBounds, args.PrintImage);
            }
        }

        /// <summary>
        /// The bitmap as large as the margins allow, its aspect kept.
        /// </summary>
        static void PrintBitmap(Graphics g, Rectangle margins, Bitmap image)
        {
            double scale = Math.Min(margins.Width / (double)image.Width, margins.Height / (double)image.Height);
            g.DrawImage(image, margins.Left, margins.Top, (float)(image.Width * scale), (float)(image.Height * scale));
        }

        /// <summary>
        /// The headers, then the rows from printRow_ on, as many as fit; true while rows remain.
        /// The printer's page is drawn in points, the margins' hundredths of an inch turned to them:
        /// Mono's printing places text in points whatever the page unit. The preview's page, a
        /// bitmap, keeps its own unit, in which the margins are given: under points Mono clips
        /// away the text drawn on a bitmap.
        /// </summary>
        bool PrintTable(Graphics g, Rectangle bounds, DataGridView table)
        {
            float perHundredth = previewing_ ? 1 : 0.72f;
            if (!previewing_)
                g.PageUnit = GraphicsUnit.Point;
            RectangleF margins = new RectangleF(bounds.X * perHundredth, bounds.Y * perHundredth, bounds.Width * perHundredth, bounds.Height * perHundredth);
            int columns = table.Columns.Count;
            float lineHeight = table.Font.GetHeight(g) + 4;
            float y = margins.Top;
            // Each column as wide as its widest text as drawn, the widths scaled together to fill the margins.
            float[] lefts = new float[columns + 1];
            using (Font bold = new Font(table.Font, FontStyle.Bold))
            {
                for (int c = 0; c < columns; ++c)
                {
                    float width = g.MeasureString(table.Columns[c].HeaderText, bold).Width;
                    foreach (DataGridViewRow row in table.Rows)
                        width = Math.Max(width, g.MeasureString(Convert.ToString(row.Cells[c].Value), table.Font).Width);
                    lefts[c + 1] = lefts[c] + width;
                }
                float scale = margins.Width / Math.Max(lefts[columns], 1);
                for (int c = 0; c <= columns; ++c)
                    lefts[c] = margins.Left + lefts[c] * scale;
                for (int c = 0; c < columns; ++c)
                    PrintCell(g, table.Columns[c].HeaderText, bold, lefts[c], y, lefts[c + 1] - lefts[c], lineHeight);
            }
            y += lineHeight;

            while (printRow_ < table.Rows.Count && y + lineHeight <= margins.Bottom)
            {
                DataGridViewRow row = table.Rows[printRow_++];
                if (row.IsNewRow)
                    continue;
                for (int c = 0; c < columns; ++c)
                    PrintCell(g, Convert.ToString(row.Cells[c].Value), table.Font, lefts[c], y, lefts[c + 1] - lefts[c], lineHeight);
                y += lineHeight;
            }
            return printRow_ < table.Rows.Count;
        }

        static void PrintCell(Graphics g, string text, Font font, float x, float y, float width, float height)
        {
            RectangleF cell = new RectangleF(x, y, width, height);
            g.DrawRectangle(Pens.Black, cell.X, cell.Y, cell.Width, cell.Height);
            g.DrawString(text, font, Brushes.Black, cell);
        }
    }
}
