using UnityEngine;

/// <summary>
/// 一次命中: 被打中的部位(碰撞体或受击点)和命中点. 部位上的 HitPoint/BodyPoint 决定打中的部位.
/// </summary>
public class Hit
{
    public Component hit;
    public Vector3 hit_pos;

    public Hit(Component _hit, Vector3 _pos)
    {
        hit = _hit;
        hit_pos = _pos;
    }
}
