// The maker's library (MTProtocol): CMap and MapPlace, the 100 places of the level map, kept in PlayerPrefs.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace MTProtocol
{
    public class MapPlace
    {
        public enum State
        {
            INVALID = 0,    // locked
            PASSED = 1,
            VALID = 2,      // the current place
            HAS_PLAY = 3,
            MAX = 4,        // newly opened
        }

        public int m_place_id;      // 0-based: level m_place_id + 1
        public int m_status;        // a State value
        public int m_star_num;
        public bool m_never_play = true;
    }

    /// <summary>
    /// All places are kept under one PlayerPrefs key as "status,stars,never_play" entries joined by
    /// ";" in place order. Every call reads them afresh, so the objects handed out are copies that
    /// only SetMapPlace saves.
    /// </summary>
    public class CMap
    {
        private const int PLACE_NUM = 100;
        private const string PREFS_KEY = "map_place";

        public static List<MapPlace> GetMapPlaceInfo()
        {
            List<MapPlace> list = new List<MapPlace>();
            string[] entries = PlayerPrefs.GetString(PREFS_KEY, string.Empty).Split(';');
            for (int i = 0; i < PLACE_NUM; i++)
            {
                MapPlace place = new MapPlace();
                place.m_place_id = i;
                place.m_status = (i == 0) ? (int)MapPlace.State.VALID : (int)MapPlace.State.INVALID;

                string[] values = (i < entries.Length) ? entries[i].Split(',') : new string[0];
                int status, star, never;
                if (values.Length == 3 && int.TryParse(values[0], out status)
                    && int.TryParse(values[1], out star) && int.TryParse(values[2], out never))
                {
                    place.m_status = status;
                    place.m_star_num = star;
                    place.m_never_play = (never != 0);
                }
                list.Add(place);
            }
            return list;
        }

        // The place at index (0-based).
        public static MapPlace GetMapPlace(int index)
        {
            return GetMapPlaceInfo()[index];
        }

        // Saves the place under its m_place_id. A place saved as shown new (MAX) or with stars
        // counts as played from then on.
        public static void SetMapPlace(MapPlace place)
        {
            List<MapPlace> list = GetMapPlaceInfo();
            MapPlace saved = list[place.m_place_id];
            saved.m_status = place.m_status;
            saved.m_star_num = place.m_star_num;
            saved.m_never_play = place.m_never_play
                && place.m_status != (int)MapPlace.State.MAX && place.m_star_num == 0;

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(';');
                }
                sb.Append(list[i].m_status).Append(',').Append(list[i].m_star_num).Append(',')
                    .Append(list[i].m_never_play ? 1 : 0);
            }
            PlayerPrefs.SetString(PREFS_KEY, sb.ToString());
        }
    }
}
