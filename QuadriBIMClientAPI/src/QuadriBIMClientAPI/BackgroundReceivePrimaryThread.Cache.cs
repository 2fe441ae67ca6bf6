using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using QuadriServer;

namespace QuadriBIMClientAPI
{
    /// <summary>
    /// The background-receive cache of a workset: the transactions others shared (the transaction
    /// log package), the features and net elements they changed (the receive package) and what
    /// they were fetched for (the last-receive info).
    /// </summary>
    internal partial class BackgroundReceivePrimaryThread
    {
        private static readonly XmlSerializer s_LogSerializer = new XmlSerializer(typeof(List<ServerTransaction>));

        /// <summary>
        /// Fetches the transactions shared since the workset's last receive and their package.
        /// </summary>
        internal unsafe void fetch(ModelServer server, string quadriFilename)
        {
            List<ServerTransaction> transactions = server.TransactionsSince(m_WorksetProperties.ModelSchemaName, m_WorksetProperties.SynchronizationId)
                .Where(t => t.Workset != m_WorksetProperties.WorksetId).ToList();
            using (var stream = File.Create(getTransactionLogPackageFilename()))
                s_LogSerializer.Serialize(stream, transactions);
            using (var stream = File.Create(getReceivePackageFilename()))
                server.Package(m_WorksetProperties.ModelSchemaName, transactions).Save(stream);

            TypeRegistryIndex typeRegIndex = typeRegistryOf(quadriFilename);
            File.WriteAllLines(getLastReceiveInfoFilename(), new[] {
                KEY_SYNCHRONIZATION_ID + "=" + m_WorksetProperties.SynchronizationId.ToString(CultureInfo.InvariantCulture),
                KEY_NUM_TRANSACTIONS + "=" + transactions.Count.ToString(CultureInfo.InvariantCulture),
                KEY_TYPE_REG_VERSION + "=" + getTypeRegVersionString(&typeRegIndex),
            });
            m_Log.Debug("Background receive fetched. " + getThreadInfoForLogging());
        }

        /// <summary>
        /// The cached transactions and their package, when the cache was fetched for this
        /// synchronization id, this many transactions and the model's type registry; else null.
        /// </summary>
        internal unsafe List<ServerTransaction> readValidPackage(string quadriFilename, int numTransactionsInTransactionLog, out XElement package)
        {
            package = null;
            TypeRegistryIndex typeRegIndex = typeRegistryOf(quadriFilename);
            if (!File.Exists(getLastReceiveInfoFilename()) || !isLastReceivePackageValid(&typeRegIndex, numTransactionsInTransactionLog))
                return null;

            using (var stream = File.OpenRead(getReceivePackageFilename()))
                package = XElement.Load(stream);
            using (var stream = File.OpenRead(getTransactionLogPackageFilename()))
                return (List<ServerTransaction>)s_LogSerializer.Deserialize(stream);
        }

        protected void readLastReceiveInfo(ref int synchronizationId, ref int numTransInTransLog, ref String typeRegVersion)
        {
            String fileName = getLastReceiveInfoFilename();
            if (!File.Exists(fileName))
                return;

            foreach (String line in File.ReadAllLines(fileName))
            {
                int equals = line.IndexOf('=');
                if (equals < 0)
                    continue;
                String key = line.Substring(0, equals);
                String value = line.Substring(equals + 1);
                if (key == KEY_SYNCHRONIZATION_ID)
                    synchronizationId = int.Parse(value, CultureInfo.InvariantCulture);
                else if (key == KEY_NUM_TRANSACTIONS)
                    numTransInTransLog = int.Parse(value, CultureInfo.InvariantCulture);
                else if (key == KEY_TYPE_REG_VERSION)
                    typeRegVersion = value;
            }
        }

        protected String getThreadInfoForLogging()
        {
            return String.Format("[model {0}, workset {1}, synchronization id {2}]", m_WorksetProperties.ModelGuid, m_WorksetProperties.WorksetId, m_WorksetProperties.SynchronizationId);
        }

        protected unsafe String getTypeRegVersionString(TypeRegistryIndex* typeRegIndex)
        {
            return "TypeRegistry " + ((long)typeRegIndex->Value).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The type registry index of a workset's model file: its type registry id.
        /// </summary>
        private static TypeRegistryIndex typeRegistryOf(string quadriFilename)
        {
            return new TypeRegistryIndex { Value = (int?)XDocument.Load(ServerManager.modelFile(quadriFilename)).Root.Attribute("typeRegistry") ?? 0 };
        }
    }
}
