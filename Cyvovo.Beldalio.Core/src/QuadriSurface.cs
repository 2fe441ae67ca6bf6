using nvdb;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Cyvovo.Core;
using Cyvovo.Core.Exceptions;
using Cyvovo.Core.Math;
using Cyvovo.Core.Selection;
using Cyvovo.Core.UI.Progress;
using Cyvovo.Core.UnitTransformation;

namespace Cyvovo.Beldalio.Core
{
	/// <summary>
	/// This class defines a surface in a triangle mesh.
	/// </summary>
	public class QuadriSurface : QuadriBase
	{
		#region Variables

		/// <summary>
		/// The parent surface set
		/// </summary>
		private QuadriSurfaceSet m_SurfaceSet;

		/// <summary>
		/// The list of all curves in a boundary definition on the surface
		/// </summary>
		private QuadriCurveSet m_Curves;

		/// <summary>
		/// The curvetype list
		/// </summary>
		private QuadriCurveTypeSet m_CurveTypes;

		/// <summary>
		/// The list of all spatialprimitives in a boundary definitoin on the surface
		/// </summary>
		private QuadriSpatialPrimitiveSet m_SpatialPrimitives;

		/// <summary>
		/// The index of this surface in the set of surfaces of the parent surfaceset
		/// </summary>
		private int m_IndexInSet = Int32.MinValue;

		#endregion Variables

		#region Properties

		/// <summary>
		/// Calls IsDisposed and ignores its result.
		/// </summary>
		private void VerifyNotDisposed()
		{
			IsDisposed();
		}
		#endregion Properties

		#region Public methods

		/// <summary>
		/// Converts a Quadri SurfaceBoundaryType to the corresponding native SurfaceBoundaryType.
		/// </summary>
		/// <param name="boundaryType"> The Quadri surface boundary type.</param>
		/// <returns>The corresponding native surface boundary type.</returns>
		public static SurfaceBoundaryType GetNativeBoundaryType(QuadriSurfaceBoundaryType boundaryType)
		{
			if (boundaryType == QuadriSurfaceBoundaryType.NONE_T) {
				return SurfaceBoundaryType.NONE_T;
			}
			if (boundaryType == QuadriSurfaceBoundaryType.BOUNDARYCURVE_T) {
				return SurfaceBoundaryType.BOUNDARYCURVE_T;
			}
			// The native engine names this kind an inner point cloud, so the names differ here.
			if (boundaryType == QuadriSurfaceBoundaryType.POINTCLOUD_T) {
				return SurfaceBoundaryType.INNERPOINTCLOUD_T;
			}
			if (boundaryType == QuadriSurfaceBoundaryType.SPATIALPRIMITIVE_T) {
				return SurfaceBoundaryType.SPATIALPRIMITIVE_T;
			}
			// Any kind not matched above, including a combined curve and spatial primitive
			// boundary, maps to the combined native kind.
			return SurfaceBoundaryType.CURVEANDSPATIALPRIMITIVE_T;
		}
		#endregion Public methods

		#region Public protected methods
		/// <summary>
		/// The attribute lets corrupted-state exceptions raised in this method, such as access
		/// violations from native cleanup, reach the try/finally here instead of tearing down the
		/// process unseen.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing) {
				// Verify if the object has been already disposed
				try {
					VerifyNotDisposed();
				} finally {
					// Runs in the finally so the base class releases its resources even when the
					// disposed check throws.
					base.Dispose(true);
				}
			} else {
				// Finalizer path: only the base release runs, and this class's managed fields are
				// not touched.
				base.Dispose(false);
			}
		}
		#endregion Public protected methods
	}
}
