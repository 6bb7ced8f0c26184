/*
 * A ScriptableObject asset, created from the editor menu, that holds a list of strings.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Create CommonTextData/TextData", fileName = "TextData")]
public class CommonTextData : ScriptableObject
{
	public List<string> m_text;
	
}
