/*
 * Feeds raw touches through Host and checks how they reach buttons and receivers. A test button
 * counts its actions and a recorder logs the order of its callbacks. The tests cover tap counts,
 * press scaling, releases outside a button, a touch staying with the receiver it began on, and
 * cancellation when the controller is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TouchTests : GameTest
{
	class CountingButton : UIBaseButton
	{
		public int presses;
		public override void ExecuteButtonAction() { presses++; }
	}

	class Recorder : BaseTouchReceiver
	{
		public readonly List<string> calls = new List<string>();
		public override void OnTouchBegin(TouchData touch) { calls.Add("begin"); }
		public override void OnTouchMove(TouchData touch) { calls.Add("move"); }
		public override void OnTouchMoveOutside(TouchData touch) { calls.Add("outside"); }
		public override void OnTouchEnd(TouchData touch) { calls.Add("end"); }
		public override void OnTouchCancelled(TouchData touch) { calls.Add("cancel"); }
	}

	/// <summary>
	/// A frame follows every down, move and up, so the controller handles each event before the
	/// next one.
	/// </summary>
	static void Touch(Vector2 down, params Vector2[] moves)
	{
		Host.TouchDown(down);
		Host.Frame();
		Move(moves);
	}

	static void Move(params Vector2[] moves)
	{
		foreach (Vector2 move in moves)
		{
			Host.TouchMove(move);
			Host.Frame();
		}
	}

	static void Release()
	{
		Host.TouchUp();
		Host.Frame();
	}

	[Fact]
	public void ButtonFiresOncePerTapWithOrWithoutEffectsAndNotWhenReleasedOutside()
	{
		// The three cases are: plain and immediate, with effect and immediate, and with effect but
		// delayed.
		foreach (var (effect, immediately) in new[] { (false, true), (true, true), (true, false) })
		{
			CountingButton button = null;
			Play.Scene(() =>
			{
				Build.UICamera(main: true);
				Build.Touch();
				button = Build.Button<CountingButton>("Button", null, Vector3.zero, 2, 2);
				button.executeActionImmediately = immediately;
				if (effect)
					button.gameObject.AddComponent<UIBaseButtonEffect>();
			});
			// near is 5 pixels right of the centre and still on the button. off, at (10, 10), lies
			// outside it.
			Vector2 on = Player.ScreenPoint("Button").Value, near = new Vector2(on.x + 5, on.y), off = new Vector2(10, 10);
			Player.Tap("Button");
			Player.Tap("Button");
			Assert.Equal(2, button.presses);
			Touch(on);
			// The effect shrinks a pressed button to 0.9. Without it the scale stays 1.
			Assert.Equal(effect ? 0.9f : 1, button.transform.localScale.x, 3);
			Move(near, off);
			Assert.Equal(1, button.transform.localScale.x, 3);
			// Releasing off the button fires nothing, so the count stays at 2.
			Release();
			Assert.Equal(2, button.presses);
			// Leaving the button, coming back and releasing on it still fires, bringing the count
			// to 3.
			Touch(on, off, near);
			Release();
			Assert.Equal(3, button.presses);
			Assert.Equal(1, button.transform.localScale.x, 3);
		}
	}

	[Fact]
	public void CapturedReceiverKeepsTheTouchAndADisabledControllerCancelsIt()
	{
		Recorder a = null, b = null;
		TouchController controller = null;
		Play.Scene(() =>
		{
			Build.UICamera(main: true);
			controller = Build.Touch();
			a = Build.Button<Recorder>("A", null, new Vector3(-3, 0, 0));
			b = Build.Button<Recorder>("B", null, new Vector3(3, 0, 0));
		});
		Vector2 onA = Player.ScreenPoint("A").Value, onB = Player.ScreenPoint("B").Value, nearA = new Vector2(onA.x + 5, onA.y);
		Touch(onA, nearA, onB);
		Release();
		// By default a move inside A is reported as a move and a move onto B as outside. A release
		// off A becomes a cancel, and B gets nothing.
		Assert.Equal(new[] { "begin", "move", "outside", "cancel" }, a.calls);
		a.calls.Clear();
		// With both in-bounds flags off, the move onto B is a plain move and the release reports
		// end.
		a.onlyFireTouchMoveInBounds = a.onlyFireTouchEndInBounds = false;
		Touch(onA, onB);
		Release();
		Assert.Equal(new[] { "begin", "move", "end" }, a.calls);
		Assert.Empty(b.calls);
		a.calls.Clear();
		Touch(onA);
		// Disabling the controller during a touch cancels it at once. The later release adds
		// nothing more.
		controller.enabled = false;
		Assert.Equal(new[] { "begin", "cancel" }, a.calls);
		Release();
		Assert.Equal(new[] { "begin", "cancel" }, a.calls);
	}
}
