/*
 * Rules run against a model from a start date over a network-element query.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public interface IAFPNetworkRuleBase
    {
        bool Run(QuadriModel model, System.DateTime startDate, QuadriNetElementQuery query);
    }
}
