/*
 * Pairs a fixed image with a fixed index, and converts the image to an Icon when asked.
 */
using System;
using System.Drawing;

namespace ProjectManager.Controls
{
    public class FDImage
    {
        public readonly System.Drawing.Image Img;
        public readonly int Index;
        public FDImage(System.Drawing.Image img, int index)
        {
            Img = img;
            Index = index;
        }

        public System.Drawing.Icon Icon
        {
            get
            {
                // This works only when Img is a Bitmap, because the as-cast yields null for any
                // other Image.
                Bitmap bit = Img as Bitmap;
                return System.Drawing.Icon.FromHandle(bit.GetHicon());
            }
        }
    }
}
