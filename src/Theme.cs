// The look of a level; the names are part of PlayerPrefs keys (GameUIManager, HighscoreDisplay, SurvivalLevel).
public enum Theme { Day, Circus, City, Cementery, Other }
