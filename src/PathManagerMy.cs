/*
 * Builds an endless road out of prefab pieces and moves the rider along it, including lane
 * changes, jumps, slides, falls and camera moves. Road pieces are kept in RoadsArray in travel
 * order, with slots 0, 1 and 2 as the current, next and last road. NextRoadPath advances the
 * chain: it pulls path and end info from those roads, builds the path for the current lane and
 * unspawns roads that are not in use. It then calls LoadRoad, where RoadsOrder and SelectRoadIndex
 * choose a prefab index and SelectRoad spawns it at RoadEndPoint. Countdown fields such as
 * TurnPathCount, RiverPathCount and TunnelCount persist between calls and force special pieces.
 * Update reads touch swipes or arrow keys and applies jump, ramp, fall and height rules to the
 * character relative to Player.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

public partial class PathManagerMy : MonoBehaviour
{

	/// <summary>
	/// Picks a random base road from the list for the current Difficulty and copies that list into
	/// RoadsIndexArrayBuiltin. Difficulty must be 1 to 6, because only those values fill the list
	/// that RoadPick indexes. ChangingTerrain forces road 17, and DesertLevel overrides everything
	/// with a road from 41 to 56.
	/// </summary>
	public virtual void  RoadsOrder ()
	{
		RoadsIndexArray.Clear ();
		RoadsIndexArray = new UnityScript.Lang.Array ();
		
		if (Difficulty == 1) 
			RoadsIndexArray = new UnityScript.Lang.Array (new object[]{15, 16, 19, 21, 22, 28, 29});
		if (Difficulty == 2) 
			RoadsIndexArray = new UnityScript.Lang.Array (new object[]{23, 24, 27, 30, 31, 32, 34, 35});
		if (Difficulty == 3) 
			RoadsIndexArray = new UnityScript.Lang.Array (new object[]{23, 24, 27, 30, 31, 32, 20, 25, 26, 34, 35});
		if (Difficulty == 4) {
			RoadsIndexArray = new UnityScript.Lang.Array (new object[]{23, 24, 27, 30, 31, 32, 20, 25, 26});
			RoadsIndexArray.Add (33, new object[]{36, 34, 35});
		}
		if ((Difficulty == 5 || Difficulty == 6)) {
			RoadsIndexArray = FirstRoadsArray.Concat (SecondRoadsArray, new object[0]);
			RoadsIndexArray = RoadsIndexArray.Concat (CrossSectionArray, new object[0]);
			RoadsIndexArray = new UnityScript.Lang.Array (new object[]{15, 16, 19, 21, 22, 28, 29, 23, 24, 27, 30, 31, 32, 20, 25, 26, 33, 36, 34, 35, 17});
		}
		
		// Random.Range with ints excludes the upper bound, so RoadPick is always a valid index
		// from 0 to length-1. For example, the seven roads of Difficulty 1 give picks 0 to 6.
		RoadsIndexLength = RoadsIndexArray.length;
		
		RoadPick = (Random.Range (0, RoadsIndexLength));
		RoadsIndexPick = ((int)(RoadsIndexArray [RoadPick]));
		
		// This runs after the pick has been made, so a one-element list still yields its single
		// road, and only RoadsIndexArrayBuiltin receives the replacement list.
		if (RoadsIndexLength == 1)
			RoadsIndexArray = new UnityScript.Lang.Array (new object[]{0, 1, 2, 3});
		
		RoadIndex = RoadsIndexPick;
		
		if (ChangingTerrain) 
			RoadIndex = 17;
		
		RoadsIndexArrayBuiltin = (int[])RoadsIndexArray.ToBuiltin (typeof(int));
		
		// Checked after ChangingTerrain, so on a desert level the desert pick wins even while the
		// terrain is changing.
		if (DesertLevel) 
			RoadIndex = Random.Range (41, 57);
	}

	/// <summary>
	/// Index selection must finish before SelectRoad reads RoadIndex, which is why it is awaited
	/// first.
	/// </summary>
	public virtual IEnumerator  LoadRoad ()
	{
		yield return StartCoroutine ("SelectRoadIndex");
		
		SelectRoad (RoadIndex);
	}

	/// <summary>
	/// Starts from the RoadsOrder pick and then applies the countdown rules in a fixed order, so a
	/// later rule overrides an earlier one when several fire on the same call. The order is river,
	/// downhill, turn, single split, road 18 remap, test override, split single, then tunnel.
	/// </summary>
	public virtual IEnumerator  SelectRoadIndex ()
	{
		yield return StartCoroutine ("RoadsOrder");
		
		// Each call to this method is one spawned road, and every countdown drops by one per road.
		TurnPathCount--;
		DownHillPathCount--;
		RiverPathCount--;
		SinglesSplitCount--;
		
		if (RiverPathCount == 0) {
			
			if ((Random.value <= 0.5f)) 
				RoadIndex = 36;
			else 
				RoadIndex = 33;
			
			if (DesertLevel) 
				RoadIndex = 45;
			
			// The river piece returns after 3 to 5 more roads, because the int range excludes 6.
			RiverPathCount = Random.Range (3, 6);
		}
		
		if (DownHillPathCount == 0) {
			
			if ((Random.value <= 0.5f)) 
				RoadIndex = 23;
			else 
				RoadIndex = 19;
			
			if (DesertLevel) 
				if ((Random.value <= 0.5f)) 
					RoadIndex = 44;
				else 
					RoadIndex = 42;
			
			DownHillPathCount = Random.Range (6, 10);
		}
		
		// A turn lead-in comes one road before the turn. At count 1 this picks 28 or 29, and at
		// count 0 it picks 25 to 29, then resets to 4 to 6 roads.
		if (TurnPathCount == 1) {
			
			RoadIndex = Random.Range (28, 30);
			
			if (DesertLevel) 
				RoadIndex = Random.Range (43, 51);
		}
		
		if (TurnPathCount == 0) {
			
			RoadIndex = Random.Range (25, 30);
			
			if (DesertLevel) 
				if ((Random.value <= 0.5f)) 
					RoadIndex = 54;
				else 
					RoadIndex = 53;
			
			TurnPathCount = Random.Range (4, 7);
		}
		
		if (SinglesSplitCount == 0) {
			
			if ((Random.value <= 0.5f)) 
				RoadIndex = 35;
			else 
				RoadIndex = 34;
			
			if (DesertLevel) 
				RoadIndex = 57;
			
			// On desert levels the count is not reset here, so it falls to -1 on the next call and
			// triggers the desert branch below.
			if (!DesertLevel) 
				SinglesSplitCount = Random.Range (5, 10);
		}
		
		if (DesertLevel) {
			// Trace: the desert count hits 0 and gives road 57, then next call it is -1. That
			// starts a split-single run of 1 to 3 roads and resets the count to 5 to 9.
			if (SinglesSplitCount == -1) 
			{
				SplitSingle = true;
				SplitSingleCount = Random.Range (1, 4);
				SinglesSplitCount = Random.Range (5, 10);
			}
		}
		
		// Road 18 is kept for the tunnel branch below. A base pick of 18 becomes 17, so 18 only
		// appears while Tunnel is set.
		if (RoadIndex == 18) 
			RoadIndex = 17;
		
		if (Manager.TestLocal) 
			RoadIndex = TestRoadIndex;
		
		// -1 is the value left after a split-single run closes. Moving it to -2 tells RoadsList to
		// show the fourth road's mesh when the next road arrives.
		if (SplitSingleCount == -1) 
			SplitSingleCount--;
		
		// Trace with SplitSingleCount 2: the first call picks from 37 to 39 and leaves 1, and the
		// second call picks 40, or 60 in the desert, ends the run and leaves -1. Split roads also
		// cancel any tunnel.
		if (SplitSingle) {
			
			Tunnel = false;
			RoadIndex = Random.Range (37, 40);
			
			if (DesertLevel) 
				RoadIndex = (Random.Range (58, 60));
			
			SplitSingleCount--;
			
			if (SplitSingleCount == 0) {
				
				RoadIndex = 40;
				
				if (DesertLevel) 
					RoadIndex = 60;
				
				SplitSingle = false;
				SplitSingleCount--;
			}
		}
		
		// A pending tunnel is dropped half the time unless the terrain is changing. Otherwise road
		// 18 repeats until TunnelCount reaches 0.
		if (Tunnel) {
			if ((Random.value > 0.5f) && !ChangingTerrain) {
				TunnelCount = 0;
				Tunnel = false;
			}
			if (Tunnel) {
				RoadIndex = 18;
				
				TunnelCount--;
				
				if (TunnelCount == 0) {
					Tunnel = false;
					
					// The terrain change is started only when the last tunnel road is chosen, and
					// the flag is then cleared so it happens once.
					if (ChangingTerrain) {
						StartCoroutine (ChangeTerrainAfterTunnel ());
						ChangingTerrain = false;
					}
				}
			}
		}
	}

	public virtual void  SelectRoad (int index)
	{
		// cc is indexed directly by RoadIndex, so every index the selection can produce, up to 60,
		// must have an entry.
		StartCoroutine (cc [index].SpawnPrefab (RoadEndPoint.position, RoadEndPoint.transform.rotation));
	}

	/// <summary>
	/// The three lane parents are stored here, and PathNumber 1 to 3 later selects one of them in
	/// NextRoadPath and SingleConnector.
	/// </summary>
	public virtual void  RoadPathInfo (GameObject path01, GameObject path02, GameObject path03)
	{
		PathParent01 = path01;
		PathParent02 = path02;
		PathParent03 = path03;
	}

	public virtual void  RoadEndInfo (Transform EndPoint)
	{
		RoadEndPoint = EndPoint;
	}

	public virtual void  RoadEndWaypointsInfo (Transform LastWaypoint01, Transform LastWaypoint02, Transform LastWaypoint03)
	{
		FirstRoadLastWaypoint01 = LastWaypoint01;
		FirstRoadLastWaypoint02 = LastWaypoint02;
		FirstRoadLastWaypoint03 = LastWaypoint03;
	}

	// we send new road game objects
	public virtual void  RoadsList (GameObject NewRoad)
	{
		RoadsArray.Add (NewRoad);
		RoadsArrayBuiltin = (GameObject[])RoadsArray.ToBuiltin (typeof(GameObject));
		
		// -2 is set by SelectRoadIndex after a split-single run. The fourth road's mesh is shown
		// once, and the count then moves to -3 so this does not repeat.
		if (SplitSingleCount == -2) {
			
			ForthRoadGO = RoadsArrayBuiltin [3];
			
			RoadInfo forthRoad = (RoadInfo)ForthRoadGO.GetComponent ("RoadInfo");
			forthRoad.ShowMesh ();
			SplitSingleCount--;
		}
	}

	/// <summary>
	/// Only the current road, slot 0, is moved into its split position. SplitRoadBack undoes the
	/// same road and clears SplitRoadOn first.
	/// </summary>
	public virtual void  SplitRoad ()
	{
		FirstRoadGO = (GameObject)RoadsArray [0];
		FirstRoad = (RoadInfo)FirstRoadGO.GetComponent ("RoadInfo");
		FirstRoad.SplitPosition ();
		FirstRoad.ShowMesh ();
		FirstRoad.InUse ();
		SplitRoadOn = true;
	}

	public virtual void  SplitRoadBack ()
	{
		SplitRoadOn = false;
		FirstRoadGO = (GameObject)RoadsArray [0];
		FirstRoad = (RoadInfo)FirstRoadGO.GetComponent ("RoadInfo");
		FirstRoad.SplitPositionBack ();
		FirstRoad.ShowMesh ();
		FirstRoad.InUse ();
	}

	/// <summary>
	/// Places the next road, slot 1, at the split end point so the chain continues from the split
	/// branch instead of the normal end.
	/// </summary>
	public virtual void  SplitRoadEndInfo (Transform EndPoint)
	{
		SplitRoadEndPoint = EndPoint;
		
		SecondRoadGO = (GameObject)RoadsArray [1];
		NextRoad = (RoadInfo)SecondRoadGO.GetComponent ("RoadInfo");
		SecondRoadGO.transform.position = SplitRoadEndPoint.position;
		SecondRoadGO.transform.rotation = SplitRoadEndPoint.rotation;
		NextRoad.SendEndInfoForSplit ();
		NextRoad.ShowMesh ();
		NextRoad.InUse ();
	}

	/// <summary>
	/// Aligns the last road, slot 2, to the next road's end, chaining the three roads end to end.
	/// </summary>
	public virtual void  NextRoadEndInfo (Transform EndPoint)
	{
		SecondRoadGOEndPoint = EndPoint;
		
		ThirdRoadGO = (GameObject)RoadsArray [2];
		LastRoad = (RoadInfo)ThirdRoadGO.GetComponent ("RoadInfo");
		ThirdRoadGO.transform.position = SecondRoadGOEndPoint.position;
		ThirdRoadGO.transform.rotation = SecondRoadGOEndPoint.rotation;
	}

	/// <summary>
	/// Replaces the next and last roads with two split-single pieces. Each Pop removes the array's
	/// tail, so with exactly three roads only the current one stays. One-frame yields separate each
	/// spawn. The outer check means the DesertLevel lines inside never change the pick.
	/// </summary>
	public virtual IEnumerator  SplitRoadSingle ()
	{
		if (!DesertLevel) {
			
			SecondRoadGO = (GameObject)RoadsArray [1];
			NextRoad = (RoadInfo)SecondRoadGO.GetComponent ("RoadInfo");
			NextRoad.NotInUse ();
			NextRoad.UnSpawn ();
			
			ThirdRoadGO = (GameObject)RoadsArray [2];
			LastRoad = (RoadInfo)ThirdRoadGO.GetComponent ("RoadInfo");
			LastRoad.NotInUse ();
			LastRoad.UnSpawn ();
			
			RoadsArray.Pop ();
			
			RoadsArray.Pop ();
			
			yield return null;
			
			RoadIndex = Random.Range (37, 40);
			
			if (DesertLevel) 
				RoadIndex = Random.Range (58, 60);
			
			StartCoroutine (cc [RoadIndex].SpawnPrefab (RoadEndPoint.position, RoadEndPoint.transform.rotation));
			
			yield return null;
			
			RoadIndex = Random.Range (37, 40);
			
			if (DesertLevel) 
				RoadIndex = Random.Range (58, 60);
			
			StartCoroutine (cc [RoadIndex].SpawnPrefab (RoadEndPoint.position, RoadEndPoint.transform.rotation));
			
			yield return null;
			
			// After the two replacements spawn, the current road is split and a run of 1 to 3 more
			// split roads is queued through SplitSingleCount.
			SplitRoad ();
			SplitSingle = true;
			SplitSingleCount = Random.Range (1, 4);
		}
	}

	public virtual void  SingleConnector ()
	{
		// Forces the middle lane, because a single connector only has the PathParent02 path.
		PathNumber = 2;
		
		StartCoroutine (CreatePath (PathParent02));
	}

	public virtual void  TunnelRoad ()
	{
		Tunnel = true;
		
		// The int ranges give 2 or 3 tunnel roads, or 2 to 4 while the terrain is changing.
		TunnelCount = Random.Range (2, 4);
		if (ChangingTerrain) 
			TunnelCount = Random.Range (2, 5);
	}

	public virtual void  InTunnelRoadTrue ()
	{
		InTunnel = true;
	}

	public virtual void  InTunnelRoadFalse ()
	{
		// Leaving a tunnel also clears the split-road flag.
		InTunnel = false;
		SplitRoadOn = false;
	}

	/// <summary>
	/// Advances the chain by one road. Path info comes from the next road, end info from the last,
	/// and end waypoints from the current one. A frame is then yielded so those callbacks land
	/// before the lane path is built.
	/// </summary>
	public virtual IEnumerator  NextRoadPath ()
	{
		if (!GameOverTrue) 
			StartCoroutine (PlayBirdsSounds ());
		
		SentInfo = true;
		
		ChangingRoad = true;
		
		SecondRoadGO = (GameObject)RoadsArray [1];
		NextRoad = (RoadInfo)SecondRoadGO.GetComponent ("RoadInfo");
		NextRoad.SendPathInfo ();
		
		ThirdRoadGO = (GameObject)RoadsArray [2];
		LastRoad = (RoadInfo)ThirdRoadGO.GetComponent ("RoadInfo");
		LastRoad.SendEndInfo ();
		LastRoad.ShowMesh ();
		
		FirstRoadGO = (GameObject)RoadsArray [0];
		FirstRoad = (RoadInfo)FirstRoadGO.GetComponent ("RoadInfo");
		FirstRoad.SendEndWaypointsInfo ();
		
		yield return null;
		
		if (PathNumber == 1) 
			StartCoroutine (CreatePath (PathParent01));
		if (PathNumber == 2) 
			StartCoroutine (CreatePath (PathParent02));
		if (PathNumber == 3) 
			StartCoroutine (CreatePath (PathParent03));
		
		DistanceOnPath = 0;
		RoadIndex++;
		
		// Unused roads are cleared before the new one loads, and the old first road is removed
		// from slot 0 with Shift. It is unspawned half a second later, after the rider has moved
		// onto the new path.
		yield return StartCoroutine ("UnSpawnUnusedRoads");
		
		FirstRoad.NotInUse ();
		
		yield return StartCoroutine ("LoadRoad");
		
		RoadsArray.Shift ();
		
		yield return new WaitForSeconds (0.5f);
		
		if (!GameOverTrue) 
			FirstRoad.UnSpawn ();
		
		SentInfo = false;
	}

	/// <summary>
	/// Marks every child road not in use, waits a frame, then marks the three active roads in use
	/// again before the UnSpawn broadcast. DontRequireReceiver keeps children without those methods
	/// from raising errors.
	/// </summary>
	public virtual IEnumerator  UnSpawnUnusedRoads ()
	{
		BroadcastMessage ("NotInUse", SendMessageOptions.DontRequireReceiver);
		
		yield return null;
		FirstRoad.InUse ();
		NextRoad.InUse ();
		LastRoad.InUse ();
		BroadcastMessage ("UnSpawn", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void  JumpUp ()
	{
		if (!Jumping && !Falling) {
			Jumping = true;
			JumpStarted = false;
			
			// Faster riders jump higher: at speed 30 or more the force is 15 to 20, and below 30
			// it is 10 to 15. Unlike the swipe jump, this path adds no BikeForce.
			if (Speed >= 30) 
				CjumpForce = Random.Range (15f, 20f);
			else if (Speed < 30) 
				CjumpForce = Random.Range (10f, 15f);
			
			ySpeed -= jumpForce;
			jumpState = 1;
			moveDirection.y = CjumpForce;
			StartCoroutine (JumpStart ());
		}
	}

	/// <summary>
	/// BikeIndex 0 to 4 maps to force 0, 2, 3, 4 and 5. Any other value leaves BikeForce unchanged.
	/// </summary>
	public virtual void  BikeStats (object BikeIndex)
	{
		if (RuntimeServices.EqualityOperator (BikeIndex, 0)) 
			BikeForce = 0;
		if (RuntimeServices.EqualityOperator (BikeIndex, 1)) 
			BikeForce = 2;
		if (RuntimeServices.EqualityOperator (BikeIndex, 2)) 
			BikeForce = 3;
		if (RuntimeServices.EqualityOperator (BikeIndex, 3)) 
			BikeForce = 4;
		if (RuntimeServices.EqualityOperator (BikeIndex, 4)) 
			BikeForce = 5;
	}

	public virtual void  Update ()
	{
		// on mobile devices
		if ((OnPath && !GameOverTrue)) {
			
			// LastFingerPos holds the touch start and FirstFingerPos the latest position, so the
			// swipe vector below runs from end to start.
			foreach (Touch touch in Input.touches) 
			{
				if (touch.phase == TouchPhase.Began) 
				{
					FirstFingerPos = touch.position;
					LastFingerPos = touch.position;
					swipeDistanceX = 0;
					swipeDistanceY = 0;
				}
				if (touch.phase == TouchPhase.Moved) 
				{
					FirstFingerPos = touch.position;
					swipeDistanceX = Mathf.Abs (LastFingerPos.x - FirstFingerPos.x);
					swipeDistanceY = Mathf.Abs (LastFingerPos.y - FirstFingerPos.y);
				}
				if (touch.phase == TouchPhase.Ended) 
				{
					// Atan2(x, y) measures from the vertical axis. A right swipe gives a negative
					// dx and about -90 degrees, which calls Subtract01. A left swipe gives +90 and
					// calls Add01. An upward swipe gives about ±180 and jumps, and a downward
					// swipe gives about 0 and slides.
					SwipeAngle = ((Mathf.Atan2 ((LastFingerPos.x - FirstFingerPos.x), (LastFingerPos.y - FirstFingerPos.y)) * 180) / Mathf.PI);
					// The lanes run from 1 to 3, so a swipe is ignored at the outer lane in that
					// direction. The 40-pixel minimum filters out taps.
					if (((((SwipeAngle > 60) && (SwipeAngle < 120)) && (swipeDistanceX > 40)) && PathNumber != 3)) 
						Add01 ();
					if (((((SwipeAngle < -60) && (SwipeAngle > -120)) && (swipeDistanceX > 40)) && PathNumber != 1))
						Subtract01 ();
					if (((((SwipeAngle > 150) && !Jumping) && !Falling) || ((((SwipeAngle < -150) && (swipeDistanceY > 40)) && !Jumping) && !Falling))) {
						PlayJumpSound ();
						Jumping = true;
						JumpStarted = false;
						if ((DesertLevel && BigSloapTrue)) {
							LeanTween.rotateLocal (CameraMainGO, new Vector3 (29f, 354f, 356f), 0.1f).setEase (LeanTweenType.easeOutQuad);
							LeanTween.moveLocal (CameraMainGO, new Vector3 (0, 0.9f, -0.3f), 0.1f).setEase (LeanTweenType.easeOutQuad);
						}
						if (Speed >= 30) 
							CjumpForce = Random.Range (15f, 20f);
						else if (Speed < 30) 
							CjumpForce = Random.Range (10f, 15f);
						ySpeed -= jumpForce;
						// BikeForce adds a fifth of itself to the jump. For example, bike force 5
						// adds 1 to a force of 10 to 20.
						moveDirection.y = CjumpForce + (BikeForce / 5);
						StartCoroutine (JumpStart ());
					}
					if ((((((SwipeAngle > -30) && (SwipeAngle < 30)) && (swipeDistanceY > 40)) && !Jumping) && !Sliding)) 
						StartCoroutine (Slide ());
				}
			}
			
			// On PC - simulate swipe
			if (Input.GetKeyDown (KeyCode.LeftArrow)) 
				Add01 ();
			if (Input.GetKeyDown (KeyCode.RightArrow)) 
				Subtract01 ();
			if (((Input.GetKey (("down"))) && (((!Jumping && !Sliding)))))
				StartCoroutine (Slide ());
			if ((((Input.GetKeyDown (("up"))) && (((!Jumping && !Falling))))))
			{
				PlayJumpSound ();
				Jumping = true;
				JumpStarted = false;
				
				if (Speed >= 30) 
					CjumpForce = Random.Range (15f, 20f);
				else if (Speed < 30) 
					CjumpForce = Random.Range (10f, 15f);
				
				if ((DesertLevel && BigSloapTrue)) {
					LeanTween.rotateLocal (CameraMainGO, new Vector3 (29f, 354f, 356f), 0.1f).setEase (LeanTweenType.easeOutQuad);
					LeanTween.moveLocal (CameraMainGO, new Vector3 (0, 0.9f, -0.3f), 0.1f).setEase (LeanTweenType.easeOutQuad);
				}
				ySpeed -= jumpForce;
				
				moveDirection.y = CjumpForce + (BikeForce / 5);
				
				StartCoroutine (JumpStart ());
			}
			
			// A ramp jump reuses the last CjumpForce and adds the full BikeForce, not a fifth of
			// it. It also fires while a tricks jump is in progress.
			if ((RampJumpOn && !Jumping) || (RampJumpOn && TricksJump)) 
			{
				PlayJumpSound ();
				TricksJump = false;
				JumpFromRamp = true;
				StopCollidingTrue ();
				Light01.intensity = 1.2f;
				Light02.intensity = 1.2f;
				
				Jumping = true;
				JumpStarted = false;
				moveDirection.y = CjumpForce + BikeForce;
				StartCoroutine (JumpStart ());
			}
			
			// A fall keeps the character on Player's x and z and heading, and pulls it down by
			// Cgravity through the controller. Landing is tested only after FallStarted is set.
			if ((Jumping == false && Falling)) {
				
				if (IsFalling) {
					StartCoroutine (FallStart ());
					OnRamp = false;
					PlayOnWoodSoundTrue = false;
					IsFalling = false;
				}
				
				character.transform.eulerAngles = new Vector3 (0, Player.transform.eulerAngles.y, 0);
				character.transform.position = new Vector3 (Player.transform.position.x, character.transform.position.y, character.transform.position.z);
				character.transform.position = new Vector3 (character.transform.position.x, character.transform.position.y, Player.transform.position.z);
				
				moveDirection.y -= (Cgravity * Time.deltaTime);
				controller.Move (moveDirection * Time.deltaTime);
				
				if (FallStarted) {
					if (!(character.transform.position.y > Player.transform.position.y)) {
						
						character.transform.position = new Vector3 (character.transform.position.x, Player.transform.position.y, character.transform.position.z);
						character.transform.position = Player.transform.position;
						character.transform.rotation = Player.transform.rotation;
						
						Jumping = false;
						Cgravity = 30;
						
						Falling = false;
						FromFalling = true;
						StartCoroutine (JumpEndAnimation ());
						
						FallStarted = false;
						
						floorPosition.y = 0;
						ySpeed = 0;
					}
				}
			}
			
			// for jumps
			if (OnRamp) {
				
				if (!PlayOnWoodSoundTrue) {
					PlayOnWoodSoundTrue = true;
					PlayOnWoodSound ();
				}
				
				RaycastHit hit = new RaycastHit ();
				
				// Only layer 10 is hit, so the ramp floor is found and other geometry is ignored.
				int layer = (1 << 10);
				
				if ((Physics.Raycast ((character.transform.position + new Vector3 (0, 0.5f, 0)), Vector3.down, out hit, 10, layer))) {
					floorPosition = hit.point;
					IsOnRamp = true;
				}
				
				// ySpeed accumulates gravity each frame and is subtracted from height. When the
				// character reaches the floor point it is snapped there and the jump ends.
				ySpeed += gravity * Time.deltaTime;

				character.transform.position = new Vector3 (Player.transform.position.x, character.transform.position.y, character.transform.position.z);
				character.transform.position = new Vector3 (character.transform.position.x, character.transform.position.y, Player.transform.position.z);
				character.transform.position = new Vector3 (character.transform.position.x, character.transform.position.y - ySpeed, character.transform.position.z);
				
				
				if ((IsOnRamp && !(character.transform.position.y > floorPosition.y))) {
					ySpeed = 0;
					jumpState = 0;
					Jumping = false;
					Cgravity = 30;
					character.transform.position = new Vector3 (character.transform.position.x, floorPosition.y, character.transform.position.z);
				}
				
				if (IsOnRamp) {
					
					// While jumping, the ramp state ends when no layer-10 surface lies within 20
					// units below. While riding it, having no surface within 10 units starts a
					// fall instead.
					if ((Jumping && !Physics.Raycast ((character.transform.position + new Vector3 (0, 1, 0)), Vector3.down, out hit, 20, layer))) {
						IsOnRamp = false;
						OnRamp = false;
						PlayOnWoodSoundTrue = false;
						IsFalling = false;
					}
					
					if ((((!Jumping && IsOnRamp)) && !Physics.Raycast ((character.transform.position + new Vector3 (0, 1, 0)), Vector3.down, out hit, 10, layer))) {
						Falling = true;
						IsFalling = true;
						IsOnRamp = false;
					}
				}
			}
			
			
			// Caps local height at 15, or at 1.5 inside a tunnel.
			if (!(character.transform.localPosition.y < 15)) 
			{
				character.transform.localPosition = new Vector3 (character.transform.localPosition.x, 15, character.transform.localPosition.z);
			}
			
			if (InTunnel)
			{
				if (!(character.transform.localPosition.y < 1.5f)) 
				{
					character.transform.localPosition = new Vector3 (character.transform.localPosition.x, 1.5f, character.transform.localPosition.z);
				}
			}
			
			// Test for terrain collisions
			if ((character.transform.position.y > Player.transform.position.y) == false) {
				character.transform.position = new Vector3 (character.transform.position.x, Player.transform.position.y, character.transform.position.z);
			}
			
			if (Jumping) {
				character.transform.eulerAngles = new Vector3 (0, Player.transform.eulerAngles.y, 0);
				character.transform.position = new Vector3 (Player.transform.position.x, character.transform.position.y, character.transform.position.z);
				character.transform.position = new Vector3 (character.transform.position.x, character.transform.position.y, Player.transform.position.z);
				
				moveDirection.y -= (Cgravity * Time.deltaTime);
				controller.Move (moveDirection * Time.deltaTime);
				
				// Landing is tested only once JumpStarted is set, so a jump that begins at ground
				// height is not ended on its first frame.
				if (JumpStarted) {
					if (CamTricksPosTrue && !RampJumpOn) {
						// A tricks camera returns to the default pose once the character drops to
						// within PlayerHight of the ground.
						if ((((character.transform.position.y - PlayerHight) > Player.transform.position.y) == false) && !Sliding) {
							FromThirdPerson = true;
							CamToDefultPos ();
						}
					}
					
					if (!(character.transform.position.y > Player.transform.position.y)) {
						Jumping = false;
						JumpStarted = false;
						Cgravity = 30;
						
						character.transform.position = new Vector3 (character.transform.position.x, Player.transform.position.y, character.transform.position.z);
						character.transform.position = Player.transform.position;
						character.transform.rotation = Player.transform.rotation;
						
						StartCoroutine (JumpEndAnimation ());
						
						floorPosition.y = 0;
						ySpeed = 0;
					}
				}
			}
			
			PlayerDistanceCount ();
			
			if (OnPath) 
				SpeedController ();
			
			if (RotateToMover) 
				RotatetoPlayerMover ();
			
		}  // end if(OnPath ==true && GameOverTrue == false)
		
	} // END OF UPDATE

	/// <summary>
	/// Shrinks the collider to a fifth of its height, with its centre lowered to 0, for one second,
	/// then restores the saved size. The dust stays on for one more second. The guard ignores a
	/// repeat call while a slide is running.
	/// </summary>
	public virtual IEnumerator  Slide ()
	{
		if (!Jumping && !Sliding) {
			Sliding = true;
			StartCoroutine (CamToSlidePos ());
			ParticlesDust.SetActive (true);
			StartCoroutine (PlaySlideSound ());
			PlayerMesh.GetComponent<Animation> ().CrossFade ("Slide");
			ShadowSpriteAnimation.SlidePlay ();
			PlayerCollider.center = new Vector3 (0, 0, oldCenter.z);
			PlayerCollider.size = new Vector3 (oldSize.x, oldSize.y / 5, oldSize.z);
			yield return new WaitForSeconds (1.0f);
			Sliding = false;
			PlayerCollider.center = new Vector3 (0, oldCenter.y, oldCenter.z);
			PlayerCollider.size = new Vector3 (oldSize.x, oldSize.y, oldSize.z);
			AnimationRideFast ();
			yield return new WaitForSeconds (1.0f);
			ParticlesDust.SetActive (false);
		}
	}

	public virtual void  ThirdPersonShow ()
	{
		CameraMainGO.transform.parent = CamParent.transform;
		PlayerMeshHandsParent.SetActive (false);
		PlayerMeshColor.SetActive (true);
		HelmetParent.SetActive (true);
		InFirstPersonView = false;
	}

	public virtual void  FirstPersonShow ()
	{
		if (!GameOverTrue) {
			PlayerMeshHandsParent.SetActive (true);
			PlayerMeshColor.SetActive (false);
			HelmetParent.SetActive (false);
			FirstPersonShowCam ();
		}
	}

	public virtual void  FirstPersonShowCam ()
	{
		CameraMainGO.transform.parent = FirstPersonCamParent.transform;
		LeanTween.moveLocal (CameraMainGO, new Vector3 (0, 0.7f, -0.3f), 0.5f).setEase (LeanTweenType.easeOutQuad);
		LeanTween.rotateLocal (CameraMainGO, new Vector3 (7.9f, 0.5f, Random.Range (-4f, 4f)), 0.5f).setEase (LeanTweenType.easeOutQuad);
		InFirstPersonView = true;
	}

	/// <summary>
	/// Cancelling running tweens first keeps older camera tweens from fighting the new ones. Coming
	/// from third person, FirstPersonShow runs only after the move tween completes.
	/// </summary>
	public virtual void  CamToFirstPersonPos ()
	{
		if (!CamTricksPosTrue) {
			CamTricksPosTrue = false;
			CamToFirstPersonPosTrue = true;
			LeanTween.cancel (CameraMainGO);
			
			if (!FromThirdPerson) 
				FirstPersonShow ();
			else if (FromThirdPerson) {
				FromThirdPerson = false;
				LeanTween.moveLocal (CameraMainGO, new Vector3 (0.075f, 0.65f, 0.840f), 0.7f).setEase (LeanTweenType.easeOutQuad).setOnComplete (FirstPersonShow);
				LeanTween.rotateLocal (CameraMainGO, new Vector3 (7.1f, 357f, 360f), 0.6f).setEase (LeanTweenType.easeOutQuad);
			}
		}
	}

	/// <summary>
	/// SloapSize is unused here. Only BigSloapTrue is set, and the jump code reads it to tilt the
	/// camera on desert slopes.
	/// </summary>
	public virtual void  CamToBigSloapPosDesertFirstPerson (int SloapSize)
	{
		if (CamToFirstPersonPosTrue) {
			BigSloapTrue = true;
		}
	}

	/// <summary>
	/// Slope sizes 1 to 3 choose steeper camera poses, and any other value only sets the flags.
	/// </summary>
	public virtual void  CamToBigSloapPosDesert (int SloapSize)
	{
		if ((CamToFirstPersonPosTrue == false && DesertLevel)) {
			SloapSizeNumber = SloapSize;
			CamToBigSloapPosDesertTrue = true;
			if (SloapSize == 1) {
				LeanTween.moveLocal (CameraMainGO, new Vector3 (0.1f, 1.5f, 0.36f), 1f).setEase (LeanTweenType.easeOutQuad);
				LeanTween.rotateLocal (CameraMainGO, new Vector3 (27.2f, 356.96f, 359.89f), 1f).setEase (LeanTweenType.easeOutQuad);
			}

			if (SloapSize == 2) {
				LeanTween.moveLocal (CameraMainGO, new Vector3 (-0.027f, 1.511f, 0.526f), 1f).setEase (LeanTweenType.easeOutQuad);
				LeanTween.rotateLocal (CameraMainGO, new Vector3 (31.10965f, 356.9572f, 359.8957f), 1f).setEase (LeanTweenType.easeOutQuad);
			}

			if (SloapSize == 3) {
				LeanTween.moveLocal (CameraMainGO, new Vector3 (0.03f, 1.75f, 1.05f), 1f).setEase (LeanTweenType.easeOutQuad);
				LeanTween.rotateLocal (CameraMainGO, new Vector3 (45.74f, 356.9f, 359.85f), 1f).setEase (LeanTweenType.easeOutQuad);
			}
		}
	}

	/// <summary>
	/// Clears both slope flags before restoring the default camera, so later jumps stop applying
	/// the slope tilt.
	/// </summary>
	public virtual void  EndDesertSloap ()
	{
		CamToBigSloapPosDesertTrue = false;
		BigSloapTrue = false;
		CamToDefultPos ();
	}
}
