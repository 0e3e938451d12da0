namespace AnyMap.Controls
{
    /// <summary>
    /// An enum for the current behavior of the map view.
    /// </summary>
    public enum MapViewState
    {
        /// <summary>
        /// The map can be dragged around and zoomed in.
        /// </summary>
        DragAndZoom,
        /// <summary>
        /// A rectangle can be selected on the map view.
        /// </summary>
        RectSelect,
        /// <summary>
        /// A label can be selected on the map view.
        /// </summary>
        LabelSelection,
    }
}
