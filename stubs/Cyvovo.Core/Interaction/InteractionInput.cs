// Stand-in for what a user places in the host's views while an interaction controller is active
// (Cyvovo.Core): a small window, open while the controller is, where the user types the points
// ("x,y x,y ..." or "x,y,z ...", in model units) and, for a controller that takes one, a text;
// Place hands them to the controller, which finishes and hands its result on.
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Cyvovo.Core.Math;

namespace Cyvovo.Core.Interaction
{
    public abstract partial class InteractionController
    {
        private Form m_Input;

        /// <summary>
        /// Opens the input window: from minimumPoints to maximumPoints points, and a text when
        /// withText.
        /// </summary>
        protected void ShowInput(int minimumPoints, int maximumPoints, bool withText)
        {
            var text = new TextBox { Name = "Text", Width = 300, Visible = withText };
            var points = new TextBox { Name = "Points", Width = 300 };
            var place = new Button { Name = "Place", Text = "Place" };
            var message = new Label { AutoSize = true, Text = "Points (x,y x,y ...)" };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.AddRange(new Control[] { new Label { Text = "Text", Visible = withText }, text, message, points, place });
            m_Input = new Form { Text = GetType().Name, Width = 340, Height = 200, AcceptButton = place };
            m_Input.Controls.Add(panel);
            place.Click += (s, e) =>
            {
                List<Point3D> given = ParsePoints(points.Text);
                if (given == null || given.Count < minimumPoints || given.Count > maximumPoints || (withText && text.Text.Trim().Length == 0))
                {
                    message.Text = "Give " + minimumPoints + (maximumPoints > minimumPoints ? " or more" : "") + " points (x,y x,y ...)" + (withText ? " and a text" : "");
                    return;
                }
                Take(given, withText ? text.Text.Trim() : null);
                Finish(null);
                CloseInput();
            };
            m_Input.Show(Application.ApplicationBase.Instance?.MainForm);
        }

        /// <summary>Takes what the user placed (the points, and the text when one was asked for).</summary>
        protected virtual void Take(IList<Point3D> points, string text)
        {
        }

        private void CloseInput()
        {
            m_Input?.Close();
            m_Input = null;
        }

        /// <summary>The points of "x,y x,y ..." (z optional); null when one is not a point.</summary>
        private static List<Point3D> ParsePoints(string text)
        {
            var points = new List<Point3D>();
            foreach (string point in text.Split(new[] { ' ', ';' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] xyz = point.Split(',');
                var values = new double[3];
                for (int i = 0; i < xyz.Length; i++)
                {
                    if (xyz.Length < 2 || xyz.Length > 3 || !double.TryParse(xyz[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                        return null;
                }
                points.Add(new Point3D(values[0], values[1], values[2]));
            }
            return points;
        }
    }
}
