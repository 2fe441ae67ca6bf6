internal partial class Module1
{
    /// <summary>
    /// Every Serialize hook in this file takes the output record e and one object obj, and has an
    /// empty body. Neither pointer is read, so a call leaves e unchanged, writes nothing for obj,
    /// and never dereferences null for either argument. This first group covers the query types
    /// with the Nq_ prefix. Giving one hook a body changes the output for that type only; the
    /// others stay silent.
    /// </summary>
    internal static unsafe void SerializeLocationRule(OpaqueRecord16* e, Nq_LocationRule* obj)
    {
    }

    /// <summary>
    /// A request filter is written neither here nor through SerializeLocationRequest below, since
    /// both hooks are empty.
    /// </summary>
    internal static unsafe void SerializeLocationRequestFilter(OpaqueRecord16* e, Nq_LocationRequestFilter* obj)
    {
    }

    internal static unsafe void SerializeLocationRequest(OpaqueRecord16* e, Nq_LocationRequest* obj)
    {
    }

    /// <summary>
    /// The break, extended and plain location query hooks are all empty, so picking among them for
    /// an object does not change what reaches e.
    /// </summary>
    internal static unsafe void SerializeLocationQueryWithBreak(OpaqueRecord16* e, Nq_LocationQueryWithBreak* obj)
    {
    }

    internal static unsafe void SerializeLocationQueryExtended(OpaqueRecord16* e, Nq_LocationQueryExtended* obj)
    {
    }

    /// <summary>
    /// Rules and filters inside a location query are not reached through this hook, since it never
    /// reads obj.
    /// </summary>
    internal static unsafe void SerializeLocationQuery(OpaqueRecord16* e, Nq_LocationQuery* obj)
    {
    }

    /// <summary>
    /// List, link, feature, feature-version and association comparisons all have empty hooks, so
    /// the kind of comparison leaves no trace in e.
    /// </summary>
    internal static unsafe void SerializeListComparison(OpaqueRecord16* e, Nq_ListComparison* obj)
    {
    }

    internal static unsafe void SerializeLinkComparison(OpaqueRecord16* e, Nq_LinkComparison* obj)
    {
    }

    /// <summary>
    /// Each typed value hook (lane, integer, enum, date, date-time, char and bool) is empty, so
    /// neither the value kind nor the value itself, however large, reaches e.
    /// </summary>
    internal static unsafe void SerializeLaneValueQ(OpaqueRecord16* e, Nq_LaneValue_Q* obj)
    {
    }

    internal static unsafe void SerializeLaneFilter(OpaqueRecord16* e, Nq_LaneFilter* obj)
    {
    }

    /// <summary>
    /// An integer value is not written, so any integer, including zero and negative ones, leaves e
    /// the same.
    /// </summary>
    internal static unsafe void SerializeIntegerValueQ(OpaqueRecord16* e, Nq_IntegerValue_Q* obj)
    {
    }

    internal static unsafe void SerializeFilterFeatureType(OpaqueRecord16* e, Nq_FilterFeatureType* obj)
    {
    }

    internal static unsafe void SerializeFeatureVersionComparison(OpaqueRecord16* e, Nq_FeatureVersionComparison* obj)
    {
    }

    /// <summary>
    /// The request set writes no count, and the single request hook below writes nothing, so a set
    /// of any size leaves e unchanged.
    /// </summary>
    internal static unsafe void SerializeFeatureRequestSet(OpaqueRecord16* e, Nq_FeatureRequestSet* obj)
    {
    }

    internal static unsafe void SerializeFeatureRequest(OpaqueRecord16* e, Nq_FeatureRequest* obj)
    {
    }

    internal static unsafe void SerializeFeatureQuery(OpaqueRecord16* e, Nq_FeatureQuery* obj)
    {
    }

    /// <summary>
    /// The ids held by the query are never read, so queries that differ only in their ids leave e
    /// identical.
    /// </summary>
    internal static unsafe void SerializeFeatureIdQuery(OpaqueRecord16* e, Nq_FeatureIDQuery* obj)
    {
    }

    internal static unsafe void SerializeFeatureExistence(OpaqueRecord16* e, Nq_FeatureExistence* obj)
    {
    }

    internal static unsafe void SerializeFeatureComparison(OpaqueRecord16* e, Nq_FeatureComparison* obj)
    {
    }

    internal static unsafe void SerializeFeatureAsBoundaryRequest(OpaqueRecord16* e, Nq_FeatureAsBoundaryRequest* obj)
    {
    }

    internal static unsafe void SerializeEnumValueQ(OpaqueRecord16* e, Nq_EnumValue_Q* obj)
    {
    }

    internal static unsafe void SerializeDateValueQ(OpaqueRecord16* e, Nq_DateValue_Q* obj)
    {
    }

    internal static unsafe void SerializeDateTimeValueQ(OpaqueRecord16* e, Nq_DateTimeValue_Q* obj)
    {
    }

    /// <summary>
    /// The general comparison hook is empty like the specific ones above, so no comparison kind
    /// adds anything to e through either hook.
    /// </summary>
    internal static unsafe void SerializeComparison(OpaqueRecord16* e, Nq_Comparison* obj)
    {
    }

    internal static unsafe void SerializeCharValueQ(OpaqueRecord16* e, Nq_CharValue_Q* obj)
    {
    }

    /// <summary>
    /// A break criterion adds nothing here, and the query-with-break hook above adds nothing
    /// either.
    /// </summary>
    internal static unsafe void SerializeBreakCriterion(OpaqueRecord16* e, Nq_BreakCriterion* obj)
    {
    }

    internal static unsafe void SerializeBoolValueQ(OpaqueRecord16* e, Nq_BoolValue_Q* obj)
    {
    }

    /// <summary>
    /// The boolean query type and the bool value hook are separate hooks, and both are empty.
    /// </summary>
    internal static unsafe void SerializeBoolean(OpaqueRecord16* e, Nq_Boolean* obj)
    {
    }

    internal static unsafe void SerializeAssociationComparison(OpaqueRecord16* e, Nq_AssosiationComparison* obj)
    {
    }

    /// <summary>
    /// Hooks for the Nd_ change types. Like the query hooks, they ignore both arguments and write
    /// nothing.
    /// </summary>
    internal static unsafe void SerializeChangeValue(OpaqueRecord16* e, Nd_ChangeValue* obj)
    {
    }

    /// <summary>
    /// Writes no count for the container, and the change type hook below writes nothing for each
    /// member.
    /// </summary>
    internal static unsafe void SerializeChangeTypeContainer(OpaqueRecord16* e, Nd_ChangeTypeContainer* obj)
    {
    }

    internal static unsafe void SerializeChangeType(OpaqueRecord16* e, Nd_ChangeType* obj)
    {
    }

    /// <summary>
    /// Feature-type, attribute-type, context, constraint and action changes all leave e unchanged,
    /// so no kind of change can be told apart from another in e.
    /// </summary>
    internal static unsafe void SerializeChangeFeatureType(OpaqueRecord16* e, Nd_ChangeFeatureType* obj)
    {
    }

    internal static unsafe void SerializeChangeContext(OpaqueRecord16* e, Nd_ChangeContext* obj)
    {
    }

    internal static unsafe void SerializeChangeConstraint(OpaqueRecord16* e, Nd_ChangeConstraint* obj)
    {
    }

    internal static unsafe void SerializeChangeAttributeType(OpaqueRecord16* e, Nd_ChangeAttributeType* obj)
    {
    }

    internal static unsafe void SerializeChangeAction(OpaqueRecord16* e, Nd_ChangeAction* obj)
    {
    }

    /// <summary>
    /// Hooks for the Nc_ commands, results and events. A command and its result each have their own
    /// hook. Both are empty, so neither direction of a request adds anything to e here.
    /// </summary>
    internal static unsafe void SerializeVersionControlResult(OpaqueRecord16* e, Nc_VersionControlResult* obj)
    {
    }

    /// <summary>
    /// Pairs with the version control result hook above; both are empty, so e is the same before
    /// and after either direction.
    /// </summary>
    internal static unsafe void SerializeVersionControlCommand(OpaqueRecord16* e, Nc_VersionControlCommand* obj)
    {
    }

    internal static unsafe void SerializeUpdateTaskType(OpaqueRecord16* e, Nc_UpdateTaskType* obj)
    {
    }

    internal static unsafe void SerializeUpdateNetElement(OpaqueRecord16* e, Nc_UpdateNetElement* obj)
    {
    }

    internal static unsafe void SerializeUpdateFeature(OpaqueRecord16* e, Nc_UpdateFeature* obj)
    {
    }

    internal static unsafe void SerializeUpdateCommissionDataSet(OpaqueRecord16* e, Nc_UpDateCommissionDataSet* obj)
    {
    }

    internal static unsafe void SerializeTypeRegistryUpdateEvent(OpaqueRecord16* e, Nc_TypeRegistryUpdateEvent* obj)
    {
    }

    internal static unsafe void SerializeTransactionControlResult(OpaqueRecord16* e, Nc_TransactionControlResult* obj)
    {
    }

    internal static unsafe void SerializeTransactionControlCommand(OpaqueRecord16* e, Nc_TransactionControlCommand* obj)
    {
    }

    /// <summary>
    /// The ticket value hook and the ticket hook below are both empty, so neither a ticket nor its
    /// value reaches e.
    /// </summary>
    internal static unsafe void SerializeTicketValue(OpaqueRecord16* e, Nc_TicketValue* obj)
    {
    }

    internal static unsafe void SerializeTicket(OpaqueRecord16* e, Nc_Ticket* obj)
    {
    }

    internal static unsafe void SerializeTestResult(OpaqueRecord16* e, Nc_TestResult* obj)
    {
    }

    internal static unsafe void SerializeTestCommand(OpaqueRecord16* e, Nc_TestCommand* obj)
    {
    }

    /// <summary>
    /// Each set-task-state and set-task-execution-time command and result is empty, so e carries no
    /// task state and no time.
    /// </summary>
    internal static unsafe void SerializeSetTaskStateResult(OpaqueRecord16* e, Nc_SetTaskStateResult* obj)
    {
    }

    internal static unsafe void SerializeSetTaskStateCommand(OpaqueRecord16* e, Nc_SetTaskStateCommand* obj)
    {
    }

    internal static unsafe void SerializeSetTaskExecutionTimeResult(OpaqueRecord16* e, Nc_SetTaskExecutionTimeResult* obj)
    {
    }

    internal static unsafe void SerializeSetTaskExecutionTimeCommand(OpaqueRecord16* e, Nc_SetTaskExecutionTimeCommand* obj)
    {
    }

    internal static unsafe void SerializeServerStateResult(OpaqueRecord16* e, Nc_ServerStateResult* obj)
    {
    }

    internal static unsafe void SerializeServerStateCommand(OpaqueRecord16* e, Nc_ServerStateCommand* obj)
    {
    }

    internal static unsafe void SerializeSaveTypeRegistryResult(OpaqueRecord16* e, Nc_SaveTypeRegistryResult* obj)
    {
    }

    internal static unsafe void SerializeSaveTypeRegistryCommand(OpaqueRecord16* e, Nc_SaveTypeRegistryCommand* obj)
    {
    }

    internal static unsafe void SerializeSaveTaskTypeResult(OpaqueRecord16* e, Nc_SaveTaskTypeResult* obj)
    {
    }

    internal static unsafe void SerializeSaveTaskTypeCommand(OpaqueRecord16* e, Nc_SaveTaskTypeCommand* obj)
    {
    }

    /// <summary>
    /// The save task type action writes nothing, apart from the save task type command and result
    /// hooks, which also write nothing.
    /// </summary>
    internal static unsafe void SerializeSaveTaskTypeAction(OpaqueRecord16* e, Nc_SaveTaskTypeAction* obj)
    {
    }

    internal static unsafe void SerializeSaveTaskResult(OpaqueRecord16* e, Nc_SaveTaskResult* obj)
    {
    }

    internal static unsafe void SerializeSaveTaskCommand(OpaqueRecord16* e, Nc_SaveTaskCommand* obj)
    {
    }

    internal static unsafe void SerializeSaveSourceInfoResult(OpaqueRecord16* e, Nc_SaveSourceInfoResult* obj)
    {
    }

    internal static unsafe void SerializeSaveSourceInfoCommand(OpaqueRecord16* e, Nc_SaveSourceInfoCommand* obj)
    {
    }

    internal static unsafe void SerializeSaveReportDefinitionResult(OpaqueRecord16* e, Nc_SaveReportDefinitionResult* obj)
    {
    }

    internal static unsafe void SerializeSaveReportDefinitionCommand(OpaqueRecord16* e, Nc_SaveReportDefinitionCommand* obj)
    {
    }

    internal static unsafe void SerializeSaveNotLockedFeatureResult(OpaqueRecord16* e, Nc_SaveNotLockedFeatureResult* obj)
    {
    }

    internal static unsafe void SerializeSaveNotLockedFeatureCommand(OpaqueRecord16* e, Nc_SaveNotLockedFeatureCommand* obj)
    {
    }

    internal static unsafe void SerializeSaveNetElementAction(OpaqueRecord16* e, Nc_SaveNetElementAction* obj)
    {
    }

    internal static unsafe void SerializeSaveMapResult(OpaqueRecord16* e, Nc_SaveMapResult* obj)
    {
    }

    internal static unsafe void SerializeSaveMapCommand(OpaqueRecord16* e, Nc_SaveMapCommand* obj)
    {
    }

    internal static unsafe void SerializeSaveFeatureResult(OpaqueRecord16* e, Nc_SaveFeatureResult* obj)
    {
    }

    internal static unsafe void SerializeSaveFeatureCommand(OpaqueRecord16* e, Nc_SaveFeatureCommand* obj)
    {
    }

    internal static unsafe void SerializeSaveFeatureAction(OpaqueRecord16* e, Nc_SaveFeatureAction* obj)
    {
    }

    internal static unsafe void SerializeSaveDataResult(OpaqueRecord16* e, Nc_SaveDataResult* obj)
    {
    }

    internal static unsafe void SerializeSaveDataCommand(OpaqueRecord16* e, Nc_SaveDataCommand* obj)
    {
    }

    /// <summary>
    /// The data-and-task and data-only action sequences write no count and no actions, and the
    /// single action hook below is empty as well.
    /// </summary>
    internal static unsafe void SerializeSaveDataAndTaskActionSequence(OpaqueRecord16* e, Nc_SaveDataAndTaskActionSequence* obj)
    {
    }

    internal static unsafe void SerializeSaveDataActionSequence(OpaqueRecord16* e, Nc_SaveDataActionSequence* obj)
    {
    }

    internal static unsafe void SerializeSaveDataAction(OpaqueRecord16* e, Nc_SaveDataAction* obj)
    {
    }

    internal static unsafe void SerializeSaveCommissionDataSetResult(OpaqueRecord16* e, Nc_SaveCommissionDataSetResult* obj)
    {
    }

    internal static unsafe void SerializeSaveCommissionDataSetCommand(OpaqueRecord16* e, Nc_SaveCommissionDataSetCommand* obj)
    {
    }

    internal static unsafe void SerializeSaveCommissionDataSetAction(OpaqueRecord16* e, Nc_SaveCommissionDataSetAction* obj)
    {
    }

    internal static unsafe void SerializeSaveClientLogResult(OpaqueRecord16* e, Nc_SaveClientLogResult* obj)
    {
    }

    internal static unsafe void SerializeSaveClientLogCommand(OpaqueRecord16* e, Nc_SaveClientLogCommand* obj)
    {
    }

    internal static unsafe void SerializeRunOption(OpaqueRecord16* e, Nc_RunOption* obj)
    {
    }

    /// <summary>
    /// Takes an Nc_Result. It is empty like the specific result hooks, so no shared result part is
    /// written.
    /// </summary>
    internal static unsafe void SerializeCommandResult(OpaqueRecord16* e, Nc_Result* obj)
    {
    }

    internal static unsafe void SerializeReindexResult(OpaqueRecord16* e, Nc_ReindexResult* obj)
    {
    }

    internal static unsafe void SerializeReindexCommand(OpaqueRecord16* e, Nc_ReindexCommand* obj)
    {
    }

    internal static unsafe void SerializeQueryWhereResult(OpaqueRecord16* e, Nc_QueryWhereResult* obj)
    {
    }

    internal static unsafe void SerializeQueryWhereCommand(OpaqueRecord16* e, Nc_QueryWhereCommand* obj)
    {
    }

    internal static unsafe void SerializePropertyBase(OpaqueRecord16* e, Nc_PropertyBase* obj)
    {
    }

    /// <summary>
    /// Notification, network, feature, type registry and area-of-interest update events all leave e
    /// as it was.
    /// </summary>
    internal static unsafe void SerializeNotificationEvent(OpaqueRecord16* e, Nc_NotificationEvent* obj)
    {
    }

    internal static unsafe void SerializeNetworkUpdateEvent(OpaqueRecord16* e, NC_NetWorkUpdateEvent* obj)
    {
    }

    internal static unsafe void SerializeMessageValue(OpaqueRecord16* e, Nc_MessageValue* obj)
    {
    }

    /// <summary>
    /// Writes no count and no members for the message set, so an empty set and a full one leave e
    /// identical.
    /// </summary>
    internal static unsafe void SerializeMessageSet(OpaqueRecord16* e, Nc_MessageSet* obj)
    {
    }

    /// <summary>
    /// A message writes nothing here, and SerializeMessageSet above writes no members, so messages
    /// reach e by neither route.
    /// </summary>
    internal static unsafe void SerializeMessage(OpaqueRecord16* e, Nc_Message* obj)
    {
    }

    internal static unsafe void SerializeMergeFeature(OpaqueRecord16* e, Nc_MergeFeature* obj)
    {
    }

    internal static unsafe void SerializeMakeNextPasResult(OpaqueRecord16* e, Nc_MakeNextPasResult* obj)
    {
    }

    internal static unsafe void SerializeMakeNextPasCommand(OpaqueRecord16* e, Nc_MakeNextPasCommand* obj)
    {
    }

    internal static unsafe void SerializeLockTypeRegistryResult(OpaqueRecord16* e, Nc_LockTypeRegistryResult* obj)
    {
    }

    internal static unsafe void SerializeLockTypeRegistryCommand(OpaqueRecord16* e, Nc_LockTypeRegistryCommand* obj)
    {
    }

    /// <summary>
    /// The lock command and result hooks for task types, data and the type registry are all empty,
    /// so no lock request leaves a mark on e.
    /// </summary>
    internal static unsafe void SerializeLockTaskTypeResult(OpaqueRecord16* e, Nc_LockTaskTypeResult* obj)
    {
    }

    internal static unsafe void SerializeLockTaskTypeCommand(OpaqueRecord16* e, Nc_LockTaskTypeCommand* obj)
    {
    }

    internal static unsafe void SerializeLockDataResult(OpaqueRecord16* e, Nc_LockDataResult* obj)
    {
    }

    internal static unsafe void SerializeLockDataCommand(OpaqueRecord16* e, Nc_LockDataCommand* obj)
    {
    }

    internal static unsafe void SerializeGetUsersResult(OpaqueRecord16* e, Nc_GetUsersResult* obj)
    {
    }

    internal static unsafe void SerializeGetUsersCommand(OpaqueRecord16* e, Nc_GetUsersCommand* obj)
    {
    }

    internal static unsafe void SerializeGetTypeRegistryResult(OpaqueRecord16* e, Nc_GetTypeRegistryResult* obj)
    {
    }

    internal static unsafe void SerializeGetTypeRegistryCommand(OpaqueRecord16* e, Nc_GetTypeRegistryCommand* obj)
    {
    }

    internal static unsafe void SerializeGetTaskTypesResult(OpaqueRecord16* e, Nc_GetTaskTypesResult* obj)
    {
    }

    internal static unsafe void SerializeGetTaskTypesCommand(OpaqueRecord16* e, Nc_GetTaskTypesCommand* obj)
    {
    }

    internal static unsafe void SerializeGetTaskTypesByTaskResult(OpaqueRecord16* e, Nc_GetTaskTypesByTaskResult* obj)
    {
    }

    internal static unsafe void SerializeGetTaskTypesByTaskCommand(OpaqueRecord16* e, Nc_GetTaskTypesByTaskCommand* obj)
    {
    }

    internal static unsafe void SerializeGetTaskTypeResult(OpaqueRecord16* e, Nc_GetTaskTypeResult* obj)
    {
    }

    internal static unsafe void SerializeGetTaskTypeCommand(OpaqueRecord16* e, Nc_GetTaskTypeCommand* obj)
    {
    }

    internal static unsafe void SerializeGetTasksResult(OpaqueRecord16* e, Nc_GetTasksResult* obj)
    {
    }

    internal static unsafe void SerializeGetTasksCommand(OpaqueRecord16* e, Nc_GetTasksCommand* obj)
    {
    }

    /// <summary>
    /// The get-task hooks, both singular and plural, write nothing, whatever the number of tasks in
    /// a result.
    /// </summary>
    internal static unsafe void SerializeGetTaskResult(OpaqueRecord16* e, Nc_GetTaskResult* obj)
    {
    }

    internal static unsafe void SerializeGetTaskProgressResult(OpaqueRecord16* e, Nc_GetTaskProgressResult* obj)
    {
    }

    internal static unsafe void SerializeGetTaskProgressCommand(OpaqueRecord16* e, Nc_GetTaskProgressCommand* obj)
    {
    }

    internal static unsafe void SerializeGetTaskCommand(OpaqueRecord16* e, Nc_GetTaskCommand* obj)
    {
    }

    internal static unsafe void SerializeGetStreetsResult(OpaqueRecord16* e, Nc_GetStreetsResult* obj)
    {
    }

    internal static unsafe void SerializeGetStreetsCommand(OpaqueRecord16* e, Nc_GetStreetsCommand* obj)
    {
    }

    internal static unsafe void SerializeGetStatisticalDefinitionResult(OpaqueRecord16* e, Nc_GetStatisticalDefinitionResult* obj)
    {
    }

    internal static unsafe void SerializeGetStatisticalDefinitionCommand(OpaqueRecord16* e, Nc_GetStatisticalDefinitionCommand* obj)
    {
    }

    internal static unsafe void SerializeGetSourceInfoResult(OpaqueRecord16* e, Nc_GetSourceInfoResult* obj)
    {
    }

    internal static unsafe void SerializeGetSourceInfoCommand(OpaqueRecord16* e, Nc_GetSourceInfoCommand* obj)
    {
    }

    internal static unsafe void SerializeGetServiceRegistryResult(OpaqueRecord16* e, Nc_GetServiceRegistryResult* obj)
    {
    }

    internal static unsafe void SerializeGetServiceRegistryCommand(OpaqueRecord16* e, Nc_GetServiceRegistryCommand* obj)
    {
    }

    internal static unsafe void SerializeGetRoadRefResult(OpaqueRecord16* e, Nc_GetRoadRefResult* obj)
    {
    }

    internal static unsafe void SerializeGetRoadRefHistoryResult(OpaqueRecord16* e, Nc_GetRoadRefHistoryResult* obj)
    {
    }

    internal static unsafe void SerializeGetRoadRefHistoryCommand(OpaqueRecord16* e, Nc_GetRoadRefHistoryCommand* obj)
    {
    }

    /// <summary>
    /// Road reference commands and results (get, history, check, convert, and the calculations to
    /// and from coordinates) all have empty hooks.
    /// </summary>
    internal static unsafe void SerializeGetRoadRefCommand(OpaqueRecord16* e, Nc_GetRoadRefCommand* obj)
    {
    }

    internal static unsafe void SerializeGetReportResult(OpaqueRecord16* e, Nc_GetReportResult* obj)
    {
    }

    internal static unsafe void SerializeGetReportDefinitionResult(OpaqueRecord16* e, Nc_GetReportDefinitionResult* obj)
    {
    }

    internal static unsafe void SerializeGetReportDefinitionCommand(OpaqueRecord16* e, Nc_GetReportDefinitionCommand* obj)
    {
    }

    internal static unsafe void SerializeGetReportCommand(OpaqueRecord16* e, Nc_GetReportCommand* obj)
    {
    }

    internal static unsafe void SerializeGetRegionResult(OpaqueRecord16* e, Nc_GetRegionResult* obj)
    {
    }

    internal static unsafe void SerializeGetRegionCommand(OpaqueRecord16* e, Nc_GetRegionCommand* obj)
    {
    }

    internal static unsafe void SerializeGetPrintersResult(OpaqueRecord16* e, Nc_GetPrintersResult* obj)
    {
    }

    internal static unsafe void SerializeGetPrintersCommand(OpaqueRecord16* e, Nc_GetPrintersCommand* obj)
    {
    }

    internal static unsafe void SerializeGetPicturesResult(OpaqueRecord16* e, Nc_GetPicturesResult* obj)
    {
    }

    internal static unsafe void SerializeGetPicturesCommand(OpaqueRecord16* e, Nc_GetPicturesCommand* obj)
    {
    }

    internal static unsafe void SerializeGetNotificationResult(OpaqueRecord16* e, Nc_GetNotificationResult* obj)
    {
    }

    internal static unsafe void SerializeGetNotificationCommand(OpaqueRecord16* e, Nc_GetNotificationCommand* obj)
    {
    }

    internal static unsafe void SerializeGetNewsStateResult(OpaqueRecord16* e, Nc_GetNewsStateResult* obj)
    {
    }

    internal static unsafe void SerializeGetNewsStateCommand(OpaqueRecord16* e, Nc_GetNewsStateCommand* obj)
    {
    }

    internal static unsafe void SerializeGetNetworkResult(OpaqueRecord16* e, Nc_GetNetworkResult* obj)
    {
    }

    internal static unsafe void SerializeGetNetworkCommand(OpaqueRecord16* e, Nc_GetNetworkCommand* obj)
    {
    }

    internal static unsafe void SerializeGetMoreDataResult(OpaqueRecord16* e, Nc_GetMoreDataResult* obj)
    {
    }

    internal static unsafe void SerializeGetMoreDataCommand(OpaqueRecord16* e, Nc_GetMoreDataCommand* obj)
    {
    }

    internal static unsafe void SerializeGetMessageCodesResult(OpaqueRecord16* e, Nc_GetMessageCodesResult* obj)
    {
    }

    internal static unsafe void SerializeGetMessageCodesCommand(OpaqueRecord16* e, Nc_GetMessageCodesCommand* obj)
    {
    }

    internal static unsafe void SerializeGetMapResult(OpaqueRecord16* e, Nc_GetMapResult* obj)
    {
    }

    internal static unsafe void SerializeGetMapCommand(OpaqueRecord16* e, Nc_GetMapCommand* obj)
    {
    }

    internal static unsafe void SerializeGetLocksResult(OpaqueRecord16* e, Nc_GetLocksResult* obj)
    {
    }

    internal static unsafe void SerializeGetLocksCommand(OpaqueRecord16* e, Nc_GetLocksCommand* obj)
    {
    }

    internal static unsafe void SerializeGetLinkResult(OpaqueRecord16* e, Nc_GetLinkResult* obj)
    {
    }

    internal static unsafe void SerializeGetLinkCommand(OpaqueRecord16* e, Nc_GetLinkCommand* obj)
    {
    }

    internal static unsafe void SerializeGetLayerTablesResult(OpaqueRecord16* e, Nc_GetLayerTablesResult* obj)
    {
    }

    internal static unsafe void SerializeGetLayerTablesCommand(OpaqueRecord16* e, Nc_GetLayerTablesCommand* obj)
    {
    }

    internal static unsafe void SerializeGetIdSetResult(OpaqueRecord16* e, Nc_GetIDsetResult* obj)
    {
    }

    internal static unsafe void SerializeGetIdSetCommand(OpaqueRecord16* e, Nc_GetIDsetCommand* obj)
    {
    }

    /// <summary>
    /// A file result writes no content or length, so files of any size leave e the same.
    /// </summary>
    internal static unsafe void SerializeGetFileResult(OpaqueRecord16* e, Nc_GetFileResult* obj)
    {
    }

    internal static unsafe void SerializeGetFileCommand(OpaqueRecord16* e, Nc_GetFileCommand* obj)
    {
    }

    internal static unsafe void SerializeGetFeaturesWithChangedRoadRefResult(OpaqueRecord16* e, Nc_GetFeaturesWithChangedRoadRefResult* obj)
    {
    }

    internal static unsafe void SerializeGetFeaturesWithChangedRoadRefCommand(OpaqueRecord16* e, Nc_GetFeaturesWithChangedRoadRefCommand* obj)
    {
    }

    internal static unsafe void SerializeGetFeatureResult(OpaqueRecord16* e, Nc_GetFeatureResult* obj)
    {
    }

    internal static unsafe void SerializeGetFeatureCommand(OpaqueRecord16* e, Nc_GetFeatureCommand* obj)
    {
    }

    internal static unsafe void SerializeGetDataResult(OpaqueRecord16* e, Nc_GetDataResult* obj)
    {
    }

    internal static unsafe void SerializeGetDataCommand(OpaqueRecord16* e, Nc_GetDataCommand* obj)
    {
    }

    internal static unsafe void SerializeGetCommissionDataSetResult(OpaqueRecord16* e, Nc_GetCommissionDataSetResult* obj)
    {
    }

    internal static unsafe void SerializeGetCommissionDataSetCommand(OpaqueRecord16* e, Nc_GetCommissionDataSetCommand* obj)
    {
    }

    internal static unsafe void SerializeGetClientLogResult(OpaqueRecord16* e, Nc_GetClientLogResult* obj)
    {
    }

    internal static unsafe void SerializeGetClientLogCommand(OpaqueRecord16* e, Nc_GetClientLogCommand* obj)
    {
    }

    internal static unsafe void SerializeGetChangeLogResult(OpaqueRecord16* e, Nc_GetChangeLogResult* obj)
    {
    }

    internal static unsafe void SerializeGetChangeLogCommand(OpaqueRecord16* e, Nc_GetChangeLogCommand* obj)
    {
    }

    internal static unsafe void SerializeGetChangedFeaturesResult(OpaqueRecord16* e, Nc_GetChangedFeaturesResult* obj)
    {
    }

    internal static unsafe void SerializeGetChangedFeaturesCommand(OpaqueRecord16* e, Nc_GetChangedFeaturesCommand* obj)
    {
    }

    internal static unsafe void SerializeGetAllArchivesResult(OpaqueRecord16* e, Nc_GetAllArchivesResult* obj)
    {
    }

    internal static unsafe void SerializeGetAllArchivesCommand(OpaqueRecord16* e, Nc_GetAllArchivesCommand* obj)
    {
    }

    internal static unsafe void SerializeFeatureUpdateEvent(OpaqueRecord16* e, Nc_FeatureUpdateEvent* obj)
    {
    }

    internal static unsafe void SerializeExtendedMessage(OpaqueRecord16* e, Nc_ExtendedMessage* obj)
    {
    }

    internal static unsafe void SerializeExecuteSpecificTaskResult(OpaqueRecord16* e, Nc_ExecuteSpecificTaskResult* obj)
    {
    }

    internal static unsafe void SerializeExecuteSpecificTaskCommand(OpaqueRecord16* e, Nc_ExecuteSpecificTaskCommand* obj)
    {
    }

    internal static unsafe void SerializeEraseTaskType(OpaqueRecord16* e, Nc_EraseTaskType* obj)
    {
    }

    internal static unsafe void SerializeEraseNetElement(OpaqueRecord16* e, Nc_EraseNetElement* obj)
    {
    }

    /// <summary>
    /// The erase hooks for features, net elements, task types and commission data sets are empty,
    /// so no erase is recorded in e.
    /// </summary>
    internal static unsafe void SerializeEraseFeature(OpaqueRecord16* e, Nc_EraseFeature* obj)
    {
    }

    internal static unsafe void SerializeEraseCommissionDataSet(OpaqueRecord16* e, Nc_EraseCommissionDataSet* obj)
    {
    }

    internal static unsafe void SerializeDropReportTableResult(OpaqueRecord16* e, Nc_DropReportTableResult* obj)
    {
    }

    internal static unsafe void SerializeDropReportTableCommand(OpaqueRecord16* e, Nc_DropReportTableCommand* obj)
    {
    }

    internal static unsafe void SerializeDropLayerTablesResult(OpaqueRecord16* e, Nc_DropLayerTablesResult* obj)
    {
    }

    internal static unsafe void SerializeDropLayerTablesCommand(OpaqueRecord16* e, Nc_DropLayerTablesCommand* obj)
    {
    }

    internal static unsafe void SerializeConvertRoadRefResult(OpaqueRecord16* e, Nc_ConvertRoadRefResult* obj)
    {
    }

    internal static unsafe void SerializeConvertRoadRefCommand(OpaqueRecord16* e, Nc_ConvertRoadRefCommand* obj)
    {
    }

    internal static unsafe void SerializeConvertRefLinkSectionResult(OpaqueRecord16* e, Nc_ConvertRefLinkSectionResult* obj)
    {
    }

    internal static unsafe void SerializeConvertRefLinkSectionCommand(OpaqueRecord16* e, Nc_ConvertRefLinkSectionCommand* obj)
    {
    }

    /// <summary>
    /// A conflict object adds nothing to e, whatever it holds.
    /// </summary>
    internal static unsafe void SerializeConflict(OpaqueRecord16* e, Nc_Conflict* obj)
    {
    }

    /// <summary>
    /// Empty as well, so calling it alongside a more specific command hook adds nothing to e.
    /// </summary>
    internal static unsafe void SerializeCommandBase(OpaqueRecord16* e, Nc_CommandBase* obj)
    {
    }

    /// <summary>
    /// Empty like SerializeCommandBase above, so calling both for one command still adds nothing.
    /// </summary>
    internal static unsafe void SerializeCommand(OpaqueRecord16* e, Nc_Command* obj)
    {
    }

    internal static unsafe void SerializeCheckTicketResult(OpaqueRecord16* e, Nc_CheckTicketResult* obj)
    {
    }

    internal static unsafe void SerializeCheckTicketCommand(OpaqueRecord16* e, Nc_CheckTicketCommand* obj)
    {
    }

    internal static unsafe void SerializeCheckTaskQueueResult(OpaqueRecord16* e, Nc_CheckTaskQueueResult* obj)
    {
    }

    internal static unsafe void SerializeCheckTaskQueueCommand(OpaqueRecord16* e, Nc_CheckTaskQueueCommand* obj)
    {
    }

    internal static unsafe void SerializeCheckRoadRefResult(OpaqueRecord16* e, Nc_CheckRoadRefResult* obj)
    {
    }

    internal static unsafe void SerializeCheckRoadRefCommand(OpaqueRecord16* e, Nc_CheckRoadRefCommand* obj)
    {
    }

    internal static unsafe void SerializeCalcRoadRefFromCoordResult(OpaqueRecord16* e, Nc_CalcRoadRefFromCoordResult* obj)
    {
    }

    internal static unsafe void SerializeCalcRoadRefFromCoordCommand(OpaqueRecord16* e, Nc_CalcRoadRefFromCoordCommand* obj)
    {
    }

    internal static unsafe void SerializeCalcCoordFromRoadRefResult(OpaqueRecord16* e, Nc_CalcCoordFromRoadRefResult* obj)
    {
    }

    internal static unsafe void SerializeCalcCoordFromRoadRefCommand(OpaqueRecord16* e, Nc_CalcCoordFromRoadRefCommand* obj)
    {
    }

    internal static unsafe void SerializeBuildStatisticalObjectResult(OpaqueRecord16* e, Nc_BuildStatisticalObjectResult* obj)
    {
    }

    internal static unsafe void SerializeBuildStatisticalObjectCommand(OpaqueRecord16* e, Nc_BuildStatisticalObjectCommand* obj)
    {
    }

    internal static unsafe void SerializeBoundaryControlResult(OpaqueRecord16* e, Nc_BoundaryControlResult* obj)
    {
    }

    internal static unsafe void SerializeBoundaryControlCommand(OpaqueRecord16* e, Nc_BoundaryControlCommand* obj)
    {
    }

    internal static unsafe void SerializeAreaOfInterestUpdateEvent(OpaqueRecord16* e, Nc_AreaOfInterestUpdateEvent* obj)
    {
    }

    internal static unsafe void SerializeArchiveRevisionResult(OpaqueRecord16* e, Nc_ArchiveRevisionResult* obj)
    {
    }

    internal static unsafe void SerializeArchiveRevisionCommand(OpaqueRecord16* e, Nc_ArchiveRevisionCommand* obj)
    {
    }

    /// <summary>
    /// Hooks for the Na_ data types. Like the rest, they are empty, so an object of one of these
    /// types contributes nothing to e through its hook.
    /// </summary>
    internal static unsafe void SerializeWhereResultWithSpatial(OpaqueRecord16* e, Na_WhereResultWithSpatial* obj)
    {
    }

    /// <summary>
    /// Writes no count and no entries, so the number of results in the set has no effect on e.
    /// </summary>
    internal static unsafe void SerializeWhereResultSet(OpaqueRecord16* e, Na_WhereResultSet* obj)
    {
    }

    /// <summary>
    /// A single where result writes nothing, and neither does the set or the spatial variant.
    /// </summary>
    internal static unsafe void SerializeWhereResult(OpaqueRecord16* e, Na_WhereResult* obj)
    {
    }

    internal static unsafe void SerializeViewTaskId(OpaqueRecord16* e, Na_ViewTaskID* obj)
    {
    }

    internal static unsafe void SerializeUserPreference(OpaqueRecord16* e, Na_UserPreference* obj)
    {
    }

    internal static unsafe void SerializeUserManager(OpaqueRecord16* e, Na_UserManager* obj)
    {
    }

    internal static unsafe void SerializeUser(OpaqueRecord16* e, Na_User* obj)
    {
    }

    internal static unsafe void SerializeTransactionTaskDesc(OpaqueRecord16* e, Na_TransactionTaskDesc* obj)
    {
    }

    internal static unsafe void SerializeTransactionTask(OpaqueRecord16* e, Na_TransactionTask* obj)
    {
    }

    /// <summary>
    /// The transaction set, task, task description, object and object type hooks are all empty, so
    /// no part of a transaction reaches e.
    /// </summary>
    internal static unsafe void SerializeTransactionSet(OpaqueRecord16* e, Na_TransactionSet* obj)
    {
    }

    internal static unsafe void SerializeTransactionObjectType(OpaqueRecord16* e, Na_TransactionObjectType* obj)
    {
    }

    internal static unsafe void SerializeTransactionObject(OpaqueRecord16* e, Na_TransactionObject* obj)
    {
    }

    internal static unsafe void SerializeTaskTypeUseCase(OpaqueRecord16* e, Na_TaskTypeUseCase* obj)
    {
    }

    internal static unsafe void SerializeTaskTypeSuccessor(OpaqueRecord16* e, Na_TaskTypeSuccessor* obj)
    {
    }

    internal static unsafe void SerializeTaskTypesFilter(OpaqueRecord16* e, Na_TaskTypesFilter* obj)
    {
    }

    internal static unsafe void SerializeTaskTypeSelectionProperty(OpaqueRecord16* e, Na_TaskTypeSelectionProperty* obj)
    {
    }

    internal static unsafe void SerializeTaskTypeProperty(OpaqueRecord16* e, Na_TaskTypeProperty* obj)
    {
    }

    internal static unsafe void SerializeTaskTypeCompleteFilter(OpaqueRecord16* e, Na_TaskTypeCompleteFilter* obj)
    {
    }

    internal static unsafe void SerializeTaskType(OpaqueRecord16* e, Na_TaskType* obj)
    {
    }

    /// <summary>
    /// Writes no count and no tasks, so an empty and a non-empty task set leave e the same.
    /// </summary>
    internal static unsafe void SerializeTaskSet(OpaqueRecord16* e, Na_TaskSet* obj)
    {
    }

    internal static unsafe void SerializeTaskProperty(OpaqueRecord16* e, Na_TaskProperty* obj)
    {
    }

    internal static unsafe void SerializeTaskProgressStep(OpaqueRecord16* e, Na_TaskProgressStep* obj)
    {
    }

    /// <summary>
    /// A task writes nothing here, and SerializeTaskSet above writes no members, so tasks reach e
    /// by neither route.
    /// </summary>
    internal static unsafe void SerializeTask(OpaqueRecord16* e, Na_Task* obj)
    {
    }

    internal static unsafe void SerializeSurfaceBoundaryProperty(OpaqueRecord16* e, Na_SurfaceBoundaryProperty* obj)
    {
    }

    internal static unsafe void SerializeStringDistributionValue(OpaqueRecord16* e, Na_StringDistributionValue* obj)
    {
    }

    internal static unsafe void SerializeStatisticalStringValue(OpaqueRecord16* e, Na_StatisticalStringValue* obj)
    {
    }

    internal static unsafe void SerializeStatisticalSourceValue(OpaqueRecord16* e, Na_StatisticalSourceValue* obj)
    {
    }

    internal static unsafe void SerializeStatisticalSource(OpaqueRecord16* e, Na_StatisticalSource* obj)
    {
    }

    /// <summary>
    /// The statistical property, source and type hooks are all empty, so no statistical definition
    /// adds anything to e.
    /// </summary>
    internal static unsafe void SerializeStatisticalProperty(OpaqueRecord16* e, Na_StatisticalProperty* obj)
    {
    }

    internal static unsafe void SerializeStatisticalIntervalAttributeType(OpaqueRecord16* e, Na_StatisticalIntervalAttributeType* obj)
    {
    }

    internal static unsafe void SerializeStatisticalFeatureType(OpaqueRecord16* e, Na_StatisticalFeatureType* obj)
    {
    }

    internal static unsafe void SerializeStatisticalAttributeType(OpaqueRecord16* e, Na_StatisticalAttributeType* obj)
    {
    }

    internal static unsafe void SerializeSourceValueMatrix(OpaqueRecord16* e, Na_SourceValueMatrix* obj)
    {
    }

    internal static unsafe void SerializeSourceInterval(OpaqueRecord16* e, Na_SourceInterval* obj)
    {
    }

    internal static unsafe void SerializeSourceCalculation(OpaqueRecord16* e, Na_SourceCalculation* obj)
    {
    }

    internal static unsafe void SerializeSourceAttributeType(OpaqueRecord16* e, Na_SourceAttributeType* obj)
    {
    }

    internal static unsafe void SerializeSourceAttributeLocation(OpaqueRecord16* e, Na_SourceAttributeLocation* obj)
    {
    }

    internal static unsafe void SerializeSingleUser(OpaqueRecord16* e, Na_SingleUser* obj)
    {
    }

    internal static unsafe void SerializeSelectionPropertyExternalSource(OpaqueRecord16* e, Na_SelectionPropertyExternalSource* obj)
    {
    }

    internal static unsafe void SerializeSelectionPropertyExtended(OpaqueRecord16* e, Na_SelectionPropertyExtended* obj)
    {
    }

    internal static unsafe void SerializeSelectionProperty(OpaqueRecord16* e, Na_SelectionProperty* obj)
    {
    }

    internal static unsafe void SerializeSelectedGeoUnit(OpaqueRecord16* e, Na_SelectedGeoUnit* obj)
    {
    }

    internal static unsafe void SerializeRole(OpaqueRecord16* e, Na_Role* obj)
    {
    }

    /// <summary>
    /// Writes no count and no road references, so the size of the set has no effect on e.
    /// </summary>
    internal static unsafe void SerializeRoadRefSet(OpaqueRecord16* e, Na_RoadRefSet* obj)
    {
    }

    internal static unsafe void SerializeRoadRefQuality(OpaqueRecord16* e, Na_RoadRefQuality* obj)
    {
    }

    internal static unsafe void SerializeRoadRefForFeature(OpaqueRecord16* e, Na_RoadRefForFeature* obj)
    {
    }

    internal static unsafe void SerializeRoadRefBasedResultSet(OpaqueRecord16* e, Na_RoadRefBasedResultSet* obj)
    {
    }

    internal static unsafe void SerializeRoadRefBasedResult(OpaqueRecord16* e, Na_RoadRefBasedResult* obj)
    {
    }

    /// <summary>
    /// A road reference writes nothing here, and SerializeRoadRefSet above writes no members.
    /// </summary>
    internal static unsafe void SerializeRoadRef(OpaqueRecord16* e, Na_RoadRef* obj)
    {
    }

    internal static unsafe void SerializeReportTypeProperty(OpaqueRecord16* e, Na_ReportTypeProperty* obj)
    {
    }

    internal static unsafe void SerializeReportProperty(OpaqueRecord16* e, Na_ReportProperty* obj)
    {
    }

    internal static unsafe void SerializeReportField(OpaqueRecord16* e, Na_ReportField* obj)
    {
    }

    internal static unsafe void SerializeReportCoverage(OpaqueRecord16* e, Na_ReportCoverage* obj)
    {
    }

    internal static unsafe void SerializeReflinkSorting(OpaqueRecord16* e, Na_ReflinkSorting* obj)
    {
    }

    internal static unsafe void SerializeRefLinkResult(OpaqueRecord16* e, Na_RefLinkResult* obj)
    {
    }

    internal static unsafe void SerializeReadOnlySection(OpaqueRecord16* e, Na_ReadOnlySection* obj)
    {
    }

    internal static unsafe void SerializeProductProperty(OpaqueRecord16* e, Na_ProductProperty* obj)
    {
    }

    internal static unsafe void SerializeProduct2Property(OpaqueRecord16* e, Na_Product2Property* obj)
    {
    }

    internal static unsafe void SerializePictureResult(OpaqueRecord16* e, Na_PictureResult* obj)
    {
    }

    internal static unsafe void SerializePersistentTaskObject(OpaqueRecord16* e, Na_PersistentTaskObject* obj)
    {
    }

    internal static unsafe void SerializePerMeterAsGeoUnit(OpaqueRecord16* e, Na_PerMeterAsGeoUnit* obj)
    {
    }

    internal static unsafe void SerializeNextPasProperty(OpaqueRecord16* e, Na_NextPasProperty* obj)
    {
    }

    internal static unsafe void SerializeNameValueProperty(OpaqueRecord16* e, Na_NameValueProperty* obj)
    {
    }

    internal static unsafe void SerializeNamedSelectionProperty(OpaqueRecord16* e, Na_NamedSelectionProperty* obj)
    {
    }

    internal static unsafe void SerializeMapSegmentProperty(OpaqueRecord16* e, Na_MapSegmentProperty* obj)
    {
    }

    /// <summary>
    /// Writes no layer count, and the single layer hook below is empty, so any number of layers
    /// leaves e unchanged.
    /// </summary>
    internal static unsafe void SerializeMapLayers(OpaqueRecord16* e, Na_MapLayers* obj)
    {
    }

    internal static unsafe void SerializeMapLayer(OpaqueRecord16* e, Na_MapLayer* obj)
    {
    }

    internal static unsafe void SerializeMapGeometryProperty(OpaqueRecord16* e, Na_MapGeometryProperty* obj)
    {
    }

    internal static unsafe void SerializeLongDistributionValue(OpaqueRecord16* e, Na_LongDistributionValue* obj)
    {
    }

    internal static unsafe void SerializeLongDistributionInterval(OpaqueRecord16* e, Na_LongDistributionInterval* obj)
    {
    }

    internal static unsafe void SerializeLockedSectionExtended(OpaqueRecord16* e, Na_LockedSectionExtended* obj)
    {
    }

    internal static unsafe void SerializeLockedSection(OpaqueRecord16* e, Na_LockedSection* obj)
    {
    }

    internal static unsafe void SerializeLockedFeatureType(OpaqueRecord16* e, Na_LockedFeatureType* obj)
    {
    }

    /// <summary>
    /// The lock data set, lock container and locked section hooks are all empty, so no lock detail
    /// is written to e.
    /// </summary>
    internal static unsafe void SerializeLockDataSet(OpaqueRecord16* e, Na_LockDataSet* obj)
    {
    }

    internal static unsafe void SerializeLockContainer(OpaqueRecord16* e, Na_LockContainer* obj)
    {
    }

    internal static unsafe void SerializeLocalFilter(OpaqueRecord16* e, Na_LocalFilter* obj)
    {
    }

    internal static unsafe void SerializeLegalFormatsProperty(OpaqueRecord16* e, Na_LegalFormatsProperty* obj)
    {
    }

    internal static unsafe void SerializeLanguageVersion(OpaqueRecord16* e, Na_LanguageVersion* obj)
    {
    }

    internal static unsafe void SerializeGuidProperty(OpaqueRecord16* e, Na_GUIDProperty* obj)
    {
    }

    internal static unsafe void SerializeGeographicalReferenceTypeSet(OpaqueRecord16* e, Na_GeographicalReferenceTypeSet* obj)
    {
    }

    internal static unsafe void SerializeGeographicalReferenceType(OpaqueRecord16* e, Na_GeographicalReferenceType* obj)
    {
    }

    internal static unsafe void SerializeGenericReportProperty(OpaqueRecord16* e, Na_GenericReportProperty* obj)
    {
    }

    internal static unsafe void SerializeFullPathProperty(OpaqueRecord16* e, Na_FullPathProperty* obj)
    {
    }

    internal static unsafe void SerializeFullPath2Property(OpaqueRecord16* e, Na_FullPath2Property* obj)
    {
    }

    internal static unsafe void SerializeFeatureTypeStatesWithId(OpaqueRecord16* e, Na_FeatureTypeStatesWithID* obj)
    {
    }

    /// <summary>
    /// Writes no states, and the single state hook below is empty as well.
    /// </summary>
    internal static unsafe void SerializeFeatureTypeStates(OpaqueRecord16* e, Na_FeatureTypeStates* obj)
    {
    }

    internal static unsafe void SerializeFeatureTypeState(OpaqueRecord16* e, Na_FeatureTypeState* obj)
    {
    }

    internal static unsafe void SerializeFeatureTypeGroupSelectionProperty(OpaqueRecord16* e, Na_FeatureTypeGroupSelectionProperty* obj)
    {
    }

    internal static unsafe void SerializeFeatureCommissionTypeProperty(OpaqueRecord16* e, Na_FeatureCommissionTypeProperty* obj)
    {
    }

    internal static unsafe void SerializeFeatureCommissionProperty(OpaqueRecord16* e, Na_FeatureCommissionProperty* obj)
    {
    }

    internal static unsafe void SerializeFeatureAsGeoUnit(OpaqueRecord16* e, Na_FeatureAsGeoUnit* obj)
    {
    }

    internal static unsafe void SerializeExportProperty(OpaqueRecord16* e, Na_ExportProperty* obj)
    {
    }

    internal static unsafe void SerializeDoubleDistributionValue(OpaqueRecord16* e, Na_DoubleDistributionValue* obj)
    {
    }

    internal static unsafe void SerializeDoubleDistributionInterval(OpaqueRecord16* e, Na_DoubleDistributionInterval* obj)
    {
    }

    internal static unsafe void SerializeDistributionValue(OpaqueRecord16* e, Na_DistributionValue* obj)
    {
    }

    internal static unsafe void SerializeDaKatStreamWithTranslations(OpaqueRecord16* e, Na_DaKatStreamWithTranslations* obj)
    {
    }

    /// <summary>
    /// The plain stream hook is empty just like the variant with translations above, so the
    /// translations make no difference to e.
    /// </summary>
    internal static unsafe void SerializeDaKatStream(OpaqueRecord16* e, Na_DaKatStream* obj)
    {
    }

    internal static unsafe void SerializeConversionProperty(OpaqueRecord16* e, Na_ConversionProperty* obj)
    {
    }

    internal static unsafe void SerializeCompleteRoadRef(OpaqueRecord16* e, Na_CompleteRoadRef* obj)
    {
    }

    internal static unsafe void SerializeCompleteAttachmentProperty(OpaqueRecord16* e, Na_CompleteAttachmentProperty* obj)
    {
    }

    internal static unsafe void SerializeCommissionDataSet(OpaqueRecord16* e, Na_CommissionDataSet* obj)
    {
    }

    internal static unsafe void SerializeClientLogSet(OpaqueRecord16* e, Na_ClientLogSet* obj)
    {
    }

    /// <summary>
    /// A client log writes nothing here, and the log set hook above writes no members.
    /// </summary>
    internal static unsafe void SerializeClientLog(OpaqueRecord16* e, Na_ClientLog* obj)
    {
    }

    internal static unsafe void SerializeClientCoordRefSys(OpaqueRecord16* e, Na_ClientCoordRefSys* obj)
    {
    }

    /// <summary>
    /// Empty, so it writes none of the parts this record might share with other geo unit types.
    /// </summary>
    internal static unsafe void SerializeBaseGeoUnit(OpaqueRecord16* e, Na_BaseGeoUnit* obj)
    {
    }

    internal static unsafe void SerializeAttachmentProperty(OpaqueRecord16* e, Na_AttachmentProperty* obj)
    {
    }

    internal static unsafe void SerializeAttachmentListProperty(OpaqueRecord16* e, Na_AttachmentListProperty* obj)
    {
    }

    internal static unsafe void SerializeArchivePhysicalInstance(OpaqueRecord16* e, Na_ArchivePhysicalInstance* obj)
    {
    }

    /// <summary>
    /// The archive and physical instance hooks are both empty, so no part of an archive reaches e.
    /// </summary>
    internal static unsafe void SerializeArchive(OpaqueRecord16* e, Na_Archive* obj)
    {
    }

    internal static unsafe void SerializeAdvancedSelectionProperty(OpaqueRecord16* e, Na_AdvancedSelectionProperty* obj)
    {
    }

    /// <summary>
    /// Returns the pointer it receives. The caller keeps using the same allocator, nothing is
    /// copied or wrapped, and null comes back as null.
    /// </summary>
    internal static unsafe std.Allocator* PassThroughAllocator(std.Allocator* e)
    {
        return e;
    }

    /// <summary>
    /// Reserves room for _Count elements of 56 bytes each and returns the block typed as an
    /// AllocatedArray. The memory resource e is never read, so only the byte size decides where the
    /// memory comes from. A count of 0 returns null, so callers must treat null as an empty array,
    /// not as a failed reservation.
    /// </summary>
    internal static unsafe std.AllocatedArray* AllocateArray(std.MemoryResource* e, ulong _Count)
    {
        // 329406144173384850 is the largest count whose byte size still fits in a ulong:
        // 329406144173384850 * 56 = 18446744073709551600, and ulong.MaxValue is
        // 18446744073709551615. One more element would make the unchecked multiplication below
        // wrap to a small number, so larger counts are handed to ThrowLengthError before any size is computed.
        if (329406144173384850 < _Count)
        {
            // Reached for every count above the limit; a count equal to the limit still passes and
            // gives 18446744073709551600 bytes.
            ThrowLengthError();
        }

        // _Bytes is assigned inside the conditional so the product is computed once and reused by
        // whichever branch runs.
        ulong _Bytes;
        // Blocks of 4096 bytes or more go to AllocateLarge, smaller non-empty ones to @new, and zero bytes
        // to neither. The threshold compares bytes, not elements. With 56-byte elements the switch
        // falls between 73 elements (4088 bytes, @new) and 74 elements (4144 bytes, AllocateLarge). Changing
        // the element size moves that split.
        return (std.AllocatedArray*)((4096 <= (_Bytes = _Count * 56)) ? AllocateLarge(_Bytes) : ((_Bytes != 0) ? @new(_Bytes) : null));
    }

    /// <summary>
    /// Same pass-through as PassThroughAllocator for an AllocatorRef2 pointer: the same address
    /// comes back, and null stays null.
    /// </summary>
    internal static unsafe std.AllocatorRef2* PassThroughAllocatorRef(std.AllocatorRef2* e)
    {
        // Nothing is read through e, so the pointer may point anywhere, or be null, without effect
        // here.
        return e;
    }

    /// <summary>
    /// Passes the node range _First to _Last and the destination _Dest to CopyStringRange, with e as the
    /// container, in that order.
    /// </summary>
    internal static unsafe void CopyRange(std.Container* e, std.NodePointer* _First, std.NodePointer* _Last, std.NodePointer* _Dest)
    {
        // The container pointer is reinterpreted as a ContainerBase2 pointer without any
        // conversion or check, so e must point to something laid out as that type. Whatever CopyStringRange
        // returns is dropped here. Use CopyRangeToEnd when the caller needs it.
        CopyStringRange(_First, _Last, _Dest, (std.ContainerBase2*)e);
    }

    /// <summary>
    /// Makes the same call as CopyRange with the same argument order, but returns CopyStringRange's result
    /// instead of discarding it.
    /// </summary>
    internal static unsafe std.NodePointer* CopyRangeToEnd(std.Container* e, std.NodePointer* _First, std.NodePointer* _Last, std.NodePointer* _Dest)
    {
        // e is reinterpreted as in CopyRange, and the node pointer returned comes straight from
        // CopyStringRange without any check.
        return CopyStringRange(_First, _Last, _Dest, (std.ContainerBase2*)e);
    }

    /// <summary>
    /// Reports a fixed limit. e is never read, so every container, including a null pointer, yields
    /// 576460752303423487.
    /// </summary>
    internal static unsafe ulong MaxElementCount(std.Container* e)
    {
        // The value does not depend on the element size or on any state of the container.
        return 576460752303423487L;
    }
}
