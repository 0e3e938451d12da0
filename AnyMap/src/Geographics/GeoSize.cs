/*
 * A width and height offset, made by subtracting two GeoPoints, that shifts a point when added or
 * subtracted.
 */
namespace AnyMap.Geographics
{
    /// <summary>
    /// Размер
    /// </summary>
    public sealed class GeoSize
    {
        public double Height, Width;
        public GeoSize() { }
        /// <summary>
        /// Width comes before Height here, the reverse of the field declaration.
        /// </summary>
        public GeoSize(double Width, double Height)
        {
            this.Width = Width;
            this.Height = Height;
        }

        public static GeoPoint operator +(GeoPoint P, GeoSize S)
        {
            return new GeoPoint(P.LongitudeX + S.Width, P.LatitudeY + S.Height);
        }

        public static GeoPoint operator -(GeoPoint P, GeoSize S)
        {
            return new GeoPoint(P.LongitudeX - S.Width, P.LatitudeY - S.Height);
        }
    }
}
