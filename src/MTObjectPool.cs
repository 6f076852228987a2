/*
 * A keyed cache of a bounded number of objects that evicts the least recently used one. m_obj_hash
 * maps keys to objects for lookup, and m_object_list records each object with the time it was last
 * added or fetched. GetObject refreshes that time. When the list is full, AddObject removes the
 * entry with the oldest time, drops the key that points to it and passes the object to
 * HandleRemove.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MTObjectPool<K, T> 
{
	public delegate void HandleFunc(T cur_object);
    /// <summary>
    /// Must be assigned before the first eviction, since Invoke on a null delegate throws.
    /// </summary>
    public HandleFunc HandleRemove;

    struct ObjectStruct
    {
        public T m_pool_object;
        public float m_last_use_time;
    }

    private int m_pool_size;
    private Dictionary<K, T> m_obj_hash = new Dictionary<K, T>();
    private BetterList<ObjectStruct> m_object_list = new BetterList<ObjectStruct>();

    public MTObjectPool(int size)
    {
        m_pool_size = size;
    }

    public void SetMaxPoolSize(int size)
    {
        m_pool_size = size;
    }

    public bool GetObject(K cur_key, ref T ret)
    {
        if (m_obj_hash.ContainsKey(cur_key))
        {
            ret = m_obj_hash[cur_key];
            // Moves the first entry equal to the result to the end of the list and stamps it with
            // the current time.
            for (int i = 0; i < m_object_list.size; i++)
            {
                ObjectStruct object_struct;
                if (m_object_list[i].m_pool_object.Equals(ret))
                {
                    object_struct = new ObjectStruct();
                    object_struct.m_pool_object = m_object_list[i].m_pool_object;
                    object_struct.m_last_use_time = Time.realtimeSinceStartup;
                    m_object_list.RemoveAt(i);
                    m_object_list.Add(object_struct);
                    break;
                }
            }
            // Returns true for any mapped key, even if no list entry matched.
            return true;
        }
        else
        {
            return false;
        }
    }

    public void AddObject(K cur_key, T cur_object)
    {
        // After SetMaxPoolSize shrinks the size below the current count, each add still evicts one,
        // so the count stays where it was.
        if (m_object_list.size >= m_pool_size)
        {
            int old_index = -1;
            // Starting from float.MaxValue lets the first entry win the first comparison; on a
            // tie, the earlier entry is kept.
            float old_time = float.MaxValue;
            for (int i = 0; i < m_object_list.size; i++)
            {
                if (m_object_list[i].m_last_use_time < old_time)
                {
                    old_index = i;
                    old_time = m_object_list[i].m_last_use_time;
                }
            }
            T old_object = m_object_list[old_index].m_pool_object;
            K Key = default(K);
            bool has_key = false;
            Dictionary<K, T>.Enumerator obj_hash_enumerator = m_obj_hash.GetEnumerator();
            // The scan keeps going after a match, so the last key mapped to the old object is the
            // one removed; an object replaced by a re-add of its key has none, and no key is removed.
            while (obj_hash_enumerator.MoveNext())
            {
                Dictionary<K, T>.Enumerator cur_enumerator = obj_hash_enumerator;
                if (cur_enumerator.Current.Value.Equals(old_object))
                {
                    Key = cur_enumerator.Current.Key;
                    has_key = true;
                }
            }
            if (has_key)
            {
                m_obj_hash.Remove(Key);
            }
            m_object_list.RemoveAt(old_index);
			HandleRemove.Invoke(old_object);
        }
        ObjectStruct obj_struct = new ObjectStruct();
        obj_struct.m_pool_object = cur_object;
        obj_struct.m_last_use_time = Time.realtimeSinceStartup;
        m_object_list.Add(obj_struct);
        // Re-adding a key replaces its mapping, but the previous object's list entry stays and
        // still counts toward the size.
        if (m_obj_hash.ContainsKey(cur_key))
        {
            m_obj_hash.Remove(cur_key);
        }
        m_obj_hash.Add(cur_key, cur_object);
    }
}
