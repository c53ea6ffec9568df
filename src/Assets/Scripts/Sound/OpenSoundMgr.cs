/// <summary>
/// A OneSoundMgr whose own static mInstance is set when its Awake runs.
/// </summary>
public class OpenSoundMgr : OneSoundMgr<OpenSoundMgr> { }
