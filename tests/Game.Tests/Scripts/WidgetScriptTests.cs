/*
 * Tests four UI scripts under the engine loop. ButtonMsg and LeftTopSendMsg must send their
 * message on the trigger they are set to, GuildScroll sizes its bar on its first frame, and
 * TweenArrow moves out and back. Input is simulated with UICamera.Notify, and MessageSink records
 * what arrives.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests.Scripts
{
	// Receives the messages the button scripts send, as a panel script would.
	public class MessageSink : MonoBehaviour
	{
		public System.Collections.Generic.List<string> mGot = new System.Collections.Generic.List<string>();
		/// <summary>
		/// Private methods; the buttons reach them only through the function name they are given.
		/// </summary>
		void Open(object arg) { mGot.Add("Open:" + arg); }
		void Close() { mGot.Add("Close"); }
	}

	public class WidgetScriptTests
	{
		/// <summary>
		/// xUnit constructs the class once per test, so each test starts from an empty engine loop.
		/// </summary>
		public WidgetScriptTests() { EngineLoop.Reset(); }

		[Fact]
		public void ButtonMsgSendsItsMessageOnTheTriggerItIsSetTo()
		{
			MessageSink sink = new GameObject("Panel").AddComponent<MessageSink>();
			ButtonMsg click = new GameObject("BtnClick").AddComponent<ButtonMsg>();
			click.target = sink.gameObject; click.functionName = "Open"; click.Msg = "bag";
			ButtonMsg down = new GameObject("BtnDown").AddComponent<ButtonMsg>();
			down.target = sink.gameObject; down.functionName = "Open"; down.Msg = "down"; down.trigger = ButtonMsg.Trigger.OnPressDown;

			// a tap: press, release, click
			foreach (ButtonMsg b in new[] { click, down })
			{
				UICamera.Notify(b.gameObject, "OnPress", true);
				UICamera.Notify(b.gameObject, "OnPress", false);
				UICamera.Notify(b.gameObject, "OnClick", null);
			}
			// One tap sends each message once: click only on OnClick, down only on the press.
			Assert.Equal(new[] { "Open:bag", "Open:down" }, sink.mGot);
		}

		[Fact]
		public void LeftTopSendMsgSendsItsNumberOnlyOnRelease()
		{
			MessageSink sink = new GameObject("Panel").AddComponent<MessageSink>();
			LeftTopSendMsg btn = new GameObject("Fire").AddComponent<LeftTopSendMsg>();
			btn.Target = sink.gameObject; btn.FunctionName = "Open"; btn.SendNumber = 3;
			btn.trigger = LeftTopSendMsg.Trigger.OnPressUp;

			UICamera.Notify(btn.gameObject, "OnPress", true);
			UICamera.Notify(btn.gameObject, "OnClick", null);
			// Neither the press nor the click sends anything.
			Assert.Empty(sink.mGot);
			UICamera.Notify(btn.gameObject, "OnPress", false);
			Assert.Equal(new[] { "Open:3" }, sink.mGot);
		}

		[Fact]
		public void GuildScrollSizesItsBarOnStart()
		{
			GameObject bar = new GameObject("ScrollBar");
			UIScrollBar scroll = bar.AddComponent<UIScrollBar>();
			scroll.foregroundWidget = new GameObject("Thumb").AddComponent<UISprite>();
			scroll.foregroundWidget.transform.localScale = new Vector3(2, 2, 1);
			bar.AddComponent<GuildScroll>();

			// This frame runs GuildScroll's Start.
			EngineLoop.RunFrames(1);

			// Start sets the bar size to about 0.1591, raises Velvovan_IsChange and puts the
			// thumb's scale back from 2 to 1.
			Assert.Equal(0.1591f, scroll.barSize, 4);
			Assert.True(scroll.Velvovan_IsChange);
			Assert.Equal(Vector3.one, scroll.foregroundWidget.transform.localScale);
			bar.GetComponent<GuildScroll>().ReSetBarValue();
			Assert.Equal(0f, scroll.value);
		}

		[Fact]
		public void TweenArrowBobsBackAndForthAsFramesRun()
		{
			GameObject arrow = new GameObject("Arrow");
			arrow.AddComponent<TweenArrow>().x = 10;

			float max = 0, last = 0;
			for (int i = 0; i < 55; i++)    // 1.1 s: out in 0.5 s, back in 0.5 s
			{
				EngineLoop.RunFrames(1);
				last = arrow.transform.localPosition.x;
				max = Mathf.Max(max, last);
			}
			// 55 frames make 1.1 s, so a frame is 20 ms here, and the peak reaches the x of 10
			// that was set.
			Assert.Equal(10f, max, 1);
			Assert.True(last < 2f, "the arrow came back: " + last);
		}
	}
}
