/*
 * Supplies the form's images as bitmaps drawn at run time. There are three 16×16 LED discs (green,
 * red and grey) and a 32×32 light grey square.
 */
using System.Drawing;

namespace Demo.WindowsForms.Properties
{
    // The form's images: plain-coloured placeholders drawn in code.
    internal static class Resources
    {
        /// <summary>
        /// Every read of these getters draws a new Bitmap, so each caller owns and disposes its own
        /// instance.
        /// </summary>
        internal static Bitmap LedOnVd { get { return Led(Color.LimeGreen); } }

        internal static Bitmap LedOnVm { get { return Led(Color.Red); } }

        internal static Bitmap LedOff { get { return Led(Color.DimGray); } }

        internal static Bitmap noimage
        {
            get
            {
                Bitmap Imagem = new Bitmap(32, 32);
                using (Graphics g = Graphics.FromImage(Imagem)) g.Clear(Color.LightGray);
                return Imagem;
            }
        }

        private static Bitmap Led(Color Cor)
        {
            Bitmap Imagem = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(Imagem))
            using (Brush Pincel = new SolidBrush(Cor))
                g.FillEllipse(Pincel, 1, 1, 14, 14);
            return Imagem;
        }
    }
}
