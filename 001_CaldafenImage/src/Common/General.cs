using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Caldafen.Common
{
    public static class General
    {
        /// <summary>
        /// Shift-JIS, code page 932.
        /// </summary>
        public static Encoding shiftJisEncoding
        {
            get { return Encoding.GetEncoding(932); }
        }

        public static bool IsEnumMember([In] Type enumType, [In] int value)
        {
            return Enum.IsDefined(enumType, value);
        }

        public static double ToRadian([In] double degree)
        {
            return degree * Math.PI / 180.0;
        }

        public static double ToDegree([In] double radian)
        {
            return radian * 180.0 / Math.PI;
        }

        /// <summary>
        /// The nearest integer, halves away from zero.
        /// </summary>
        public static int Round([In] double value)
        {
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The folder of the program that runs.
        /// </summary>
        public static string GetExecutingPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string CombineExecutingPathAndFileName([In] string fileName)
        {
            return Path.Combine(GetExecutingPath(), fileName);
        }

        /// <summary>
        /// The smallest and the largest value of the data.
        /// </summary>
        public static RangeD GetMinAndMaxValues([In] double[] data)
        {
            RangeD range = new RangeD(double.MaxValue, double.MinValue);
            foreach (double value in data)
            {
                range.Lower = Math.Min(range.Lower, value);
                range.Upper = Math.Max(range.Upper, value);
            }
            return range;
        }
    
        public static int GetEnumMemberCount([In] Type enumType)
        {
            return Enum.GetValues(enumType).Length;
        }

        /// <summary>
        /// The time in seconds counted in the unit.
        /// </summary>
        public static double FromS([In] double seconds, [In] TimeUnit unit)
        {
            return seconds * Math.Pow(10, (int)unit);
        }

        /// <summary>
        /// A percentage as a ratio: 100 gives 1.
        /// </summary>
        public static double ToRatio([In] double percent)
        {
            return percent / 100.0;
        }

        /// <summary>
        /// How far the point lies right of and below the origin.
        /// </summary>
        public static Size GetPointGap([In] Point point, [In] Point origin)
        {
            return new Size(point.X - origin.X, point.Y - origin.Y);
        }

        /// <summary>
        /// The same two corners, with Left &lt;= Right and Top &lt;= Bottom.
        /// </summary>
        public static Rectangle Normalize([In] Rectangle rect)
        {
            return Rectangle.FromLTRB(Math.Min(rect.Left, rect.Right), Math.Min(rect.Top, rect.Bottom),
                Math.Max(rect.Left, rect.Right), Math.Max(rect.Top, rect.Bottom));
        }

        public static void CopyArray<T>([In] T[] source, [In] T[] destination)
        {
            Array.Copy(source, destination, source.Length);
        }

        /// <summary>
        /// Reads the settings of the type from the XML file. Any failure, a missing file too,
        /// throws AoException.
        /// </summary>
        public static object LoadConfig([In] string path, [In] Type type)
        {
            try
            {
                using (StreamReader reader = new StreamReader(path))
                {
                    object config = new XmlSerializer(type).Deserialize(reader);
                    if (config == null)
                        throw new InvalidDataException("empty");
                    return config;
                }
            }
            catch (Exception e)
            {
                throw new AoException("Failed to load config file[" + path + "]:" + e.Message);
            }
        }

        public static void SaveConfig([In] string path, [In] object config)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(path))
                {
                    new XmlSerializer(config.GetType()).Serialize(writer, config);
                }
            }
            catch (Exception e)
            {
                throw new AoException("Failed to save config file[" + path + "]:" + e.Message);
            }
        }

        /// <summary>
        /// Asks for a file name, then writes the headers and the rows as CSV. Failures are shown.
        /// </summary>
        public static void SaveDataGridViewAsCsvFile([In] DataGridView table)
        {
            List<string> lines = new List<string>();
            List<string> cells = new List<string>();
            foreach (DataGridViewColumn column in table.Columns)
                cells.Add(column.HeaderText);
            lines.Add(ToCsvLine(cells));
            foreach (DataGridViewRow row in table.Rows)
            {
                if (row.IsNewRow)
                    continue;
                cells.Clear();
                foreach (DataGridViewCell cell in row.Cells)
                    cells.Add(Convert.ToString(cell.Value));
                lines.Add(ToCsvLine(cells));
            }
            SaveCsvLines(lines);
        }

        /// <summary>
        /// Asks for a file name, then writes each array of columns under its title as CSV.
        /// </summary>
        public static void SaveAsCsvFile([In] string[] titles, [In] object[] columns)
        {
            List<string> lines = new List<string>();
            lines.Add(ToCsvLine(titles));
            int rows = ((Array)columns[0]).Length;
            for (int r = 0; r < rows; ++r)
            {
                List<string> cells = new List<string>();
                foreach (object column in columns)
                    cells.Add(Convert.ToString(((Array)column).GetValue(r)));
                lines.Add(ToCsvLine(cells));
            }
            SaveCsvLines(lines);
        }

        static string ToCsvLine(IEnumerable<string> cells)
        {
            List<string> quoted = new List<string>();
            foreach (string cell in cells)
            {
                string text = cell ?? "";
                quoted.Add(text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"");
            }
            return string.Join(",", quoted);
        }

        static void SaveCsvLines(List<string> lines)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "CSV (*.csv)|*.csv";
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                try
                {
                    File.WriteAllLines(dialog.FileName, lines);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Failed to save CSV file[" + dialog.FileName + "]:" + e.Message, dialog.Title,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
