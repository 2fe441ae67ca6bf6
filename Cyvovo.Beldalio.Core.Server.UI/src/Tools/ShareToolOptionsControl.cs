/*
 * A ribbon chunk with two buttons that open and close the 2D plan window and the 3D scene window
 * of local changes. A click reads the button's checked state to choose between closing and
 * opening. On every options change, the checked state is set from Window2DVisible and
 * Window3DVisible. A window removed outside these buttons unchecks its button once the options
 * raise a change.
 */
using System;
using Cyvovo.Core.Actions;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.Utils;

namespace Cyvovo.Beldalio.Core.Server.UI.Tools
{
    public class ShareToolOptionsControl : RibbonToolOptionsControl
    {
        private UiRibbonButton m_Button2D;
        private UiRibbonButton m_Button3D;

        public ShareToolOptionsControl()
        {
            CreateRibbonUI(); 
        }

        public override Type ToolOptionsType
        {
            get { return typeof(ShareToolOptions); }
        }

        /// <summary>
        /// A chunk with the buttons for the 2D and 3D windows of the local changes.
        /// </summary>
        private void CreateRibbonUI()
        {
            // The chunk title comes from resources; the 2D button is added before the 3D one.
            UiRibbonChunk chunk = new UiRibbonChunk(Resource1.ShowLocalChangesChunk);
            m_Button2D = Create2DButton();
            m_Button3D = Create3DButton();
            chunk.RibbonChunkItems.Add(m_Button2D);
            chunk.RibbonChunkItems.Add(m_Button3D);
            RibbonChunkItem = chunk;
        }
		
        private UiRibbonButton Create2DButton()
        {
            UiRibbonButton button = new UiRibbonButton(Resource1.ShowLocalChanges);
            BaseSvgImageHelper baseSvgImageHelper = BaseSvgImageHelper.Create();

            // The button gets both a 32 by 32 bitmap rendered from the SVG resource and the SVG
            // itself.
            button.Image = baseSvgImageHelper.ConvertSvgToBitmap_FromResource("PresentPlan_svg", 
                                        ConfigurationResources.PresentPlan_svg, 32, 32);
            button.SvgImage = ConfigurationResources.PresentPlan_svg;

            button.TextContentRelation = UiTextContentRelation.TextAfter;
            button.Tooltip = Resource1.ShowLocalChangesTooltip;
            button.SuperToolTip = new SuperToolTip(Resource1.ShowLocalChangesTooltipTitle, Resource1.ShowLocalChangesTooltipDesc);
            button.Clicked += Button2DClicked;

            return button;
        }

        /// <summary>
        /// Mirrors Create2DButton with the 3D image, texts and click handler.
        /// </summary>
        private UiRibbonButton Create3DButton()
        {
            UiRibbonButton button = new UiRibbonButton(Resource1.ShowLocalChanges3D);
            BaseSvgImageHelper baseSvgImageHelper = BaseSvgImageHelper.Create();

            button.Image = baseSvgImageHelper.ConvertSvgToBitmap_FromResource("Present3D_svg",
	            ConfigurationResources.Present3D_svg, 32, 32);
            button.SvgImage = ConfigurationResources.Present3D_svg;

            button.TextContentRelation = UiTextContentRelation.TextAfter;
            button.Tooltip = Resource1.ShowLocalChanges3DTooltip;
            button.SuperToolTip = new SuperToolTip(Resource1.ShowLocalChanges3DTooltipTitle, Resource1.ShowLocalChanges3DTooltipDesc);
            button.Clicked += Button3DClicked;

            return button;
        }

        /// <summary>
        /// Ignored when the options are not ShareToolOptions.
        /// </summary>
        private void Button2DClicked(object sender, EventArgs e)
        {
            ShareToolOptions shareOptions = this.Options as ShareToolOptions;
            if (shareOptions == null)
            {
                return;
            }

            // Checked means the window is tracked as open, so a click closes it; otherwise the
            // click opens it. Both calls can raise a change, which then updates Checked through
            // Options_Changed.
            if (m_Button2D.Checked)
            {
                shareOptions.CloseWindow2D();
            }
            else
            {
                shareOptions.OpenWindow2D();
            }
        }

        private void Button3DClicked(object sender, EventArgs e)
        {
            ShareToolOptions shareOptions = this.Options as ShareToolOptions;
            if (shareOptions == null)
            {
                return;
            }

            if (m_Button3D.Checked)
            {
                shareOptions.CloseWindow3D();
            }
            else
            {
                shareOptions.OpenWindow3D();
            }
        }

        /// <summary>
        /// The base handling runs first. Each button is then checked exactly when its window
        /// reference is non-null.
        /// </summary>
        protected override void Options_Changed(object sender, EventArgs e)
        {
            base.Options_Changed(sender, e);
            ShareToolOptions shareOptions = this.Options as ShareToolOptions;
            if (shareOptions != null)
            {
                m_Button2D.Checked = shareOptions.Window2DVisible;
                m_Button3D.Checked = shareOptions.Window3DVisible;
            }
        }
    }
}
