/*
 * Holds the references the scene wires in and the whole riding state, and runs the start of a
 * level: three roads are made ready, the first road's path is sent, and the rider is put on the
 * middle lane. Lanes are numbered 1 to 3, and each has its own path parent, PathParent01 to 03.
 * Changing lane registers that lane's path anew from where the Player stands and hands it to
 * PlayerHoMove, which then carries the Player. Speed eases up from startSpeedTime, and distance
 * counting asks for the next road when the mover nears the end of its path.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class PathManagerMy
{
	// what the scene sets
	public GameManager Manager;
	public CentralController[] cc;
	public hoMove PlayerHoMove;
	public GameObject Player;
	public GameObject character;
	public CharacterController controller;
	public GameObject PlayerMesh;
	public BoxCollider PlayerCollider;
	public GameObject CameraMainGO;
	public GameObject CamParent;
	public GameObject FirstPersonCamParent;
	public GameObject PlayerMeshHandsParent;
	public GameObject PlayerMeshColor;
	public GameObject HelmetParent;
	public GameObject ParticlesDust;
	public Light Light01;
	public Light Light02;
	public ShadowSpriteAnimation ShadowSpriteAnimation;
	public AudioSound JumpSound;
	public AudioSound SlideSound;
	public AudioSound OnWoodSound;
	public AudioSound BirdsSound;
	public Transform RoadEndPoint;
	public int Difficulty;
	public bool DesertLevel;
	public int TestRoadIndex;
	public float StartSpeed;
	public float gravity;
	public float jumpForce;
	public float PlayerHight;
	public bool RotateToMover;
	public float PerkRate;
	public bool GoldPickUpTrue;
	public int GoldPickUpCounter;

	// road choice
	public UnityScript.Lang.Array RoadsIndexArray = new UnityScript.Lang.Array ();
	public UnityScript.Lang.Array FirstRoadsArray = new UnityScript.Lang.Array ();
	public UnityScript.Lang.Array SecondRoadsArray = new UnityScript.Lang.Array ();
	public UnityScript.Lang.Array CrossSectionArray = new UnityScript.Lang.Array ();
	public int[] RoadsIndexArrayBuiltin;
	public int RoadsIndexLength;
	public int RoadPick;
	public int RoadsIndexPick;
	public int RoadIndex;
	public bool ChangingTerrain;
	/// <summary>
	/// Ground in use, 1 to 3 from this start value; ChangeTerrainAfterTunnel cycles it.
	/// </summary>
	public int TerrainChoice = 1;
	public int TurnPathCount;
	public int DownHillPathCount;
	public int RiverPathCount;
	public int SinglesSplitCount;
	public bool SplitSingle;
	public int SplitSingleCount;
	public bool Tunnel;
	public int TunnelCount;
	public bool InTunnel;

	// roads in play
	public UnityScript.Lang.Array RoadsArray = new UnityScript.Lang.Array ();
	public GameObject[] RoadsArrayBuiltin;
	public GameObject FirstRoadGO;
	public GameObject SecondRoadGO;
	public GameObject ThirdRoadGO;
	public GameObject ForthRoadGO;
	public RoadInfo FirstRoad;
	public RoadInfo NextRoad;
	public RoadInfo LastRoad;
	public GameObject PathParent01;
	public GameObject PathParent02;
	public GameObject PathParent03;
	public Transform FirstRoadLastWaypoint01;
	public Transform FirstRoadLastWaypoint02;
	public Transform FirstRoadLastWaypoint03;
	public Transform SplitRoadEndPoint;
	public Transform SecondRoadGOEndPoint;
	public bool SplitRoadOn;
	public bool StartOfGame;
	public bool SentInfo;
	public bool ChangingRoad;
	public bool GameOverTrue;

	// perks and gold
	public bool PerkActive;
	public float NextPerkTime;

	// riding
	public bool OnPath;
	/// <summary>
	/// Current lane, 1 to 3; Start sets it to 2, and Add01 and Subtract01 keep it in that range.
	/// </summary>
	public int PathNumber;
	public float Speed;
	/// <summary>
	/// Time.time when Start finished loading the roads; the speed easing counts from here.
	/// </summary>
	public float startSpeedTime;
	public float DistanceOnPath;
	public float LevelDistance;
	public int LevelDistanceInt;
	public Vector2 FirstFingerPos;
	public Vector2 LastFingerPos;
	public float swipeDistanceX;
	public float swipeDistanceY;
	public float SwipeAngle;
	public bool Jumping;
	public bool JumpStarted;
	public bool Falling;
	public bool IsFalling;
	public bool FallStarted;
	public bool FromFalling;
	public bool Sliding;
	public bool TricksJump;
	public bool RampJumpOn;
	public bool JumpFromRamp;
	public bool OnRamp;
	public bool IsOnRamp;
	public bool PlayOnWoodSoundTrue;
	public float CjumpForce;
	public float BikeForce;
	public float ySpeed;
	public int jumpState;
	public float Cgravity = 30;
	public Vector3 moveDirection;
	public Vector3 floorPosition;
	public Vector3 oldCenter;
	public Vector3 oldSize;

	// camera
	public Vector3 CamDefultPosition;
	public Vector3 CamDefultRotation;
	public bool InFirstPersonView;
	public bool CamTricksPosTrue;
	public bool CamToFirstPersonPosTrue;
	public bool FromThirdPerson;
	public bool BigSloapTrue;
	public bool CamToBigSloapPosDesertTrue;
	public int SloapSizeNumber;

	public virtual IEnumerator  Start ()
	{
		// The collider shape and camera pose are read before anything changes them; CamToDefultPos
		// tweens back to CamDefultPosition and CamDefultRotation.
		oldCenter = PlayerCollider.center;
		oldSize = PlayerCollider.size;
		CamDefultPosition = CameraMainGO.transform.localPosition;
		CamDefultRotation = CameraMainGO.transform.localEulerAngles;
		StartOfGame = true;
		
		SelectRoad (19);
		for (int i = 0; i < 3; i++) {
			// No LoadRoad is awaited for i = 0, so RoadsArray[0] has to hold a road once
			// SelectRoad returns; roads 1 and 2 are each loaded and waited for before they are
			// read, and LastRoad ends as RoadsArray[2].
			if (i > 0) 
				yield return StartCoroutine (LoadRoad ());
			LastRoad = (RoadInfo)((GameObject)RoadsArray [i]).GetComponent ("RoadInfo");
			LastRoad.SendEndInfo ();
			LastRoad.ShowMesh ();
		}
		
		FirstRoad = (RoadInfo)((GameObject)RoadsArray [0]).GetComponent ("RoadInfo");
		FirstRoad.SendPathInfo ();
		// The middle lane, matched with PathParent02 below.
		PathNumber = 2;
		StartCoroutine (CreatePath (PathParent02));
		
		// Taken after the roads are loaded, so the two-second speed easing starts only now.
		startSpeedTime = Time.time;
		StartOfGame = false;
	}

	// hands the mover the lane's path, from where the Player stands
	public virtual IEnumerator  CreatePath (GameObject PathParent)
	{
		// The mover starts at waypoint 0, so moving child 0 onto the Player makes it begin where
		// the rider stands instead of jumping there.
		PathParent.transform.GetChild (0).position = Player.transform.position;
		// WaypointManager keys paths by name, so a new suffix makes each call a new entry; it is
		// added to the name already there, so after two switches to one lane it reads like
		// points02@time1@time2, still starting with the parent's own name.
		PathParent.name = PathParent.name + "@" + DateTime.Now.TimeOfDay;
		
		WaypointManager.AddPath (PathParent);
		
		PlayerHoMove.SetPath (WaypointManager.Paths [PathParent.name]);
		
		OnPath = true;
		// Nothing waits before this, so StartCoroutine runs the body to the end at once and the
		// new path is set when StartCoroutine returns.
		yield break;
	}

	public virtual void  Add01 ()
	{
		// At lane 3 nothing happens; from 1 the new lane is 2 (PathParent02), from 2 it is 3
		// (PathParent03).
		if (PathNumber < 3) {
			PathNumber++;
			StartCoroutine (CreatePath (PathNumber == 2 ? PathParent02 : PathParent03));
		}
	}

	public virtual void  Subtract01 ()
	{
		// At lane 1 nothing happens; from 3 the new lane is 2, from 2 it is 1.
		if (PathNumber > 1) {
			PathNumber--;
			StartCoroutine (CreatePath (PathNumber == 2 ? PathParent02 : PathParent01));
		}
	}

	public virtual void  SpeedController ()
	{
		// Mathf.SmoothStep clamps its fraction to 0..1, so speed rises from 0.01 to StartSpeed
		// over two seconds and stays there; with StartSpeed 20, one second in gives 0.01 + 19.99 ×
		// 0.5 ≈ 10.0.
		Speed = Mathf.SmoothStep (0.01f, StartSpeed, (Time.time - startSpeedTime) / 2);
		PlayerHoMove.ChangeSpeed (Speed);
	}

	public virtual void  PlayerDistanceCount ()
	{
		// Both totals grow by speed × frame time, e.g. 20 × 1/60 ≈ 0.33 per frame;
		// LevelDistanceInt drops the fraction.
		DistanceOnPath += Speed * Time.deltaTime;
		LevelDistance += Speed * Time.deltaTime;
		LevelDistanceInt = (int)LevelDistance;
		
		// With 10 waypoints this fires once currentPoint reaches 8; it starts NextRoadPath again
		// on every frame while SentInfo stays false and the mover is that far along.
		if (!SentInfo && PlayerHoMove.currentPoint >= PlayerHoMove.pathContainer.waypoints.Length - 2) 
			StartCoroutine (NextRoadPath ());
	}

	public virtual void  RotatetoPlayerMover ()
	{
		character.transform.rotation = Player.transform.rotation;
	}

	public virtual IEnumerator  JumpStart ()
	{
		PlayerMesh.GetComponent<Animation> ().CrossFade ("Jump");
		// JumpStarted turns true one frame after the animation starts, so code checking it in the
		// same frame still sees false.
		yield return null;
		JumpStarted = true;
	}

	public virtual IEnumerator  FallStart ()
	{
		// The same one-frame delay before FallStarted.
		yield return null;
		FallStarted = true;
	}

	public virtual IEnumerator  JumpEndAnimation ()
	{
		PlayerMesh.GetComponent<Animation> ().CrossFade ("JumpEnd");
		// The collider switched off by StopCollidingTrue comes back, and the ramp and fall flags
		// clear at once; only the return to RideFast waits 0.3 seconds.
		PlayerCollider.enabled = true;
		JumpFromRamp = false;
		FromFalling = false;
		yield return new WaitForSeconds (0.3f);
		AnimationRideFast ();
	}

	public virtual void  StopCollidingTrue ()
	{
		PlayerCollider.enabled = false;
	}

	public virtual void  AnimationRideFast ()
	{
		PlayerMesh.GetComponent<Animation> ().CrossFade ("RideFast");
	}

	public virtual void  CamToDefultPos ()
	{
		CamTricksPosTrue = false;
		// Cancelling first keeps earlier tweens on the camera from writing over these two.
		LeanTween.cancel (CameraMainGO);
		LeanTween.moveLocal (CameraMainGO, CamDefultPosition, 0.5f).setEase (LeanTweenType.easeOutQuad);
		LeanTween.rotateLocal (CameraMainGO, CamDefultRotation, 0.5f).setEase (LeanTweenType.easeOutQuad);
	}

	public virtual IEnumerator  CamToSlidePos ()
	{
		// The position is taken at the call, and no tween is cancelled first; the camera drops
		// over 0.2 seconds and, one second after the call, goes back to this position, not to the
		// default pose.
		Vector3 CamPosition = CameraMainGO.transform.localPosition;
		LeanTween.moveLocal (CameraMainGO, CamPosition - new Vector3 (0, 0.5f, 0), 0.2f).setEase (LeanTweenType.easeOutQuad);
		yield return new WaitForSeconds (1.0f);
		LeanTween.moveLocal (CameraMainGO, CamPosition, 0.2f).setEase (LeanTweenType.easeOutQuad);
	}

	public virtual void  PlayJumpSound ()
	{
		StartCoroutine (JumpSound.PlaySound ());
	}

	public virtual IEnumerator  PlaySlideSound ()
	{
		// Yielding the inner coroutine makes whoever waits on this one wait until the sound's
		// coroutine ends; PlayJumpSound and PlayOnWoodSound only start theirs.
		yield return StartCoroutine (SlideSound.PlaySound ());
	}

	public virtual void  PlayOnWoodSound ()
	{
		StartCoroutine (OnWoodSound.PlaySound ());
	}

	public virtual IEnumerator  PlayBirdsSounds ()
	{
		yield return StartCoroutine (BirdsSound.PlaySound ());
	}

	// the roads after the tunnel get the next ground
	public virtual IEnumerator  ChangeTerrainAfterTunnel ()
	{
		// Cycles 1 → 2 → 3 → 1, e.g. 3 % 3 + 1 = 1.
		TerrainChoice = TerrainChoice % 3 + 1;
		yield break;
	}
}
