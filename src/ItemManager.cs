/*
 * Keeps a five-slot bar of item buttons, saves the sprite in each slot under the PlayerPrefs keys
 * in strItemNum, and shows a zoomed item panel with a caption in the system language. Each slot
 * moves through NO_SELECT, SELECT and ITEM_PANEL. A first tap highlights the slot and exposes its
 * sprite name through getSelectItemName, a second tap opens the panel, and a third closes it.
 * Opening the panel hides whichever of four GameManager-flagged ad views are up and remembers
 * them, and closeItemPanel shows those same views again. setItemList and delItemList add and
 * remove items by sprite name and keep the saved keys in step with the slots.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ItemManager : MonoBehaviour
{

    public GameObject ItemPanel;
    public GameObject itemBackPanel;
    /// <summary>
    /// Every collectable sprite. Items are looked up here by exact sprite name, so a name missing
    /// from this array can never be added or shown.
    /// </summary>
    public Sprite[] ItemSprite;
    /// <summary>
    /// A target panel is shown only when its GameObject name equals the item's sprite name.
    /// </summary>
    public GameObject[] ItemTargetPanel;
    /// <summary>
    /// Index i pairs with StateBtn[i] and strItemNum[i], so at most five buttons are supported. A
    /// slot counts as empty while its Image sprite is null.
    /// </summary>
    public GameObject[] ItemListButton;
    public GameObject GameObj;

    /// <summary>
    /// Resolved from GameObj in Start. visibleItemPanel and closeItemPanel call it, so they must
    /// not run before Start.
    /// </summary>
    private GameManager gameManager;

    private float fadeSpeed = 0.01f;

    public HintManager hintManager;

    public GameObject ItemImagePanel;

    /// <summary>
    /// Set by visibleItemPanel to the target panel it shows and cleared by closeItemPanel.
    /// </summary>
    private GameObject selectItemPanel;

    //設定
    private enum selectBtn
    {
        /// <summary>
        /// Slot indices, so (int)btn03 is 3. noBtn (value 5) means no slot is highlighted.
        /// </summary>
        btn00,
        btn01,
        btn02,
        btn03,
        btn04,
        noBtn
    }

    /// <summary>
    /// Per-slot tap state, advanced by checkBtnItem from NO_SELECT to SELECT to ITEM_PANEL and back
    /// to NO_SELECT.
    /// </summary>
    public enum btnState
    {
        NO_SELECT,
        SELECT,
        ITEM_PANEL,
    }
    /// <summary>
    /// One state per slot, all NO_SELECT by default.
    /// </summary>
    private btnState[] StateBtn = new btnState[5];
    private selectBtn selectBtnNum = selectBtn.noBtn;
    /// <summary>
    /// Maps a slot index to its enum value, so setBtnNum[2] is btn02.
    /// </summary>
    private selectBtn[] setBtnNum = { selectBtn.btn00, selectBtn.btn01, selectBtn.btn02, selectBtn.btn03, selectBtn.btn04, selectBtn.noBtn };

    private bool isFadeIn = false;
    private float alfa = 0f;

    //解除アイテム取得ソース
    private string selectSpriteName = string.Empty;

    public GameObject TextBox;
    public GameObject Text;

    /// <summary>
    /// Set when visibleItemPanel hides ad view 0–3, so that closeItemPanel re-shows only the views
    /// it hid itself.
    /// </summary>
    private bool itemAdfuri0 = false;
    private bool itemAdfuri1 = false;
    private bool itemAdfuri2 = false;
    private bool itemAdfuri3 = false;

    /// <summary>
    /// Save keys for slots 0–4. strItemNum[i] holds the sprite name that sits in slot i.
    /// </summary>
    string[] strItemNum = {"item0", "item1", "item2", "item3", "item4"};
    //スタート
    void Start()
    {
        // Start resolves GameManager, hides every slot button, and then restores the saved items.
        gameManager = GameObj.GetComponent<GameManager>();

        for (int i = 0; i < ItemListButton.Length; i++ )
        {
            ItemListButton[i].SetActive(false);
        }

        for (int i = 0; i < strItemNum.Length; i++)
        {
            if (PlayerPrefs.GetString(strItemNum[i], string.Empty) != string.Empty)
            {
                string getStr = PlayerPrefs.GetString(strItemNum[i]);
                // The key is deleted before setItemList re-saves the item under the key of the
                // slot it lands in, so saved items pack toward slot 0. For example, with all slots
                // empty and only item0 and item2 saved, the second item ends up in slot 1 and is
                // stored as item1, while item2 stays deleted.
                PlayerPrefs.DeleteKey(strItemNum[i]);
                setItemList(getStr);
            }
        }
    }

    void checkBtnItem(int btnNum)
    {
        switch (StateBtn[btnNum])
        {
            case btnState.NO_SELECT:

                // Dims the previously highlighted slot and returns it to NO_SELECT, so only one
                // slot is highlighted at a time.
                if (selectBtnNum != selectBtn.noBtn)
                {
                    StateBtn[(int)selectBtnNum] = btnState.NO_SELECT;
                    ItemListButton[(int)selectBtnNum].GetComponent<Image>().color = new Color(255f, 255f, 255f, 0.4f);
                }
                StateBtn[btnNum] = btnState.SELECT;
                ItemListButton[btnNum].GetComponent<Image>().color = new Color(255f, 255f, 255f, 1f);

                // Kept so that getSelectItemName can report which item is in hand.
                selectSpriteName = ItemListButton[btnNum].GetComponent<Image>().sprite.name;

                selectBtnNum = setBtnNum[btnNum];
                break;
            // On a second tap, closeItemPanel runs first. It resets every slot to NO_SELECT and
            // clears selectSpriteName, so ITEM_PANEL has to be set after it. selectBtnNum still
            // points at this slot.
            case btnState.SELECT:
                closeItemPanel();
                visibleItemPanel(ItemListButton[btnNum].GetComponent<Image>().sprite.name);
                StateBtn[btnNum] = btnState.ITEM_PANEL;
                break;
            // A third tap closes the panel and clears the selection, so the next tap highlights
            // the slot again.
            case btnState.ITEM_PANEL:
                closeItemPanel();
                StateBtn[btnNum] = btnState.NO_SELECT;
                selectBtnNum = selectBtn.noBtn;
                break;
        }
    }

    /// <summary>
    /// Entry points for slots 0–4. Each one forwards its fixed index to checkBtnItem.
    /// </summary>
    public void pushItemBtn00()
    {
        checkBtnItem(0);
    }

    public void pushItemBtn01()
    {
        checkBtnItem(1);
    }

    public void pushItemBtn02()
    {
        checkBtnItem(2);
    }

    public void pushItemBtn03()
    {
        checkBtnItem(3);
    }

    public void pushItemBtn04()
    {
        checkBtnItem(4);
    }

    public void setItemList(string targetStr)
    {
        //回収済みのスプライトをセットする
        for (int i = 0; i < ItemListButton.Length; i++)
        {
            // Only the first empty slot is tried, because the outer break runs whether or not a
            // sprite matched. An unknown name therefore adds nothing, and a bar with no null
            // sprite ignores the call.
            if (ItemListButton[i].GetComponent<Image>().sprite == null)
            {
                for (int j = 0; j < ItemSprite.Length; j++)
                {
                    if (ItemSprite[j].name == targetStr)
                    {
                        Resources.UnloadUnusedAssets();
                        // A new item starts unselected and dimmed to alpha 0.4.
                        StateBtn[i] = btnState.NO_SELECT;
                        ItemListButton[i].SetActive(true);
                        ItemListButton[i].GetComponent<Image>().sprite = ItemSprite[j];
                        ItemListButton[i].GetComponent<Image>().color = new Color(255f, 255f, 255f, 0.4f);

                        // Saved and flushed at once so the slot survives a restart. Start reads
                        // these keys back.
                        PlayerPrefs.SetString(strItemNum[i], targetStr);
                        PlayerPrefs.Save();
                        break;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Opens the zoom view for a sprite name. It shows the panel and backdrop, sets the image,
    /// suspends any flagged ad views, and then shows the matching target panel and caption.
    /// </summary>
    public void visibleItemPanel(string targetStr)
    {
        ItemPanel.SetActive(true);
        itemBackPanel.SetActive(true);
        // getSprite returns null for an unknown name, which leaves the image blank.
        ItemImagePanel.GetComponent<Image>().sprite = getSprite(targetStr);

        // For each of the four GameManager flags that is set, the flag is cleared and remembered
        // in itemAdfuriN, and the view is hidden. On non-Japanese systems this goes through
        // gameManager.hideNative; on Japanese ones it goes through AdfurikunUtility with the
        // matching getAd handle. closeItemPanel mirrors this branch by branch.
        if (gameManager.getNowAdfuri00() == true)
        {
            itemAdfuri0 = true;
            gameManager.setNowAdfuri00(false);
            if (Application.systemLanguage != SystemLanguage.Japanese) {
                gameManager.hideNative();
            } else {
                AdfurikunUtility.instance.hideCustomSizeAd (gameManager.getAd0 ());
            }
        }
        if (gameManager.getNowAdfuri01() == true)
        {
            itemAdfuri1 = true;
            gameManager.setNowAdfuri01(false);
            if (Application.systemLanguage != SystemLanguage.Japanese) {
                gameManager.hideNative();
            } else {
                AdfurikunUtility.instance.hideCustomSizeAd (gameManager.getAd1 ());
            }
        }
        if (gameManager.getNowAdfuri2() == true)
        {
            itemAdfuri2 = true;
            gameManager.setNowAdfuri2(false);
            if (Application.systemLanguage != SystemLanguage.Japanese) {
                gameManager.hideNative();
            } else {
                AdfurikunUtility.instance.hideCustomSizeAd (gameManager.getAd2 ());
            }
        }
        if (gameManager.getNowAdfuri3() == true)
        {
            itemAdfuri3 = true;
            gameManager.setNowAdfuri3(false);
            if (Application.systemLanguage != SystemLanguage.Japanese) {
                gameManager.hideNative();
            } else {
                AdfurikunUtility.instance.hideCustomSizeAd (gameManager.getAd3 ());
            }
        }

        // Only the first panel whose name equals the sprite name is shown. If none matches, no
        // target panel, text box or caption appears.
        for (int i = 0; i < ItemTargetPanel.Length; i++) {
            if (ItemTargetPanel[i].name == targetStr) {
                ItemTargetPanel[i].SetActive(true);

                selectItemPanel = ItemTargetPanel[i];

                TextBox.SetActive(true);
                // A sprite name not listed in the switch leaves the text unchanged, and that text
                // is empty after a closeItemPanel.
                if (Application.systemLanguage == SystemLanguage.Japanese) {
                    switch (targetStr) {
                        case "Item_Balloon_00":
                            Text.GetComponent<Text> ().text = "風船だ。";
                            break;
                        case "Item_BambooGrass00_00":
                            Text.GetComponent<Text> ().text = "笹だ。";
                            break;
                        case "Item_BambooGrass01_00":
                            Text.GetComponent<Text> ().text = "笹だ。";
                            break;
                        case "Item_Battery_00":
                            Text.GetComponent<Text> ().text = "電池だ。";
                            break;
                        case "Item_BlueKey_00":
                            Text.GetComponent<Text> ().text = "青い鍵だ。";
                            break;
                        case "Item_Coin00_00":
                            Text.GetComponent<Text> ().text = "コインだ。";
                            break;
                        case "Item_Coin01_00":
                            Text.GetComponent<Text> ().text = "コインだ。";
                            break;
                        case "Item_Crayon_00":
                            Text.GetComponent<Text> ().text = "クレヨンだ。";
                            break;
                        case "Item_Development_00":
                            Text.GetComponent<Text> ().text = "展開図だ。";
                            break;
                        case "Item_Dice_00":
                            Text.GetComponent<Text> ().text = "サイコロだ。";
                            break;
                        case "Item_ExtraItem_00":
                            Text.GetComponent<Text> ().text = "万年筆だ。";
                            break;
                        case "Item_ExtraItem_01":
                            Text.GetComponent<Text> ().text = "万年筆だ。";
                            break;
                        case "Item_ExtraItem_02":
                            Text.GetComponent<Text> ().text = "万年筆だ。";
                            break;
                        case "Item_ExtraItem_03":
                            Text.GetComponent<Text> ().text = "万年筆だ。";
                            break;
                        case "Item_ExtraItem_04":
                            Text.GetComponent<Text> ().text = "万年筆だ。";
                            break;
                        case "Item_Glue_00":
                            Text.GetComponent<Text> ().text = "のりだ。";
                            break;
                        case "Item_GreenKey_00":
                            Text.GetComponent<Text> ().text = "緑の鍵だ。";
                            break;
                        case "Item_LastKey_00":
                            Text.GetComponent<Text> ().text = "どこかの鍵だ。";
                            break;
                        case "Item_Loupe_00":
                            Text.GetComponent<Text> ().text = "ルーペだ。";
                            break;
                        case "Item_Magnet_00":
                            Text.GetComponent<Text> ().text = "磁石だ。";
                            break;
                        case "Item_Paper_00":
                            Text.GetComponent<Text> ().text = "紙だ。";
                            break;
                        case "Item_Photo_00":
                            Text.GetComponent<Text> ().text = "写真だ。";
                            break;
                        case "Item_RedKey_00":
                            Text.GetComponent<Text> ().text = "赤い鍵だ。";
                            break;
                        case "Item_Scissors_00":
                            Text.GetComponent<Text> ().text = "ハサミだ。";
                            break;
                        case "Item_Scissors_01":
                            Text.GetComponent<Text> ().text = "ハサミだ。";
                            break;
                        case "Item_SmallKey_00":
                            Text.GetComponent<Text> ().text = "小さな鍵だ。";
                            break;
                        case "Item_StringMagnet_00":
                            Text.GetComponent<Text> ().text = "糸と磁石つながっている。";
                            break;
                        case "Item_String_00":
                            Text.GetComponent<Text> ().text = "糸だ。";
                            break;
                        case "Item_Sunglasses_00":
                            Text.GetComponent<Text> ().text = "サングラスだ。";
                            break;
                        case "Item_Thumbtack_00":
                            Text.GetComponent<Text> ().text = "画鋲だ。";
                            break;
                        case "Item_YellowKey_00":
                            Text.GetComponent<Text> ().text = "黄色い鍵だ。";
                            break;
                    }
                } else {
                    switch (targetStr) {
                        case "Item_Balloon_00":
                            Text.GetComponent<Text> ().text = "Balloon";
                            break;
                        case "Item_BambooGrass00_00":
                            Text.GetComponent<Text> ().text = "Sasa";
                            break;
                        case "Item_BambooGrass01_00":
                            Text.GetComponent<Text> ().text = "Sasa";
                            break;
                        case "Item_Battery_00":
                            Text.GetComponent<Text> ().text = "Battery";
                            break;
                        case "Item_BlueKey_00":
                            Text.GetComponent<Text> ().text = "Blue key";
                            break;
                        case "Item_Coin00_00":
                            Text.GetComponent<Text> ().text = "Coin";
                            break;
                        case "Item_Coin01_00":
                            Text.GetComponent<Text> ().text = "Coin";
                            break;
                        case "Item_Crayon_00":
                            Text.GetComponent<Text> ().text = "Crayon";
                            break;
                        case "Item_Development_00":
                            Text.GetComponent<Text> ().text = "Development";
                            break;
                        case "Item_Dice_00":
                            Text.GetComponent<Text> ().text = "Dice";
                            break;
                        case "Item_ExtraItem_00":
                            Text.GetComponent<Text> ().text = "Fountain pen";
                            break;
                        case "Item_ExtraItem_01":
                            Text.GetComponent<Text> ().text = "Fountain pen";
                            break;
                        case "Item_ExtraItem_02":
                            Text.GetComponent<Text> ().text = "Fountain pen";
                            break;
                        case "Item_ExtraItem_03":
                            Text.GetComponent<Text> ().text = "Fountain pen";
                            break;
                        case "Item_ExtraItem_04":
                            Text.GetComponent<Text> ().text = "Fountain pen";
                            break;
                        case "Item_Glue_00":
                            Text.GetComponent<Text> ().text = "Glue";
                            break;
                        case "Item_GreenKey_00":
                            Text.GetComponent<Text> ().text = "Green key";
                            break;
                        case "Item_LastKey_00":
                            Text.GetComponent<Text> ().text = "Somewhere the key";
                            break;
                        case "Item_Loupe_00":
                            Text.GetComponent<Text> ().text = "Loupe";
                            break;
                        case "Item_Magnet_00":
                            Text.GetComponent<Text> ().text = "Magnet";
                            break;
                        case "Item_Paper_00":
                            Text.GetComponent<Text> ().text = "Paper";
                            break;
                        case "Item_Photo_00":
                            Text.GetComponent<Text> ().text = "Photo";
                            break;
                        case "Item_RedKey_00":
                            Text.GetComponent<Text> ().text = "Red key";
                            break;
                        case "Item_Scissors_00":
                            Text.GetComponent<Text> ().text = "Sicissors";
                            break;
                        case "Item_Scissors_01":
                            Text.GetComponent<Text> ().text = "Sicissors";
                            break;
                        case "Item_SmallKey_00":
                            Text.GetComponent<Text> ().text = "Small key";
                            break;
                        case "Item_StringMagnet_00":
                            Text.GetComponent<Text> ().text = "String and Magnet";
                            break;
                        case "Item_String_00":
                            Text.GetComponent<Text> ().text = "String";
                            break;
                        case "Item_Sunglasses_00":
                            Text.GetComponent<Text> ().text = "Sunglasses";
                            break;
                        case "Item_Thumbtack_00":
                            Text.GetComponent<Text> ().text = "Thumbtack";
                            break;
                        case "Item_YellowKey_00":
                            Text.GetComponent<Text> ().text = "Yellow key";
                            break;
                    }
                }

                break;
            }
        }
    }


    /// <summary>
    /// Plays the move sound, then closes the panel.
    /// </summary>
    public void pushCloseBtn()
    {
        SoundManager.Instance.PlaymoveAudio();

        closeItemPanel();
    }

    public void closeItemPanel()
    {
        // For each view hidden earlier, this resets its GameManager flag to true and shows it
        // again, using showNative with the view index or AdfurikunUtility. When nothing was
        // hidden, every itemAdfuri flag is false and nothing is re-shown.
        if (itemAdfuri0 == true)
        {
            itemAdfuri0 = false;
            gameManager.setNowAdfuri00(true);
            if (Application.systemLanguage != SystemLanguage.Japanese) {
                gameManager.showNative(0);
            } else {
                AdfurikunUtility.instance.showCustomSizeAd (gameManager.getAd0 ());
            }
        }
        if (itemAdfuri1 == true)
        {
            itemAdfuri1 = false;
            gameManager.setNowAdfuri01(true);
            if (Application.systemLanguage != SystemLanguage.Japanese) {
                gameManager.showNative(1);
            } else {
                AdfurikunUtility.instance.showCustomSizeAd (gameManager.getAd1 ());
            }
        }
        if (itemAdfuri2 == true)
        {
            itemAdfuri2 = false;
            gameManager.setNowAdfuri2(true);
            if (Application.systemLanguage != SystemLanguage.Japanese) {
                gameManager.showNative(2);
            } else {
                AdfurikunUtility.instance.showCustomSizeAd (gameManager.getAd2 ());
            }
        }
        if (itemAdfuri3 == true)
        {
            itemAdfuri3 = false;
            gameManager.setNowAdfuri3(true);
            if (Application.systemLanguage != SystemLanguage.Japanese) {
                gameManager.showNative(3);
            } else {
                AdfurikunUtility.instance.showCustomSizeAd (gameManager.getAd3 ());
            }
        }

        ItemImagePanel.GetComponent<Image>().sprite = null;
        ItemPanel.SetActive(false);
        itemBackPanel.SetActive(false);

        Text.GetComponent<Text>().text = string.Empty;
        TextBox.SetActive(false);

        selectItemPanel = null;

        for (int i = 0; i < ItemTargetPanel.Length; i++)
        {
            ItemTargetPanel[i].SetActive(false);
        }

        // Every slot is reset to NO_SELECT at alpha 0.4, not just the selected one, and
        // selectSpriteName is emptied. selectBtnNum keeps its value.
        for (int i = 0; i < ItemListButton.Length; i++)
        {
            StateBtn[i] = btnState.NO_SELECT;
            ItemListButton[i].GetComponent<Image>().color = new Color(255f, 255f, 255f, 0.4f);
            selectSpriteName = string.Empty;
        }
    }

    /// <summary>
    /// Removes only the first slot whose sprite name matches, so any duplicates stay. The emptied
    /// slot keeps its position, and setItemList fills it again if it is the first null-sprite slot.
    /// </summary>
    public void delItemList(string targetName)
    {
        for (int i = 0; i < ItemListButton.Length; i++)
        {
            // Emptied slots have no sprite, so reading .name without this check would throw.
            if (ItemListButton[i].GetComponent<Image>().sprite != null)
            {
                if (ItemListButton[i].GetComponent<Image>().sprite.name == targetName)
                {
                    ItemListButton[i].SetActive(false);
                    ItemListButton[i].GetComponent<Image>().sprite = null;
                    ItemListButton[i].GetComponent<Image>().color = new Color(255f, 255f, 255f, 0.4f);
                    // The selection is cleared only if the removed slot was the highlighted one.
                    // The slot's StateBtn entry is left as it was.
                    if (i == (int)selectBtnNum)
                    {
                        selectSpriteName = string.Empty;
                        selectBtnNum = selectBtn.noBtn;
                    }

                    // With the key gone, Start will not restore this item.
                    PlayerPrefs.SetString(strItemNum[i], string.Empty);
                    PlayerPrefs.DeleteKey(strItemNum[i]);

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Linear search of ItemSprite by exact name. Returns null when nothing matches.
    /// </summary>
    Sprite getSprite(string tarSpriteName)
    {
        Sprite setSprite = null;
        for (int i = 0; i < ItemSprite.Length; i++)
        {
            if (ItemSprite[i].name == tarSpriteName)
            {
                setSprite = ItemSprite[i];
                break;
            }
        }
        return setSprite;
    }

    /// <summary>
    /// Returns the highlighted slot's sprite name. It is empty when nothing is highlighted, after
    /// any closeItemPanel (including while the zoom panel is open), and after the selected item is
    /// removed.
    /// </summary>
    public string getSelectItemName()
    {
        return selectSpriteName;
    }

    /// <summary>
    /// Compares element by element over the length of checkTarArray and does not stop at the first
    /// mismatch. checkAnsArray must be at least that long, and any extra entries are ignored. An
    /// empty checkTarArray gives true, while {1,2} against {1,3,9} gives false.
    /// </summary>
    private bool checkArrayNum(int[] checkTarArray, int[] checkAnsArray)
    {
        int num = 0;
        bool retBool = true;
        foreach (int check in checkTarArray)
        {
            if (check != checkAnsArray[num])
            {
                retBool = false;
            }
            ++num;
        }
        return retBool;
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so an unset flag reads false. Only a stored
    /// 1 reads true.
    /// </summary>
    private bool getBoolCheck(string strBoolName)
    {
        if (PlayerPrefs.GetInt(strBoolName) == 0x01)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes 1 or 0 without calling PlayerPrefs.Save.
    /// </summary>
    private void setBoolCheck(string strBoolName, bool isTar)
    {
        if (isTar)
        {
            PlayerPrefs.SetInt(strBoolName, 0x01);
        }
        else
        {
            PlayerPrefs.SetInt(strBoolName, 0x00);
        }
    }

    /// <summary>
    /// Public pair with the same 1/0 encoding as the private getBoolCheck and setBoolCheck, so
    /// other scripts can use it.
    /// </summary>
    public bool getBoolCheck1(string strBoolName)
    {
        if (PlayerPrefs.GetInt(strBoolName) == 0x01)
        {
            return true;
        }
        return false;
    }

    public void setBoolCheck1(string strBoolName, bool isTar)
    {
        if (isTar)
        {
            PlayerPrefs.SetInt(strBoolName, 0x01);
        }
        else
        {
            PlayerPrefs.SetInt(strBoolName, 0x00);
        }
    }
}
