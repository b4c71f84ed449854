/*
 * Serializable level layout: a list of levels, each split into segments that hold counts for each
 * difficulty tier plus a total count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuaroRio.Application
{
	[System.Serializable]
	public struct LevelData
	{
		public List<LevelItem> levels;
	}

	[System.Serializable]
	public struct LevelItem
	{
		public List<LevelSegment> levelSegments;
	}

	[System.Serializable]
	public struct LevelSegment
	{
		public int beginCount;
		public int easyCount;
		public int midCount;
		public int hardCount;
		public int superHardCount;
		public int totalCount;
	}
}
