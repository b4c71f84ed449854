/*
 * Shows one application as a clickable button: when it is created it reads the application's id,
 * name and bundle from the applications controller, shows the name in its text and an icon loaded
 * from resources. A click hands the id and bundle to Media to open that application.
 */
using DG.Tweening;
using QuaroRio.Application.Entities;
using QuaroRio.Platform;
using UnityEngine;
using QuaroRio.Entities;

namespace QuaroRio.Application.Misc
{
	public class DisplayApplication : Button
	{
		[Header("DisplayApplication references")]
		public Controller controller;
		public Node icon;
		public Texts text;
		protected string id;
		protected string name;
		protected string bundle;
		protected override void OnCreate()
		{
			base.OnCreate();
			ControllerApplications.Structure.Application info = controller.controllers.applications.GetApplication ();
			id = info.id;
			name = info.name;
			bundle = info.bundle;
			text.SetData (new string[]{ name });
			// The bundle string is used as the Resources path for the icon sprite; Resources.Load
			// returns null when no sprite exists at that path.
			icon.ChangeSprite (Resources.Load<UnityEngine.Sprite> (bundle));
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		protected override void OnPointerClick()
		{
			base.OnPointerClick();
			Media.OpenApplication (id, bundle);
		}
	}
}
