/*
 * Spawns mInstanceCount copies of mTestPrefab in a line from the origin, 0.2 apart along z, once
 * at Start and again every frame while B is held.
 */
using UnityEngine;


public class Instanciate : MonoBehaviour {
	
public GameObject mTestPrefab;
	public int mInstanceCount;
	public Vector3 mRefPosition;
	Quaternion mQuat;

	// Use this for initialization
	void Start () {
		fillwithobjects();
	}
	
	// Update is called once per Frame
	void Update () {

		if (Input.GetKey(KeyCode.B))
		{
			fillwithobjects();
		}

	}



	void fillwithobjects()
	{
		mQuat = Quaternion.identity;
		mRefPosition = new Vector3();

		for (int i = 0 ; i < mInstanceCount ; i++)
		{
		
			GameObject aInstance = (GameObject)Instantiate(mTestPrefab,mRefPosition,mQuat);
			mRefPosition.z += 0.2f;
		
		}
	
	}




}
