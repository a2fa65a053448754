using System.Drawing;

namespace CheckAiClientV3.Properties
{
    /// <summary>
    /// The reader-only view's background pictures, one for each layout's size. The art is not part of the
    /// sources: each is a blank white placeholder of that size.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap ReaderOnlyViewDefault
        {
            get { return Blank(500, 800); }
        }

        internal static Bitmap ReaderOnlyViewSmall
        {
            get { return Blank(350, 550); }
        }

        internal static Bitmap ReaderOnlyViewWide
        {
            get { return Blank(759, 394); }
        }

        private static Bitmap Blank(int width, int height)
        {
            var image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(image))
                g.Clear(Color.White);
            return image;
        }
    }
}
