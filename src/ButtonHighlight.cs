/*
 * Shows or hides a button's highlight when a SHOW_BUTTON_HIGHLIGHT event is aimed at this
 * transform. True activates the HighLight child and sets one text color; false hides it and sets
 * another. The listener exists only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonHighlight : MonoBehaviour
{

    private Text m_text;
    private GameObject m_highLight;

    private void Awake()
    {
        m_text = transform.Find("Text").GetComponent<Text>();
        m_highLight = transform.Find("HighLight").gameObject;
    }

    void OnEnable()
    {
        vp_TargetEvent<bool>.Register(transform, EventName.SHOW_BUTTON_HIGHLIGHT, ShowHighlight);
    }

    void OnDisable()
    {
        vp_TargetEvent<bool>.Unregister(transform, EventName.SHOW_BUTTON_HIGHLIGHT, ShowHighlight);
    }

    public void ShowHighlight(bool _show)
    {
        if (_show)
        {
            m_highLight.SetActive(true);
            m_text.color = new Color(224, 236, 250);

        }
        else
        {
            m_highLight.SetActive(false);
            m_text.color = new Color(123, 123, 234);


        }
    }



}
