/*
 * Unity component contract that returns mission lists from a configuration source or its binary
 * form.
 */
using UnityEngine;
using System.Collections.Generic;


public abstract class BaseMissionConfig : MonoBehaviour
{	
    
    public abstract List<BaseMission> LoadMissionsFromConfigSource();
    public abstract List<BaseMission> LoadMissionsFromConfigSourceBinary();     
}
