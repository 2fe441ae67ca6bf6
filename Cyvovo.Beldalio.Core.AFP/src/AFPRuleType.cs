/*
 * Kinds of AFP rule, stored as uint, with Unknown at zero.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public enum AFPRuleType : uint
    {
        Unknown = 0,
        CreateFeatures = 1,
        MergeFromFile = 2,
        Validation = 3,
        UpdateFeatures = 4
    }
}
