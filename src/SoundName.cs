/// <summary>
/// The effects AudioSourceController holds a clip for; SOUND_MAX is their count and plays nothing.
/// </summary>
public enum SoundName {
	SOUND_MENU_OK,
	SOUND_NEW_PUZZLE,
	SOUND_SMALL_MERGE,
	SOUND_BIG_MERGE,
	SOUND_UNLOCK,
	SOUND_GOLD_PIG,
	SOUND_MAX
}
