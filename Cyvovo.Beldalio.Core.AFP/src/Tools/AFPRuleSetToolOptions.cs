using Cyvovo.Core.Tools;
using System.Collections.Generic;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Beldalio.Core.AFP.Graphic;

namespace Cyvovo.Beldalio.Core.AFP.Tools
{
	/// <summary>
	/// This is a class that specifies all the options that must be serializable for this tool
	/// As with all other tools if the AFP Rule Set tool is to be saved
	/// with an XML serializable task (see Cyvovo.Beldalio.Core.Tools.IO.TaskSerializers.XmlTaskSerializer)
	/// the tool options must be serializable
	/// If a tool is to be created by VOBjects the options must be known and there must be a way
	/// to set them.
	/// </summary>
	public class AFPRuleSetToolOptions : ToolOptions
	{
        #region Variables
        /// <summary>
        /// Which model to use
        /// </summary>
        public QuadriModel m_Model;

        /// <summary>
        /// Which date to use, set in user
        /// For historic data.
        /// </summary>
        public QuadriDateTime m_StartDate;

        /// <summary>
        /// List of files in the current project dire
        /// </summary>
        public List<string> m_RuleSetFiles;

        /// <summary>
        /// The name of the selected file, from either project path or user rule path
        /// </summary>
        public string m_SelectedFile;

        /// <summary>
        /// Created once and reset in place, so references held elsewhere stay valid after Reset.
        /// </summary>
        protected AFPGraphicRuleSettings m_afpGraphicSettings = new AFPGraphicRuleSettings();

        #endregion

        #region Properties

        /// <summary>
        /// Returns the current model.
        /// </summary>
        public QuadriModel Model
        {
            get
            {
                return m_Model;
            }
            set
            {
                m_Model = value;
                NotifyChange();
            }
        }
        public AFPGraphicRuleSettings AFPGraphicSettings
        {
            get { return m_afpGraphicSettings; }
        }

        /// <summary>
        /// List of files in the current project dir
        /// </summary>
        public List<string> RuleSetFiles
        {
            get { return m_RuleSetFiles; }
            set
            {
                m_RuleSetFiles = value;
                NotifyChange();
            }
        }

        /// <summary>
        /// The name of the selected file, from either project path or user rule path
        /// </summary>
        public string SelectedFile
        {
            get { return m_SelectedFile; }
            set
            {
                m_SelectedFile = value;
                NotifyChange();
            }
        }

        /// <summary>
        /// A time to use for historic data.
        /// </summary>
        public QuadriDateTime StartDate
        {
            get
            {
                return m_StartDate;
            }
            set
            {
                m_StartDate = value;
                NotifyChange();
            }
        }
        #endregion

        #region implementation of ToolOptions
        /// <summary>
        /// Reset the data
        /// </summary>
        public override void Reset()
        {
            // These go through the setters and raise change notifications. The fields after them
            // are assigned directly and raise none.
            RuleSetFiles = null;
            SelectedFile = null;
            m_Model = null;
            // This becomes a default QuadriDateTime, not the current time as set by the
            // AFPRuleSetTool constructor.
            m_StartDate = new QuadriDateTime();
            m_afpGraphicSettings.Reset();
        }
        #endregion
    }
}
