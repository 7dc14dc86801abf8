using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drone screen's drag area: passes drag events to the UIDroneController that GET_UI_DRONE returns.
/// </summary>
public class DrogDroneController : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    private UIDroneController m_UIDroneController;

    void Start()
    {
        GameObject ui = vp_GlobalEventReturn<GameObject>.Send(EventName.GET_UI_DRONE);
        if (ui != null)
        {
            m_UIDroneController = ui.GetComponent<UIDroneController>();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_UIDroneController.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_UIDroneController.OnDrag(eventData);
    }
}
