/*
 * Pickup that removes itself when a Police-layer or Partner-layer object reaches it, found by a
 * 0.5-unit sphere check each physics step or by Police-layer trigger and collision contacts. On
 * pickup it broadcasts destroy and create events so SceneItemManager can credit the item and
 * schedule the next one. SCENEITEMDESTROY_PVE1 also destroys it.
 */
using LogSystem;
using UnityEngine;
using Logger = LogSystem.Logger;

public class SceneItem : MonoBehaviour
{
    /// <summary>
    /// Set on pickup so later physics steps skip the check, since Destroy only takes effect at the
    /// end of the frame.
    /// </summary>
    private bool isEnter = false;

    void Awake()
    {
        vp_GlobalEvent.Register(EventName.SCENEITEMDESTROY_PVE1, DestroyItem);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.SCENEITEMDESTROY_PVE1, DestroyItem);
    }

    void DestroyItem()
    {
        GameObject.Destroy(this.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Layers.Police)
        {
            Logger.Log("Trigger");
            // These events are sent by name string, not through the EventName constants used in
            // FixedUpdate.
            vp_GlobalEvent.Send("SceneItemDestroy");
            vp_GlobalEvent.Send("SceneItemCreate");
            GameObject.Destroy(this.gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.layer == Layers.Police)
        {
            Logger.Log("Collision");
            vp_GlobalEvent.Send("SceneItemDestroy");
            vp_GlobalEvent.Send("SceneItemCreate");
            GameObject.Destroy(this.gameObject);
        }
    }

    void FixedUpdate()
    {
        if (!isEnter)
        {
            Ray ray = new Ray(transform.position, transform.forward);
            // PVE mode searches the PveRole mask; other modes search only the Police layer.
            int layerMask = GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve ? Layers.Mask.PveRole : 1 << Layers.Police;
            Collider[] terrainHits = Physics.OverlapSphere(ray.origin, 0.5f, layerMask);

            foreach (Collider traget in terrainHits)
            {
                if (traget.gameObject.layer == Layers.Police)
                {
                    // A Police collider touching the sphere also needs its transform position
                    // within 1 unit; a farther one only logs a warning.
                    if (DistanceUtility.DistanceIsLess(ray.origin, traget.gameObject.transform.position, 1f))
                    {
                        isEnter = true;
                        // Destroy is sent before create so SceneItemManager clears its current
                        // item before it checks for one.
                        vp_GlobalEvent.Send(EventName.SCENEITEMDESTROY);
                        vp_GlobalEvent.Send(EventName.SCENEITEMCREATE);
                        Destroy(this.gameObject);
                        break;
                    }
                    else
                    {
                        Debugger.LogWarning("Distance is to large");
                    }
                }
                else if(traget.gameObject.layer == Layers.Partner)
                {
                    EnemyModel model = traget.gameObject.transform.GetComponentInParent<EnemyModel>();
                    isEnter = true;
                    vp_GlobalEvent<EnemyModel>.Send(EventName.SCENEITEMDESTROYPARTNER, model);
                    vp_GlobalEvent.Send(EventName.SCENEITEMCREATE);
                    Destroy(this.gameObject);
                    break;
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
