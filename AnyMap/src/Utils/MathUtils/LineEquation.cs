using System;
using AnyMap.Geographics;

namespace AnyMap.Utils.MathUtils
{
    /// <summary>
    /// Line Equation
    /// Y = K*X + B
    /// </summary>
    public sealed class LineEquation
    {
        /// <summary>
        /// Slope in Y = K*X + B. For a vertical line K is held at 1 and B holds the X of the line
        /// instead of an intercept.
        /// </summary>
        public double K;
        public double B;
        /// <summary>
        /// Наличие вертикальной составляющей
        /// </summary>
        public bool IsVertical;

        #region Initialize
        public LineEquation() { }

        /// <summary>
        /// Вычислить уравнение линии к которой принадлежат две точки
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        public LineEquation(GeoPoint p1, GeoPoint p2)
        {
            SetPoints(p1, p2);
        }
        /// <summary>
        /// Вычислить уравнение линии, проходящей через данную точку, под данным углом к оси Х
        /// </summary>
        /// <param name="point"></param>
        /// <param name="angleRadian"></param>
        public LineEquation(GeoPoint point, double angleRadian)
        {
            SetVector(point, angleRadian);
        }
        /// <summary>
        /// Вычислить уравнение линии, проходящей через данную точку, тангенсом угла к оси Х
        /// </summary>
        /// <param name="k"></param>
        /// <param name="point"></param>
        public LineEquation(double k, GeoPoint point)
        {
            SetVectorTan(point, k);
        }
        /// <summary>
        /// Задать уравнение линии параметрами K & B (Y = K*X + B)
        /// </summary>
        /// <param name="k"></param>
        /// <param name="b"></param>
        public LineEquation(double k, double b)
        {
            SetValues(k, b);
        }
        /// <summary>
        /// Вычислить уравнение линии, для которой все точки имеют одну и ту же координату X
        /// </summary>
        /// <param name="VerticalX">X-координата всех точек прямой</param>
        public LineEquation(double VerticalX)
        {
            // Vertical lines keep K at 1 and put the constant X into B, so callers must test
            // IsVertical before using K or B as slope and intercept.
            IsVertical = true;
            K = 1;
            B = VerticalX;
        }

        public void SetValues(double k, double b)
        {
            IsVertical = false;
            K = k;
            B = b;
        }

        public void SetVector(GeoPoint point, double angleRadian)
        {
            // Exact comparison: only angles equal to PI/2 or 3*PI/2 as doubles count as vertical;
            // any other angle goes through Math.Tan.
            if (angleRadian != Math.PI / 2 && angleRadian != 3*Math.PI / 2)
            {
                IsVertical = false;
                K = Math.Tan(angleRadian);
                // Intercept from the point, e.g. point (2; 5) at K=1 gives B=3.
                B = point.LatitudeY - K*point.LongitudeX;
            }
            else
            {
                IsVertical = true;
                K = 1;
                B = point.LongitudeX;
            }
        }
        /// <summary>
        /// Never vertical, so a tangent passed here is always used as a finite slope.
        /// </summary>
        public void SetVectorTan(GeoPoint point, double Tan)
        {
            IsVertical = false;
            K = Tan;
            B = point.LatitudeY - K * point.LongitudeX;
        }

        public void SetPoints(GeoPoint p1, GeoPoint p2)
        {
            // Equal X values mark a vertical line, which avoids dividing by zero in the slope.
            if (p1.LongitudeX == p2.LongitudeX)
            {
                IsVertical = true;
                K = 1;
                B = p1.LongitudeX;
            }
            else
            {
                IsVertical = false;
                // Example: (0; 1) and (2; 5) give K=2 and B=1.
                K = (p2.LatitudeY - p1.LatitudeY) / (p2.LongitudeX - p1.LongitudeX);
                B = p1.LatitudeY - K * p1.LongitudeX;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Вычислить Y для данного X
        /// </summary>
        /// <param name="X"></param>
        /// <returns></returns>
        public double GetYByX(double X)
        {
            // A vertical line has no single Y for a given X.
            if (IsVertical) return Double.NaN;
            return K * X + B;
        }

        public double GetXByY(double Y)
        {
            // On a vertical line every Y maps to the same X, held in B.
            if (IsVertical) return B;
            // A horizontal line gives no single X for a given Y.
            if (K == 0) return Double.NaN;
            return (Y - B) / K;
        }

        public bool IsUpperPoint(GeoPoint point)
        {
            // Vertical lines count every point as both upper and lower.
            if (IsVertical) return true;
            // Points lying on the line count as upper.
            if (K * point.LongitudeX + B > point.LatitudeY)
                return false;
            return true;
        }
        public bool IsDownerPoint(GeoPoint point)
        {
            if (IsVertical) return true;
            if (K * point.LongitudeX + B < point.LatitudeY)
                return false;
            return true;
        }
        public bool IsRightPoint(GeoPoint point)
        {
            if (IsVertical)
            {
                if (B > point.LongitudeX)
                    return false;
                return true;
            }
            // For a non-vertical line the test compares the point with the line's X at the point's
            // Y. A horizontal line has no such X; as in IsLeftPoint, only its own points count.
            if (K == 0)
                return B == point.LatitudeY;
            if ((point.LatitudeY - B) / K > point.LongitudeX)
                return false;
            return true;
        }
        public bool IsLeftPoint(GeoPoint point)
        {
            if (IsVertical)
            {
                if (B < point.LongitudeX)
                    return false;
                return true;
            }
            else
                if (K == 0)
                {
                    if (B == point.LatitudeY)
                        return true;
                    return false;
                }
                else
                    if ((point.LatitudeY - B) / K < point.LongitudeX)
                        return false;
            return true;
        }

        #region Расчет точки пересечения 2 линий
        public static GeoPoint GetCuttingPoint(LineEquation Line1, LineEquation Line2)
        {
            // Equal slopes with different intercepts have no crossing. Equal slopes with equal
            // intercepts fall through to the formulas below. A vertical line's K of 1 is no slope.
            if (Line1.IsVertical == Line2.IsVertical && Line1.K == Line2.K && Line1.B != Line2.B)
            {
                return null;//Line1 параллельно Line2
            }
            // Vertical Line1 is evaluated through Line2's slope. If both are vertical, B is read
            // as an intercept.
            if (Line1.IsVertical) return new GeoPoint(Line1.B, Line2.K * Line1.B + Line2.B);
            if (Line2.IsVertical) return new GeoPoint(Line2.B, Line1.K * Line2.B + Line1.B);
            else
            {
                // Setting K1*X + B1 equal to K2*X + B2 gives X. Example: K1=1, B1=0, K2=-1, B2=2
                // gives X=1 and Y=1.
                double X = (Line2.B - Line1.B) / (Line1.K - Line2.K);
                return new GeoPoint(X, Line1.K * X + Line1.B);
            }
        }
        /// <summary>
        /// Растчет точки пересечения с линией
        /// </summary>
        /// <param name="Line">Линия для которой выполняется расчет пересечения</param>
        /// <returns>Если линии параллельны, возвращается null</returns>
        public GeoPoint GetCuttingPoint(LineEquation Line)
        {
            // Unlike the static version, this returns null for any equal slopes, including the
            // same line. A vertical line's K of 1 is no slope.
            if (IsVertical == Line.IsVertical && K == Line.K)
            {
                return null;//параллельны
            }
            if (IsVertical) return new GeoPoint(B, Line.K * B + Line.B);
            if (Line.IsVertical) return new GeoPoint(Line.B, K * Line.B + B);
            else
            {
                double X = (Line.B - B) / (K - Line.K);
                return new GeoPoint(X, K * X + B);
            }
        }
        #endregion
        /// <summary>
        /// Проверка равенства двух линий
        /// </summary>
        /// <param name="Line1"></param>
        /// <param name="Line2"></param>
        /// <returns></returns>
        public static bool EqualsLines(LineEquation Line1, LineEquation Line2)
        {
            return EqualsLines(Line1, Line2, 0);
        }
        /// <summary>
        /// Проверка равенства двух линий с заданной точностью
        /// </summary>
        /// <param name="Line1">Линия 1</param>
        /// <param name="Line2">Линия 2</param>
        /// <param name="Tolerance">Точность сравнения</param>
        /// <returns></returns>
        public static bool EqualsLines(LineEquation Line1, LineEquation Line2, double Tolerance)
        {
            if (Line1.IsVertical && Line2.IsVertical)
            {
                // Less-or-equal, so the default tolerance of 0 matches equal B values.
                if (Math.Abs(Line1.B - Line2.B) <= Tolerance)//B's
                {
                    return true;
                }
                return false;
            }
            if (!Line1.IsVertical && !Line2.IsVertical)
            {
                if (Line1.K == Line2.K)
                {
                    if (Math.Abs(Line1.B - Line2.B) <= Tolerance)//B's
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Проверка равенства линии
        /// </summary>
        /// <param name="Line"></param>
        /// <returns></returns>
        public bool EqualsLines(LineEquation Line)
        {
            return this.EqualsLines(Line, 0);
        }
        /// <summary>
        /// Проверка равенства линии с заданной точностью
        /// </summary>
        /// <param name="Line"></param>
        /// <param name="Tolerance">Точность проверки</param>
        /// <returns></returns>
        public bool EqualsLines(LineEquation Line, double Tolerance)
        {
            // A vertical line equals only a vertical line, compared by its X in B.
            if (this.IsVertical && Line.IsVertical)
                if (Math.Abs(this.B - Line.B) <= Tolerance)
                    return true;
            if (!this.IsVertical && !Line.IsVertical)
                if(this.K==Line.K)
                    if (Math.Abs(this.B - Line.B) <= Tolerance)
                        return true;
            return false;
        }
        /// <summary>
        /// Проверка того, принадлежит ли трачка линии
        /// </summary>
        /// <param name="Point">Точка для которой осуществляется проверка</param>
        /// <returns></returns>
        public bool ContainsPoint(GeoPoint Point)
        {
            return ContainsPoint(Point, 0);
        }
        /// <summary>
        /// Проверка того, принадлежит ли точка линии с заданной точностью
        /// </summary>
        /// <param name="Point">Точка для которой осуществляется проверка</param>
        /// <param name="Tolerance">Точность проверки</param>
        /// <returns></returns>
        public bool ContainsPoint(GeoPoint Point, double Tolerance)
        {
            // For a vertical line B holds its X, and the X test alone answers.
            if (IsVertical)
                return Math.Abs(Point.LongitudeX - B) <= Tolerance;
            if (Math.Abs(K * Point.LongitudeX + B - Point.LatitudeY) <= Tolerance)
                return true;
            return false;
        }
        /// <summary>
        /// Получить перпендикуляр к текущей линии, проходящий через точку пересечения текущей линии с осью Y
        /// </summary>
        /// <returns></returns>
        public LineEquation GetPerpendicular()
        {
            // For a vertical line the result is the horizontal line Y=0.
            if(IsVertical) return new LineEquation(0,0);
            // For a horizontal line the result is the vertical line X=0.
            if (K == 0) return new LineEquation(new GeoPoint(0, 0), Math.PI / 2);
            // Perpendicular slope is -1/K, and it keeps the same Y-axis crossing B.
            return new LineEquation(-1 / K, B);
        }
        /// <summary>
        /// Получить перпендикуляр к текущей линии, проходящий через данную точку
        /// </summary>
        /// <param name="Point">Точка, через которую проходит перпендикуляр</param>
        /// <returns></returns>
        public LineEquation GetPerpendicular(GeoPoint Point)
        {
            if (IsVertical) return new LineEquation(0, Point.LatitudeY);
            if (K == 0) return new LineEquation(new GeoPoint(Point.LongitudeX, 0), Math.PI / 2);
            // The intercept makes the perpendicular pass through Point: Y0 - (-1/K)*X0 = Y0 + X0/K.
            return new LineEquation(-1 / K, Point.LatitudeY + Point.LongitudeX / K);
        }
        /// <summary>
        /// Получить прямую, получающуюся при сдвиге текущей на заданное расстояние
        /// </summary>
        /// <param name="Distance"></param>
        /// <returns></returns>
        public LineEquation GetLineEqByDistance(double Distance)
        {
            // A vertical line shifts along X, and a horizontal line shifts along Y.
            if (IsVertical) return new LineEquation(B + Distance);
            if (K == 0) return new LineEquation(0, B + Distance);
            LineEquation Perpendicular = GetPerpendicular();

            // Horizontal step along the perpendicular that covers a length of |Distance|: Distance
            // / sqrt(1 + Kp^2).
            double XX = Math.Sqrt(Distance * Distance / (1 + Perpendicular.K * Perpendicular.K));

            // The sign of Distance picks the side. Negative values move toward smaller X along the
            // perpendicular.
            if (Distance < 0) XX = -XX;
            double YY = Perpendicular.GetYByX(XX);
            return new LineEquation(K, new GeoPoint(XX, YY));
        }
        /// <summary>
        /// Get Point by axial cant
        /// </summary>
        /// <param name="Cant">X-Axie + Perpendicular</param>
        /// <returns></returns>
        public GeoPoint GetCantPoint(double Cant, GeoPoint Point)
        {
            // For vertical and horizontal lines the offset is applied along one axis only, and the
            // point's other coordinate is kept.
            if (IsVertical) return new GeoPoint(B + Cant, Point.LatitudeY);
            if (K == 0) return new GeoPoint(Point.LongitudeX, B + Cant);
            LineEquation Perpendicular = GetPerpendicular(Point);
            // Same step as in GetLineEqByDistance, measured along the perpendicular through Point.
            double XX = Math.Sqrt(Cant * Cant / (1 + Perpendicular.K * Perpendicular.K));
            if (Cant < 0) XX = -XX;
            return new GeoPoint(Point.LongitudeX + XX, Perpendicular.GetYByX(Point.LongitudeX + XX));
        }
        #endregion

        /// <summary>
        /// Строковое представление линии
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (IsVertical) return "(Is Vertical Line, X=" + B.ToString() + ")";
            return "(K=" + K.ToString() + ", B=" + B.ToString() + ")";
        }
    }
}
