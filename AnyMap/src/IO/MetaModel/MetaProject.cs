using System.Collections.Generic;
using AnyMap.Geographics;

namespace AnyMap.IO.MetaModel
{
    /// <summary>
    /// Пример структуры - контейнера  карты
    /// </summary>
    public sealed class MetaProject
    {
        /// <summary>
        /// Фигуры карты
        /// </summary>
        public Dictionary<int, MetaShape> Shapes = new Dictionary<int, MetaShape>();
        /// <summary>
        /// Координатор для опрделения расположения точек
        /// </summary>
        public MetaCoordinator Coordinator = new MetaCoordinator();
        /// <summary>
        /// Добавить фигуру в проект
        /// </summary>
        /// <param name="Shape"></param>
        public void AddShape(MetaShape Shape)
        {
            // Dictionary.Add throws if a shape ID is repeated.
            Shapes.Add(Shape.ID, Shape);
        }
        public MetaDataFormat DataFormat = new MetaDataFormat();
    }
}
