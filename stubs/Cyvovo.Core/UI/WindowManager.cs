// Stand-in for the host's window manager (Cyvovo.Core): the open document windows and the active
// one; it reports windows opened and closed and changes of the active window.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cyvovo.Core.Collections;
using Cyvovo.Core.UI.Forms;

namespace Cyvovo.Core.UI
{
    public partial class WindowManager
    {
        private readonly ObservableCollection<UiWindowBase> m_Windows = new ObservableCollection<UiWindowBase>();
        private readonly Form m_MainForm;

        public WindowManager(Form mainForm)
        {
            m_MainForm = mainForm;
            m_Windows.CollectionChanged += (s, e) => WindowsChanged?.Invoke(this, e);
        }

        public event EventHandler<ObservableCollectionEventArgs<UiWindowBase>> WindowsChanged;

        public event EventHandler<FormChangedEventArgs> ActiveWindowChanged;

        public IList<UiWindowBase> Windows
        {
            get { return m_Windows; }
        }

        public UiWindowBase ActiveWindow { get; private set; }

        /// <summary>
        /// Shows the window (owned by the main window) and keeps it until it is closed or disposed.
        /// </summary>
        public void Add(UiWindowBase window)
        {
            window.Activated += (s, e) => SetActiveWindow(window);
            window.FormClosed += (s, e) => WindowClosed(window);
            window.Disposed += (s, e) => WindowClosed(window);
            m_Windows.Add(window);
            if (m_MainForm != null && !m_MainForm.IsDisposed)
                window.Show(m_MainForm);
            else
                window.Show();
            SetActiveWindow(window);
        }

        /// <summary>
        /// Opens a plan, scene or section window on the target (an object or a List&lt;object&gt;).
        /// </summary>
        public GraphicalWindow OpenWindow(WindowType windowType, object target)
        {
            var window = new GraphicalWindow(windowType, target);
            Add(window);
            return window;
        }

        private void WindowClosed(UiWindowBase window)
        {
            m_Windows.Remove(window);
            if (ActiveWindow == window)
                SetActiveWindow(null);
        }

        internal void SetActiveWindow(UiWindowBase window)
        {
            if (ActiveWindow == window)
                return;
            UiWindowBase old = ActiveWindow;
            ActiveWindow = window;
            ActiveWindowChanged?.Invoke(this, new FormChangedEventArgs(old, window));
        }
    }
}
