namespace Cyvovo.Beldalio.Core.Math
{
	/// <summary>
	/// Gives the features read the phase the user chose; without one they keep theirs.
	/// </summary>
	public static class SetPhaseToFeaturesWrapper
	{
		public static void SetPhase(QuadriFeatureSet features, string phase)
		{
			if (features == null || string.IsNullOrEmpty(phase))
				return;
			for (int i = 0; i < features.Count; i++)
				features.GetItem(i).Phase = phase;
		}
	}
}
