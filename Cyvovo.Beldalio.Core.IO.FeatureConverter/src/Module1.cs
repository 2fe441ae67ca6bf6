/*
 * Gathers static helpers that sit over native data structures. Most of them are thin forwards.
 * Free wrappers hand a pointer to one helper, Init*Node methods store a pointer in the first
 * 8-byte word of a slot, and Allocate methods turn an element count into a byte size, then pick
 * AllocateLargeBlock, new or null. Two parts hold real logic. CompareRadii and
 * GetDesignCurveSegmentType classify a segment from its start and end radii through the native
 * CompareWithTolerance. The GCHandle helpers keep a managed object reachable through a 64-bit
 * word. Each square-root-of-two initializer must run before its inverse partner, because the
 * inverse divides by the stored root.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Quadri.Math.Numbers;

internal partial class Module1
{
	/// <summary>
	/// The result is marshaled as a one-byte bool. CompareRadii passes its tolerance as the last
	/// argument and a CompareOperator as the second. SetLastError makes the runtime capture the
	/// native error code after each call.
	/// </summary>
	[DllImport("x", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "x"), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool CompareWithTolerance(double p0, CompareOperator p1, double p2, double p3);

	/// <summary>
	/// The int this returns is dropped by SetStreamFormat, its only caller here.
	/// </summary>
	[DllImport("x", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "x"), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int SetStreamFlags(std.ios_base* p0, int p1, int p2);

	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.SpatialShapeAttributeEntryInfo* ConvertNetElementToSpatialShape(Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElement2FeatureEntry* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.AttributeConversionDestinationType shapeType, Cyvovo.Beldalio.Core.IO.FeatureConverter.EqAttributeTypeIdWithValueExp* path, std.cx* convertFormat)
	{
		// Only a is transformed, by passing it through mdp first. shapeType, path and
		// convertFormat reach rhk unchanged, and rhk's pointer is returned as is.
		return rhk(mdp(a), shapeType, path, convertFormat);
	}

	internal static unsafe void ConvertNetElementToFeatures(Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElement2FeatureEntry* a, nvdb.NetElementSet* netElement, nvdb.NetElementIdConversionSet* netElementIdConversionSet, nvdb.FeatureSet* desFeatureSet, nvdb.FeatureTypeSet* featureTypes, cw* culture, std.ahg* caches)
	{
		// Every argument is forwarded unchanged to mgh. No null checks happen here, so null
		// handling is whatever mgh does.
		mgh(a, netElement, netElementIdConversionSet, desFeatureSet, featureTypes, culture, caches);
	}

	/// <summary>
	/// This and the five Free wrappers after it each pass their pointer straight to a single helper
	/// and do nothing else.
	/// </summary>
	internal static unsafe void FreeNetElementEntry(std.ahn* a)
	{
		mfj(a);
	}

	internal static unsafe void FreeAttributeEntry(std.aho* a)
	{
		mfm(a);
	}

	internal static unsafe void FreeLinkEntry(std.NativeBlock02* a)
	{
		mfo(a);
	}

	internal static unsafe void FreeIdEntry(std.NativeBlock38* a)
	{
		mfq(a);
	}

	internal static unsafe void FreeSimpleObjectEntry(std.NativeBlock43* a)
	{
		mfs(a);
	}

	internal static unsafe void FreeAttributeEntryList(std.NativeBlock03* a)
	{
		mft(a);
	}

	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.EqAttributeTypeIdWithValueExp** GetFirstElementPointer(std.di* a)
	{
		// Reads the first 8-byte word at a and reinterprets it as a pointer to the first element.
		// There is no null check, so a must point to readable memory.
		return *(Cyvovo.Beldalio.Core.IO.FeatureConverter.EqAttributeTypeIdWithValueExp***)(void*)a;
	}

	/// <summary>
	/// The body is empty, so the range pointers and a are accepted but not read.
	/// </summary>
	internal static unsafe void ClearNetElementRange(std.NativeBlock02* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElement2FeatureEntry** _First, Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElement2FeatureEntry** _Last)
	{
	}

	internal static unsafe void ClearNetElementAttributeRange(std.NativeBlock03* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElementAttribute** _First, Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElementAttribute** _Last)
	{
	}

	internal static unsafe void ClearIdRange(std.NativeBlock43* a, std.NativeBlock806* _First, std.NativeBlock806* _Last)
	{
	}

	/// <summary>
	/// Only _Pnode is stored, in the first 8 bytes of a. _Plist is ignored. Returning a lets the
	/// call be used inline.
	/// </summary>
	internal static unsafe std.ahz* InitNodeHead(std.ahz* a, std.aht* _Pnode, std.ahx* _Plist)
	{
		*(long*)(void*)a = (nint)(void*)_Pnode;
		return a;
	}

	/// <summary>
	/// The allocators below all follow one pattern. The count limit is the largest value for which
	/// count times element size still fits in 64 bits, and larger counts go to ThrowBadArrayNewLength before the
	/// multiply can wrap. A byte size of 4096 or more goes through AllocateLargeBlock. Any other non-zero size
	/// goes through new, and zero returns null without allocating. For example, a count of 512
	/// needs 4096 bytes and takes the AllocateLargeBlock path.
	/// </summary>
	internal static unsafe std.ahe* AllocateEntryPointers(std.ahw* a, ulong _Count)
	{
		// For 8-byte elements the limit is 2305843009213693951, and that count times 8 gives 2^64
		// - 8. A count of 511 needs 4088 bytes and goes through new.
		if (_Count > 2305843009213693951L)
		{
			// Counts above the limit are sent here before the multiply below is ever reached.
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 8;
		// A count of zero gives num 0, so the result is a null pointer and nothing is allocated.
		return (std.ahe*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	/// <summary>
	/// The elements here are 32 bytes. A count of 127 needs 4064 bytes and uses new, while 128
	/// needs 4096 and uses AllocateLargeBlock.
	/// </summary>
	internal static unsafe std.aht* AllocateEntries(std.ahy* a, ulong _Count)
	{
		if (_Count > 576460752303423487L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 32;
		return (std.aht*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe void ReleaseListHead(std.Block16Slot113* a)
	{
	}

	/// <summary>
	/// Same 8-byte pattern as AllocateEntryPointers. 512 pointers reach exactly 4096 bytes and take
	/// the large-block path.
	/// </summary>
	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElement2FeatureEntry** AllocateNetElementPointers(std.ahp* a, ulong _Count)
	{
		if (_Count > 2305843009213693951L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 8;
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElement2FeatureEntry**)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	/// <summary>
	/// Same 32-byte sizing as AllocateEntries, so the same count of 128 is where the path switches
	/// to AllocateLargeBlock.
	/// </summary>
	internal static unsafe std.ahf* AllocateFeatureEntries(std.ahq* a, ulong _Count)
	{
		if (_Count > 576460752303423487L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 32;
		return (std.ahf*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	/// <summary>
	/// 8-byte elements, so the limit and thresholds are the same as in AllocateEntryPointers.
	/// </summary>
	internal static unsafe std.NativeBlock806* AllocateIdPointers(std.ahr* a, ulong _Count)
	{
		if (_Count > 2305843009213693951L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 8;
		return (std.NativeBlock806*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	/// <summary>
	/// 8-byte elements again. A count of 600 needs 4800 bytes and goes to AllocateLargeBlock.
	/// </summary>
	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElementAttribute** AllocateAttributePointers(std.ahs* a, ulong _Count)
	{
		if (_Count > 2305843009213693951L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 8;
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElementAttribute**)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe void ReleaseMapHead(std.aih* a)
	{
	}

	internal static unsafe void FreeClearGuardBuffer(std.ahh._Clear_guard* a)
	{
		// The first word of the guard holds a block address. A value of zero means nothing is
		// held, so no free is attempted.
		ulong num = (ulong)(*(long*)(void*)a);
		if (num != 0)
		{
			FreeAhhBlock(num);
		}
	}

	internal static void InitSqrtTwoConstant()
	{
		// Stores about 1.41421356. InitInverseSqrtTwoConstant reads this field, so this must run
		// first.
		Sqrt2Scale3 = Math.Sqrt(2.0);
	}

	internal static void InitInverseSqrtTwoConstant()
	{
		// Gives about 0.70710678 once the root is stored. If this runs first, it divides by
		// whatever Sqrt2Scale3 holds then, and 0.0 would give positive infinity.
		InvSqrt2Scale3 = 1.0 / Sqrt2Scale3;
	}

	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleObject* CreateSimpleObject(int objectType)
	{
		// Codes 1, 2 and 3 build objects of 56, 200 and 96 bytes. Any other code, including the 4
		// that GetNetworkPointRouteKind reports, returns null without allocating.
		switch (objectType)
		{
		case 1:
		{
			// Raw memory is taken first. jar then runs on it, and its returned pointer, not ptr,
			// becomes the result.
			Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleGeometry* ptr = (Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleGeometry*)@new(56uL);
			bool flag = false;
			try
			{
				if (ptr != null)
				{
					Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleGeometry* result2 = jar(ptr);
					// Setting the flag hands ownership to the caller, so the finally block below
					// keeps the object.
					flag = true;
					return (Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleObject*)(void*)result2;
				}
				// If new returned null, jar is never called and null is returned.
				Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleGeometry* result3 = null;
				flag = true;
				return (Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleObject*)(void*)result3;
			}
			finally
			{
				// The flag is still false only if jar threw. The raw 56-byte block is then deleted
				// with the same size it was allocated with, so it does not leak.
				if (!flag)
				{
					delete(ptr, 56uL);
				}
			}
		}
		case 2:
		{
			// Same guarded pattern with a 200-byte block and jau. An exception from jau deletes
			// the block in finally.
			Cyvovo.Beldalio.Core.IO.FeatureConverter.AlignmentRelatedObject* ptr2 = (Cyvovo.Beldalio.Core.IO.FeatureConverter.AlignmentRelatedObject*)@new(200uL);
			bool flag2 = false;
			try
			{
				if (ptr2 != null)
				{
					Cyvovo.Beldalio.Core.IO.FeatureConverter.AlignmentRelatedObject* result4 = jau(ptr2);
					flag2 = true;
					return (Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleObject*)(void*)result4;
				}
				Cyvovo.Beldalio.Core.IO.FeatureConverter.AlignmentRelatedObject* result5 = null;
				flag2 = true;
				return (Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleObject*)(void*)result5;
			}
			finally
			{
				if (!flag2)
				{
					delete(ptr2, 200uL);
				}
			}
		}
		case 3:
		{
			// Same guarded pattern with a 96-byte block and jbn.
			Cyvovo.Beldalio.Core.IO.FeatureConverter.CommonIdKilometricObject* ptr3 = (Cyvovo.Beldalio.Core.IO.FeatureConverter.CommonIdKilometricObject*)@new(96uL);
			bool flag3 = false;
			try
			{
				if (ptr3 != null)
				{
					Cyvovo.Beldalio.Core.IO.FeatureConverter.CommonIdKilometricObject* result6 = jbn(ptr3);
					flag3 = true;
					return (Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleObject*)(void*)result6;
				}
				Cyvovo.Beldalio.Core.IO.FeatureConverter.CommonIdKilometricObject* result7 = null;
				flag3 = true;
				return (Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleObject*)(void*)result7;
			}
			finally
			{
				if (!flag3)
				{
					delete(ptr3, 96uL);
				}
			}
		}
		default:
			return null;
		}
	}

	internal static unsafe int GetSimpleGeometryKind(Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleGeometry* A_0)
	{
		// Returns the constant 1 without reading A_0. This matches code 1 in CreateSimpleObject.
		return 1;
	}

	internal static unsafe int GetAlignmentRelatedKind(Cyvovo.Beldalio.Core.IO.FeatureConverter.AlignmentRelatedObject* A_0)
	{
		// Constant 2, matching code 2 in CreateSimpleObject.
		return 2;
	}

	internal static unsafe int GetNetworkPointRouteKind(Cyvovo.Beldalio.Core.IO.FeatureConverter.NetworkPointRouteObject* A_0)
	{
		// Constant 4. CreateSimpleObject has no case for 4 and returns null for it.
		return 4;
	}

	internal static unsafe void ReleaseConverterEntry(Cyvovo.Beldalio.Core.IO.FeatureConverter.aio* a)
	{
		// The cast changes only the pointer type. The same address reaches mnl.
		mnl((std.xg*)(void*)a);
	}

	internal static unsafe sbyte GetConverterEntryCode(Cyvovo.Beldalio.Core.IO.FeatureConverter.aio* A_0)
	{
		// Always returns 46, whatever the argument.
		return 46;
	}

	internal static unsafe void FreeAirEntry(std.air* a)
	{
		mkz(a);
	}

	internal static unsafe void FreeGbEntry(std.gb* a)
	{
		ReleaseGbEntry(a);
	}

	internal static unsafe std.cp* InitCpNode(std.cp* a, std.gk* _Pnode, std.gl* _Plist)
	{
		*(long*)(void*)a = (nint)(void*)_Pnode;
		return a;
	}

	internal static unsafe void ReleaseGbEntry(std.gb* a)
	{
		// The first word of a is read as a node pointer and passed to mls together with a itself.
		// This happens before the delete, so mls never sees freed memory.
		mls((std.aiv*)(void*)a, *(std.gk**)(void*)a);
		// The block released is the one the first word points to, sized 24 bytes. That matches the
		// element size in AllocateGkNodes.
		delete((void*)*(long*)(void*)a, 24uL);
	}

	internal static unsafe std.cp* AllocateCpPointers(std.aiu* a, ulong _Count)
	{
		if (_Count > 2305843009213693951L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 8;
		// 8-byte elements, so the limit and thresholds are the same as in AllocateEntryPointers.
		return (std.cp*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe std.gk* AllocateGkNodes(std.aiv* a, ulong _Count)
	{
		// For 24-byte nodes, 170 nodes need 4080 bytes and use new, while 171 need 4104 and use
		// AllocateLargeBlock.
		if (_Count > 768614336404564650L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 24;
		return (std.gk*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CompareCharStrings(sbyte* _Left, std.cx* _Right)
	{
		// The operands are swapped: _Right goes first to EqualsCString and _Left second.
		return EqualsCString(_Right, _Left);
	}

	internal static unsafe void ReleaseAiyEntry(std.Block16Slot105* a)
	{
	}

	internal static unsafe void ReleaseAizEntry(std.aiz* a)
	{
		// Forwards a to mmj under a different pointer type, at the same address.
		mmj((std.aja*)(void*)a);
	}

	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleGeometry* AllocateSimpleGeometries(std.aiq* a, ulong _Count)
	{
		// 56-byte elements, the same size CreateSimpleObject uses for code 1. 73 elements need
		// 4088 bytes and use new, while 74 need 4144 and use AllocateLargeBlock.
		if (_Count > 329406144173384850L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 56;
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleGeometry*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe void FreeClearGuardBlock(std.ain._Clear_guard* a)
	{
		// Same zero-check as FreeClearGuardBuffer, but a non-zero address goes to FreeAinBlock.
		ulong num = (ulong)(*(long*)(void*)a);
		if (num != 0)
		{
			FreeAinBlock(num);
		}
	}

	internal static unsafe void* GetRefCountTypeInfo(std._Ref_count_base* a, type_info* A_0)
	{
		// Always returns null, whatever type_info is passed.
		return null;
	}

	internal static unsafe void ReleaseRefCount(std._Ref_count_base* a)
	{
	}

	/// <summary>
	/// Calls SetStreamFlags on the stream with the values 8192 and 12288 and returns the same stream, so the
	/// call can be chained.
	/// </summary>
	internal static unsafe std.ios_base* SetStreamFormat(std.ios_base* _Iosbase)
	{
		SetStreamFlags(_Iosbase, 8192, 12288);
		return _Iosbase;
	}

	internal static void InitSqrtTwoCache()
	{
		// Must run before InitInverseSqrtCache, which divides by Sqrt2Scale4.
		Sqrt2Scale4 = Math.Sqrt(2.0);
	}

	internal static void InitInverseSqrtCache()
	{
		// Reads Sqrt2Scale4, so its value depends on InitSqrtTwoCache having run first.
		InvSqrt2Scale4 = 1.0 / Sqrt2Scale4;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAlignmentEntryValid(Cyvovo.Beldalio.Core.IO.FeatureConverter.Alignment2SimpleAttributesEntry* A_0)
	{
		// Always true, without reading the entry.
		return true;
	}

	/// <summary>
	/// Three-way comparison that returns -1, 0 or 1. When exactly one radius is zero within
	/// tolerance, that radius is replaced by the other one pushed one unit further from zero on the
	/// same side. So radius1 = 0 and radius2 = 50 makes radius1 51 and returns 1, while radius2 =
	/// -50 makes it -51 and returns -1.
	/// </summary>
	internal static unsafe int CompareRadii(Cyvovo.Beldalio.Core.IO.FeatureConverter.Alignment2SimpleAttributesEntry* A_0, double radius1, double radius2, double tolerrant)
	{
		bool flag = CompareWithTolerance(radius1, CompareOperator.EqualTo, 0.0, tolerrant) ? true : false;
		bool flag2 = CompareWithTolerance(radius2, CompareOperator.EqualTo, 0.0, tolerrant) ? true : false;
		if (flag)
		{
			if (flag2)
			{
				// Both radii are zero within tolerance, so they count as equal, whatever their
				// sign.
				return 0;
			}
			if (radius2 > 0.0)
			{
				radius1 = radius2 + 1.0;
			}
			else if (radius2 < 0.0)
			{
				radius1 = radius2 - 1.0;
			}
		}
		else if (flag2)
		{
			if (radius1 > 0.0)
			{
				radius2 = radius1 + 1.0;
			}
			else if (radius1 < 0.0)
			{
				radius2 = radius1 - 1.0;
			}
		}
		// The tests run in a fixed order: less, equal, greater. The first one that holds decides
		// the result.
		if (CompareWithTolerance(radius1, CompareOperator.LessThan, radius2, tolerrant))
		{
			return -1;
		}
		if (CompareWithTolerance(radius1, CompareOperator.EqualTo, radius2, tolerrant))
		{
			return 0;
		}
		// If none of the three tolerant tests holds, the result is 0.
		return (!CompareWithTolerance(radius1, CompareOperator.GreaterThan, radius2, tolerrant)) ? 0 : 1;
	}

	internal static unsafe nvdb.DesignCurveSegmentType GetDesignCurveSegmentType(Cyvovo.Beldalio.Core.IO.FeatureConverter.Alignment2SimpleAttributesEntry* a, double startRadius, double endRadius)
	{
		// Radii that differ by more than the 0.001 tolerance give CLOTHOID. For example, start 0
		// and end 300 turns the start into 301 inside CompareRadii, which returns 1.
		if (CompareRadii(a, startRadius, endRadius, 0.001) == 0)
		{
			// CompareRadii against 0.0 returns 0 only for a zero start, because any non-zero start
			// gets compared with itself plus or minus 1. Start and end 0 give 2. Start and end 300
			// give -1 from that call, and so 1.
			int result = ((CompareRadii(a, startRadius, 0.0, 0.001) == 0) ? 2 : 1);
			return (nvdb.DesignCurveSegmentType)result;
		}
		return nvdb.DesignCurveSegmentType.CLOTHOID;
	}

	internal static unsafe void ResetAlignmentBuffer(std.ajj* a)
	{
		// The same address is passed to msn as two different pointer types.
		msn((std.Block16Slot49*)(void*)a, (std.akc*)(void*)a);
	}

	internal static unsafe void FreeVerAlignmentPIEntry(std.ajo* a)
	{
		// This and the seven Free wrappers that follow each forward their pointer to a single
		// helper.
		mqr(a);
	}

	internal static unsafe void FreeHorAlignmentElementEntry(std.ajk* a)
	{
		mqt(a);
	}

	internal static unsafe void FreeVerAlignmentPIDataEntry(std.ajp* a)
	{
		mqu(a);
	}

	internal static unsafe void FreeVerticalElementEntry(std.ajl* a)
	{
		mqv(a);
	}

	internal static unsafe std.ajx* CastToHorAlignmentEntry(std.ajm* a)
	{
		// Only the pointer type changes. No offset is applied.
		return (std.ajx*)(void*)a;
	}

	internal static unsafe void FreeHorAlignmentEntry(std.ajm* a)
	{
		mqx(a);
	}

	internal static unsafe void FreeLoEntry(std.lo* a)
	{
		mra(a);
	}

	internal static unsafe void FreeHhEntry(std.hh* a)
	{
		mrc(a);
	}

	internal static unsafe void FreeAlignmentListEntry(std.ajn* a)
	{
		mrf(a);
	}

	internal static unsafe std.ajf* InitAlignmentNode(std.ajf* a, std.ajs* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)(void*)a = (nint)(void*)_Parg;
		return a;
	}

	internal static unsafe std.akf* CastToAlignmentBase(std.ajn* a)
	{
		// Reinterprets a at the same address, as CastToHorAlignmentEntry does.
		return (std.akf*)(void*)a;
	}

	/// <summary>
	/// Empty body, like the other Clear*Range methods below.
	/// </summary>
	internal static unsafe void ClearAlignmentRange(std.ajn* A_0, std.ajs* A_1, std.ajs* A_2)
	{
	}

	internal static unsafe void ClearVerAlignmentPIDataExRange(std.ajo* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.Alignment2SimpleAttributesEntry.VerAlignmentPIDataEx* _First, Cyvovo.Beldalio.Core.IO.FeatureConverter.Alignment2SimpleAttributesEntry.VerAlignmentPIDataEx* _Last)
	{
	}

	internal static unsafe void ClearHorAlignmentElementDataExRange(std.ajk* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.Alignment2SimpleAttributesEntry.HorAlignmentElementDataEx* _First, Cyvovo.Beldalio.Core.IO.FeatureConverter.Alignment2SimpleAttributesEntry.HorAlignmentElementDataEx* _Last)
	{
	}

	internal static unsafe void ClearVerAlignmentPIDataRange(std.ajp* a, Quadri.Alignment.VerAlignmentPIData* _First, Quadri.Alignment.VerAlignmentPIData* _Last)
	{
	}

	internal static unsafe void ClearVerticalElementDataRange(std.ajl* a, Quadri.Alignment.VerticalElementData* _First, Quadri.Alignment.VerticalElementData* _Last)
	{
	}

	internal static unsafe void ClearHorAlignmentElementDataRange(std.ajm* a, Quadri.Alignment.HorAlignmentElementData* _First, Quadri.Alignment.HorAlignmentElementData* _Last)
	{
	}

	internal static unsafe Quadri.Alignment.HorAlignmentElementData* AllocateHorAlignmentElementData(std.ajx* a, ulong _Count)
	{
		// 80-byte elements. 51 need 4080 bytes and use new, while 52 need 4160 and use
		// AllocateLargeBlock.
		if (_Count > 230584300921369395L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 80;
		return (Quadri.Alignment.HorAlignmentElementData*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe std.ix* InitFeatureNode(std.ix* a, std.ib* _Pnode, std.ic* _Plist)
	{
		*(long*)(void*)a = (nint)(void*)_Pnode;
		return a;
	}

	internal static unsafe std.cr* AllocateLrPointers(std.lr* a, ulong _Count)
	{
		if (_Count > 2305843009213693951L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 8;
		// 8-byte elements, so the limit and thresholds are the same as in AllocateEntryPointers.
		return (std.cr*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe std.ib* AllocateLfEntries(std.lf* a, ulong _Count)
	{
		// 64-byte elements. 63 need 4032 bytes and use new, while 64 reach 4096 and use
		// AllocateLargeBlock.
		if (_Count > 288230376151711743L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 64;
		return (std.ib*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe void ReleaseLzEntry(std.Block16Slot121* a)
	{
	}

	internal static unsafe void FreeAkhEntry(std.akh* a)
	{
		// Forwards a to mtu as another pointer type, at the same address.
		mtu((std.aki*)(void*)a);
	}

	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.Alignment2SimpleAttributesEntry.VerAlignmentPIDataEx* AllocateVerAlignmentPIDataEx(std.ajr* a, ulong _Count)
	{
		// 48-byte elements. 85 need 4080 bytes and use new, while 86 need 4128 and use
		// AllocateLargeBlock.
		if (_Count > 384307168202282325L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 48;
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.Alignment2SimpleAttributesEntry.VerAlignmentPIDataEx*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.Alignment2SimpleAttributesEntry.HorAlignmentElementDataEx* AllocateHorAlignmentElementDataEx(std.ajt* a, ulong _Count)
	{
		// 88-byte elements. 46 need 4048 bytes and use new, while 47 need 4136 and use
		// AllocateLargeBlock.
		if (_Count > 209622091746699450L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 88;
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.Alignment2SimpleAttributesEntry.HorAlignmentElementDataEx*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe Quadri.Alignment.VerAlignmentPIData* AllocateVerAlignmentPIData(std.aju* a, ulong _Count)
	{
		// 24-byte elements, so the limit is the same as in AllocateGkNodes and 171 is the first
		// count that uses AllocateLargeBlock.
		if (_Count > 768614336404564650L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 24;
		return (Quadri.Alignment.VerAlignmentPIData*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe Quadri.Alignment.VerticalElementData* AllocateVerticalElementData(std.ajw* a, ulong _Count)
	{
		// 72-byte elements. 56 need 4032 bytes and use new, while 57 need 4104 and use
		// AllocateLargeBlock.
		if (_Count > 256204778801521550L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 72;
		return (Quadri.Alignment.VerticalElementData*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe std.OpaqueBlock48_120* AllocateAkcEntries(std.akc* a, ulong _Count)
	{
		// 48-byte elements, so the limit and thresholds are the same as in
		// AllocateVerAlignmentPIDataEx.
		if (_Count > 384307168202282325L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 48;
		return (std.OpaqueBlock48_120*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe void FreeFoClearGuardBlock(std.fo._Clear_guard* a)
	{
		// Same zero-check as the other clear guards. A non-zero address goes to FreeFoBlock.
		ulong num = (ulong)(*(long*)(void*)a);
		if (num != 0)
		{
			FreeFoBlock(num);
		}
	}

	internal static unsafe void FreeAgmClearGuardBlock(std.agm._Clear_guard* a)
	{
		// Same zero-check as the other clear guards. A non-zero address goes to FreeAgmBlock.
		ulong num = (ulong)(*(long*)(void*)a);
		if (num != 0)
		{
			FreeAgmBlock(num);
		}
	}

	internal static unsafe std.ajg* AllocateAklPointers(std.akl* a, ulong _Count)
	{
		if (_Count > 2305843009213693951L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 8;
		// 8-byte elements, so the limit and thresholds are the same as in AllocateEntryPointers.
		return (std.ajg*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe void ReleaseAkoEntry(std.Block16Slot123* a)
	{
	}

	internal static unsafe void FreeAkpEntry(std.akp* a)
	{
		// FreeAkrEntry below makes the same call, so both entry types end in mvn.
		mvn((std.akq*)(void*)a);
	}

	internal static unsafe std.ajs* MoveAlignmentRange(std.ajn* a, std.ajs* _First, std.ajs* _Last, std.ajs* _Dest)
	{
		// The argument order changes: a moves to the last place, reinterpreted, and the range
		// bounds and destination come first. The result is whatever pointer mvs returns.
		return mvs(_First, _Last, _Dest, (std.akf*)(void*)a);
	}

	internal static unsafe std.ajs* AllocateAlignmentNodes(std.akf* a, ulong _Count)
	{
		// 64-byte nodes, with the same thresholds as AllocateLfEntries.
		if (_Count > 288230376151711743L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 64;
		return (std.ajs*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe void FreeAkrEntry(std.akr* a)
	{
		mvn((std.akq*)(void*)a);
	}

	internal static unsafe std.agq* AllocateAkjEntries(std.akj* a, ulong _Count)
	{
		if (_Count > 768614336404564650L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 24;
		// 24-byte elements. 200 of them need 4800 bytes and use AllocateLargeBlock.
		return (std.agq*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static double AbsoluteValue(double _Xx)
	{
		return Math.Abs(_Xx);
	}

	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElementConverter* ReturnNetElementConverter(Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElementConverter* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElementConverter* A_1)
	{
		// Returns a unchanged. A_1 is not read.
		return a;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeGcHandle(aky* a)
	{
		// The first 8 bytes of a hold a GCHandle stored as its IntPtr value, and this converts it
		// back.
		IntPtr intPtr = new IntPtr(*(long*)(void*)a);
		GCHandle gCHandle = (GCHandle)intPtr;
		// Zeroing the word afterward marks the slot empty. A second call on a zeroed slot throws,
		// because converting a zero IntPtr to GCHandle raises InvalidOperationException.
		gCHandle.Free();
		*(long*)(void*)a = 0L;
	}

	[SpecialName]
	internal static unsafe aky* CopyGcHandle(aky* a, aky* r)
	{
		IntPtr intPtr = new IntPtr(*(long*)(void*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		// A new handle is allocated for the same target. The copy and the source then each own a
		// handle, and each must be freed on its own.
		intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
		*(long*)(void*)a = (long)intPtr.ToPointer();
		return a;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeGcHandleValue(akz* a)
	{
		IntPtr intPtr = new IntPtr(*(long*)(void*)a);
		GCHandle gCHandle = (GCHandle)intPtr;
		// Same free-then-zero sequence as FreeGcHandle, for the other slot type.
		gCHandle.Free();
		*(long*)(void*)a = 0L;
	}

	[SpecialName]
	internal static unsafe akz* CopyGcHandleValue(akz* a, akz* r)
	{
		IntPtr intPtr = new IntPtr(*(long*)(void*)r);
		GCHandle gCHandle = (GCHandle)intPtr;
		// Allocates an independent handle to the shared target, as CopyGcHandle does.
		intPtr = (IntPtr)GCHandle.Alloc(gCHandle.Target);
		*(long*)(void*)a = (long)intPtr.ToPointer();
		return a;
	}

	[SecuritySafeCritical]
	internal static unsafe Cyvovo.Core.Log.IUserLog GetUserLogTarget(akz* a)
	{
		IntPtr intPtr = new IntPtr(*(long*)(void*)a);
		GCHandle gCHandle = (GCHandle)intPtr;
		// A null target returns null. A target that is not an IUserLog makes this cast throw
		// InvalidCastException.
		return (Cyvovo.Core.Log.IUserLog)gCHandle.Target;
	}

	internal static unsafe void delete(void* A_0, void* A_1, i.__clr_placement_new_t A_2)
	{
	}

	internal static void InitSqrtTwoValue()
	{
		// Must precede InitInverseSqrtTwoValue, which reads Sqrt2Scale5.
		Sqrt2Scale5 = Math.Sqrt(2.0);
	}

	internal static void InitInverseSqrtTwoValue()
	{
		InvSqrt2Scale5 = 1.0 / Sqrt2Scale5;
	}

	internal static unsafe void FreeAleEntry(std.ale* a)
	{
		// The same address is passed to mxt as both parameter types.
		mxt((std.Block16Slot73*)(void*)a, (std.alq*)(void*)a);
	}

	internal static unsafe void FreeAlfEntry(std.alf* a)
	{
		mxp((std.Block16Slot72*)(void*)a, (std.alp*)(void*)a);
	}

	internal static unsafe void FreeAssociateFeatureTable(Cyvovo.Beldalio.Core.IO.FeatureConverter.AssociateFeatureTable* a)
	{
		mxm((std.alk*)(void*)a);
	}

	internal static unsafe int* GetIntAtPosition(std.NativeBlock22* a, ulong _Pos)
	{
		// Reads a base address from the first word of a and adds _Pos times 4, so _Pos 3 gives
		// base + 12. _Pos is not checked against any length.
		return (int*)((long)(_Pos * 4) + *(long*)(void*)a);
	}

	internal static unsafe std.Block8Slot22* InitAlbNode(std.Block8Slot22* a, std.aln* _Pnode, std.Block16Slot73* _Plist)
	{
		*(long*)(void*)a = (nint)(void*)_Pnode;
		return a;
	}

	internal static unsafe void FreeAltEntry(std.alt* a)
	{
		myc((std.alu*)(void*)a);
	}

	internal static unsafe std.all* AllocateAllEntries(std.alp* a, ulong _Count)
	{
		// 40-byte elements. 102 need 4080 bytes and use new, while 103 need 4120 and use
		// AllocateLargeBlock.
		if (_Count > 461168601842738790L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 40;
		return (std.all*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe std.aln* AllocateAlnEntries(std.alq* a, ulong _Count)
	{
		// 40-byte elements, so the limit and thresholds are the same as in AllocateAllEntries.
		if (_Count > 461168601842738790L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 40;
		return (std.aln*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe void FreeAlvEntry(std.alv* a)
	{
		myc((std.alu*)(void*)a);
	}

	internal static unsafe void FreeAlzEntry(std.alz* a)
	{
		myq((std.ama*)(void*)a);
	}

	internal static unsafe void FreeAmbEntry(std.amb* a)
	{
		myq((std.ama*)(void*)a);
	}

	internal static void InitSqrtTwoFactor()
	{
		// Must precede InitInverseSqrtTwoFactor, which reads Sqrt2Scale6.
		Sqrt2Scale6 = Math.Sqrt(2.0);
	}

	internal static void InitInverseSqrtTwoFactor()
	{
		InvSqrt2Scale6 = 1.0 / Sqrt2Scale6;
	}

	internal static unsafe void FreeAmcEntry(std.amc* a)
	{
		mzg(a);
	}

	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.AssocInfoCommonKeyValue.KeyValueInfo* AllocateKeyValueInfos(std.amd* a, ulong _Count)
	{
		// 128-byte elements. 31 need 3968 bytes and use new, while 32 reach 4096 and use
		// AllocateLargeBlock.
		if (_Count > 144115188075855871L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 128;
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.AssocInfoCommonKeyValue.KeyValueInfo*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static void InitSqrtTwoScale()
	{
		// Must precede InitInverseSqrtTwoScale, which reads Sqrt2Scale8.
		Sqrt2Scale8 = Math.Sqrt(2.0);
	}

	internal static void InitInverseSqrtTwoScale()
	{
		InvSqrt2Scale8 = 1.0 / Sqrt2Scale8;
	}

	/// <summary>
	/// Empty body, like the five converter methods below, so proVal is never written.
	/// </summary>
	internal static unsafe void ConvertFeatureId(Cyvovo.Beldalio.Core.IO.FeatureConverter.FeatureIdConverter* a, nvdb.Value* proVal)
	{
	}

	internal static unsafe void ConvertFeatureVersionDate(Cyvovo.Beldalio.Core.IO.FeatureConverter.FeatureVersionDateConverter* A_0, nvdb.Value* proVal)
	{
	}

	internal static unsafe void FreeAmhEntry(std.amh* a)
	{
		ncv((std.Block16Slot55*)(void*)a, (std.amq*)(void*)a);
	}

	internal static unsafe void ConvertUnconvertedParentValue(Cyvovo.Beldalio.Core.IO.FeatureConverter.CommonValueForUnconvertedParent* A_0, Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionEntity* entity, nvdb.Value** proVal)
	{
	}

	internal static unsafe void ConvertUnconvertedParentProperty(Cyvovo.Beldalio.Core.IO.FeatureConverter.CommonValueForUnconvertedParent* A_0, nvdb.Value* proVal)
	{
	}

	internal static unsafe void ConvertRefLinkMeasureProperty(Cyvovo.Beldalio.Core.IO.FeatureConverter.RefLinkPartMeasurePropertyConverter* A_0, nvdb.Value* proVal)
	{
	}

	internal static unsafe void ConvertRefLinkMeasureDate(Cyvovo.Beldalio.Core.IO.FeatureConverter.RefLinkPartMeasureDatePropertyConverter* A_0, nvdb.Value* proVal)
	{
	}

	internal static unsafe void ConvertRefLinkAttributeProperty(Cyvovo.Beldalio.Core.IO.FeatureConverter.RefLinkPartAttributePropertyConverter* A_0, nvdb.Value* proVal)
	{
	}

	internal static unsafe void FreeAmiEntry(std.ami* a)
	{
		ncl(a);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsNotEqualPointer(std.nx* a, std.nx* _Right)
	{
		// Compares only the first 8-byte words of the two objects. The result is true exactly when
		// those words differ.
		return ((byte)((*(long*)(void*)a == *(long*)(void*)_Right) ? 1 : 0) == 0) ? true : false;
	}

	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.AssocInfoCommonKeyValue.KeyValueInfo* GetKeyValueInfoAt(std.amc* a, ulong _Pos)
	{
		// Steps 128 bytes per position, the element size AllocateKeyValueInfos uses. Position 2 is
		// base + 256, with no bounds check.
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.AssocInfoCommonKeyValue.KeyValueInfo*)((long)(_Pos * 128) + *(long*)(void*)a);
	}

	internal static unsafe void ClearConversionInfoRange(std.ami* a, Cyvovo.Beldalio.Core.IO.FeatureConverter.CommonValueForUnconvertedParent.ConversionInfor* _First, Cyvovo.Beldalio.Core.IO.FeatureConverter.CommonValueForUnconvertedParent.ConversionInfor* _Last)
	{
	}

	internal static unsafe std.jt* GetPointerPlusOffset(std.nx* a)
	{
		// Takes the address stored in the first word and adds 16 bytes to it. Nothing is read at
		// the new address.
		return (std.jt*)(*(long*)(void*)a + 16);
	}

	internal static unsafe void FreeAmsEntry(std.ams* a)
	{
		ndf((std.amt*)(void*)a);
	}

	internal static unsafe Cyvovo.Beldalio.Core.IO.FeatureConverter.CommonValueForUnconvertedParent.ConversionInfor* AllocateConversionInfos(std.amj* a, ulong _Count)
	{
		// 24-byte elements, so 170 use new and 171 use AllocateLargeBlock.
		if (_Count > 768614336404564650L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 24;
		return (Cyvovo.Beldalio.Core.IO.FeatureConverter.CommonValueForUnconvertedParent.ConversionInfor*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe std.OpaqueBlock48_126* AllocateAmnEntries(std.amq* a, ulong _Count)
	{
		// 48-byte elements, so the thresholds are the same as in AllocateAkcEntries.
		if (_Count > 384307168202282325L)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 48;
		return (std.OpaqueBlock48_126*)(void*)((num >= 4096) ? AllocateLargeBlock(num) : ((num != 0) ? @new(num) : ((void*)0)));
	}

	internal static unsafe void FreeAmuEntry(std.amu* a)
	{
		ndf((std.amt*)(void*)a);
	}

	internal static unsafe void ReleaseAmwEntry(std.amw* A_0)
	{
	}

	internal static unsafe void FreeDesTypeToSrcMapping(Cyvovo.Beldalio.Core.IO.FeatureConverter.DesTypeToSrcMapping* a)
	{
		// Forwards a to ndy as another pointer type, at the same address.
		ndy((std.amz*)(void*)a);
	}

	internal static unsafe void FreeAkkEntry(std.akk* a)
	{
		neb(a);
	}

	internal static unsafe void FreeAgnEntry(std.agn* a)
	{
		nee(a);
	}

	internal static unsafe std.ana* InitAnaNode(std.ana* a, int* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)(void*)a = (nint)(void*)_Parg;
		return a;
	}
}
