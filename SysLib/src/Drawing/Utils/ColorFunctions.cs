using System;
using System.Drawing;

namespace SysLib.Drawing.Utils
{
    /// <summary>
    /// Colour blends used by the themes. Each Mix lays blendColor over baseColor (for OpacityMix,
    /// the first colour over the second) and keeps opacity percent (0 to 100) of the result over
    /// the base; the alpha is the base colour's.
    /// </summary>
    public sealed class ColorFunctions
    {
        private ColorFunctions()
        {
        }

        /// <summary>
        /// opacity percent of blendColor over baseColor: 100 gives blendColor, 0 gives baseColor.
        /// </summary>
        public static Color OpacityMix(Color blendColor, Color baseColor, int opacity)
        {
            return Color.FromArgb(baseColor.A,
                Mix(blendColor.R, baseColor.R, opacity),
                Mix(blendColor.G, baseColor.G, opacity),
                Mix(blendColor.B, baseColor.B, opacity));
        }

        /// <summary>
        /// Soft light: a light blend colour lightens the base and a dark one darkens it, gently.
        /// </summary>
        public static Color SoftLightMix(Color baseColor, Color blendColor, int opacity)
        {
            return Color.FromArgb(baseColor.A,
                Mix(SoftLight(baseColor.R, blendColor.R), baseColor.R, opacity),
                Mix(SoftLight(baseColor.G, blendColor.G), baseColor.G, opacity),
                Mix(SoftLight(baseColor.B, blendColor.B), baseColor.B, opacity));
        }

        /// <summary>
        /// Overlay: multiplies the dark half of the base and screens the light half.
        /// </summary>
        public static Color OverlayMix(Color baseColor, Color blendColor, int opacity)
        {
            return Color.FromArgb(baseColor.A,
                Mix(Overlay(baseColor.R, blendColor.R), baseColor.R, opacity),
                Mix(Overlay(baseColor.G, blendColor.G), baseColor.G, opacity),
                Mix(Overlay(baseColor.B, blendColor.B), baseColor.B, opacity));
        }

        public static Color InvertColor(Color color)
        {
            return Color.FromArgb(color.A, 255 - color.R, 255 - color.G, 255 - color.B);
        }

        private static int Mix(int top, int bottom, int opacity)
        {
            opacity = Math.Max(0, Math.Min(100, opacity));
            return (top * opacity + bottom * (100 - opacity)) / 100;
        }

        private static int SoftLight(int b, int s)
        {
            // (1 - 2s) b^2 + 2 s b, on 0..1 values.
            double vb = b / 255.0, vs = s / 255.0;
            double v = (1 - 2 * vs) * vb * vb + 2 * vs * vb;
            return Math.Max(0, Math.Min(255, (int)Math.Round(v * 255)));
        }

        private static int Overlay(int b, int s)
        {
            if (b < 128)
                return 2 * b * s / 255;
            return 255 - 2 * (255 - b) * (255 - s) / 255;
        }
    }
}
