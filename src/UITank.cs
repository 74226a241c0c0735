using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ObleRex.Shooter.Managers;

/// <summary>
/// One tank card in the select menu: the selected and bought flags are kept in PlayerPrefs under
/// the object's name, so card names must be unique.
/// </summary>
public class UITank : MonoBehaviour
{
	private const string stringShare = "My tank in the game Tanks.io";

	public Text textLevl;

    public bool isSelected;
    public bool isLockItem;

    public string inAppID = string.Empty;   // Для выбирания идентификатора покупки

    public RectTransform rectransformSelect;

    public MainMenu mainMenu;

    public GameObject btnShop;
    public GameObject openItem;

    public Button btnLvlUp;

    public int indexBuyTank;

    /// <summary>
    /// The getter reads PlayerPrefs, while the isSelected field only changes in the setter and in
    /// the inspector default.
    /// </summary>
    public bool IsSelect
    {
        get
        {
            int val = PlayerPrefs.GetInt(gameObject.name + "Selected", 0);

            return val > 0;
        }
        set
        {
            isSelected = value;

            PlayerPrefs.SetInt(gameObject.name + "Selected", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }


    public bool IsBuyItem
    {
        get
        {
            int val = PlayerPrefs.GetInt(gameObject.name + "BuyItem", 0);
            
            return val > 0;
        }
        set
        {
            // Only locked cards swap the shop button for the opened view.
            if (isLockItem)
            {
                btnShop.gameObject.SetActive(!value);
                openItem.gameObject.SetActive(value);
            }

            PlayerPrefs.SetInt(gameObject.name + "BuyItem", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    // Событие успешной покупки какой-то вещи
    private void OnBuyItem(ShopItem shopItem)
    {
        // Each card reacts only to the product that matches its own inAppID, and only for the ids
        // listed.
        switch (shopItem.id)
        {
            case "Tank1":
                if (inAppID == shopItem.id)
                {
                    Buy();
                }
                break;
            case "Tank2":
                if (inAppID == shopItem.id)
                {
                    Buy();
                }
                break;
        }
    }
    private void Start()
    {
        // A static event: OnDestroy unsubscribes.
        Shop.onBuySuccess += OnBuyItem;

        // Если значение не было задано, ЗАДАЕМ ЕГО
        if (!PlayerPrefs.HasKey(gameObject.name + "Selected"))
        {
            IsSelect = isSelected;
        }

        // Если значение не было задано, ЗАДАЕМ ЕГО
        if (!PlayerPrefs.HasKey(gameObject.name + "BuyItem"))
        {
            IsBuyItem = false;
        }
    }
    private void OnDestroy()
    {
        Shop.onBuySuccess -= OnBuyItem;
    }

    private void OnEnable()
    {
        // Если лок-объект, то говорим, что пока он недоступен
        string textInfo = XLocalization.Get("Level");
        // Locked cards always show level 99; open cards show the current level, counting from 1.
        textInfo += ": " + (isLockItem ? "99" : (AchievementsManager.CurrentLvl + 1).ToString());
        textLevl.text = textInfo;

        if (IsSelect)
        {
            rectransformSelect.transform.position = transform.position;
            // Tells all sibling cards that this one is selected, so only one stays marked.
            transform.parent.BroadcastMessage("OnSelected", this);
        }

        if (isLockItem)
        {
            btnShop.gameObject.SetActive(!IsBuyItem);
            openItem.gameObject.SetActive(IsBuyItem);
        }

        // ВРемя подобрать модельку танка
        managerMainPlayer.AllHide();

        GameObject go = null;
        // currentIndexTank is written by each of these calls; for open cards the later call
        // replaces the model and the index.
        if (managerMainPlayer.IsShowBuyTank(out currentIndexTank))
        {
            go = managerMainPlayer.GetModel(indexBuyTank);
        }
        else
        {
            go = managerMainPlayer.GetModelFromCurrentLevel(out currentIndexTank);
        }
        if(!isLockItem)
        {
            go = managerMainPlayer.GetModelFromCurrentLevel(out currentIndexTank);
        }

        // Включить модель
        go.SetActive(true);
    }

    private float lastTime;
    public int currentIndexTank;
    public ManagerMainPlayer managerMainPlayer;

    // ПРоверяем событие успешной покупки
    private void Update()
    {
        // Каждые 0.2 секунды определяем событие
        lastTime += Time.deltaTime;
        
        // Polls every 0.2 seconds for a purchase made elsewhere and opens the card when it finds
        // one.
        if(lastTime >= 0.2f)
        {
            lastTime = 0;

            // SELECT
            if (isSelected)
            {
                // Задаем позицию выделению, чтобы отобразить,
                // что этот объект помечен
                rectransformSelect.transform.position = transform.position;
                rectransformSelect.gameObject.SetActive(true);
            }

            // ЛОК-объект
            if (isLockItem)
            {
                /// Если покупка объекта была произведена, дезактиваскруем объект
                if (IsBuyItem)
                {
                    // Clearing isLockItem stops this block from running again, so the models are
                    // reset only once.
                    isLockItem = false;
                    btnShop.SetActive(false);
                    openItem.SetActive(true);

                    // Каждый раз когда включаем объект, сбрасываем модели танков
                    Transform trans = managerMainPlayer.transform;
                    int count = trans.childCount;
                    for (int i = 0; i < count; i++)
                    {
                        trans.GetChild(i).gameObject.SetActive(false);
                    }

                    // Изно включаем новую модельку в работу
                    currentIndexTank = indexBuyTank;
                    managerMainPlayer.GetModel(indexBuyTank).gameObject.SetActive(true);
                }
            }

            // Once the card is open, its level-up button hides at level 99.
            if (!isLockItem && btnLvlUp && btnLvlUp.IsActive() && AchievementsManager.CurrentLvl >= 99)
            {
                btnLvlUp.gameObject.SetActive(false);
            }
        }
    }

    // Ответ на пометку объекта таком способом,
    // что только один объект будет маркирован в дочерних объектах
    private void OnSelected(UITank uiTank)
    {
        // Called on every sibling through BroadcastMessage; each card either takes the selection
        // or drops its saved flag.
        if (uiTank == this)
        {
            IsSelect = true;

            rectransformSelect.transform.position = transform.position;
            rectransformSelect.gameObject.SetActive(true);
        }
        else
        {
            IsSelect = false;
        }
    }

    // Когда согаем нажатие на какой-то объект
    public void OnClick_Panel()
    {
        // Если кликаем на открытый объект
        // Выбираем чтобы это был только этот
        if (IsBuyItem)
        {
            // Сохраняем текущий тип танка
            managerMainPlayer.SaveSelectedTank(currentIndexTank);

            if (!IsSelect)
                transform.parent.BroadcastMessage("OnSelected", this);
        }
        else
        {
            // Сохраняем текущий тип танка
            managerMainPlayer.GetModelFromCurrentLevel(out currentIndexTank);
            managerMainPlayer.SaveSelectedTank(currentIndexTank);

            // Если кликнули мышкой на LOCK-элемент, открываем okno на продажу
            if (isLockItem)
            {
                mainMenu.ShopButton_OnClick();
            }
            else
            {
                // Чтобы был мазина только один объект,
                // расслыаем сообдшения всем дочерим объектам,
                // мол только я должен быть выделен
                transform.parent.BroadcastMessage("OnSelected", this);
            }
        }

    }

    public void OnClick_LevelUp()
    {
        if (!IsBuyItem)
        {
            mainMenu.ShopButton_OnClick();
        }
    }

    public void OnClick_Sharing()
    {
		// Есть String для переопределения
		string text = XLocalization.Get(stringShare) + " :";

        // Определяем индекс
        text += " №" + (currentIndexTank + 1).ToString();

        SharingUI.Instance.Show(text, string.Empty, string.Empty, text, null, null);
    }


    /// <summary>
    /// Available from the inspector's context menu so a purchase can be done by hand.
    /// </summary>
    [ContextMenu("Buy")]
    public void Buy()
    {
        IsBuyItem = true;
    }
}
