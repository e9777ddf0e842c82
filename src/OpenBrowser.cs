/*
 * Opens the given URL through Application.OpenURL, from a public method.
 */
using UnityEngine;

public class OpenBrowser : MonoBehaviour {
    public void OpenHTML(string url) {
        Application.OpenURL(url);
    }
}
