/*
 * Provides small helpers for the feature converter. Several geometry-set factories and a
 * shape-attribute visitor return fixed results. Paired initializers store the square root of two
 * and its reciprocal in static fields. Two decoders turn packed yyyymmdd and hhmmss integers into
 * DateTime values, and a third combines them. A dispatcher routes string-to-value conversion by a
 * numeric type code, and hooks forward before- and after-batch events to plugins. The only shared
 * state is the Sqrt2Scale and InvSqrt2Scale fields, where each reciprocal initializer must run
 * after its matching square-root initializer.
 */
using System;
using log4net;
using nvdb;
using Cyvovo.Core.Plugins;
using Cyvovo.Beldalio.Core.IO.FeatureConverter;

internal partial class Module1
{
	/// <summary>
	/// Each CreateNull factory in this group returns null whatever wrapper and pool it receives, so
	/// callers must handle a null set.
	/// </summary>
	internal static unsafe MultiPointSet* CreateNullMultiPointSet(CompositeWrapper* wrapper, ObjectPool* localPool)
	{
		return null;
	}

	internal static unsafe MultiCurveSet* CreateNullMultiCurveSet(CompositeWrapper* wrapper, ObjectPool* localPool)
	{
		return null;
	}

	internal static unsafe MultiSurfaceSet* CreateNullMultiSurfaceSet(CompositeWrapper* wrapper, ObjectPool* localPool)
	{
		return null;
	}

	internal static unsafe DesignPointSet* CreateNullDesignPointSet(CompositeWrapper* wrapper, ObjectPool* localPool)
	{
		return null;
	}

	internal static unsafe DesignCurve* CreateNullDesignCurve(CompositeWrapper* wrapper, ObjectPool* localPool)
	{
		return null;
	}

	internal static unsafe CompositeSet* CreateNullCompositeSet(CompositeWrapper* wrapper, ObjectPool* localPool)
	{
		return null;
	}

	internal static unsafe PointSet* CreateNullPointSet(CompositeWrapper* wrapper, ObjectPool* objectPool)
	{
		return null;
	}

	internal static void InitSqrt2Scale1()
	{
		Sqrt2Scale1 = Math.Sqrt(2.0);
	}

	/// <summary>
	/// Reads Sqrt2Scale1, so it must run after InitSqrt2Scale1; the same pairing holds for every
	/// later scale number.
	/// </summary>
	internal static void InitInvSqrt2Scale1()
	{
		InvSqrt2Scale1 = 1.0 / Sqrt2Scale1;
	}

	internal static void InitSqrt2Scale2()
	{
		Sqrt2Scale2 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Scale2()
	{
		InvSqrt2Scale2 = 1.0 / Sqrt2Scale2;
	}

	internal static void InitSqrt2Scale3()
	{
		Sqrt2Scale3 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Scale3()
	{
		InvSqrt2Scale3 = 1.0 / Sqrt2Scale3;
	}

	internal static void InitSqrt2Scale4()
	{
		Sqrt2Scale4 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Scale4()
	{
		InvSqrt2Scale4 = 1.0 / Sqrt2Scale4;
	}

	/// <summary>
	/// Splits the integer by decimal division: the year is everything above the last four digits,
	/// the month the next two and the day the last two. Out-of-range parts make the DateTime
	/// constructor throw ArgumentOutOfRangeException.
	/// </summary>
	internal static DateTime ParseDateYyyymmdd(int val)
	{
		int year = val / 10000;
		int monthDay = val - year * 10000;
		int month = monthDay / 100;
		return new DateTime(year, month, monthDay - month * 100);
	}

	/// <summary>
	/// Same split for hhmmss, so 143005 gives hour 14, minute 30 and second 5, on 1 January of year
	/// 1.
	/// </summary>
	internal static DateTime ParseTimeOfDayHhmmss(int val)
	{
		int hour = val / 10000;
		int minuteSecond = val - hour * 10000;
		int minute = minuteSecond / 100;
		return new DateTime(1, 1, 1, hour, minute, minuteSecond - minute * 100);
	}

	/// <summary>
	/// Combines both decodings into one DateTime, with d as yyyymmdd and t as hhmmss. Invalid parts
	/// throw, just as in the single-part parsers.
	/// </summary>
	internal static DateTime ParseDateTimePair(int d, int t)
	{
		int year = d / 10000;
		int monthDay = d - year * 10000;
		int hour = t / 10000;
		int minuteSecond = t - hour * 10000;
		int minute = minuteSecond / 100;
		int month = monthDay / 100;
		return new DateTime(year, month, monthDay - month * 100, hour, minute, minuteSecond - minute * 100);
	}

	/// <summary>
	/// Picks one converter per code, and only code 11 also receives memberType. Codes without a
	/// case, such as 9, 10 or 13, fall through to null.
	/// </summary>
	internal static unsafe Value* ConvertStringToValue(ValueConverter* converter, sbyte* strValue, int valType, sbyte* format, int memberType)
	{
		switch (valType)
		{
		case 1:
			return rxw(converter, strValue, format);
		case 2:
			return rxx(converter, strValue, format);
		case 3:
			return rxs(converter, strValue, format);
		case 4:
			return rxy(converter, strValue, format);
		case 5:
			return ryb(converter, strValue, format);
		case 6:
			return rxt(converter, strValue, format);
		case 7:
			return (Value*)rxu(converter, strValue, format);
		case 8:
			return rxv(converter, strValue, format);
		case 11:
			return (Value*)rzk(converter, strValue, format, memberType);
		case 12:
			return (Value*)rzi(converter, strValue, format);
		case 14:
			return (Value*)rxz(converter, strValue, format);
		case 15:
			return (Value*)rya(converter, strValue, format);
		}
		return null;
	}

	/// <summary>
	/// Returns false for every input without reading any argument.
	/// </summary>
	internal static unsafe bool VisitShapeAttribute(FeatureVisitor* visitor, ShapeAttributeValue* shapValue, int type, void* data)
	{
		return false;
	}

	internal static void InitSqrt2Scale5()
	{
		Sqrt2Scale5 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Scale5()
	{
		InvSqrt2Scale5 = 1.0 / Sqrt2Scale5;
	}

	internal static void InitSqrt2Scale6()
	{
		Sqrt2Scale6 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Scale6()
	{
		InvSqrt2Scale6 = 1.0 / Sqrt2Scale6;
	}

	internal static void InitSqrt2Scale7()
	{
		Sqrt2Scale7 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Scale7()
	{
		InvSqrt2Scale7 = 1.0 / Sqrt2Scale7;
	}

	internal static void InitSqrt2Scale8()
	{
		Sqrt2Scale8 = Math.Sqrt(2.0);
	}

	internal static void InitInvSqrt2Scale8()
	{
		InvSqrt2Scale8 = 1.0 / Sqrt2Scale8;
	}

	/// <summary>
	/// Resolves both projects once, then calls each plugin in the manager's collection that
	/// implements the event handler interface. An exception from one handler is logged by its
	/// message and the loop continues, so later plugins still run. The result is true either way.
	/// </summary>
	internal static unsafe bool NotifyBeforeBatchConvert(PluginEventDispatcher* dispatcher, Feature2FeatureTable* table, FeatureSet* srcFeatureSet, FeatureSet* destFeatureSet)
	{
		Project* srcProject = GetSourceProject((ConversionTable*)table);
		Project* desProject = GetDestinationProject((ConversionTable*)table);
		foreach (IPlugin plugin in FeatureConverterPluginManager.Instance.Plugins.Values)
		{
			IFeatureConverterPluginEventHandler handler = plugin as IFeatureConverterPluginEventHandler;
			if (null != handler)
			{
				try
				{
					handler.onBeforeBatchConvert(srcProject, srcFeatureSet, desProject, destFeatureSet);
				}
				catch (Exception ex)
				{
					ILog log = Logger.Log(typeof(PluginEventDispatcher));
					string message = ex.Message;
					log.Error(message);
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Mirrors NotifyBeforeBatchConvert but calls onAfterBatchConvert.
	/// </summary>
	internal static unsafe bool NotifyAfterBatchConvert(PluginEventDispatcher* dispatcher, Feature2FeatureTable* table, FeatureSet* srcFeatureSet, FeatureSet* destFeatureSet)
	{
		Project* srcProject = GetSourceProject((ConversionTable*)table);
		Project* desProject = GetDestinationProject((ConversionTable*)table);
		foreach (IPlugin plugin in FeatureConverterPluginManager.Instance.Plugins.Values)
		{
			IFeatureConverterPluginEventHandler handler = plugin as IFeatureConverterPluginEventHandler;
			if (null != handler)
			{
				try
				{
					handler.onAfterBatchConvert(srcProject, srcFeatureSet, desProject, destFeatureSet);
				}
				catch (Exception ex)
				{
					ILog log = Logger.Log(typeof(PluginEventDispatcher));
					string message = ex.Message;
					log.Error(message);
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Accepts every source attribute set, returning true without inspecting its arguments.
	/// </summary>
	internal static unsafe bool AcceptSourceAttributes(PluginEventDispatcher* dispatcher, Feature2FeatureTable* table, BaseFA2FATableEntry* entry, ConversionEntity* entity, AttributeSet* srcAttr)
	{
		return true;
	}
}
