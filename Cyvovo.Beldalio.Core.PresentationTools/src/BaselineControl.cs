/*
 * Edits the start and end of a section along a baseline from a ribbon strip, keeping two text
 * boxes and the shared SectionToolOptionsBase in step. A drop-down gallery switches
 * Options.StartEnd between chainage entry (false) and entry in the current display unit (true).
 * When Options is set, changed or removed, UpdateUI writes its values into the boxes. Typing in a
 * box or leaving it sends the text back through WriteValuesToOptions. When chainage entry is
 * active and the baseline's alignment has station equations, both directions use the alignment's
 * station-equation formatting and parsing instead of plain numbers. The m_Updating flag keeps
 * these two directions from feeding each other.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using log4net;
using Cyvovo.Beldalio.Core.PresentationTools.Properties;
using Cyvovo.Core.Actions;
using Cyvovo.Core.CoordinateOperations;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Core.UnitTransformationWrapper;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
	public class BaselineControl : RibbonToolOptionsControl
	{
		private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Set while UpdateUI writes into the boxes, so the TextChanged handlers it triggers don't
		/// write those values back into Options, and while typed text is written to Options, so
		/// UpdateUI doesn't rewrite the box being typed in.
		/// </summary>
		private bool m_Updating;

		/// <summary>
		/// Editable box for the start value. Depending on the mode and the baseline, it holds
		/// either a formatted station equation or a plain distance in the display unit. The end box
		/// below works the same way for the end value.
		/// </summary>
		private readonly UiRibbonComboBox m_StartStaEquaCombobox;

		private readonly UiRibbonComboBox m_EndStaEquaCombobox;

		private readonly UiRibbonUnitComboBox m_StartCombobox;

		private readonly UiRibbonUnitComboBox m_EndCombobox;

		/// <summary>
		/// Gallery entry that selects chainage entry by clearing Options.StartEnd.
		/// </summary>
		private readonly UiRibbonGalleryButton m_ChainageButton;

		/// <summary>
		/// Gallery entry that selects display-unit entry. Its caption is re-read from the unit
		/// configuration on every click and in every UpdateUI, not kept from construction.
		/// </summary>
		private readonly UiRibbonGalleryButton m_MeterButton;

		private readonly UiRibbonGallery m_ChainageOrMeterGallery;

		/// <summary>
		/// Drop-down button whose caption names the active entry mode. UpdateUI enables it only
		/// when Options.ChainagePossible is true.
		/// </summary>
		private readonly UiRibbonButton m_ChainageOrMeterButton;

		/// <summary>
		/// Sets the start to the baseline's start chainage in chainage mode, or to 0 in
		/// display-unit mode.
		/// </summary>
		private readonly UiRibbonButton m_FromStartBaselineButton;

		/// <summary>
		/// Resets the end to SectionToolOptionsBase.DefaultValue().
		/// </summary>
		private readonly UiRibbonButton m_ToEndBaselineButton;

		public BaselineControl()
		{
			UiStripLayout baselineStripLayout = new UiStripLayout
			{
				LayoutDirection = UiLayoutDirection.Horizontal,
				ItemJustification = UiItemJustification.Start,
				ItemSpacing = 1
			};
			base.RibbonChunkItem = baselineStripLayout;

			m_ChainageOrMeterButton = new UiRibbonButton("ChainageOrMeterButton", "ChainageOrMeterButton");
			m_ChainageOrMeterButton.Style = UiRibbonButton.ButtonStyle.DropDown;
			m_ChainageOrMeterButton.TextContentRelation = UiTextContentRelation.TextAboveImage;
			m_ChainageOrMeterButton.Text = RibbonControlResources.EnterValuesIn;

			m_ChainageOrMeterGallery = new UiRibbonGallery
			{
				ViewportSize = new Size(80, 47),
				LayoutDirection = UiLayoutDirection.Vertical
			};

			m_ChainageButton = new UiRibbonGalleryButton("Chainage", "ChainageButton");
			m_ChainageButton.Text = RibbonControlResources.Chainage;
			m_ChainageButton.Clicked += M_ChainageButton_Clicked;

			m_MeterButton = new UiRibbonGalleryButton("Meter", "MeterButton");
			// Captions the entry with the enum name of the current display unit's DistanceType.
			m_MeterButton.Text = GetCurrentDisplayUnitName();
			m_MeterButton.Clicked += M_MeterButton_Clicked;
			m_ChainageOrMeterGallery.RibbonChunkItems.Add(m_ChainageButton);
			m_ChainageOrMeterGallery.RibbonChunkItems.Add(m_MeterButton);

			m_ChainageOrMeterButton.RibbonChunkItems.Add(m_ChainageOrMeterGallery);
			RibbonChunkItem.RibbonChunkItems.Add(m_ChainageOrMeterButton);

			m_StartStaEquaCombobox = new UiRibbonComboBox("StartCombobox");
			// Leave runs the write without raising m_Updating, so any UpdateUI triggered by that
			// write is not suppressed and may rewrite the boxes.
			m_StartStaEquaCombobox.TextBoxLeave += Combobox_Leave;
			// TextChanged writes Options on every keystroke too, not only when focus leaves.
			m_StartStaEquaCombobox.TextChanged += Combobox_TextChanged;
			m_StartStaEquaCombobox.DisplaySize = new Size(135, 17);
			m_StartStaEquaCombobox.DropDownSize = new Size(135, 4);
			m_StartStaEquaCombobox.Editable = true;
			m_StartStaEquaCombobox.InputFilter = UiRibbonComboBox.InputFilterType.Integer;
			m_StartStaEquaCombobox.SuperToolTip = new SuperToolTip(RibbonControlResources.BaselineControl_StartStaEquaTooltipTitle, RibbonControlResources.BaselineControl_StaEquaTooltipDesc);
			m_StartStaEquaCombobox.LayoutDirection = UiLayoutDirection.Horizontal;
			RibbonChunkItem.RibbonChunkItems.Add(m_StartStaEquaCombobox);

			m_EndStaEquaCombobox = new UiRibbonComboBox("EndCombobox");
			m_EndStaEquaCombobox.TextBoxLeave += Combobox_Leave;
			m_EndStaEquaCombobox.TextChanged += Combobox_TextChanged;
			m_EndStaEquaCombobox.DisplaySize = new Size(135, 17);
			m_EndStaEquaCombobox.DropDownSize = new Size(135, 4);
			m_EndStaEquaCombobox.Editable = true;
			m_EndStaEquaCombobox.InputFilter = UiRibbonComboBox.InputFilterType.Integer;
			m_EndStaEquaCombobox.SuperToolTip = new SuperToolTip(RibbonControlResources.BaselineControl_EndStaEquaTooltipTitle, RibbonControlResources.BaselineControl_StaEquaTooltipDesc);
			RibbonChunkItem.RibbonChunkItems.Add(m_EndStaEquaCombobox);

			m_FromStartBaselineButton = new UiRibbonButton();
			m_FromStartBaselineButton.Clicked += FromStartBaselineButton_Clicked;
			m_FromStartBaselineButton.Image = RibbonControlResources.BaselineStartImage;
			m_FromStartBaselineButton.Enabled = true;
			m_FromStartBaselineButton.SuperToolTip = new SuperToolTip(RibbonControlResources.BaselineControl_FromStartBaselineButtonToolTipTitle, string.Empty);

			m_ToEndBaselineButton = new UiRibbonButton();
			m_ToEndBaselineButton.Clicked += ToEndBaselineButton_Clicked;
			m_ToEndBaselineButton.Image = RibbonControlResources.BaselineEndImage;
			m_ToEndBaselineButton.Enabled = true;
			m_ToEndBaselineButton.SuperToolTip = new SuperToolTip(RibbonControlResources.BaselineControl_ToEndBaselineButtonToolTipTitle, string.Empty);
			// A disabled button with no image or handler, placed in the strip just before the two
			// baseline buttons.
			UiRibbonButton sliderButton = new UiRibbonButton();
			sliderButton.Enabled = false;

			RibbonChunkItem.RibbonChunkItems.Add(sliderButton);
			RibbonChunkItem.RibbonChunkItems.Add(m_FromStartBaselineButton);
			RibbonChunkItem.RibbonChunkItems.Add(m_ToEndBaselineButton);
		}

		/// <summary>
		/// Creates a new Units on each call and returns the enum name of the current display unit's
		/// DistanceType, so each caller reads the configuration at that moment.
		/// </summary>
		private string GetCurrentDisplayUnitName()
		{
			DistanceType distanceType = new Units().Configuration.GetCurrentDisplayUnit().distanceType;
			return distanceType.ToString();
		}

		/// <summary>
		/// Switches to chainage entry. UpdateStartEnd runs only when the mode actually changes, so
		/// clicking the already active mode leaves Options untouched. Also restores the
		/// station-equation tooltips that display-unit mode clears.
		/// </summary>
		private void M_ChainageButton_Clicked(object sender, EventArgs e)
		{
			m_MeterButton.Text = GetCurrentDisplayUnitName();
			m_ChainageOrMeterButton.Text = RibbonControlResources.EnterValuesIn + " " + m_ChainageButton.Text;
			if (Options.StartEnd)
			{
				Options.StartEnd = false;
				Options.UpdateStartEnd();
			}

			m_StartStaEquaCombobox.SuperToolTip = new SuperToolTip(RibbonControlResources.BaselineControl_StartStaEquaTooltipTitle, RibbonControlResources.BaselineControl_StaEquaTooltipDesc);
			m_EndStaEquaCombobox.SuperToolTip = new SuperToolTip(RibbonControlResources.BaselineControl_EndStaEquaTooltipTitle, RibbonControlResources.BaselineControl_StaEquaTooltipDesc);
		}

		/// <summary>
		/// Switches to display-unit entry, mirroring the chainage handler. The tooltips are emptied
		/// because UpdateUI and WriteValuesToOptions use station equations only in chainage mode.
		/// </summary>
		private void M_MeterButton_Clicked(object sender, EventArgs e)
		{
			m_MeterButton.Text = GetCurrentDisplayUnitName();
			m_ChainageOrMeterButton.Text = RibbonControlResources.EnterValuesIn + " " + m_MeterButton.Text;
			if (!Options.StartEnd)
			{
				Options.StartEnd = true;
				Options.UpdateStartEnd();
			}

			m_StartStaEquaCombobox.SuperToolTip = new SuperToolTip(string.Empty, string.Empty);
			m_EndStaEquaCombobox.SuperToolTip = new SuperToolTip(string.Empty, string.Empty);
		}

		/// <summary>
		/// Ignored while a UI refresh holds m_Updating, and when there is no baseline item, since
		/// the chainage case needs one.
		/// </summary>
		private void FromStartBaselineButton_Clicked(object sender, EventArgs e)
		{
			if (!m_Updating && Options != null && Options.BaseLineObjectItem != null)
			{
				Options.StartInMeters = !Options.StartEnd ? Options.BaseLineObjectItem.StartChainage() : 0;
			}
		}

		/// <summary>
		/// Writes the default value rather than a baseline end, so unlike the start button it needs
		/// no baseline item.
		/// </summary>
		private void ToEndBaselineButton_Clicked(object sender, EventArgs e)
		{
			if (!m_Updating && Options != null)
			{
				Options.EndInMeters = SectionToolOptionsBase.DefaultValue();
			}
		}

		private void Combobox_Leave(object sender, EventArgs e)
		{
			if (!m_Updating && Options != null)
			{
				// We should write the changed values to the tool Options
				WriteValuesToOptions();
			}
		}

		/// <summary>
		/// Holds m_Updating during the write, so an UpdateUI reached from Options_Changed returns
		/// early and does not overwrite the box being typed in. The finally block clears the flag
		/// even if the write throws; otherwise every later UpdateUI and handler would be skipped.
		/// </summary>
		private void Combobox_TextChanged(object sender, EventArgs e)
		{
			if (!m_Updating && Options != null)
			{
				m_Updating = true;
				try
				{
					WriteValuesToOptions();
				}
				finally
				{
					m_Updating = false;
				}
			}
		}

		public override void OnToolActivated()
		{
		}

		public override void OnToolDeactivated()
		{
		}

		/// <summary>
		/// Tells the base class which options type this control edits. The Options property below
		/// casts base.Options to that type.
		/// </summary>
		public override Type ToolOptionsType => typeof(SectionToolOptionsBase);

		public SectionToolOptionsBase Options
		{
			get => (SectionToolOptionsBase)base.Options;
			set => base.Options = value;
		}

		protected override void OnOptionsSet(ToolOptions options)
		{
			base.OnOptionsSet(options);
			UpdateUI();
		}

		protected override void Options_Changed(object sender, EventArgs e)
		{
			base.Options_Changed(sender, e);
			UpdateUI();
		}

		protected override void OnOptionsRemoved(ToolOptions options)
		{
			UpdateUI();
			base.OnOptionsRemoved(options);
		}

		/// <summary>
		/// Returns at once if an update is already in progress. Station-equation text is used only
		/// in chainage mode with a baseline whose alignment has at least one equation. Otherwise
		/// plain display-unit numbers are written, but only when the start differs from the default
		/// value, so a default start leaves whatever text the boxes already hold.
		/// </summary>
		private void UpdateUI()
		{
			if (m_Updating)
			{
				return;
			}
			m_Updating = true;

			if (Options != null)
			{
				bool hasStationEquation = false;
				if (!Options.StartEnd && Options.BaseLineObjectItem != null && Options.BaseLineObjectItem.RefToGeometry != null)
				{
					QuadriAlignment baseLine = QuadriAlignment.Create(Options.BaseLineObjectItem.RefToGeometry as QuadriFeatureItem);
					if (baseLine != null && baseLine.StationEquations.Count > 0)
					{
						hasStationEquation = true;
						m_StartStaEquaCombobox.Text = baseLine.ComputeAndFormatStationEquationFromStation(Options.StartInMeters, "%s6:%z", true);
						m_EndStaEquaCombobox.Text = baseLine.ComputeAndFormatStationEquationFromStation(Options.EndInMeters, "%s6:%z", false);
					}
				}
				if (!hasStationEquation && Options.StartInMeters != SectionToolOptionsBase.DefaultValue())
				{
					// Options stores meters (StartInMeters and EndInMeters). The helper converts
					// them for display, and WriteValuesToOptions applies GetQuadriDistanceValue on
					// the way back.
					m_StartStaEquaCombobox.Text = PresentationToolHelper.GetDisplayDistanceValue(Options.StartInMeters).ToString();
					m_EndStaEquaCombobox.Text = PresentationToolHelper.GetDisplayDistanceValue(Options.EndInMeters).ToString();
				}
				m_ChainageOrMeterButton.Enabled = Options.ChainagePossible;
				m_MeterButton.Text = GetCurrentDisplayUnitName();

				// The caption follows Options.StartEnd, so a mode change made elsewhere is
				// reflected after the next refresh.
				if (Options.StartEnd)
				{
					m_ChainageOrMeterButton.Text = RibbonControlResources.EnterValuesIn + " " + m_MeterButton.Text;
				}
				else
				{
					m_ChainageOrMeterButton.Text = RibbonControlResources.EnterValuesIn + " " + m_ChainageButton.Text;
				}
			}
			m_Updating = false;
		}

		/// <summary>
		/// Wraps all writes in BeginUpdate and EndUpdate so start and end change as one batch. It
		/// uses the same mode-and-baseline test as UpdateUI, so text is read back in the same form
		/// it was written.
		/// </summary>
		private void WriteValuesToOptions()
		{
			Options.BeginUpdate();

			bool staEquaSet = false;
			if (!Options.StartEnd && Options.BaseLineObjectItem != null && Options.BaseLineObjectItem.RefToGeometry != null)
			{
				QuadriAlignment baseLine = QuadriAlignment.Create(Options.BaseLineObjectItem.RefToGeometry as QuadriFeatureItem);
				if (baseLine != null && baseLine.StationEquations.Count > 0)
				{
					staEquaSet = true;
					// An empty box falls back to the baseline's own start station. A negative
					// result keeps the previous StartInMeters: text that yields -1 leaves the
					// start unchanged, while an empty box resets it to the baseline start.
					var startStation = m_StartStaEquaCombobox.Text.Length > 0 ? baseLine.ComputeStationFromStationEquation(m_StartStaEquaCombobox.Text) : baseLine.StartStation;
					Options.StartInMeters = startStation >= 0 ? startStation : Options.StartInMeters;
					// The end follows the same rules, falling back to the baseline's EndStation
					// when the box is empty.
					var endStation = m_EndStaEquaCombobox.Text.Length > 0 ? baseLine.ComputeStationFromStationEquation(m_EndStaEquaCombobox.Text) : baseLine.EndStation;
					Options.EndInMeters = endStation >= 0 ? endStation : Options.EndInMeters;
				}
			}
			if (!staEquaSet)
			{
				double temp = 0;
				// Plain numbers are parsed with the current culture, so "12,5" means 12.5 where
				// comma is the decimal mark, and are converted back from the displayed distance.
				// Text that fails to parse leaves the old value in Options.
				if (Double.TryParse(m_StartStaEquaCombobox.Text, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out temp))
				{
					Options.StartInMeters = PresentationToolHelper.GetQuadriDistanceValue(temp);
				}
				if (Double.TryParse(m_EndStaEquaCombobox.Text, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out temp))
				{
					Options.EndInMeters = PresentationToolHelper.GetQuadriDistanceValue(temp);
				}
			}

			Options.EndUpdate();
		}
	}
}
