/*
 * Starts GameAnalytics in Awake. When EnableLoading is called, it shows the first child and, after
 * 5 seconds, loads the next scene by build index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{
    void Awake()
    {
        GameAnalyticsSDK.GameAnalytics.Initialize();
    }

    void Start()
    {
    }


    //Function enable "Loading" gameobject
    public void EnableLoading()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        StartCoroutine(LoadingWait());
    }
    IEnumerator LoadingWait()
    {
        yield return new WaitForSeconds(5);
        // There is no wrap-around, so this scene must not be last in the build order.
        Application.LoadLevel(Application.loadedLevel + 1);
    }
}
