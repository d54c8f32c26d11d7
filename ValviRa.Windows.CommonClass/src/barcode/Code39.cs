/*
 * Draws a Code 39 barcode. ZXing's BarcodeWriter encodes the text into a BitMatrix, and this code
 * then paints that matrix into its own bitmap. Bar widths are scaled by Magnify, the height is
 * fixed by Height, and an optional text row is rendered below in ViewFont.
 */
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace ValviRa.Windows.CommonClass.barcode
{
    /// <summary>
    /// Code 39 条码图片
    /// </summary>
    public class Code39
    {
        /// <summary>
        /// 条码编码方式
        /// </summary>
        public enum Code39Model
        {
            Code39Normal,
            Code39
        }

        /// <summary>条码高度</summary>
        public int Height { get; set; } = 40;
        /// <summary>放大倍数（最窄条的像素宽度）</summary>
        public int Magnify { get; set; } = 1;
        /// <summary>条码下方文字的字体</summary>
        public Font ViewFont { get; set; }

        /// <summary>
        /// 生成条码图片，showText为true时在条码下方写出内容
        /// </summary>
        public Image GetCodeImage(string code, Code39Model model, bool showText)
        {
            BarcodeWriter writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.CODE_39;
            // PureBarcode keeps ZXing from adding its own text, and Margin 0 means the matrix
            // width covers only the bars.
            writer.Options = new EncodingOptions { Height = Height, Margin = 0, PureBarcode = true };
            BitMatrix matrix = writer.Encode(code);
            // A text row is added only when showText is set and a font exists; otherwise the image
            // is just the bars.
            int textHeight = showText && ViewFont != null ? ViewFont.Height : 0;
            // For example, a matrix width of 100, Magnify 2, Height 40 and a 17-pixel font give a
            // 200×57 bitmap.
            Bitmap image = new Bitmap(matrix.Width * Magnify, Height + textHeight);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.White);
                for (int x = 0; x < matrix.Width; x++)
                {
                    // Only row 0 is sampled because every column of a one-dimensional code is
                    // uniform. Each dark module becomes a Magnify-wide, Height-tall bar.
                    if (matrix[x, 0])
                    {
                        g.FillRectangle(Brushes.Black, x * Magnify, 0, Magnify, Height);
                    }
                }
                if (textHeight > 0)
                {
                    SizeF size = g.MeasureString(code, ViewFont);
                    // The text is centred horizontally and starts at y = Height, directly under
                    // the bars.
                    g.DrawString(code, ViewFont, Brushes.Black, (image.Width - size.Width) / 2, Height);
                }
            }
            // The caller owns the bitmap and is responsible for disposing it.
            return image;
        }
    }
}
