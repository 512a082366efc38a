/*
 * Main menu actions: Awake destroys the first active objects named PlayerCam, LevelUpUI and
 * Item-Manager, and PlayGame shows a loading screen while the PlayerUI scene loads asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Menu
{
    public class MainMenu : MonoBehaviour
    {
        [SerializeField] private GameObject loadingScreen;
        public void PlayGame()
        {
            Instantiate(loadingScreen);
            SceneManager.LoadSceneAsync("PlayerUI");
        }

        public void QuitGame()
        {
            Debug.Log("Quit");
            Application.Quit();
        }

        public void Awake()
        {
            Destroy(GameObject.Find("PlayerCam"));
            Destroy(GameObject.Find("LevelUpUI"));
            Destroy(GameObject.Find("Item-Manager"));
        }
    }
}
