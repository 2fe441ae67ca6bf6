/*
 * Describes one match condition: a 1-based file column whose value becomes part of the lookup key
 * for features, with AND and Equal as the default operators and -1 meaning unset.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPMergeFromFileCondition
    {
        public int AttributeTypeId { get; set; } = -1;

        public int AssosiateAttributeTypeId { get; set; } = -1;

        public AFPMergeFromFileBooleanOperator Operator { get; set; } = AFPMergeFromFileBooleanOperator.AND;

        public AFPMergeFromFileRelationOperator RelationOperator { get; set; } = AFPMergeFromFileRelationOperator.Equal;

        public int FileColumn { get; set; } = -1;

        public AFPMergeFromFileCondition()
        {

        }
    }
}
