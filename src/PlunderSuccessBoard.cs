/*
 * Shows one captured item from a RobInfo. Awake finds the image, name text and close button under
 * the PlunderSuccess child. SetUIData fills them and stores an optional callback, and the close
 * button runs that callback before destroying the whole board.
 */
using pvp;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlunderSuccessBoard : MonoBehaviour
{
    private Image itemImage;
    private Button closeButton;
    private Text nameText;

    private Action call;


    private void Awake()
    {
        itemImage = transform.Find("PlunderSuccess/ItemImage").GetComponent<Image>();
        closeButton = transform.Find("PlunderSuccess/CloseButton").GetComponent<Button>();
        nameText = transform.Find("PlunderSuccess/NameText").GetComponent<Text>();
        closeButton.onClick.AddListener(Close);
    }

    private void Close()
    {
        if (call != null)
            call();
        DestroyImmediate(gameObject);
    }

    public void SetUIData(RobInfo info, Action callBack = null)
    {
        call = callBack;
        // The label is the item name, then *, then the count; a count of 3 gives name*3.
        nameText.text = GunDebris.Instance().getById(info.id.ToString(), "name")+"*"+info.num;
        itemImage.sprite = IconManager.Instance.GetSpriteByImgName(GunDebris.Instance().getById(info.id.ToString(), "pic"));
        itemImage.SetNativeSize();
    }
}
