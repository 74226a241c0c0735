/*
 * Holds one tank model per child and picks which one to use. A level-range table maps a player
 * level to a child sibling index, and the GetModel variants place the chosen model, wire the
 * shared PanelTouch panel to its UserInputController and set its Player name and level. A selected
 * tank index is also kept in PlayerPrefs, but only for indices 15 and 16.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ManagerMainPlayer : MonoBehaviour {

    public class LevelData
    {
        public int min;
        public int max;
        public int index;

        public LevelData(int min, int max, int index)
        {
            this.min = min;
            this.max = max;
            this.index = index;
        }
    }


    /// <summary>
    /// Entries are "min-max,index" separated by ";"; every range from 25 upward maps to child 4.
    /// </summary>
    private const string levels = "0-4,0;5-9,1;10-14,2;15-19,3;20-24,4;25-29,4;30-34,4;35-39,4;40-44,4;45-49,4;50-54,4;55-59,4;60-64,4;65-69,4;70-99,4";
    

    public void SaveSelectedTank(int index)
    {
        if(index == 15 || index == 16)
        {
            PlayerPrefs.SetInt("TankSelected", index);
            PlayerPrefs.Save();
        }
        else
        {
            // Any other index deletes the saved selection, so IsShowBuyTank then returns false.
            if(PlayerPrefs.HasKey("TankSelected"))
            {
                PlayerPrefs.DeleteKey("TankSelected");
            }
            PlayerPrefs.Save();
            
        }
    }

    public bool IsShowBuyTank(out int indexTank)
    {
        indexTank = 0;
        if (!PlayerPrefs.HasKey("TankSelected"))
            return false;

        indexTank = PlayerPrefs.GetInt("TankSelected");

        return true;
    }

    public int GetIndexModel(int level)
    {
        // The level is shifted by one before lookup. GetModelFromCurrentLevel has already added
        // one, so CurrentLvl 0 becomes 2 here and falls in 0-4, giving child 0; CurrentLvl 4
        // becomes 6 and gives child 1.
        level = level + 1;

        string[] levels = ManagerMainPlayer.levels.Split(';');
        List<LevelData> listLevel = new List<LevelData>();
        foreach (string item in levels)
        {
            string[] args = item.Split(',');
            string[] argLev = args[0].Split('-');
            int minLevel = int.Parse(argLev[0]);
            int maxLevel = int.Parse(argLev[1]);
            int indexModel = int.Parse(args[1]);
            listLevel.Add(new LevelData(minLevel, maxLevel, indexModel));
        }

        foreach (LevelData levelData in listLevel)
        {
            if (level >= levelData.min && level <= levelData.max)
            {
                return levelData.index;
            }
        }
        // Levels outside every range (above 99 after the shift, or below 0) fall back to child 1.
        return 1;
    }

	public void AllHide()
    {
        int childCountItems = transform.childCount;
        for (int i = 0; i < childCountItems; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public GameObject GetModelFromCurrentLevel(out int indexSibling)
    {
        int index = GetIndexModel(AchievementsManager.CurrentLvl + 1);
        indexSibling = index;
        return transform.GetChild(index).gameObject;
    }

    public GameObject GetModel(int indexSibling)
    {
        return transform.GetChild(indexSibling).gameObject;
    }

    public GameObject GetModel(int level, string namePlayer, Transform currentModel)
    {
        int index = GetIndexModel(level);
        Transform retValue = transform.GetChild(index);
        // Only the position is copied from the current model; the returned model is not activated
        // here.
        retValue.position = currentModel.position;

        GameObject panelTouch = GameObject.Find("PanelTouch");
        EventTrigger panelTouchEventTrigger = panelTouch.GetComponent<EventTrigger>();

        // Triggers 0 and 2 go to OnTouchDown and trigger 1 to OnTouchUp, so the EventTrigger needs
        // at least three entries. RemoveAllListeners drops only listeners added from code, so the
        // previous model's handlers are replaced while Inspector-set ones stay.
        panelTouchEventTrigger.triggers[0].callback.RemoveAllListeners();
        panelTouchEventTrigger.triggers[0].callback.AddListener(retValue.GetComponent<UserInputController>().OnTouchDown);

        panelTouchEventTrigger.triggers[1].callback.RemoveAllListeners();
        panelTouchEventTrigger.triggers[1].callback.AddListener(retValue.GetComponent<UserInputController>().OnTouchUp);

        panelTouchEventTrigger.triggers[2].callback.RemoveAllListeners();
        panelTouchEventTrigger.triggers[2].callback.AddListener(retValue.GetComponent<UserInputController>().OnTouchDown);

        Player player = retValue.GetComponent<Player>();
        // level is set before PlayerName because the name setter writes the level into the label.
        // Player.OnEnable later replaces it with CurrentLvl + 1.
        player.level = level;
        player.PlayerName = namePlayer;

        return retValue.gameObject;
    }


    public GameObject GetModelByIndexExclusiveTank(int indexSibling, string namePlayer, Transform currentModel)
    {

        Transform retValue = transform.GetChild(indexSibling);
        retValue.position = currentModel.position;

        GameObject panelTouch = GameObject.Find("PanelTouch");
        EventTrigger panelTouchEventTrigger = panelTouch.GetComponent<EventTrigger>();

        panelTouchEventTrigger.triggers[0].callback.RemoveAllListeners();
        panelTouchEventTrigger.triggers[0].callback.AddListener(retValue.GetComponent<UserInputController>().OnTouchDown);

        panelTouchEventTrigger.triggers[1].callback.RemoveAllListeners();
        panelTouchEventTrigger.triggers[1].callback.AddListener(retValue.GetComponent<UserInputController>().OnTouchUp);

        panelTouchEventTrigger.triggers[2].callback.RemoveAllListeners();
        panelTouchEventTrigger.triggers[2].callback.AddListener(retValue.GetComponent<UserInputController>().OnTouchDown);

        Player player = retValue.GetComponent<Player>();
        // addSpeedReload 20 makes Player.Shot reload three times faster (0.5 s becomes about 0.17
        // s). isExclusive switches health, regen and ram damage to their fixed exclusive values.
        player.level = 99;
        player.PlayerName = namePlayer;
        player.addSpeedReload = 20f;
        player.isExclusive = true;

        return retValue.gameObject;
    }
}
