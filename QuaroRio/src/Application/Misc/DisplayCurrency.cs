/*
 * Entity that holds an icon node and a text for showing currency; its create and destroy hooks
 * only call the base Entity.
 */
using DG.Tweening;
using QuaroRio.Entities;
using UnityEngine;
using QuaroRio.Application.Entities;

namespace QuaroRio.Application.Misc
{
	public class DisplayCurrency : QuaroRio.Application.Entities.Entity
	{
		[Header("DisplayCurrency references")]
		public Node icon;
		public Texts text;
		protected override void OnCreate()
		{
			base.OnCreate();
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
	}
}
