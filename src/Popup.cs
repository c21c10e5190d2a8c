/*
 * Shows a message pop-up and, on close, plays its hide animation before deactivating it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    public Text Message;
    public void ShowPopup(string message)
    {
        Message.text = message;
        this.gameObject.SetActive(true);
    }

    public void CloseButton_Click()
    {
        GetComponent<Animator>().SetTrigger("hide");
        // The 1 s delay gives the hide animation time to play before the object is turned off.
        Invoke("Unactive", 1);
    }

    void Unactive()
    {
        this.gameObject.SetActive(false);
    }
}
