/*
 * Serializable record of one plate placement: position, kind, timing, score, distance and speed
 * values.
 */
using UnityEngine;

namespace QuaroRio.Application.Entities
{
	[System.Serializable]
	public class PlatePosition
	{
		public Vector3 position;
		public PlateType type;
		public float time;
		public int index;
		public float duration;
		public int score;
		public float distance;
		public float speed;
	}
}
