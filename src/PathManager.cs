/*
 * Collects every scene object whose name contains blindage_ into the m_WayPointsTr waypoints at
 * Start and serves their positions to the behavior tasks. In the editor, OnDrawGizmos rebuilds the
 * list on each draw. It marks the ends with cubes and the inner points with spheres, then draws a
 * Catmull-Rom curve through them.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathManager : MonoBehaviour
{
    /// <summary>
    /// Cleared before every refill, so repeated gizmo passes don't pile up entries.
    /// </summary>
    private List<GameObject> m_targetObj = new List<GameObject>();
    public Transform[] m_WayPointsTr;
    public Vector3[] m_WayPointVct;
    public Color m_ColorLine = new Color (1, 0, 1, 0.5f);
    public Color m_ColorPoint = new Color (1, 0.5f, 0.5f, 0.5f);
    public Vector3 m_ObjSize = new Vector3(0.7f, 0.7f, 0.7f);
    public float m_Radius = 0.4f;
    public int m_EnemyType = 0;

    private void Awake()
    {
        
    }

    void OnDestroy()
    {
        
    }

    void Start()
    {
        InitAllPoints();
    }

    public Vector3 GetlastPoint()
    {
        return m_WayPointsTr[m_WayPointsTr.Length-1].position;
    }

    public Vector3 GetMovePoint(int _index)
    {
        // Indices at or beyond Length-1 give the last waypoint; for example, with 4 points, index
        // 2 gives point 2, while 3 or 7 give point 3.
        if (_index < m_WayPointsTr.Length - 1) {
            return m_WayPointsTr[_index].position;
        }
        return m_WayPointsTr [m_WayPointsTr.Length - 1].position;
    }

    // 初始化所有要攻击的点
    private void InitAllPoints()
    {
        GetObjectByContainStr("blindage_");
        m_WayPointsTr = new Transform[m_targetObj.Count];
        for (int i = 0; i < m_targetObj.Count; i++)
        {
            m_WayPointsTr[i]=m_targetObj[i].transform;
        }
    }

    // 获取所有要攻击到的物体
    private void GetObjectByContainStr(string _str)
    {
        m_targetObj.Clear ();
        Object[] tempAllObjs = FindObjectsOfType(typeof(GameObject));
        for (int i=0;i<tempAllObjs.Length;i++)
        {
            if (tempAllObjs [i].name.Contains (_str.ToString ())) {
                m_targetObj.Add ((GameObject)tempAllObjs [i]);
            }
        }     
    }

    void OnDrawGizmos()
    {
        // Rebuilt on every gizmo pass, so the drawn path follows objects moved or renamed in the
        // editor.
        InitAllPoints();
        m_WayPointVct = GetPathPoints();
        if (m_WayPointVct == null || m_WayPointVct.Length <= 0)
            return;

        Gizmos.color = m_ColorLine;
        Gizmos.DrawWireCube(m_WayPointVct[0], m_ObjSize);
        Gizmos.DrawWireCube(m_WayPointVct[m_WayPointVct.Length - 1], m_ObjSize);

        Gizmos.color = m_ColorPoint;
        for (int i = 1; i < m_WayPointVct.Length - 1; i++)
            Gizmos.DrawWireSphere(m_WayPointVct[i], m_Radius);

        // A single point gets only its cube, because DrawStraight's loop does not run when the
        // length is 1.
        if (m_WayPointVct.Length >= 2)
            DrawCurved(m_WayPointVct);
        else
            DrawStraight(m_WayPointVct);
    }

    public static void DrawStraight(Vector3[] waypoints)
    {
        for (int i = 0; i < waypoints.Length - 1; i++)
            Gizmos.DrawLine(waypoints[i], waypoints[i + 1]);
    }

    public static void DrawCurved(Vector3[] waypoints)
    {
        // Pads the control points: slot 0 copies waypoints[1] and the last slot repeats the final
        // waypoint, so the spline starts exactly at the first waypoint and ends at the last.
        var points = new Vector3[waypoints.Length + 2]; 
        waypoints.CopyTo(points, 1);
        points[0] = waypoints[1];
        points[points.Length - 1] = points[points.Length - 2];

        // Takes 10 samples per padded point; for example, 3 waypoints give 5 padded points, 50
        // segments and 51 samples.
        var num = points.Length * 10;
        var vectors = new Vector3[num + 1];
        for (int i = 0; i <= num; i++)
        {
            var t = (float)i / (float)num;
            var position = GetPoint(points, t);
            vectors[i] = position;
        }

        var label = vectors[0];
        for (int i = 1; i < vectors.Length; i++)
        {
            var vector = vectors[i];
            Gizmos.DrawLine(vector, label);
            label = vector;
        }
    }

    public static Vector3 GetPoint(Vector3[] gizmoPoints, float t)
    {
        // There are Length-3 segments. Scaling t picks one, clamped to the last. For example, with
        // 5 padded points, t=1 picks segment 1 with local t=1, the final waypoint, and t=0.3 picks
        // segment 0 with local t=0.6.
        int tmpLen = gizmoPoints.Length - 3;
        int offset = (int) Mathf.Floor(t * tmpLen);
        int num = tmpLen - 1;
        if (num > offset)
            num = offset;
        t = (t * tmpLen) - num;

        var vector = gizmoPoints[num];
        var vector2 = gizmoPoints[num + 1];
        var vector3 = gizmoPoints[num + 2];
        var vector4 = gizmoPoints[num + 3];

        // Uniform Catmull-Rom form: it returns vector2 at t=0 and vector3 at t=1.
        return 0.5f * ((-vector + (3 * vector2) - (3 * vector3) + vector4) * (t * t * t) + ((2 * vector) - (5 * vector2) + (4 * vector3) - vector4) * (t * t) + (-vector + vector3) * t + (2 * vector2));
    }

    /// <summary>
    /// Sums straight-line distances, not the curve; for example, (0,0,0), (3,4,0) and (3,4,2) give
    /// 5+2=7.
    /// </summary>
    public static float GetPathLength(Vector3[] waypoints)
    {
        var length = 0f;
        for (int i = 0; i < waypoints.Length - 1; i++)
            length += Vector3.Distance(waypoints[i], waypoints[i + 1]);

        return length;
    }

    /// <summary>
    /// Returns null rather than an empty array when there are no waypoints, and OnDrawGizmos checks
    /// for that.
    /// </summary>
    public virtual Vector3[] GetPathPoints()
    {
        if (m_WayPointsTr != null && m_WayPointsTr.Length > 0)
        {
            Vector3[] vector = new Vector3[this.m_WayPointsTr.Length];
            for (int i = 0; i < this.m_WayPointsTr.Length; ++i)
            {
                vector[i] = this.m_WayPointsTr[i].position;
            }
            return vector;
        }
        return null;
    }
}
