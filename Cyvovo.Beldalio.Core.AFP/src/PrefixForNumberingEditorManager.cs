/*
 * Keeps one prefix editor per prefix type and shows at most one of them at a time inside a parent
 * control. The shown editor is found by scanning the parent's controls, so SaveEditor and IsValid
 * act on whatever ActivateEditor last placed there.
 */
using DevExpress.XtraLayout;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP
{
	public class PrefixForNumberingEditorManager
	{
		public PrefixForNumberingEditorManager(Control parent)
		{
			m_parent = parent;
		}

		public void AddEdior(Type type, IPrefixForNumberingEditor editor, PrefixForNumbering prefix = null)
		{
			// Dictionary.Add throws if an editor for this type is already registered.
			m_indexedEditor.Add(type, editor);

			if (prefix != null)
			{
				editor.LoadPrefix(prefix);
			}
		}

		public void ActivateEditor(Type type, PrefixForNumbering prefix = null)
		{
			// Cleared even when the type is null or unregistered, leaving no editor: SaveEditor
			// then returns null and IsValid returns true.
			m_parent.Controls.Clear();
			if (type != null)
			{
				if (m_indexedEditor.TryGetValue(type, out IPrefixForNumberingEditor editor))
				{
					Control target = (Control)editor;
					target.Dock = DockStyle.Fill;
					m_parent.Controls.Add(target);

					if (prefix != null)
					{
						editor.LoadPrefix(prefix);
					}
				}
			}
		}

		public PrefixForNumbering SaveEditor(PrefixForNumbering existing)
		{
			foreach (object control in m_parent.Controls)
			{
				if (control is IPrefixForNumberingEditor editor)
				{
					return editor.SavePrefix(existing);
				}
			}
			return null;
		}

		public bool IsValid
		{
			get
			{
				foreach (object control in m_parent.Controls)
				{
					if (control is IPrefixForNumberingEditor editor)
					{
						return editor.IsValid;
					}
				}
				return true;
			}
		}

		private Control m_parent;
		Dictionary<Type, IPrefixForNumberingEditor> m_indexedEditor = new Dictionary<Type, IPrefixForNumberingEditor>();
	}
}
