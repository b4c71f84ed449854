/*
 * Shows the hours, minutes and seconds left until the time stored under "wheel.time". Once that
 * time has passed and no spin is running, it resets the wheel screen.
 */
using QuaroRio.Application.Entities;
using QuaroRio.Entities;

namespace QuaroRio.Application.Misc
{
	public class DisplayWheelCounter : Entity
	{
		[UnityEngine.Header("DisplayWheelCounter references")]
		public Texts text;
		
		protected override void OnCreate()
		{
			base.OnCreate();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		public virtual int GetTime()
		{
			return Storage.GetInt("wheel.time");
		}

		protected override void Update()
		{
			base.Update();
			text.SetData(Times.Decorate(Times.HoursLeft(GetTime())), Times.Decorate(Times.MinutesLeft(GetTime())), Times.Decorate(Times.SecondsLeft(GetTime())));
			// Checked every frame. The reset waits until neither the wheel background's
			// "animation" tween nor this counter's own is active, so a spin in progress is not
			// interrupted.
			if (GetTime() - Times.Now() <= 0 && controller.screens.wheel.wheel.background.GetTween("animation") == null && GetTween("animation") == null)
			{
				controller.screens.wheel.OnReset();
			}
		}
	}
}
