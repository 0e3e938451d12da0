using System.Collections.ObjectModel;

namespace AnyMap.IO.MetaModel
{
    /// <summary>
    /// Collection of polygon id's
    /// </summary>
    public sealed class MetaCoordinatorPoint : Collection<int>
    {
        /// <summary>
        /// Определяет, является ли точка ключевой
        /// </summary>
        public bool IsKeyPoint = false;
        /// <summary>
        /// Проверяет, имеет ли точка свойства ключевой для разных полигонов
        /// </summary>
        /// <param name="CoordPoint"></param>
        /// <param name="PolygonId"></param>
        /// <returns></returns>
        public bool IsDifferentByPolygon(MetaCoordinatorPoint CoordPoint, int PolygonId)
        {
            // Compares the first polygon other than PolygonId in each point. It returns true when
            // those differ, and false when either point has no other polygon.
            foreach (int i in this)
            {
                if (i != PolygonId)
                {
                    foreach (int j in CoordPoint)
                    {
                        if (j != PolygonId)
                        {
                            return i != j;
                        }
                    }
                    break;
                }
            }
            return false;
        }
    }
}
