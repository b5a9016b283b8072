/*
 * Shows or hides its GameObject as a loading overlay; the string overload replaces the label text
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour {

    public Text lblLoading;

    public void Show(){
        gameObject.SetActive(true);
    }

    public void Close(){
        gameObject.SetActive(false);
    }

    public void Show(string message){
        lblLoading.text = message;
        gameObject.SetActive(true);
    }
}
