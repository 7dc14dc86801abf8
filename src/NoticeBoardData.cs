/*
 * Lazily created singleton holding the parsed notice records and the transforms of the notice
 * boards created so far. AddNoticeData replaces NoticeList from a JSON node and sorts it by order.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 提供关于游戏公告的数据结构
/// </summary>
public class NoticeBoardData
{
    public class NoticeData
    {
        public int model;
        public string pic;
        public int order;
        public string content;
    }
    public List<NoticeData> NoticeList = new List<NoticeData>();
    public List<Transform> NoticeBoardList = new List<Transform>();

    private static NoticeBoardData m_instance;
    private static readonly object lockHelper = new object();
    public static NoticeBoardData Instance
    {
        get
        {
            // Double-checked locking: the outer test avoids taking the lock after creation, and
            // the inner test stops two threads from each creating an instance.
            if (m_instance == null)
            {
                lock (lockHelper)
                {
                    if (m_instance == null)
                    {
                        m_instance = new NoticeBoardData();
                    }
                }
            }
            return m_instance;
        }
    }

    public void AddNoticeData(SimpleJSON.JSONNode Node)
    {
        // Clearing first makes each call replace the list instead of appending to it.
        NoticeList.Clear();
        for (int i = 0; i < Node["data"].Count; i++)
        {
            NoticeData _data = new NoticeData();
            _data.model = Node["data"][i]["model"].AsInt;
            // The JSON keys used are "model_picture" for the picture and "contant" for the
            // content, spelled as they stand here.
            _data.pic = (string)Node["data"][i]["model_picture"];
            _data.order = Node["data"][i]["order"].AsInt;
            _data.content = (string)Node["data"][i]["contant"];
            NoticeList.Add(_data);
        }
        //排序，数字越小越先弹出
        NoticeList.Sort((left, right) => { return left.order.CompareTo(right.order); });
    }
}
