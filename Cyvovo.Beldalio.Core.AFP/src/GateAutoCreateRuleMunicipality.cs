namespace Cyvovo.Beldalio.Core.AFP
{
	public partial class GateAutoCreateRule
	{
		/// <summary>
		/// The municipality number of the link part: that of its ref link's curves (0 when none
		/// is set).
		/// </summary>
		private static int GetMunicipality(QuadriRefLinkPart rlp)
		{
			return FeatureUtils.GetMunicipality(rlp.RefLink);
		}
	}
}
