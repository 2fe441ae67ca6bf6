/*
 * Records the state of a server transaction in a small key=value file next to a model file, so the
 * state can be read back later. CreateTransactionFile sets the stage and writes all five values.
 * ReadTransactionFile overwrites only the fields whose keys it parses. DeleteTransactionFiles
 * removes that file and a sibling ".trs" file. With a null or empty model name, no file is
 * written, read or deleted, but the stage still changes in memory.
 */
using System;
using System.IO;
using System.Reflection;
using QuadriBIMClientAPI.Model;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    public class TransactionMetaData
    {
        private static readonly log4net.ILog m_Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public enum TransactionStageEnum
        {
            None = 0,
            CommitNotStarted,
            LocalSaveCompleted,
            ServerCommitCompleted
        }

        /// <summary>
        /// Example: "road.dat" gives "road.InTransaction" for the transaction file and "road.trs"
        /// for the trs file.
        /// </summary>
        readonly String m_QuadriModelName;

        ServerOperationEnum m_ServerOperationType;
        const string TRANSACTION_PARAM_SERVEROPERATION = "ServerOperation";

        int m_TransactionId;
        const string TRANSACTION_PARAM_ID = "Id";

        int m_TransactionTimeout;
        const string TRANSACTION_PARAM_TIMEOUT = "Timeout";

        int m_TransactionTaskId;
        const string TRANSACTION_PARAM_TASKID = "TaskId";

        TransactionStageEnum m_TransactionStage;
        const string TRANSACTION_PARAM_STAGE = "Stage";

        const string IN_TRANSACTION_EXTENSION = "InTransaction";


        public TransactionMetaData(String quadriModelName)
        {
            this.m_QuadriModelName = quadriModelName;
            // A model name alone starts with LogOnToArchive, zero ids and timeout, and stage None,
            // until ReadTransactionFile loads stored values.
            this.m_ServerOperationType = ServerOperationEnum.LogOnToArchive;
            this.m_TransactionTaskId = 0;
            this.m_TransactionTimeout = 0;
            this.m_TransactionId = 0;
            this.m_TransactionStage = TransactionStageEnum.None;
        }

        public TransactionMetaData(String quadriModelName, ServerOperationEnum serverOperationType, int transactionTaskId, int transactionTimeout, int transactionId)
        {
            this.m_QuadriModelName = quadriModelName;
            this.m_ServerOperationType = serverOperationType;
            this.m_TransactionTaskId = transactionTaskId;
            this.m_TransactionTimeout = transactionTimeout;
            this.m_TransactionId = transactionId;
            this.m_TransactionStage = TransactionStageEnum.None;
        }

        /// <summary>
        /// StreamWriter replaces any existing file. With default values and stage
        /// LocalSaveCompleted the file holds "ServerOperation=LogOnToArchive", "TaskId=0", "Id=0",
        /// "Timeout=0" and "Stage=LocalSaveCompleted", one per line.
        /// </summary>
        public void CreateTransactionFile(TransactionStageEnum transactionStage)
        {
            m_TransactionStage = transactionStage;

            String fileName = GetTransactionFilename();

            if (fileName != null)
            {
                using (var sWriter = new StreamWriter(fileName))
                {
                    sWriter.WriteLine("{0}={1}", TRANSACTION_PARAM_SERVEROPERATION, m_ServerOperationType.ToString());
                    sWriter.WriteLine("{0}={1}", TRANSACTION_PARAM_TASKID, m_TransactionTaskId.ToString());
                    sWriter.WriteLine("{0}={1}", TRANSACTION_PARAM_ID, m_TransactionId.ToString());
                    sWriter.WriteLine("{0}={1}", TRANSACTION_PARAM_TIMEOUT, m_TransactionTimeout.ToString());
                    sWriter.WriteLine("{0}={1}", TRANSACTION_PARAM_STAGE, m_TransactionStage.ToString());
                }
            }
        }

        /// <summary>
        /// The stage returns to None only if a transaction file existed and was deleted. The trs
        /// file is deleted whether or not that happened.
        /// </summary>
        public void DeleteTransactionFiles()
        {
            String transactionFileName = GetTransactionFilename();
            if (transactionFileName != null)
            {
                if (File.Exists(transactionFileName))
                {
                    File.Delete(transactionFileName);
                    m_TransactionStage = TransactionStageEnum.None;
                    m_Log.DebugFormat("Transaction file '{0}' deleted", transactionFileName);
                }
                
            }

            String trsFileName = String.IsNullOrEmpty(m_QuadriModelName) ? null : Path.ChangeExtension(m_QuadriModelName, "trs");
            if (trsFileName != null && File.Exists(trsFileName))
            {
                File.Delete(trsFileName);
                m_Log.DebugFormat("Trs file '{0}' deleted", trsFileName);
            }
        }

        /// <summary>
        /// A missing file leaves every field unchanged. Each line is handled on its own: "Id=42"
        /// sets TransactionId to 42, while "Id=abc" throws inside the try, is logged, and leaves
        /// the id unchanged. Unknown keys and lines with zero or several '=' are ignored.
        /// </summary>
        public void ReadTransactionFile()
        {
                  
            string fileName = GetTransactionFilename();
            if (fileName != null && File.Exists(fileName))
            {
                using (var sReader = new StreamReader(fileName))
                {

                    String line;
                    while ((line = sReader.ReadLine()) != null)
                    {
                        try
                        {
                            String[] splittInput = line.Split(new[] {'='});

                            if (splittInput.Length == 2)
                            {
                                String key = splittInput[0];
                                String value = splittInput[1];
                                // Key matching is case-sensitive, so "id=42" is ignored.
                                switch (key)
                                {
                                    case TRANSACTION_PARAM_SERVEROPERATION:
                                        this.m_ServerOperationType =
                                            (ServerOperationEnum)
                                            Enum.Parse(typeof (ServerOperationEnum), value);
                                        break;
                                    case TRANSACTION_PARAM_TASKID:
                                        this.m_TransactionTaskId = Convert.ToInt32(value);
                                        break;
                                    case TRANSACTION_PARAM_ID:
                                        this.m_TransactionId = Convert.ToInt32(value);
                                        break;
                                    case TRANSACTION_PARAM_TIMEOUT:
                                        this.m_TransactionTimeout = Convert.ToInt32(value);
                                        break;
                                    case TRANSACTION_PARAM_STAGE:
                                        this.m_TransactionStage =
                                            (TransactionStageEnum)
                                            Enum.Parse(typeof (TransactionStageEnum), value);
                                        break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            m_Log.Error(String.Format("Exception while reading transaction file '{0}' [{1}]", fileName, ex.Message));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same base path as the trs file, with the InTransaction extension.
        /// </summary>
        private String GetTransactionFilename()
        {
            return String.IsNullOrEmpty(m_QuadriModelName)
                                     ? null
                                     : Path.ChangeExtension(m_QuadriModelName, IN_TRANSACTION_EXTENSION);
        }

        public ServerOperationEnum ServerOperationType
        {
            get { return m_ServerOperationType; }
        }

        public int TransactionId
        {
            get { return m_TransactionId; }
        }

        public int TransactionTimeout
        {
            get { return m_TransactionTimeout; }
        }

        public int TransactionTaskId
        {
            get { return m_TransactionTaskId; }
        }

        /// <summary>
        /// Reflects the last CreateTransactionFile, the last successful Stage line read, or None
        /// after the transaction file is deleted.
        /// </summary>
        public TransactionStageEnum TransactionStage
        {
            get { return m_TransactionStage; }
        }
    }
}
