/*
 * Stores a bookmark node's data as entries in a Hashtable. Adding a kid puts it in this node's
 * "Kids" ArrayList and points the kid's "Parent" entry back at this node, so a node counts as
 * top-level exactly when that entry is null.
 */
using System.Collections;

namespace brilaLio
{
  class BookmarkNode
  {
    private Hashtable map;
    public Hashtable Map
    {
      get { return map; }
    }
    public bool IsTopLevelNode
    {
      get { return Parent == null; }
    }
    public int Level
    {
      get
      {
        // A node with no "Level" entry reports level 0.
        if (map["Level"] != null)
        {
          return (int)map["Level"];
        }
        return 0;
      }
    }
    public Hashtable Parent
    {
      get { return (Hashtable)map["Parent"]; }
    }
    public BookmarkNode ParentNode
    {
      // Builds a new wrapper on each read, sharing the parent's table rather than copying it.
      get { return new BookmarkNode(Parent); }
    }
    public void AddKid(BookmarkNode node)
    {
      AddKid(node.map);
    }
    public void AddKid(Hashtable kid)
    {
      if (map["Kids"] == null)
        map["Kids"] = new ArrayList();
      ArrayList kids = (ArrayList)map["Kids"];
      kids.Add(kid);
      kid["Parent"] = map;
    }
    public BookmarkNode()
    {
      map = new Hashtable();
    }
    public BookmarkNode(Hashtable node)
    {
      map = node;
    }
  }
}
