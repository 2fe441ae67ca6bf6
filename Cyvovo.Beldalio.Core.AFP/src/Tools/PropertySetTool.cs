/*
 * Interactive tool for editing object properties through the property editor view while change
 * recording is on for the active model. Entering the tool activates undo, starts recording,
 * subscribes to the application data manager's add, remove and update events and opens the
 * property editor; Exit removes the subscriptions and ends recording. The event handlers forward
 * the affected objects into the tool's AddPropertyToolOptions. As a task creator it exposes the
 * serializer's task type and applies a template task definition through that serializer.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Geometry;
using Cyvovo.Core.Model;
using Cyvovo.Core.UI.Dialogs;
using Cyvovo.Core.Application;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Beldalio.SystemEditor;
using Cyvovo.Beldalio.Core.UI.PropertyEditor;
using Cyvovo.Beldalio.SystemEditor.Processes;
using Cyvovo.Beldalio.Core.UI.PropertyEditor.Tool;

namespace Cyvovo.Beldalio.Core.AFP.Tools
{
    public class PropertySetTool : ComprehensiveTool, ITaskCreator
    {
        /// <summary>
        /// Created once in the constructor; it supplies the task type definition, the last modified
        /// features and template application.
        /// </summary>
        private AddPropertyToolTaskSerializer m_TemplateTaskSerializer;

        public PropertySetTool()
            : base(true, new AddPropertyToolOptions())
        {
            m_TemplateTaskSerializer = new AddPropertyToolTaskSerializer();

        }

        public AddPropertyToolOptions Options
        {
            get { return (AddPropertyToolOptions)base.Options; }
        }

        public string TAG
        {
            get { return "PropertySetTool"; }
        }

        protected override void SetupSubTools(IList<ToolBase> subTools)
        {
        }

        /// <summary>
        /// Activation requires a current binder with an active model; Enter and Exit later read
        /// Binder.Current without checking it again.
        /// </summary>
        public override bool CanActivate(ToolActivationArgs args)
        {
            var binder = Binder.Current;

            if (binder == null)
                return false;

            var model = binder.ActiveModel;
            if (model == null) return false;

            return base.CanActivate(args);
        }

        protected override void Enter()
        {
            base.Enter();
            var model = Binder.Current.ActiveModel;
            // If no model is active, the tool still subscribes and opens the editor, but nothing
            // is recorded and undo is not activated.
            if (model != null)
            {
                model.ActivateUndo(true);
                model.BeginRecordChanges();
            }

            ApplicationBase.DataManager.ObjectsRemoved += DataManager_ObjectsRemoved;
            ApplicationBase.DataManager.ObjectsAdded += DataManager_ObjectsAdded;
            // The three handlers are attached before the property editor opens, so objects changed
            // once the editor is showing are already forwarded to Options.
            ApplicationBase.DataManager.ObjectsUpdated += DataManager_ObjectsUpdated;            OpenPE();
        }

        protected override void Exit()
        {
            // Handlers are detached before recording ends, so Options stops receiving objects as
            // the tool leaves.
            ApplicationBase.DataManager.ObjectsRemoved -= DataManager_ObjectsRemoved;
            ApplicationBase.DataManager.ObjectsAdded -= DataManager_ObjectsAdded;
            ApplicationBase.DataManager.ObjectsUpdated -= DataManager_ObjectsUpdated;
            var model = Binder.Current.ActiveModel;
            // Ends the change recording Enter began, keeping the edits made while the tool was on.
            if (model != null)
                model.EndRecordChanges(false);

            base.Exit();
        }

        private void DataManager_ObjectsUpdated(object sender, ObjectModelEventArgs e)
        {
            // Updated objects are added with false and newly added objects with true, while
            // removed objects are taken out of Options.
            this.Options.AddObjects(e.ObjectCollection, false);
        }

        private void DataManager_ObjectsAdded(object sender, ObjectModelEventArgs e)
        {
            Options.AddObjects(e.ObjectCollection, true);
        }

        private void DataManager_ObjectsRemoved(object sender, ObjectModelEventArgs e)
        {
            this.Options.RemoveObjects(e.ObjectCollection);
        }

        [ActionMethod("Undo", "", AllowedToRunMethodName = "CanUndo")]
        public void Undo()
        {
            // Undo acts on whichever model is active at the time of the call, which need not be
            // the model recording began on.
            var qmodel = Binder.Current.ActiveModel;

            if (qmodel != null)
                qmodel.Undo();
        }


        /// <summary>
        /// Named as the Undo action's AllowedToRunMethodName; it returns false in every case.
        /// </summary>
        public bool CanUndo()
        {
            return false;
        }

        public QuadriSelection LastSelectedFeatures
        {
            get
            {
                if (m_TemplateTaskSerializer == null)
                    return null;
                else
                {
                    return m_TemplateTaskSerializer.LastModifiedFeatures;
                }
            }
        }

        [ActionMethod("OpenPE", "", AllowedToRunMethodName = "CanOpenPE")]
        public void OpenPE()
        {
            var view = (PropertyEditorView)ApplicationBase.Instance.UI.WindowManager.FindViewByType(typeof(PropertyEditorView));
            // The view is opened when it is closed, or open but not active; a view that is open
            // and active is left as it is.
            if (!view.IsOpen || !view.IsActive)
                view.Open();
        }

        public bool CanOpenPE()
        {
            // Reports whether a property editor view exists at all, which OpenPE then casts and
            // uses.
            return ApplicationBase.Instance.UI.WindowManager.FindViewByType(typeof(PropertyEditorView)) != null;
        }


        #region ITaskCreator Members

        public QuadriModel Model
        {
            // Reads the active model on each access, so successive reads can return different
            // models.
            get { return Binder.Current.ActiveModel; }
        }

        public TaskTypeDefinition TaskTypeDefinition
        {
            get { return m_TemplateTaskSerializer.Definition; }
        }

        public QuadriTaskTree TemplateTaskTree
        {
            get;
            set;
        }

        public string TemplateName
        {
            get;
            set;
        }

        public QuadriTaskDefinition TemplateTaskDefinition
        {
            get;
            set;
        }

        public string ParentTaskFolder
        {
            get;
            set;
        }

        public TaskAttachmentFileList TaskAttachmentsFiles
        {
            get;
            set;
        }

        public string TaskDescription
        {
            get;
            set;
        }

        public string TaskName
        {
            get;
            set;
        }

        /// <summary>
        /// Suggested names and folders are ignored; TaskName and ParentTaskFolder change only
        /// through their setters.
        /// </summary>
        public void SuggestTaskName(string taskName)
        {
        }

        public void SuggestParentTaskFolder(string parentTaskFolder)
        {
        }

        public bool CreatorIsActive()
        {
            return true;
        }

        public void ApplyTemplate(string templateFolderPath)
        {
            // TemplateTaskDefinition must be set first; templateFolderPath is passed to the
            // serializer as given.
            var task = TemplateTaskDefinition;
            if (task == null)
                throw new InvalidOperationException("No Template Task set");

            m_TemplateTaskSerializer.InitializeWithTemplate(task, templateFolderPath);
        }

        public event EventHandler TaskNameChanged
        {
            // Both accessors are empty, so subscribed handlers are discarded and never called.
            add { }
            remove { }
        }

        #endregion
    }
}
