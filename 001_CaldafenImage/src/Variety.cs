using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Caldafen.Common;

namespace Caldafen.Image
{
    /// <summary>
    /// Image files and dialogs.
    /// </summary>
    public static class Variety
    {
        const string saveFilter = "PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|BMP (*.bmp)|*.bmp|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif";

        static readonly ImageFormat[] saveFormats =
            { ImageFormat.Png, ImageFormat.Jpeg, ImageFormat.Bmp, ImageFormat.Gif, ImageFormat.Tiff };

        /// <summary>
        /// The image of the file, not bound to it.
        /// </summary>
        public static Bitmap LoadImageFile([In] string fileName)
        {
            try
            {
                using (Bitmap bmp = new Bitmap(fileName))
                {
                    return new Bitmap(bmp);
                }
            }
            catch (Exception e)
            {
                throw new AoException("Failed to load image file[" + fileName + "]:" + e.Message);
            }
        }

        /// <summary>
        /// Asks for a file name and a format, then writes the bitmap.
        /// </summary>
        public static void SaveAsImageFile([In] Bitmap bmp)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = saveFilter;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;

                try
                {
                    bmp.Save(dialog.FileName, saveFormats[dialog.FilterIndex - 1]);
                }
                catch (Exception e)
                {
                    throw new AoException("Failed to save image file[" + dialog.FileName + "]:" + e.Message);
                }
            }
        }
    }
}
