/*
 * Converts a loaded MetaProject into a new GeoProject in a fixed order. Key points are found
 * first, then fronts are built into the project, attribute data is copied, shapes are grouped by
 * column 0 and the project is optimized.
 */
using AnyMap.Geographics;
using AnyMap.IO.MetaModel;
using AnyMap.Intermediate;
using AnyMap.Data;

namespace AnyMap.IO.MetaProjectAdapter
{
    /// <summary>
    /// Адаптер от метамодели к основной внутренней структура карты
    /// </summary>
    public sealed class MetaProjectToProject : EventDispatcherContainer
    {
        MetaProject MProject;
        GeoProject Project;
        /// <summary>
        /// Перестроить данные из метамодели в модель хранения карты
        /// </summary>
        /// <param name="MProject"></param>
        /// <returns></returns>
        public GeoProject GetProjectFromMetaProject(MetaProject MProject, EventDispatcher EventDispatcher)
        {
            this.SetEventDispatcher(EventDispatcher);
            this.MProject = MProject;
            this.Project = new GeoProject();
            Project.IsWorldMap = false;
            Project.DefaultProjectionName = "equirectangular";

            KeyPointsBuilder KPB = new KeyPointsBuilder();
            FrontBuilder FB = new FrontBuilder();

            KPB.BuildKeyPoints(MProject, EventDispatcher);
            FB.BuildFronts(Project, MProject, EventDispatcher);

            MetaDataAdapter.ConvertData(Project, MProject);

            // Grouping reads Project.Data and Project.ShapeTable, so it runs after the steps that
            // fill the project.
            GroupController.Grouping(Project, 0);

            // Besides optimizing each front, Optimize recounts the points of each polygon and the
            // polygon table total.
            Project.Optimize(0.0);

            return Project;
        }
    }
}
