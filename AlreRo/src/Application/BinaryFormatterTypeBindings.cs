/*
 * Registers with the formatter's Binder the application assemblies and the old type names that
 * stored data may contain, so that saved objects can be read back, and hooks the AppDomain so that
 * assembly requests can be answered from that registry. The constructor runs Initialize first and
 * only then subscribes to AssemblyResolve and AssemblyLoad. From then on, AssemblyLoad records
 * every newly loaded assembly by full name in mAssemblies. AssemblyResolve asks the Binder first
 * and falls back to that table. Inside Initialize the order matters: assemblies and name mappings
 * are added first, then version and serial details are set, then AddBinders receives the Binder's
 * assemblies, and three framework assemblies are registered last.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Media;
using System.Reflection;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Database.Formatter;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Foundation;

using AlreRo.Common.Fundamental.Utility.LogBook;

using AlreRo.Common.Components.AutoDisplay;

using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;

using AlreRo.Common.Modeling.Mapping.Chart;
using AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.VectorChart;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

using AlreRo.Common.Fundamental.Geometry.Discrete;
using AlreRo.AlreRoWpfControls.WPFControlWrappers;



namespace AlreRo.Application
{
    /// <summary>
    /// Holds no public members beyond the constructor, so its work is done by constructing it; the
    /// AppDomain handlers keep the instance referenced after that.
    /// </summary>
    public sealed class BinaryFormatterTypeBindings
    {
        /// <summary>
        /// Maps an assembly's full display name to the Assembly object. It is filled only by
        /// CurrentDomain_AssemblyLoad and read only by CurrentDomain_AssemblyResolve.
        /// </summary>
        private Hashtable mAssemblies = new Hashtable();
        public BinaryFormatterTypeBindings()
        {
            // Runs before the handlers are attached, so assemblies loaded while Initialize
            // evaluates its typeof expressions are not recorded in mAssemblies; requests for those
            // are answered only through the Binder's own registry.
            Initialize();

            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            AppDomain.CurrentDomain.AssemblyLoad += CurrentDomain_AssemblyLoad;
           
        }

        private void Initialize()
        {
            // Each assembly is identified through a type it contains, and taking
            // typeof(...).Assembly loads that assembly at this point if it is not already loaded.
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(ProductInfo).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Fundamental.Binders.Binder).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Fundamental.Utility.Units.UnitSystem).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Fundamental.Viewable.ViewableTreeNode).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Fundamental.Database.CustomStorable).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Fundamental.Database.Database).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Modeling.Orienteering.Coordinate).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Modeling.Orienteering.Step).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Modeling.Mapping.Chart.Chart).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Modeling.Environment.Station).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Fundamental.Utility.AttachmentCollection).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Fundamental.Actions.Action).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Fundamental.Components.Splash).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Fundamental.Drawing.Graphics).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(ProgramColors).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(ApplicationManager).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Fundamental.Utility.Units.UnitSystem).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Modeling.Orienteering.Coordinate).Assembly);

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(NMEALoggerControlWrapper).Assembly);
            // The assembly holding WheelHouseROTWrapper is registered only when the ROT module is
            // associated with the product; otherwise this step leaves it out of the Binder
            // entirely.
            if (ProductInfo.ROTModuleAssociated)
            {
                AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(WheelHouseROTWrapper).Assembly);
            }

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Utility.SerialComm.CommBase).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Modeling.Mapping.Chart.RasterChart).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Interactive.Mapping.MapManager).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(StartupManager).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Components.AutoDisplay.SummaryDisplay).Assembly);

            // S-57 chart
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(S57VectorChart).Assembly);

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(AlreRo.Common.Fundamental.Utility.ProgramState).Assembly);


            // This is a value type within AlreRo.Common.Modeling.Mapping.View.ViewCanvas,
            // thus it needs to be added for deserialization to work properly
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Modeling.Mapping.View.ViewCanvas+BufferMode",
                typeof(BufferMode));

            // A '+' in a CLR type name separates a nested type from its outer type, so this maps
            // the nested name Measure+UnitSystems onto the top-level UnitSystems enum.
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Fundamental.Utility.Units.Measure+UnitSystems",
                typeof(AlreRo.Common.Fundamental.Utility.Units.UnitSystems));

            // This is purely for backwards compatibility
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Interactive.CPA.AIS.LockOrderMessage",
                typeof(LockOrderMessage));

            // These following types were renamed at some point
            // They need to be bound, simply so that they may be mapped over to their current name
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Fundamental.Graphics.Drawing.Palette",
                typeof(AlreRo.Common.Fundamental.Drawing.Palette));

            // Each AddType pairs a type name as it may appear in stored data with the current Type
            // that should be created for it.
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Fundamental.Graphics.Drawing.RGB",
                typeof(AlreRo.Common.Fundamental.Drawing.RGB));

            // Both the namespace and the class name differ here: the old
            // Interactive.Route.DrawableRoute is read as Modeling.Orienteering.Route.
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Interactive.Route.DrawableRoute",
                typeof(AlreRo.Common.Modeling.Orienteering.Route));

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Interactive.Corridor.DrawableCorridor",
                typeof(AlreRo.Common.Modeling.Orienteering.Corridor));

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Interactive.Zone.DrawableZone",
                typeof(AlreRo.Common.Modeling.Orienteering.Zone));

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Interactive.Marker.DrawableMarker",
                typeof(AlreRo.Common.Modeling.Orienteering.Marker));

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Interactive.Trajectory.DrawableTrajectory",
                typeof(AlreRo.Common.Modeling.Orienteering.Trajectory));

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Interactive.Managers.NumberHash",
                typeof(AlreRo.Common.Interactive.Managers.NumberServer.NumberHash));

            // Polyline and Polygon (next entry) are two distinct old names that both bind to the
            // single Polysegment type.
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Fundamental.Geometry.Polyline",
                typeof(AlreRo.Common.Modeling.Orienteering.Serialization.Polysegment));

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Fundamental.Geometry.Polygon",
                typeof(AlreRo.Common.Modeling.Orienteering.Serialization.Polysegment));

            // The nested Polygon+CircularPointCollection is moved to a top-level type in the
            // Serialization namespace.
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Fundamental.Geometry.Polygon+CircularPointCollection",
                typeof(AlreRo.Common.Modeling.Orienteering.Serialization.CircularPointCollection));

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Fundamental.Geometry.EdgeIterator",
                typeof(EdgeIterator));

            //Renaming of objects that had differing namespaces and class names
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Fundamental.Utility.LogBook.ObjectLogBook",
                typeof(LogBookCollection));

            // Together with the entry above, two different old names, ObjectLogBook and the
            // Utility.LogBook collection, both resolve to LogBookCollection.
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Utility.LogBook.LogBookCollection",
                typeof(LogBookCollection));

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Utility.LogBook.LogBookEntry",
                typeof(LogBookEntry));

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Utility.LogBook.ImageGallery",
                typeof(ImageGallery));

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Utility.LogBook.ImageEntry",
                typeof(ImageEntry));

            // These following types were deprecated, but are bound so that users data is not lost
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Modeling.Orienteering.ProjectedShape+AlarmTimes",
                typeof(AlreRo.Common.Modeling.Orienteering.Alarms.AlarmTrigger));

            // ProjectedShape+AlarmTimes, ProjectedShapeBase+AlarmTimes and DrawableZone+AlarmType
            // are three old nested names that are all read as AlarmTrigger.
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Modeling.Orienteering.ProjectedShapeBase+AlarmTimes",
                typeof(AlreRo.Common.Modeling.Orienteering.Alarms.AlarmTrigger));

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Interactive.Zone.DrawableZone+AlarmType",
                typeof(AlreRo.Common.Modeling.Orienteering.Alarms.AlarmTrigger));

            // The old Units.Pixel name is read as MercatorMapping, a type with a different class
            // name.
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Modeling.Mapping.Units.Pixel",
                typeof(AlreRo.Common.Modeling.Mapping.Units.MercatorMapping));

            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddType(
                "AlreRo.Common.Modeling.Orienteering.Locations.FishLocation",
                typeof(AlreRo.Common.Modeling.Orienteering.Locations.FishLocation));

            // Read once into a local and then copied onto the Binder below.
            string serialNumber = ProductInfo.SerialNumber;

            // The version comes from the assembly containing StartupManager, and is the same
            // assembly registered earlier in this method.
            AlreRo.Common.Fundamental.Database.Formatter.Binder.Version = typeof(StartupManager).Assembly.GetName().Version;
            AlreRo.Common.Fundamental.Database.Formatter.Binder.SerialNumber = serialNumber;
            AlreRo.Common.Fundamental.Database.Formatter.Binder.Product = "Argus";
            // Receives the assemblies collected by the formatter Binder up to this point, so all
            // the application registrations above must come before this call.
            AlreRo.Common.Fundamental.Binders.Binder.AddBinders(AlreRo.Common.Fundamental.Database.Formatter.Binder.GetAssemblies());
            // The framework assemblies (StringCollection, core library, System.Drawing) are
            // registered only after the AddBinders call above.
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(StringCollection).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(Type).Assembly);
            AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(typeof(System.Drawing.Point).Assembly);
        }



        /// <summary>
        /// Looks the name up first in the formatter's registry, then in assemblies recorded on
        /// load; returns null when neither knows the name.
        /// </summary>
        internal Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Starts as null, so a name that neither lookup knows is returned as null.
            Assembly result = null;
            // args.Name is the full display name requested by the runtime, and the formatter's
            // registry is asked first.
            result = AlreRo.Common.Fundamental.Database.Formatter.Binder.GetAssembly(args.Name);
            // Only when the formatter registry has no match are the assemblies seen by
            // AssemblyLoad consulted.
            if (result == null)
            {
                result = mAssemblies[args.Name] as Assembly;
            }

            // Any name still unknown (null) is left to the runtime's normal fallback.
            return result;
        }

        private void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            // Uses the indexer rather than Add, so a second assembly loading with the same full
            // name replaces the earlier entry instead of throwing.
            mAssemblies[args.LoadedAssembly.FullName] = args.LoadedAssembly;
        }

    }
}
