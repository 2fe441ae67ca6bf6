// Stand-in for the host's views (Cyvovo.Core): tool views (property editor, error log, ...) that the
// window manager knows by type; a view opens in a window of its own owned by the main window.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Cyvovo.Core.UI
{
    public class UiViewBase : UserControl
    {
        private Form m_Window;

        public bool IsOpen
        {
            get { return m_Window != null && !m_Window.IsDisposed && m_Window.Visible; }
        }

        public bool IsActive
        {
            get { return IsOpen && Form.ActiveForm == m_Window; }
        }

        public virtual string Caption
        {
            get { return Text; }
        }

        public void Open()
        {
            if (!IsOpen)
            {
                m_Window = new Form { Text = Caption, Width = System.Math.Max(Width, 300), Height = System.Math.Max(Height, 300) };
                Dock = DockStyle.Fill;
                m_Window.Controls.Add(this);
                m_Window.FormClosing += (s, e) => m_Window.Controls.Remove(this);
                m_Window.Show();
            }
            Activate();
        }

        public void Activate()
        {
            if (IsOpen)
                m_Window.Activate();
        }

        public void CloseView()
        {
            if (IsOpen)
                m_Window.Close();
        }

        /// <summary>
        /// Runs the work now on the UI thread; from another thread it is posted to the UI thread.
        /// </summary>
        protected void OnUiThread(MethodInvoker work)
        {
            if (!InvokeRequired)
                work();
            else if (IsHandleCreated)
                BeginInvoke(work);
        }
    }

    public partial class WindowManager
    {
        private readonly List<UiViewBase> m_Views = new List<UiViewBase>();

        /// <summary>
        /// The views the parts have registered.
        /// </summary>
        public IList<UiViewBase> Views
        {
            get { return m_Views.AsReadOnly(); }
        }

        public void AddView(UiViewBase view)
        {
            if (view != null && !m_Views.Contains(view))
                m_Views.Add(view);
        }

        /// <summary>
        /// The registered view of the type (or of a type derived from it); null when none is.
        /// </summary>
        public UiViewBase FindViewByType(Type viewType)
        {
            return m_Views.FirstOrDefault(v => viewType.IsInstanceOfType(v));
        }
    }
}
