using log4net;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Cyvovo.Core.IO.Quadri.ConversionFileHandler;
using Cyvovo.Core.UnitTransformation;

namespace Cyvovo.Beldalio.Core.IO.FeatureConverter
{
  /// <summary>
  /// Loads conversion rules and constructs a Feature2Feature table based on source feature type ID.
  /// </summary>
  internal partial class IndexBySourceFeatureTypeIdLoader : ILoaderPlugin
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="IndexBySourceFeatureTypeIdLoader"/> class.
    /// </summary>
    public IndexBySourceFeatureTypeIdLoader() {
      // The logger is named after the runtime type, so derived loaders log under their own name.
      this.m_log = LogManager.GetLogger(this.GetType());
    }

    /// <summary>
    /// Loads the default feature table.
    /// </summary>
    /// <param name="pF2Ftable">The p F2 ftable.</param>
    /// <param name="pCreator">The p creator.</param>
    /// <param name="file">The file.</param>
    protected unsafe void loadDefaultFeatureTable(
      Feature2FeastureTableByFeatureTypeId* pF2Ftable,
      ConverterCreator pCreator,
      ConversionFile file)
    {
      // This mirrors ConverterCreator.loadDefaultFeatureTable for the table indexed by feature
      // type id, which is cast to its base table for Insert.
      if(file.HasDefaultFeatureConversion) {
        Cyvovo.Core.IO.Quadri.ConversionFileHandler.DefaultFeatureConversion fileEntry = file.DefaultFeatureConversion;
        DefaultFeatureConversion* pConverEntry = DefaultFeatureConversion.Create((ConversionTable*)pF2Ftable);
        ((ConversionTableEntry*)pConverEntry)->ForFeatureTypeID = -1;
        pConverEntry->FeatureTypeId = fileEntry.FeatureTypeId;
        pConverEntry->KeepAttributes = fileEntry.KeepAttributes;
        ((Feature2FeatureTable*)pF2Ftable)->Insert((FeatureConvertEntry*)pConverEntry);
      }
      // Keeps this loader reachable until the native table calls above have finished.
      System.GC.KeepAlive(this);
    }

    protected ILog m_log;
  }

  /// <summary>
  /// Helper class used by the feature converter to show progress during long operations.
  /// </summary>
  internal class CovertProgress : IDisposable
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CovertProgress"/> class.
    /// </summary>
    /// <param name="max">The max.</param>
    public CovertProgress(int max) {
      // Without a ProgressManager the item stays null, and every later call on this object does
      // nothing.
      Cyvovo.Core.UI.Progress.Obsolete.ProgressManager progressManager = Cyvovo.Core.UI.Progress.Obsolete.ProgressManager.Instance();
      if(null != progressManager) {
        this.m_max = max;
        this.m_progressItem = progressManager.CreateProgressItem();
        this.m_progressItem.Done = false;
        this.m_progressItem.StepSize = 1;
        this.m_progressItem.Name = Resources.FeatureConvertProcess;
        this.m_progressItem.Minimum = 0;
        this.m_reportInterval = 1;
        // The bar runs from 0 to 100 percent regardless of max. Each reported step advances it by
        // StepSize 1.
        this.m_progressItem.Maximum = 100;
        // Starting at -1 ensures the first call, even at 0 percent, is reported.
        this.m_prevpercentage = -1;
        progressManager.OpenView(Cyvovo.Core.UI.Progress.Obsolete.ProgressDialogType.PROGRESS_MODAL_DIALOG_BAR);
      } else {
        this.m_progressItem = null;
      }
    }

    /// <summary>
    /// Releases all resources used by this <see cref="CovertProgress"/>.
    /// </summary>
    private void closeProgress() {
      // This acts only while the item exists. After complete has run, Dispose does not close the
      // view a second time.
      Cyvovo.Core.UI.Progress.Obsolete.IProgressItem progressItem = this.m_progressItem;
      if(progressItem != null) {
        Cyvovo.Core.UI.Progress.Obsolete.IProgressItem item = progressItem;
        item.Done = true;
        Cyvovo.Core.UI.Progress.Obsolete.ProgressManager.Instance().CloseView();
        this.m_progressItem = null;
      }
    }

    /// <summary>
    /// Shows the progress.
    /// </summary>
    /// <param name="step">The step.</param>
    public void showProgress(int step) {
      if(null != this.m_progressItem) {
        int percentage = 0;
        int max = this.m_max;
        // Integer percentage, e.g. step 37 of max 200 gives 3700 / 200 = 18. max must be non-zero.
        // step * 100 overflows int for steps above 21,474,836.
        percentage = step * 100 / max;
        // Only a change in percentage is reported. With max 200, steps 0 and 1 both give 0, so
        // only step 0 shows, and the dialog gets at most about 100 messages.
        if(this.m_prevpercentage != percentage && percentage % this.m_reportInterval == 0) {
          String log = String.Format(Resources.ConvertingFeature, percentage, step, max);
          this.m_progressItem.PerformStep(log);
        }
        // Updated even when nothing was reported, so an unchanged percentage is never repeated.
        this.m_prevpercentage = percentage;
      }
    }

    /// <summary>
    /// Completes this instance.
    /// </summary>
    public void complete() {
      // The item is set to null at the end, so a later Dispose skips closeProgress.
      Cyvovo.Core.UI.Progress.Obsolete.IProgressItem progressItem = this.m_progressItem;
      if(progressItem != null) {
        Cyvovo.Core.UI.Progress.Obsolete.IProgressItem item = progressItem;
        item.PerformStep(Resources.ConvertionCompleted);
        this.m_progressItem.Done = true;
        Cyvovo.Core.UI.Progress.Obsolete.ProgressManager progressManager = Cyvovo.Core.UI.Progress.Obsolete.ProgressManager.Instance();
        if(null != progressManager) {
          progressManager.CloseView();
        }
        this.m_progressItem = null;
      }
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)] bool disposing) {
      if(disposing) {
        this.closeProgress();
      } else {
        this.closeProgress();
      }
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose() {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected Cyvovo.Core.UI.Progress.Obsolete.IProgressItem m_progressItem;

    protected int m_reportInterval;

    protected int m_prevpercentage;

    protected int m_max;
  }

  /// <summary>
  /// Helper class used by the feature converter to show progress during long operations.
  /// </summary>
  internal class DeleteProgress : IDisposable
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DeleteProgress"/> class.
    /// </summary>
    /// <param name="max">The max.</param>
    public DeleteProgress(int max) {
      Cyvovo.Core.UI.Progress.Obsolete.ProgressManager progressManager = Cyvovo.Core.UI.Progress.Obsolete.ProgressManager.Instance();
      if(null != progressManager) {
        this.m_max = max;
        // The view is opened before the progress item is created, the reverse of the order in
        // CovertProgress.
        Cyvovo.Core.UI.Progress.Obsolete.ProgressManager.Instance().OpenView(Cyvovo.Core.UI.Progress.Obsolete.ProgressDialogType.PROGRESS_MODAL_DIALOG_BAR);
        this.m_progressItem = Cyvovo.Core.UI.Progress.Obsolete.ProgressManager.Instance().CreateProgressItem();
        this.m_progressItem.Done = false;
        this.m_progressItem.StepSize = 1;
        this.m_progressItem.Name = "Feature Convert Process";
        this.m_progressItem.Minimum = 0;
        this.m_reportInterval = 1;
        this.m_progressItem.Maximum = 100;
        this.m_prevpercentage = -1;
      } else {
        this.m_progressItem = null;
      }
    }

    /// <summary>
    /// Releases all resources used by this <see cref="DeleteProgress"/>.
    /// </summary>
    private void closeProgress() {
      Cyvovo.Core.UI.Progress.Obsolete.IProgressItem progressItem = this.m_progressItem;
      if(progressItem != null) {
        Cyvovo.Core.UI.Progress.Obsolete.IProgressItem item = progressItem;
        item.Done = true;
        Cyvovo.Core.UI.Progress.Obsolete.ProgressManager.Instance().CloseView();
        this.m_progressItem = null;
      }
    }

    /// <summary>
    /// Shows the progress.
    /// </summary>
    /// <param name="step">The step.</param>
    public void showProgress(int step) {
      if(null != this.m_progressItem) {
        int percentage = 0;
        int max = this.m_max;
        // Same integer arithmetic as CovertProgress: max must be non-zero, and step * 100 must fit
        // in an int.
        percentage = step * 100 / max;
        if(this.m_prevpercentage != percentage && percentage % this.m_reportInterval == 0) {
          String log = String.Format(Resources.DeletingFeature, percentage, step, max);
          this.m_progressItem.PerformStep(log);
        }
        this.m_prevpercentage = percentage;
      }
    }

    /// <summary>
    /// Completes this instance.
    /// </summary>
    public void complete() {
      // The item is set to null here as well, so Dispose after complete does nothing.
      Cyvovo.Core.UI.Progress.Obsolete.IProgressItem progressItem = this.m_progressItem;
      if(progressItem != null) {
        Cyvovo.Core.UI.Progress.Obsolete.IProgressItem item = progressItem;
        item.PerformStep(Resources.DeletionCompleted);
        this.m_progressItem.Done = true;
        Cyvovo.Core.UI.Progress.Obsolete.ProgressManager.Instance().CloseView();
        this.m_progressItem = null;
      }
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)] bool disposing) {
      if(disposing) {
        this.closeProgress();
      } else {
        this.closeProgress();
      }
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose() {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected Cyvovo.Core.UI.Progress.Obsolete.IProgressItem m_progressItem;

    protected int m_reportInterval;

    protected int m_prevpercentage;

    protected int m_max;
  }
}
