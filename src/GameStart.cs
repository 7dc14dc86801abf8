/*
 * Initializes the guide system when the scene starts. Init, run outside the editor, compares a CRC
 * computed over classes.dex in the package with the value stored on the spawned Crc prefab, and
 * quits the application one second after a mismatch or any exception, such as a stored value that
 * uint.Parse rejects.
 */
using UnityEngine;

public class GameStart : MonoBehaviour
{
    string str = "crc is";
    // Use this for initialization
    void Start()
    {
        GuideManager.Instance();//初始化引导
    }


    void Init()
    {
        if (Application.isEditor)
        {
            return;
        }
        //创建了crc
        GameObject tmpObj = Instantiate(Resources.Load<GameObject>("common/Crc")) as GameObject;
        tmpObj.name = "CRC";
        tmpObj.transform.SetParent(transform);
        GameCrc tmpCrc = tmpObj.GetComponent<GameCrc>();


        try
        {
            uint crc = MgLib.CheckCrcInAPK(Application.dataPath, "classes.dex");
            // The stored value is read as a decimal number, not hex.
            uint OriCrc = uint.Parse(tmpCrc.m_crcValue, System.Globalization.NumberStyles.Number);
            if (OriCrc == crc)
            {
	            Debug.Log(" 0 1 0 1 0 .");
                str = "crc is: " + crc.ToString("X2") + " equals: " + OriCrc.ToString("X2");
            }
            else
            {
                str = "crc is: " + crc.ToString("X2") + " not equals" + OriCrc.ToString("X2");
                TimerUtil.In(1, DestroySelf);
            }
        }
        catch (System.Exception testException)
        {
            Debug.Log(testException.ToString());
	        TimerUtil.In(1, DestroySelf);
        }
    }


    void DestroySelf()
    {
        Application.Quit();
    }

    void OnGUI()
    {
    }
}
