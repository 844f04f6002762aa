/*
 * Checks the client version against the server before loading the main scene. LoadALevel fetches
 * the version JSON over HTTP and shows an alert if the request fails. It opens the update dialog
 * when the server's P value differs from Application.version, and otherwise loads the wheel scene
 * asynchronously. Update drives the slider from that load's progress once it has started.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using LitJson;

public class Loader : MonoBehaviour {
    AsyncOperation async;
    public Slider slider;
    public GameObject initialLoaderBg;

    [Space]
    public UpdateDialog updatePanel;
    public AlertDialog alertDialog;

    void Awake(){

    }

    void Start(){
        updatePanel.gameObject.SetActive(false);
        initialLoaderBg.SetActive(true);
        alertDialog.gameObject.SetActive(false);
        StartCoroutine(LoadALevel("wheel"));
    }
    
    /// <summary>
    /// Returns a fixed marker text while the request is still running. LoadALevel calls it only
    /// after its wait loop, so there it always gets the response text.
    /// </summary>
    string jsonData(WWW url) {
        if (url.isDone)
            return url.text;
        else {
            return "not loaded";
        }
    }

    private IEnumerator LoadALevel(string levelName){

        string data = string.Empty;
        string versionUrl = "http://" + Galnevio.GameController.ServerHost + ":9097/wheelsvc/gameHistoryREST/getversion";

        WWW www = new WWW(versionUrl);
        // Waits a frame at a time; a request that failed (no connection or an error status) shows
        // the alert and stops before the scene load.
        while (!www.isDone)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            data = jsonData(www);
        }else{
            alertDialog.gameObject.SetActive(true);
            alertDialog.SetText("Error Connecting to server");
            Debug.Log("Error Connecting to server");
            yield break;
        }

        VersionObject version = JsonMapper.ToObject<VersionObject>(data);

        // The versions are compared as exact strings, so any difference, not just an older client,
        // opens the update dialog and stops the load.
        if (version.P != Application.version)
        {
            updatePanel.gameObject.SetActive(true);
            updatePanel.Upgrade();
            yield break;
        }

        yield return new WaitForSeconds(0.1f);

        initialLoaderBg.SetActive(false);
        async = SceneManager.LoadSceneAsync(levelName);
        yield return async;
    }
    
    // Update is called once per frame
    void Update () {
	    if (async != null){        
        	// Unity reports load progress only up to 0.9 before activation, so dividing by 0.9
        	// fills the slider: 0.45 shows half and 0.9 shows full.
        	float p = Mathf.Clamp(async.progress / 0.9f, 0f, 1f);
        	slider.value = p;
	   }
	}
}
