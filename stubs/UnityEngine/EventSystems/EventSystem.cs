// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine): the current event system and its selected object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        private static readonly List<EventSystem> s_Disabled = new List<EventSystem>();

        private GameObject m_Selected;

        // A tap reaches the UI through an enabled event system: none arrives while the scene's one is disabled.
        internal static bool TapsBlocked
        {
            get
            {
                s_Disabled.RemoveAll(s => s == null);
                return current == null && s_Disabled.Count > 0;
            }
        }

        // The first enabled event system.
        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => s == null);
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
        }

        public GameObject currentSelectedGameObject { get { return m_Selected; } }

        public void SetSelectedGameObject(GameObject selected) { m_Selected = selected; }

        private void OnEnable()
        {
            if (!s_Systems.Contains(this))
            {
                s_Systems.Add(this);
            }
            s_Disabled.Remove(this);
        }

        private void OnDisable()
        {
            s_Systems.Remove(this);
            s_Disabled.Add(this);
        }
    }
}
