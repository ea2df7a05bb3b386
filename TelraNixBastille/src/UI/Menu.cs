using System.Collections.Generic;

namespace TelraNix.Bastille.UI
{
    /// <summary>
    /// A header and a list of items, shown and driven by a MenuControl.
    /// </summary>
    public class Menu
    {
        readonly List<MenuItem> _items = new List<MenuItem>();

        public string Header { get; set; }

        public int Length
        {
            get { return _items.Count; }
        }

        public MenuItem this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(MenuItem item)
        {
            _items.Add(item);
        }
    }
}
