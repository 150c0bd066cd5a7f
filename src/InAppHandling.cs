/*
 * Start finds the scene's IAP component and adds a purchase-success listener that only writes a
 * log line; Inapp likewise only logs.
 */
using UnityEngine;
using UnityEngine.Events;
using Sdkbox;

public class InAppHandling : MonoBehaviour {


    static UnityAction<Sdkbox.Product> it;

   
	void Start () {

       

        Sdkbox.IAP iap = Object.FindObjectOfType<Sdkbox.IAP>();
        iap.callbacks.onSuccess.AddListener((prod) =>
        {

            Debug.Log("THIS WON ");
        }
        );  
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Inapp(Sdkbox.Product product) {
        Debug.Log("Inapp 1");
        Debug.Log("Inapp 2");

    }
}
