namespace AnyMap.Geographics
{
    /// <summary>
    /// Группа фигур с общим значением группирующего столбца
    /// </summary>
    public sealed class GeoGroup
    {
        public int ID;
        public string Name;
        public GeoShapeCollection Shapes = new GeoShapeCollection();
        /// <summary>
        /// Границы группы; растут с каждой добавленной фигурой
        /// </summary>
        public GeoBounds Bounds = new GeoBounds();
        /// <summary>
        /// Точка метки группы
        /// </summary>
        public GeoPoint LabelPoint;
        /// <summary>
        /// Null means the group is drawn without a transformation.
        /// </summary>
        public GeoTransformation Transformation;

        public GeoGroup(int ID, string Name)
        {
            this.ID = ID;
            this.Name = Name;
        }

        public void AddShape(GeoShape Shape)
        {
            Shapes.Add(Shape);
            Bounds.Extend(Shape.Bounds);
        }
    }
}
