/*
 * Tints two particle systems to follow the control's colour. The hue of the control's colour
 * replaces the hue in both ends of the main system's start colour range and in the child's single
 * start colour, keeping their saturation and lightness.
 */
using UnityEngine;

namespace QuaroRio.Application.Entities
{
	public class PlateDecoration4 : Element
	{
		public ParticleSystem main;
		public ParticleSystem child;

		/// <summary>
		/// Copies the control's hue onto the particle start colours.
		/// </summary>
		protected override void UpdateColor()
		{
			// Particle modules are struct views onto the system, so assigning startColor through
			// this copy still changes the particle system.
			ParticleSystem.MainModule mainMain = main.main;
			global::ColorHSL startColorMin = global::ColorHSL.FromColor(mainMain.startColor.colorMin);
			global::ColorHSL startColorMax = global::ColorHSL.FromColor(mainMain.startColor.colorMax);
			global::ColorHSL hsl = global::ColorHSL.FromColor(Node_Color.GetColor(controller.control));
			startColorMin.h = hsl.h;
			startColorMax.h = hsl.h;
			ParticleSystem.MinMaxGradient startColor = mainMain.startColor;
			startColor.colorMin = global::ColorHSL.ToColor(startColorMin);
			startColor.colorMax = global::ColorHSL.ToColor(startColorMax);
			mainMain.startColor = startColor;

			global::ColorHSL childStartColor = global::ColorHSL.FromColor(child.main.startColor.color);
			childStartColor.h = hsl.h;
			ParticleSystem.MainModule childMain = child.main;
			childMain.startColor = global::ColorHSL.ToColor(childStartColor);
		}
	}
}
