namespace AnyMap.Geographics
{
    /// <summary>
    /// Фигура - совокупность полигонов одной записи исходных данных
    /// </summary>
    public sealed class GeoShape
    {
        /// <summary>
        /// Индекс фигуры в карте
        /// </summary>
        public int ID;
        /// <summary>
        /// Полигоны фигуры
        /// </summary>
        public GeoPolygonCollection Polygons = new GeoPolygonCollection();
        /// <summary>
        /// Границы фигуры; растут с каждым добавленным полигоном
        /// </summary>
        public GeoBounds Bounds = new GeoBounds();

        public GeoShape(int ID)
        {
            this.ID = ID;
        }

        /// <summary>
        /// Adds the polygon; its Bounds must already be set.
        /// </summary>
        public void AddPolygon(GeoPolygon Polygon)
        {
            Polygons.Add(Polygon);
            Bounds.Extend(Polygon.Bounds);
        }
    }
}
