using System;

namespace AnyMap.Geographics
{
    /// <summary>
    /// Точка, использующаяся в геоматрии
    /// </summary>
    public class GeoPoint
    {
        /// <summary>
        /// Долгота
        /// </summary>
        public double LongitudeX;
        /// <summary>
        /// Широта
        /// </summary>
        public double LatitudeY;
        /// <summary>
        /// Конструктор класса GeoPoint
        /// </summary>
        /// <param name="LongitudeX"></param>
        /// <param name="LatitudeY"></param>
        public GeoPoint(double LongitudeX, double LatitudeY)
        {
            this.LongitudeX = LongitudeX;
            this.LatitudeY = LatitudeY;
        }
        /// <summary>
        /// Строковое представление точки
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return LongitudeX + "; " + LatitudeY;
        }
        /// <summary>
        /// Проверка на равенство
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is GeoPoint)
            {
                GeoPoint P = obj as GeoPoint;
                // Exact double comparison, so points differing by rounding are not equal.
                return (P.LongitudeX == LongitudeX && LatitudeY == P.LatitudeY);
            }
            return base.Equals(obj);
        }
        /// <summary>
        /// Определить хэш-код
        /// </summary>
        public override int GetHashCode()
        {
            // Equal points give equal hashes. The truncated sum makes (1.2; 0) and (0; 1.9)
            // collide too.
            return (int)(LongitudeX + LatitudeY);
        }
        /// <summary>
        /// Создать копию точки
        /// </summary>
        /// <returns></returns>
        public GeoPoint Clone()
        {
            return new GeoPoint(this.LongitudeX, this.LatitudeY);
        }
        /// <summary>
        /// Вычислить разницу между двумя точками
        /// </summary>
        /// <param name="Max"></param>
        /// <param name="Min"></param>
        /// <returns></returns>
        public static GeoSize operator -(GeoPoint Max, GeoPoint Min)
        {
            // Gives the extent from Min to Max as width and height. Max (5; 4) minus Min (1; 1)
            // gives (4; 3).
            return new GeoSize(Max.LongitudeX-Min.LongitudeX, Max.LatitudeY-Min.LatitudeY);
        }
    }
}
