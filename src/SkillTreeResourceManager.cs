using UnityEngine;

public class SkillTreeResourceManager : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}

//======================================================//
// END
//======================================================//
