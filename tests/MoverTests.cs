/*
 * Builds each waypoint-mover scene, steps it frame by frame with Play.Seconds, and checks
 * positions and flags. SWpathmover must register its runtime path under its name and carry the
 * Player to (0,0,10) after two seconds and to (10,0,40) after ten. SWpathmoverTest must ease up to
 * speed 10 in about two seconds and freeze its mover for about two seconds once Disqulfied is set,
 * then resume with speed starting again from near zero.
 */
using UnityEngine;
using Xunit;

// The waypoint movers.
public class MoverTests
{
	[Fact]
	public void SWpathmoverRunsThePlayerAlongThePath ()
	{
		var mover = (SWpathmover)Scene.BuildMover (false);
		Play.Seconds (2);
		Assert.StartsWith ("RuntimePath@", mover.path.name);
		Assert.Same (mover.path.GetComponent<PathManager> (), WaypointManager.Paths [mover.path.name]);
		Play.Near (new Vector3 (0, 0, 10), mover.Player.transform.position);
		Play.Seconds (8);
		Play.Near (new Vector3 (10, 0, 40), mover.Player.transform.position);
	}

	[Fact]
	public void SWpathmoverTestStartsSmoothlyAndPausesOnGameOver ()
	{
		var mover = (SWpathmoverTest)Scene.BuildMover (true);
		Play.Seconds (1);
		Assert.InRange (mover.Speed, 4, 6);
		Play.Seconds (1.1f);
		Assert.Equal (10, mover.Speed);
		Assert.False (mover.SetSpeed);
		mover.Disqulfied = true;
		Play.Seconds (0.05f);
		Vector3 stopped = mover.PlayerMover.transform.position;
		Assert.True (mover.GameOverTrue);
		Play.Seconds (1.9f);
		Assert.Equal (stopped, mover.PlayerMover.transform.position);
		Play.Seconds (0.2f);
		Assert.False (mover.GameOverTrue || mover.Disqulfied);
		Assert.True (mover.OnPath && mover.SetSpeed);
		Assert.InRange (mover.Speed, 0, 1);
		Assert.NotEqual (stopped, mover.PlayerMover.transform.position);
	}
}
