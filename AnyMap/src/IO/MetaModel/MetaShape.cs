using AnyMap.Geographics;
using System.Collections.ObjectModel;

namespace AnyMap.IO.MetaModel
{
    /// <summary>
    /// Фигура - объект, совокупность полигонов, имеющий имя атрибуты
    /// </summary>
    public sealed class MetaShape
    {
        /// <summary>
        /// Shape ID
        /// </summary>
        public int ID;
        /// <summary>
        /// Shape Data attributes
        /// </summary>
        public object[] Data;
        /// <summary>
        /// Collection of shape polygons
        /// </summary>
        public MetaPolygonCollection Polygons = new MetaPolygonCollection();

        /// <summary>
        /// MetaShape constructor
        /// </summary>
        /// <param name="ID">Shape ID</param>
        public MetaShape(int ID)
        {
            this.ID = ID;
        }
        /// <summary>
        /// Добавить полигон к фигуре
        /// </summary>
        /// <param name="Polygon"></param>
        public void AddPolygon(MetaPolygon Polygon)
        {
            // Polygons keep the order they are added in.
            Polygons.Add(Polygon);
        }
    }
}
