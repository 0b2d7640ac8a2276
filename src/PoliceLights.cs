using UnityEngine;

public class PoliceLights : MonoBehaviour {

	public bool activeLight;

	public GameObject redLight;

	public GameObject blueLight;

	float timer;

	/// <summary>
	/// While activeLight is true the two lights take turns every half second; otherwise both are off.
	/// </summary>
	void Update(){
		timer += Time.deltaTime;
		bool redOn = activeLight && (int)(timer * 2) % 2 == 0;
		redLight.SetActive (redOn);
		blueLight.SetActive (activeLight && !redOn);
	}
}
