/*
 * Shows startup loading progress and login errors reported through Manager's static events.
 * UpdateUI only records the target fraction, and Update moves the slider toward it at speed units
 * per second without passing it, so jumps in reported progress appear as a smooth fill. The app
 * version and any localized server error are shown as text.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class LoadUI : MonoBehaviour
{
    [SerializeField]
    private Slider loadSlider;
    [SerializeField]
    private TextMeshProUGUI versionText;
    [SerializeField]
    private TextMeshProUGUI errorText;

    private float valueToAchieve;
    public float speed = 1;
    private float currentValue = 0.1f;

    private void OnDestroy()
    {
        Manager.onLoadValueChanged -= UpdateUI;
        Manager.onLoginError -= Error;
        Manager.onLoginErrorReconnect -= ErrorReconnect;
    }
    // Use this for initialization
    void Start()
    {
        Manager.onLoadValueChanged += UpdateUI;
        Manager.onLoginError += Error;
        Manager.onLoginErrorReconnect += ErrorReconnect;
        versionText.text = "v" + Application.version;
        errorText.text = string.Empty;
        currentValue = 0.1f;
        valueToAchieve = 0;
        loadSlider.value = 0.1f;
    }

    /// <summary>
    /// The bool is ignored, so the reconnect message always shows.
    /// </summary>
    private void ErrorReconnect(bool value)
    {
        errorText.text = SingletonScriptableObject<LanguageManager>.Instance.GetText("Error Reconnect");
    }

    private void Error(bool value)
    {
        // Passing false clears the error text.
        errorText.text = value ? SingletonScriptableObject<LanguageManager>.Instance.GetText("Error Server") : string.Empty;
    }

    private void UpdateUI(float value)
    {
        valueToAchieve = value;
    }

    // Update is called once per frame
    void Update()
    {
        // Progress only rises: from 0.1 toward a target of 0.6 at speed 1 the fill takes half a
        // second, and a target below the current value leaves the slider where it is.
        if (currentValue < valueToAchieve)
        {
            currentValue += Time.deltaTime * speed;
            if (currentValue > valueToAchieve)
                currentValue = valueToAchieve;
            loadSlider.value = currentValue;
        }

    }
}
