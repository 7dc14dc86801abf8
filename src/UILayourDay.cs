/*
 * Serves as a panel of shortcuts with four grid entries. Each entry has a Button and a Select
 * child that lead to the same target: PvP, the weapon shop, the turn canvas or the diamond shop.
 * Each handler opens its target and then hides this panel, except a locked PvP, which only shows a
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILayourDay : MonoBehaviour
{
    private Button btnGotoPvP;
    private Button btnGotoPvP_Down;
    private Button btnGotoShopGun;
    private Button btnGotoShopGun_Down;
    private Button btnGotoTurn;
    private Button btnGotoTurn_Down;
    private Button btnGotoShopDimaond;
    private Button btnGotoShopDimaond_Down;
    private GameObject btnGotoShopDiamondGo;


    private void Awake()
    {

        btnGotoPvP = transform.Find("Root/Background/ScrollRect/Grid/GotoPvP/Button").GetComponent<Button>();
        btnGotoShopGun = transform.Find("Root/Background/ScrollRect/Grid/GotoShopGun/Button").GetComponent<Button>();
        btnGotoTurn = transform.Find("Root/Background/ScrollRect/Grid/GotoTurn/Button").GetComponent<Button>();
        btnGotoShopDimaond = transform.Find("Root/Background/ScrollRect/Grid/GotoShopDiamond/Button").GetComponent<Button>();

        btnGotoPvP_Down = transform.Find("Root/Background/ScrollRect/Grid/GotoPvP/Select").GetComponent<Button>();
        btnGotoShopGun_Down = transform.Find("Root/Background/ScrollRect/Grid/GotoShopGun/Select").GetComponent<Button>();
        btnGotoTurn_Down = transform.Find("Root/Background/ScrollRect/Grid/GotoTurn/Select").GetComponent<Button>();
        btnGotoShopDimaond_Down = transform.Find("Root/Background/ScrollRect/Grid/GotoShopDiamond/Select").GetComponent<Button>();

        btnGotoShopDiamondGo = transform.Find("Root/Background/ScrollRect/Grid/GotoShopDiamond").gameObject;


        // Listeners are added once in Awake and never removed, so they last as long as the object;
        // the Button and Select of an entry share one handler.
        btnGotoPvP.onClick.AddListener(GotoPvP);
        btnGotoPvP_Down.onClick.AddListener(GotoPvP);
        btnGotoShopGun.onClick.AddListener(GotoShopGun);
        btnGotoShopGun_Down.onClick.AddListener(GotoShopGun);
        btnGotoTurn.onClick.AddListener(GotoTurn);
        btnGotoTurn_Down.onClick.AddListener(GotoTurn);
        btnGotoShopDimaond.onClick.AddListener(GotoShopDiamond);
        btnGotoShopDimaond_Down.onClick.AddListener(GotoShopDiamond);
    }

    private void GotoPvP()
    {
        // PvP opens only if level 25 of ModeGroup[1] is unlocked; otherwise a dialog is shown and
        // the panel stays open.
        if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(25))
        {
            MainFunc.GotoPVP(true);
            this.gameObject.SetActive(false);
        }
        else
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "通关第五章解锁", false, 0);
        }
    }

    private void GotoShopGun()
    {
        MainFunc.gotoShop(GameDefine.EN_GoodType.GoodWeapen);
        this.gameObject.SetActive(false);
    }

    private void GotoTurn()
    {
        // The turn canvas is created on first use and cached on MainFunc.TurnCanvas, so later
        // visits reuse the same object and only re-activate it.
        if (MainFunc.TurnCanvas == null)
        {
            MainFunc.TurnCanvas = MainSceneControl.Instance.InstantiateTurn();
        }

        MainFunc.TurnCanvas.SetActive(true);
        this.gameObject.SetActive(false);
    }

    private void GotoShopDiamond()
    {
        MainFunc.gotoShop(GameDefine.EN_GoodType.GoodDiamond);
        this.gameObject.SetActive(false);
    }
}
