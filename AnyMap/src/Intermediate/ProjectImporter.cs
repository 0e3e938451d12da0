/*
 * Runs a shapefile import on a background thread: the file is parsed into a meta model, converted
 * into a project, and the result or the error is reported through the EventDispatcher.
 * ImportFromSHP only stores its arguments and starts the worker, so it returns before the import
 * ends and every event is raised on the worker thread.
 */
using System;

using System.Threading;

using AnyMap.Geographics;
using AnyMap.IO.Import;
using AnyMap.IO.MetaProjectAdapter;
using AnyMap.IO.MetaModel;

namespace AnyMap.Intermediate
{
    public sealed class ProjectImporter
    {
        private Workbench Workbench;
        private EventDispatcher EventDispatcher;

        private String FilePath;
        private String FileName;

        private Thread Worker;

        public void ImportFromSHP(String FilePath, String FileName, Workbench Workbench, EventDispatcher EventDispatcher)
        {

            this.Workbench = Workbench;
            this.EventDispatcher = EventDispatcher;
            this.FilePath = FilePath;
            this.FileName = FileName;

            Worker = new Thread(new ThreadStart(SHPImportProcess));
            // A background thread does not keep the process alive if the application exits
            // mid-import.
            Worker.IsBackground = true;
            Worker.Start();
        }

        public void StopParsing()
        {
            if (Worker == null)
                return;

           
            // Where Thread.Abort is supported it raises ThreadAbortException in the worker; the
            // outer handler swallows it, so a stopped import reports neither success nor error.
            Worker.Abort();
        }

        private void SHPImportProcess()
        {
            try
            {
                // Creating meta model of project

                ShpImport ShpImporter = new ShpImport();
                ShpImporter.AddSHPFileToList(FilePath);

                try
                {
                    ShpImporter.StartParsing(EventDispatcher);
                }
                catch (Exception Ex) when (!(Ex is ThreadAbortException))
                {
                    // The filter lets an abort pass to the outer handler instead of being reported
                    // as a parse error.
                    EventDispatcher.RaiseProjectLoadingError(Ex.Message);
                    
                    return;
                }

                MetaProject MProject = ShpImporter.GetMetaProject();

                // Converting meta model of project
                MetaProjectToProject Converter = new MetaProjectToProject();
                // The project is stored only after the full conversion, so an exception there
                // leaves Workbench unchanged.
                Workbench.Project = Converter.GetProjectFromMetaProject(MProject, EventDispatcher);

                
                EventDispatcher.RaiseProjectLoaded();


            }
            catch (ThreadAbortException) { }
            catch (Exception Ex)
            {
                // A shapefile that parses but cannot be converted is a loading error too.
                EventDispatcher.RaiseProjectLoadingError(Ex.Message);
            }

        }

    }
}
