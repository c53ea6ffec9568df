/// <summary>
/// A OneSoundMgr subclass; T gives it a separate static mInstance.
/// </summary>
public class LittleMonsterDieSoundMgr : OneSoundMgr<LittleMonsterDieSoundMgr> { }
