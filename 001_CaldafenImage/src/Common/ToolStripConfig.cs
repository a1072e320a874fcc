using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Caldafen.Common
{
    /// <summary>
    /// The panel of a ToolStripContainer that a strip sits in.
    /// </summary>
    public enum ToolStripDockingPanel
    {
        none,
        Top,
        Bottom,
        Left,
        Right,
    }

    /// <summary>
    /// Where a tool strip sits: its panel and location. Kept in the settings files.
    /// </summary>
    public class ToolStripConfig
    {
        ToolStripDockingPanel panel_;

        Point location_;

        ToolStrip strip_;

        public ToolStripConfig()
        {
        }

        public ToolStripConfig([In] ToolStripDockingPanel panel, [In] Point location)
        {
            panel_ = panel;
            location_ = location;
        }

        /// <summary>
        /// The default's place, bound to a live strip.
        /// </summary>
        public ToolStripConfig([In] ToolStripConfig defaultConfig, [In] ToolStrip strip)
            : this(defaultConfig.panel_, defaultConfig.location_)
        {
            strip_ = strip;
        }

        public ToolStripDockingPanel Panel
        {
            get { return panel_; }
            [param: In]set { panel_ = value; }
        }

        public Point Location
        {
            get { return location_; }
            [param: In]set { location_ = value; }
        }

        /// <summary>
        /// The live strip, if one is bound.
        /// </summary>
        [XmlIgnore]
        public ToolStrip Strip
        {
            get { return strip_; }
        }

        /// <summary>
        /// Takes each saved place into the live entry of the same index and moves its strip there.
        /// Missing lists and entries are passed over.
        /// </summary>
        public static void ReplaceConfigList([In] ToolStripConfig[] live, [In] ToolStripConfig[] saved)
        {
            if (live == null || saved == null)
                return;

            for (int i = 0; i < Math.Min(live.Length, saved.Length); ++i)
            {
                if (live[i] == null || saved[i] == null)
                    continue;

                live[i].panel_ = saved[i].panel_;
                live[i].location_ = saved[i].location_;
                live[i].MoveStrip();
            }
        }

        public static ToolStripConfig[] Copy([In] ToolStripConfig[] source)
        {
            if (source == null)
                return null;

            ToolStripConfig[] copy = new ToolStripConfig[source.Length];
            for (int i = 0; i < source.Length; ++i)
            {
                if (source[i] != null)
                    copy[i] = new ToolStripConfig(source[i].panel_, source[i].location_);
            }
            return copy;
        }

        /// <summary>
        /// Reads the strip's current panel and location.
        /// </summary>
        internal void ReadStrip()
        {
            if (strip_ == null)
                return;

            ToolStripPanel parent = strip_.Parent as ToolStripPanel;
            panel_ = parent == null ? ToolStripDockingPanel.none : ToPanel(parent.Dock);
            location_ = strip_.Location;
        }

        void MoveStrip()
        {
            ToolStripPanel current = strip_ == null ? null : strip_.Parent as ToolStripPanel;
            ToolStripContainer container = current == null ? null : current.Parent as ToolStripContainer;
            if (container == null || panel_ == ToolStripDockingPanel.none)
                return;

            ToolStripPanel[] panels = { container.TopToolStripPanel, container.BottomToolStripPanel,
                container.LeftToolStripPanel, container.RightToolStripPanel };
            panels[(int)panel_ - (int)ToolStripDockingPanel.Top].Join(strip_, location_);
        }

        static ToolStripDockingPanel ToPanel(DockStyle dock)
        {
            switch (dock)
            {
                case DockStyle.Top: return ToolStripDockingPanel.Top;
                case DockStyle.Bottom: return ToolStripDockingPanel.Bottom;
                case DockStyle.Left: return ToolStripDockingPanel.Left;
                case DockStyle.Right: return ToolStripDockingPanel.Right;
                default: return ToolStripDockingPanel.none;
            }
        }
    }
}
