using UnityEngine;
using EVP;

public class TyreRotate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // A fixed 10 degrees per frame, so the spin follows frame rate, not vehicle speed.
        transform.Rotate(-Vector3.forward * 10);
    }
}
