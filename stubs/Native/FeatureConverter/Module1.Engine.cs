// Stand-in for the native functions of the feature converter's C++ half (generated from their call
// sites): the memory functions - allocate a size, free a block's address, throw on a too-large
// array - do their work on the process heap (Module1.Memory.cs); the container and engine
// functions, which no job reaches, stop with NotSupportedException naming the function.
#pragma warning disable CS0436
internal partial class Module1
{
    internal static unsafe void mvd(global::std.akj* p0, long p1) { throw new System.NotSupportedException("mvd"); }
    internal static unsafe void ndy(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe double frd;
    internal static unsafe void nge(global::boost.ank* p0) { throw new System.NotSupportedException("nge"); }
    internal static unsafe void kca(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void ConstructIteratorRange(global::boost.anl* p0, global::std.NativeStdString* p1, global::boost.iterator_range_detail.range_tag p2) { throw new System.NotSupportedException("ConstructIteratorRange"); }
    internal static unsafe global::boost.mpl.adc* emx;
    internal static unsafe bool nhj(global::boost.algorithm.ang* p0, global::boost.algorithm.ang* p1) { throw new System.NotSupportedException("nhj"); }
    internal static unsafe void ngm(global::boost.algorithm.detail.ack* p0, global::boost.anl* p1, global::std.ie p2, global::std.ie p3) { throw new System.NotSupportedException("ngm"); }
    internal static unsafe double frt;
    internal static unsafe global::Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkTable* ConstructFeature2RefLinkTable(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkTable* p0) { throw new System.NotSupportedException("ConstructFeature2RefLinkTable"); }
    internal static unsafe void DestructFeature2RefLinkTable(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.Feature2RefLink.Feature2RefLinkTable* p0) { throw new System.NotSupportedException("DestructFeature2RefLinkTable"); }
    internal static unsafe double fsm;
    internal static unsafe void nim(global::std.anr* p0) { throw new System.NotSupportedException("nim"); }
    internal static unsafe double fst;
    internal static unsafe void njp(global::std.Block16Slot95* p0, global::std.aol* p1) { throw new System.NotSupportedException("njp"); }
    internal static unsafe void njj(global::std.ant* p0) { throw new System.NotSupportedException("njj"); }
    internal static unsafe void ThrowBadArrayNewLength() { throw new System.OverflowException("bad array new length"); }
    internal static unsafe void* AllocateLargeBlock(ulong p0) => global::Module1.@new(p0);
    internal static unsafe void nki(global::std.aot* p0) { throw new System.NotSupportedException("nki"); }
    internal static unsafe double ftc;
    internal static unsafe void nlj(global::std.apg* p0) { throw new System.NotSupportedException("nlj"); }
    internal static unsafe double ftj;
    internal static unsafe double ftp;
    internal static unsafe void nnf(global::std.Block16Slot60* p0, global::std.apu* p1) { throw new System.NotSupportedException("nnf"); }
    internal static unsafe global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ShapeValue** UninitializedCopyShapeValues(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ShapeValue** p0, global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ShapeValue** p1, global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ShapeValue** p2, global::std.hd* p3) { throw new System.NotSupportedException("UninitializedCopyShapeValues"); }
    internal static unsafe void nnq(global::std.apz* p0) { throw new System.NotSupportedException("nnq"); }
    internal static unsafe double fwt;
    internal static unsafe void npq(global::std.Block16Slot79* p0, global::std.aqq* p1) { throw new System.NotSupportedException("npq"); }
    internal static unsafe void npn(global::std.Block16Slot94* p0, global::std.aqo* p1) { throw new System.NotSupportedException("npn"); }
    internal static unsafe long nps(global::std.aqo* p0) { throw new System.NotSupportedException("nps"); }
    internal static unsafe void nqn(global::std.aqw* p0) { throw new System.NotSupportedException("nqn"); }
    internal static unsafe void nqo(global::std.aqy* p0) { throw new System.NotSupportedException("nqo"); }
    internal static unsafe double fxd;
    internal static unsafe void nry(global::std.Block16Slot61* p0, global::std.arl* p1) { throw new System.NotSupportedException("nry"); }
    internal static unsafe void nrs(global::std.NativeBlock22* p0, int* p1) { throw new System.NotSupportedException("nrs"); }
    internal static unsafe void nsh(global::std.arq* p0) { throw new System.NotSupportedException("nsh"); }
    internal static unsafe double fxo;
    internal static unsafe void nsy(global::std.ary* p0) { throw new System.NotSupportedException("nsy"); }
    internal static unsafe void nti(global::std.asg* p0, long p1) { throw new System.NotSupportedException("nti"); }
    internal static unsafe void ntq(global::std.asl* p0) { throw new System.NotSupportedException("ntq"); }
    internal static unsafe void FreeArvBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe double fyk;
    internal static unsafe void nus(global::std.Block16Slot93* p0, global::std.asv* p1) { throw new System.NotSupportedException("nus"); }
    internal static unsafe void nuy(global::std.asy* p0) { throw new System.NotSupportedException("nuy"); }
    internal static unsafe double fyv;
    internal static unsafe void nwf(global::std.Block16Slot59* p0, global::std.atg* p1) { throw new System.NotSupportedException("nwf"); }
    internal static unsafe void nwb(global::std.apl* p0) { throw new System.NotSupportedException("nwb"); }
    internal static unsafe void nwo(global::std.atl* p0) { throw new System.NotSupportedException("nwo"); }
    internal static unsafe double fze;
    internal static unsafe double fzp;
    internal static unsafe void nxx(global::std.Block16Slot92* p0, global::std.atx* p1) { throw new System.NotSupportedException("nxx"); }
    internal static unsafe void nxp(global::std.anv* p0) { throw new System.NotSupportedException("nxp"); }
    internal static unsafe void nyr(global::std.auc* p0) { throw new System.NotSupportedException("nyr"); }
    internal static unsafe double gab;
    internal static unsafe void nzo(global::std.aul* p0) { throw new System.NotSupportedException("nzo"); }
    internal static unsafe void nzr(global::std.aum* p0) { throw new System.NotSupportedException("nzr"); }
    internal static unsafe void FreeAuhBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void oaz(global::std.avc* p0) { throw new System.NotSupportedException("oaz"); }
    internal static unsafe void obm(global::std.avj* p0, long p1) { throw new System.NotSupportedException("obm"); }
    internal static unsafe void obt(global::std.avo* p0) { throw new System.NotSupportedException("obt"); }
    internal static unsafe void FreeAvaBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe double gba;
    internal static unsafe void ofe(global::std.Block16Slot91* p0, global::std.awx* p1) { throw new System.NotSupportedException("ofe"); }
    internal static unsafe void odq(global::std.awi* p0) { throw new System.NotSupportedException("odq"); }
    internal static unsafe void odt(global::std.awj* p0) { throw new System.NotSupportedException("odt"); }
    internal static unsafe void odv(global::std.awk* p0) { throw new System.NotSupportedException("odv"); }
    internal static unsafe void ody(global::std.awl* p0) { throw new System.NotSupportedException("ody"); }
    internal static unsafe void oea(global::std.NativeBlock36* p0) { throw new System.NotSupportedException("oea"); }
    internal static unsafe void oec(global::std.avu* p0) { throw new System.NotSupportedException("oec"); }
    internal static unsafe global::TreeNodeEntry* TreeMapFindNode(global::TreeMapBase* p0, int* p1) { throw new System.NotSupportedException("TreeMapFindNode"); }
    internal static unsafe void MakeTreeMapIterator(global::TreeIteratorPtr* p0, global::TreeNodeEntry* p1, global::std.Block16Slot76* p2) { throw new System.NotSupportedException("MakeTreeMapIterator"); }
    internal static unsafe void MakeTreeMapConstIterator(global::std.OpaqueBlock8_100* p0, global::TreeNodeEntry* p1, global::std.Block16Slot76* p2) { throw new System.NotSupportedException("MakeTreeMapConstIterator"); }
    internal static unsafe global::TreeSetNodeEntry* TreeSetFindNode(global::TreeSetBase* p0, int* p1) { throw new System.NotSupportedException("TreeSetFindNode"); }
    internal static unsafe void MakeTreeSetIterator(global::TreeIteratorRef* p0, global::TreeSetNodeEntry* p1, global::std.Block16Slot65* p2) { throw new System.NotSupportedException("MakeTreeSetIterator"); }
    internal static unsafe void MakeTreeSetConstIterator(global::OpaqueBlock8_91* p0, global::TreeSetNodeEntry* p1, global::std.Block16Slot65* p2) { throw new System.NotSupportedException("MakeTreeSetConstIterator"); }
    internal static unsafe void TreeListInsert(global::TreeListBase* p0, global::BucketAllocator* p1, global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionTableEntry** p2) { throw new System.NotSupportedException("TreeListInsert"); }
    internal static unsafe void TreeMapClear(global::TreeMapBase* p0) { throw new System.NotSupportedException("TreeMapClear"); }
    internal static unsafe void TreeMapCopy(global::TreeMapBase* p0, global::TreeMapBase* p1, global::TreeMapBase._Copy_tag p2) { throw new System.NotSupportedException("TreeMapCopy"); }
    internal static unsafe void TreeSetClear(global::TreeSetBase* p0) { throw new System.NotSupportedException("TreeSetClear"); }
    internal static unsafe void TreeSetCopy(global::TreeSetBase* p0, global::TreeSetBase* p1, global::TreeSetBase._Copy_tag p2) { throw new System.NotSupportedException("TreeSetCopy"); }
    internal static unsafe void ReleaseTreeMapProxy(global::TreeMapProxyBase* p0) { throw new System.NotSupportedException("ReleaseTreeMapProxy"); }
    internal static unsafe void ReleaseTreeMapProxyRoot(global::TreeMapProxyRoot* p0) { throw new System.NotSupportedException("ReleaseTreeMapProxyRoot"); }
    internal static unsafe void ThrowLengthError() { throw new System.NotSupportedException("ThrowLengthError"); }
    internal static unsafe void* AllocateLarge(ulong p0) => global::Module1.@new(p0);
    internal static unsafe void FreeTreeListNodes(global::BucketProxy* p0, global::BucketAllocator* p1) { throw new System.NotSupportedException("FreeTreeListNodes"); }
    internal static unsafe double Sqrt2Copy1;
    internal static unsafe void FreeVectorNodeChain(global::Block16Slot89* p0, global::VectorNodeBase* p1) { throw new System.NotSupportedException("FreeVectorNodeChain"); }
    internal static unsafe void FreeListNodeChain(global::Block16Slot57* p0, global::VectorNodeAllocator* p1) { throw new System.NotSupportedException("FreeListNodeChain"); }
    internal static unsafe void FreeProxyNodeChain(global::Block16Slot66* p0, global::ListNodeAllocator* p1) { throw new System.NotSupportedException("FreeProxyNodeChain"); }
    internal static unsafe void FreeProxyHolderA(global::ProxyHolderA* p0) { throw new System.NotSupportedException("FreeProxyHolderA"); }
    internal static unsafe void FreeProxyHolderB(global::ProxyHolderB* p0) { throw new System.NotSupportedException("FreeProxyHolderB"); }
    internal static unsafe void TidyNativeBlock48(global::NativeBlock48* p0) { throw new System.NotSupportedException("TidyNativeBlock48"); }
    internal static unsafe void VectorClear(global::VectorBase* p0) { throw new System.NotSupportedException("VectorClear"); }
    internal static unsafe void VectorCopy(global::VectorBase* p0, global::VectorBase* p1, global::VectorBase._Copy_tag p2) { throw new System.NotSupportedException("VectorCopy"); }
    internal static unsafe void VectorAltClear(global::VectorBaseAlt* p0) { throw new System.NotSupportedException("VectorAltClear"); }
    internal static unsafe void VectorAltCopy(global::VectorBaseAlt* p0, global::VectorBaseAlt* p1, global::VectorBaseAlt._Copy_tag p2) { throw new System.NotSupportedException("VectorAltCopy"); }
    internal static unsafe void FreeHashBuckets(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void ReleaseHashProxyRoot(global::HashProxyRoot* p0) { throw new System.NotSupportedException("ReleaseHashProxyRoot"); }
    internal static unsafe double Sqrt2Copy2;
    internal static unsafe double Sqrt2Copy3;
    internal static unsafe void TidyStringBuffer(global::StringBufferBase* p0) { throw new System.NotSupportedException("TidyStringBuffer"); }
    internal static unsafe void TidyStringBufferAlt(global::StringBufferAlt* p0) { throw new System.NotSupportedException("TidyStringBufferAlt"); }
    internal static unsafe void MakeHashBucketIterator(global::OpaqueBlock8_111* p0, global::VectorNodeIterator* p1, global::Block16Slot89* p2) { throw new System.NotSupportedException("MakeHashBucketIterator"); }
    internal static unsafe void FreeStringBuckets(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void ReleaseStringProxyRoot(global::StringProxyRoot* p0) { throw new System.NotSupportedException("ReleaseStringProxyRoot"); }
    internal static unsafe double Sqrt2Copy4;
    internal static unsafe void FreeStringMapNodes(global::Block16Slot62* p0, global::StringMapEntry* p1) { throw new System.NotSupportedException("FreeStringMapNodes"); }
    internal static unsafe void FreeStringMapAltNodes(global::Block16Slot67* p0, global::StringMapAllocator* p1) { throw new System.NotSupportedException("FreeStringMapAltNodes"); }
    internal static unsafe void TidyValueVector(global::NativeBlock14* p0) { throw new System.NotSupportedException("TidyValueVector"); }
    internal static unsafe void TidySameNetAssocVector(global::NativeBlock05* p0) { throw new System.NotSupportedException("TidySameNetAssocVector"); }
    internal static unsafe void TidyAssocVector(global::NativeBlock04* p0) { throw new System.NotSupportedException("TidyAssocVector"); }
    internal static unsafe void TidyStringSetVector(global::NativeBlock34* p0) { throw new System.NotSupportedException("TidyStringSetVector"); }
    internal static unsafe void ReleaseConverterProxyRootA(global::ConverterProxyRootA* p0) { throw new System.NotSupportedException("ReleaseConverterProxyRootA"); }
    internal static unsafe void ReleaseConverterProxyRootB(global::ConverterProxyRootB* p0) { throw new System.NotSupportedException("ReleaseConverterProxyRootB"); }
    internal static unsafe double Sqrt2Copy5;
    internal static unsafe void TidyBaseShapeVector(global::BaseShapeBase* p0) { throw new System.NotSupportedException("TidyBaseShapeVector"); }
    internal static unsafe double Sqrt2Copy6;
    internal static unsafe global::OpaqueBlock40_123* ShapeAttributeFindNode(global::ShapeAttributeBase* p0, global::nvdb.ShapeAttributeType* p1) { throw new System.NotSupportedException("ShapeAttributeFindNode"); }
    internal static unsafe void MakeShapeAttributeIterator(global::OpaqueBlock8_80* p0, global::OpaqueBlock40_123* p1, global::Block16Slot52* p2) { throw new System.NotSupportedException("MakeShapeAttributeIterator"); }
    internal static unsafe void FreeShapeAttributeNodes(global::Block16Slot52* p0, global::ShapeNodeAllocator* p1) { throw new System.NotSupportedException("FreeShapeAttributeNodes"); }
    internal static unsafe global::ShapeMapNode* ShapeMapFindNode(global::ShapeMapBase* p0, int* p1) { throw new System.NotSupportedException("ShapeMapFindNode"); }
    internal static unsafe void MakeShapeMapIterator(global::ShapeAttributeRefIterator* p0, global::ShapeMapNode* p1, global::Block16Slot86* p2) { throw new System.NotSupportedException("MakeShapeMapIterator"); }
    internal static unsafe void MakeShapeMapConstIterator(global::OpaqueBlock8_109* p0, global::ShapeMapNode* p1, global::Block16Slot86* p2) { throw new System.NotSupportedException("MakeShapeMapConstIterator"); }
    internal static unsafe void FreeShapeMapNodes(global::Block16Slot86* p0, global::ShapeMapAllocator* p1) { throw new System.NotSupportedException("FreeShapeMapNodes"); }
    internal static unsafe void ShapeValuesEmplaceBack(global::std.NativeBlock07* p0, global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ShapeValue** p1) { throw new System.NotSupportedException("ShapeValuesEmplaceBack"); }
    internal static unsafe void ReleaseShapeListProxyBase(global::ShapeListProxyBase* p0) { throw new System.NotSupportedException("ReleaseShapeListProxyBase"); }
    internal static unsafe double Sqrt2Copy7;
    internal static unsafe void ExpressionListInsert(global::ExpressionArray* p0, void* p1, global::Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression** p2) { throw new System.NotSupportedException("ExpressionListInsert"); }
    internal static unsafe void MakeExpressionIterator(global::ExpressionBase* p0, void* p1, global::ExpressionHeader* p2) { throw new System.NotSupportedException("MakeExpressionIterator"); }
    internal static unsafe void ReleaseExpressionProxyBase(global::ExpressionProxyBase* p0) { throw new System.NotSupportedException("ReleaseExpressionProxyBase"); }
    internal static unsafe double Sqrt2Copy8;
    internal static unsafe void FreeExpressionNodes(global::Block16Slot83* p0, global::ExpressionAllocator* p1) { throw new System.NotSupportedException("FreeExpressionNodes"); }
    internal static unsafe void* AllocateExpressionHead(global::ExpressionAllocator* p0) { throw new System.NotSupportedException("AllocateExpressionHead"); }
    internal static unsafe void ReleaseObjectProxyBase(global::ObjectProxyBase* p0) { throw new System.NotSupportedException("ReleaseObjectProxyBase"); }
    internal static unsafe void ReleaseObjectProxyAltBase(global::ObjectProxyAltBase* p0) { throw new System.NotSupportedException("ReleaseObjectProxyAltBase"); }
    internal static unsafe void ReleaseObjectProxyRootBase(global::ObjectProxyRootBase* p0) { throw new System.NotSupportedException("ReleaseObjectProxyRootBase"); }
    internal static unsafe double Sqrt2Copy9;
    internal static unsafe double Sqrt2Copy10;
    internal static unsafe void qhd(global::std.bod* p0) { throw new System.NotSupportedException("qhd"); }
    internal static unsafe void szl(global::std.bog* p0, global::std.bnp* p1, global::std._Container_base0* p2) { throw new System.NotSupportedException("szl"); }
    internal static unsafe void qhh(global::std.NativeBlock41* p0) { throw new System.NotSupportedException("qhh"); }
    internal static unsafe void qhj(global::std.boj* p0) { throw new System.NotSupportedException("qhj"); }
    internal static unsafe void qhl(global::std.bok* p0) { throw new System.NotSupportedException("qhl"); }
    internal static unsafe void szm(global::std.boh* p0, global::Cyvovo.Beldalio.Core.IO.FeatureConverter.EqAttributeTypeIdWithValueExp** p1, global::std._Container_base0* p2) { throw new System.NotSupportedException("szm"); }
    internal static unsafe void qgz(global::std.di* p0, global::Cyvovo.Beldalio.Core.IO.FeatureConverter.EqAttributeTypeIdWithValueExp** p1) { throw new System.NotSupportedException("qgz"); }
    internal static unsafe void qij(global::std.bou* p0, long p1) { throw new System.NotSupportedException("qij"); }
    internal static unsafe bool EqualsCString(global::std.cx* p0, sbyte* p1) { throw new System.NotSupportedException("EqualsCString"); }
    internal static unsafe void qjc(global::std.bpe* p0) { throw new System.NotSupportedException("qjc"); }
    internal static unsafe void FreeBnsBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void FreeBnuBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void szs(ulong p0, uint p1) { throw new System.NotSupportedException("szs"); }
    internal static unsafe double hkw;
    internal static unsafe void qne(global::std.Block16Slot81* p0, global::std.bpx* p1) { throw new System.NotSupportedException("qne"); }
    internal static unsafe void qmp(global::std.bpn* p0) { throw new System.NotSupportedException("qmp"); }
    internal static unsafe void qmr(global::std.ln* p0) { throw new System.NotSupportedException("qmr"); }
    internal static unsafe void jup(global::std.lc* p0, long p1) { throw new System.NotSupportedException("jup"); }
    internal static unsafe void qnl(global::std.bqb* p0) { throw new System.NotSupportedException("qnl"); }
    internal static unsafe double hnd;
    internal static unsafe double hoo;
    internal static unsafe void qwb(global::std.Block16Slot56* p0, global::std.bre* p1) { throw new System.NotSupportedException("qwb"); }
    internal static unsafe void qwa(global::std.Block16Slot63* p0, global::std.abn* p1) { throw new System.NotSupportedException("qwa"); }
    internal static unsafe void qug(global::std.NativeBlock42* p0) { throw new System.NotSupportedException("qug"); }
    internal static unsafe void quh(global::std.NativeBlock25* p0) { throw new System.NotSupportedException("quh"); }
    internal static unsafe void qui(global::std.NativeBlock26* p0) { throw new System.NotSupportedException("qui"); }
    internal static unsafe void quj(global::std.NativeBlock40* p0) { throw new System.NotSupportedException("quj"); }
    internal static unsafe void quk(global::std.bqw* p0) { throw new System.NotSupportedException("quk"); }
    internal static unsafe void quo(global::std.NativeBlock01* p0) { throw new System.NotSupportedException("quo"); }
    internal static unsafe void quq(global::std.bqy* p0) { throw new System.NotSupportedException("quq"); }
    internal static unsafe void qur(global::std.bqk* p0) { throw new System.NotSupportedException("qur"); }
    internal static unsafe void qut(global::std.NativeBlock45* p0) { throw new System.NotSupportedException("qut"); }
    internal static unsafe void quu(global::std.yy* p0) { throw new System.NotSupportedException("quu"); }
    internal static unsafe void ktc(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe long qwg(global::std.bre* p0) { throw new System.NotSupportedException("qwg"); }
    internal static unsafe void ConstructLinkExtent(global::Cyvovo.Core.LinkExtent* p0, int p1, double p2, double p3) { throw new System.NotSupportedException("ConstructLinkExtent"); }
    internal static unsafe void qyj(global::std.brt* p0) { throw new System.NotSupportedException("qyj"); }
    internal static unsafe double htb;
    internal static unsafe global::Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression* ozw(global::std.cx* p0, global::ExpressionPool* p1) { throw new System.NotSupportedException("ozw"); }
    internal static unsafe void rat(global::std.Block16Slot85* p0, global::std.bsd* p1) { throw new System.NotSupportedException("rat"); }
    internal static unsafe void rba(global::std.bsg* p0) { throw new System.NotSupportedException("rba"); }
    internal static unsafe double huu;
    internal static unsafe double hwo;
    internal static unsafe void rdj(global::std.Block16Slot46* p0, global::std.bsr* p1) { throw new System.NotSupportedException("rdj"); }
    internal static unsafe void taq(global::std.bsy* p0) { throw new System.NotSupportedException("taq"); }
    internal static unsafe double ibo;
    internal static unsafe double ica;
    internal static unsafe void rfj(global::std.Block16Slot77* p0, global::std.btv* p1) { throw new System.NotSupportedException("rfj"); }
    internal static unsafe void rfg(global::std.Block16Slot75* p0, global::std.btt* p1) { throw new System.NotSupportedException("rfg"); }
    internal static unsafe void rew(global::std.NativeBlock11* p0) { throw new System.NotSupportedException("rew"); }
    internal static unsafe long rfm(global::std.btt* p0) { throw new System.NotSupportedException("rfm"); }
    internal static unsafe void rgd(global::std.bua* p0) { throw new System.NotSupportedException("rgd"); }
    internal static unsafe void FreeSpatialHandleBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void rgy(global::std.buj* p0) { throw new System.NotSupportedException("rgy"); }
    internal static unsafe double ici;
    internal static unsafe void rik(global::std.Block16Slot84* p0, global::std.bux* p1) { throw new System.NotSupportedException("rik"); }
    internal static unsafe void riv(global::std.bvb* p0) { throw new System.NotSupportedException("riv"); }
    internal static unsafe void lfg(global::std.abt* p0) { throw new System.NotSupportedException("lfg"); }
    internal static unsafe void lff(global::std.abr* p0) { throw new System.NotSupportedException("lff"); }
    internal static unsafe double idf;
    internal static unsafe bool CopySurfaceFeature(global::SurfaceSet* p0, global::SurfaceSet* p1, global::SurfaceTypeSet* p2, global::nvdb.FeatureSet* p3, global::nvdb.FeatureSet* p4, global::nvdb.ObjectPool* p5, bool p6, void* p7, int p8, global::nvdb.Project* p9) { throw new System.NotSupportedException("CopySurfaceFeature"); }
    internal static unsafe void rmh(global::std.Block16Slot54* p0, global::std.bvy* p1) { throw new System.NotSupportedException("rmh"); }
    internal static unsafe bool CopyCurveFeature(global::SurfaceSet* p0, global::CurveSet* p1, global::CurveTypeSet* p2, bool p3, global::nvdb.FeatureSet* p4, global::nvdb.FeatureSet* p5, global::nvdb.ObjectPool* p6, bool p7, void* p8, int p9, global::nvdb.Project* p10) { throw new System.NotSupportedException("CopyCurveFeature"); }
    internal static unsafe void rlx(global::std.NativeBlock39* p0) { throw new System.NotSupportedException("rlx"); }
    internal static unsafe void rna(global::std.bwg* p0) { throw new System.NotSupportedException("rna"); }
    internal static unsafe void mgh(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElement2FeatureEntry* p0, global::nvdb.NetElementSet* p1, global::nvdb.NetElementIdConversionSet* p2, global::nvdb.FeatureSet* p3, global::nvdb.FeatureTypeSet* p4, global::cw* p5, global::std.ahg* p6) { throw new System.NotSupportedException("mgh"); }
    internal static unsafe void mfj(global::std.ahn* p0) { throw new System.NotSupportedException("mfj"); }
    internal static unsafe void mfm(global::std.aho* p0) { throw new System.NotSupportedException("mfm"); }
    internal static unsafe void mfo(global::std.NativeBlock02* p0) { throw new System.NotSupportedException("mfo"); }
    internal static unsafe void mfq(global::std.NativeBlock38* p0) { throw new System.NotSupportedException("mfq"); }
    internal static unsafe void mfs(global::std.NativeBlock43* p0) { throw new System.NotSupportedException("mfs"); }
    internal static unsafe void mft(global::std.NativeBlock03* p0) { throw new System.NotSupportedException("mft"); }
    internal static unsafe void FreeAhhBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe double Sqrt2Scale3;
    internal static unsafe global::Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleGeometry* jar(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.SimpleGeometry* p0) { throw new System.NotSupportedException("jar"); }
    internal static unsafe global::Cyvovo.Beldalio.Core.IO.FeatureConverter.AlignmentRelatedObject* jau(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.AlignmentRelatedObject* p0) { throw new System.NotSupportedException("jau"); }
    internal static unsafe global::Cyvovo.Beldalio.Core.IO.FeatureConverter.CommonIdKilometricObject* jbn(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.CommonIdKilometricObject* p0) { throw new System.NotSupportedException("jbn"); }
    internal static unsafe void mnl(global::std.xg* p0) { throw new System.NotSupportedException("mnl"); }
    internal static unsafe void mkz(global::std.air* p0) { throw new System.NotSupportedException("mkz"); }
    internal static unsafe void mls(global::std.aiv* p0, global::std.gk* p1) { throw new System.NotSupportedException("mls"); }
    internal static unsafe void mmj(global::std.aja* p0) { throw new System.NotSupportedException("mmj"); }
    internal static unsafe void FreeAinBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe double Sqrt2Scale4;
    internal static unsafe void msn(global::std.Block16Slot49* p0, global::std.akc* p1) { throw new System.NotSupportedException("msn"); }
    internal static unsafe void mqr(global::std.ajo* p0) { throw new System.NotSupportedException("mqr"); }
    internal static unsafe void mqt(global::std.ajk* p0) { throw new System.NotSupportedException("mqt"); }
    internal static unsafe void mqu(global::std.ajp* p0) { throw new System.NotSupportedException("mqu"); }
    internal static unsafe void mqv(global::std.ajl* p0) { throw new System.NotSupportedException("mqv"); }
    internal static unsafe void mqx(global::std.ajm* p0) { throw new System.NotSupportedException("mqx"); }
    internal static unsafe void mra(global::std.lo* p0) { throw new System.NotSupportedException("mra"); }
    internal static unsafe void mrc(global::std.hh* p0) { throw new System.NotSupportedException("mrc"); }
    internal static unsafe void mrf(global::std.ajn* p0) { throw new System.NotSupportedException("mrf"); }
    internal static unsafe void mtu(global::std.aki* p0) { throw new System.NotSupportedException("mtu"); }
    internal static unsafe void FreeFoBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void FreeAgmBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void mvn(global::std.akq* p0) { throw new System.NotSupportedException("mvn"); }
    internal static unsafe global::std.ajs* mvs(global::std.ajs* p0, global::std.ajs* p1, global::std.ajs* p2, global::std.akf* p3) { throw new System.NotSupportedException("mvs"); }
    internal static unsafe double Sqrt2Scale5;
    internal static unsafe void mxt(global::std.Block16Slot73* p0, global::std.alq* p1) { throw new System.NotSupportedException("mxt"); }
    internal static unsafe void mxp(global::std.Block16Slot72* p0, global::std.alp* p1) { throw new System.NotSupportedException("mxp"); }
    internal static unsafe void mxm(global::std.alk* p0) { throw new System.NotSupportedException("mxm"); }
    internal static unsafe void myc(global::std.alu* p0) { throw new System.NotSupportedException("myc"); }
    internal static unsafe void myq(global::std.ama* p0) { throw new System.NotSupportedException("myq"); }
    internal static unsafe double Sqrt2Scale6;
    internal static unsafe void mzg(global::std.amc* p0) { throw new System.NotSupportedException("mzg"); }
    internal static unsafe double Sqrt2Scale8;
    internal static unsafe void ncv(global::std.Block16Slot55* p0, global::std.amq* p1) { throw new System.NotSupportedException("ncv"); }
    internal static unsafe void ncl(global::std.ami* p0) { throw new System.NotSupportedException("ncl"); }
    internal static unsafe void ndf(global::std.amt* p0) { throw new System.NotSupportedException("ndf"); }
    internal static unsafe void neb(global::std.akk* p0) { throw new System.NotSupportedException("neb"); }
    internal static unsafe void nee(global::std.agn* p0) { throw new System.NotSupportedException("nee"); }
    internal static unsafe void ogh(global::std.axo* p0) { throw new System.NotSupportedException("ogh"); }
    internal static unsafe void FreeAvxBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void FreeAvyBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe double SqrtTwoPrimary;
    internal static unsafe double SqrtTwoSecondary;
    internal static unsafe void okm(global::std.ayw* p0) { throw new System.NotSupportedException("okm"); }
    internal static unsafe void okp(global::std.ayx* p0) { throw new System.NotSupportedException("okp"); }
    internal static unsafe void okr(global::std.ayy* p0) { throw new System.NotSupportedException("okr"); }
    internal static unsafe void oku(global::std.ayz* p0) { throw new System.NotSupportedException("oku"); }
    internal static unsafe void FreeAymBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void FreeAynBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void onl(global::std.NativeBlock30* p0) { throw new System.NotSupportedException("onl"); }
    internal static unsafe void jjw(global::std.NativeBlock49* p0) { throw new System.NotSupportedException("jjw"); }
    internal static unsafe void oir(long p0, long p1) { throw new System.NotSupportedException("oir"); }
    internal static unsafe void oro(global::std.NativeBlock17* p0) { throw new System.NotSupportedException("oro"); }
    internal static unsafe void FreeBazBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void oqk(global::std.bat* p0, global::std._Node_base* p1) { throw new System.NotSupportedException("oqk"); }
    internal static unsafe double SqrtTwoTertiary;
    internal static unsafe void owi(global::std.Block16Slot90* p0, global::std.bbv* p1) { throw new System.NotSupportedException("owi"); }
    internal static unsafe void owg(global::std.Block16Slot64* p0, global::std.bbu* p1) { throw new System.NotSupportedException("owg"); }
    internal static unsafe void owu(global::std.bcb* p0) { throw new System.NotSupportedException("owu"); }
    internal static unsafe void owt(global::std.bbz* p0) { throw new System.NotSupportedException("owt"); }
    internal static unsafe void sxj(global::nvdb.Value* p0) { throw new System.NotSupportedException("sxj"); }
    internal static unsafe double SqrtTwoQuaternary;
    internal static unsafe global::nvdb.IntegerValue* ConstructIntegerValue(global::nvdb.IntegerValue* p0) { throw new System.NotSupportedException("ConstructIntegerValue"); }
    internal static unsafe global::nvdb.WstringValue* ConstructWstringValue(global::nvdb.WstringValue* p0) { throw new System.NotSupportedException("ConstructWstringValue"); }
    internal static unsafe global::nvdb.StringValue* ConstructStringValue(global::nvdb.StringValue* p0) { throw new System.NotSupportedException("ConstructStringValue"); }
    internal static unsafe global::nvdb.CharValue* ConstructCharValue(global::nvdb.CharValue* p0) { throw new System.NotSupportedException("ConstructCharValue"); }
    internal static unsafe global::nvdb.BoolValue* ConstructBoolValue(global::nvdb.BoolValue* p0) { throw new System.NotSupportedException("ConstructBoolValue"); }
    internal static unsafe global::nvdb.DoubleValue* ConstructDoubleValue(global::nvdb.DoubleValue* p0) { throw new System.NotSupportedException("ConstructDoubleValue"); }
    internal static unsafe global::nvdb.TimeValue* ConstructTimeValue(global::nvdb.TimeValue* p0) { throw new System.NotSupportedException("ConstructTimeValue"); }
    internal static unsafe global::nvdb.DateValue* ConstructDateValue(global::nvdb.DateValue* p0) { throw new System.NotSupportedException("ConstructDateValue"); }
    internal static unsafe global::nvdb.ShortDateValue* ConstructShortDateValue(global::nvdb.ShortDateValue* p0) { throw new System.NotSupportedException("ConstructShortDateValue"); }
    internal static unsafe global::nvdb.DateTimeValue* ConstructDateTimeValue(global::nvdb.DateTimeValue* p0) { throw new System.NotSupportedException("ConstructDateTimeValue"); }
    internal static unsafe void oyj(global::std.NativeBlock28* p0) { throw new System.NotSupportedException("oyj"); }
    internal static unsafe void DestroyExpression(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression* p0) { throw new System.NotSupportedException("DestroyExpression"); }
    internal static unsafe void AssignExpression(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression* p0, global::Cyvovo.Beldalio.Core.IO.FeatureConverter.Expression* p1) { throw new System.NotSupportedException("AssignExpression"); }
    internal static unsafe double SqrtTwoSenary;
    internal static unsafe void pbp(global::std.Block16Slot78* p0, global::std.bdd* p1) { throw new System.NotSupportedException("pbp"); }
    internal static unsafe void pbf(global::std.bcv* p0) { throw new System.NotSupportedException("pbf"); }
    internal static unsafe void pbm(global::std.Block16Slot82* p0, global::std.bdb* p1) { throw new System.NotSupportedException("pbm"); }
    internal static unsafe long pbr(global::std.bdb* p0) { throw new System.NotSupportedException("pbr"); }
    internal static unsafe void pcn(global::std.bdl* p0) { throw new System.NotSupportedException("pcn"); }
    internal static unsafe void pco(global::std.bdn* p0) { throw new System.NotSupportedException("pco"); }
    internal static unsafe double SqrtTwoSeptenary;
    internal static unsafe void pfg(global::std.Block16Slot65* p0, global::std.bet* p1) { throw new System.NotSupportedException("pfg"); }
    internal static unsafe void pfb(global::std.Block16Slot76* p0, global::std.bes* p1) { throw new System.NotSupportedException("pfb"); }
    internal static unsafe double Sqrt2Scale1;
    internal static unsafe double Sqrt2Scale2;
    internal static unsafe global::nvdb.Value* rxw(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ValueConverter* p0, sbyte* p1, sbyte* p2) { throw new System.NotSupportedException("rxw"); }
    internal static unsafe global::nvdb.Value* rxx(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ValueConverter* p0, sbyte* p1, sbyte* p2) { throw new System.NotSupportedException("rxx"); }
    internal static unsafe global::nvdb.Value* rxs(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ValueConverter* p0, sbyte* p1, sbyte* p2) { throw new System.NotSupportedException("rxs"); }
    internal static unsafe global::nvdb.Value* rxy(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ValueConverter* p0, sbyte* p1, sbyte* p2) { throw new System.NotSupportedException("rxy"); }
    internal static unsafe global::nvdb.Value* ryb(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ValueConverter* p0, sbyte* p1, sbyte* p2) { throw new System.NotSupportedException("ryb"); }
    internal static unsafe global::nvdb.Value* rxt(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ValueConverter* p0, sbyte* p1, sbyte* p2) { throw new System.NotSupportedException("rxt"); }
    internal static unsafe global::nvdb.Value* rxu(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ValueConverter* p0, sbyte* p1, sbyte* p2) { throw new System.NotSupportedException("rxu"); }
    internal static unsafe global::nvdb.Value* rxv(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ValueConverter* p0, sbyte* p1, sbyte* p2) { throw new System.NotSupportedException("rxv"); }
    internal static unsafe global::nvdb.Value* rzk(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ValueConverter* p0, sbyte* p1, sbyte* p2, int p3) { throw new System.NotSupportedException("rzk"); }
    internal static unsafe global::nvdb.Value* rzi(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ValueConverter* p0, sbyte* p1, sbyte* p2) { throw new System.NotSupportedException("rzi"); }
    internal static unsafe global::nvdb.Value* rxz(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ValueConverter* p0, sbyte* p1, sbyte* p2) { throw new System.NotSupportedException("rxz"); }
    internal static unsafe global::nvdb.Value* rya(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ValueConverter* p0, sbyte* p1, sbyte* p2) { throw new System.NotSupportedException("rya"); }
    internal static unsafe double Sqrt2Scale7;
    internal static unsafe global::nvdb.Project* GetSourceProject(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionTable* p0) { throw new System.NotSupportedException("GetSourceProject"); }
    internal static unsafe global::nvdb.Project* GetDestinationProject(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.ConversionTable* p0) { throw new System.NotSupportedException("GetDestinationProject"); }
    internal static unsafe double frb;
    internal static unsafe double frr;
    internal static unsafe double fsk;
    internal static unsafe double fsr;
    internal static unsafe double fta;
    internal static unsafe double fth;
    internal static unsafe double ftn;
    internal static unsafe double fwr;
    internal static unsafe double fxb;
    internal static unsafe double fxm;
    internal static unsafe double fyi;
    internal static unsafe double fyt;
    internal static unsafe double fzc;
    internal static unsafe double fzn;
    internal static unsafe double fzz;
    internal static unsafe double gay;
    internal static unsafe double InvSqrt2Copy1;
    internal static unsafe double InvSqrt2Copy2;
    internal static unsafe double InvSqrt2Copy3;
    internal static unsafe double InvSqrt2Copy4;
    internal static unsafe double InvSqrt2Copy5;
    internal static unsafe double InvSqrt2Copy6;
    internal static unsafe double InvSqrt2Copy7;
    internal static unsafe double InvSqrt2Copy8;
    internal static unsafe double InvSqrt2Copy9;
    internal static unsafe double InvSqrt2Copy10;
    internal static unsafe double hku;
    internal static unsafe double hnb;
    internal static unsafe double hom;
    internal static unsafe void ConstructLinkExtent(global::Cyvovo.Core.LinkExtent* p0, int p1, double p2) { throw new System.NotSupportedException("ConstructLinkExtent"); }
    internal static unsafe double hsz;
    internal static unsafe double hus;
    internal static unsafe double hwm;
    internal static unsafe double ibm;
    internal static unsafe double iby;
    internal static unsafe double icg;
    internal static unsafe double idd;
    internal static unsafe double InvSqrt2Scale3;
    internal static unsafe double InvSqrt2Scale4;
    internal static unsafe double InvSqrt2Scale5;
    internal static unsafe double InvSqrt2Scale6;
    internal static unsafe double InvSqrt2Scale8;
    internal static unsafe void ndy(global::std.amz* p0) { throw new System.NotSupportedException("ndy"); }
    internal static unsafe double InverseSqrtTwoPrimary;
    internal static unsafe double InverseSqrtTwoSecondary;
    internal static unsafe global::std.bam* osv(global::std.bam* p0, int p1, int p2) { throw new System.NotSupportedException("osv"); }
    internal static unsafe global::std.bbb* osw(global::std.bbb* p0, int p1) { throw new System.NotSupportedException("osw"); }
    internal static unsafe void oro(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe double InverseSqrtTwoTertiary;
    internal static unsafe double InverseSqrtTwoQuaternary;
    internal static unsafe double InverseSqrtTwoSenary;
    internal static unsafe double InverseSqrtTwoSeptenary;
    internal static unsafe double InvSqrt2Scale1;
    internal static unsafe double InvSqrt2Scale2;
    internal static unsafe double InvSqrt2Scale7;
    internal static unsafe void* mdp(global::Cyvovo.Beldalio.Core.IO.FeatureConverter.NetElement2FeatureEntry* p0) { throw new System.NotSupportedException("mdp"); }
    internal static unsafe global::Cyvovo.Beldalio.Core.IO.FeatureConverter.SpatialShapeAttributeEntryInfo* rhk(void* p0, global::Cyvovo.Beldalio.Core.IO.FeatureConverter.AttributeConversionDestinationType p1, global::Cyvovo.Beldalio.Core.IO.FeatureConverter.EqAttributeTypeIdWithValueExp* p2, global::std.cx* p3) { throw new System.NotSupportedException("rhk"); }
}
namespace Cyvovo.Beldalio.Core.IO.FeatureConverter
{
internal partial class Module1
{
    internal static unsafe void ThrowBadArrayNewLength() { throw new System.OverflowException("bad array new length"); }
    internal static unsafe void* AllocateLargeBlock(ulong p0) => global::Module1.@new(p0);
    internal static unsafe void* @new(ulong p0) => global::Module1.@new(p0);
    internal static unsafe void jxi(global::std.mt* p0, long p1) { throw new System.NotSupportedException("jxi"); }
    internal static unsafe void FreeLyBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void juy(global::std.me* p0) { throw new System.NotSupportedException("juy"); }
    internal static unsafe void juz(global::std.mf* p0) { throw new System.NotSupportedException("juz"); }
    internal static unsafe void jzm(global::std.og* p0) { throw new System.NotSupportedException("jzm"); }
    internal static unsafe void FreeOiBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void jzg(global::std.oe* p0) { throw new System.NotSupportedException("jzg"); }
    internal static unsafe void kbm(global::std.dq* p0) { throw new System.NotSupportedException("kbm"); }
    internal static unsafe void kbe(global::std.dq* p0, global::std.dq* p1) { throw new System.NotSupportedException("kbe"); }
    internal static unsafe void kca(global::std.cx* p0) { throw new System.NotSupportedException("kca"); }
    internal static unsafe void kbj(global::std.cx* p0, global::std.cx* p1) { throw new System.NotSupportedException("kbj"); }
    internal static unsafe void kdl(global::std.st* p0) { throw new System.NotSupportedException("kdl"); }
    internal static unsafe void kdo(global::std.su* p0) { throw new System.NotSupportedException("kdo"); }
    internal static unsafe void kdq(global::std.sv* p0) { throw new System.NotSupportedException("kdq"); }
    internal static unsafe void kdt(global::std.sw* p0) { throw new System.NotSupportedException("kdt"); }
    internal static unsafe void FreeSmBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void FreeSnBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void skg(global::std.ub* p0) { throw new System.NotSupportedException("skg"); }
    internal static unsafe void khm(global::std.uc* p0, global::std.cx* p1) { throw new System.NotSupportedException("khm"); }
    internal static unsafe void kho(global::std.ug* p0) { throw new System.NotSupportedException("kho"); }
    internal static unsafe void khr(global::std.uh* p0) { throw new System.NotSupportedException("khr"); }
    internal static unsafe void FreeUcBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void kjk(global::std.NativeBlock33* p0) { throw new System.NotSupportedException("kjk"); }
    internal static unsafe void FreeInteropBuffer(long p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void kjm(global::std.vg* p0) { throw new System.NotSupportedException("kjm"); }
    internal static unsafe void kjo(global::std.vh* p0) { throw new System.NotSupportedException("kjo"); }
    internal static unsafe void FreeVaBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void kmr(global::std.NativeBlock21* p0) { throw new System.NotSupportedException("kmr"); }
    internal static unsafe void kms(global::std.NativeBlock24* p0) { throw new System.NotSupportedException("kms"); }
    internal static unsafe double djg;
    internal static unsafe double dlt;
    internal static unsafe double dms;
    internal static unsafe void kph(global::std.NativeBlock15* p0) { throw new System.NotSupportedException("kph"); }
    internal static unsafe double dnf;
    internal static unsafe void kac(global::std.ok* p0) { throw new System.NotSupportedException("kac"); }
    internal static unsafe double dqd;
    internal static unsafe void nab(global::FeaturePropertyConverter* p0) { throw new System.NotSupportedException("nab"); }
    internal static unsafe void ksc(global::ConvertFeatureLocationalAttribute* p0) { throw new System.NotSupportedException("ksc"); }
    internal static unsafe double dqx;
    internal static unsafe double dss;
    internal static unsafe double smm(global::Cyvovo.Core.LinkExtent* p0) { throw new System.NotSupportedException("smm"); }
    internal static unsafe double smn(global::Cyvovo.Core.LinkExtent* p0) { throw new System.NotSupportedException("smn"); }
    internal static unsafe void ktc(global::std.xx* p0) { throw new System.NotSupportedException("ktc"); }
    internal static unsafe double dzm;
    /// <summary>
    /// In Windows this call converts a multibyte string to UTF-16 and returns the number of wide
    /// characters, or 0 on failure. This stub converts nothing and always throws, so any text that
    /// needs decoding through it fails.
    /// </summary>
    internal static unsafe ulong MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, void* p4, int p5) { throw new System.NotSupportedException("MultiByteToWideChar"); }
    internal static unsafe void lbh(global::std.Block16Slot47* p0, global::std.zn* p1) { throw new System.NotSupportedException("lbh"); }
    internal static unsafe void lbe(global::std.Block16Slot50* p0, global::std.zl* p1) { throw new System.NotSupportedException("lbe"); }
    internal static unsafe void lbc(global::std.Block16Slot51* p0, global::std.zj* p1) { throw new System.NotSupportedException("lbc"); }
    internal static unsafe void lba(global::std.Block16Slot80* p0, global::std.zg* p1) { throw new System.NotSupportedException("lba"); }
    internal static unsafe void kyy(global::std.NativeBlock27* p0) { throw new System.NotSupportedException("kyy"); }
    internal static unsafe void kzb(global::std.NativeBlock06* p0) { throw new System.NotSupportedException("kzb"); }
    internal static unsafe void kzi(global::std.za* p0) { throw new System.NotSupportedException("kzi"); }
    internal static unsafe void kzk(global::std.zb* p0) { throw new System.NotSupportedException("kzk"); }
    internal static unsafe void kzm(global::std.zc* p0) { throw new System.NotSupportedException("kzm"); }
    internal static unsafe void laf(global::std.yd* p0) { throw new System.NotSupportedException("laf"); }
    internal static unsafe void lbl(global::std.yd* p0, global::std.yd* p1, global::std.yd._Copy_tag p2) { throw new System.NotSupportedException("lbl"); }
    internal static unsafe void lag(global::std.ye* p0) { throw new System.NotSupportedException("lag"); }
    internal static unsafe void lbm(global::std.ye* p0, global::std.ye* p1, global::std.ye._Copy_tag p2) { throw new System.NotSupportedException("lbm"); }
    internal static unsafe void lah(global::std.yf* p0) { throw new System.NotSupportedException("lah"); }
    internal static unsafe void lbn(global::std.yf* p0, global::std.yf* p1, global::std.yf._Copy_tag p2) { throw new System.NotSupportedException("lbn"); }
    internal static unsafe void lbj(global::std.zw* p0, long p1) { throw new System.NotSupportedException("lbj"); }
    internal static unsafe long lbp(global::std.zn* p0) { throw new System.NotSupportedException("lbp"); }
    internal static unsafe bool EqualsCString(global::std.cx* p0, sbyte* p1) { throw new System.NotSupportedException("EqualsCString"); }
    internal static unsafe void lcn(global::std.aat* p0) { throw new System.NotSupportedException("lcn"); }
    internal static unsafe void FreeYqBlock(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe void ldz(global::std.abf* p0) { throw new System.NotSupportedException("ldz"); }
    internal static unsafe void les(global::std.abm* p0) { throw new System.NotSupportedException("les"); }
    internal static unsafe void __std_system_error_deallocate_message(long p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe double egt;
    internal static unsafe void lgi(global::std.cx* p0, ulong p1) { throw new System.NotSupportedException("lgi"); }
    internal static unsafe void ljx(global::std.cx* p0, sbyte p1) { throw new System.NotSupportedException("ljx"); }
    internal static unsafe double dje;
    internal static unsafe double dlr;
    internal static unsafe double dmq;
    internal static unsafe double dnd;
    internal static unsafe double dqb;
    internal static unsafe double dqv;
    internal static unsafe double dsq;
    internal static unsafe double dzk;
    internal static unsafe void kzb(ulong p0) => global::Module1.FreeBlock((void*)p0);
    internal static unsafe double egr;
}
}
namespace std
{
internal unsafe partial struct _Node_type
{
    public static int _N_class;
}
}
namespace std
{
internal unsafe partial struct _Node_flags
{
    public static int _Fl_none;
}
}
