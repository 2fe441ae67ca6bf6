// Stand-in for the model engine (Cyvovo.Beldalio.Core): an in-memory model of feature types,
// attribute types, features, net elements and tasks, with its project.
using System.Collections.Generic;
using System.IO;

namespace Cyvovo.Beldalio.Core
{
    public class QuadriModel : Cyvovo.Core.Model.IModel
    {
        private static int m_NextModelId = 1;

        public QuadriModel(string name)
        {
            ModelId = m_NextModelId++;
            Name = name;
            TaskRoot = new QuadriTaskRoot();
            Project = new QuadriProject(this);
        }

        /// <summary>
        /// Reads a model file (see QuadriModelReader) and fills the project's buffers, as opening a
        /// model does.
        /// </summary>
        public static QuadriModel Open(string fileName)
        {
            QuadriModel model = QuadriModelReader.Read(fileName);
            model.FileName = fileName;
            model.Project.RunDefaultQueries();
            return model;
        }

        public int ModelId { get; private set; }

        public string Name { get; set; }

        public string FileName { get; set; }

        public QuadriProject Project { get; private set; }

        public QuadriTaskRoot TaskRoot { get; private set; }

        internal int TypeRegistryId { get; set; }

        internal List<QuadriFeatureTypeItem> FeatureTypeList { get; } = new List<QuadriFeatureTypeItem>();

        internal Dictionary<int, QuadriAttributeType> AttributeTypeList { get; } = new Dictionary<int, QuadriAttributeType>();

        internal List<QuadriFeatureItem> FeatureList { get; } = new List<QuadriFeatureItem>();

        internal List<QuadriNetElementItem> NetElementList { get; } = new List<QuadriNetElementItem>();

        public override string ToString()
        {
            return Name ?? Path.GetFileNameWithoutExtension(FileName);
        }
    }

    public class QuadriProject : QuadriProjectBase
    {
        internal QuadriProject(QuadriModel model)
            : base(model)
        {
        }
    }

    public class QuadriTaskRoot
    {
        internal List<string> Definitions { get; } = new List<string>();

        public int CountDefinitions()
        {
            return Definitions.Count;
        }
    }
}
