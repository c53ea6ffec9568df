/// <summary>
/// A OneSoundMgr with its own static mInstance, set on its Awake.
/// </summary>
public class FireBallExplodeSoundMgr : OneSoundMgr<FireBallExplodeSoundMgr> { }
