/*
 * Registers a path under a time-suffixed name, assigns it to the player's hoMove, and eases speed
 * from 0.01 to StartSpeed over two seconds through Update. Setting Disqulfied pauses the mover two
 * seconds, then resumes it and restarts the ramp.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class SWpathmoverTest : MonoBehaviour
{
	public GameObject path;

	public GameObject PlayerMover;

	public hoMove PlayerHoMove = null;

	public bool OnPath;

	public bool SetSpeed;

	public float startSpeedTime;

	public float StartSpeed;

	public float Speed;

	public bool GameOverTrue;

	public bool Disqulfied;

	public virtual void Start()
	{
		CreatePath(path);
	}

	public virtual void CreatePath(GameObject PathParent)
	{
		PathParent.name = PathParent.name + "@" + DateTime.Now.TimeOfDay;

		WaypointManager.AddPath(PathParent);

        PlayerHoMove.SetPath(WaypointManager.Paths[PathParent.name]);

        ResetSpeed();

        OnPath = true;
    }

	public virtual void NextRoadPath()
	{
	}

	public virtual void ResetSpeed()
	{
        PlayerHoMove.ChangeSpeed(0.01f);
		Speed = 0.01f;
		startSpeedTime = UnityEngine.Time.time;
        SetSpeed = true;
    }

	public virtual void SpeedNutralStart()
	{
		// Elapsed time over 2 is the ramp fraction; one second in gives 0.5, halfway between 0.01
		// and StartSpeed.
		Speed = Mathf.SmoothStep(0.01f, StartSpeed, (UnityEngine.Time.time - startSpeedTime) / 2);
		PlayerHoMove.ChangeSpeed(Speed);
		// SmoothStep clamps the fraction at 1 and then yields StartSpeed exactly, so the ramp ends
		// after two seconds.
		if (Speed == StartSpeed)
		{
			SetSpeed = false;
		}
	}

	public virtual void Update()
	{
		if (OnPath && SetSpeed)
		{
			SpeedNutralStart();
		}
		if (Disqulfied)
		{
			StartCoroutine(GameOver());
		}
	}

	public virtual IEnumerator GameOver()
	{
		// Update starts a coroutine each frame while Disqulfied holds; this flag makes the later
		// ones end at once.
		if (!GameOverTrue)
		{
			GameOverTrue = true;
			OnPath = false;
			PlayerHoMove.Pause();
			yield return new WaitForSeconds(2);
			PlayerHoMove.Resume();
			ResetSpeed();
			Disqulfied = false;
			GameOverTrue = false;
			OnPath = true;
		}
	}
}
