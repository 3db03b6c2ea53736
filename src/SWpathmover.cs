/*
 * On start, gives the path object a time-of-day name suffix, registers it with WaypointManager,
 * looks it up by that name for the player's hoMove, then messages StartMove.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SWpathmover : MonoBehaviour
{
	public GameObject path;

	public GameObject Player;

	public hoMove PlayerHoMove;

	public virtual void Start()
	{
		path.name = "RuntimePath@" + DateTime.Now.TimeOfDay;
		WaypointManager.AddPath(path);
		PlayerHoMove.SetPath(WaypointManager.Paths[path.name]);
        WaypointManager.AddPath(path);
        Player.SendMessage("StartMove");
    }

	public virtual void Main()
	{
	}
}
