using AnyMap.Utils.Debug;
using AnyMap.Utils.MathUtils;

namespace AnyMap.Geographics
{
    /// <summary>
    /// Представляет замкнутый полигон
    /// </summary>
    public class GeoPolygon
    {
        /// <summary>
        /// Границы полигона
        /// </summary>
        public GeoBounds Bounds;
        /// <summary>
        /// Индекс полигона в карте
        /// </summary>
        private int polygonID;
        /// <summary>
        /// Индекс фигуры в карте
        /// </summary>
        private int shapeID;

        /// <summary>
        /// Площадь
        /// </summary>
        public double Area;
        /// <summary>
        /// Центр метки
        /// </summary>
        public GeoPoint LabelPoin;
        /// <summary>
        /// Номер последней точки границы. Равно количеству фронтов.
        /// </summary>
        public int OriginalPointNum;
        /// <summary>
        /// Current Point number
        /// </summary>
        public int CurrentPointNum=0;
        /// <summary>
        /// Индекс полигона в карте
        /// </summary>
        public int ID
        {
            get { return polygonID; }
        }
        /// <summary>
        /// Полигон определенной по ID принадлежит указанной фигуре
        /// </summary>
        public int ShapeID
        {
            get { return shapeID; }
        }
        /// <summary>
        /// Массив значений фронтов, составляющих полигон
        /// </summary>
        public GeoFrontIdCollection FrontIds = new GeoFrontIdCollection();

        /// <summary>
        /// Создает экземпляр класса GeoPolygon
        /// </summary>
        /// <param name="ShapeID">Id фигуры = 0 - n (n-количество фигур из исходных данных)</param>
        /// <param name="PolygonID">Уникальный полигочальный Id</param>
        public GeoPolygon(int ShapeID, int PolygonID)
        {
            shapeID = ShapeID;
            polygonID = PolygonID;
        }

        /// <summary>
        /// Добавляет идентификатор фронта
        /// </summary>
        /// <param name="FrontId">Id добавляемой линии</param>
        /// <param name="IsForwardDirection">Направление использования фронта. True - при прорисовывании использовать фронт в прямом направлении (ABC...). False - в обратном (С...ВА)</param>
        public void AddFrontId(int FrontId, bool IsForwardDirection)
        {
            // Fronts must be added in ring order with the right direction so the outline closes.
            FrontIds.AddFrontId(FrontId, IsForwardDirection);
        }      
    }
}
