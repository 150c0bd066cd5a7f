/*
 * Loads the next scene in build order asynchronously as soon as this object starts.
 */
using System.Collections;
using UnityEngine;

public class LoadingScene : MonoBehaviour
{
    IEnumerator Start()
    {
        AsyncOperation async = Application.LoadLevelAsync(Application.loadedLevel + 1);
        yield return async;
    }
}
