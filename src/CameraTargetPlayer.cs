/*
 * Attaches this holder of camera target points to the main camera and returns a random child on
 * request; the first instance to wake becomes Instance.
 */
using UnityEngine;

public class CameraTargetPlayer : MonoBehaviour {

    private static CameraTargetPlayer mInstance = null;
    public static CameraTargetPlayer Instance
    {
        get
        {
            return mInstance;
        }
    }
    
    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
        
        transform.parent = Camera.main.gameObject.transform;
        transform.localRotation = Quaternion.identity;
    }

    public Transform GetRandomTarget()
    {
        // Integer Random.Range excludes its upper bound, so three children give index 0, 1 or 2.
        return transform.GetChild(Random.Range(0, transform.childCount));
    }
}
