/*
 * Sets a UI TextMeshPro label once, at Start, to preText, the localized text for textId and
 * postText.
 */
using UnityEngine;
using TMPro;

[DisallowMultipleComponent]
[RequireComponent(typeof(TextMeshProUGUI))]
public class UpdateTextLanguage : MonoBehaviour
{
    [SerializeField]
    private string textId = default;
    [SerializeField]
    private string postText = default;
    [SerializeField]
    private string preText = default;
    [SerializeField]
    private bool hasSpecificLength = default;
    [SerializeField]
    private int specificLength = default;


    private void Start()
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
        // Runs only once, so a later language change does not update this label.
        text.text = preText + SingletonScriptableObject<LanguageManager>.Instance.GetText(textId) + postText; 
    }
}
