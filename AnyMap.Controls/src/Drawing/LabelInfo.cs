/*
 * Pairs a label's rectangle with the geo group it belongs to, held in two public mutable fields.
 */
using AnyMap.Geographics;

using System.Drawing;

namespace AnyMap.Drawing
{
    internal sealed class LabelInfo
    {
        public RectangleF Rect;
        public GeoGroup Group;

        public LabelInfo(RectangleF Rect, GeoGroup Group)
        {
            this.Rect = Rect;
            this.Group = Group;
        }
    }
}
