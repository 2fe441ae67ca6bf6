/*
 * Lets a property grid edit a coordinate reference system through a modal SelectCRSForm. The
 * property value is a CRSWrapper holding selection criteria, and its ToString supplies the text
 * the grid shows. EditValue opens the form through the grid's editor service. On OK it replaces
 * the value with a new wrapper around the form's criteria, unless the chosen system is arbitrary,
 * in which case the old value is kept.
 */
using System;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using Cyvovo.Beldalio.Core.Server.UI.QuadriCloudExplorer;

namespace Cyvovo.Beldalio.Core.Server.UI.QuadriCloudExplorer
{
    /// <summary>
    /// The CRSWrapper is needed just to be able to override its ToString method.
    /// Otherwise the CRS would display its C# type name.
    /// </summary>
    public class CRSWrapper
    {
        public CRSWrapper(QuadriBIMClientAPI.Model.SelectionCriteriaBase selectionCriteria)
        {
            SelectionCriteria = selectionCriteria;
        }
        public string CustomCrsDescription { get; set; }
        public QuadriBIMClientAPI.Model.SelectionCriteriaBase SelectionCriteria { get; }

        public override string ToString()
        {
            // Order of checks: an arbitrary system always shows the localized arbitrary label,
            // even when a custom description is set, and a non-empty description wins over the
            // numeric codes.
            QuadriBIMClientAPI.Model.CoordRefSystem reference = SelectionCriteria.CoordRefSys;
            if (reference.IsArbitrary)
            {
                return ResourceDialogStrings.ArbitraryCRS;
            }
            else if (!string.IsNullOrEmpty(CustomCrsDescription))
            {
                return CustomCrsDescription;
            }
            else
            {
                if (reference.CompoundCRS != 0)
                {
                    // A compound code wins over the parts: Library "X", CompoundCRS 10, CoordSys
                    // 20 and VerticalCRS 30 give "X:10 (X:20 - X:30)".
                    return string.Format("{0}:{1} ({0}:{2} - {0}:{3})", reference.Library, reference.CompoundCRS, reference.CoordSys, reference.VerticalCRS);
                }
                else if (reference.CoordSys != 0)
                {
                    // Without a compound code the same values give "X:20 - X:30", and a zero
                    // vertical code still prints as "X:0".
                    return string.Format("{0}:{1} - {0}:{2}", reference.Library, reference.CoordSys, reference.VerticalCRS);
                }
                else
                {
                    // With neither code set, the text comes from the world reference system
                    // converted from this CRS.
                    return QuadriCloudProjectPreviewProperties.ToWorldReferenceSystem(reference).ToString();
                }
            }
        }
    }

    class CRSTypeEditor : UITypeEditor
    {
        private IWindowsFormsEditorService m_Service;
        private SelectCRSForm m_Form;

        [SecurityPermission(SecurityAction.LinkDemand)]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // A modal dialog is offered only when the grid edits a real object instance; otherwise
            // the base style applies.
            if (context.Instance != null)
                return UITypeEditorEditStyle.Modal;

            return base.GetEditStyle(context);
        }

        [SecurityPermission(SecurityAction.LinkDemand)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context.Instance != null)
            {
                this.m_Service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (this.m_Service != null)
                {
                    // The form is built once, from the value of the first edit that holds a
                    // CRSWrapper. Later edits on this editor instance reuse it without calling
                    // Init again.
                    if (this.m_Form == null)
                    {
                        CRSWrapper crs = value as CRSWrapper;
                        if (crs != null)
                        {
                            this.m_Form = CreateForm(crs.SelectionCriteria);
                        }
                    }

                    switch (m_Service.ShowDialog(m_Form))
                    {
                        case System.Windows.Forms.DialogResult.OK:
                            if (this.m_Form != null)
                            {
                                QuadriBIMClientAPI.Model.SelectionCriteriaBase sc = this.m_Form.GetSelectionCriteria();
                                // An arbitrary result is not stored, so the previous value is
                                // returned unchanged. Any other result becomes a fresh wrapper,
                                // which carries no CustomCrsDescription from the old one.
                                if (!sc.CoordRefSys.IsArbitrary)
                                {
                                    value = new CRSWrapper(sc);
                                }
                            }
                            break;

                        case System.Windows.Forms.DialogResult.Cancel:
                            break;
                    }
                }
            }

            // Cancel, or any dialog result other than OK, returns the incoming value untouched.
            return value;
        }

        private static SelectCRSForm CreateForm(QuadriBIMClientAPI.Model.SelectionCriteriaBase selectionCriteria)
        {
            SelectCRSForm form = new SelectCRSForm();
            form.Init(selectionCriteria);
            return form;
        }
    }
}
