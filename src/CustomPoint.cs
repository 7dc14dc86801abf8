/*
 * Keeps at most one instance of a prefab attached under this point.
 */
using UnityEngine;

public class CustomPoint : MonoBehaviour
{
    private UnityEngine.GameObject m_Prefab;
    private UnityEngine.GameObject m_Child;

    public GameObject Attach(GameObject prefab)
    {
        // Only a different prefab replaces the child; passing the same prefab again returns the
        // existing instance, and passing null removes it.
        if (m_Prefab != prefab)
        {
            m_Prefab = prefab;

            if (m_Child != null)
            {
                Destroy(m_Child);
            }

            if (m_Prefab != null)
            {
                Transform t = transform;
                m_Child = GameObject.Instantiate(m_Prefab, t.position, t.rotation) as GameObject;
                Transform childTransform = m_Child.transform;
                childTransform.parent = t;
                // The local reset puts the instance exactly on the point, with the point's
                // rotation and unit scale.
                childTransform.localPosition = Vector3.zero;
                childTransform.localRotation = Quaternion.identity;
                childTransform.localScale = Vector3.one;
            }
        }

        return m_Child;
    }
}
