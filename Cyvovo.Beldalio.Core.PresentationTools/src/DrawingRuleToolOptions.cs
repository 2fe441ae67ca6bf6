/*
 * Holds the drawing-rule choice for one kind of window, the kind given to the constructor,
 * together with optional rule XML, a save-at-task flag and the current model. Reset finds the
 * default rule named in that window kind's settings through
 * BeldalioConfiguration.FindOrFirstDrawingRule. Assign copies every value from another instance.
 * Both do their work between BeginUpdate and EndUpdate.
 */
using System;
using Cyvovo.Core.Configuration;
using Cyvovo.Core.Tools;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public sealed class DrawingRuleToolOptions : ToolOptions
    {
        private DrawingRuleItem m_DrawingRuleItem;
        private bool m_SaveDrawingRuleAtTask;
        private string m_drawingRuleXml = "";
        private QuadriModel m_CurrentModel;

        public DrawingRuleToolOptions( DrawingRuleType type )
            : base( true )
        {
            // The type must be set before Reset, which switches on it and throws for any type it
            // does not map. Unknown is refused here instead.
            if ( type == DrawingRuleType.Unknown )
            {
                throw new ArgumentException( "Type cannot be unknown!" );
            }
            DrawingRuleType = type;
            this.Reset();
        }

        public DrawingRuleItem DrawingRuleItem
        {
            get { return this.m_DrawingRuleItem; }
            set
            {
                // The setters compare with != and notify only on a real change, so assigning the
                // current value again stays silent.
                if ( value != this.m_DrawingRuleItem )
                {
                    this.m_DrawingRuleItem = value;
                    NotifyChange();
                }
            }
        }

        public string DrawingRuleXML
        {
            get { return this.m_drawingRuleXml; }
            set
            {
                if ( value != this.m_drawingRuleXml )
                {
                    this.m_drawingRuleXml = value;
                    NotifyChange();
                }
            }
        }

        public bool SaveDrawingRuleAtTask
        {
            get { return m_SaveDrawingRuleAtTask; }
            set
            {
                if ( value != m_SaveDrawingRuleAtTask )
                {
                    m_SaveDrawingRuleAtTask = value;
                    NotifyChange();
                }
            }
        }

        public DrawingRuleType DrawingRuleType
        {
            get;
            private set;
        }

        public QuadriModel CurrentModel
        {
            get { return m_CurrentModel; }
            set
            {
                if ( value != m_CurrentModel )
                {
                    m_CurrentModel = value;
                    NotifyChange();
                }
            }
        }

        #region ToolOptions Members

        public override void Reset()
        {
            string defaultDrawingRule;

            // Picks the default rule name from the settings of the window kind. For example,
            // LongSectionWindow reads LongSectionSettings.Default.DefaultDrawingRule.
            switch ( DrawingRuleType )
            {
                case DrawingRuleType.CrossSectionWindow:
                    defaultDrawingRule = Cyvovo.Beldalio.Core.UI.CrossSectionSettings.Default.DefaultDrawingRule;
                    break;
                case DrawingRuleType.LongSectionWindow:
                    defaultDrawingRule = Cyvovo.Beldalio.Core.UI.LongSectionSettings.Default.DefaultDrawingRule;
                    break;
                case DrawingRuleType.PresentationWindow:
                    defaultDrawingRule = Cyvovo.Beldalio.Core.UI.OSG.OsgWindow3DSettings.Default.DefaultDrawingRule;
                    break;
                case DrawingRuleType.PlanWindow:
                    defaultDrawingRule = Cyvovo.Beldalio.Core.UI.OSG.OSGPlanWindowSettings.Default.DefaultDrawingRule;
                    break;
                default:
                    throw new InvalidOperationException("Invalid drawing rule type!");
            }

            BeginUpdate();
            try
            {
                DrawingRuleItem = BeldalioConfiguration.FindOrFirstDrawingRule(DrawingRuleType, defaultDrawingRule);
                // SaveDrawingRuleAtTask and DrawingRuleXML are cleared only when a rule item was
                // found, and with a null result they keep their earlier values. CurrentModel is
                // cleared either way.
                if (DrawingRuleItem != null)
                {
                    this.SaveDrawingRuleAtTask = false;
                    this.DrawingRuleXML = "";
                }
                CurrentModel = null;
            }
            finally
            {
                // EndUpdate sits in finally, so the update is closed even if the lookup or a
                // setter throws.
                EndUpdate();
            }
        }

        public void Assign( DrawingRuleToolOptions source )
        {
            if ( source is null )
            {
                throw new ArgumentNullException( "source" );
            }
            BeginUpdate();
            try
            {
                DrawingRuleItem = source.DrawingRuleItem;
                // Copies the type as well. Since its setter is private, this and the constructor
                // are the only places that set it.
                DrawingRuleType = source.DrawingRuleType;
                CurrentModel = source.CurrentModel;
                SaveDrawingRuleAtTask = source.SaveDrawingRuleAtTask;
                DrawingRuleXML = source.DrawingRuleXML;
            }
            finally
            {
                EndUpdate();
            }
        }

        #endregion
    }
}
