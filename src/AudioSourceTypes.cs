/// <summary>
/// Serializable enum separating sound-effect audio sources from music sources.
/// </summary>
[System.Serializable]
public enum AudioSourceTypes {SoundEffect, Music}
