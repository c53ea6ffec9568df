/// <summary>
/// 音效开关（SoundEffectMgr按设置写入）
/// </summary>
public static class SoundMgr
{
    public static bool mSndEffectOn = true;
}
