/*
 * Keeps this object alive across scene loads, and every descendant too when m_includeChildren is
 * set, by recursing depth-first through the transform tree.
 */
using UnityEngine;
 
public class DontDestroyOnLoad : MonoBehaviour
{
	[SerializeField] private bool m_includeChildren;

	private void Awake()
	{
		DontDestroyOnLoad(this.gameObject);

		if(m_includeChildren)
		{
			Traverse(this.transform);
		}
	}

	private void Traverse(Transform root)
	{
		foreach(Transform child in root)
		{
			DontDestroyOnLoad(child.gameObject);
			Traverse(child);
		}
	}
}
