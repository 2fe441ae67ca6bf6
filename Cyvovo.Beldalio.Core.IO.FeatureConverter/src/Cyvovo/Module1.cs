/*
 * Supplies low-level helpers that size and obtain raw element buffers, release wrapper objects by
 * forwarding them to other routines, build small iterator-like values from node pointers, and
 * compute a few scalar results. Every Allocate method uses the same four steps. It rejects a count
 * whose byte total would overflow, multiplies the count by the element size, and sends totals of
 * 4096 bytes or more to AllocateLargeBlock. Smaller non-zero totals go to @new, and a total of
 * zero yields null. Many helpers treat the first 8 bytes of the object they receive as a stored
 * address or counter, which they read, free when non-zero, or overwrite. The Set...RootTwo and
 * Set...Reciprocal pairs share static fields, so each reciprocal setter must run after its
 * matching root setter.
 */
namespace Cyvovo
{
	namespace Beldalio
	{
		namespace Core
		{
			namespace IO
			{
				namespace FeatureConverter
				{
					internal partial class Module1
					{
						/// <summary>
						/// The first argument is never read, so only _Count decides the result. The
						/// buffer is returned as raw memory cast to the element pointer type, and
						/// no element is constructed here.
						/// </summary>
						internal static unsafe std.hy* AllocateStructArray24(std.lc* a, ulong _Count)
						{
							// The limit is the largest count whose 24-byte total still fits in a
							// ulong, so the multiplication below cannot wrap. Larger requests go
							// to ThrowBadArrayNewLength instead of producing a short buffer.
							if (_Count > 768614336404564650ul) ThrowBadArrayNewLength();
							// Example: 200 elements need 4800 bytes, which takes the large-block
							// path through AllocateLargeBlock.
							ulong b = _Count * 24ul;
							void* c;
							// Requests of 4096 bytes or more go through AllocateLargeBlock and smaller ones
							// through @new, so the matching free must follow the same size split.
							// A zero-byte request allocates nothing and returns null.
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							// A count of zero yields null, so a caller that passes zero must not
							// dereference the result.
							return (std.hy*)c;
						}
						/// <summary>
						/// Reads the address stored in the first 8 bytes of a, passes it to jxi,
						/// and then hands that same address to Module1.delete.
						/// </summary>
						internal static unsafe void FreeStructArray24(std.mo* a)
						{
							// jxi receives both the object and its stored address before the block
							// is released on the following lines, so at this point the block is
							// still live.
							jxi((std.mt*)a, *(long*)a);
							ulong b = 24ul;
							// The stored address is read again here rather than taken from a
							// local, and it is released with a fixed size of 24.
							global::Module1.delete((void*)*(long*)a, 24ul);
							return;
						}
						internal static unsafe void RangeInitExpressions(std.mm* a, JScriptExpression** _First, JScriptExpression** _Last)
						{
						}
						/// <summary>
						/// The guard's first 8 bytes are read as a block address, and zero means
						/// nothing is held. FreeLyBlock runs only for a non-zero address, so
						/// releasing an already-empty guard does nothing.
						/// </summary>
						internal static unsafe void ReleaseLyClearGuard(std.ly._Clear_guard* a)
						{
							ulong b = (ulong)(*(long*)a);
							if (b != 0ul) FreeLyBlock(b);
							return;
						}
						/// <summary>
						/// Only the node address is stored, in the first 8 bytes of a. _Plist is
						/// accepted but not kept. Returning a lets the call sit inside a larger
						/// expression.
						/// </summary>
						internal static unsafe std.cu* InitCuFromNode(std.cu* a, std.mu* _Pnode, std.mv* _Plist)
						{
							*(long*)a = (long)_Pnode;
							return a;
						}
						internal static unsafe std.cu* AllocatePointerArray(std.ms* a, ulong _Count)
						{
							// The bound is the largest count that can be multiplied by 8 without
							// overflow. The same size rules apply: AllocateLargeBlock from 4096 bytes upward,
							// @new below that, and null for zero.
							if (_Count > 2305843009213693951ul) ThrowBadArrayNewLength();
							ulong b = _Count * 8ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.cu*)c;
						}
						internal static unsafe void ResetNhState(std.Block16Slot107* a)
						{
							return;
						}
						internal static unsafe void ReleaseNmWrapper(std.nm* a)
						{
							// The pointer is reinterpreted, with no address adjustment, so the
							// object must begin with the layout juy expects.
							juy((std.me*)a);
							return;
						}
						internal static unsafe void ReleaseNnWrapper(std.nn* a)
						{
							juz((std.mf*)a);
							return;
						}
						/// <summary>
						/// Only A_0 is stored in the first 8 bytes of a; A_1 is accepted but not
						/// kept.
						/// </summary>
						internal static unsafe std.nx* InitNxFromPair(std.nx* a, std.jf* A_0, std.jg* A_1)
						{
							*(long*)a = (long)A_0;
							return a;
						}
						/// <summary>
						/// ReleaseOfWrapper and ReleaseOhWrapper both forward to jzm through the
						/// same cast, so a change to jzm affects both.
						/// </summary>
						internal static unsafe void ReleaseOfWrapper(std.of* a)
						{
							jzm((std.og*)a);
							return;
						}
						internal static unsafe void ReleaseOhWrapper(std.oh* a)
						{
							jzm((std.og*)a);
							return;
						}
						/// <summary>
						/// Same zero check as the clear-guard releasers: FreeOiBlock is called only
						/// when the stored address is non-zero.
						/// </summary>
						internal static unsafe void FreeOiBuffer(std.oi* a)
						{
							ulong b = (ulong)(*(long*)a);
							if (b != 0ul) FreeOiBlock(b);
							return;
						}
						internal static unsafe std.mu* AllocateMuArray24(std.mt* a, ulong _Count)
						{
							if (_Count > 768614336404564650ul) ThrowBadArrayNewLength();
							ulong b = _Count * 24ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.mu*)c;
						}
						internal static unsafe JScriptExpression** AllocateExpressionPointers(std.mr* a, ulong _Count)
						{
							if (_Count > 2305843009213693951ul) ThrowBadArrayNewLength();
							ulong b = _Count * 8ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (JScriptExpression**)c;
						}
						internal static unsafe void ReleaseOqWrapper(std.oq* a)
						{
							jzg((std.oe*)a);
							return;
						}
						/// <summary>
						/// The identity check makes self-assignment a no-op. Without it, kbm would
						/// run on the object that kbe then reads from as its source.
						/// </summary>
						internal static unsafe std.dq* AssignDqFrom(std.dq* a, std.dq* _Right)
						{
							// Only when the two pointers differ does a go through kbm and then
							// take its contents from _Right via kbe. Either way, a is returned for
							// chaining.
							if (a != _Right)
							{
								kbm(a);
								kbe(a, _Right);
							}
							return a;
						}
						/// <summary>
						/// Follows the same order as AssignDqFrom: kca is applied to the
						/// destination first, then kbj copies from _Right. The identity guard
						/// protects the self-assignment case.
						/// </summary>
						internal static unsafe std.cx* AssignCxFrom(std.cx* a, std.cx* _Right)
						{
							if (a != _Right)
							{
								kca(a);
								kbj(a, _Right);
							}
							return a;
						}
						/// <summary>
						/// This overload with a placement tag releases nothing, whatever pointers
						/// it receives.
						/// </summary>
						internal static unsafe void delete(void* A_0, void* A_1, aa.__clr_placement_new_t A_2)
						{
							return;
						}
						/// <summary>
						/// Returns its argument unchanged.
						/// </summary>
						internal static unsafe std.cx* IdentityCx(std.cx* _Arg)
						{
							return _Arg;
						}
						internal static unsafe void ReleaseBxtyNode(std.rd._Bxty* a)
						{
							return;
						}
						internal static unsafe void ReleaseRrNode(std.rr* a)
						{
							return;
						}
						/// <summary>
						/// Returns a fixed constant that never depends on a, so every object
						/// reports the same limit.
						/// </summary>
						internal static unsafe ulong GetDqMaxSize(std.dq* a)
						{
							return 9223372036854775806ul;
						}
						/// <summary>
						/// The multiplier of 2 matches the 2-byte size of a C# char, so the
						/// returned pointer addresses exactly _Count characters.
						/// </summary>
						internal static unsafe char* AllocateWideChars(std.hx* a, ulong _Count)
						{
							// This bound is half the ulong range because each wide character takes
							// 2 bytes. Example: 3000 chars need 6000 bytes and go to AllocateLargeBlock.
							if (_Count > 9223372036854775807ul) ThrowBadArrayNewLength();
							ulong b = _Count * 2ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (char*)c;
						}
						internal static unsafe void ReleaseRcBxty(std.rc._Bxty* a)
						{
							return;
						}
						internal static unsafe void ReleaseRyNode(std.ry* a)
						{
							return;
						}
						internal static unsafe ulong GetCxMaxSize(std.cx* a)
						{
							// This constant is exactly one larger than the one GetDqMaxSize
							// returns.
							return 9223372036854775807ul;
						}
						/// <summary>
						/// _Size is ignored and no memory is obtained: _Where comes back as is.
						/// Storage with enough room must therefore already exist at that address.
						/// </summary>
						internal static unsafe void* PlaceAt(ulong _Size, void* _Where)
						{
							return _Where;
						}
						internal static unsafe void ReleaseStWrapper(std.st* a)
						{
							// a is passed straight through with no null check of its own.
							kdl(a);
							return;
						}
						internal static unsafe void ReleaseSuWrapper(std.su* a)
						{
							kdo(a);
							return;
						}
						internal static unsafe void ReleaseSvWrapper(std.sv* a)
						{
							kdq(a);
							return;
						}
						internal static unsafe void ReleaseSwWrapper(std.sw* a)
						{
							kdt(a);
							return;
						}
						/// <summary>
						/// Stores only the node address; _Plist is not kept.
						/// </summary>
						internal static unsafe std.sh* InitShFromNode(std.sh* a, std.sy* _Pnode, std.td* _Plist)
						{
							*(long*)a = (long)_Pnode;
							return a;
						}
						internal static unsafe std.si* InitSiFromNode(std.si* a, std.tb* _Pnode, std.te* _Plist)
						{
							*(long*)a = (long)_Pnode;
							return a;
						}
						/// <summary>
						/// FreeSmBlock runs only for a non-zero stored address, so an empty guard
						/// is released without any call.
						/// </summary>
						internal static unsafe void ReleaseSmClearGuard(std.sm._Clear_guard* a)
						{
							ulong b = (ulong)(*(long*)a);
							if (b != 0ul) FreeSmBlock(b);
							return;
						}
						/// <summary>
						/// Follows the same rule as ReleaseSmClearGuard, but with FreeSnBlock.
						/// </summary>
						internal static unsafe void ReleaseSnClearGuard(std.sn._Clear_guard* a)
						{
							ulong b = (ulong)(*(long*)a);
							if (b != 0ul) FreeSnBlock(b);
							return;
						}
						/// <summary>
						/// The returned pointer type differs from the first argument's type. Only
						/// the 8-byte slot size matters for the byte count.
						/// </summary>
						internal static unsafe std.sf* AllocateTfPointers(std.tf* a, ulong _Count)
						{
							if (_Count > 2305843009213693951ul) ThrowBadArrayNewLength();
							ulong b = _Count * 8ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.sf*)c;
						}
						internal static unsafe std.sg* AllocateTgPointers(std.tg* a, ulong _Count)
						{
							if (_Count > 2305843009213693951ul) ThrowBadArrayNewLength();
							ulong b = _Count * 8ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.sg*)c;
						}
						internal static unsafe std.sy* AllocateSyArray48(std.sx* a, ulong _Count)
						{
							if (_Count > 384307168202282325ul) ThrowBadArrayNewLength();
							ulong b = _Count * 48ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.sy*)c;
						}
						internal static unsafe std.tb* AllocateTbArray112(std.ta* a, ulong _Count)
						{
							// The bound is the largest count whose 112-byte total fits in a ulong.
							// Example: 37 elements need 4144 bytes, which crosses into the AllocateLargeBlock
							// path.
							if (_Count > 164703072086692425ul) ThrowBadArrayNewLength();
							ulong b = _Count * 112ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.tb*)c;
						}
						internal static unsafe void ReleaseTkNode(std.Block16Slot134* a)
						{
							return;
						}
						internal static unsafe void ReleaseTmNode(std.Block16Slot126* a)
						{
							return;
						}
						/// <summary>
						/// Returns the destination unchanged. No field of A_0 is read, so assigning
						/// through this method leaves a as it was.
						/// </summary>
						[System.Runtime.CompilerServices.SpecialName]
						internal static unsafe std.tt* AssignTt(std.tt* a, std.tt* A_0)
						{
							return a;
						}
						internal static unsafe void OnFeatureConvertingEvent(ExternalEvent* a, nvdb.NetElementSet* srcNetElement, nvdb.NetElementIdConversionSet* netIdSet, nvdb.FeatureSet* dstFeatureSet, nvdb.FeatureTypeSet* dstType, bool* cancelConvert)
						{
						}
						internal static unsafe void OnFeatureConvertedEvent(ExternalEvent* a, nvdb.NetElementSet* srcNetElement, nvdb.NetElementIdConversionSet* netIdSet, nvdb.FeatureSet* dstFeature)
						{
						}
						internal static unsafe void OnNetElementsAttachedEvent(ExternalEvent* a, nvdb.NetElementSet* netElements, nvdb.NetElementIdConversionSet* netIdSet, nvdb.FeatureSet* dstFeatureSet)
						{
						}
						internal static unsafe void OnNetElementsDetachedEvent(ExternalEvent* a, nvdb.NetElementSet* netElements, nvdb.NetElementIdConversionSet* netIdSet, nvdb.FeatureSet* dstFeatureSet)
						{
						}
						internal static unsafe void ResetExternalEvent(ExternalEvent* a)
						{
							return;
						}
						/// <summary>
						/// Like AssignTt, this reads nothing from A_0 and simply returns a.
						/// </summary>
						internal static unsafe ExternalEvent* AssignExternalEvent(ExternalEvent* a, ExternalEvent* A_0)
						{
							return a;
						}
						internal static unsafe void ReleaseEventManager(ExternalEventManager* a)
						{
							// The manager is reinterpreted as another type before skg receives it,
							// so its layout must begin with that type.
							skg((std.ub*)a);
							return;
						}
						internal static unsafe void RegisterEventName(ExternalEventManager* a, std.cx* name)
						{
							// The manager, reinterpreted, and the name go to khm. The name is
							// neither copied nor checked here.
							khm((std.uc*)a, name);
							return;
						}
						internal static unsafe void ReleaseUgWrapper(std.ug* a)
						{
							kho(a);
							return;
						}
						internal static unsafe void ReleaseUhWrapper(std.uh* a)
						{
							khr(a);
							return;
						}
						/// <summary>
						/// Stores only the node address in the first 8 bytes; _Plist is not kept.
						/// </summary>
						internal static unsafe std.ul* InitUlFromNode(std.ul* a, std.ui* _Pnode, std.uk* _Plist)
						{
							*(long*)a = (long)_Pnode;
							return a;
						}
						internal static unsafe std.ua* AllocateUmPointers(std.um* a, ulong _Count)
						{
							if (_Count > 2305843009213693951ul) ThrowBadArrayNewLength();
							ulong b = _Count * 8ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.ua*)c;
						}
						internal static unsafe std.ui* AllocateUnArray56(std.un* a, ulong _Count)
						{
							if (_Count > 329406144173384850ul) ThrowBadArrayNewLength();
							ulong b = _Count * 56ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.ui*)c;
						}
						internal static unsafe void ResetUqState(std.Block16Slot133* a)
						{
							return;
						}
						/// <summary>
						/// FreeUcBlock runs only when the stored address is non-zero.
						/// </summary>
						internal static unsafe void ReleaseUcClearGuard(std.uc._Clear_guard* a)
						{
							ulong b = (ulong)(*(long*)a);
							if (b != 0ul) FreeUcBlock(b);
							return;
						}
						internal static unsafe void ReleaseVbWrapper(std.NativeBlock33* a)
						{
							kjk(a);
							return;
						}
						/// <summary>
						/// Unlike the clear-guard releasers, this one does no zero check. The
						/// stored 8-byte value goes straight to FreeInteropBuffer.
						/// </summary>
						internal static unsafe void ReleaseVdHandle(global::msclr.interop.details.vd* a)
						{
							FreeInteropBuffer(*(long*)a);
							return;
						}
						internal static unsafe void ReleaseVgWrapper(std.vg* a)
						{
							kjm(a);
							return;
						}
						internal static unsafe void ReleaseVhWrapper(std.vh* a)
						{
							kjo(a);
							return;
						}
						internal static unsafe std.uw* InitUwFromNode(std.uw* a, std.vm* _Pnode, std.vn* _Plist)
						{
							*(long*)a = (long)_Pnode;
							return a;
						}
						internal static unsafe void ReleaseVaClearGuard(std.va._Clear_guard* a)
						{
							ulong b = (ulong)(*(long*)a);
							if (b != 0ul) FreeVaBlock(b);
							return;
						}
						internal static unsafe std.uw* AllocateVoPointers(std.vo* a, ulong _Count)
						{
							if (_Count > 2305843009213693951ul) ThrowBadArrayNewLength();
							ulong b = _Count * 8ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.uw*)c;
						}
						/// <summary>
						/// Uses the same 48-byte sizing as AllocateSyArray48, with the same
						/// 4096-byte split.
						/// </summary>
						internal static unsafe std.vm* AllocateViArray48(std.vi* a, ulong _Count)
						{
							if (_Count > 384307168202282325ul) ThrowBadArrayNewLength();
							ulong b = _Count * 48ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.vm*)c;
						}
						internal static unsafe void ResetVuState(std.Block16Slot109* a)
						{
							return;
						}
						/// <summary>
						/// The result is typed as the pointer AssignDqFrom and GetDqMaxSize work
						/// with, and each element takes 32 bytes.
						/// </summary>
						internal static unsafe std.dq* AllocateVkArray32(std.vk* a, ulong _Count)
						{
							// The bound is the largest count whose 32-byte total fits in a ulong.
							// Exactly 128 elements make 4096 bytes and already take the AllocateLargeBlock path.
							if (_Count > 576460752303423487ul) ThrowBadArrayNewLength();
							ulong b = _Count * 32ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.dq*)c;
						}
						/// <summary>
						/// This is a plain reinterpretation with no address adjustment, so both
						/// types must begin at the same address with compatible layouts.
						/// </summary>
						internal static unsafe std.wp* CastEhToWp(std.NativeBlock21* a)
						{
							return (std.wp*)a;
						}
						internal static unsafe void ReleaseEhWrapper(std.NativeBlock21* a)
						{
							kmr(a);
							return;
						}
						internal static unsafe void ReleaseWoWrapper(std.NativeBlock24* a)
						{
							kms(a);
							return;
						}
						internal static unsafe void RangeInitEhInts(std.NativeBlock21* a, int* _First, int* _Last)
						{
						}
						internal static unsafe void RangeInitWoGenerics(std.NativeBlock24* a, nvdb.GenericSet** _First, nvdb.GenericSet** _Last)
						{
						}
						internal static unsafe int* AllocateWpInts(std.wp* a, ulong _Count)
						{
							// The bound is the largest count whose 4-byte total fits in a ulong.
							// 1024 ints make 4096 bytes and go to AllocateLargeBlock.
							if (_Count > 4611686018427387903ul) ThrowBadArrayNewLength();
							ulong b = _Count * 4ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (int*)c;
						}
						internal static unsafe nvdb.GenericSet** AllocateWqGenericSets(std.wq* a, ulong _Count)
						{
							if (_Count > 2305843009213693951ul) ThrowBadArrayNewLength();
							ulong b = _Count * 8ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (nvdb.GenericSet**)c;
						}
						internal static void SetDjgRootTwo()
						{
							// Stores Math.Sqrt(2), which is 1.4142135623730951, into djg.
							// SetDjeReciprocal depends on this value.
							djg = System.Math.Sqrt(2d);
							return;
						}
						/// <summary>
						/// Reads djg, so it must run after SetDjgRootTwo. With djg at
						/// 1.4142135623730951, dje becomes 0.7071067811865475. If djg still holds
						/// 0, the double division gives positive infinity instead of throwing.
						/// </summary>
						internal static void SetDjeReciprocal()
						{
							dje = 1d / djg;
							return;
						}
						internal static void SetDltRootTwo()
						{
							dlt = System.Math.Sqrt(2d);
							return;
						}
						/// <summary>
						/// Reads dlt, so SetDltRootTwo must run first. Otherwise dlr is computed
						/// from whatever dlt holds.
						/// </summary>
						internal static void SetDlrReciprocal()
						{
							dlr = 1d / dlt;
							return;
						}
						/// <summary>
						/// The result is constant and never depends on a. The MarshalAs attribute
						/// makes the bool cross to native code as a single byte.
						/// </summary>
						[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
						internal static unsafe bool CanConvertSpatials(ConvertedSpatialsVariable* a)
						{
							return true;
						}
						internal static unsafe std.Block8Slot03* InitWtFromNode(std.Block8Slot03* a, std.OpaqueBlock32_118* _Pnode, std.Block16Slot47* _Plist)
						{
							*(long*)a = (long)_Pnode;
							return a;
						}
						/// <summary>
						/// Builds the result from four independent bit tests on _Mode. Traced
						/// examples: 0 gives 6, 1 gives 2, 2 gives 4, 3 gives 0, 4 gives 22, and 9
						/// gives 10.
						/// </summary>
						internal static int ComputeOpenMode(int _Mode)
						{
							int a = 0;
							int b;
							// Because a is 0 at this point, b becomes 0 when bit 1 of _Mode is set
							// and 4 when it is clear.
							if ((_Mode & 1) != 0) b = a;
							else b = 4;
							a = b;
							// This flag is added only when bit 2 of _Mode is clear, so setting
							// that input bit removes 2 from the result.
							if ((_Mode & 2) == 0) a = a | 2;
							if ((_Mode & 8) != 0) a = a | 8;
							// Input bit 4 maps to output bit 16, and input bit 8 passes through
							// unchanged on the line above.
							if ((_Mode & 4) != 0) a = a | 16;
							return a;
						}
						internal static void SetDmsRootTwo()
						{
							dms = System.Math.Sqrt(2d);
							return;
						}
						/// <summary>
						/// Reads dms, so SetDmsRootTwo must run first.
						/// </summary>
						internal static void SetDmqReciprocal()
						{
							dmq = 1d / dms;
							return;
						}
						internal static unsafe void ReleaseEiWrapper(std.NativeBlock15* a)
						{
							kph(a);
							return;
						}
						internal static unsafe void RangeInitEiVariables(std.NativeBlock15* a, Variable** _First, Variable** _Last)
						{
						}
						internal static void SetDnfRootTwo()
						{
							dnf = System.Math.Sqrt(2d);
							return;
						}
						/// <summary>
						/// Reads dnf, so SetDnfRootTwo must run first.
						/// </summary>
						internal static void SetDndReciprocal()
						{
							dnd = 1d / dnf;
							return;
						}
						/// <summary>
						/// Returns false regardless of the variable passed in, and the result
						/// crosses as one byte.
						/// </summary>
						[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
						internal static unsafe bool IsVariableConvertible(Variable* a)
						{
							return false;
						}
						/// <summary>
						/// Only A_0 is stored in the first 8 bytes; A_1 is not kept.
						/// </summary>
						internal static unsafe std.xm* InitXmFromPair(std.xm* a, std.js* A_0, std.Block16Slot68* A_1)
						{
							*(long*)a = (long)A_0;
							return a;
						}
						internal static unsafe void ReleaseXpWrapper(std.xp* a)
						{
							kac((std.ok*)a);
							return;
						}
						internal static unsafe void ReleaseXqWrapper(std.xq* a)
						{
							kac((std.ok*)a);
							return;
						}
						internal static void SetDqdRootTwo()
						{
							dqd = System.Math.Sqrt(2d);
							return;
						}
						/// <summary>
						/// Reads dqd, so SetDqdRootTwo must run first.
						/// </summary>
						internal static void SetDqbReciprocal()
						{
							dqb = 1d / dqd;
							return;
						}
						internal static unsafe void ApplyLocationalAttributeValue(ConvertFeatureLocationalAttribute* a, nvdb.Value* proVal)
						{
						}
						/// <summary>
						/// The converter is viewed as a FeaturePropertyConverter and handed to nab,
						/// so its layout must begin with that type.
						/// </summary>
						internal static unsafe void ReleaseRefLinkPartConverter(RefLinkPartPropertyConverter* a)
						{
							nab((FeaturePropertyConverter*)a);
							return;
						}
						/// <summary>
						/// ReleaseExtentLengthConverter, ReleaseExtentLengthMeterConverter and
						/// ReleaseStationLengthConverter all forward to ksc through the same cast.
						/// A change to ksc affects all three converters.
						/// </summary>
						internal static unsafe void ReleaseExtentLengthConverter(ConvertFeatureExtentLength* a)
						{
							ksc((ConvertFeatureLocationalAttribute*)a);
							return;
						}
						internal static unsafe void ReleaseExtentLengthMeterConverter(ConvertFeatureExtentLengthInMeter* a)
						{
							ksc((ConvertFeatureLocationalAttribute*)a);
							return;
						}
						internal static unsafe void ReleaseStationLengthConverter(ConvertFeatureStationLength* a)
						{
							ksc((ConvertFeatureLocationalAttribute*)a);
							return;
						}
						internal static void SetDqxRootTwo()
						{
							dqx = System.Math.Sqrt(2d);
							return;
						}
						/// <summary>
						/// Reads dqx, so SetDqxRootTwo must run first.
						/// </summary>
						internal static void SetDqvReciprocal()
						{
							dqv = 1d / dqx;
							return;
						}
						internal static void SetDssRootTwo()
						{
							dss = System.Math.Sqrt(2d);
							return;
						}
						/// <summary>
						/// Reads dss, so SetDssRootTwo must run first.
						/// </summary>
						internal static void SetDsqReciprocal()
						{
							dsq = 1d / dss;
							return;
						}
						/// <summary>
						/// Returns the smaller of the two values reported by smn and smm. Example:
						/// with smn at 5 and smm at 3, the result is 3.
						/// </summary>
						internal static unsafe double GetMinLinkExtent(global::Cyvovo.Core.LinkExtent* e)
						{
							double a;
							// On a tie the else branch runs and returns smn. The chosen helper is
							// called a second time to get the value, so both calls must return the
							// same result.
							if (smn(e) > smm(e)) a = smm(e);
							else a = smn(e);
							return a;
						}
						/// <summary>
						/// Returns the larger of the two values. With smn at 5 and smm at 3, the
						/// result is 5. On a tie the else branch returns smm.
						/// </summary>
						internal static unsafe double GetMaxLinkExtent(global::Cyvovo.Core.LinkExtent* e)
						{
							double a;
							if (smn(e) > smm(e)) a = smn(e);
							else a = smm(e);
							return a;
						}
						internal static unsafe void ReleaseXxWrapper(std.xx* a)
						{
							ktc(a);
							return;
						}
						internal static unsafe void RangeInitXxExtents(std.xx* a, global::Cyvovo.Core.LinkExtent* _First, global::Cyvovo.Core.LinkExtent* _Last)
						{
						}
						internal static void SetDzmRootTwo()
						{
							dzm = System.Math.Sqrt(2d);
							return;
						}
						internal static void SetDzkReciprocal()
						{
							// Reads dzm, so SetDzmRootTwo must run first.
							dzk = 1d / dzm;
							return;
						}
						/// <summary>
						/// Returns how many wide characters the multibyte input needs, plus one
						/// extra slot.
						/// </summary>
						internal static unsafe ulong GetWideLengthFromMultiByte(sbyte* _str, ulong _count)
						{
							// The next call casts _count to int. Anything above int.MaxValue
							// therefore throws here, before it could be truncated.
							if (_count > 2147483647ul) throw new System.ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
							// Passing a null output buffer with a size of 0 makes
							// MultiByteToWideChar report the required length without writing
							// anything.
							ulong a = (ulong)MultiByteToWideChar(65001u, 0u, _str, (int)_count, null, 0);
							// A zero result counts as failure only when the input was non-empty.
							// Empty input reports 0, and the method then returns 1.
							if (a == 0ul && _count != 0ul) throw new System.ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
							// The extra 1 reserves a slot for a terminator. Example: if the call
							// reports 5 wide characters, the method returns 6.
							return a + 1ul;
						}
						/// <summary>
						/// Returns a without reading anything from A_0. MoveErrorEventHandler and
						/// AssignSpatialWrapper behave the same way.
						/// </summary>
						internal static unsafe IErrorEventHandler* AssignErrorEventHandler(IErrorEventHandler* a, IErrorEventHandler* A_0)
						{
							return a;
						}
						internal static unsafe IErrorEventHandler* MoveErrorEventHandler(IErrorEventHandler* a, IErrorEventHandler* A_0)
						{
							return a;
						}
						internal static unsafe void ReleaseXjWrapper(std.xj* a)
						{
							// The same pointer is passed to lbh under two different types.
							// ReleaseWwWrapper makes the identical call.
							lbh((std.Block16Slot47*)a, (std.zn*)a);
							return;
						}
						internal static unsafe SpatialWrapper* AssignSpatialWrapper(SpatialWrapper* a, SpatialWrapper* A_0)
						{
							return a;
						}
						internal static unsafe void ReleaseYkWrapper(std.yk* a)
						{
							lbe((std.Block16Slot50*)a, (std.zl*)a);
							return;
						}
						internal static unsafe void ReleaseYlWrapper(std.yl* a)
						{
							lbc((std.Block16Slot51*)a, (std.zj*)a);
							return;
						}
						internal static unsafe void ReleaseYnWrapper(std.yn* a)
						{
							lba((std.Block16Slot80*)a, (std.zg*)a);
							return;
						}
						internal static unsafe EqAttributeTypeIdWithValueExp* GetLocationExpression(LocationOnNetElement* a)
						{
							// Reads the first 8 bytes as an address and returns it without
							// checking it, so a stored zero comes back as null.
							return (EqAttributeTypeIdWithValueExp*)*(long*)a;
						}
						internal static unsafe void ReleaseYsWrapper(std.NativeBlock27* a)
						{
							kyy(a);
							return;
						}
						internal static unsafe void ReleaseYzWrapper(std.NativeBlock06* a)
						{
							kzb(a);
							return;
						}
						internal static unsafe int* GetDpIntPointer(std.NativeBlock22* a)
						{
							// Reads the first 8 bytes as an int pointer, unchecked and without
							// copying any data.
							return (int*)*(long*)a;
						}
						internal static unsafe void ReleaseVeHandle(global::msclr.interop.details.ve* a)
						{
							FreeInteropBuffer(*(long*)a);
							return;
						}
						internal static unsafe void ReleaseZaWrapper(std.za* a)
						{
							kzi(a);
							return;
						}
						internal static unsafe void ReleaseZbWrapper(std.zb* a)
						{
							kzk(a);
							return;
						}
						internal static unsafe void ReleaseWwWrapper(std.ww* a)
						{
							lbh((std.Block16Slot47*)a, (std.zn*)a);
							return;
						}
						internal static unsafe void ReleaseZcWrapper(std.zc* a)
						{
							kzm(a);
							return;
						}
						internal static unsafe void ReleaseZdWrapper(std.zd* a)
						{
							FreeZdBuffer(a);
							return;
						}
						/// <summary>
						/// The stored address is passed to kzb only when it is non-zero.
						/// </summary>
						internal static unsafe void ReleaseZeClearGuard(std.ze* a)
						{
							ulong b = (ulong)(*(long*)a);
							if (b != 0ul) kzb(b);
							return;
						}
						internal static unsafe std.zg* CastYdToZg(std.yd* a)
						{
							return (std.zg*)a;
						}
						/// <summary>
						/// laf is applied to the destination first, then lbl copies from _Right,
						/// with a default _Copy_tag selecting the copying overload. The identity
						/// guard keeps self-assignment from reaching either call.
						/// </summary>
						internal static unsafe std.yd* AssignYdFrom(std.yd* a, std.yd* _Right)
						{
							if (a != _Right)
							{
								laf(a);
								std.yd._Copy_tag b = default;
								lbl(a, _Right, b);
							}
							return a;
						}
						internal static unsafe std.zj* CastYeToZj(std.ye* a)
						{
							return (std.zj*)a;
						}
						/// <summary>
						/// Uses the same guarded order as AssignYdFrom: lag, then lbm with a
						/// default _Copy_tag.
						/// </summary>
						internal static unsafe std.ye* AssignYeFrom(std.ye* a, std.ye* _Right)
						{
							if (a != _Right)
							{
								lag(a);
								std.ye._Copy_tag b = default;
								lbm(a, _Right, b);
							}
							return a;
						}
						internal static unsafe std.zl* CastYfToZl(std.yf* a)
						{
							return (std.zl*)a;
						}
						/// <summary>
						/// Uses the same guarded order again: lah, then lbn.
						/// </summary>
						internal static unsafe std.yf* AssignYfFrom(std.yf* a, std.yf* _Right)
						{
							if (a != _Right)
							{
								lah(a);
								std.yf._Copy_tag b = default;
								lbn(a, _Right, b);
							}
							return a;
						}
						/// <summary>
						/// ReleaseZdWrapper is the only caller shown here. The steps mirror
						/// FreeStructArray24, with lbj as the cleanup call and 40 as the size
						/// passed to Module1.delete.
						/// </summary>
						internal static unsafe void FreeZdBuffer(std.zd* a)
						{
							lbj((std.zw*)a, *(long*)a);
							ulong b = 40ul;
							global::Module1.delete((void*)*(long*)a, 40ul);
							return;
						}
						internal static unsafe std.zs* InitZsFromNode(std.zs* a, std.zo* _Pnode, std.zr* _Plist)
						{
							*(long*)a = (long)_Pnode;
							return a;
						}
						internal static unsafe void RangeInitYsTaskTypes(std.NativeBlock27* a, nvdb.TaskTypeSet** _First, nvdb.TaskTypeSet** _Last)
						{
						}
						internal static unsafe void RangeInitYzShapeExpressions(std.NativeBlock06* a, ShapeAttributeExpression** _First, ShapeAttributeExpression** _Last)
						{
						}
						internal static unsafe ShapeAttributeExpression** AllocateZhShapeExpressions(std.zh* a, ulong _Count)
						{
							if (_Count > 2305843009213693951ul) ThrowBadArrayNewLength();
							ulong b = _Count * 8ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (ShapeAttributeExpression**)c;
						}
						/// <summary>
						/// The first 8 bytes are overwritten with the result of lbp. The previous
						/// value is not released here, so anything it held must already be
						/// released.
						/// </summary>
						internal static unsafe void ResetWwToNode(std.ww* a)
						{
							*(long*)a = (long)lbp((std.zn*)a);
							return;
						}
						internal static unsafe std.yb* AllocateZtPointers(std.zt* a, ulong _Count)
						{
							if (_Count > 2305843009213693951ul) ThrowBadArrayNewLength();
							ulong b = _Count * 8ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.yb*)c;
						}
						internal static unsafe std.yc* AllocateZvPointers(std.zv* a, ulong _Count)
						{
							if (_Count > 2305843009213693951ul) ThrowBadArrayNewLength();
							ulong b = _Count * 8ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.yc*)c;
						}
						internal static unsafe std.zq* AllocateZuArray72(std.zu* a, ulong _Count)
						{
							if (_Count > 256204778801521550ul) ThrowBadArrayNewLength();
							ulong b = _Count * 72ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.zq*)c;
						}
						internal static unsafe std.zo* AllocateZwArray40(std.zw* a, ulong _Count)
						{
							if (_Count > 461168601842738790ul) ThrowBadArrayNewLength();
							ulong b = _Count * 40ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.zo*)c;
						}
						/// <summary>
						/// The comparison is left entirely to EqualsCString, and its result crosses
						/// as one byte.
						/// </summary>
						[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
						internal static unsafe bool IsCxEqualToString(std.cx* _Left, sbyte* _Right)
						{
							return EqualsCString(_Left, _Right);
						}
						internal static unsafe void ReleaseAalWrapper(std.Block16Slot124* a)
						{
							return;
						}
						internal static unsafe void ReleaseAamWrapper(std.aam* a)
						{
							return;
						}
						internal static unsafe void ReleaseAasWrapper(std.aas* a)
						{
							lcn((std.aat*)a);
							return;
						}
						internal static unsafe nvdb.TaskTypeSet** AllocateTaskTypeSets(std.yw* a, ulong _Count)
						{
							if (_Count > 2305843009213693951ul) ThrowBadArrayNewLength();
							ulong b = _Count * 8ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (nvdb.TaskTypeSet**)c;
						}
						internal static unsafe std.OpaqueBlock32_118* AllocateZnArray32(std.zn* a, ulong _Count)
						{
							if (_Count > 576460752303423487ul) ThrowBadArrayNewLength();
							ulong b = _Count * 32ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.OpaqueBlock32_118*)c;
						}
						internal static unsafe std.cx* AllocateHvArray32(std.hv* a, ulong _Count)
						{
							if (_Count > 576460752303423487ul) ThrowBadArrayNewLength();
							ulong b = _Count * 32ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.cx*)c;
						}
						/// <summary>
						/// FreeYqBlock runs only when the stored address is non-zero.
						/// </summary>
						internal static unsafe void ReleaseYqClearGuard(std.yq._Clear_guard* a)
						{
							ulong b = (ulong)(*(long*)a);
							if (b != 0ul) FreeYqBlock(b);
							return;
						}
						internal static unsafe void ReleaseAbeWrapper(std.abe* a)
						{
							ldz((std.abf*)a);
							return;
						}
						internal static unsafe std.zy* AllocateZgArray56(std.zg* a, ulong _Count)
						{
							if (_Count > 329406144173384850ul) ThrowBadArrayNewLength();
							ulong b = _Count * 56ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.zy*)c;
						}
						internal static unsafe std.OpaqueBlock40_122* AllocateZjArray40(std.zj* a, ulong _Count)
						{
							if (_Count > 461168601842738790ul) ThrowBadArrayNewLength();
							ulong b = _Count * 40ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.OpaqueBlock40_122*)c;
						}
						internal static unsafe std.OpaqueBlock88_121* AllocateZlArray88(std.zl* a, ulong _Count)
						{
							if (_Count > 209622091746699450ul) ThrowBadArrayNewLength();
							ulong b = _Count * 88ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.OpaqueBlock88_121*)c;
						}
						internal static unsafe void ReleaseAbhWrapper(std.abh* a)
						{
							ldz((std.abf*)a);
							return;
						}
						internal static unsafe void ReleaseAblWrapper(std.abl* a)
						{
							les((std.abm*)a);
							return;
						}
						internal static unsafe void ReleaseAboWrapper(std.abo* a)
						{
							les((std.abm*)a);
							return;
						}
						internal static unsafe std.abc* AllocateAbnArray48(std.abn* a, ulong _Count)
						{
							if (_Count > 384307168202282325ul) ThrowBadArrayNewLength();
							ulong b = _Count * 48ul;
							void* c;
							if (b >= 4096ul) c = AllocateLargeBlock(b);
							else if (b != 0ul) c = @new(b);
							else c = default;
							return (std.abc*)c;
						}
						/// <summary>
						/// The stored message address is passed to
						/// __std_system_error_deallocate_message without a zero check of its own.
						/// </summary>
						internal static unsafe void FreeSystemErrorMessage(std._System_error_message* a)
						{
							__std_system_error_deallocate_message(*(long*)a);
							return;
						}
						internal static unsafe long* CastQwToLongPointer(std.qw* _Source)
						{
							return (long*)_Source;
						}
						/// <summary>
						/// Every listed order reaches a break, and any other value skips the
						/// switch. Either way, the method returns without touching any state.
						/// </summary>
						internal static void ApplyMemoryOrder(std.memory_order _Order)
						{
							switch (_Order)
							{
							case std.memory_order.memory_order_relaxed:
								break;
							case std.memory_order.memory_order_consume:
								break;
							case std.memory_order.memory_order_acquire:
								break;
							case std.memory_order.memory_order_release:
								break;
							case std.memory_order.memory_order_acq_rel:
								break;
							case std.memory_order.memory_order_seq_cst:
								break;
							}
							return;
						}
						internal static unsafe void ResetGenericErrorCategory(std._Generic_error_category* a)
						{
							return;
						}
						internal static unsafe std._Generic_error_category* IdentityGenericErrorCategory(std._Generic_error_category* _Val)
						{
							return _Val;
						}
						internal static unsafe void ResetErrorCategory(std.error_category* a)
						{
							return;
						}
						internal static unsafe void ResetSystemErrorCategory(std._System_error_category* a)
						{
							return;
						}
						internal static unsafe std._System_error_category* IdentitySystemErrorCategory(std._System_error_category* _Val)
						{
							return _Val;
						}
						/// <summary>
						/// Identical to CastQwToLongPointer: the same address comes back under a
						/// different pointer type.
						/// </summary>
						internal static unsafe long* CastQwToLongPointerW(std.qw* _Source)
						{
							return (long*)_Source;
						}
						/// <summary>
						/// Reinterprets the bits without any range check. A stored value above
						/// long.MaxValue comes back negative; for example, ulong.MaxValue reads as
						/// -1.
						/// </summary>
						internal static unsafe long ReadLongFromUlongPointer(ulong* _Source)
						{
							return *(long*)_Source;
						}
						internal static void SetEgtRootTwo()
						{
							egt = System.Math.Sqrt(2d);
							return;
						}
						/// <summary>
						/// Reads egt, so SetEgtRootTwo must run first.
						/// </summary>
						internal static void SetEgrReciprocal()
						{
							egr = 1d / egt;
							return;
						}
						internal static unsafe void ApplyTaskPropertyValue(ConvertFeatureTaskProperty* a, nvdb.Value* proVal)
						{
						}
						internal static unsafe void ClearCxState(std.cx* a)
						{
							lgi(a, 0ul);
							return;
						}
						/// <summary>
						/// Adds _Pos times 32 to the base address stored in a's first 8 bytes.
						/// Example: _Pos 3 gives base plus 96. Nothing checks _Pos against an
						/// element count, so callers must keep it in range.
						/// </summary>
						internal static unsafe std.cx* GetDnElementAt(std.NativeBlock32* a, ulong _Pos)
						{
							return (std.cx*)((long)(_Pos * 32ul) + *(long*)a);
						}
						/// <summary>
						/// Returns a after ljx, so several appends can be chained.
						/// </summary>
						internal static unsafe std.cx* AppendCxChar(std.cx* a, sbyte _Ch)
						{
							ljx(a, _Ch);
							return a;
						}
						/// <summary>
						/// Compares only the first 8 bytes of each object. Two values holding the
						/// same stored value count as equal.
						/// </summary>
						[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
						internal static unsafe bool IsCbNotEqual(std.cb* a, std.cb* _Right)
						{
							return *(long*)a != *(long*)_Right;
						}
						/// <summary>
						/// Adds 1 to the stored 64-bit value in place and returns the same object.
						/// Example: a stored 100 becomes 101.
						/// </summary>
						internal static unsafe std.cb* IncrementCb(std.cb* a)
						{
							*(long*)a = *(long*)a + 1L;
							return a;
						}
					}
				}
			}
		}
	}
}
