using System;
using System.Drawing;

namespace Hotspot.HotFolderMonitor
{
    /// <summary>
    /// Works out which part of an image is drawn into which part of a target rectangle.
    /// </summary>
    public static class Calculations
    {
        public class CopyCoordinates
        {
            /// <summary>
            /// The part of the image that is drawn, in the image's pixels.
            /// </summary>
            public RectangleF Source { get; set; }

            /// <summary>
            /// Where that part lands in the target.
            /// </summary>
            public RectangleF Destination { get; set; }
        }

        /// <summary>
        /// Scale fits the whole image inside the target, centred. Stretch draws the whole image
        /// over the whole target. CropCenter fills the whole target and cuts the overflow equally
        /// from both sides; CropTop cuts surplus height from the bottom only.
        /// </summary>
        public static CopyCoordinates ComputeCopyCoords(RectangleF target, SizeF image, CroppingModes mode)
        {
            CopyCoordinates coords = new CopyCoordinates();
            coords.Source = new RectangleF(0, 0, image.Width, image.Height);
            coords.Destination = target;
            switch (mode)
            {
                case CroppingModes.Scale:
                    float scale = Math.Min(target.Width / image.Width, target.Height / image.Height);
                    float width = image.Width * scale;
                    float height = image.Height * scale;
                    coords.Destination = new RectangleF(target.X + (target.Width - width) / 2,
                        target.Y + (target.Height - height) / 2, width, height);
                    break;
                case CroppingModes.CropCenter:
                case CroppingModes.CropTop:
                    float fill = Math.Max(target.Width / image.Width, target.Height / image.Height);
                    float sourceWidth = target.Width / fill;
                    float sourceHeight = target.Height / fill;
                    float top = mode == CroppingModes.CropTop ? 0 : (image.Height - sourceHeight) / 2;
                    coords.Source = new RectangleF((image.Width - sourceWidth) / 2, top, sourceWidth, sourceHeight);
                    break;
            }
            return coords;
        }
    }
}
