/*
 * Handles menu buttons: OnSoundClick toggles a local flag and swaps the button's sprite to match,
 * and NewGame loads a scene by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {
    public Sprite soundEnabledSprite;
    public Sprite soundDisabledSprite;
    private bool isSoundEnabled = true;

    public void OnSoundClick(Button soundButton) {
        isSoundEnabled = !isSoundEnabled;
        soundButton.GetComponent<Image>().sprite = isSoundEnabled ? soundEnabledSprite : soundDisabledSprite;
    }

    public void NewGame(int sceneNumber) {
        SceneManager.LoadScene(sceneNumber);
    }
}
