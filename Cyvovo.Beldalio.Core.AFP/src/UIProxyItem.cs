/*
 * Pairs a value with the text shown for it in UI lists; ToString and Name both return
 * DisplayString, so bound controls show that text. SafeGet accepts either a raw T, wrapped with
 * its own ToString as the text, or an existing proxy, and returns null for anything else.
 * DataUtils.FromSet builds proxies for a set of attribute types, sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Cyvovo.Beldalio.Core.CommonTools;

namespace Cyvovo.Beldalio.Core.AFP
{
  public class UIProxyItem<T>
  {
    public T Object { get; set; }
    public override string ToString()
    {
      return DisplayString;
    }

    public string Name
    {
      get
      {
        return DisplayString;
      }
    }

    public string DisplayString { get; set; } = "";

    public UIProxyItem()
    { }
    public UIProxyItem(T obj, string display)
    {
      Object = obj;
      DisplayString = display;
    }

    public static UIProxyItem<T> SafeGet(object obj)
    {
      // A null obj fails this test and also the proxy test below, so SafeGet returns null for it.
      if (obj != null && obj is T)
      {
        return new UIProxyItem<T>((T)obj, obj.ToString());
      }
      if (obj is UIProxyItem<T>)
      {
        return (UIProxyItem<T>)obj;
      }
      return null;
    }

    public static T SafeGetObject(object obj)
    {
      UIProxyItem<T> pi = SafeGet(obj);
      if (pi != null)
      {
        return pi.Object;
      }
      // Returned when obj is neither a T nor a proxy of T, and also when the proxy it holds has a
      // default Object.
      return default(T);
    }
  }

  public static class DataUtils
  {
    public static List<UIProxyItem<QuadriAttributeType>> FromSet(this QuadriAttributeTypeSet attributeTypes)
    {
      List<UIProxyItem<QuadriAttributeType>> list = new List<UIProxyItem<QuadriAttributeType>>();
      for (int i = 0; i < attributeTypes.Count; i++)
      {
        QuadriAttributeType atype = attributeTypes[i];
        UIProxyItem<QuadriAttributeType> item = new UIProxyItem<QuadriAttributeType>(atype, atype.Name);
        list.Add(item);
      }
      // The items are sorted by their display name with the default string comparer, and OrderBy
      // keeps the set order for equal names.
      return list.OrderBy(x => x.Name).ToList();
    }
  }
}
