/*
 * A plate that breaks apart when the character drops below it. OnStart caches the plate's
 * direct-child Arch components and its optional Animator and DOTweenAnimation. OnCreate parks the
 * plate under the environment parent at y -1000, clears its flags and restores every arch. Each
 * frame, LateUpdate checks whether the plate is more than 2 units above the character. If so,
 * BreakOut runs once: it scores unless the plate is tagged Finish, spawns broken-arch pieces and a
 * decoration from the current skin's pools, waits about 2 seconds, then calls Destroy(true).
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace QuaroRio.Application.Entities
{
	public class Plate : Element
	{
		/// <summary>
		/// Filled in OnStart. The coroutines iterate this same list by reference, not a copy.
		/// </summary>
		[HideInInspector] public List<Arch> archList = new List<Arch>();
		[Header("Plate references")]
		public PlatePosition position;
		/// <summary>
		/// Only stored and returned through SetSpeed and GetSpeed in this class.
		/// </summary>
		protected double speed;
		public int index;
		public bool passed = false;
		/// <summary>
		/// Guards BreakOut so scoring and the break coroutine happen once per creation. OnCreate
		/// clears it, along with passed and isDestroy, but not isTouch.
		/// </summary>
		public bool isBreakOut = false;
		public bool isDestroy = false;
		public bool isTouch = false;
		public Animator animator;
		DOTweenAnimation dOTweenAnimation;

		protected override void OnCreate()
		{
			base.OnCreate();
			// Trên mỗi lần tạo, chuyển agent đến để spawn
			Node_Misc.SetParent(this, controller.environment.parent, false);
			// Update texture (Skin)
			UpdateTexture();
			// Starting far below keeps the LateUpdate test (plate y greater than character y plus
			// 2) false until the plate is moved into place.
			Node_Position.SetPositionY(this, -1000);
			passed = false;
			isBreakOut = false;
			isDestroy = false;

			// A previous break may have destroyed these arches, so each is reactivated, linked
			// back to this plate, reset and reparented here.
			foreach (var item in archList)
			{
				// Active and Reset broken arch
				item.Create(true);
				item.plate = this;
				item.Reset();
				// Set Arch to current plate
				Node_Misc.SetParent(item, this, false);
			}

			// Animation stays off after creation until StartAnimation is called.
			StopAnimation();
		}

		protected override void OnStart()
		{
			base.OnStart();
			// Clearing first prevents duplicates if OnStart runs again. Only direct children are
			// scanned, not deeper descendants.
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
			// Both components are optional; a missing one leaves the field null, and
			// StartAnimation and StopAnimation skip it.
			if (GetComponent<Animator>())
			{
				animator = GetComponent<Animator>();
			}
			if (GetComponent<DOTweenAnimation>())
			{
				dOTweenAnimation = GetComponent<DOTweenAnimation>();
			}

			StopAnimation();
		}

		public void UpdateColor(Color color)
		{

		}

		public void StartAnimation()
		{
			if (animator)
			{
				animator.enabled = true;
			}

			if (dOTweenAnimation)
			{
				dOTweenAnimation.DOPlay();
			}
		}

		public void StopAnimation()
		{
			if (animator)
			{
				animator.enabled = false;
			}

			if (dOTweenAnimation)
			{
				dOTweenAnimation.DOPause();
			}
		}

		protected override void OnDestroy()
		{
			Node_Misc.SetParent(this, null, false);
			// Stop toàn bộ animation trước khi vào pool
			StopAnimation();
			base.OnDestroy();
		}

		public virtual void SetSpeed(double speed)
		{
			this.speed = speed;
		}

		public virtual double GetSpeed()
		{
			return speed;
		}

		public virtual void SetIndex(int index)
		{
			this.index = index;
		}

		public virtual int GetIndex()
		{
			return index;
		}

		public virtual void UpdateTexture()
		{
			
		}

		public void BreakOut()
		{
			if (!isBreakOut)
			{
				// StartCoroutine runs the coroutine up to its first yield before the flags below
				// are set.
				StartCoroutine(brokenPlateCoroutine());
				isBreakOut = true;
				isDestroy = true;
				// Cộng điểm
				if (!CompareTag("Finish"))
				{
					controller.character.OnScore();
				}
			}
		}

		protected override void LateUpdate()
		{
			if (!isBreakOut)
			{
				// Kiểm tra nếu nhân vật rơi khỏi mặt phẳng (Nhân vật có điểm y>x với x là khoảng cách khá lớn)
				if (Node_Position.GetPositionY(this) > Node_Position.GetPositionY(controller.character) + 2f)
				{
					BreakOut();
				}
			}
		}

		IEnumerator brokenPlateCoroutine()
		{
			float time = 0f;
			List<Arch> archObjects = archList;
			StopAnimation();

			foreach (var item in archObjects)
			{
				item.DisableColliders();
				item.Destroy(true);
				// Out-of-range indices fall back to pool 0 and are written back to the arch; for
				// example, 9 becomes 0.
				if (item.brokeIndex < 0 || item.brokeIndex > 7)
				{
					item.brokeIndex = 0;
				}
				var brokenArch = (ArchBroken)controller.environment.GetCurrentSkin().archBrokenPool.GetPool(item.brokeIndex).Create();
				// The piece is unparented just below, so the environment parent's rotation is
				// added to the arch's own.
				Node_Rotation.SetRotation(brokenArch, Node_Rotation.GetRotation(item) + Node_Rotation.GetRotation(controller.environment.parent));
				Node_Position.SetPositionY(brokenArch, Node_Position.GetPositionY(this));
				Node_Misc.SetParent(brokenArch, null, false);
				brokenArch.SetTexture(item.meshRenderer.material.mainTexture);
				brokenArch.OnBroken();
			}

			CharacterDecoration3 decoration3 = (CharacterDecoration3)controller.environment.GetCurrentSkin().characterDecoration3.Create();
			Node_Position.SetPositionY(decoration3, Node_Position.GetPositionY(this));
			decoration3.OnBroken();

			// Counts scaled frame time, so the roughly 2 second wait stretches or pauses with
			// Time.timeScale.
			while (time < 2)
			{
				time += Time.deltaTime;
				yield return null;
			}
			Destroy(true);
		}

		/// <summary>
		/// Detaches the arches, then for 1 second moves each backward along its forward axis at 50
		/// units per second. Its vertical speed grows by twice gravity.y per second, so with
		/// gravity.y at -9.81 it reaches about -9.81 after 0.5 s. It ends with Destroy(true).
		/// </summary>
		IEnumerator destroyPlateCoroutine()
		{
			float speed = 0f;
			float time = 0f;
			List<Arch> archObjects = archList;
			StopAnimation();

			foreach (var item in archObjects)
			{
				item.DisableColliders();
				item.transform.parent = null;
			}

			while (time < 1)
			{
				time += Time.deltaTime;
				speed += Time.deltaTime * Physics.gravity.y * 2;
				foreach (var item in archObjects)
				{
					Vector3 nextPosition = -item.transform.forward * Time.deltaTime * 50f;
					item.transform.position += new Vector3(nextPosition.x, speed * Time.deltaTime, nextPosition.z);
					item.transform.Rotate(90f * Time.deltaTime, 0f, 20f * Time.deltaTime);
				}
				yield return null;
			}
			Destroy(true);
		}

		/// <summary>
		/// Update texture for this plate
		/// </summary>
		/// <param name="plate">plate to update texture depend on</param>
		public void UpdateTexture(Plate plate)
		{
			// Each active arch tagged Normal gets UpdateTexture once if the given plate has at
			// least one Normal arch. The inner loop only tests whether one exists; if none does,
			// nothing changes.
			foreach (var item in archList) // Foreach arch in plate mới
			{
				// Kiếm tra nếu arch này chưa bị break (active)
				if (item.isActiveAndEnabled && item.CompareTag("Normal"))
				{
					// Foreach arch in plate trước đó
					foreach (var itemPrevious in plate.archList)
					{
						if (itemPrevious.CompareTag("Normal"))
						{
							item.UpdateTexture();
							break;
						}
					}
				}
			}
		}
	}
}
