using AnyMap.Data;
using AnyMap.Data.Relational;
using AnyMap.Utils.Debug;


namespace AnyMap.Geographics
{
    /// <summary>
    /// Структура, описывающая карту
    /// </summary>
    public sealed class GeoProject
    {
        /// <summary>
        /// Границы карты (севернейшая и южнейшая точки)
        /// </summary>
        public GeoBounds Bounds = new GeoBounds();
        /// <summary>
        /// Таблица фронтов
        /// </summary>
        public FrontTable FrontTable;
        /// <summary>
        /// Таблица полигонов
        /// </summary>
        public PolygonTable PolygonTable;
        /// <summary>
        /// Таблица фигур
        /// </summary>
        public ShapeTable ShapeTable;
        /// <summary>
        /// Таблица групп
        /// </summary>
        public GroupTable GroupTable;
        /// <summary>
        /// Данные атрибутов для фигур карты
        /// </summary>
        public ShapeDataTable Data;
        /// <summary>
        /// Описание формата атрибутов
        /// </summary>
        public DataFormat DataFormat;
        /// <summary>
        /// Является ли карта модельной картой нового мира
        /// </summary>
        public bool IsWorldMap;
        /// <summary>
        /// Наиболее подходящая для карты картографическая проекция
        /// </summary>
        public string DefaultProjectionName;
        public GeoProject()
        {
            this.FrontTable = new FrontTable();
            this.PolygonTable = new PolygonTable();
            this.ShapeTable = new ShapeTable();
            // The group table receives the project itself. Data and DataFormat are not created
            // here, so they must be set before grouping.
            this.GroupTable = new GroupTable(this);
        }

        /// <summary>
        /// Post-optimization of map structure
        /// </summary>
        public void Optimize(double Tolerance)
        {
            // Fronts are simplified first, because polygon point counts below read the simplified
            // points.
            foreach (GeoFront Front in FrontTable.Values)
            {
                Front.Optimize(Tolerance);
            }

            int PointCount;
            int TotalPointCount = 0;
            foreach (GeoPolygon Polygon in PolygonTable.Values)
            {
                PointCount = 0;
                foreach (GeoFrontId FrontId in Polygon.FrontIds)
                {
                    // Adjacent fronts share an end point, so each front adds its count minus one.
                    // Fronts of 5 and 3 points give 6 for the polygon.
                    PointCount += (FrontTable[FrontId.FrontId].ProcessedPoints.Count - 1);
                }
                Polygon.CurrentPointNum = PointCount;
                TotalPointCount += PointCount;
            }
            // Total point count of the current geometry over all polygons.
            PolygonTable.CurrentPointNum = TotalPointCount;
        }

        #region DataControl

        public void CalculateLabelPointsToGroups()
        {
            foreach (GeoGroup Group in GroupTable.Values)
            {
                // For each group the label goes on the polygon with the largest area among all its
                // shapes.
                double MaxArea = double.MinValue;
                int ID = -1;
                foreach (GeoShape Shape in Group.Shapes)
                {
                    foreach (GeoPolygon Polygon in Shape.Polygons)
                    {
                        double a = Polygon.Area;
                        if (a > MaxArea)
                        {
                            MaxArea = a;
                            ID = Polygon.ID;
                        }
                    }
                }
                // Polygon IDs start at 0; -1 means the group has no polygon and keeps its old label
                // point.
                if (ID >= 0)
                {
                    Group.LabelPoint = PolygonTable[ID].LabelPoin;
                }
            }
        }

        #endregion
    }
}
