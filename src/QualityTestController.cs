/*
 * Each frame, reads held keys to switch the GPU quality tier on the shared QualityManager together
 * with Unity's quality level, set a shader level, and pan the main camera across the x and z axes.
 */
using UnityEngine;

public class QualityTestController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Assign three quality levels
		if (Input.GetKey (KeyCode.Alpha1)) {
			// GetKey reports a held key, so this repeats every frame the key stays down; the tier
			// and the Unity quality index are always set as a pair.
			QualityManager.Instance.CurrentGPUQuality = QualityManager.GPUQualitySet.lowQuality;
			QualitySettings.SetQualityLevel(1);
		}
		if (Input.GetKey (KeyCode.Alpha2)) {
			QualityManager.Instance.CurrentGPUQuality = QualityManager.GPUQualitySet.mediumQuality;
			QualitySettings.SetQualityLevel(2);
		}
		if (Input.GetKey (KeyCode.Alpha3)) {
			QualityManager.Instance.CurrentGPUQuality = QualityManager.GPUQualitySet.highQuality;
			QualitySettings.SetQualityLevel(3);
		}

		// Assign three shader levels
		if (Input.GetKey (KeyCode.Keypad0)) {
			// Keypad 0, 1 and 2 pass 100, 200 and 300; if several are held, the last check in this
			// order wins for that frame.
			QualityManager.Instance.SetShaderLevel(100);
		}
		if (Input.GetKey (KeyCode.Keypad1)) {
			QualityManager.Instance.SetShaderLevel(200);
		}
		if (Input.GetKey (KeyCode.Keypad2)) {
			QualityManager.Instance.SetShaderLevel(300);
		}
		
		// Camera controller with keyboard
		if (Input.GetKey (KeyCode.UpArrow)) {
			Vector3 tmpPos = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
			// The step is scaled by frame time, giving 3 units per second; at 60 fps each frame
			// adds about 0.05, and opposite keys held together cancel out.
			tmpPos.z = tmpPos.z + Time.deltaTime * 3f;
			Camera.main.transform.position = tmpPos;
		}
		if (Input.GetKey (KeyCode.DownArrow)) {
			Vector3 tmpPos = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
			tmpPos.z = tmpPos.z - Time.deltaTime * 3f;
			Camera.main.transform.position = tmpPos;
		}
		if (Input.GetKey (KeyCode.LeftArrow)) {
			Vector3 tmpPos = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
			tmpPos.x = tmpPos.x - Time.deltaTime * 3f;
			Camera.main.transform.position = tmpPos;
		}
		if (Input.GetKey (KeyCode.RightArrow)) {
			Vector3 tmpPos = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
			tmpPos.x = tmpPos.x + Time.deltaTime * 3f;
			Camera.main.transform.position = tmpPos;
		}
	}
}
