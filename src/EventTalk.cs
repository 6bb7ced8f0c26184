/*
 * An asset created from the editor menu that holds an event script as an ordered list of
 * EventTalkData steps.
 */
using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------------
//イベントトーク
//---------------------------------------------------------
[CreateAssetMenu(menuName = "Create EventScript/Talk", fileName = "EventTalk")]
public class EventTalk:ScriptableObject
{
	public List<EventTalkData> data;
}
