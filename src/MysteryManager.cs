/*
 * Finds the scene's MysteryManager on demand and reports items that need a special zoom animation.
 * Each predicate returns true only for one exact item name.
 */
using UnityEngine;

public class MysteryManager : MonoBehaviour {

    private static MysteryManager instance;
    /// <summary>
    /// The first access searches the scene and caches the result. If no instance exists, it logs an
    /// error and returns null.
    /// </summary>
    public static MysteryManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = (MysteryManager) FindObjectOfType(typeof(MysteryManager));
				if (instance == null) 
				{
					Debug.LogError("MysteryManager Instance Error");
				}
			}
			return instance;
		}
	}

    //特定部分アニメーション要アイテム取得
    public bool isZoom_Door_00(string itemName)
    {
        bool retBool = false;
        if(itemName == "Item_DoorKey_00")
        {
            retBool = true;
        }
        return retBool;
    }

    public bool isZoom_Machine_00_Shine(string itemName)
    {
        bool retBool = false;
        if(itemName == "Item_Mugcup_01")
        {
            retBool = true;
        }
        return retBool;
                                       
    }
}
