/*
 * Starts the full riding scene and checks the rider's controls, speed, distance and camera, by
 * feeding commands through Program.Command, setting fields directly and stepping frames with
 * Play.Seconds. Riding gives the scene two seconds after its first frame, the length of the speed
 * easing. Press sends one command and lets three frames pass so that its effect shows. Height is
 * the character's local y, so it is measured from the Player the mover carries.
 */
using UnityEngine;
using Xunit;

// The rider's controls, speed and distance, camera views.
public class RiderTests
{
	static PathManagerMy Riding ()
	{
		PathManagerMy pm = Play.Start ();
		// Two seconds is the length of SpeedController's easing, so the rider is at or near
		// StartSpeed.
		Play.Seconds (2);
		return pm;
	}

	static void Press (PathManagerMy pm, string command)
	{
		Program.Command (pm, command);
		// 0.05 × 60 gives three frames.
		Play.Seconds (0.05f);
	}

	static float Height (PathManagerMy pm)
	{
		return pm.character.transform.localPosition.y;
	}

	[Fact]
	public void KeysChangeLaneWithinOneToThree ()
	{
		PathManagerMy pm = Riding ();
		// From lane 2, left raises the lane to 3 and stops there, and right lowers it to 1 and
		// stops there.
		foreach (var step in new[] { ("left", 3), ("left", 3), ("right", 2), ("right", 1), ("right", 1) }) {
			Press (pm, step.Item1);
			Assert.Equal (step.Item2, pm.PathNumber);
		}
		// CreatePath keeps the lane parent's name as the prefix of the registered path.
		Assert.StartsWith ("points01@", pm.PlayerHoMove.pathContainer.name);
		Play.Seconds (0.5f);
		// Half a second after the last change, the Player has moved sideways to an x between 0.1
		// and 2.
		Assert.InRange (pm.Player.transform.position.x, 0.1f, 2);
	}

	[Fact]
	public void SwipesChangeLaneJumpAndSlide ()
	{
		PathManagerMy pm = Riding ();
		Press (pm, "swipe-left");
		Assert.Equal (3, pm.PathNumber);
		Press (pm, "swipe-right");
		Assert.Equal (2, pm.PathNumber);
		Press (pm, "swipe-up");
		Assert.True (pm.Jumping);
		Play.Seconds (1.5f);
		Press (pm, "swipe-down");
		Assert.True (pm.Sliding);
		Play.Seconds (1.5f);
		// A tap, down and up at one spot with no movement, must start neither a slide nor a jump.
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended }) {
			Input.touches = new[] { new Touch { phase = phase, position = new Vector2 (200, 200) } };
			Host.Frame (1f / 60);
		}
		Assert.False (pm.Sliding || pm.Jumping);
	}

	[Fact]
	public void JumpRisesAndLandsOnThePlayer ()
	{
		PathManagerMy pm = Riding ();
		Press (pm, "up");
		Assert.True (pm.Jumping && Height (pm) > 0);
		Assert.True (pm.JumpSound.GetComponent<AudioSource> ().isPlaying);
		// A second jump command in the air changes nothing: one second later the rider has landed,
		// at a height of exactly 0, with both jump flags cleared.
		Press (pm, "up");
		Play.Seconds (1);
		Assert.False (pm.Jumping || pm.JumpStarted);
		Assert.Equal (0, Height (pm));
		Play.Seconds (0.5f);
		// JumpEndAnimation switches to RideFast 0.3 seconds after landing.
		Assert.True (pm.PlayerMesh.GetComponent<Animation> ().IsPlaying ("RideFast"));
	}

	[Fact]
	public void JumpForceFollowsSpeedAndBike ()
	{
		PathManagerMy pm = Riding ();
		pm.JumpUp ();
		// At speed 20 the jump force lies between 10 and 15, and a second JumpUp in the air keeps
		// it; at speed 30 it lies between 15 and 20.
		Assert.InRange (pm.CjumpForce, 10, 15);
		float force = pm.CjumpForce;
		pm.JumpUp ();
		Assert.Equal (force, pm.CjumpForce);
		Play.Seconds (1.5f);
		pm.Speed = pm.StartSpeed = 30;
		pm.JumpUp ();
		Assert.InRange (pm.CjumpForce, 15, 20);
		Play.Seconds (1.5f);
		pm.BikeStats (4);
		Assert.Equal (5, pm.BikeForce);
		Program.Command (pm, "up");
		Host.Frame (1f / 60);
		// After one frame the vertical speed is CjumpForce + 1 less one frame of gravity; with
		// Cgravity 30 that is CjumpForce + 1 − 0.5.
		Assert.Equal (pm.CjumpForce + 1 - pm.Cgravity / 60, pm.moveDirection.y, 3);
		pm.BikeStats (0);
		Assert.Equal (0, pm.BikeForce);
	}

	[Fact]
	public void SlideLowersTheColliderForASecond ()
	{
		PathManagerMy pm = Riding ();
		Press (pm, "down");
		// Sliding puts the collider's centre at zero and its height at 0.4, and a second later the
		// shape Start kept in oldCenter and oldSize is back.
		Assert.Equal (new Vector3 (0, 0, 0), pm.PlayerCollider.center);
		Assert.Equal (2f / 5, pm.PlayerCollider.size.y);
		Assert.True (pm.ParticlesDust.activeSelf && pm.PlayerMesh.GetComponent<Animation> ().IsPlaying ("Slide"));
		Assert.True (pm.ShadowSpriteAnimation.GetComponent<Animation> ().IsPlaying ("Slide"));
		Assert.True (pm.SlideSound.GetComponent<AudioSource> ().isPlaying);
		Play.Seconds (1);
		Assert.False (pm.Sliding);
		Assert.Equal (pm.oldCenter, pm.PlayerCollider.center);
		Assert.Equal (pm.oldSize, pm.PlayerCollider.size);
		Play.Seconds (1);
		// The dust outlasts the slide and is gone only a second later.
		Assert.False (pm.ParticlesDust.activeSelf);
	}

	[Fact]
	public void RampJumpRidesWithoutColliderUntilLanding ()
	{
		PathManagerMy pm = Riding ();
		pm.CjumpForce = 12;
		// Three frames of RampJumpOn with a force set launch a ramp jump with the collider off and
		// Light01 at 1.2; after landing the collider is on again.
		pm.RampJumpOn = true;
		Play.Seconds (0.05f);
		pm.RampJumpOn = false;
		Assert.True (pm.Jumping && pm.JumpFromRamp);
		Assert.False (pm.PlayerCollider.enabled);
		Assert.Equal (1.2f, pm.Light01.intensity);
		Play.Seconds (1.5f);
		Assert.False (pm.Jumping || pm.JumpFromRamp);
		Assert.True (pm.PlayerCollider.enabled);
	}

	[Fact]
	public void OnARampTheRiderKeepsToItThenFallsOffAndLands ()
	{
		PathManagerMy pm = Riding ();
		RoadInfo road = Play.Road (pm, 0);
		// A ramp three units ahead of the Player, from its own pool.
		PoolManager.Pools ["RampJump"].Spawn (road.RampJump.transform, pm.Player.transform.position + new Vector3 (0, 0, 3), Quaternion.identity, road.transform);
		pm.OnRamp = true;
		Play.Seconds (0.1f);
		Assert.True (pm.IsOnRamp);
		// On the ramp the rider keeps a height of 0.5 (to two decimals) and the wood sound plays;
		// 0.3 seconds later it falls off, and within another second it is back at 0.
		Assert.Equal (0.5f, Height (pm), 2);
		Assert.True (pm.OnWoodSound.GetComponent<AudioSource> ().isPlaying);
		Play.Seconds (0.3f);
		Assert.True (pm.Falling || pm.FromFalling);
		Assert.False (pm.OnRamp);
		Play.Seconds (1);
		Assert.False (pm.Falling);
		Assert.Equal (0, Height (pm));
	}

	[Fact]
	public void HeightIsCappedAboveThePlayer ()
	{
		PathManagerMy pm = Riding ();
		pm.JumpUp ();
		// An upward speed of 100 would carry it far higher, but the height must stay between 15
		// and 17.
		pm.moveDirection.y = 100;
		Play.Seconds (0.5f);
		Assert.InRange (Height (pm), 15, 17);
	}

	[Fact]
	public void SpeedEasesToStartSpeedAndDistanceAddsUp ()
	{
		PathManagerMy pm = Play.Start ();
		Play.Seconds (1);
		// SmoothStep at halfway gives 0.01 + (20 − 0.01) × 0.5 ≈ 10 after one second, and the
		// mover gets the same value.
		Assert.InRange (pm.Speed, 9, 11);
		Assert.Equal (pm.Speed, pm.PlayerHoMove.speed);
		Play.Seconds (2);
		Assert.Equal (20, pm.Speed);
		// Two seconds averaging about 10, plus one at 20, give about 40 units; the Player,
		// starting at the origin, must be within 2 of that distance in a straight line.
		Assert.InRange (pm.LevelDistanceInt, 38, 41);
		Assert.InRange (Vector3.Distance (Vector3.zero, pm.Player.transform.position) - pm.LevelDistanceInt, -2, 2);
		Play.Seconds (1.5f);
		// 1.5 more seconds at 20 add 30 to the level total, while DistanceOnPath is expected to
		// have started over and stay below 30.
		Assert.InRange (pm.DistanceOnPath, 0, 30);
		Assert.InRange (pm.LevelDistanceInt, 68, 71);
	}

	[Fact]
	public void ThirdAndFirstPersonViewsSwapMeshesAndCamera ()
	{
		PathManagerMy pm = Riding ();
		pm.CamToFirstPersonPos ();
		Play.Seconds (0.6f);
		Assert.True (pm.InFirstPersonView && pm.CamToFirstPersonPosTrue);
		// First person puts the camera under FirstPersonCamParent at (0, 0.7, −0.3), shows the
		// hands and hides the coloured mesh and the helmet; ThirdPersonShow undoes all of it at
		// once.
		Assert.Same (pm.FirstPersonCamParent.transform, pm.CameraMainGO.transform.parent);
		Play.Near (new Vector3 (0, 0.7f, -0.3f), pm.CameraMainGO.transform.localPosition);
		Assert.True (pm.PlayerMeshHandsParent.activeSelf);
		Assert.False (pm.PlayerMeshColor.activeSelf || pm.HelmetParent.activeSelf);
		pm.ThirdPersonShow ();
		Assert.False (pm.InFirstPersonView || pm.PlayerMeshHandsParent.activeSelf);
		Assert.True (pm.PlayerMeshColor.activeSelf && pm.HelmetParent.activeSelf);
		Assert.Same (pm.CamParent.transform, pm.CameraMainGO.transform.parent);
		pm.CamToDefultPos ();
		Play.Seconds (0.6f);
		Play.Near (pm.CamDefultPosition, pm.CameraMainGO.transform.localPosition);
		// With the game over, FirstPersonShow leaves the hands hidden.
		pm.GameOverTrue = true;
		pm.FirstPersonShow ();
		Assert.False (pm.PlayerMeshHandsParent.activeSelf);
	}

	[Fact]
	public void FromThirdPersonTheCameraMovesInBeforeFirstPerson ()
	{
		PathManagerMy pm = Riding ();
		// While the trick camera is on, the call is ignored.
		pm.CamTricksPosTrue = true;
		pm.CamToFirstPersonPos ();
		Assert.False (pm.CamToFirstPersonPosTrue);
		pm.CamTricksPosTrue = false;
		pm.FromThirdPerson = true;
		pm.CamToFirstPersonPos ();
		// Coming from third person, the camera first moves in, so first person begins between 0.3
		// and 0.8 seconds after the call and clears FromThirdPerson.
		Play.Seconds (0.3f);
		Assert.False (pm.InFirstPersonView);
		Play.Seconds (0.5f);
		Assert.True (pm.InFirstPersonView);
		Assert.False (pm.FromThirdPerson);
	}

	[Fact]
	public void DesertSlopesTurnTheCameraOnlyInThirdPerson ()
	{
		PathManagerMy pm = Play.Start (1, true);
		Play.Seconds (1);
		// On the desert level, slope 3 turns the camera to about 45.74 degrees at (0.03, 1.75,
		// 1.05) within 1.1 seconds.
		pm.CamToBigSloapPosDesert (3);
		Play.Seconds (1.1f);
		Play.Near (new Vector3 (0.03f, 1.75f, 1.05f), pm.CameraMainGO.transform.localPosition);
		Assert.Equal (45.74f, pm.CameraMainGO.transform.localEulerAngles.x, 2);
		// The first-person slope call does nothing in third person, and EndDesertSloap sends the
		// camera back to its default.
		pm.CamToBigSloapPosDesertFirstPerson (1);
		Assert.False (pm.BigSloapTrue);
		pm.EndDesertSloap ();
		Assert.False (pm.CamToBigSloapPosDesertTrue);
		Play.Seconds (0.6f);
		Play.Near (pm.CamDefultPosition, pm.CameraMainGO.transform.localPosition);
		pm.CamToFirstPersonPos ();
		pm.CamToBigSloapPosDesertFirstPerson (1);
		Assert.True (pm.BigSloapTrue);
		// In first person it is the other way round: the first-person call sets BigSloapTrue, and
		// the third-person call leaves SloapSizeNumber at 3.
		pm.CamToBigSloapPosDesert (2);
		Assert.Equal (3, pm.SloapSizeNumber);
		pm = Play.Start ();
		// Outside the desert the slope call sets nothing.
		pm.CamToBigSloapPosDesert (2);
		Assert.False (pm.CamToBigSloapPosDesertTrue);
	}

	[Fact]
	public void SlideCameraGoesLowForASecondThenBack ()
	{
		PathManagerMy pm = Riding ();
		Vector3 camera = pm.CameraMainGO.transform.localPosition;
		pm.StartCoroutine (pm.CamToSlidePos ());
		// The 0.2-second drop is over by 0.5 seconds, and after the one-second wait and the
		// 0.2-second return the camera is back where it was.
		Play.Seconds (0.5f);
		Play.Near (camera - new Vector3 (0, 0.5f, 0), pm.CameraMainGO.transform.localPosition);
		Play.Seconds (1);
		Play.Near (camera, pm.CameraMainGO.transform.localPosition);
	}
}
