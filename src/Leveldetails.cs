/*
 * Plain data classes serialized to JSON. The base class holds rotation and ball settings, a main
 * level adds its sub-levels and default ball positions, and a sub-level adds its main level number
 * and a duration.
 */
using UnityEngine;
using System.Collections.Generic;

public class Leveldetails {
	public int levelNo;
	public bool isCircleRotating;
	public bool isCannonRotating; 
	public float cannonRotationSpeed;
	public float circleRotationSpeed;
	public int totalNoOfBalls;
	public RotationDirection cannonRotationDirection;
	public RotationDirection circleRotationDirection;
}

public class MainLevelDetails : Leveldetails{
	public Dictionary<int,SubLevelDetails> subLevels = new Dictionary<int, SubLevelDetails>();
	public List<Vector3Serializer> defaultBallList = new List<Vector3Serializer> ();

	public int GetNoOfDefaultBalls(){
		return defaultBallList.Count;
	}

	public int GetNoOfSubLevels(){
		return subLevels.Count;
	}
}

public class SubLevelDetails : Leveldetails{
	public int mainLevelNo;
	/// <summary>
	/// Seconds that SubLevelLoop waits before moving to the next sub-level.
	/// </summary>
	public float time;
}

[System.Serializable]
public class Vector3Serializer
{
    public float x, y, z;    

	public Vector3Serializer(Vector3 v3)
    {
        this.x = v3.x;
        this.y = v3.y;
        this.z = v3.z;
    }

    public void Fill(Vector3 v3)
    {
        this.x = v3.x;
        this.y = v3.y;
        this.z = v3.z;
    }

    /// <summary>
    /// Left out of the JSON so only x, y and z are written. The getter always returns z as 0, so a
    /// stored (1, 2, -1) reads back as (1, 2, 0).
    /// </summary>
    [Newtonsoft.Json.JsonIgnoreAttribute]
    public Vector3 V3
    {
        get
        {
            return new Vector3(x, y, 0);
        }
        set
        {
			Fill(value);
        }
    }
}
