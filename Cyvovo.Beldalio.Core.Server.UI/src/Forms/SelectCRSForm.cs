/*
 * Dialog that edits the coordinate reference system in a download's selection criteria. The caller
 * passes the current criteria to Init, shows the dialog, and on OK calls GetSelectionCriteria.
 * That method builds a new criteria object from the four fields and carries over the original area
 * of interest. Without Init, or when the criteria has no CRS, the fields start as library EPSG
 * with all codes 0.
 */
using System.Drawing;
using System.Windows.Forms;
using QuadriBIMClientAPI.Model;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Picks the coordinate reference system for a download: the library and the horizontal,
    /// vertical and compound codes (0 for none). The area of interest is kept as it was.
    /// </summary>
    public class SelectCRSForm : Form
    {
        private readonly TextBox m_LibraryBox;
        private readonly NumericUpDown m_HorizontalBox;
        private readonly NumericUpDown m_VerticalBox;
        private readonly NumericUpDown m_CompoundBox;
        /// <summary>
        /// Set by Init. GetSelectionCriteria compares against its CRS and reuses its area of
        /// interest. The field is null when Init was never called or was given null.
        /// </summary>
        private SelectionCriteriaBase m_SelectionCriteria;

        public SelectCRSForm()
        {
            Text = "Coordinate reference system";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(300, 180);

            m_LibraryBox = new TextBox { Location = new Point(110, 12), Size = new Size(178, 20), Text = "EPSG" };
            // Minimum stays at the control default of 0, so each value lies between 0 and
            // int.MaxValue and the int casts in GetSelectionCriteria cannot overflow.
            m_HorizontalBox = new NumericUpDown { Location = new Point(110, 42), Size = new Size(178, 20), Maximum = int.MaxValue };
            m_VerticalBox = new NumericUpDown { Location = new Point(110, 72), Size = new Size(178, 20), Maximum = int.MaxValue };
            m_CompoundBox = new NumericUpDown { Location = new Point(110, 102), Size = new Size(178, 20), Maximum = int.MaxValue };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Library:", Location = new Point(12, 15), AutoSize = true }, m_LibraryBox,
                new Label { Text = "Horizontal:", Location = new Point(12, 45), AutoSize = true }, m_HorizontalBox,
                new Label { Text = "Vertical:", Location = new Point(12, 75), AutoSize = true }, m_VerticalBox,
                new Label { Text = "Compound:", Location = new Point(12, 105), AutoSize = true }, m_CompoundBox
            });
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(132, 145), Size = new Size(75, 25) };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 145), Size = new Size(75, 25) };
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public void Init(SelectionCriteriaBase selectionCriteria)
        {
            m_SelectionCriteria = selectionCriteria;
            // A null criteria, or one without a CRS, leaves the fields at their defaults, but the
            // criteria is still stored.
            CoordRefSystem crs = selectionCriteria?.CoordRefSys;
            if (crs != null)
            {
                m_LibraryBox.Text = crs.Library;
                m_HorizontalBox.Value = crs.CoordSys;
                m_VerticalBox.Value = crs.VerticalCRS;
                m_CompoundBox.Value = crs.CompoundCRS;
            }
        }

        /// <summary>
        /// New criteria with the chosen system; the CRS packages of the original are kept when
        /// its codes were not changed.
        /// </summary>
        public SelectionCriteriaBase GetSelectionCriteria()
        {
            CoordRefSystem original = m_SelectionCriteria?.CoordRefSys;
            var crs = new CoordRefSystem
            {
                Library = m_LibraryBox.Text.Trim(),
                CoordSys = (int)m_HorizontalBox.Value,
                VerticalCRS = (int)m_VerticalBox.Value,
                CompoundCRS = (int)m_CompoundBox.Value
            };
            // Packages are kept only when all four values match. The typed library is trimmed, and
            // == compares ordinally with case, so "epsg" against "EPSG" counts as a change.
            // Example: an original with codes 1000/0/0 and untouched fields keeps its packages;
            // changing the vertical code to 5 gives a system without them.
            if (original != null && original.Library == crs.Library && original.CoordSys == crs.CoordSys &&
                original.VerticalCRS == crs.VerticalCRS && original.CompoundCRS == crs.CompoundCRS)
            {
                crs.CrsPackages = original.CrsPackages;
            }

            // Only the CRS and the area of interest are set on the new object. Any other members
            // of the original criteria are not carried over.
            return new SelectionCriteriaBase
            {
                CoordRefSys = crs,
                AreaOfInterest = m_SelectionCriteria?.AreaOfInterest
            };
        }
    }
}
