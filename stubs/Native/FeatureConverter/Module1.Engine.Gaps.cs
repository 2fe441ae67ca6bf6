// Stand-in for the conversion engine's value resolution (the C++ half of the feature converter):
// the full form of ResolveExpressionValue that Module1's short form hands on to. Converting
// feature values is not reached by any job, so it stops with NotSupportedException.
using System;
using nvdb;
using Cyvovo.Beldalio.Core.IO.FeatureConverter;

internal partial class Module1
{
    internal static unsafe Value* ResolveExpressionValue(Combinator* combinator, ConversionEntity* ent, AttributeSet* srcAttr, EqAttributeTypeIdWithValueExp* navigatedSrcAttr, std.cx* mappedValue, bool isNameValue, void* navigatedValue, std.cx* format)
    {
        throw new NotSupportedException("ResolveExpressionValue");
    }
}
