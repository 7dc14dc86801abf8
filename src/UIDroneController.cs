/*
 * Lets the player spin a UI drone model around its Y axis by dragging horizontally, and returns
 * its GameObject to anyone raising GET_UI_DRONE while it exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDroneController : MonoBehaviour
{
    #region private
    private Vector2 m_lastpoint;
    private Vector3 m_rotation;
    private GameObject m_gameobject;
    #endregion

    #region override
    private void Awake()
    {
        m_rotation = Vector3.zero;
        m_gameobject = gameObject;
        vp_GlobalEventReturn<GameObject>.Register(EventName.GET_UI_DRONE, GetUIDrone);
    }

    private void OnDestroy()
    {
        vp_GlobalEventReturn<GameObject>.Unregister(EventName.GET_UI_DRONE, GetUIDrone);
    }
    #endregion

    #region public func
    public void OnBeginDrag(PointerEventData eventData)
    {
        m_lastpoint = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The turn is the horizontal pixel distance since the last drag event, in degrees: moving
        // from x 300 to 280 turns by 20. Only y is ever set, so x and z stay zero.
        m_rotation.y = m_lastpoint.x - eventData.position.x;
        transform.Rotate(m_rotation);
        m_lastpoint.x = eventData.position.x;
    }
    #endregion

    #region protected func
    #endregion

    #region event callback
    #endregion

    #region private func
    private GameObject GetUIDrone()
    {
        return m_gameobject;
    }
    #endregion
}
