using System.Collections.Generic;
using System.IO;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Core.UI.CoordinateSelection;
using Cyvovo.Core.UnitTransformation;

namespace Cyvovo.Beldalio.ImportExport.LaserData
{
	public partial class Reader
	{
		/// <summary>
		/// The feature types the surfaces read get, one for each kind of surface.
		/// </summary>
		public const string PointCloudFeatureType = "Laser point cloud";
		public const string GridFeatureType = "Laser grid";
		public const string TinFeatureType = "Laser TIN";

		/// <summary>
		/// Reads each file of the options into the model as one new feature with a surface: a grid
		/// (the grid options' cell size, 0 for the points' own density, and interpolation), else a
		/// TIN (the TIN options' maximum edge length, -1 or 0 for none), else a point cloud, as the
		/// basic options choose. LAS files give the points of the chosen classes when the class
		/// filter is on; delimited text is read per the column definitions and separators of the
		/// coordinate options. Gives the features read, or null when no file gave one.
		/// </summary>
		private QuadriFeatureSet Read(QuadriModel model, ReadOptions readOptions)
		{
			BasicOptions basic = readOptions.BasicOption;
			CoordinateControlUserSelection columns = readOptions.CoordinateOption.UserSelection;
			string featureType = basic.IsGridSurface ? GridFeatureType : basic.IsTinSurface ? TinFeatureType : PointCloudFeatureType;
			var read = new List<int>();
			foreach (FileInfo file in readOptions.Files)
			{
				using (QuadriFeatureSet features = QuadriSurfaces.NewFeatureSet(model))
				using (var importer = new LaserDataImporterWrapper())
				{
					importer.SetCoordinateType(readOptions.SwitchXY ? CoordinateType.NorthEast : CoordinateType.EastNorth);
					importer.SetProgressItem(ProgressItem);
					importer.SetFormat(basic.IsCustomLasFormat ? basic.SelectedLasFormat : null, columns?.ColumnsDefinition,
						columns?.ColumnSeperator ?? ColumnSeperators.TABS, columns?.DesimalSeperatorString);
					QuadriFeatureTypeSet types = QuadriSurfaces.SurfaceFeatureTypes(model, featureType);
					bool done = basic.IsGridSurface ? importer.ImportGrid(features, types, file.FullName, readOptions.GRIDOption.GridSize, readOptions.GRIDOption.IsInterpolated)
						: basic.IsTinSurface ? importer.ImportTin(features, types, file.FullName, readOptions.TinOption.MaxEdgeLength)
						: importer.ImportPoints(features, types, file.FullName);
					if (!done)
					{
						Log.Warn("Nothing was read from " + file.FullName);
						continue;
					}
					QuadriSurfaces.Insert(features);
					read.AddRange(features.GetFeaturesIdList());
				}
			}
			if (read.Count == 0)
				return null;
			var query = new QuadriFeatureQuery(model.ModelId);
			query.SetFeatureInstances(read);
			return model.Project.GetFeatures(query, true);
		}
	}
}
