using UnityEngine;

/// <summary>
/// Runs in the editor too: tick doitnow to log the names of every SimpleSprite in the scene once.
/// </summary>
[ExecuteInEditMode]
public class ObjectFinder : MonoBehaviour 
{
	public bool doitnow;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(doitnow)
		{
			Object[] objs = GameObject.FindObjectsOfType(typeof(SimpleSprite));
			
			string names = string.Empty;
			foreach(Object obj in objs)
			{
				SimpleSprite spr = obj as SimpleSprite;
				if(spr != null)
				{
					names += spr.name + "\n";
				}
			}
			
			Debug.Log(names);

		
			// Cleared after one pass so the log is written only once per tick.
			doitnow = false;
		}
	}
}
