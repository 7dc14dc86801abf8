/*
 * Fills a weapon description popup with Unity rich text built from wpnConfig and, when the weapon
 * has a skill, from SkillConfig. RefreshDes sets plain text instead, and the close button destroys
 * the popup's parent object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UIWeaponDesBoard : MonoBehaviour
{
	private Button closeBtn;
	private Text desTxt;
	private StringBuilder builder;

    void Awake()
	{
		builder = new StringBuilder ();
		closeBtn = transform.Find ("PanelBg/shopSuccess/CloseButton").GetComponent<Button>();
        desTxt   = transform.Find("PanelBg/shopSuccess/buySuccessText").GetComponent<Text>();

        // DestroyImmediate removes the parent at once, inside the click, rather than at the end of
        // the frame.
        closeBtn.onClick.AddListener(()=>{
			GameObject.DestroyImmediate(transform.parent.gameObject);
		});
	}

	public void Refresh(string dataID)
	{
		int highestStar = wpnConfig.Instance().getIntById(dataID, "highest_star");
		string wpnName = wpnConfig.Instance().getById(dataID, "wpn_name");
		string wpnDes = wpnConfig.Instance().getById(dataID, "wpn_introduce");


		// Produces the star count in orange, two spaces and the name, then the description in grey
		// on the next line.
		builder.Append ("<color=#FFA300>");
		builder.Append (highestStar.ToString ());
		builder.Append ("星品质</color>");
		builder.Append ("  ");
		builder.Append (wpnName);
		builder.Append ("\n<color=#AFAFAF>");
		builder.Append (wpnDes);
		builder.Append ("</color>");

		int skillId = wpnConfig.Instance ().getIntById (dataID, "skill_ID");
		// A skill ID of 0 or less adds no skill section.
		if (skillId > 0) {
			string skillDes = SkillConfig.Instance ().getById (skillId.ToString(), "skill_describe");
			string skillName = SkillConfig.Instance ().getById (skillId.ToString(), "skill_name");
			builder.Append ("\n\n<color=#FFA300>技能</color>  ");
			builder.Append (skillName);
			builder.Append ("\n<color=#AFAFAF>");
			builder.Append (skillDes);
			builder.Append ("</color>");
		}

		desTxt.text = builder.ToString ();

	}

    public void RefreshDes(string des)
    {
        desTxt.text = des;
    }
}
