using System;
using AnyMap.Geographics;

namespace AnyMap.IO.MetaModel
{
    /// <summary>
    /// точка - простейший элемент карты
    /// </summary>
    public sealed class MetaPoint
    {
        /// <summary>
        /// Меридиан
        /// </summary>
        public double LongitudeX;
        /// <summary>
        /// Широта
        /// </summary>
        public double LatitudeY;

        /// <summary>
        /// Point Index
        /// </summary>
        public int ID;
        /// <summary>
        /// Конструктор класса
        /// </summary>
        public MetaPoint(int ID, double LongitudeX, double LatitudeY)
        {
            this.ID = ID;
            this.LongitudeX = LongitudeX;
            this.LatitudeY = LatitudeY;
        }

        /// <summary>
        /// Проверка на равенство
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is MetaPoint)
            {
                MetaPoint P = obj as MetaPoint;
                // Equality uses coordinates only. ID is ignored, so the same location from
                // different polygons matches.
                return (P.LongitudeX == this.LongitudeX && this.LatitudeY == P.LatitudeY);
            }
            return base.Equals(obj);
        }
        /// <summary>
        /// Определить хэш-код
        /// </summary>
        public override int GetHashCode()
        {
            // Truncating the coordinate sum to int keeps equal points at equal hashes, but many
            // nearby points collide.
            return (int)(this.LongitudeX + this.LatitudeY);
        }
        /// <summary>
        /// Строковое представление точки
        /// </summary>
        public override string ToString()
        {
            return "(" + this.LongitudeX + "; " + this.LatitudeY + ")";
        }
    }
}
