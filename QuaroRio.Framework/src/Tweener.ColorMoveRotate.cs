/*
 * Extension methods that animate a Node with DOTween: each typed overload builds one tween, passes
 * it through node.SetTween, appends that to node.GetSequence() and returns node.GetTween(). The
 * untyped Fade and Color overloads pick the first component found in node.GetComponents() in a
 * fixed order and return null when none matches. Vibration keeps an on/off state persisted through
 * Storage.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace QuaroRio
{
	public static class Tweener_Color
	{
		public static Tween Fade (this Node node, double time, double fade)
		{
			Base.Components comps = node.GetComponents ();

			// Order decides the target when several are present: canvasRenderer before
			// spriteRenderer, imageRenderer, text, and finally renderer.
			if (null != comps.canvasRenderer) {
				return node.Fade (comps.canvasRenderer, time, fade);
			}

			if (null != comps.spriteRenderer) {
				return node.Fade (comps.spriteRenderer, time, fade);
			}

			if (null != comps.imageRenderer) {
				return node.Fade (comps.imageRenderer, time, fade);
			}

			if (null != comps.text) {
				return node.Fade (comps.text, time, fade);
			}

			if (null != comps.renderer) {
				return node.Fade (comps.renderer, time, fade);
			}

			return null;
		}
		public static Tween Fade (this Node node, SpriteRenderer component, double time, double fade) {
			node.GetSequence ().Append (node.SetTween (component.DOFade ((float) fade, (float) time)));
			return node.GetTween ();
		}
		public static Tween Fade (this Node node, Image component, double time, double fade) {
			node.GetSequence ().Append (node.SetTween (component.DOFade ((float) fade, (float) time)));
			return node.GetTween ();
		}
		public static Tween Fade (this Node node, Text component, double time, double fade) {
			node.GetSequence ().Append (node.SetTween (component.DOFade ((float) fade, (float) time)));
			return node.GetTween ();
		}
		public static Tween Fade (this Node node, CanvasGroup component, double time, double fade) {
			node.GetSequence ().Append (node.SetTween (component.DOFade ((float) fade, (float) time)));
			return node.GetTween ();
		}
		public static Tween Fade (this Node node, Renderer component, double time, double fade) {
			// Unity's Renderer.material gives this renderer its own material instance, so other
			// renderers sharing the material keep their alpha.
			node.GetSequence ().Append (node.SetTween (component.material.DOFade ((float) fade, (float) time)));
			return node.GetTween ();
		}

		/// <summary>
		/// Channels go into Unity's Color, whose components run 0 to 1; a defaults to 1, fully
		/// opaque.
		/// </summary>
		public static Tween Color (this Node node, double time, double r, double g, double b, double a = 1) {
			return node.Color (time, new Color ((float) r, (float) g, (float) b, (float) a));
		}

		/// <summary>
		/// Tweens a named material colour property, and only on a mesh renderer; any other node
		/// gets null.
		/// </summary>
		public static Tween Color (this Node node, double time, string name, Color color) {
			Base.Components comps = node.GetComponents ();
			if (null != comps.meshRenderer) {
				return node.Color (comps.meshRenderer, name, time, color);
			}
			return null;
		}

		public static Tween Color (this Node node, double time, Color color) {
			// A camera wins over every other component, so a node holding both a camera and a
			// sprite tweens the camera's background colour.
			Base.Components comps = node.GetComponents ();

			if (null != comps.camera) {
				return node.Color (comps.camera, time, color);
			}

			if (null != comps.spriteRenderer) {
				return node.Color (comps.spriteRenderer, time, color);
			}

			if (null != comps.meshRenderer) {
				return node.Color (comps.meshRenderer, time, color);
			}

			if (null != comps.material) {
				return node.Color (comps.material, time, color);
			}

			if (null != comps.imageRenderer) {
				return node.Color (comps.imageRenderer, time, color);
			}

			if (null != comps.text) {
				return node.Color (comps.text, time, color);
			}

			return null;
		}

		public static Tween Color (this Node node, Camera component, double time, Color color) {
			node.GetSequence ().Append (node.SetTween (component.DOColor (color, (float) time)));
			return node.GetTween ();
		}
		public static Tween Color (this Node node, SpriteRenderer component, double time, Color color) {
			node.GetSequence ().Append (node.SetTween (component.DOColor (color, (float) time)));
			return node.GetTween ();
		}
		public static Tween Color (this Node node, Material component, double time, Color color) {
			node.GetSequence ().Append (node.SetTween (component.DOColor (color, (float) time)));
			return node.GetTween ();
		}
		public static Tween Color (this Node node, Image component, double time, Color color) {
			node.GetSequence ().Append (node.SetTween (component.DOColor (color, (float) time)));
			return node.GetTween ();
		}
		public static Tween Color (this Node node, Text component, double time, Color color) {
			node.GetSequence ().Append (node.SetTween (component.DOColor (color, (float) time)));
			return node.GetTween ();
		}
		public static Tween Color (this Node node, MeshRenderer component, double time, Color color) {
			node.GetSequence ().Append (node.SetTween (component.material.DOColor (color, (float) time)));
			return node.GetTween ();
		}

		/// <summary>
		/// DOColor with a property name tweens that shader property instead of the material's main
		/// colour.
		/// </summary>
		public static Tween Color (this Node node, MeshRenderer component, string name, double time, Color color) {
			node.GetSequence ().Append (node.SetTween (component.material.DOColor (color, name, (float) time)));
			return node.GetTween ();
		}
	}

	public static class Tweener_Move {

		public static Tween Move (this Node node, double time, double x, double y, double z = 0) {
			// UI nodes with a RectTransform move by anchored position; other nodes move by local
			// position.
			if (node.GetComponents().rectTransform == null) {
				node.GetSequence().Append( node.SetTween( node.transform.DOLocalMove(new Vector3((float) x, (float) y, (float) z), (float) time)));
			} else {
				node.GetSequence ().Append (node.SetTween (node.GetComponents ().rectTransform.DOAnchorPos3D (new Vector3 ((float)x, (float)y, (float)z), (float)time)));
			}
			return node.GetTween ();
		}

		public static Tween MoveBy (this Node node, double time, double x, double y, double z) {
			// Blendable moves are relative offsets that DOTween sums with other blendable tweens
			// on the same transform, so a MoveBy of (1, 0, 0) shifts the node one unit from
			// wherever it is.
			node.GetSequence().Append( node.SetTween( node.transform.DOBlendableLocalMoveBy( new Vector3((float)x, (float)y, (float)z), (float)time)));
			return node.GetTween();
		}
		public static Tween MoveBy (this Node node, double time, double x, double y) {
			node.GetSequence().Append( node.SetTween( node.transform.DOBlendableLocalMoveBy( new Vector3((float)x, (float)y, 0), (float)time)));
			return node.GetTween();
		}

	}

	public static class Tweener_Progress {

		public static Tween Progress (this Node node, double time, double value) {
			// Tweens the fillAmount of imageRenderer toward value.
			node.GetSequence().Append( node.SetTween( node.GetComponents().imageRenderer.DOFillAmount((float)value, (float)time)));
			return node.GetTween();
		}

	}

	public static class Tweener_Rotate {

		public static Tween Rotate (this Node node, double time, double x, double y, double z) {
			// DORotate takes world Euler angles as an absolute target rather than adding them to
			// the current rotation.
			node.GetSequence ().Append (node.SetTween (node.transform.DORotate (new Vector3 ((float)x, (float)y, (float)z), (float)time)));
			return node.GetTween ();
		}

		/// <summary>
		/// Keeps the current x and y angles (world, as DORotate takes them) and only changes z, for
		/// 2D use.
		/// </summary>
		public static Tween Rotate (this Node node, double time, double rotation) {
			return node.Rotate (time, node.transform.eulerAngles.x, node.transform.eulerAngles.y, rotation);
		}

		public static Tween RotateBy (this Node node, double time, double x, double y, double z) {
			// FastBeyond360 keeps the full angle, so RotateBy with z 720 spins two whole turns
			// instead of taking the shortest way to the same orientation.
			node.GetSequence().Append( node.SetTween( node.GetComponent<Transform>().DOBlendableLocalRotateBy(new Vector3((float)x, (float)y, (float)z), (float)time, RotateMode.FastBeyond360)));
			return node.GetTween();
		}

		public static Tween RotateBy (this Node node, double time, double rotation) {
			// Turns only around z by rotation degrees, for 2D nodes.
			return node.RotateBy (time, 0, 0, rotation);
		}
	}

	public class Vibration {

		public enum State {
			ENABLE,
			DISABLE
		}

		/// <summary>
		/// Loaded once when the class is first used; the stored int is cast straight to State, so 0
		/// means ENABLE and 1 DISABLE.
		/// </summary>
		public static State state = (State) Storage.GetInt("states.vibration");

		/// <summary>
		/// OnEnable and OnDisable only set the field; ChangeState is what writes the value back to
		/// Storage.
		/// </summary>
		public static void OnEnable () {
			state = State.ENABLE;
		}

		public static void OnDisable () {
			state = State.DISABLE;
		}

		/// <summary>
		/// Flips the state, stores and saves it, and returns the new value.
		/// </summary>
		public static State ChangeState () {
			switch (state) {
			case State.ENABLE :
				OnDisable ();
				break;
			case State.DISABLE :
				OnEnable ();
				break;
			}
			Storage.SetInt ("states.vibration", (int) state);
			Storage.Save();
			return state;
		}

		public enum Style {
			NONE,
			LIGHT,
			MEDIUM,
			HEAVY
		}

		public static void Vibrate (Style style) {
		}

		public static bool Support () {
			return false;
		}

	}

}
