/*
 * A decoration entity that caches its direct-child Arch components at start and, on each creation,
 * reactivates, resets and reparents them under itself. The animation helpers look up the Animator
 * on every call and do nothing when none is attached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuaroRio.Application.Entities
{
	public class PlateDecoration : Entity
	{
		[HideInInspector] public List<Arch> archList = new List<Arch>();

		protected override void OnStart()
		{
			base.OnStart();
			archList.Clear();
			// Cache tất cả Arch trong entity
			foreach (Transform item in transform)
			{
				Arch arch = item.GetComponent<Arch>();
				if (arch)
				{
					archList.Add(arch);
				}
			}
		}

		protected override void OnCreate()
		{
			base.OnCreate();

			// Unlike Plate, the arches' plate field is left as it was.
			foreach (var item in archList)
			{
				// Active and Reset broken arch
				item.Create(true);
				item.Reset();
				// Set Arch to current plate
				Node_Misc.SetParent(item, this, false);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		public void UpdateColor(Color color)
		{

		}

		public void EnableAnimation()
		{
			if (GetComponent<Animator>())
			{
				GetComponent<Animator>().enabled = true;
			}
		}

		public void DisableAnimation()
		{
			if (GetComponent<Animator>())
			{
				GetComponent<Animator>().enabled = false;
			}
		}
	}
}
