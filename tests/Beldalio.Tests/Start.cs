using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Core.Application;
using Cyvovo.Core.UI;
using QuadriBIMClientAPI.Model;

// The program's windows, dialogs and singletons are one per process: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Beldalio.Tests
{
    /// <summary>
    /// The program as the start builds it (main window, host, every part registered), once per
    /// test run, with a model server of its own in a temporary folder.
    /// </summary>
    internal static class Start
    {
        private static ApplicationBase s_Application;

        public const string ServerXml = @"<Server About='Test server' Build='1'>
  <User Id='anna' Name='Anna Berg' Password='secret'/>
  <User Id='bob' Name='Bob Lie' Password='pw'/>
  <Archive Schema='Q_0' Name='Roads' Guid='{0}' CoordSys='25832'/>
  <Project Archive='Q_0' Id='10' Name='North' Users='anna bob' AreaOfInterest='1,2 3,4 5,6'/>
  <Project Archive='Q_0' Id='11' Name='South' Users='bob'/>
  <TaskType Archive='Q_0' Id='20' Name='Design' DesignTask='true'/>
</Server>";

        public const string ModelXml = @"<Model name='Roads' typeRegistry='7'>
  <FeatureType id='1' name='Road'/>
  <Feature id='100' type='1'><Value attribute='10'>5.5</Value></Feature>
</Model>";

        public static ApplicationBase Application
        {
            get
            {
                if (s_Application == null)
                {
                    // started with the presentations' text annotation and dimension tools on
                    Environment.SetEnvironmentVariable("QUADRI_ENABLE_DRAWINGLESS_TOOLS", "1");
                    s_Application = new ApplicationBase(new MainWindow());
                    global::Beldalio.Program.RegisterParts(s_Application);
                }
                return s_Application;
            }
        }

        /// <summary>
        /// A new server folder (the setting points at it) holding the server "Main" with the
        /// archive Q_0; returns the folder.
        /// </summary>
        public static string NewServer()
        {
            string folder = Path.Combine(Path.GetTempPath(), "BeldalioTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Main", "Q_0"));
            File.WriteAllText(Path.Combine(folder, "Main", "server.xml"), string.Format(ServerXml, Guid.NewGuid()));
            File.WriteAllText(Path.Combine(folder, "Main", "Q_0", "model.xml"), ModelXml);
            Environment.SetEnvironmentVariable("QUADRI_SERVER_FOLDER", folder);
            ServerManagerFactory.Instance().logout();
            return folder;
        }
    }

    /// <summary>
    /// Answers the modal dialogs an action opens, on the UI thread, while the action waits in
    /// ShowDialog: each answer is given the first open form of its type and closes it.
    /// </summary>
    internal sealed class DialogDriver : IDisposable
    {
        private readonly Timer m_Timer = new Timer { Interval = 50 };
        private readonly List<KeyValuePair<Type, Action<Form>>> m_Answers = new List<KeyValuePair<Type, Action<Form>>>();
        private readonly Dictionary<Form, DateTime> m_Unexpected = new Dictionary<Form, DateTime>();

        public DialogDriver()
        {
            m_Timer.Tick += (sender, e) => AnswerOpenDialog();
            m_Timer.Start();
        }

        public List<string> Answered { get; } = new List<string>();

        /// <summary>
        /// Answers the next dialog of type T: the answer fills it in and sets its DialogResult.
        /// </summary>
        public DialogDriver Answer<T>(Action<T> answer) where T : Form
        {
            m_Answers.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), form => answer((T)form)));
            return this;
        }

        private void AnswerOpenDialog()
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
            {
                int index = m_Answers.FindIndex(a => a.Key.IsInstanceOfType(form));
                if (index < 0)
                {
                    // A dialog nobody expected is cancelled after a while, so a test fails
                    // instead of hanging.
                    if (!m_Unexpected.ContainsKey(form))
                        m_Unexpected[form] = DateTime.Now;
                    else if (DateTime.Now - m_Unexpected[form] > TimeSpan.FromSeconds(5))
                    {
                        Answered.Add("unexpected " + form.GetType().Name + ": " + form.Text);
                        form.DialogResult = DialogResult.Cancel;
                    }
                    continue;
                }
                Action<Form> answer = m_Answers[index].Value;
                m_Answers.RemoveAt(index);
                Answered.Add(form.GetType().Name);
                answer(form);
                return;
            }
        }

        public void Dispose()
        {
            m_Timer.Dispose();
        }
    }
}
