/*
 * Sets a world-space TextMeshPro label once, at Start, to preText, the localized text for textId
 * and postText. Later language changes leave it as it is.
 */
using UnityEngine;
using TMPro;

[DisallowMultipleComponent]
[RequireComponent(typeof(TextMeshPro))]
public class UpdateTextLanguageInGame : MonoBehaviour
{
    [SerializeField]
    private string textId = default;
    [SerializeField]
    private string postText = default;
    [SerializeField]
    private string preText = default;

    private void Start()
    {
        TextMeshPro text = GetComponent<TextMeshPro>();
        text.text = preText + SingletonScriptableObject<LanguageManager>.Instance.GetText(textId) + postText;
    }
}
