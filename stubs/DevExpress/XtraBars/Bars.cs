// Stand-in for the DevExpress bars (DevExpress.XtraBars) over WinForms menus: a bar manager owning
// bar items, a popup menu over ContextMenuStrip showing the linked items, the empty dock areas of
// a form, a popup control container, and the gallery items of a ribbon gallery group.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, LinkPersistInfo link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; }

        public LinkPersistInfo Link { get; }
    }

    public class BarItemImageOptions
    {
        /// <summary>The item's picture; a menu entry shows it as its image.</summary>
        public Image SvgImage { get; set; }
    }

    public abstract class BarItem : Component
    {
        public event ItemClickEventHandler ItemClick;

        public string Name { get; set; }

        public string Caption { get; set; }

        public int Id { get; set; }

        public bool Enabled { get; set; } = true;

        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();

        internal void RaiseItemClick(LinkPersistInfo link)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    /// <summary>An item's place in a menu.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    public class LinksInfo : Collection<LinkPersistInfo>
    {
        public void AddRange(LinkPersistInfo[] links)
        {
            foreach (LinkPersistInfo link in links)
            {
                Add(link);
            }
        }
    }

    public class BarItems : Collection<BarItem>
    {
        public void AddRange(BarItem[] items)
        {
            foreach (BarItem item in items)
            {
                Add(item);
            }
        }
    }

    /// <summary>Owns the bar items of a form; it shows no bars of its own.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container)
        {
            container?.Add(this);
        }

        public Control Form { get; set; }

        public BarItems Items { get; } = new BarItems();

        public Collection<BarDockControl> DockControls { get; } = new Collection<BarDockControl>();

        public int MaxItemId { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>An edge of a form where bars dock; empty, as the manager shows no bars.</summary>
    public class BarDockControl : Control
    {
        public BarManager Manager { get; set; }
    }

    /// <summary>A context menu of its linked items; clicking an entry raises the item's ItemClick.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        private readonly ContextMenuStrip m_Menu = new ContextMenuStrip();

        public PopupMenu(IContainer container)
        {
            container?.Add(this);
        }

        public string Name { get; set; }

        public BarManager Manager { get; set; }

        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();

        /// <summary>Shows the menu at a screen point.</summary>
        public void ShowPopup(Point point)
        {
            m_Menu.Items.Clear();
            foreach (LinkPersistInfo link in LinksPersistInfo)
            {
                LinkPersistInfo entry = link;
                m_Menu.Items.Add(new ToolStripMenuItem(link.Item.Caption ?? link.Item.Name, link.Item.ImageOptions.SvgImage, (s, e) => entry.Item.RaiseItemClick(entry))
                {
                    Enabled = link.Item.Enabled
                });
            }
            m_Menu.Show(point);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Menu.Dispose();
            }
            base.Dispose(disposing);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>A panel shown as a drop-down popup; HidePopup closes it.</summary>
    public class PopupControlContainer : Panel
    {
        public void HidePopup()
        {
            if (Parent is ToolStripDropDown dropDown)
            {
                dropDown.Close();
            }
            else if (Parent?.Parent is ToolStripDropDown hostDropDown)
            {
                hostDropDown.Close();
            }
            else
            {
                Hide();
            }
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public delegate void GalleryItemClickEventHandler(object sender, GalleryItemClickEventArgs e);

    public class GalleryItemClickEventArgs : EventArgs
    {
        public GalleryItemClickEventArgs(GalleryItem item)
        {
            Item = item;
        }

        public GalleryItem Item { get; }
    }

    public class GalleryItemImageOptions
    {
        public Image Image { get; set; }
    }

    /// <summary>An entry of a gallery: a caption, a picture and a tool tip; its owner raises ItemClick when clicked.</summary>
    public class GalleryItem
    {
        public event GalleryItemClickEventHandler ItemClick;

        public string Caption { get; set; }

        public object Tag { get; set; }

        public SuperToolTip SuperTip { get; set; }

        public GalleryItemImageOptions ImageOptions { get; } = new GalleryItemImageOptions();

        internal void RaiseItemClick()
        {
            ItemClick?.Invoke(this, new GalleryItemClickEventArgs(this));
        }
    }

    public class GalleryItemCollection : Collection<GalleryItem>
    {
    }

    public class GalleryItemGroup
    {
        public GalleryItemCollection Items { get; } = new GalleryItemCollection();
    }
}
