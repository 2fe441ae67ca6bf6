/*
 * Turns a read request into a feature set. OnRead reads features from Model with the given
 * ReadOptions, applies any requested elevation changes, then stamps the phase and start and end
 * dates from the same options onto them. If reading returns null or the elevation change fails,
 * OnRead returns null and skips the stamping. The options' progress item is kept so ProgressItem
 * exposes it once a read starts.
 */
using System;
using System.Runtime.InteropServices;
using log4net;

using Cyvovo.Core.IO;
using Cyvovo.Core.Model;
using Cyvovo.Core.UI.Progress;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.Math;
using Cyvovo.Beldalio.ImExBeldalio;
using Cyvovo.Beldalio.Tools;

namespace Cyvovo.Beldalio.ImportExport.LaserData
{
	public partial class Reader : ImExBeldalioFormatReaderBase, IDisposable
	{
		private IProgressItem m_ProgressItem;

		public Reader()
		{
		}

		private void DisposeManaged()
		{
		}

		public ILog Log
		{
			get
			{
				return LogManager.GetLogger(this.GetType());
			}
		}

		public override IObjectSet OnRead(ImExFormatAdapterOptionsBase imExOptions)
		{
			 // Stored before reading so ProgressItem reports this request's progress item.
			 m_ProgressItem = imExOptions.ProgressItem;
			  ReadOptions readOptions = imExOptions as ReadOptions;

            var feature = Read(Model, readOptions);

            if (feature == null)
            {
                return null;
            }

            // Elevations change only when an offset, the depth-only flag or undefined-elevation
            // values are set; otherwise coordinates stay as read.
            if (readOptions.ElevationDelta != 0.0 || readOptions.HasDepthsOnly || readOptions.UndefinedElevation.Count > 0)
            {
                var model = Model;

                var readOptionsBase = imExOptions as Tools.ReadOptionsBase;
                if (readOptionsBase.ElevationDelta != 0.0
                    || readOptionsBase.HasDepthsOnly
                    || readOptionsBase.UndefinedElevation.Count > 0)
                {
                    var elevationDelta           = readOptionsBase.ElevationDelta;
                    var elevationHasDepthsOnly   = readOptionsBase.HasDepthsOnly ? (byte) 1 : (byte) 0;

                    var elevationArg             = readOptionsBase.UndefinedElevation;
                    var elevationProgressItem    = readOptionsBase.ProgressItem;
                    // A false result aborts the read with null, so no phase or dates are set.
                    if (!ZAxisModficationWrapper.ChangeCoordinatesAccordingToUserSpecifications(feature, elevationDelta,
                        elevationHasDepthsOnly == 1, elevationProgressItem, elevationArg))
                    {
                        return null;
                    }
                }

            }

            var logMessage = readOptions.Phase;
            SetPhaseToFeaturesWrapper.SetPhase(feature, logMessage);
            var  endDate   = readOptions.EndDate;
            var  startDate = readOptions.StartDate;
            var  isEndDateSet = readOptions.IsEndDateSet ? (byte) 1 : (byte) 0;


            // The flag tells SetDate whether the end date applies.
            SetDateToFeaturesWrapper.SetDate(feature, startDate, endDate, isEndDateSet == 1);
            // Keeps feature and readOptions reachable until after the wrapper calls.
            GC.KeepAlive(feature);
            GC.KeepAlive(readOptions);
			return feature;
		}

        public IProgressItem ProgressItem
        {
			get
				{
					return m_ProgressItem;
				}
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
			if (disposing)
				{
					DisposeManaged();
				}
        }

        /// <summary>
        /// Suppressing finalization after managed cleanup keeps a finalizer from repeating it.
        /// </summary>
        public sealed override void Dispose()
        {
			this.Dispose(true);
			GC.SuppressFinalize(this);
        }
	}
}
