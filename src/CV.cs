// ボイスID
// 値は推定: SummonCutInのボイス表で望月は2xx、鎌之介は3xx。召喚中の雑談は他の召喚（佐助9xx、
// 十蔵8xx）と同じ並び: 登場x10、以降ID順にx12から2つ刻み（自分は除く、ID2は二つ）、ID8はx08
public class CV
{
    /// <summary>
    /// Mochizuki's entrance is 210, and his lines for the others run from 212 to 226 in steps of 2.
    /// SANBO breaks this run at 208.
    /// </summary>
    public const int MOCHIZUKI_INTRODUCING = 210;
    public const int MOCHIZUKI_READY_JUZO = 212;
    public const int MOCHIZUKI_READY_KOSUKE = 214;
    public const int MOCHIZUKI_READY_DAIGO = 216;
    public const int MOCHIZUKI_READY_KAMA = 218;
    public const int MOCHIZUKI_READY_YANMARU = 220;
    public const int MOCHIZUKI_READY_SAIZO = 222;
    public const int MOCHIZUKI_READY_TERUTERU = 224;
    public const int MOCHIZUKI_READY_IZANAI = 226;
    public const int MOCHIZUKI_READY_SANBO = 208;

    /// <summary>
    /// Kama uses the same layout in the 3xx range, with MOCHIZUKI inserted at 314 and later
    /// characters shifted up.
    /// </summary>
    public const int KAMA_INTRODUCING = 310;
    public const int KAMA_READY_JUZO = 312;
    public const int KAMA_READY_MOCHIZUKI = 314;
    public const int KAMA_READY_KOSUKE = 316;
    public const int KAMA_READY_DAIGO = 318;
    public const int KAMA_READY_YANMARU = 320;
    public const int KAMA_READY_SAIZO = 322;
    public const int KAMA_READY_TERUTERU = 324;
    public const int KAMA_READY_IZANAI = 326;
    public const int KAMA_READY_SANBO = 308;
}
