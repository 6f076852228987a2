// Stand-in for the customised LitJson's JsonBetterList<T>: a read-mostly list with Count and an indexer.
using System.Collections.Generic;

namespace LitJson
{
    public class JsonBetterList<T>
    {
        private List<T> m_items = new List<T>();

        public int Count { get { return m_items.Count; } }

        public T this[int index]
        {
            get { return m_items[index]; }
        }

        public void Add(T item)
        {
            m_items.Add(item);
        }
    }
}
