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

        const string loadFilter = "Image (*.png;*.jpg;*.bmp;*.gif;*.tif)|*.png;*.jpg;*.bmp;*.gif;*.tif";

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
        /// Asks for an image file and reads it as a grey image of the pixels' mean of red, green
        /// and blue, 0 to 255; null when the user cancels.
        /// </summary>
        public static SimpleImage LoadImageFile()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = loadFilter;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return null;

                using (Bitmap bmp = LoadImageFile(dialog.FileName))
                {
                    Color[] colors = ColorTable.GetColors(bmp);
                    SimpleImage image = new SimpleImage(bmp.Size);
                    for (int i = 0; i < colors.Length; ++i)
                        image.Data[i] = (colors[i].R + colors[i].G + colors[i].B) / 3.0;
                    return image;
                }
            }
        }

        /// <summary>
        /// The colour dialog on the colour; true, with the colour chosen, on OK.
        /// </summary>
        public static bool ShowColorDialog(ref Color color)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = color;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                color = dialog.Color;
                return true;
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
