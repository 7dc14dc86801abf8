// Stand-in for UnityEngine.UI.InputField (Unity uGUI): holds the typed text and shows it in its child "Text".
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        private string m_Text = "";
        private Text m_TextComponent;

        // Unity's default input field shows its text in the child named "Text".
        public Text textComponent
        {
            get
            {
                if (m_TextComponent == null)
                {
                    Transform child = transform.Find("Text");
                    m_TextComponent = child != null ? child.GetComponent<Text>() : null;
                }
                return m_TextComponent;
            }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                if (textComponent != null)
                {
                    textComponent.text = m_Text;
                }
            }
        }
    }
}
