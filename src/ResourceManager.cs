/*
 * Creates, shows, hides and destroys menus and panels from prefab lists, and tracks which one is
 * current so the back key and toggle calls know what to do. Start finds the game and UI parents by
 * name and opens the start entry. A panel whose prefab has dontDestroy is created once, stored by
 * name and afterwards only shown or hidden; other panels are destroyed on close. Only one menu
 * exists at a time, under the game parent. Each change is announced through onPanelChanged,
 * onMenuLoaded and onTapEnabled, and an open panel's canTap setting overrides the menu's.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ResourceManager", menuName = "ScriptableObjects/Managers/ResourceManager")]
public class ResourceManager : SingletonScriptableObject<ResourceManager>
{
    public delegate void OnResourceCookiesEvent(bool value);
    public delegate void OnResourceEvent(bool isNotMainMenu);
    public delegate void OnResourceEventString(string panelName);

    /// <summary>
    /// Prefab entries are matched to requests by prefab name, ignoring case.
    /// </summary>
    [System.Serializable]
    public class ObjectInfo
    {
        public GameObject obj;
        public bool canTap = true;
        public bool dontDestroy = true;
    }

    [System.Serializable]
    public class PanelComponents
    {
        public GameObject panelGO;
        public PanelComponents(GameObject go)
        {
            panelGO = go;
        }

        public void SetInfosValue(bool value)
        {
            panelGO.SetActive(value);
        }
    }

    [Space]
    public string gameParentName = "Game";
    public string uiParentName = "GameCanvas";
    public string cookiesPanelName = "CookiesPanel";
    /// <summary>
    /// Gates checked by OpenPanel, CloseCurrentPanel and DestroyPanel; Start sets all three back to
    /// true.
    /// </summary>
    public bool canClosePanels = true;
    public bool canOpenPanels = true;
    public bool canOpenAndClosePanels = true;

    /// <summary>
    /// Most recently created panel and the current menu instance. Panels are renamed without
    /// "(Clone)" but the menu keeps the suffix, which is why menu names are compared and stripped
    /// with it.
    /// </summary>
    private GameObject panel;
    private GameObject menu;
    private Dictionary<string, PanelComponents> panelsInfo = new Dictionary<string, PanelComponents>();
    /// <summary>
    /// Name of the open panel, or empty when none; the checks below treat empty as meaning no panel
    /// is open.
    /// </summary>
    private string currentPanel = string.Empty;

    [SerializeField]
    private GameObject adPanel = null;
    [SerializeField]
    private string startMenu = null;

    [Header("Prefabs")]
    public ObjectInfo[] panelPrefabs;
    public ObjectInfo[] menuPrefabs;

    [Header("Banners ShareScreenShot")]
    public Texture2D[] bannersScreenShot;
    [HideInInspector]
    public Texture2D selectedBannerScreenShot;

    private Transform game;
    private RectTransform ui;

    public OnResourceEvent onMenuLoaded;
    public OnResourceCookiesEvent onTapEnabled;
    public OnResourceEventString onPanelChanged;

    public override void Start()
    {
        currentPanel = string.Empty;
        canClosePanels = true;
        canOpenPanels = true;
        canOpenAndClosePanels = true;
        GameObject temp = GameObject.Find(gameParentName);
        if (temp != null)
            game = temp.transform;
        else
            Debug.LogError("Error: No se ha encontrado el panel (" + gameParentName + ")");

        GameObject ui = GameObject.Find(uiParentName);
        if (ui != null)
            this.ui = (RectTransform)ui.transform;
        else
            Debug.LogError("Error: No se ha enconntrado el panel (" + uiParentName + ")");
        // startMenu goes through ManagePanel, so it is looked up in panelPrefabs.
        ManagePanel(startMenu);
    }

    public override void Update()
    {
        // The back key is ignored while no menu exists or while the loading menu is shown.
        if (Input.GetKeyDown(KeyCode.Escape) && menu != null)
        {
            if (menu.name.Equals("LoadMenu(Clone)", System.StringComparison.CurrentCultureIgnoreCase))
                return;
            ManageExitPanel();
        }
    }

    /// <summary>
    /// With no panel open the back key opens the exit panel; otherwise it closes the panel, except
    /// for the listed reward panels, which stay open.
    /// </summary>
    public void ManageExitPanel()
    {
        if (currentPanel.Equals(string.Empty))
            OpenPanel("ExitPanel");
        else if (!currentPanel.Equals("VideoRewardPanel", System.StringComparison.CurrentCultureIgnoreCase) &&
            !currentPanel.Equals("RoulletePanel", System.StringComparison.CurrentCultureIgnoreCase) &&
            !currentPanel.Equals("CircusPanel", System.StringComparison.CurrentCultureIgnoreCase) &&
            !currentPanel.Equals("OfflineRewardPanel", System.StringComparison.CurrentCultureIgnoreCase) &&
            !currentPanel.Equals("DailyRewardPanel", System.StringComparison.CurrentCultureIgnoreCase))
            CloseCurrentPanel();
    }

    /// <summary>
    /// Works as a toggle: the same name closes the open panel, and a different name swaps panels,
    /// so with X open, ManagePanel("Y") closes X and then opens Y.
    /// </summary>
    public void ManagePanel(string name)
    {
        if (currentPanel.Equals(string.Empty))
        {
            OpenPanel(name);
        }
        else if (currentPanel.Equals(name))
        {
            CloseCurrentPanel();
        }
        else
        {
            CloseCurrentPanel();
            OpenPanel(name);
        }
    }

    public void OpenPanel(string name)
    {
        if (!canOpenPanels)
            return;

        if (!canOpenAndClosePanels)
            return;

        // A stored panel that is hidden is simply shown again and becomes the current panel
        // instance; every other case creates a new instance.
        if (panelsInfo.ContainsKey(name) && !panelsInfo[name].panelGO.activeSelf)
        {
            panelsInfo[name].SetInfosValue(true);
            panel = panelsInfo[name].panelGO;
            currentPanel = name;

            if (onPanelChanged != null)
                onPanelChanged.Invoke(name);
        }
        else
        {
            ObjectInfo loadObject = System.Array.Find(panelPrefabs, sc => sc.obj.name.Equals(name, System.StringComparison.CurrentCultureIgnoreCase));
            GameObject loadPanel = loadObject?.obj;
            if (loadPanel == null)
            {
                Debug.LogError("Error: El panel cargado no existe (" + name + ")");
                return;
            }
            bool dontDestroyPanel = loadObject.dontDestroy;

            // Names containing "UI" go under the UI canvas parent, and all others go under the
            // game parent.
            Transform parent = name.Contains("UI") ? ui : game;
            GameObject go = Instantiate(loadPanel, parent, false);
            // Removing the suffix lets later name comparisons use the prefab name directly.
            go.name = go.name.Replace("(Clone)", string.Empty);

            var canvas = go.GetComponentInChildren<Canvas>();

            // Stored panels are registered under the requested name for reuse; other panels get
            // their canvas bound to the main camera at plane distance 1 in the UI sorting layer.
            // Either kind becomes the panel that DestroyPanel removes.
            if (dontDestroyPanel)
            {
                PanelComponents newPanelComponents = new PanelComponents(go);

                panelsInfo.Add(name, newPanelComponents);
                panel = go;
            }
            else
            {
                canvas.worldCamera = Camera.main;
                canvas.planeDistance = 1;
                canvas.sortingLayerName = "UI";
                panel = go;
            }

            currentPanel = name;

            if (onPanelChanged != null)
                onPanelChanged.Invoke(name);
        }
    }

    public void CloseCurrentPanel()
    {
        if (!canClosePanels)
            return;

        if (!canOpenAndClosePanels)
            return;

        // The dontDestroy flag on the current panel's prefab decides between hiding the panel and
        // destroying it.
        ObjectInfo loadObject = System.Array.Find(panelPrefabs, sc => sc.obj.name.Equals(currentPanel, System.StringComparison.CurrentCultureIgnoreCase));
        if (loadObject != null && loadObject.dontDestroy)
        {
            if (panelsInfo.ContainsKey(currentPanel))
            {
                // A stored panel is hidden only while it is visible; if it is already hidden,
                // currentPanel stays as it is.
                if (panelsInfo[currentPanel].panelGO.activeSelf)
                {
                    panelsInfo[currentPanel].SetInfosValue(false);
                    currentPanel = string.Empty;

                    if (onPanelChanged != null)
                        onPanelChanged.Invoke(string.Empty);
                }
            }
        }
        else
        {
            DestroyPanel();
        }
    }

    /// <summary>
    /// Once past the canClosePanels gate, it always clears currentPanel and announces empty, even
    /// when no instance existed, then works out tap permission again.
    /// </summary>
    public void DestroyPanel()
    {
        if (!canClosePanels)
            return;

        if (panel != null)
        {
            Destroy(panel);
            panel = null;
        }

        if (onPanelChanged != null)
            onPanelChanged(string.Empty);

        currentPanel = string.Empty;

        CheckShowCookiesAndBanner();
    }

    public void LoadMenu(string name)
    {
        GameObject loadMenu = System.Array.Find(menuPrefabs, sc => sc.obj.name.Equals(name, System.StringComparison.CurrentCultureIgnoreCase))?.obj;
        if (loadMenu == null)
        {
            Debug.LogError("Error: El menu cargado no existe (" + name + ")");
        }
        else
        {
            if (menu != null)
            {
                // The old menu is removed a quarter second later, while the new one appears now.
                Destroy(menu, 0.25f);
                menu = null;
            }

            menu = Instantiate(loadMenu, game, false);

            var canvas = menu.GetComponentInChildren<Canvas>();
            canvas.worldCamera = Camera.main;
            canvas.planeDistance = 1;
            canvas.sortingLayerName = "UI";

            if (onMenuLoaded != null)
                onMenuLoaded(!menu.name.Equals("MainMenu(Clone)", System.StringComparison.CurrentCultureIgnoreCase));
        }

        CheckShowCookiesAndBanner();
    }

    private void CheckShowCookiesAndBanner()
    {
        // Starts from true and takes the menu entry's canTap; a shown panel's entry then
        // overrides it, so an open panel decides.
        bool canTap = true;

        if (menu != null)
        {
            var menuInfo = System.Array.Find(menuPrefabs, sc => sc.obj.name.Equals(menu.name.Replace("(Clone)", string.Empty), System.StringComparison.CurrentCultureIgnoreCase));
            if (menuInfo != null)
                canTap = menuInfo.canTap;
        }

        if (panel != null && panel.activeSelf)
        {
            var panelInfo = System.Array.Find(panelPrefabs, sc => sc.obj.name.Equals(panel.name.Replace("(Clone)", string.Empty), System.StringComparison.CurrentCultureIgnoreCase));
            if (panelInfo != null)
                canTap = panelInfo.canTap;
        }

        if (onTapEnabled != null)
            onTapEnabled(canTap);
    }

    public void SetScreenShotImage()
    { }

    public string GetCurrentMenu()
    {
        // Gives the menu's prefab name without the clone suffix, or empty when there is no menu.
        return menu != null ? menu.name.Replace("(Clone)", string.Empty) : string.Empty;
    }

    public string GetCurrentPanel()
    {
        return currentPanel;
    }

    public void ShowOurAd()
    {
        // The ad prefab is placed inside the current panel instance; nothing happens when no panel
        // name is current.
        if (string.IsNullOrEmpty(currentPanel))
            return;
        Instantiate(adPanel, panel.transform, false);
    }
}
