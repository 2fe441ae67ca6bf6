/*
 * Wraps a feature type or attribute type with a selection flag and exposes its Name as Display,
 * for lists where the user ticks which types to use.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
	class SelectableType<T> where T : class
	{
		protected T m_type;

		public SelectableType(T type, bool sel = false)
		{
			m_type = type;
			IsSelected = sel;
		}

		public bool IsSelected
		{
			get;
			set;
		}

		public T Type
		{
			get
			{
				return m_type;
			}
		}
	}

	class SelectableFeatureType : SelectableType<QuadriFeatureTypeItem>
	{
		public SelectableFeatureType(QuadriFeatureTypeItem type, bool sel = false) : base(type, sel) { }

		public string Display
		{
			get
			{
				return m_type.Name;
			}
		}
	}

	class SelectableAttributeType : SelectableType<QuadriAttributeType>
	{
		public SelectableAttributeType(QuadriAttributeType type, bool sel = false) : base(type, sel) { }

		public string Display
		{
			get
			{
				return m_type.Name;
			}
		}
	}
}
