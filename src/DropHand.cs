/*
 * On a collision with an object on the Police layer, requests a camera shake at this object's
 * position. Collisions on other layers do nothing.
 */
using UnityEngine;

/// <summary>
/// 怪物胳膊碰到玩家时给玩家一个弹力(摇晃镜头).
/// </summary>
public class DropHand : MonoBehaviour
{
    void OnCollisionEnter(Collision _collision)
    {
        if (_collision.gameObject.layer == Layers.Police)
        {
            vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 1, transform.position);
        }
    }
}
