/*
 * Enumerations for the game mode and plate kind; NONE is each one's default value.
 */
namespace QuaroRio.Application.Entities
{
	public enum GameMode
	{
		NONE,
		ENDLESS,
	}

	public enum PlateType
	{
		NONE,
		TRACK,
		END_GAME,
	}

}
