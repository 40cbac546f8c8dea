// Stand-in for the outside map servers: the images (OSM tiles, WMS maps, static maps), each drawn
// from its request so that different requests give different pictures.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace GisServer
{
    public static class Maps
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>A colour from a stable (FNV) hash of the text, light enough for text on it.</summary>
        public static Color Tint(string text)
        {
            uint h = 2166136261;
            foreach (char c in text) h = (h ^ c) * 16777619;
            return Color.FromArgb(150 + (int)(h % 100), 150 + (int)(h / 100 % 100), 150 + (int)(h / 10000 % 100));
        }

        public static byte[] Image(int width, int height, Color back, Action<Graphics> paint, ImageFormat format)
        {
            using (var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            using (var ms = new MemoryStream())
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(back);
                    paint(g);
                }
                bmp.Save(ms, format);
                return ms.ToArray();
            }
        }

        /// <summary>Draws text; a machine without fonts gets the picture without it.</summary>
        public static void Text(Graphics g, string text, float size, bool bold, Brush brush, RectangleF where)
        {
            try { using (var font = new Font(FontFamily.GenericSansSerif, size, bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel)) g.DrawString(text, font, brush, where); }
            catch (Exception) { }
        }

        public static Response Png(byte[] body) => new Response { ContentType = "image/png", Body = body };

        /// <summary>A 256×256 tile: colour from z/x/y, a border and the text "z/x/y".</summary>
        public static Response Tile(int z, int x, int y)
        {
            string name = $"{z}/{x}/{y}";
            return Png(Image(256, 256, Tint(name), g =>
            {
                g.DrawRectangle(Pens.DarkSlateGray, 0, 0, 255, 255);
                g.DrawLine(Pens.Gray, 128, 0, 128, 255);
                g.DrawLine(Pens.Gray, 0, 128, 255, 128);
                Text(g, name, 20, true, Brushes.Black, new RectangleF(8, 8, 240, 30));
            }, ImageFormat.Png));
        }

        /// <summary>A step of 1, 2 or 5 times a power of ten that cuts the span into about 4 to 10 parts.</summary>
        static double Step(double span)
        {
            double p = Math.Pow(10, Math.Floor(Math.Log10(span / 5)));
            double r = span / 5 / p;
            return (r < 1.5 ? 1 : r < 3.5 ? 2 : r < 7.5 ? 5 : 10) * p;
        }

        /// <summary>Grid lines at round coordinates of the box (first axis across, second up), labelled, and the given caption.</summary>
        public static void Grid(Graphics g, int w, int h, double x0, double y0, double x1, double y1, string caption)
        {
            using (var pen = new Pen(Color.SteelBlue, 1))
            {
                if (x1 > x0)
                {
                    double sx = Step(x1 - x0);
                    for (double x = Math.Ceiling(x0 / sx) * sx; x <= x1; x += sx)
                    {
                        float px = (float)((x - x0) / (x1 - x0) * w);
                        g.DrawLine(pen, px, 0, px, h);
                        Text(g, x.ToString("0.######", Inv), 11, false, Brushes.Navy, new RectangleF(px + 2, h - 14, 100, 14));
                    }
                }
                if (y1 > y0)
                {
                    double sy = Step(y1 - y0);
                    for (double y = Math.Ceiling(y0 / sy) * sy; y <= y1; y += sy)
                    {
                        float py = (float)(h - (y - y0) / (y1 - y0) * h);
                        g.DrawLine(pen, 0, py, w, py);
                        Text(g, y.ToString("0.######", Inv), 11, false, Brushes.Navy, new RectangleF(2, py - 13, 100, 14));
                    }
                }
                g.DrawRectangle(Pens.Black, 0, 0, w - 1, h - 1);
                Text(g, caption, 14, true, Brushes.Black, new RectangleF(6, 6, Math.Max(w - 12, 1), Math.Max(h - 30, 1)));
            }
        }

        public static double[] Numbers(string csv, int count)
        {
            string[] p = (csv ?? "").Split(',');
            if (p.Length < count) return null;
            var r = new double[count];
            for (int i = 0; i < count; i++)
                if (!double.TryParse(p[i], NumberStyles.Float, Inv, out r[i])) return null;
            return r;
        }

        /// <summary>Geoapify-style static map: width, height and area=rect:LON1,LAT1,LON2,LAT2.</summary>
        public static Response StaticMap(Request req)
        {
            int w = Math.Min(Math.Max(req.Int("width", 600), 1), 4096), h = Math.Min(Math.Max(req.Int("height", 400), 1), 4096);
            double[] box = Numbers(req.Get("area", "").Replace("rect:", ""), 4);
            if (box == null) return Response.Text(400, "static map wants area=rect:LON1,LAT1,LON2,LAT2");
            box = new[] { Math.Min(box[0], box[2]), Math.Min(box[1], box[3]), Math.Max(box[0], box[2]), Math.Max(box[1], box[3]) };
            string caption = "static map area " + string.Join(",", Array.ConvertAll(box, v => v.ToString(Inv)));
            return Png(Image(w, h, Tint(caption), g => Grid(g, w, h, box[0], box[1], box[2], box[3], caption), ImageFormat.Png));
        }
    }
}
