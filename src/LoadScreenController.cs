/*
 * Shows a loader and starts loading the game scene in the background while holding activation
 * until the privacy notice is accepted. A stored acceptance releases it at once, and otherwise the
 * accept button sets the flag and hides the panel. The privacy panel appears after one second only
 * if acceptance is not stored.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadScreenController : BaseMonoBehaviour
{
    private const string PRIVACY_URL = "http://privacy.example/privacy.html";

    [SerializeField]
    private BaseMonoBehaviour loaderController;
    [SerializeField]
    private GameObject privacyPanel;
    [SerializeField]
    private Button linkButton;
    [SerializeField]
    private Button acceptButton;

    private bool accepted = false;

    private void Awake()
    {
        linkButton.onClick.AddListener(() =>
        {
            Application.OpenURL(PRIVACY_URL);
            Debug.LogWarning("linkButton.onClick");
        });

        acceptButton.onClick.AddListener(() =>
        {
            privacyPanel.gameObject.SetActive(false);

            GDPRService.SetPrivacyAccepted();
            accepted = true;

            Debug.LogWarning("acceptButton.onClick");
        });
    }

    private void Start()
    {
        StartCoroutine(PrivacyPanelRoutine());
        StartCoroutine(LoadSceneRoutine());
        loaderController.Show();
    }

    private IEnumerator LoadSceneRoutine()
    {
        yield return new WaitForSeconds(0.1f);

        AsyncOperation async;

        async = SceneManager.LoadSceneAsync((int)Scenes.Game);
        // With activation held, Unity's reported progress stops at 0.9, which is why the loop
        // below waits for that value rather than 1.
        async.allowSceneActivation = false;

        // Both conditions are needed: the scene activates only once loading reaches 0.9 and
        // acceptance is recorded.
        while (async.progress < 0.9f || !accepted)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        async.allowSceneActivation = true;
    }

    private IEnumerator PrivacyPanelRoutine()
    {
        // The stored flag is read at once, so returning players do not wait for the panel delay.
        accepted = GDPRService.GetPrivacyAccepted();

        privacyPanel.SetActive(false);

        yield return new WaitForSeconds(1.0f);

        privacyPanel.SetActive(!GDPRService.GetPrivacyAccepted());
    }
}
