/*
 * Sends the chosen nickname to the server from a button and handles the reply. On success it marks
 * the name as entered, opens the main menu panel and destroys itself; on failure it shows a
 * localized error.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class ServerUI : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI error;
    [SerializeField]
    private Button button;
    public void SaveNameToServer()
    {
        if (string.IsNullOrEmpty(ServerManager.nickName))
            return;

        // The button stays disabled until a failure re-enables it, so only one save request is
        // pending at a time.
        button.interactable = false;
        SingletonScriptableObject<ServerManager>.Instance.SaveNameToServer(() => Correct(), () => Error());
    }

    private void Error()
    {
        button.interactable = true;
        error.text = SingletonScriptableObject<LanguageManager>.Instance.GetText("Error");
    }

    private void Correct()
    {
        SingletonScriptableObject<ServerManager>.Instance.NameIntroduced();
        SingletonScriptableObject<ResourceManager>.Instance.ManagePanel("MainMenuPanelUI");
        Destroy(gameObject);
    }
}
