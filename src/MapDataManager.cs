/*
 * Builds one MapData per level_title row on the first Instance access and keeps them for the rest
 * of the run. Each row's level_pos cell becomes a list of button positions. Entries are keyed in
 * allMap by row index, which is the chapter page.
 */
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 冒险地图每一章（页，从 0 起）的图片、标题和关卡按钮位置，取自 level_title 表第 i 行：
/// map_title_image、map_image、level_name、level_pos（"x_y|x_y|…"）。
/// </summary>
public class MapDataManager
{
    public class MapData
    {
        public string map_title_image;
        public string map_image;
        public string chapter_title;
        public List<Vector3> level_Pos = new List<Vector3>();
    }

    private static MapDataManager m_instance;
    public static MapDataManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new MapDataManager();
                // Loaded inside the null check, so the table is read only once.
                m_instance.Load();
            }
            return m_instance;
        }
    }

    public Dictionary<ObscuredInt, MapData> allMap = new Dictionary<ObscuredInt, MapData>();

    private void Load()
    {
        CSVReader table = level_title.Instance();
        for (int i = 0; i < table.num(); i++)
        {
            MapData data = new MapData();
            data.map_title_image = table.get(i, "map_title_image");
            data.map_image = table.get(i, "map_image");
            data.chapter_title = table.get(i, "level_name");
            // "120_340|200_80" yields (120,340,0) and (200,80,0); entries without two numbers are
            // skipped, so later positions move up in the list.
            foreach (string pos in table.get(i, "level_pos").Split('|'))
            {
                string[] xy = pos.Split('_');
                float x, y;
                // Invariant culture keeps the decimal point independent of the device locale.
                if (xy.Length >= 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                {
                    data.level_Pos.Add(new Vector3(x, y, 0f));
                }
            }
            allMap.Add(i, data);
        }
    }
}
