/*
 * Sets up guide elements on the map screen from saved progress: when the highest unlocked level is
 * 0 the blocking panel is switched on, and other values change nothing.
 */
using UnityEngine;

public class GuideGameplayManager : MonoBehaviour
{
	[SerializeField] GameObject blockingPanel;
	MapUIController mapUIController;

	[Header("Arrows"), SerializeField] GameObject replayMovingArrow;
	[SerializeField] GameObject nextLevelMovingArrow;
	[SerializeField] GameObject goToMapMovingArrow;

	[Header("GameWinButtons"), SerializeField] GameObject winReplayButton;
	[SerializeField] GameObject winNextLevelButton;
	[SerializeField] GameObject winMenuButton;

	[Header("GameOverButton"), SerializeField] GameObject overReplayButton;
	[SerializeField] GameObject overNextLevelButton;
	[SerializeField] GameObject overMenuButton;

	void Start()
	{
		mapUIController = GetComponent<MapUIController>();
		// Reads a shared saved-progress instance, so SavedGameProgress.instance must already be
		// set when this Start runs.
		switch (SavedGameProgress.instance.maxUnlockedLevel)
		{
			case 0:
				blockingPanel.SetActive(true);
				break;
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			case 5:
				break;
			case 6:
				break;
		}
	}
}
