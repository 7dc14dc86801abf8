/*
 * Forwards drag and drop events from this UI surface to the UIPlayerController found on the object
 * returned by the GetUIPlayer query. The reference is refreshed on enable and on every SWITCH_ROLE
 * event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DrogController : MonoBehaviour, IEventSystemHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
{

    private UIPlayerController m_UIPlayerController;

    void Awake()
    {
        vp_GlobalEvent.Register(EventName.SWITCH_ROLE, SwitchObj);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.SWITCH_ROLE, SwitchObj);
    }

    void OnEnable()
    {
        SwitchObj();
    }

    private void SwitchObj()
    {
        // If the query returns null, the previous reference is kept.
        GameObject ui_player = vp_GlobalEventReturn<GameObject>.Send("GetUIPlayer");
        if (ui_player != null)
        {
            m_UIPlayerController = ui_player.GetComponent<UIPlayerController>();
        }
    }

    /// <summary>
    /// Each handler relies on SwitchObj having found a controller.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        m_UIPlayerController.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_UIPlayerController.OnDrag(eventData);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_UIPlayerController.OnEndDrag(eventData);
    }

    public void OnDrop(PointerEventData eventData)
    {
        m_UIPlayerController.OnDrop(eventData);
    }
}
