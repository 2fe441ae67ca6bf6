namespace Cyvovo.Beldalio.Core.AFP
{
    internal partial class AFPCreareFeatureFromDesignCurveRuleRunner
    {
        /// <summary>
        /// Creates features from the curves of every ref link the alignment feature lies on,
        /// placed through the alignment's own locationals.
        /// </summary>
        private void FindCurveInAlignment(QuadriFeatureSet featureSet, QuadriFeatureItem alignment, ref int featureCount)
        {
            QuadriNetElementSet netElements = alignment.GetConnectedNetElements();
            for (int i = 0; i < netElements.Count; i++)
            {
                QuadriRefLink refLink = netElements.GetItem(i) as QuadriRefLink;
                if (refLink != null)
                {
                    CreateFeatureFromCurve(featureSet, refLink.Curves, alignment.LocationalAttributes, ref featureCount);
                }
            }
        }
    }
}
