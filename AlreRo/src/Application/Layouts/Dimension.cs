/*
 * Holds an immutable size that pairs a number with a SizeStyle. The constructor rounds Fill and
 * Fixed values to whole numbers and other styles to three decimals. Pixels and Percent expose the
 * number only for the matching style. Equality, hashing and ToString all depend on both the style
 * and the value.
 */
using System;

namespace AlreRo.Application.Layouts
{
    /// <summary>
    /// Struct to specify a size for a control within the LayoutManagerContainer.
    /// The size can be specified in non-pixel measurements. (e.g. Percent of the
    /// container size).
    /// </summary>
    public struct Dimension
    {
        /// <summary>
        /// None is 0, so default(Dimension), and therefore Empty, has style None and value 0.
        /// </summary>
        public enum SizeStyle : byte
        {
            None,
            Fill,
            Fixed,
            Percent
        };

        public enum VerticalAlignment : byte
        {
            Top = 0,
            Middle = 1,
            Bottom = 2,
            Fill = 3
        };

        public enum HorizontalAlignment : byte
        {
            Left = 0,
            Center = 1,
            Right = 2,
            Fill = 3
        };

        private readonly float mValue;
        private readonly SizeStyle mStyle;

        public static readonly Dimension Empty;

        static Dimension()
        {
            Empty = new Dimension();
        }

        /// <summary>
        /// Math.Round uses round-half-to-even by default. So Fixed 2.5 becomes 2 and 3.5 becomes 4,
        /// while Percent 33.33333 becomes 33.333.
        /// </summary>
        public Dimension(float size, SizeStyle style)
        {
            mStyle = style;
            // Fill and fixed dimensions are rounded to whole numbers, since they are pixel-relative.
            mValue = (float)Math.Round(size, mStyle == SizeStyle.Fill || mStyle == SizeStyle.Fixed ? 0 : 3);
        }

        public int Pixels
        {
            // Returns 0 for Percent. Other styles are cast by truncation, so a None built from 2.7
            // gives 2.
            get { return mStyle == SizeStyle.Percent ? 0 : (int)mValue; }
        }

        public float Percent
        {
            get { return mStyle == SizeStyle.Percent ? mValue : 0; }
        }

        public bool IsEmpty
        {
            get { return mStyle == SizeStyle.None; }
        }

        public bool IsFill
        {
            get { return mStyle == SizeStyle.Fill; }
        }

        public bool IsPercent
        {
            get { return mStyle == SizeStyle.Percent; }
        }

        public bool IsFixed
        {
            get { return mStyle == SizeStyle.Fixed; }
        }

        public SizeStyle Style
        {
            get { return mStyle; }
        }

        public override string ToString()
        {
            switch (mStyle)
            {
                case SizeStyle.Fill:
                    // A Fill of 0 prints "*" and a Fill of 2 prints "2*".
                    return (mValue == 0) ? "*" : mValue + "*";
                case SizeStyle.Fixed:
                    return mValue.ToString();
                case SizeStyle.Percent:
                    return mValue + "%";
                case SizeStyle.None:
                default:
                    return "0";
            }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Dimension)) return false;
            Dimension other = (Dimension)obj;
            // Compares the style and the exact float value. A Fill of 0 and a Fixed of 0 are
            // therefore not equal.
            return other.mStyle == mStyle && other.mValue == mValue;
        }

        public static bool operator ==(Dimension d1, Dimension d2)
        {
            return d1.Equals(d2);
        }

        public static bool operator !=(Dimension d1, Dimension d2)
        {
            return !d1.Equals(d2);
        }

        public override int GetHashCode()
        {
            // For Percent (3) at 50.5, the hash is (3 << 3) ^ 50 = 24 ^ 50 = 42. Values that
            // differ only in their fraction share a hash, but equal values always hash alike.
            return ((byte)mStyle << 3) ^ (int)mValue;
        }
    }
}
