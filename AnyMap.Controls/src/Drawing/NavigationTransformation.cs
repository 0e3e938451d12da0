/*
 * Maps geographic coordinates to screen pixels with a separate scale and offset per axis, x' =
 * x·SX − DX and y' = y·SY − DY, and inverts that mapping for points and for sizes. Value equality
 * compares all four coefficients, and the default (scale 1, no offset) counts as empty.
 */
using System.Drawing;
using AnyMap.Geographics;

namespace AnyMap.Drawing {
	internal sealed class NavigationTransformation {
		public double DX;
		public double DY;

		public double SX = 1.0;
		public double SY = 1.0;

		public NavigationTransformation() { }

		public NavigationTransformation(double SX, double SY, double DX, double DY) {
			this.SX = SX;
			this.SY = SY;
			this.DX = DX;
			this.DY = DY;
		}

		/// <summary>
		/// Returns a new identity instance on each read, so callers never share one mutable object
		/// through this property.
		/// </summary>
		public static NavigationTransformation Empty {
			get {
				return new NavigationTransformation();
			}
		}

		public PointF TransformPoint(GeoPoint Point) {
			return new PointF((float)(Point.LongitudeX * this.SX - this.DX), (float)(Point.LatitudeY * this.SY - this.DY));
		}

		public PointF[] TransformPoints(GeoPoint[] Points) {
			PointF[] result = new PointF[Points.Length];
			for (int i = 0; i < Points.Length; i++)
				result[i] = TransformPoint(Points[i]);
			return result;
		}

		/// <summary>
		/// Inverse of TransformPoint: adds the offset back, then divides by the scale; a zero SX or
		/// SY gives infinity or NaN.
		/// </summary>
		public GeoPoint RollbackPointTransform(PointF Point) {
			return new GeoPoint((Point.X + this.DX) / this.SX, (Point.Y + this.DY) / this.SY);
		}

		/// <summary>
		/// Sizes are differences of points, so the offsets cancel and only the scale is undone;
		/// e.g. with SX = 2 a width of 10 pixels becomes 5 geographic units.
		/// </summary>
		public GeoSize RollbackPointTransform(SizeF Size) {
			return new GeoSize(Size.Width / this.SX, Size.Height / this.SY);
		}
			

		public override bool Equals(object obj) {
			if (obj is NavigationTransformation) {
				NavigationTransformation Transformation = obj as NavigationTransformation;
				return (this.SX == Transformation.SX && this.SY == Transformation.SY && this.DX == Transformation.DX && this.DY == Transformation.DY);
			}
			return false;
		}

		public override int GetHashCode() {
			// Sums the coefficients and truncates the sum to int, so equal instances always get
			// equal hashes.
			return (int)(this.SX + this.DX + this.SY + this.DY);
		}

		public bool IsEmpty() {
			return (SX == 1 && SY == 1 && DX == 0 && DY == 0);
		}
	}
}
