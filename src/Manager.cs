/*
 * Starts the game from one persistent scene object. It forwards Unity's Awake, Start, Update,
 * pause, focus and quit calls to every asset in listSO, in array order, so those ScriptableObject
 * managers behave like components. After every Start hook has run, a coroutine waits for privacy
 * consent, logs in, loads title and user data, starts item loading, then opens the menu. Progress
 * and login state are published through static properties whose setters raise static delegates, so
 * UI can listen without holding a reference to this object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Manager : MonoBehaviour 
{
    #region MANAGER EVENTS
    
    public delegate void OnLoadChanged(float value);
    private static float _loadValue = 0;

    public delegate void OnLoginError(bool value);

    #endregion
    
    /// <summary>
    /// Referencia que utilizaremos para mantener el orden de ejecución de los scripts.
    /// </summary>
    public VelbetixSingleton[] listSO;
    private static bool _loginError = false;
    
    public static OnLoadChanged onLoadValueChanged;
    public static OnLoginError onLoginError;
    public static OnLoginError onLoginErrorReconnect;

    #region PROPERTIES

    public static float loadValue {
        get { return _loadValue; }
        // Raises onLoadValueChanged on every assignment, including each += step.
        private set
        {
            _loadValue = value;
            if (onLoadValueChanged != null)
                onLoadValueChanged(_loadValue);
        }       
    }
    
    public static bool loginError {
        get { return _loginError; }
        private set
        {
            // The event raised depends on the previous value, not the new one. False to false
            // still raises onLoginError(false), and false to true raises onLoginError(true). True
            // to anything raises onLoginErrorReconnect(true), which is what a retry in LogIn
            // triggers when it resets the flag.
            var lastValue = _loginError;
            _loginError = value;
            if (lastValue == false && onLoginError != null)
                onLoginError(_loginError);
            else if (lastValue == true && onLoginErrorReconnect != null)
                onLoginErrorReconnect(lastValue);
        }       
    }

    #endregion

    #region AWAKE - UPDATE - START
    /// <summary>
    /// Awake method
    /// </summary>
    private void Awake()
    {
        // Keeps this object across scene loads, so listSO keeps receiving lifecycle calls.
        DontDestroyOnLoad(gameObject);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 30;

        // Every Awake runs before any Start below. ServerManager resets its fields in Awake and
        // reads the stored consent flag in Start, and LoadManagersInOrder checks that flag next.
        foreach (var so in listSO)
        {
            so.Awake();
        }
    }
    
    private void Start()
    {
        /// Los Start de los ScriptableObjects me aseguran el primer registro a los MonoBehaviors necesarios.
        foreach (var so in listSO)
        {
            so.Start();
        }
    
        // Carga de todo lo necesario
        StartCoroutine(LoadManagersInOrder());
    }

    private void Update()
    {
        foreach (var so in listSO)
        {
            so.Update();
        }
    }
    #endregion

    #region METHODS

    /// <summary>
    /// Cargamos los diferentes mánagers en orden.
    /// </summary>
    private IEnumerator LoadManagersInOrder()
    {
        // Progress goes 0, 0.2, 0.4, 0.6 and 0.8 before each step, then jumps to 1 once item
        // loading has been started.
        loadValue = 0;

        /// Primer paso, carga de los elementos necesarios antes de entrar a la escena del menú propiamente dicho.
        if(!ServerManager.Instance.PrivacyAccepted())
        {
            ResourceManager.Instance.ManagePanel("PrivacyPanelUI");
            // Waits until AcceptPrivacyPolicy sets the flag, then swaps to the loading panel.
            yield return new WaitUntil(()=> ServerManager.Instance.PrivacyAccepted());
            ResourceManager.Instance.ManagePanel("LoadingPanelUI");
        }

        GoogleMobileAds.Api.Mediation.UnityAds.UnityAds.SetGDPRConsentMetaData(true);

        // Segundo paso, cargamos el ServerManager y logueamos al player
        loadValue += 0.2f;
        // Yielding an IEnumerator runs LogIn as a nested coroutine, so data loading starts only
        // after it ends.
        yield return LogIn();
        
        loadValue += 0.2f;
        // Obtenir Database de TitleData.
        yield return DataManager.LoadAllTitleData();
        
        loadValue += 0.2f;
        // Obtenir Database d'UserData.
        yield return DataManager.LoadAllUserData();
        
        // Cargamos los ítems
        loadValue += 0.2f;
        // Runs as a separate coroutine, so the lines below run at once without waiting for shop or
        // purchasing setup.
        StartCoroutine(LoadItems());

        loadValue = 1;
        // ServerManager's pause handler returns early until this is set.
        DataManager.Instance.canSave = true;
        
        yield return new WaitForSeconds(0.6f);
        
        LoadMenu();

        Debug.Log("Terminamos carga");
    }

    /// <summary>
    /// Ejecuta el inicio de sesión con el servidor de Playfab.
    /// </summary>
    private IEnumerator LogIn()
    {
        var tryToLogPlayfab = false;
        loginError = false;
        // Both the success and the failure callback set the flag, so the wait ends either way.
        // Whether login worked is read from isLogged afterwards.
        VelbetixServer.Login.Android(() => { tryToLogPlayfab = true; }, () => { tryToLogPlayfab = true; });
        yield return new WaitUntil(() => tryToLogPlayfab);
        
        // The stored marker stays 0 until one login succeeds. Only while it is 0 does a failure
        // hold startup, raising loginError and retrying every 2 seconds until success. Later
        // launches continue even when not logged in.
        var isFirstLogin = PlayerPrefs.GetInt("AYQMCBQAP283", 0) == 0;
        if (isFirstLogin && !VelbetixServer.Login.isLogged)
        {
            loginError = true;
            yield return new WaitForSeconds (2);
            yield return LogIn();
        }
        else if(isFirstLogin)
        {
            PlayerPrefs.SetInt("AYQMCBQAP283", 1);
            loginError = false;
        }
    }
    #endregion

    #region ITEMS METHODS
    private IEnumerator LoadItems()
    {
        /// Detectamos el último item comprado y guardamos este como recurso del juego.
        if(ShopManager.Instance != null)
            yield return ShopManager.Instance.LoadItems();

        if (IAPManager.Instance != null)
        {
            IAPManager.Instance.Initialize();
            // Waits for purchasing setup before UpdateItemsPrices runs.
            yield return new WaitUntil(()=> IAPManager.Instance.IsInitialized());
        }

        ShopManager.Instance.UpdateItemsPrices();
    }
    #endregion
    
    #region MENU METHODS
    private void LoadMenu()
    {
        /// Decidimos si el juego irá a nombre si lo primero o al menú principal.
        ShopManager.Instance.DetectInventoryItems();

        // First-time players get no main menu here, because ServerManager.LoadData opens
        // NamePanelUI for them instead.
        if (!ServerManager.firstTime)
        {
            ResourceManager.Instance.ManagePanel("MainMenuPanelUI");
        }
    }
    #endregion

    #region CAMERA
    private void AdjustCamera()
    {
        float aspect = Camera.main.aspect;

        // Picks an orthographic size from the width/height ratio. A 9:20 screen (0.45) gets 12.75
        // and moves up, 9:16 (0.5625) gets 11.5, and 3:4 (0.75) gets 9.57 and moves down. Ratios
        // at or below 0.4 get the same as 0.65 and above.
        if (aspect > 0.4f && aspect < 0.5f)
        {
            Camera.main.orthographicSize = 12.75f;
            Camera.main.transform.position += Vector3.up * 1.02f;
            
            // A matchWidthOrHeight of 0 makes that canvas scale by width only.
            GameObject.Find("GamePanelCanvas").GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
        }
        else if(aspect >= 0.5f && aspect < 0.65)
        {
            Camera.main.orthographicSize = 11.5f;
        }
        else if (aspect >= 0.65f)
        {
            Camera.main.orthographicSize = 9.57f;
            Camera.main.transform.position += Vector3.down * 2.05f;
        }
        else
        {
            Camera.main.orthographicSize = 9.57f;
            Camera.main.transform.position += Vector3.down * 2.05f;
        }
    }
    #endregion

    #region ONE SIGNAL
    private void OnApplicationPause(bool pauseState)
    {
        foreach (var so in listSO)
        {
            so.OnApplicationPause(pauseState);
        }
    }

    private void OnApplicationFocus(bool focusState) {
        foreach (var so in listSO)
        {
            so.OnApplicationFocus(focusState);
        }
    }

    private void OnApplicationQuit() {
        foreach (var so in listSO)
        {
            so.OnApplicationQuit();
        }
    }
    #endregion
}
