/*
 * Forwards drag events to the UIWeaponController on the object returned by the GetUIWeapon query,
 * which is looked up once in Start. Each later re-enable resets that object's rotation to fixed
 * Euler angles.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DrogWeaponController : MonoBehaviour,IEventSystemHandler , IBeginDragHandler,IDragHandler,IEndDragHandler
{

    private UIWeaponController m_UIWeaponController;
    void Awake()
    {

    }

    void OnDestroy()
    {

    }

    void Start()
    {
        GameObject ui = vp_GlobalEventReturn<GameObject>.Send("GetUIWeapon");
        if (ui != null)
        {
            m_UIWeaponController = ui.GetComponent<UIWeaponController>();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_UIWeaponController.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_UIWeaponController.OnDrag(eventData);

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_UIWeaponController.OnEndDrag(eventData);

    }

    void OnEnable()
    {
        // On first enable, OnEnable runs before Start, so the reference is still null and the
        // reset is skipped.
        if (m_UIWeaponController != null)
        {
            m_UIWeaponController.transform.eulerAngles = new Vector3(270, 96, 0);

        }

    }



}
