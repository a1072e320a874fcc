using System;
using System.Drawing;
using System.Windows.Forms;
using Caldafen.Common;
using Caldafen.Image;
using Caldafen.ImageProcess;

namespace Caldafen.Examples
{
    /// <summary>
    /// Opens a library form on a picture: ImageProcessExample view|statistics|profile|3d picture.png
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: ImageProcessExample view|statistics|profile|3d picture.png");
                return 2;
            }

            SimpleImage image;
            using (Bitmap bmp = Variety.LoadImageFile(args[1]))
            {
                // The grey value of a pixel is the mean of its red, green and blue.
                image = new SimpleImage(bmp.Size);
                for (int y = 0; y < bmp.Height; ++y)
                {
                    for (int x = 0; x < bmp.Width; ++x)
                    {
                        Color c = bmp.GetPixel(x, y);
                        image.Data[y * bmp.Width + x] = (c.R + c.G + c.B) / 3.0;
                    }
                }
            }

            int w = image.PixelSize.Width, h = image.PixelSize.Height;
            Form form;
            switch (args[0])
            {
                case "view":
                    form = new ImageProcessView(image);
                    break;
                case "statistics":
                    // Corner to corner, both included: the left and the right half.
                    Rectangle[] aois = { new Rectangle(0, 0, w / 2 - 1, h - 1), new Rectangle(w / 2, 0, w - 1 - w / 2, h - 1) };
                    form = new AreaStatisticsView(image, aois, i => Console.WriteLine("selected area " + i));
                    break;
                case "profile":
                    // End to end: the middle row and the middle column.
                    Rectangle[] lois = { new Rectangle(0, h / 2, w - 1, 0), new Rectangle(w / 2, 0, 0, h - 1) };
                    form = new LineProfileView(0, image, lois, i => Console.WriteLine("selected line " + i));
                    break;
                case "3d":
                    form = new ImageViewer3D(image, General.GetMinAndMaxValues(image.Data), ColorMapType.gray);
                    break;
                default:
                    Console.Error.WriteLine("unknown form: " + args[0]);
                    return 2;
            }
            System.Windows.Forms.Application.EnableVisualStyles();
            form.ShowDialog();
            return 0;
        }
    }
}
