using AnyMap.Utils.MathUtils;

namespace AnyMap.Geographics
{
    /// <summary>
    /// Фронт - участок границы между двумя ключевыми точками, общий для соседних полигонов
    /// </summary>
    public sealed class GeoFront
    {
        public int ID;
        /// <summary>
        /// Исходные точки фронта
        /// </summary>
        public GeoPointCollection OriginalPoints;
        /// <summary>
        /// Точки фронта после оптимизации
        /// </summary>
        public GeoPointCollection ProcessedPoints;

        public GeoFront(int ID)
        {
            this.ID = ID;
        }

        /// <summary>
        /// Simplifies the original points; they stay unchanged, so each call starts from them.
        /// </summary>
        public void Optimize(double Tolerance)
        {
            ProcessedPoints = DouglasPeuckerReduction.ProcessPoints(OriginalPoints, Tolerance);
        }
    }
}
