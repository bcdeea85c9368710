/*
 * Keeps its object alive across scene changes, caps the frame rate at 30, and loads the scene at
 * build index 0 asynchronously from a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AnsyLoadScene: MonoBehaviour
{
    private AsyncOperation loadState;
    void Start()
    {
        Application.targetFrameRate = 30;
        DontDestroyOnLoad(gameObject);
        StartCoroutine(LoadSceneSlider());
        if (loadState == null)
            return;
        Debug.Log(loadState.progress);
       
    }
    void Update()
    {
    }

    IEnumerator LoadSceneSlider()
    {
        yield return null;
        loadState = SceneManager.LoadSceneAsync(0);
        // Yielding the operation resumes the coroutine only once loading completes.
        yield return loadState;
        Debug.Log("加载结束");
    }
}
