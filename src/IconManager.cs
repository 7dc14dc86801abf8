/*
 * Loads sprites from Resources/icon by name and caches them by that name, so each image is loaded
 * once. Item icons go through the items table's picture column, and reward boards map object types
 * to fixed board images.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图标管理：按图片名从 Resources/icon/ 读取 Sprite 并缓存；道具图标取 items 表的 items_pic，
/// 奖励格子底图按物品类型取。
/// </summary>
public class IconManager
{
    private static IconManager m_instance;
    public static IconManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new IconManager();
            }
            return m_instance;
        }
    }

    private readonly Dictionary<string, Sprite> m_cache = new Dictionary<string, Sprite>();

    public Sprite GetSpriteByImgName(object imgName)
    {
        // Any object is accepted and turned into its string form; null becomes the empty-string
        // key.
        string name = imgName == null ? string.Empty : imgName.ToString();
        Sprite sprite;
        // A cached null, or a sprite Unity has destroyed, fails this test and is loaded again.
        if (m_cache.TryGetValue(name, out sprite) && sprite != null)
        {
            return sprite;
        }
        sprite = Resources.Load<Sprite>("icon/" + name);
        // Stored even when the load returns null, overwriting the earlier entry.
        m_cache[name] = sprite;
        return sprite;
    }

    /// <summary>
    /// 道具图标（items 表 items_pic 列）。
    /// </summary>
    public Sprite GetSpriteOfItemByItemId(int itemId)
    {
        return GetSpriteByImgName(items.Instance().getById(itemId.ToString(), "items_pic"));
    }

    /// <summary>
    /// 奖励格子的底图：钻石、金币、武器、荣誉各有底图，其余用道具底图。
    /// </summary>
    public Sprite GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType type, int id)
    {
        switch (type)
        {
            case GameDefine.EN_ObjectType.ObjectDiamond:
                return GetSpriteByImgName("board/board_diamond");
            case GameDefine.EN_ObjectType.ObjectGold:
                return GetSpriteByImgName("board/board_gold");
            case GameDefine.EN_ObjectType.ObjectWeapen:
                return GetSpriteByImgName("board/board_weapon");
            case GameDefine.EN_ObjectType.ObjectHonor:
                return GetSpriteByImgName("board/board_honor");
            default:
                // Every type not listed, including items, gets the generic item board.
                return GetSpriteByImgName("board/board_item");
        }
    }
}
