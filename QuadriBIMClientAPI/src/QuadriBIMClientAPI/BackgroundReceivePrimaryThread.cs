/*
 * Keeps background-receive state for one workset in a folder under the temp directory, named by
 * model GUID and then workset id, and decides whether the package saved there can be reused. Every
 * file path helper goes through getBackgroundReceiveFolder. isLastReceivePackageValid accepts the
 * stored package only when its synchronization id, transaction count and type registry version all
 * match the current ones.
 */
using log4net;
using QuadriBIMClientAPI.Model;
using System;
using System.IO;

namespace QuadriBIMClientAPI
{
    internal partial class BackgroundReceivePrimaryThread : IDisposable
    {
        protected static ILog m_Log = LogManager.GetLogger(typeof(BackgroundReceivePrimaryThread));

        protected ServerProperties m_WorksetProperties;

        protected String KEY_SYNCHRONIZATION_ID = "SynchronizationID";
        protected String KEY_NUM_TRANSACTIONS = "NumTransactions";
        protected String KEY_TYPE_REG_VERSION = "TypeRegVersion";

        public BackgroundReceivePrimaryThread(ServerProperties worksetProperties)
        {
            m_WorksetProperties = worksetProperties;
        }

        protected String getBackgroundReceiveFolder()
        {
            String staticDirectory = Path.GetTempPath();
            String folderPath = Convert.ToString(m_WorksetProperties.WorksetId);
            // The backslash join nests the workset folder inside a model folder, so WorksetId 42
            // gives Temp\{ModelGuid}\42.
            String backgroundReceiveFolder = Path.Combine(staticDirectory, m_WorksetProperties.ModelGuid + @"\" + folderPath);

            // CreateDirectory does nothing when the folder exists, so callers can get a file path
            // before anything has been written.
            System.IO.Directory.CreateDirectory(backgroundReceiveFolder);
            return backgroundReceiveFolder;
        }

        protected String getReceivePackageFilename()
        {
            String filename = "ReceivePackage.dat";
            return Path.Combine(getBackgroundReceiveFolder(), filename);
        }

        protected String getTransactionLogPackageFilename()
        {
            String filename = "TransactionLogPackage.dat";
            return Path.Combine(getBackgroundReceiveFolder(), filename);
        }

        protected String getLastReceiveInfoFilename()
        {
            String filename = "LastReceiveInfo.txt";
            return Path.Combine(getBackgroundReceiveFolder(), filename);
        }

        protected unsafe Boolean isLastReceivePackageValid(TypeRegistryIndex* typeRegIndex, int numTransactionsInTransactionLog)
        {
            // These -1 defaults stay unless readLastReceiveInfo sets them, so an unread record
            // fails the match unless the current values are also -1.
            int numTransInTransLog = -1;
            int synchronizationId = -1;
            String typeRegVersion = "";
            readLastReceiveInfo(ref synchronizationId, ref numTransInTransLog, ref typeRegVersion);
            String infoTxt = getThreadInfoForLogging();
            if (synchronizationId == m_WorksetProperties.SynchronizationId &&
                numTransInTransLog == numTransactionsInTransactionLog)
            {
                // The version string is built only after the id and count checks pass.
                String curTypeRegVersion = getTypeRegVersionString(typeRegIndex);
                if (typeRegVersion == curTypeRegVersion)
                {
                    String text = "The last receive package is valid. " + infoTxt;
                    m_Log.Debug(text);
                    return true;
                }
            }

            String text1 = "The last receive package is outdated. " + infoTxt;
            m_Log.Debug(text1);
            return false;
        }

        /// <summary>
        /// Nothing to release here; a subclass can override this to add cleanup.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
