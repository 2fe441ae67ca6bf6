// Stand-in for the native types of the server client's C++ half (the std/fmt/ObjectStore
// containers, the nvdb command, query and archive records, the transport callbacks). Module1 only
// passes pointers to them around, so they are opaque; the one field a helper reads is the
// pointer-sized value at the start (Module1 reads it as *(nint*)).
using System.Runtime.InteropServices;

/// <summary>
/// Every type here is a sequential struct that wraps a single pointer-sized Value, so each one has
/// the size of one pointer whatever size the native type has.
/// </summary>
[StructLayout(LayoutKind.Sequential)] public struct Cookie { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct DiskUsageInfo { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Marker { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Method { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct NC_NetWorkUpdateEvent { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_AdvancedSelectionProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_Archive { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_ArchivePhysicalInstance { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_AttachmentListProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_AttachmentProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_BaseGeoUnit { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_ClientCoordRefSys { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_ClientLog { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_ClientLogSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_CommissionDataSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_CompleteAttachmentProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_CompleteRoadRef { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_ConversionProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_DaKatStream { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_DaKatStreamWithTranslations { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_DistributionValue { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_DoubleDistributionInterval { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_DoubleDistributionValue { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_ExportProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_FeatureAsGeoUnit { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_FeatureCommissionProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_FeatureCommissionTypeProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_FeatureTypeGroupSelectionProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_FeatureTypeState { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_FeatureTypeStates { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_FeatureTypeStatesWithID { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_FullPath2Property { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_FullPathProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_GUIDProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_GenericReportProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_GeographicalReferenceType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_GeographicalReferenceTypeSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_LanguageVersion { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_LegalFormatsProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_LocalFilter { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_LockContainer { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_LockDataSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_LockedFeatureType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_LockedSection { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_LockedSectionExtended { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_LongDistributionInterval { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_LongDistributionValue { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_MapGeometryProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_MapLayer { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_MapLayers { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_MapSegmentProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_NameValueProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_NamedSelectionProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_NextPasProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_PerMeterAsGeoUnit { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_PersistentTaskObject { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_PictureResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_Product2Property { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_ProductProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_ReadOnlySection { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_RefLinkResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_ReflinkSorting { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_ReportCoverage { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_ReportField { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_ReportProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_ReportTypeProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_RoadRef { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_RoadRefBasedResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_RoadRefBasedResultSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_RoadRefForFeature { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_RoadRefQuality { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_RoadRefSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_Role { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_SelectedGeoUnit { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_SelectionProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_SelectionPropertyExtended { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_SelectionPropertyExternalSource { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_SingleTaskType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_SingleUser { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_SourceAttributeLocation { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_SourceAttributeType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_SourceCalculation { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_SourceInterval { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_SourceValueMatrix { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_StatisticalAttributeType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_StatisticalFeatureType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_StatisticalIntervalAttributeType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_StatisticalProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_StatisticalSource { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_StatisticalSourceValue { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_StatisticalStringValue { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_StringDistributionValue { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_SurfaceBoundaryProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_Task { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TaskProgressStep { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TaskProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TaskSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TaskType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TaskTypeCompleteFilter { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TaskTypeProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TaskTypeSelectionProperty { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TaskTypeSuccessor { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TaskTypeUseCase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TaskTypesFilter { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TransactionObject { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TransactionObjectType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TransactionSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TransactionTask { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_TransactionTaskDesc { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_User { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_UserManager { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_UserPreference { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_ViewTaskID { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_WhereResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_WhereResultSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Na_WhereResultWithSpatial { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_ArchiveRevisionCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_ArchiveRevisionResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_AreaOfInterestUpdateEvent { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_BoundaryControlCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_BoundaryControlResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_BuildStatisticalObjectCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_BuildStatisticalObjectResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_CalcCoordFromRoadRefCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_CalcCoordFromRoadRefResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_CalcRoadRefFromCoordCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_CalcRoadRefFromCoordResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_CheckRoadRefCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_CheckRoadRefResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_CheckTaskQueueCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_CheckTaskQueueResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_CheckTicketCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_CheckTicketResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_Command { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_CommandBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_Conflict { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_ConvertRefLinkSectionCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_ConvertRefLinkSectionResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_ConvertRoadRefCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_ConvertRoadRefResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_DropLayerTablesCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_DropLayerTablesResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_DropReportTableCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_DropReportTableResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_EraseCommissionDataSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_EraseFeature { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_EraseNetElement { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_EraseTaskType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_ExecuteSpecificTaskCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_ExecuteSpecificTaskResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_ExtendedMessage { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_FeatureUpdateEvent { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetAllArchivesCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetAllArchivesResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetChangeLogCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetChangeLogResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetChangedFeaturesCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetChangedFeaturesResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetClientLogCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetClientLogResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetCommissionDataSetCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetCommissionDataSetResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetDataCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetDataResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetFeatureCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetFeatureResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetFeaturesWithChangedRoadRefCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetFeaturesWithChangedRoadRefResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetFileCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetFileResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetIDsetCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetIDsetResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetLayerTablesCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetLayerTablesResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetLinkCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetLinkResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetLocksCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetLocksResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetMapCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetMapResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetMessageCodesCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetMessageCodesResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetMoreDataCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetMoreDataResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetNetworkCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetNetworkResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetNewsStateCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetNewsStateResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetNotificationCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetNotificationResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetPicturesCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetPicturesResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetPrintersCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetPrintersResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetRegionCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetRegionResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetReportCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetReportDefinitionCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetReportDefinitionResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetReportResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetRoadRefCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetRoadRefHistoryCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetRoadRefHistoryResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetRoadRefResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetServiceRegistryCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetServiceRegistryResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetSourceInfoCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetSourceInfoResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetStatisticalDefinitionCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetStatisticalDefinitionResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetStreetsCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetStreetsResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetTaskCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetTaskProgressCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetTaskProgressResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetTaskResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetTaskTypeCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetTaskTypeResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetTaskTypesByTaskCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetTaskTypesByTaskResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetTaskTypesCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetTaskTypesResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetTasksCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetTasksResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetTypeRegistryCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetTypeRegistryResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetUsersCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_GetUsersResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_LockDataCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_LockDataResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_LockTaskTypeCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_LockTaskTypeResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_LockTypeRegistryCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_LockTypeRegistryResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_MakeNextPasCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_MakeNextPasResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_MergeFeature { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_Message { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_MessageSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_MessageValue { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_NotificationEvent { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_PropertyBase { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_QueryWhereCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_QueryWhereResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_ReindexCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_ReindexResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_Result { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_RunOption { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveClientLogCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveClientLogResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveCommissionDataSetAction { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveCommissionDataSetCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveCommissionDataSetResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveDataAction { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveDataActionSequence { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveDataAndTaskActionSequence { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveDataCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveDataResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveFeatureAction { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveFeatureCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveFeatureResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveMapCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveMapResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveNetElementAction { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveNotLockedFeatureCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveNotLockedFeatureResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveReportDefinitionCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveReportDefinitionResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveSourceInfoCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveSourceInfoResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveTaskCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveTaskResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveTaskTypeAction { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveTaskTypeCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveTaskTypeResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveTypeRegistryCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SaveTypeRegistryResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_ServerStateCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_ServerStateResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SetTaskExecutionTimeCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SetTaskExecutionTimeResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SetTaskStateCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_SetTaskStateResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_TestCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_TestResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_Ticket { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_TicketValue { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_TransactionControlCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_TransactionControlResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_TypeRegistryUpdateEvent { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_UpDateCommissionDataSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_UpdateFeature { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_UpdateNetElement { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_UpdateTaskType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_VersionControlCommand { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nc_VersionControlResult { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nd_ChangeAction { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nd_ChangeAttributeType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nd_ChangeConstraint { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nd_ChangeContext { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nd_ChangeFeatureType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nd_ChangeType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nd_ChangeTypeContainer { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nd_ChangeValue { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct NdbAttributeRecord { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct NdbFeatureRecord { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct NdbFeatureViewRecord { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct NdbGeoStorageTools { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct NdbSpatialAttributeRecord { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nf_Feature { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_AssosiationComparison { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_BoolValue_Q { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_Boolean { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_BreakCriterion { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_CharValue_Q { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_Comparison { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_DateTimeValue_Q { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_DateValue_Q { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_EnumValue_Q { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_FeatureAsBoundaryRequest { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_FeatureComparison { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_FeatureExistence { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_FeatureIDQuery { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_FeatureQuery { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_FeatureRequest { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_FeatureRequestSet { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_FeatureVersionComparison { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_FilterFeatureType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_IntegerValue_Q { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_LaneFilter { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_LaneValue_Q { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_LinkComparison { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_ListComparison { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_LocationQuery { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_LocationQueryExtended { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_LocationQueryWithBreak { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_LocationRequest { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_LocationRequestFilter { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_LocationRule { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_NetNodeRequest { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_OclPart { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_Query { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_QueryByID { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_QueryFeatureType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_RealValue_Q { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_RefLinkPosition { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_RefLinkSection { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_RefLinkSectionExtended { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_ReflinkPartFilter { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_ReflinkPartTypeFilter { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_RoadRefSetFilter { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_SelectedAttributeType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_SelectedEventPeriod { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_SelectedFeatureType { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_SelectedRefTime { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_SelectedTimePeriod { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_SelectedTransactionPeriod { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_ShapeAttributeComparison { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_ShapeRequest { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_ShortDateValue_Q { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_SpatialRequest { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_StringValue_Q { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_StructComparison { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_TaskQuery { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_TaskTypeQuery { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_TaskTypeSelection { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_TimeValue_Q { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_UserReferenceSystem { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_UserReferenceSystemExtended { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_Value_Q { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_VersionNumber_Q { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Nq_WStringValue_Q { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct OpaqueRecord16 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct OpaqueRecord24 { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct ServerConnectionDefaultCallback { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct QdvCommandModelVisitor { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct Ticket { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct TypeRegistryIndex { public nint Value; }
[StructLayout(LayoutKind.Sequential)] public struct os_streaming_toolkit { public nint Value; }

namespace Placement
{
	[StructLayout(LayoutKind.Sequential)] public struct __clr_placement_new_t { public nint Value; }
}

namespace PlacementAlt
{
	[StructLayout(LayoutKind.Sequential)] public struct __clr_placement_new_t { public nint Value; }
}

namespace QuadriBIMClientAPI.Anonymous.CommandScope.Local
{
	[StructLayout(LayoutKind.Sequential)] public struct TaskTypeProcessor { public nint Value; }
}

namespace QuadriBIMClientAPI.Anonymous.IteratorScope.Local
{
	[StructLayout(LayoutKind.Sequential)] public struct IteratorAdapter { public nint Value; }
}

namespace QuadriBIMClientAPI.Anonymous.SingleTaskScope.Local
{
	[StructLayout(LayoutKind.Sequential)] public struct TaskTypeProcessor { public nint Value; }
}

namespace QuadriBIMClientAPI.TaskScope.Local
{
	[StructLayout(LayoutKind.Sequential)] public struct TaskTypeHandler { public nint Value; }
}

namespace fmt.v7
{
	[StructLayout(LayoutKind.Sequential)] public struct FormatBuffer { public nint Value; }
}

namespace fmt.v7.detail
{
	/// <summary>
	/// In fmt, detail::error_handler is an empty struct, but here it carries one pointer field.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)] public struct error_handler { public nint Value; }
}

namespace os_std
{
	[StructLayout(LayoutKind.Sequential)] public struct BoolVectorIterator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct ConstBoolVectorIterator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct ConstReverseIterator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct StringConstIterator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct StringView { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct U16StringView { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct os_bool_iterator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct os_bool_reference { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct os_const_bool_iterator { public nint Value; }
}

namespace std
{
	[StructLayout(LayoutKind.Sequential)] public struct AddressHolder { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct AllocatedArray { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct Allocator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct AllocatorBlock { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct AllocatorRef2 { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct BlockAllocator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct BlockHandle { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct BlockPointer { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct ChunkHolder { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct ConstReverseIterator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct Container { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct ContainerBase2 { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct ContainerImpl { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct DiskUsageIterator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct FeatureAllocator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct FeatureHeader { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct FeatureStorage { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct FeatureVector { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct IntAllocator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct IntLess { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct IteratorNode { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct KeyAllocator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct LinkSource { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct ListContainer { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct ListLinkRef { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct ListRef { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct ListStorage { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct LockHandle { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct MapHandle { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct MemoryResource { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct MethodAllocator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct MethodSource { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct MethodStorage { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct NodeDeleter { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct NodeIterator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct NodePointer { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct NodeVector { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct PairAllocator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct PairPointer { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct PairRebind { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct PointerAllocator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct PointerRebind { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct PrimaryHandle { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct RawPointer { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct RebindAllocator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct ReverseIterator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct ReverseIteratorBase { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct SecondaryHandle { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct SetIterator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct SlotAllocator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct SlotNode { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct SourceIterator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TargetIterator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TaskSetHolder { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TaskSetPair { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TaskSetWrapper { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TreeBase { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TreeComparer { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TreeConstIterator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TreeHandle { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TreeIterator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TreeIteratorBase { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TreeIteratorSource { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TreeNodeHeader { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TreeNodeHolder { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TreeValue { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TreeValueSource { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct TupleStorage { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct UniqueHandle { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct ValueAllocator { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct ValueSlot { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct VectorHandle { public nint Value; }
	/// <summary>
	/// In the C++ library, _Container_base0 is an empty struct; this stub gives it one pointer
	/// field, so its size, and the layout of anything built on it, differ.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)] public struct _Container_base0 { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct _Equal_allocators { public nint Value; }
	/// <summary>
	/// In the C++ library, _Exact_args_t is an empty tag type used only to pick an overload; here
	/// it carries one pointer field.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)] public struct _Exact_args_t { public nint Value; }
	[StructLayout(LayoutKind.Sequential)] public struct _Iterator_base12 { public nint Value; }
	/// <summary>
	/// In the C++ library, _One_then_variadic_args_t is an empty tag type used only to pick an
	/// overload; here it carries one pointer field.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)] public struct _One_then_variadic_args_t { public nint Value; }
	/// <summary>
	/// With the Microsoft C++ library, std::exception_ptr holds two pointers; this stub holds one,
	/// so its size differs from the native one.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)] public struct exception_ptr { public nint Value; }
}

namespace nvdb
{
	public struct ServerAccessCallback { public nint Value; }
	public enum ServerAccessState { Disconnected, Connected }
	public enum UseCase { None }
}
