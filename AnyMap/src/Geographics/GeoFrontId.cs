namespace AnyMap.Geographics
{
    /// <summary>
    /// Идентификатор, и направление фронта полигона
    /// </summary>
    public sealed class GeoFrontId
    {
        /// <summary>
        /// Id фронта
        /// </summary>
        public int FrontId;
        /// <summary>
        /// Фронт используется в прямом направлении
        /// </summary>
        public bool IsForward;
        /// <summary>
        /// Создает экземпляр класса GeoFrontId
        /// </summary>
        /// <param name="FrontId"></param>
        /// <param name="IsForward"></param>
        public GeoFrontId(int FrontId, bool IsForward)
        {
            // IsForward tells whether the front's points are walked in stored order or reversed
            // when the polygon is traced.
            this.FrontId = FrontId;
            this.IsForward = IsForward;
        }

        public override string ToString()
        {
            // Example: front 7 used reversed prints "7(False)".
            return FrontId + "("+IsForward+")";
        }
    }
}
