/*
 * Keeps a UI TextMeshPro label showing preText, then the localized text for textId, then postText,
 * and redraws it on every language change.
 */
using UnityEngine;
using TMPro;

[DisallowMultipleComponent]
[RequireComponent(typeof(TextMeshProUGUI))]
public class UpdateTextAlwaysLanguage : MonoBehaviour
{
    [SerializeField]
    private string textId = default;
    [SerializeField]
    private string postText = default;
    [SerializeField]
    private string preText = default;

    private TextMeshProUGUI text = null;

    private void Start()
    {
        LanguageManager.onLanguageChanged += UpdateUI;
        text = GetComponent<TextMeshProUGUI>();
        UpdateUI();
    }

    private void OnDestroy()
    {
        // Unsubscribing stops the static event from calling UpdateUI on a destroyed component.
        LanguageManager.onLanguageChanged -= UpdateUI;
    }

    private void UpdateUI()
    {
        text.text = preText + SingletonScriptableObject<LanguageManager>.Instance.GetText(textId) + postText;
    }
}
