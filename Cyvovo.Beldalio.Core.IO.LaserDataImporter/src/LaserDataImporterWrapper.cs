using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Cyvovo.Core.UI.CoordinateSelection;
using Cyvovo.Core.UI.Progress;
using Cyvovo.Core.UnitTransformation;

namespace Cyvovo.Beldalio.Core.IO
{
    /// <summary>
    /// The managed face of the native laser-data importer. It owns one native importer (with a
    /// logger and, when given, the host's progress item) and imports one file at a time into a
    /// feature set: as a point cloud, a TIN or a grid, each a feature of the first type of the type
    /// set. How a file is read (LAS classes, delimited columns, separators, coordinate order) is
    /// set on the wrapper first.
    /// </summary>
    public unsafe class LaserDataImporterWrapper : IDisposable
    {
        private LaserDataImporter* m_Importer;
        private Cyvovo.Core.INativeProgressItem* m_ProgressItem;
        private List<int> m_LasClasses;
        private readonly Dictionary<int, ColumnDefinition> m_Columns = new Dictionary<int, ColumnDefinition>();
        private string m_DecimalSeparator = ".";

        public LaserDataImporterWrapper()
        {
            m_Importer = Module1.NewLaserDataImporter();
            var log = (Cyvovo.Core.INativeLog*)Module1.Allocate((ulong)sizeof(gq));
            Module1.AllocateLoggerHandle((gq*)log, log4net.LogManager.GetLogger(typeof(LaserDataImporterWrapper)));
            Module1.SetNativeLog(m_Importer, log);
        }

        ~LaserDataImporterWrapper()
        {
            Dispose(false);
        }

        /// <summary>
        /// Adds the classes of the points of a LAS file that the list does not hold yet; a file
        /// that is not a LAS file adds none.
        /// </summary>
        public void GetPossibleLasCategories(string fileName, List<int> categories)
        {
            foreach (int lasClass in Module1.LasClassesOf(fileName))
            {
                if (!categories.Contains(lasClass))
                    categories.Add(lasClass);
            }
        }

        public void SetCoordinateType(CoordinateType type)
        {
            Module1.SetCoordinateType(m_Importer, type);
        }

        public void SetProgressItem(IProgressItem progressItem)
        {
            FreeProgressItem();
            if (progressItem == null)
                return;
            m_ProgressItem = (Cyvovo.Core.INativeProgressItem*)Module1.Allocate((ulong)sizeof(gr));
            Module1.AllocateProgressHandle((gr*)m_ProgressItem, progressItem);
            Module1.SetProgressItem(m_Importer, m_ProgressItem);
        }

        /// <summary>
        /// How files are read: the LAS classes to take (all when null), and for delimited text
        /// the columns, the column separator and the decimal separator (".", ",").
        /// </summary>
        public void SetFormat(IEnumerable<int> lasClasses, IDictionary<int, ColumnDefinition> columns, ColumnSeperators columnSeparator, string decimalSeparator)
        {
            m_LasClasses = lasClasses == null ? null : new List<int>(lasClasses);
            m_Columns.Clear();
            foreach (KeyValuePair<int, ColumnDefinition> column in columns ?? new Dictionary<int, ColumnDefinition>())
                m_Columns.Add(column.Key, column.Value);
            Module1.SetColumnSeparator(m_Importer, CoordinateControlUserSelection.SeparatorChar(columnSeparator));
            m_DecimalSeparator = string.IsNullOrEmpty(decimalSeparator) ? "." : decimalSeparator;
        }

        /// <summary>
        /// Reads the file and puts its points, as one point cloud, into the feature set.
        /// </summary>
        public bool ImportPoints(QuadriFeatureSet features, QuadriFeatureTypeSet featureTypes, string fileName)
        {
            return WithFormat(fileName, featureTypes, (name, lasClasses, columns, decimalSeparator) =>
                Module1.ImportLaserPoints(m_Importer, Module1.GetFeatureSetPointer(features), Module1.GetFeatureTypeSetPointer(featureTypes), name, lasClasses, columns, decimalSeparator));
        }

        /// <summary>
        /// Reads the file and puts a TIN of its points into the feature set; triangles with an
        /// edge longer than the maximum edge length (when above 0) are left out.
        /// </summary>
        public bool ImportTin(QuadriFeatureSet features, QuadriFeatureTypeSet featureTypes, string fileName, double maxEdgeLength)
        {
            return WithFormat(fileName, featureTypes, (name, lasClasses, columns, decimalSeparator) =>
                Module1.ImportLaserFileWithTolerances(m_Importer, Module1.GetFeatureSetPointer(features), Module1.GetFeatureTypeSetPointer(featureTypes), 0, 0, maxEdgeLength, 0, name, lasClasses, columns, decimalSeparator));
        }

        /// <summary>
        /// Reads the file and puts a grid of its points into the feature set: the grid of the
        /// points' own density, resampled to the cell size when that is above 0; empty cells get
        /// heights between their neighbours when interpolated.
        /// </summary>
        public bool ImportGrid(QuadriFeatureSet features, QuadriFeatureTypeSet featureTypes, string fileName, double cellSize, bool isInterpolated)
        {
            return WithFormat(fileName, featureTypes, (name, lasClasses, columns, decimalSeparator) =>
            {
                GridParameters gp = default(GridParameters);
                nvdb.FeatureSet* set = Module1.GetFeatureSetPointer(features);
                if (!Module1.ImportLasFile(m_Importer, &gp, name, lasClasses, columns, decimalSeparator)
                    || !Module1.ImportLaserFileWithFeatures(m_Importer, set, Module1.GetFeatureTypeSetPointer(featureTypes), &gp, isInterpolated))
                    return false;
                return cellSize <= 0 || Module1.ResampleToSquareSize(m_Importer, set, cellSize, isInterpolated, lasClasses, columns, decimalSeparator);
            });
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (m_Importer == null)
                return;
            Module1.DeleteLog(Module1.GetNativeLog(m_Importer));
            FreeProgressItem();
            Module1.DestroyLaserDataImporter(m_Importer, 1);
            m_Importer = null;
        }

        private delegate bool NativeImport(NativeStandard.bq* fileName, NativeStandard.NativeBlock16H* lasClasses, NativeStandard.NativeBlock24F* columns, NativeStandard.ck* decimalSeparator);

        /// <summary>
        /// Runs an import with the file name and the format in native form, freed afterwards. The
        /// type set is kept alive meanwhile: its native block refers to it by a weak handle.
        /// </summary>
        private bool WithFormat(string fileName, QuadriFeatureTypeSet featureTypes, NativeImport import)
        {
            NativeStandard.bq name = new NativeStandard.bq { Value = Marshal.StringToHGlobalUni(fileName) };
            NativeStandard.NativeBlock16H lasClasses = default(NativeStandard.NativeBlock16H);
            NativeStandard.NativeBlock24F columns = default(NativeStandard.NativeBlock24F);
            NativeStandard.ck decimalSeparator = default(NativeStandard.ck);
            try
            {
                foreach (int lasClass in m_LasClasses ?? new List<int>())
                    Module1.ListPushBack(&lasClasses, lasClass);
                foreach (KeyValuePair<int, ColumnDefinition> column in m_Columns)
                {
                    var definition = new NativeStandard.NativeBlock8Int { First = column.Key, Second = (int)column.Value };
                    Module1.AssignRange(&columns, &definition);
                }
                fixed (byte* text = Encoding.UTF8.GetBytes(m_DecimalSeparator + "\0"))
                    Module1.ConstructFromBytes(&decimalSeparator, (sbyte*)text);
                return import(&name, m_LasClasses == null ? null : &lasClasses, &columns, &decimalSeparator);
            }
            finally
            {
                Module1.DestroyWideString(&name);
                Module1.DestroyGxObject(&lasClasses);
                Module1.ClearVector(&columns);
                Module1.FreeMemory((void*)decimalSeparator.Value);
                GC.KeepAlive(featureTypes);
            }
        }

        private void FreeProgressItem()
        {
            if (m_ProgressItem == null)
                return;
            Module1.SetProgressItem(m_Importer, null);
            Module1.DeleteProgressItem(m_ProgressItem);
            m_ProgressItem = null;
        }
    }
}
