using UnityEngine;

public class Water : MonoBehaviour {
	public Renderer rend;
	public float scroll_speed = 0.5f;
	
	// Use this for initialization
	void Start () {
	    rend = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// The offset grows without bound with elapsed time; the texture must wrap for the scroll
		// to repeat.
		float offset = Time.time * scroll_speed;
		rend.material.mainTextureOffset  =new Vector2(offset, 0);
	}
}
