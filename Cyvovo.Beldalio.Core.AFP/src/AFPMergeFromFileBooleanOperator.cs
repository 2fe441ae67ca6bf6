/*
 * Boolean operators AND and OR for merge-from-file logic, numbered from 1.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public enum AFPMergeFromFileBooleanOperator
    {
        AND = 1,
        OR = 2
    }
}
