/*
 * Forwards the wrapper's native importer calls to the importer implementation and supplies the
 * small native-side helpers those calls rely on. Each importer entry point reads the
 * implementation pointer from the importer's first 8 bytes and passes its arguments on unchanged.
 * The file-taking overloads at implementation level first open the file with an import type (1 for
 * points and TINs, 2 for grids), and they build features only if that open succeeds. The rest are
 * reusable pieces: a file-reader handle whose single pointer field means empty when zero, a log
 * and a progress item whose methods do nothing, container and allocator helpers that free memory
 * by element size, and holders that keep GCHandles to managed objects as 64-bit integers. The
 * wrapper depends on the handle helpers to give native code its logger and progress item, and to
 * tear them down again.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Sized release of native storage, taking the address and the byte count;
    /// DestroyLaserDataImporter calls it with 8 bytes for the importer's single pointer field.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static unsafe partial void @delete(void* pointer, ulong size);

    #region LaserDataImporter

    /// <summary>
    /// Opens the laser data file through the importer implementation.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImportLaserFile(Cyvovo.Beldalio.Core.IO.LaserDataImporter* importer, NativeStandard.bq* fileName, int typeOfLaserImport, NativeStandard.NativeBlock16H* lasFormatHolder, NativeStandard.NativeBlock24F* columnDef, NativeStandard.ck* desimalSeperator)
    {
        // The importer's first 8 bytes hold the pointer to its implementation; every forwarding
        // method below reads that field and passes the implementation on, so a null or disposed
        // importer is not checked here.
        bool result = OpenLaserFile((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)importer, fileName, typeOfLaserImport, lasFormatHolder, columnDef, desimalSeperator);
        return result;
    }

    /// <summary>
    /// Overload that takes a file name and format and passes them, together with the grid
    /// parameters and the interpolation flag, to CreateGrid in one call.
    /// LaserDataImporterWrapper.ImportGrid uses the shorter overload below instead.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImportLaserFileWithFeatures(Cyvovo.Beldalio.Core.IO.LaserDataImporter* importer, nvdb.FeatureSet* features, nvdb.FeatureTypeSet* featureTypes, NativeStandard.bq* fileName, Cyvovo.Beldalio.Core.IO.GridParameters* gp, [MarshalAs(UnmanagedType.U1)] bool isInterpolated, NativeStandard.NativeBlock16H* lasFormatHolder, NativeStandard.NativeBlock24F* columnDef, NativeStandard.ck* desimalSeperator)
    {
        bool result = CreateGrid((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)importer, features, featureTypes, fileName, gp, isInterpolated, lasFormatHolder, columnDef, desimalSeperator);
        return result;
    }

    /// <summary>
    /// Builds the grid from data the importer already holds, using the given GridParameters. The
    /// wrapper's ImportGrid fills that same GridParameters value first by calling ImportLasFile
    /// with the file and format, and it calls this overload only if that step returned true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImportLaserFileWithFeatures(Cyvovo.Beldalio.Core.IO.LaserDataImporter* importer, nvdb.FeatureSet* features, nvdb.FeatureTypeSet* featureTypes, Cyvovo.Beldalio.Core.IO.GridParameters* gp, [MarshalAs(UnmanagedType.U1)] bool isInterpolated)
    {
        bool result = CreateGrid((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)importer, features, featureTypes, gp, isInterpolated);
        return result;
    }

    /// <summary>
    /// Forwards to the implementation-level overload of the same name, which opens the file with
    /// type 1 and then calls CreateTin. The wrapper's ImportTin passes 0 for both tolerances and
    /// for the point-removal percentage, and sets only the maximum edge length.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImportLaserFileWithTolerances(Cyvovo.Beldalio.Core.IO.LaserDataImporter* importer, nvdb.FeatureSet* features, nvdb.FeatureTypeSet* featureTypes, double HorizontalToleranse, double VerticalToleranse, double MaxEdgeLength, double PointRemovalPercentage, NativeStandard.bq* fileName, NativeStandard.NativeBlock16H* lasFormatHolder, NativeStandard.NativeBlock24F* columnDef, NativeStandard.ck* desimalSeperator)
    {
        bool result = ImportLaserFileWithTolerances((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)importer, features, featureTypes, HorizontalToleranse, VerticalToleranse, MaxEdgeLength, PointRemovalPercentage, fileName, lasFormatHolder, columnDef, desimalSeperator);
        return result;
    }

    /// <summary>
    /// No file is opened here: CreateTin runs on whatever the implementation currently holds, with
    /// the four numeric settings passed through unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImportLaserFileWithTolerances(Cyvovo.Beldalio.Core.IO.LaserDataImporter* importer, nvdb.FeatureSet* features, nvdb.FeatureTypeSet* featureTypes, double HorizontalToleranse, double VerticalToleranse, double MaxEdgeLength, double PointRemovalPercentage)
    {
        bool result = CreateTin((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)importer, features, featureTypes, HorizontalToleranse, VerticalToleranse, MaxEdgeLength, PointRemovalPercentage);
        return result;
    }

    /// <summary>
    /// This is the entry the wrapper's ImportPoints uses; the implementation-level overload opens
    /// the file with type 1 and creates the point cloud only when the open succeeds.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImportLaserPoints(Cyvovo.Beldalio.Core.IO.LaserDataImporter* importer, nvdb.FeatureSet* features, nvdb.FeatureTypeSet* featureTypes, NativeStandard.bq* fileNameNative, NativeStandard.NativeBlock16H* lasFormatHolder, NativeStandard.NativeBlock24F* columnDef, NativeStandard.ck* desimalSeperator)
    {
        bool result = ImportLaserPoints((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)importer, features, featureTypes, fileNameNative, lasFormatHolder, columnDef, desimalSeperator);
        return result;
    }

    /// <summary>
    /// Skips opening and calls CreatePointCloud directly on the implementation, so it relies on a
    /// file having been opened beforehand.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImportLaserPoints(Cyvovo.Beldalio.Core.IO.LaserDataImporter* importer, nvdb.FeatureSet* features, nvdb.FeatureTypeSet* featureTypes)
    {
        bool result = CreatePointCloud((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)importer, features, featureTypes);
        return result;
    }

    /// <summary>
    /// The wrapper's ImportGrid calls this only when its cell size is above 0, after the grid was
    /// created. It passes the same LAS classes, columns and decimal separator again, along with the
    /// interpolation flag used for the grid.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ResampleToSquareSize(Cyvovo.Beldalio.Core.IO.LaserDataImporter* importer, nvdb.FeatureSet* features, double newSquareSize, [MarshalAs(UnmanagedType.U1)] bool isInterpolated, NativeStandard.NativeBlock16H* lasFormatHolder, NativeStandard.NativeBlock24F* columnDef, NativeStandard.ck* desimalSeperator)
    {
        bool result = ResampleGrids((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)importer, features, newSquareSize, isInterpolated, lasFormatHolder, columnDef, desimalSeperator);
        return result;
    }

    /// <summary>
    /// Same resampling without format arguments; newSquareSize and isInterpolated reach
    /// ResampleGrids unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ResampleToSquareSize(Cyvovo.Beldalio.Core.IO.LaserDataImporter* importer, nvdb.FeatureSet* features, double newSquareSize, [MarshalAs(UnmanagedType.U1)] bool isInterpolated)
    {
        bool result = ResampleGrids((Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl*)*(long*)importer, features, newSquareSize, isInterpolated);
        return result;
    }

    /// <summary>
    /// DisposeLaserImporter always runs first, so the implementation is torn down whatever the
    /// flags are. The returned value is the address that came in, whether or not its storage was
    /// released. The wrapper's Dispose passes 1 and ignores the result.
    /// </summary>
    internal static unsafe void* DestroyLaserDataImporter(Cyvovo.Beldalio.Core.IO.LaserDataImporter* importer, uint flags)
    {
        DisposeLaserImporter(importer);
        if ((flags & 1u) != 0u)
        {
            // With bit 0 of flags set, the object's own storage is released as well, as an 8-byte
            // block matching the single pointer field the importer holds; with it clear only the
            // contained implementation is disposed, for objects whose storage is owned elsewhere.
            @delete((void*)importer, 8ul);
        }
        void* result = (void*)importer;
        return result;
    }

    #endregion

    #region File reader handle

    /// <summary>
    /// The handle's first 8 bytes hold the owned reader pointer, and the same address, viewed
    /// through AsFileHandle, serves as the deleter argument.
    /// </summary>
    internal static unsafe void ReleaseBuffer(NativeStandard.NativeBlock8C* handle)
    {
        // A zero stored pointer means no reader is owned, so the deleter is invoked only when a
        // reader is present; releasing an empty handle is a no-op.
        if (*(long*)handle != 0L)
        {
            // AsFileHandle is a plain cast, so the deleter pointer is the handle's own address and
            // not a separately stored value.
            NativeStandard.fp* deleter = AsFileHandle((NativeStandard.fo*)handle);
            // The reader is read from the same field that HasValue and GetFileReader test and
            // return.
            Cyvovo.Beldalio.Core.IO.FileReader* reader = (Cyvovo.Beldalio.Core.IO.FileReader*)*(long*)handle;
            DeleteReader(deleter, reader);
        }
    }

    /// <summary>
    /// Reinterprets the handle's address as the deleter view without reading or changing anything;
    /// both views share one address.
    /// </summary>
    internal static unsafe NativeStandard.fp* AsFileHandle(NativeStandard.fo* handle)
    {
        NativeStandard.fp* result = (NativeStandard.fp*)handle;
        return result;
    }

    /// <summary>
    /// True exactly when the pointer field is non-zero, for example after ConstructFileHandle with
    /// a non-null reader; false after ResetToNull.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasValue(NativeStandard.NativeBlock8C* handle)
    {
        bool result = *(long*)handle != 0L;
        return result;
    }

    /// <summary>
    /// Returns the stored pointer without any check, so an empty handle yields a null reader
    /// pointer.
    /// </summary>
    internal static unsafe Cyvovo.Beldalio.Core.IO.FileReader* GetFileReader(NativeStandard.NativeBlock8C* handle)
    {
        Cyvovo.Beldalio.Core.IO.FileReader* reader = (Cyvovo.Beldalio.Core.IO.FileReader*)*(long*)handle;
        return reader;
    }

    /// <summary>
    /// Returns the left handle in both cases, so a self-assignment leaves it holding the same
    /// reader it had.
    /// </summary>
    internal static unsafe NativeStandard.NativeBlock8C* MoveAssign(NativeStandard.NativeBlock8C* handle, NativeStandard.NativeBlock8C* right)
    {
        // Self-assignment is skipped; otherwise the reader taken from the right-hand handle is
        // stored into this one.
        if (handle != PassThroughHandle(right))
        {
            // The reader released from the right-hand handle is passed to ResetReader for this
            // handle; that order puts the right-hand reader into this handle.
            ResetReader(handle, ReleaseReader(right));
            PassThroughFileHandle(AsFileHandle((NativeStandard.fo*)right));
            AsFileHandle((NativeStandard.fo*)handle);
        }
        return handle;
    }

    internal static unsafe NativeStandard.NativeBlock8C* ResetToNull(NativeStandard.NativeBlock8C* handle)
    {
        // Clearing writes zero into the pointer field, which HasValue and ReleaseBuffer then treat
        // as holding nothing.
        NativeStandard._Zero_then_variadic_args_t tag = default(NativeStandard._Zero_then_variadic_args_t);
        InitializeNull((NativeStandard.fo*)handle, tag);
        return handle;
    }

    /// <summary>
    /// Gives the deleter view of the handle, which is the handle's own address.
    /// </summary>
    internal static unsafe NativeStandard.fp* GetFileHandle(NativeStandard.NativeBlock8C* handle)
    {
        NativeStandard.fp* result = AsFileHandle((NativeStandard.fo*)handle);
        return result;
    }

    /// <summary>
    /// Identity helper: it returns its argument and has no other effect.
    /// </summary>
    internal static unsafe NativeStandard.fp* PassThroughFileHandle(NativeStandard.fp* argument)
    {
        return argument;
    }

    /// <summary>
    /// Writes only the reader pointer into the handle's first 8 bytes. The deleter is not stored
    /// because AsFileHandle recovers it from the handle's own address, and the tag argument only
    /// picks this overload.
    /// </summary>
    internal static unsafe NativeStandard.fo* ConstructFileHandle(NativeStandard.fo* handle, NativeStandard._One_then_variadic_args_t tag, NativeStandard.fp* deleter, Cyvovo.Beldalio.Core.IO.FileReader** reader)
    {
        PassThroughFileHandle(deleter);
        *(long*)handle = (long)*PassThroughReaderRef(reader);
        return handle;
    }

    /// <summary>
    /// Identity helper; MoveAssign compares its result with the left handle to detect
    /// self-assignment.
    /// </summary>
    internal static unsafe NativeStandard.NativeBlock8C* PassThroughHandle(NativeStandard.NativeBlock8C* value)
    {
        return value;
    }

    /// <summary>
    /// Writes zero, the empty state that HasValue reports as false and ReleaseBuffer skips; the tag
    /// only selects this overload.
    /// </summary>
    internal static unsafe NativeStandard.fo* InitializeNull(NativeStandard.fo* handle, NativeStandard._Zero_then_variadic_args_t tag)
    {
        *(long*)handle = 0L;
        return handle;
    }

    /// <summary>
    /// Copies the reader pointer value into the handle and leaves the source slot untouched, so
    /// both then refer to the same reader.
    /// </summary>
    internal static unsafe NativeStandard.fo* InitializeFromReader(NativeStandard.fo* handle, NativeStandard._Zero_then_variadic_args_t tag, Cyvovo.Beldalio.Core.IO.FileReader** reader)
    {
        *(long*)handle = (long)*PassThroughReaderHandle(reader);
        return handle;
    }

    internal static unsafe Cyvovo.Beldalio.Core.IO.FileReader* ExchangeReader(Cyvovo.Beldalio.Core.IO.FileReader** value, Cyvovo.Beldalio.Core.IO.FileReader** newValue)
    {
        // Returns the old pointer so the caller can dispose of it after the swap; the slot itself
        // ends up holding the new value.
        Cyvovo.Beldalio.Core.IO.FileReader* previous = *value;
        *value = *newValue;
        return previous;
    }

    /// <summary>
    /// Same swap as ExchangeReader, except that the new value comes from an untyped slot; swapping
    /// in a slot holding null returns the old reader and leaves the field empty.
    /// </summary>
    internal static unsafe Cyvovo.Beldalio.Core.IO.FileReader* ExchangeReaderPointer(Cyvovo.Beldalio.Core.IO.FileReader** value, void** newValue)
    {
        Cyvovo.Beldalio.Core.IO.FileReader* previous = *value;
        *value = (Cyvovo.Beldalio.Core.IO.FileReader*)*newValue;
        return previous;
    }

    /// <summary>
    /// Identity helper used when reading a reader slot; it returns the slot address unchanged.
    /// </summary>
    internal static unsafe Cyvovo.Beldalio.Core.IO.FileReader** PassThroughReaderRef(Cyvovo.Beldalio.Core.IO.FileReader** argument)
    {
        return argument;
    }

    /// <summary>
    /// Identity helper that InitializeFromReader reads through; the slot address is returned
    /// unchanged.
    /// </summary>
    internal static unsafe Cyvovo.Beldalio.Core.IO.FileReader** PassThroughReaderHandle(Cyvovo.Beldalio.Core.IO.FileReader** argument)
    {
        return argument;
    }

    #endregion

    #region Null log

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDebugEnabled(Cyvovo.Core.NativeLogNullObject* log)
    {
        // The null log reports every level as disabled so callers can skip building messages; the
        // write methods below discard their text.
        return false;
    }

    /// <summary>
    /// Like every other level check on the null log, this returns false whatever log is passed.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInfoEnabled(Cyvovo.Core.NativeLogNullObject* log)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsWarningEnabled(Cyvovo.Core.NativeLogNullObject* log)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsErrorEnabled(Cyvovo.Core.NativeLogNullObject* log)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFatalEnabled(Cyvovo.Core.NativeLogNullObject* log)
    {
        return false;
    }

    /// <summary>
    /// Each write method on the null log has two overloads that differ only in the text type. Both
    /// bodies are empty, so the text is never read and any pointer passed is ignored.
    /// </summary>
    internal static unsafe void LogText(Cyvovo.Core.NativeLogNullObject* log, NativeStandard.ck* text)
    {
    }

    internal static unsafe void LogText(Cyvovo.Core.NativeLogNullObject* log, NativeStandard.bq* text)
    {
    }

    internal static unsafe void LogWarning(Cyvovo.Core.NativeLogNullObject* log, NativeStandard.ck* text)
    {
    }

    internal static unsafe void LogWarning(Cyvovo.Core.NativeLogNullObject* log, NativeStandard.bq* text)
    {
    }

    internal static unsafe void LogError(Cyvovo.Core.NativeLogNullObject* log, NativeStandard.ck* text)
    {
    }

    internal static unsafe void LogError(Cyvovo.Core.NativeLogNullObject* log, NativeStandard.bq* text)
    {
    }

    internal static unsafe void LogDebug(Cyvovo.Core.NativeLogNullObject* log, NativeStandard.ck* text)
    {
    }

    internal static unsafe void LogDebug(Cyvovo.Core.NativeLogNullObject* log, NativeStandard.bq* text)
    {
    }

    internal static unsafe void LogFatal(Cyvovo.Core.NativeLogNullObject* log, NativeStandard.ck* text)
    {
    }

    internal static unsafe void LogFatal(Cyvovo.Core.NativeLogNullObject* log, NativeStandard.bq* text)
    {
    }

    /// <summary>
    /// The log type argument is ignored as well; typed messages are discarded like the others.
    /// </summary>
    internal static unsafe void LogTyped(Cyvovo.Core.NativeLogNullObject* log, Cyvovo.Core.LogType.Type type, NativeStandard.ck* text)
    {
    }

    internal static unsafe void LogTyped(Cyvovo.Core.NativeLogNullObject* log, Cyvovo.Core.LogType.Type type, NativeStandard.bq* text)
    {
    }

    internal static unsafe void DisposeLog(Cyvovo.Core.NativeLogNullObject* log)
    {
        // Disposal still goes through the shared log interface so the null object is torn down
        // like any other log.
        DeleteLog((Cyvovo.Core.INativeLog*)log);
    }

    #endregion

    #region Null progress item

    /// <summary>
    /// Every update on the null progress item has an empty body, so text, step counts and
    /// percentages are accepted and dropped.
    /// </summary>
    internal static unsafe void SetProgressText(Cyvovo.Core.NativeProgressItemNullObject* progressItem, NativeStandard.bq* text)
    {
    }

    /// <summary>
    /// A step count of any sign or size is ignored.
    /// </summary>
    internal static unsafe void AdvanceSteps(Cyvovo.Core.NativeProgressItemNullObject* progressItem, long steps)
    {
    }

    internal static unsafe void AdvanceSteps(Cyvovo.Core.NativeProgressItemNullObject* progressItem, long steps, int endPercentage)
    {
    }

    internal static unsafe void SetEndPercentage(Cyvovo.Core.NativeProgressItemNullObject* progressItem, int endPercentage)
    {
    }

    internal static unsafe void StartProgress(Cyvovo.Core.NativeProgressItemNullObject* progressItem)
    {
    }

    /// <summary>
    /// The cancel flag is never written, so the caller's bool keeps whatever value it had before
    /// the call.
    /// </summary>
    internal static unsafe void StartProgress(Cyvovo.Core.NativeProgressItemNullObject* progressItem, bool* cancel)
    {
    }

    internal static unsafe void FinishProgress(Cyvovo.Core.NativeProgressItemNullObject* progressItem)
    {
    }

    internal static unsafe void FinishProgress(Cyvovo.Core.NativeProgressItemNullObject* progressItem, bool* cancel)
    {
    }

    internal static unsafe void ReportProgress(Cyvovo.Core.NativeProgressItemNullObject* progressItem, long value)
    {
    }

    /// <summary>
    /// As with StartProgress, the cancel pointer is left untouched and the reported value is
    /// discarded.
    /// </summary>
    internal static unsafe void ReportProgress(Cyvovo.Core.NativeProgressItemNullObject* progressItem, long value, bool* cancel)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCancelled(Cyvovo.Core.NativeProgressItemNullObject* progressItem)
    {
        // Never reports cancellation, so an import driven by this object always runs to
        // completion.
        return false;
    }

    internal static unsafe void DisposeProgressItem(Cyvovo.Core.NativeProgressItemNullObject* progressItem)
    {
        // Disposal goes through the shared progress interface, like any other progress item.
        DeleteProgressItem((Cyvovo.Core.INativeProgressItem*)progressItem);
    }

    #endregion

    #region LaserDataImporterImpl

    /// <summary>
    /// Gets the native log of the importer implementation.
    /// </summary>
    internal static unsafe Cyvovo.Core.INativeLog* GetLog(Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl* importer)
    {
        // The log pointer is the first 8-byte field of the implementation, which is why SetLog
        // writes to the same offset.
        Cyvovo.Core.INativeLog* log = (Cyvovo.Core.INativeLog*)*(long*)importer;
        return log;
    }

    /// <summary>
    /// Sets the native log of the importer implementation, falling back to a null log.
    /// </summary>
    internal static unsafe void SetLog(Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl* importer, Cyvovo.Core.INativeLog* log)
    {
        // A null log is never stored; the fallback object is put in its place so later log calls
        // always have a target and need no null check.
        if (log != null)
        {
            *(long*)importer = (long)log;
        }
        else
        {
            *(long*)importer = (long)GetNullLog();
        }
    }

    /// <summary>
    /// The GridParameters pointed to by gp receive the result of ComputeGridParameters. The boolean
    /// result is false if either the open or that computation fails.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImportGrid(Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl* importer, Cyvovo.Beldalio.Core.IO.GridParameters* gp, NativeStandard.bq* fileName, NativeStandard.NativeBlock16H* lasFormatHolder, NativeStandard.NativeBlock24F* columnDef, NativeStandard.ck* desimalSeperator)
    {
        bool result;
        // The file is opened with import type 2 before the grid is read; if opening fails the grid
        // step is never attempted and false is returned.
        if (!OpenLaserFile(importer, fileName, 2, lasFormatHolder, columnDef, desimalSeperator))
        {
            result = false;
        }
        else
        {
            result = ComputeGridParameters(importer, gp);
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImportLaserFileWithTolerances(Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl* importer, nvdb.FeatureSet* features, nvdb.FeatureTypeSet* featureTypes, double HorizontalToleranse, double VerticalToleranse, double MaxEdgeLength, double PointRemovalPercentage, NativeStandard.bq* fileName, NativeStandard.NativeBlock16H* lasFormatHolder, NativeStandard.NativeBlock24F* columnDef, NativeStandard.ck* desimalSeperator)
    {
        bool result;
        // The file is opened with import type 1 first, and the tolerance-filtered import runs only
        // after a successful open; a failed open returns false without touching the feature sets.
        if (!OpenLaserFile(importer, fileName, 1, lasFormatHolder, columnDef, desimalSeperator))
        {
            result = false;
        }
        else
        {
            // The tolerances and the percentage pass through unchanged; coming from the wrapper
            // they are 0, 0, the maximum edge length and 0.
            result = CreateTin(importer, features, featureTypes, HorizontalToleranse, VerticalToleranse, MaxEdgeLength, PointRemovalPercentage);
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImportLaserPoints(Cyvovo.Beldalio.Core.IO.LaserDataImporterImpl* importer, nvdb.FeatureSet* features, nvdb.FeatureTypeSet* featureTypes, NativeStandard.bq* fileNameNative, NativeStandard.NativeBlock16H* lasFormatHolder, NativeStandard.NativeBlock24F* columnDef, NativeStandard.ck* desimalSeperator)
    {
        bool result;
        // Same order as the tolerance import: open with type 1, then read points only if the open
        // succeeded.
        if (!OpenLaserFile(importer, fileNameNative, 1, lasFormatHolder, columnDef, desimalSeperator))
        {
            result = false;
        }
        else
        {
            result = CreatePointCloud(importer, features, featureTypes);
        }
        return result;
    }

    #endregion

    #region Containers and allocators

    /// <summary>
    /// Thin forwarder; the container is released by ReleaseLineStrings2D.
    /// </summary>
    internal static unsafe void DestroyLineStrings2D(NativeStandard.NativeBlock24A* lineStrings)
    {
        ReleaseLineStrings2D(lineStrings);
    }

    /// <summary>
    /// Thin forwarder for the 3D container, released by ReleaseLineStrings3D.
    /// </summary>
    internal static unsafe void DestroyLineStrings3D(NativeStandard.NativeBlock24B* lineStrings)
    {
        ReleaseLineStrings3D(lineStrings);
    }

    /// <summary>
    /// Thin forwarder to ReleasePointBuffer, which ReleaseIfAllocated also uses.
    /// </summary>
    internal static unsafe void DestroyPointBuffer(NativeStandard.av* points)
    {
        ReleasePointBuffer(points);
    }

    /// <summary>
    /// Identity helper; InitializePoints calls it on the container address viewed as an allocator.
    /// </summary>
    internal static unsafe NativeStandard.ax* PassThroughAllocator(NativeStandard.ax* allocator)
    {
        return allocator;
    }

    internal static unsafe void ReleaseIfAllocated(NativeStandard.gb* holder)
    {
        // A zero holder means nothing was allocated, so the release is skipped.
        if (*(long*)holder != 0L)
        {
            // The stored 64-bit value is reinterpreted as the point-buffer pointer and released.
            ReleasePointBuffer((NativeStandard.av*)*(long*)holder);
        }
    }

    internal static unsafe void FreeIfAllocated(NativeStandard.gc* holder)
    {
        // Frees only a non-zero stored pointer, so an empty holder is left as it is.
        if (*(long*)holder != 0L)
        {
            ais(*(long*)holder);
        }
    }

    /// <summary>
    /// Returns the first allocator; the second argument is ignored.
    /// </summary>
    internal static unsafe NativeStandard.aw* GetAllocator(NativeStandard.aw* allocator, NativeStandard.aw* other)
    {
        return allocator;
    }

    /// <summary>
    /// The container's own address, cast through AsBaseAllocator, serves as its allocator, so no
    /// separate allocator object is read.
    /// </summary>
    internal static unsafe NativeStandard.gd* GetLineStringAllocator(NativeStandard.NativeBlock24A* lineStrings)
    {
        NativeStandard.gd* allocator = AsBaseAllocator((NativeStandard.gf*)lineStrings);
        return allocator;
    }

    /// <summary>
    /// Passes the element range together with the allocator view of the same container to the range
    /// teardown.
    /// </summary>
    internal static unsafe void DestroyRange2D(NativeStandard.NativeBlock24A* lineStrings, Quadri.Math.LineString2D* first, Quadri.Math.LineString2D* last)
    {
        azc(first, last, GetLineStringAllocator(lineStrings));
    }

    /// <summary>
    /// Same address cast as GetLineStringAllocator, but for the 3D line-string container.
    /// </summary>
    internal static unsafe NativeStandard.ge* GetPointAllocator(NativeStandard.NativeBlock24B* lineStrings)
    {
        NativeStandard.ge* allocator = AsLineString3DAllocator((NativeStandard.gg*)lineStrings);
        return allocator;
    }

    internal static unsafe void DestroyRange3D(NativeStandard.NativeBlock24B* lineStrings, Quadri.Math.LineString3D* first, Quadri.Math.LineString3D* last)
    {
        azd(first, last, GetPointAllocator(lineStrings));
    }

    /// <summary>
    /// Returns the first argument unchanged and ignores the second.
    /// </summary>
    internal static unsafe NativeStandard.ax* GetValueAllocator(NativeStandard.ax* allocator, NativeStandard.ax* other)
    {
        return allocator;
    }

    /// <summary>
    /// Pure reinterpretation of the address; no bytes are read.
    /// </summary>
    internal static unsafe NativeStandard.gd* AsBaseAllocator(NativeStandard.gf* pair)
    {
        NativeStandard.gd* allocator = (NativeStandard.gd*)pair;
        return allocator;
    }

    internal static unsafe void DeallocateLineStrings2D(NativeStandard.gd* allocator, Quadri.Math.LineString2D* pointer, ulong count)
    {
        // Each 2D line string occupies 128 bytes, so freeing count items releases count × 128
        // bytes, for example 3 items = 384 bytes.
        DeleteSized((void*)pointer, count * 128ul);
    }

    internal static unsafe NativeStandard.ge* AsLineString3DAllocator(NativeStandard.gg* pair)
    {
        NativeStandard.ge* allocator = (NativeStandard.ge*)pair;
        return allocator;
    }

    internal static unsafe void DeallocateLineStrings3D(NativeStandard.ge* allocator, Quadri.Math.LineString3D* pointer, ulong count)
    {
        // Each 3D line string occupies 168 bytes; for example 2 items release 336 bytes.
        DeleteSized((void*)pointer, count * 168ul);
    }

    /// <summary>
    /// Forwards to WideStringEquals, so the comparison rules are those of that function.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsString(NativeStandard.bq* left, char* right)
    {
        bool result = WideStringEquals(left, right);
        return result;
    }

    internal static unsafe NativeStandard.aw* PassThroughAllocatorRef(NativeStandard.aw* argument)
    {
        return argument;
    }

    /// <summary>
    /// Swap pattern: the old pointer is returned, and the slot takes the value from the untyped
    /// source.
    /// </summary>
    internal static unsafe Cyvovo.Beldalio.Core.IO.aj* ExchangePointer(Cyvovo.Beldalio.Core.IO.aj** value, void** newValue)
    {
        Cyvovo.Beldalio.Core.IO.aj* previous = *value;
        *value = (Cyvovo.Beldalio.Core.IO.aj*)*newValue;
        return previous;
    }

    /// <summary>
    /// The three pointer values are read in end, last, first order and passed on in first, last,
    /// end order. The reads have no side effects, so that order does not change the result, and the
    /// allocator is passed through and not stored.
    /// </summary>
    internal static unsafe NativeStandard.ay* ConstructRange(NativeStandard.ay* pair, NativeStandard._One_then_variadic_args_t tag, NativeStandard.aw* allocator, Cyvovo.Beldalio.Core.IO.aj** first, Cyvovo.Beldalio.Core.IO.aj** last, Cyvovo.Beldalio.Core.IO.aj** end)
    {
        PassThroughArg(allocator);
        Cyvovo.Beldalio.Core.IO.aj* endValue = *PassThroughPointerArg(end);
        Cyvovo.Beldalio.Core.IO.aj* lastValue = *PassThroughPointerArg(last);
        Cyvovo.Beldalio.Core.IO.aj* firstValue = *PassThroughPointerArg(first);
        ajg((NativeStandard.ak*)pair, firstValue, lastValue, endValue);
        return pair;
    }

    /// <summary>
    /// Default construction of the same range container, with no pointers supplied.
    /// </summary>
    internal static unsafe NativeStandard.ay* ConstructDefaultRange(NativeStandard.ay* pair, NativeStandard._One_then_variadic_args_t tag, NativeStandard.aw* allocator)
    {
        PassThroughArg(allocator);
        ajg((NativeStandard.ak*)pair);
        return pair;
    }

    /// <summary>
    /// Identity helper for 2D line-string pointers.
    /// </summary>
    internal static unsafe Quadri.Math.LineString2D* PassThroughLineString2D(Quadri.Math.LineString2D* pointer)
    {
        return pointer;
    }

    /// <summary>
    /// Initializes the 2D container in place at the given address and returns that address; the tag
    /// only selects this overload.
    /// </summary>
    internal static unsafe NativeStandard.gf* InitializeLineStrings2D(NativeStandard.gf* pair, NativeStandard._Zero_then_variadic_args_t tag)
    {
        AsLineStringAllocatorRef((NativeStandard.gd*)pair);
        aze((NativeStandard.gh*)pair);
        return pair;
    }

    internal static unsafe Quadri.Math.LineString3D* PassThroughLineString3D(Quadri.Math.LineString3D* pointer)
    {
        return pointer;
    }

    /// <summary>
    /// 3D counterpart of InitializeLineStrings2D; it works in place at the given address and
    /// returns it.
    /// </summary>
    internal static unsafe NativeStandard.gg* InitializeLineStrings3D(NativeStandard.gg* pair, NativeStandard._Zero_then_variadic_args_t tag)
    {
        AsLineString3DAllocatorRef((NativeStandard.ge*)pair);
        azg((NativeStandard.gi*)pair);
        return pair;
    }

    internal static unsafe NativeStandard.ax* PassThroughValue(NativeStandard.ax* argument)
    {
        return argument;
    }

    /// <summary>
    /// Swap pattern for point pointers: it returns the previous value and stores the new one from
    /// the untyped slot.
    /// </summary>
    internal static unsafe Quadri.Math.Point3D* ExchangePoint3D(Quadri.Math.Point3D** value, void** newValue)
    {
        Quadri.Math.Point3D* previous = *value;
        *value = (Quadri.Math.Point3D*)*newValue;
        return previous;
    }

    /// <summary>
    /// Same shape as ConstructRange, for point ranges: it reads end, last and first, and constructs
    /// with them in first, last, end order.
    /// </summary>
    internal static unsafe NativeStandard.az* ConstructPointRange(NativeStandard.az* pair, NativeStandard._One_then_variadic_args_t tag, NativeStandard.ax* allocator, Quadri.Math.Point3D** first, Quadri.Math.Point3D** last, Quadri.Math.Point3D** end)
    {
        PassThroughValueArg(allocator);
        Quadri.Math.Point3D* endValue = *PassThroughPoint3DArg(end);
        Quadri.Math.Point3D* lastValue = *PassThroughPoint3DArg(last);
        Quadri.Math.Point3D* firstValue = *PassThroughPoint3DArg(first);
        azi((NativeStandard.bo*)pair, firstValue, lastValue, endValue);
        return pair;
    }

    /// <summary>
    /// Default point range; the allocator is only passed through.
    /// </summary>
    internal static unsafe NativeStandard.az* ConstructDefaultPoints(NativeStandard.az* pair, NativeStandard._One_then_variadic_args_t tag, NativeStandard.ax* allocator)
    {
        PassThroughValueArg(allocator);
        azi((NativeStandard.bo*)pair);
        return pair;
    }

    /// <summary>
    /// Zero-tag variant that constructs the point container in place without an allocator argument.
    /// </summary>
    internal static unsafe NativeStandard.az* InitializePoints(NativeStandard.az* pair, NativeStandard._Zero_then_variadic_args_t tag)
    {
        PassThroughAllocator((NativeStandard.ax*)pair);
        azi((NativeStandard.bo*)pair);
        return pair;
    }

    internal static unsafe NativeStandard.gd* AsLineStringAllocatorRef(NativeStandard.gd* allocator)
    {
        return allocator;
    }

    internal static unsafe NativeStandard.ge* AsLineString3DAllocatorRef(NativeStandard.ge* allocator)
    {
        return allocator;
    }

    internal static unsafe NativeStandard.aw* PassThroughArg(NativeStandard.aw* argument)
    {
        return argument;
    }

    internal static unsafe Cyvovo.Beldalio.Core.IO.aj** PassThroughPointerArg(Cyvovo.Beldalio.Core.IO.aj** argument)
    {
        return argument;
    }

    internal static unsafe NativeStandard.ax* PassThroughValueArg(NativeStandard.ax* argument)
    {
        return argument;
    }

    internal static unsafe Quadri.Math.Point3D** PassThroughPoint3DArg(Quadri.Math.Point3D** argument)
    {
        return argument;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsBytes(char* left, ulong leftSize, char* right, ulong rightSize)
    {
        // Sizes are compared first, so the content comparison runs only on equal lengths and never
        // reads past the shorter buffer; two zero-length inputs compare equal.
        bool result = leftSize == rightSize && CompareChars(left, right, leftSize) == 0;
        return result;
    }

    /// <summary>
    /// Returns the character buffer of the native string through GetBufferPointer, without copying.
    /// </summary>
    internal static unsafe sbyte* GetNativeString(NativeStandard.ck* text)
    {
        sbyte* result = GetBufferPointer((NativeStandard.cl*)text);
        return result;
    }

    internal static unsafe void @delete(void* pointer, void* place, g.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// The size is ignored; for example, a size of 24 with address p still returns p.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* place, g.__clr_placement_new_t tag)
    {
        // Placement form: no memory is allocated; the given address is returned so construction
        // happens in caller-owned storage, which is why the matching delete does nothing.
        return place;
    }

    /// <summary>
    /// Frees the list nodes from the head up to the sentinel. The wrapper calls this in its finally
    /// block on the LAS class list, including when no class was added.
    /// </summary>
    internal static unsafe void DestroyGxObject(NativeStandard.NativeBlock16H* list)
    {
        ClearHead((NativeStandard.gx*)list);
    }

    /// <summary>
    /// Adds one column definition per call. The wrapper calls it once for each column entry, with
    /// First set to the column index and Second to the ColumnDefinition enum value as an int.
    /// </summary>
    internal static unsafe void AssignRange(NativeStandard.NativeBlock24F* vector, NativeStandard.NativeBlock8Int* value)
    {
        PushColumnDefinition(vector, bcr(value));
    }

    /// <summary>
    /// Releases the column definition vector; the wrapper calls it in its finally block after every
    /// import attempt.
    /// </summary>
    internal static unsafe void ClearVector(NativeStandard.NativeBlock24F* vector)
    {
        FreeColumnDefinitions(vector);
    }

    /// <summary>
    /// Plain negation of IsEqual, so it also compares node pointers only.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqual(NativeStandard.gw* iterator, NativeStandard.gw* right)
    {
        bool result = !IsEqual(iterator, right);
        return result;
    }

    internal static unsafe int* GetSizeField(NativeStandard.gw* iterator)
    {
        // The size value is read as an int at byte offset 28 inside the node the iterator points
        // to, not from the iterator itself.
        int* field = (int*)(*(long*)iterator + 28L);
        return field;
    }

    /// <summary>
    /// Positions the iterator on the node stored in the list head's first 8 bytes and ties it to
    /// that head as its owning list.
    /// </summary>
    internal static unsafe NativeStandard.gw* InitializeIterator(NativeStandard.gx* list, NativeStandard.gw* iterator)
    {
        NativeStandard.ha* head = GetListHead(list);
        InitializeIteratorNode(iterator, (NativeStandard.gz*)*(long*)head, head);
        return iterator;
    }

    /// <summary>
    /// Removes the nodes between the head and the sentinel of the same list.
    /// </summary>
    internal static unsafe void ClearHead(NativeStandard.gx* list)
    {
        NativeStandard.ha* head = GetListHead(list);
        FreeListNodes(head, GetSentinel(list));
    }

    internal static unsafe NativeStandard.gw* InitializeIteratorNode(NativeStandard.gw* iterator, NativeStandard.gz* node, NativeStandard.ha* list)
    {
        InitializeNodeIterator((NativeStandard.hc*)iterator, node, list);
        return iterator;
    }

    internal static unsafe NativeStandard.hb* GetVectorProxy(NativeStandard.NativeBlock24F* vector)
    {
        NativeStandard.hb* proxy = AsVectorBase((NativeStandard.hf*)vector);
        return proxy;
    }

    internal static unsafe void RemoveRange(NativeStandard.NativeBlock24F* vector, NativeStandard.NativeBlock8Int* first, NativeStandard.NativeBlock8Int* last)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqual(NativeStandard.gw* iterator, NativeStandard.gw* right)
    {
        // Iterators are equal when they point at the same node; the owning list is not compared.
        bool result = *(long*)iterator == *(long*)right;
        return result;
    }

    /// <summary>
    /// Advancing is delegated to AdvanceListIterator on the same address.
    /// </summary>
    internal static unsafe NativeStandard.gw* IncrementIterator(NativeStandard.gw* iterator)
    {
        AdvanceListIterator((NativeStandard.hc*)iterator);
        return iterator;
    }

    /// <summary>
    /// The node pointer is written to the first field, the one that IsEqual and GetSizeField read,
    /// before the owning list is recorded through AdoptContainer.
    /// </summary>
    internal static unsafe NativeStandard.hc* InitializeNodeIterator(NativeStandard.hc* iterator, NativeStandard.gz* node, NativeStandard.ha* list)
    {
        *(long*)iterator = (long)node;
        AdoptContainer((NativeStandard._Iterator_base0*)iterator, (void*)list);
        return iterator;
    }

    /// <summary>
    /// The head is obtained from the list's own address through GetSentinelNode.
    /// </summary>
    internal static unsafe NativeStandard.ha* GetListHead(NativeStandard.gx* list)
    {
        NativeStandard.ha* head = GetSentinelNode((NativeStandard.ha*)list);
        return head;
    }

    /// <summary>
    /// Cast only; the sentinel view shares the list's address.
    /// </summary>
    internal static unsafe NativeStandard.hd* GetSentinel(NativeStandard.gx* list)
    {
        NativeStandard.hd* sentinel = AsSentinel((NativeStandard.hg*)list);
        return sentinel;
    }

    internal static unsafe NativeStandard.hb* AsVectorBase(NativeStandard.hf* vector)
    {
        NativeStandard.hb* result = (NativeStandard.hb*)vector;
        return result;
    }

    /// <summary>
    /// Passes the range together with the vector's allocator view from GetVectorProxy.
    /// </summary>
    internal static unsafe void DeallocateRange(NativeStandard.NativeBlock24F* vector, NativeStandard.NativeBlock8Int* first, NativeStandard.NativeBlock8Int* last)
    {
        bda(first, last, GetVectorProxy(vector));
    }

    internal static unsafe void DeallocateBuffer(NativeStandard.hb* allocator, NativeStandard.NativeBlock8Int* pointer, ulong count)
    {
        // Elements are 8 bytes each; for example a capacity of 5 releases 40 bytes.
        DeleteSized((void*)pointer, count * 8ul);
    }

    internal static unsafe NativeStandard.hd* AsSentinel(NativeStandard.hg* list)
    {
        NativeStandard.hd* result = (NativeStandard.hd*)list;
        return result;
    }

    #endregion

    #region Feature set pointers

    /// <summary>
    /// Converts the managed set's FeatureSetPtr into a typed native pointer; this conversion takes
    /// no ownership and does not affect the object's lifetime.
    /// </summary>
    internal static unsafe nvdb.FeatureSet* GetFeatureSetPointer(Cyvovo.Beldalio.Core.QuadriFeatureSet features)
    {
        nvdb.FeatureSet* pointer = ToFeatureSetPointer(features.FeatureSetPtr);
        return pointer;
    }

    /// <summary>
    /// Same conversion for the type set, based on its FeatureTypeSetPtr.
    /// </summary>
    internal static unsafe nvdb.FeatureTypeSet* GetFeatureTypeSetPointer(Cyvovo.Beldalio.Core.QuadriFeatureTypeSet featureTypes)
    {
        nvdb.FeatureTypeSet* pointer = ToFeatureTypeSetPointer(featureTypes.FeatureTypeSetPtr);
        return pointer;
    }

    /// <summary>
    /// Reinterprets the address only, so IntPtr.Zero becomes a null pointer.
    /// </summary>
    internal static unsafe nvdb.FeatureSet* ToFeatureSetPointer(IntPtr pointer)
    {
        nvdb.FeatureSet* result = (nvdb.FeatureSet*)pointer.ToPointer();
        return result;
    }

    #endregion

    #region Managed handles

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeGcHandle(gt* holder)
    {
        // The holder stores the GCHandle as a 64-bit integer; it is freed and then zeroed so a
        // second free attempt cannot find a live handle value.
        GCHandle handle = (GCHandle)new IntPtr(*(long*)holder);
        handle.Free();
        *(long*)holder = 0L;
    }

    /// <summary>
    /// GCHandle.Alloc without a type argument creates a Normal handle, which keeps the target
    /// reachable but does not pin it.
    /// </summary>
    internal static unsafe gt* AllocateGcHandle(gt* holder, Cyvovo.Beldalio.Core.QuadriFeatureTypeSet target)
    {
        // The handle keeps the managed object alive and reachable from native code until
        // FreeGcHandle is called; each allocation needs exactly one matching free.
        IntPtr handle = (IntPtr)GCHandle.Alloc((object)target);
        *(long*)holder = handle.ToInt64();
        return holder;
    }

    /// <summary>
    /// Same free-then-zero sequence for the feature-set holder. Converting a zero value back to a
    /// GCHandle throws InvalidOperationException, so a holder that has already been freed cannot be
    /// freed again without an error.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeGcHandle(gu* holder)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)holder);
        handle.Free();
        *(long*)holder = 0L;
    }

    /// <summary>
    /// Normal handle to the feature set, stored as a 64-bit integer in the holder's first 8 bytes.
    /// </summary>
    internal static unsafe gu* AllocateGcHandle(gu* holder, Cyvovo.Beldalio.Core.QuadriFeatureSet target)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc((object)target);
        *(long*)holder = handle.ToInt64();
        return holder;
    }

    [SecuritySafeCritical]
    internal static unsafe Cyvovo.Core.UI.Progress.IProgressItem GetProgressItem(gr* holder)
    {
        // The conversion throws InvalidOperationException if the holder still contains zero.
        GCHandle handle = (GCHandle)new IntPtr(*(long*)holder);
        // The holder must contain a live handle; the stored object is cast back to the progress
        // interface it was allocated with.
        Cyvovo.Core.UI.Progress.IProgressItem progressItem = (Cyvovo.Core.UI.Progress.IProgressItem)handle.Target;
        return progressItem;
    }

    /// <summary>
    /// Frees the progress handle and zeros the holder, as the other Free methods do.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeProgressItemHandle(gr* holder)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)holder);
        handle.Free();
        *(long*)holder = 0L;
    }

    internal static unsafe gr* CopyProgressHandle(gr* holder, gr* source)
    {
        // The source handle is only read; it stays allocated and owned by its own holder.
        GCHandle sourceHandle = (GCHandle)new IntPtr(*(long*)source);
        // A copy allocates a new handle to the same target rather than sharing the source handle,
        // so each holder frees its own handle independently.
        IntPtr handle = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(long*)holder = handle.ToInt64();
        return holder;
    }

    /// <summary>
    /// The wrapper's SetProgressItem calls this on storage it obtained from Allocate with the
    /// holder's size. It then passes the same address to the importer as its native progress item.
    /// </summary>
    internal static unsafe gr* AllocateProgressHandle(gr* holder, Cyvovo.Core.UI.Progress.IProgressItem target)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc((object)target);
        *(long*)holder = handle.ToInt64();
        return holder;
    }

    /// <summary>
    /// The cast throws InvalidCastException if the handle's target is not an ILog.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe log4net.ILog GetLogger(gq* holder)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)holder);
        log4net.ILog logger = (log4net.ILog)handle.Target;
        return logger;
    }

    /// <summary>
    /// Frees the logger handle and zeros the holder so that no live handle value remains in it.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeLoggerHandle(gq* holder)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)holder);
        handle.Free();
        *(long*)holder = 0L;
    }

    internal static unsafe gq* CopyLoggerHandle(gq* holder, gq* source)
    {
        GCHandle sourceHandle = (GCHandle)new IntPtr(*(long*)source);
        // As with progress handles, a copy owns a separate handle to the same logger and must be
        // freed on its own.
        IntPtr handle = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(long*)holder = handle.ToInt64();
        return holder;
    }

    /// <summary>
    /// The wrapper's constructor calls this with the log4net logger for its own type, then gives
    /// the same storage to the importer through SetNativeLog.
    /// </summary>
    internal static unsafe gq* AllocateLoggerHandle(gq* holder, log4net.ILog target)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc((object)target);
        *(long*)holder = handle.ToInt64();
        return holder;
    }

    #endregion

    #region Marshalling buffer

    internal static unsafe sbyte* DetachBuffer(msclr.interop.details.gy* buffer)
    {
        // Detaching hands the buffer to the caller and zeros the field, so a later FreeBuffer on
        // this holder releases nothing owned by the caller.
        sbyte* data = *(sbyte**)buffer;
        *(long*)buffer = 0L;
        return data;
    }

    /// <summary>
    /// Reads the pointer without changing ownership, unlike DetachBuffer.
    /// </summary>
    internal static unsafe sbyte* GetBuffer(msclr.interop.details.gy* buffer)
    {
        sbyte* data = *(sbyte**)buffer;
        return data;
    }

    /// <summary>
    /// The field is left as it is. After DetachBuffer it already holds zero, so the value passed to
    /// FreeMemory is then a zero pointer.
    /// </summary>
    internal static unsafe void FreeBuffer(msclr.interop.details.gy* buffer)
    {
        FreeMemory((void*)*(long*)buffer);
    }

    internal static unsafe msclr.interop.details.gy* AllocateBuffer(msclr.interop.details.gy* buffer, ulong size)
    {
        // The holder stores the raw pointer in its first 8 bytes; GetBuffer and DetachBuffer read
        // the same field.
        sbyte* data = (sbyte*)AllocateBuffer(size);
        *(long*)buffer = (long)data;
        return buffer;
    }

    #endregion
}
