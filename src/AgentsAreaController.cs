/*
 * Turns a configured group of scene objects on or off together.
 */
using UnityEngine;

public class AgentsAreaController : MonoBehaviour {

	public GameObject[] m_objectsToEnable;

	public void LockArea(bool shouldEnable){
		for(int i = 0; i < m_objectsToEnable.Length ; i++){
			m_objectsToEnable[i].SetActive(shouldEnable);
		}
	}

	void Awake(){
		// Runs at load, so the group starts inactive.
		LockArea (false);
	}
		
}
