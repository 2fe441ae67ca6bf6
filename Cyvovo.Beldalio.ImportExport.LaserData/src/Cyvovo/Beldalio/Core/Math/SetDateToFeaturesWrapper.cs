using System;

namespace Cyvovo.Beldalio.Core.Math
{
	/// <summary>
	/// Gives the features read the day they are valid from and, when the user set one, the day
	/// they are valid to (otherwise none).
	/// </summary>
	public static class SetDateToFeaturesWrapper
	{
		public static void SetDate(QuadriFeatureSet features, DateTime startDate, DateTime endDate, bool isEndDateSet)
		{
			if (features == null)
				return;
			for (int i = 0; i < features.Count; i++)
			{
				QuadriFeatureItem feature = features.GetItem(i);
				feature.StartDate = startDate.Date;
				feature.EndDate = isEndDateSet ? endDate.Date : (DateTime?)null;
			}
		}
	}
}
