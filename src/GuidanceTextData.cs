/*
 * A ScriptableObject asset, created from the editor menu, that holds a list of strings.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Create Guidance/TextData", fileName = "GudanceTextData")]
public class GuidanceTextData : ScriptableObject
{
	public List<string> m_text;
	
}
