/*
 * Picks a landscape side at start from the sign of the accelerometer x value, then flips the
 * screen when the device stays tilted the other way.
 */
using UnityEngine;

public class OrientationManager : MonoBehaviour {
	
    private int m_Frame;
    private int m_FrameToUpdate = 15;

    void Start()
    {
        if(Input.acceleration.x>0)
        {
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
        else
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;   
        }
    }

    void Update()
    {
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            if (Input.acceleration.x > 0.2f)
            {
                // The tilt must stay past 0.2 for m_FrameToUpdate frames in a row (15 by default)
                // before the screen flips. Any frame under that threshold resets the count, so
                // brief jolts are ignored.
                if (++m_Frame >= m_FrameToUpdate)
                {
                    Screen.orientation = ScreenOrientation.LandscapeRight;
                    m_Frame = 0;
                }
            }
            else
            {
                m_Frame = 0;
            }
        }
        else
        {
            if (Input.acceleration.x < -0.2f)
            {
                if (++m_Frame >= m_FrameToUpdate)
                {
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                    m_Frame = 0;
                }
            }
            else
            {
                m_Frame = 0;
            }
        }
    }
}
