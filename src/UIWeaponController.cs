/*
 * Shows a weapon model that spins about its local up axis until it is dragged, and while a drag is
 * active it turns around its local z axis by the pointer's horizontal movement. While enabled, it
 * answers the GetUIWeapon event and rescales itself whenever the weapon-UI refresh event fires.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIWeaponController : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler
    {

    private Vector2 m_lastpoint;
    private Vector3 m_rotation;

    private GameObject m_gameobject;
    void Awake()
    {
        m_rotation = Vector3.zero;        
        m_gameobject = gameObject;
        transform.localPosition = new Vector3(-12f, transform.localPosition.y, transform.localPosition.z);
        SetUiWeaponScale();
    }
    void Update()
    {
        // Spins by 1 × Time.deltaTime each frame; a drag stops the spin and OnEndDrag restarts it.
        if (m_isAutoRotate)
            transform.RotateAroundLocal(Vector3.up * 90, 1f * Time.deltaTime);
    }

    void OnEnable()
    {
        vp_GlobalEventReturn<GameObject>.Register("GetUIWeapon", GetUIWeapon);
        vp_GlobalEvent.Register(EventName.WEAPONUIREFRESH, SetUiWeaponScale);
    }
    void OnDisable()
    {
        vp_GlobalEventReturn<GameObject>.Unregister("GetUIWeapon", GetUIWeapon);
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, SetUiWeaponScale);
    }
    private bool m_isAutoRotate = true;
    public void OnBeginDrag(PointerEventData eventData)
    {
        m_lastpoint = eventData.position;
        m_isAutoRotate = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_isAutoRotate = false;
        // Dragging from x=300 to x=280 turns the model by +20 degrees around z.
        m_rotation.z = m_lastpoint.x - eventData.position.x;
        transform.Rotate(m_rotation);
        m_lastpoint.x = eventData.position.x;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_isAutoRotate = true;
    }

    GameObject GetUIWeapon()
    {
        return m_gameobject;
    }

    public void SetUiWeaponScale()
    {
        
        // Indices map to scale 0.9, 0.8, 0.6 or 0.7; an index not listed, such as 9, keeps the
        // previous scale.
        switch (WeaponDataManager.instance.m_currentDataIndex)
        {
            case 0:
                transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                break;
            case 1:
            case 2:
                transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                break;
            case 3:
                transform.localScale = new Vector3(0.9f,0.9f,0.9f);
                break;
            case 4:
                transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                break;
            case 5:
                transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                break;
            case 6:
            case 7:
            case 8:
                transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                break;
            case 17:
                transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                break;
        }
    }
    
}
