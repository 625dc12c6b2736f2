/// <summary>
/// Serializable enums for the player's special states and the overall game modes.
/// </summary>
[System.Serializable]
public enum specialStates {NORMAL, BLUESHIELD, REDSHIELD, INVINCIBLE}
[System.Serializable]
public enum possibleGameModes  {Normal, EndScreen, Paused, Loading}
