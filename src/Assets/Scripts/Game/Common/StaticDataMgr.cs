/*
 * Loads the game's static configuration tables into integer-keyed dictionaries, either from
 * encrypted binary resources or, in tool mode, from XML files read through an XmlDataReader
 * created from a prefab. It can also write those tables back out as encrypted binary files.
 * LoadData runs one loader coroutine per table, strictly one after another: each loader sets
 * mbReading while it works, and LoadData polls that flag every frame before it starts the next
 * table. mLoadPercent is the shared progress value. XML loaders add a fixed step per row, while
 * binary loaders set it from the running row count divided by the total stored in TotalDataLine.
 * ConvertData is the reverse path: it serializes each dictionary to a temp file, encrypts that
 * into the .bytes file the binary loaders open, and records the row total that binary loading
 * later divides by. A separate coroutine fetches a JSON server config holding share and ad
 * settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs as a scene component; it needs a GameObject so that it can start its loading and network
/// coroutines.
/// </summary>
public class StaticDataMgr : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null until the first instance wakes, and a later instance's
    /// Awake overwrites it.
    /// </summary>
    public static StaticDataMgr mInstance = null;

    /// <summary>
    /// The prefab must carry a component named XmlDataReader, which is fetched by type name. One
    /// copy is instantiated per XML table and destroyed when that table is done.
    /// </summary>
    public GameObject xmlDataReaderPrefab;
    /// <summary>
    /// Progress from 0 to 1. LoadData and ConvertData reset it to 0 at their start and set it to 1
    /// at their end; the loaders move it in between.
    /// </summary>
    public float mLoadPercent;

    //Xml file data map
    public Dictionary<int, LevelData> levelDataMap= new Dictionary<int, LevelData>();
    public Dictionary<int, MonsterData> monsterDataMap=new Dictionary<int, MonsterData>();
    public Dictionary<int, PlayerData> playerDataMap=new Dictionary<int, PlayerData>();
    public Dictionary<int, WeaponData> weaponDataMap=new Dictionary<int, WeaponData>();
    public Dictionary<int, IAPData> iapDataMap=new Dictionary<int, IAPData>();
    public Dictionary<int, ItemData> itemDataMap=new Dictionary<int, ItemData>();
    /// <summary>
    /// Holds ItemLockData rows and is filled by the ItemLock loaders, despite the word order of its
    /// name.
    /// </summary>
    public Dictionary<int, ItemLockData> itemDataLockMap=new Dictionary<int, ItemLockData>();
    public Dictionary<int, DiaLogData> diaLogDataMap = new Dictionary<int, DiaLogData>();
    public Dictionary<int, RewardData> rewardDataMap = new Dictionary<int, RewardData>();
    /// <summary>
    /// Copied from the server response in GetShareUrl. It keeps its previous value until that
    /// request completes and parses.
    /// </summary>
    public string mShareUrl;
    public int mAdReward;
    public string mAdPlatform;

    public int mCnt;

    //xml file in assetBundle or read from local file.
    AssetBundle xmlAssetBundle = null;

    /// <summary>
    /// Handshake flag between LoadData and the loader coroutines. A loader sets it true on entry
    /// and false only after its cleanup, so LoadData never starts two tables at once.
    /// </summary>
    private bool mbReading = false;

    /// <summary>
    /// Divisor for binary progress. When loading, it comes from the first Int32 of TotalDataLine
    /// and is clamped to at least 1, so the division cannot be by zero. In ConvertData it is
    /// increased by one for each row written and then saved to TotalDataLine.bytes.
    /// </summary>
    private int dataTotalLine = 0;  // total data number, readed from TotalDataLine.bytes
    /// <summary>
    /// Counts binary rows across all tables rather than per table. For example, 120 rows read so
    /// far out of a total of 500 gives a progress of 0.24.
    /// </summary>
    private int dataReadLine = 0;   // already readed data number

    /// <summary>
    /// Each XML table is allotted 1/xmlFileCount of the progress bar. With 10 tables and a 200-row
    /// table, the step per row is 1/10/200 = 0.0005, so the whole table adds 0.1.
    /// </summary>
    private int xmlFileCount = 10;   // xml file counter

    /// <summary>
    /// Chooses which config endpoint GetShareUrl requests. The default is TapTap.
    /// </summary>
    public enum mPlatformType { IOS, TapTap };
    public mPlatformType platform = mPlatformType.TapTap;

    /// <summary>
    /// Per-platform config endpoints. The response body is parsed as JSON into ServerInfo.
    /// </summary>
    public string mUrl_TapTap = "http://203.0.113.23:8888/AlienPlanet/TapTap/Config.txt";
    public string mUrl_iOS = "http://203.0.113.23:8888/AlienPlanet/iOS/Config.txt";
    
    /// <summary>
    /// Target of JsonUtility.FromJson. Its public field names must match the JSON keys, and any key
    /// missing from the response leaves its field at the default (null or 0).
    /// </summary>
    public class ServerInfo
    {
        public string AppUrl;
        public int AdReward;
        public string AdType;
    }

    //For Test
    public bool forToolMode = false;
    /// <summary>
    /// Both coroutines start from Awake, so their first steps run before any Start method on this
    /// object.
    /// </summary>
    void Awake()
    {
        mInstance = this;

        // In tool mode, loading is not started here. The public LoadData is left for another
        // caller to start, so that the XML path can run on demand.
        if (!forToolMode)
            StartCoroutine(LoadData());


        // Runs independently of table loading and in both modes. Its results can arrive before or
        // after the data finishes loading.
        StartCoroutine(GetShareUrl());
    }

    IEnumerator GetShareUrl()
    {
        string url;
        // Maps the platform enum to its URL. Any value outside the two named platforms gets an
        // empty URL.
        switch (platform)
        {
            case mPlatformType.IOS:
                url = mUrl_iOS;
                break;
            case mPlatformType.TapTap:
                url = mUrl_TapTap;
                break;
            default:
                url = string.Empty;
                break;

        }

        // Yielding the WWW object suspends this coroutine until the request finishes, whether it
        // succeeds or fails.
        WWW www = new WWW(url);
        yield return www;

        // JsonUtility maps JSON keys onto ServerInfo's public fields. Only a non-null result
        // overwrites the three share and ad fields.
        ServerInfo mServerInfo = JsonUtility.FromJson<ServerInfo>(www.text);

        if (mServerInfo != null)
        {
            mShareUrl = mServerInfo.AppUrl;
            mAdReward = mServerInfo.AdReward;
            mAdPlatform = mServerInfo.AdType;
        }
    }



    /// <summary>
    /// Public entry point that fills every table in a fixed order: strings, level, item lock,
    /// dialog, reward, monster, player, weapon, IAP, item. Each step starts the XML or binary
    /// loader according to forToolMode, then waits on mbReading.
    /// </summary>
    public IEnumerator LoadData()
    {
        mLoadPercent = 0.0f;
        if (!forToolMode)
        {
            // Resources.Load takes a path without extension, so this finds
            // Resources/Xml/TotalDataLine.bytes as a TextAsset. Only its first four bytes, one
            // Int32, are read. That is the same value ConvertData writes at the end of a
            // conversion.
            TextAsset dataAsset = Resources.Load("Xml/TotalDataLine") as TextAsset;
            if (null != dataAsset)
            {
                BinaryReader br = new BinaryReader(new MemoryStream(dataAsset.bytes));
                // BinaryReader reads little-endian, matching BinaryWriter.Write(int) in
                // ConvertData. Mathf.Max(1, …) turns a stored 0 or a negative value into 1, so
                // later ratios divide by at least 1.
                dataTotalLine = Mathf.Max(1, br.ReadInt32());
            }
            else
            Debug.LogError("Can't Read Data File:TotalDataLine.bytes");
            // Reset so the binary progress ratio starts from zero for this run.
            dataReadLine = 0;
        }
        else
        {
            //读取宏定义配置
            MacroCfgMgr.mInstance.LoadCfg();
        }


        // StartCoroutine runs the chosen loader synchronously up to its first yield. It is started
        // from this object, so the loader's lifetime is tied to this component.
        if (forToolMode)
            StartCoroutine(loadStringDataXML());
        else
            StartCoroutine(loadStringDataBin());


        // The binary loaders do all their reading before their first yield, so the flag is already
        // false here and the loop exits at once. The XML loaders yield partway through a table, so
        // this loop waits one frame at a time until they clear the flag.
        while (mbReading)
            yield return null;
        Debug.Log("ReadString Data Done");


        if (forToolMode)
            StartCoroutine(loadLevelDataXML());
        else
            StartCoroutine(loadLevelDataBin());

        while (mbReading)
            yield return null;
        Debug.Log("Read Level Data Done");



        // Item-lock data loads third, after strings and levels.
        if (forToolMode)
            StartCoroutine(loadItemLockDataXML());
        else
            StartCoroutine(loadItemLockDataBin());


        while (mbReading)
            yield return null;

        Debug.Log("Read itemLock Data Done");

        // Dialog table.
        if (forToolMode)
            StartCoroutine(loadDiaLogDataXML());
        else
            StartCoroutine(loadDiaLogDataBin());


        while (mbReading)
            yield return null;

        Debug.Log("Read dialog Data Done");



        // Reward table.
        if (forToolMode)
            StartCoroutine(loadRewardDataXML());
        else
            StartCoroutine(loadRewardDataBin());


        while (mbReading)
            yield return null;

        Debug.Log("Read reward Data Done");

        // Monster table.
        if (forToolMode)
            StartCoroutine(loadMonsterDataXML());
        else
            StartCoroutine(loadMonsterDataBin());

        while (mbReading)
            yield return null;
        Debug.Log("Read Monster Data Done");

        // Player table.
        if (forToolMode)
            StartCoroutine(loadPlayerDataXML());
        else
            StartCoroutine(loadPlayerDataBin());

        while (mbReading)
            yield return null;
        Debug.Log("Read Player Data Done");

        // Weapon table.
        if (forToolMode)
            StartCoroutine(loadWeaponDataXML());
        else
            StartCoroutine(loadWeaponDataBin());

        while (mbReading)
            yield return null;
        Debug.Log("Read Weapon Data Done");

        // IAP table.
        if (forToolMode)
            StartCoroutine(loadIAPDataXML());
        else
            StartCoroutine(loadIAPDataBin());

        while (mbReading)
            yield return null;
        Debug.Log("Read IAP Data Done");

        // Item table. It is the last one, after which progress is forced to complete.
        if (forToolMode)
            StartCoroutine(loadItemDataXML());
        else
            StartCoroutine(loadItemDataBin());

        while (mbReading)
            yield return null;
        Debug.Log("Read Item Data Done");


        // Forced to 1 whatever the accumulated steps or ratio reached, so listeners see a clean
        // completion value.
        mLoadPercent = 1.0f;
        Debug.Log("Read All Data Done!");
    }

    /// <summary>
    /// Load Encrypt bin file stream
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    Stream OpenBinDataFile(string filename)
    {
        // Strips the extension because Resources paths omit it, so "Level.bytes" becomes
        // "Xml/Level". The filename must contain a dot: IndexOf returns -1 otherwise, and
        // Remove(-1) throws ArgumentOutOfRangeException.
        string name = filename.Remove(filename.IndexOf("."));
        TextAsset dataAsset = Resources.Load("Xml/" + name) as TextAsset;
        if (null != dataAsset)
        {
            // FileDes returns a decrypted stream over the asset bytes. Each binary loader pairs
            // this call with FileDes.CloseStream in its finally block.
            return FileDes.DecryptDataToStream(dataAsset.bytes);
        }

        Debug.LogError("Error to open file :Assets/Resources/Xml/" + filename);

        // A missing asset yields an empty stream, so the caller's first read throws
        // EndOfStreamException. That table then stays empty and its loader still finishes
        // normally.
        return new MemoryStream();
    }

    /// <summary>
    /// Read data from xml file
    /// </summary>
    /// <returns></returns>
    IEnumerator loadStringDataXML()
    {
        // Strings are stored in StrMgr.S rather than in a dictionary of this class.
        mbReading = true;

        GameObject go = (GameObject)Instantiate(xmlDataReaderPrefab);

        XmlDataReader reader = go.GetComponent("XmlDataReader") as XmlDataReader;
        // The strings file is opened from a Local subfolder, unlike the other XML tables.
        reader.OpenFile("Local/Strings.xml", xmlAssetBundle);
        if (reader.rowCount > 0)
        {
            // Per-row progress share; see xmlFileCount for a worked value.
            float progressStep = 1.0f / xmlFileCount / (float)reader.rowCount;
            StringData tNewData = new StringData();

            for (int index = 0; index < reader.rowCount; index++)
            {
                tNewData = new StringData();
                reader.FillObject(tNewData);
                // This is the only loader with a row filter: rows whose mID is not positive, or
                // whose mStr_cn is empty, are read but not stored. The binary strings loader has
                // no such check.
                if (tNewData.mID > 0 && tNewData.mStr_cn != string.Empty)
                    StrMgr.S.Add(tNewData.mID, tNewData);
                // The following check yields at indices 1, 31, 61 and so on. The first frame break
                // comes after two rows, then one every 30 rows, which spreads a large table over
                // frames.
                mLoadPercent += progressStep;
                //Yield once every 30 rows
                if (index % 30 == 1)
                    yield return null;
            }
            Debug.Log("String Data Load OK!");
        }

        // The reader instance is needed only for this table, so it is destroyed before the flag is
        // cleared and LoadData moves on.
        DestroyObject(go);
        mbReading = false;

        yield return null;
    }

    /// <summary>
    /// Read data from bin file
    /// </summary>
    /// <returns></returns>
    IEnumerator loadStringDataBin()
    {
        // Binary strings loader. It reads records until the stream runs out; there is no count up
        // front.
        mbReading = true;

        StringData tNewData;
        BinaryReader br = null;
        Stream ds = OpenBinDataFile("Strings.bytes");
        br = new BinaryReader(ds);
        try
        {
            // The loop has no exit condition of its own. It ends when ReadFromStream reads past
            // the end and throws EndOfStreamException, which is the normal way out.
            while (true)
            {
                tNewData = new StringData();
                tNewData.ReadFromStream(br);
                StrMgr.S.Add(tNewData.mID, tNewData);
                dataReadLine++;
            }
        }
        catch (EndOfStreamException e)
        {
            // Reaching the end of the stream counts as success. Only the length of the exception
            // message is logged.
            Debug.Log("Load Strings Data Done" + e.Message.Length);

        }
        catch (IOException e)
        {
            // Other IO errors are logged, and any rows read before the failure stay in the table.
            Debug.Log("Error:" + e.Message);
        }
        finally
        {
            // The finally block runs on every exit, including an uncaught exception such as a
            // duplicate key from Add. It closes both streams, updates progress and clears
            // mbReading, so LoadData is never left waiting.
            br.Close();
            FileDes.CloseStream();

            // Mathf.Min caps the ratio at 1 in case more rows are read than TotalDataLine
            // recorded.
            mLoadPercent = Mathf.Min(1.0f, (float)dataReadLine / (float)dataTotalLine);
            mbReading = false;
        }

        // The single yield makes this an iterator. By the time it runs, every row has already been
        // read.
        yield return null;
    }

    /// <summary>
    /// XML loader for Level.xml. Its rows go into levelDataMap.
    /// </summary>
    IEnumerator loadLevelDataXML()
    {
        mbReading = true;

        GameObject go = (GameObject)Instantiate(xmlDataReaderPrefab);

        XmlDataReader reader = (go.GetComponent("XmlDataReader")) as XmlDataReader;
        reader.OpenFile("Level.xml", xmlAssetBundle);
        if (reader.rowCount > 0)
        {
            float progressStep = 1.0f / xmlFileCount / (float)reader.rowCount;
            for (int index = 0; index < reader.rowCount; index++)
            {
                LevelData tNewData = new LevelData();
                // A false return from FillObject stops this table early and sets progress to 1.
                // Rows already added stay in the map.
                if (!reader.FillObject(tNewData))
                {
                    mLoadPercent = 1.0f;
                    break;
                }
                // A duplicate mID throws here. This loop has no catch, so the exception ends the
                // coroutine at this point.
                levelDataMap.Add(tNewData.mID, tNewData);

                mLoadPercent += progressStep;
                //Yield once every 30 rows
                if (index % 30 == 1)
                    yield return null;
            }

            // Logged whenever the file had rows, even if the loop stopped early on a failed
            // FillObject.
            Debug.Log("Level Data Load OK!");
        }

        DestroyObject(go);
        mbReading = false;

        yield return null;
    }

    /// <summary>
    /// Binary counterpart of loadLevelDataXML, reading the Level.bytes resource that ConvertData
    /// writes.
    /// </summary>
    IEnumerator loadLevelDataBin()
    {
        mbReading = true;
        LevelData tNewData;

        BinaryReader br = null;
        Stream ds = OpenBinDataFile("Level.bytes");
        br = new BinaryReader(ds);
        try
        {
            while (true)
            {
                tNewData = new LevelData();
                tNewData.ReadFromStream(br);
                // A duplicate mID throws ArgumentException, which neither catch block handles. The
                // finally block still runs, and the exception then leaves the coroutine.
                levelDataMap.Add(tNewData.mID, tNewData);
                dataReadLine++;
            }
        }
        catch (EndOfStreamException e)
        {
            Debug.Log("Load Level Data Done" + e.Message.Length);
        }
        catch (IOException e)
        {
            Debug.Log(e.Message);
        }
        finally
        {
            br.Close();
            FileDes.CloseStream();
            mLoadPercent = Mathf.Min(1.0f, (float)dataReadLine / (float)dataTotalLine);
            mbReading = false;
        }

        yield return null;
    }
    /// <summary>
    /// Same row-by-row XML pattern as loadLevelDataXML, reading ItemLock.xml into itemDataLockMap.
    /// </summary>
    IEnumerator loadItemLockDataXML()
    {
        mbReading = true;

        GameObject go = (GameObject)Instantiate(xmlDataReaderPrefab);

        XmlDataReader reader = (go.GetComponent("XmlDataReader")) as XmlDataReader;
        reader.OpenFile("ItemLock.xml", xmlAssetBundle);
        if (reader.rowCount > 0)
        {
            float progressStep = 1.0f / xmlFileCount / (float)reader.rowCount;
            for (int index = 0; index < reader.rowCount; index++)
            {
                ItemLockData tNewData = new ItemLockData();
                if (!reader.FillObject(tNewData))
                {
                    mLoadPercent = 1.0f;
                    break;
                }
                itemDataLockMap.Add(tNewData.mID, tNewData);

                mLoadPercent += progressStep;
                //Yield once every 30 rows
                if (index % 30 == 1)
                    yield return null;
            }

            Debug.Log("itemLock Data Load OK!");
        }

        DestroyObject(go);
        mbReading = false;

        yield return null;
    }

    /// <summary>
    /// Binary loader for ItemLock.bytes. Like the others, it stops on EndOfStreamException.
    /// </summary>
    IEnumerator loadItemLockDataBin()
    {
        mbReading = true;
        ItemLockData tNewData;

        BinaryReader br = null;
        Stream ds = OpenBinDataFile("ItemLock.bytes");
        br = new BinaryReader(ds);
        try
        {
            while (true)
            {
                tNewData = new ItemLockData();
                tNewData.ReadFromStream(br);
                // Rows are keyed by mID, so their order in the file does not matter to lookups.
                itemDataLockMap.Add(tNewData.mID, tNewData);
                dataReadLine++;
            }
        }
        catch (EndOfStreamException e)
        {
            Debug.Log("Load itemLock Data Done" + e.Message.Length);
        }
        catch (IOException e)
        {
            Debug.Log(e.Message);
        }
        finally
        {
            br.Close();
            FileDes.CloseStream();
            mLoadPercent = Mathf.Min(1.0f, (float)dataReadLine / (float)dataTotalLine);
            mbReading = false;
        }

        yield return null;
    }

    /// <summary>
    /// XML loader for Reward.xml. Each row fills a RewardData and is keyed by mID.
    /// </summary>
    IEnumerator loadRewardDataXML()
    {
        mbReading = true;

        GameObject go = (GameObject)Instantiate(xmlDataReaderPrefab);

        XmlDataReader reader = (go.GetComponent("XmlDataReader")) as XmlDataReader;
        reader.OpenFile("Reward.xml", xmlAssetBundle);
        if (reader.rowCount > 0)
        {
            float progressStep = 1.0f / xmlFileCount / (float)reader.rowCount;
            for (int index = 0; index < reader.rowCount; index++)
            {
                RewardData tNewData = new RewardData();
                // A failed fill ends this table and sets progress to 1.
                if (!reader.FillObject(tNewData))
                {
                    mLoadPercent = 1.0f;
                    break;
                }
                rewardDataMap.Add(tNewData.mID, tNewData);

                mLoadPercent += progressStep;
                //Yield once every 30 rows
                if (index % 30 == 1)
                    yield return null;
            }

            Debug.Log("Reward Data Load OK!");
        }

        DestroyObject(go);
        mbReading = false;

        yield return null;
    }

    /// <summary>
    /// Binary loader for Reward.bytes. Progress and flag handling match the other binary loaders.
    /// </summary>
    IEnumerator loadRewardDataBin()
    {
        mbReading = true;
        RewardData tNewData;

        BinaryReader br = null;
        Stream ds = OpenBinDataFile("Reward.bytes");
        br = new BinaryReader(ds);
        try
        {
            while (true)
            {
                tNewData = new RewardData();
                tNewData.ReadFromStream(br);
                rewardDataMap.Add(tNewData.mID, tNewData);
                dataReadLine++;
            }
        }
        catch (EndOfStreamException e)
        {
            Debug.Log("Load Reward Data Done" + e.Message.Length);
        }
        catch (IOException e)
        {
            Debug.Log(e.Message);
        }
        finally
        {
            br.Close();
            FileDes.CloseStream();
            mLoadPercent = Mathf.Min(1.0f, (float)dataReadLine / (float)dataTotalLine);
            mbReading = false;
        }

        yield return null;
    }
    /// <summary>
    /// XML loader for Dialog.xml into diaLogDataMap.
    /// </summary>
    IEnumerator loadDiaLogDataXML()
    {
        mbReading = true;

        GameObject go = (GameObject)Instantiate(xmlDataReaderPrefab);

        XmlDataReader reader = (go.GetComponent("XmlDataReader")) as XmlDataReader;
        reader.OpenFile("Dialog.xml", xmlAssetBundle);
        if (reader.rowCount > 0)
        {
            float progressStep = 1.0f / xmlFileCount / (float)reader.rowCount;
            for (int index = 0; index < reader.rowCount; index++)
            {
                DiaLogData tNewData = new DiaLogData();
                if (!reader.FillObject(tNewData))
                {
                    mLoadPercent = 1.0f;
                    break;
                }
                diaLogDataMap.Add(tNewData.mID, tNewData);

                mLoadPercent += progressStep;
                //Yield once every 30 rows
                if (index % 30 == 1)
                    yield return null;
            }

            Debug.Log("diaLog Data Load OK!");
        }

        DestroyObject(go);
        mbReading = false;

        yield return null;
    }

    /// <summary>
    /// Binary loader for Dialog.bytes. It shares dataReadLine with the other tables, so its
    /// progress value continues from earlier tables.
    /// </summary>
    IEnumerator loadDiaLogDataBin()
    {
        mbReading = true;
        DiaLogData tNewData;

        BinaryReader br = null;
        Stream ds = OpenBinDataFile("Dialog.bytes");
        br = new BinaryReader(ds);
        try
        {
            while (true)
            {
                tNewData = new DiaLogData();
                tNewData.ReadFromStream(br);
                diaLogDataMap.Add(tNewData.mID, tNewData);
                dataReadLine++;
            }
        }
        catch (EndOfStreamException e)
        {
            Debug.Log("Load itemLock Data Done" + e.Message.Length);
        }
        catch (IOException e)
        {
            Debug.Log(e.Message);
        }
        finally
        {
            br.Close();
            FileDes.CloseStream();
            mLoadPercent = Mathf.Min(1.0f, (float)dataReadLine / (float)dataTotalLine);
            mbReading = false;
        }

        yield return null;
    }

    /// <summary>
    /// XML loader for Monster.xml into monsterDataMap.
    /// </summary>
    IEnumerator loadMonsterDataXML()
    {
        mbReading = true;

        GameObject go = (GameObject)Instantiate(xmlDataReaderPrefab);

        XmlDataReader reader = (go.GetComponent("XmlDataReader")) as XmlDataReader;
        reader.OpenFile("Monster.xml", xmlAssetBundle);
        if (reader.rowCount > 0)
        {
            float progressStep = 1.0f / xmlFileCount / (float)reader.rowCount;
            for (int index = 0; index < reader.rowCount; index++)
            {
                MonsterData tNewData = new MonsterData();
                if (!reader.FillObject(tNewData))
                {
                    mLoadPercent = 1.0f;
                    break;
                }
                monsterDataMap.Add(tNewData.mID, tNewData);

                mLoadPercent += progressStep;
                //Yield once every 30 rows
                if (index % 30 == 1)
                    yield return null;
            }
            Debug.Log("Monster Data Load OK!");
        }

        DestroyObject(go);
        mbReading = false;

        yield return null;
    }
    /// <summary>
    /// Binary loader for Monster.bytes.
    /// </summary>
    IEnumerator loadMonsterDataBin()
    {
        mbReading = true;
        MonsterData tNewData;

        BinaryReader br = null;
        Stream ds = OpenBinDataFile("Monster.bytes");
        br = new BinaryReader(ds);
        try
        {
            while (true)
            {
                tNewData = new MonsterData();
                tNewData.ReadFromStream(br);
                // As in the other binary loaders, each stored row also increments dataReadLine for
                // the overall ratio.
                monsterDataMap.Add(tNewData.mID, tNewData);
                dataReadLine++;
            }
        }
        catch (EndOfStreamException e)
        {
            Debug.Log("Load Monster Data Done" + e.Message.Length);
        }
        catch (IOException e)
        {
            Debug.Log(e.Message);
        }
        finally
        {
            br.Close();
            FileDes.CloseStream();
            mLoadPercent = Mathf.Min(1.0f, (float)dataReadLine / (float)dataTotalLine);
            mbReading = false;
        }

        yield return null;
    }

    /// <summary>
    /// XML loader for Player.xml into playerDataMap.
    /// </summary>
    IEnumerator loadPlayerDataXML()
    {
        mbReading = true;

        GameObject go = (GameObject)Instantiate(xmlDataReaderPrefab);

        XmlDataReader reader = (go.GetComponent("XmlDataReader")) as XmlDataReader;
        reader.OpenFile("Player.xml", xmlAssetBundle);
        if (reader.rowCount > 0)
        {
            float progressStep = 1.0f / xmlFileCount / (float)reader.rowCount;
            for (int index = 0; index < reader.rowCount; index++)
            {
                PlayerData tNewData = new PlayerData();
                if (!reader.FillObject(tNewData))
                {
                    mLoadPercent = 1.0f;
                    break;
                }
                playerDataMap.Add(tNewData.mID, tNewData);

                mLoadPercent += progressStep;
                //Yield once every 30 rows
                if (index % 30 == 1)
                    yield return null;
            }

            Debug.Log("Player Data Load OK!");
        }

        DestroyObject(go);
        mbReading = false;

        yield return null;
    }
    /// <summary>
    /// Binary loader for Player.bytes.
    /// </summary>
    IEnumerator loadPlayerDataBin()
    {
        mbReading = true;
        PlayerData tNewData;

        BinaryReader br = null;
        Stream ds = OpenBinDataFile("Player.bytes");
        br = new BinaryReader(ds);
        try
        {
            while (true)
            {
                tNewData = new PlayerData();
                tNewData.ReadFromStream(br);
                playerDataMap.Add(tNewData.mID, tNewData);
                dataReadLine++;
            }
        }
        catch (EndOfStreamException e)
        {
            Debug.Log("Load Player Data Done" + e.Message.Length);
        }
        catch (IOException e)
        {
            Debug.Log(e.Message);
        }
        finally
        {
            br.Close();
            FileDes.CloseStream();
            mLoadPercent = Mathf.Min(1.0f, (float)dataReadLine / (float)dataTotalLine);
            mbReading = false;
        }

        yield return null;
    }

    /// <summary>
    /// XML loader for Weapon.xml into weaponDataMap.
    /// </summary>
    IEnumerator loadWeaponDataXML()
    {
        mbReading = true;

        GameObject go = (GameObject)Instantiate(xmlDataReaderPrefab);

        XmlDataReader reader = (go.GetComponent("XmlDataReader")) as XmlDataReader;
        reader.OpenFile("Weapon.xml", xmlAssetBundle);
        if (reader.rowCount > 0)
        {
            float progressStep = 1.0f / xmlFileCount / (float)reader.rowCount;
            for (int index = 0; index < reader.rowCount; index++)
            {
                WeaponData tNewData = new WeaponData();
                if (!reader.FillObject(tNewData))
                {
                    mLoadPercent = 1.0f;
                    break;
                }
                weaponDataMap.Add(tNewData.mID, tNewData);

                mLoadPercent += progressStep;
                //Yield once every 30 rows
                if (index % 30 == 1)
                    yield return null;
            }
            Debug.Log("Weapon Data Load OK!");
        }

        DestroyObject(go);
        mbReading = false;

        yield return null;
    }

    /// <summary>
    /// Binary loader for Weapon.bytes.
    /// </summary>
    IEnumerator loadWeaponDataBin()
    {
        mbReading = true;
        WeaponData tNewData;

        BinaryReader br = null;
        Stream ds = OpenBinDataFile("Weapon.bytes");
        br = new BinaryReader(ds);
        try
        {
            while (true)
            {
                tNewData = new WeaponData();
                tNewData.ReadFromStream(br);
                weaponDataMap.Add(tNewData.mID, tNewData);
                dataReadLine++;
            }
        }
        catch (EndOfStreamException e)
        {
            Debug.Log("Load Weapon Data Done" + e.Message.Length);
        }
        catch (IOException e)
        {
            Debug.Log(e.Message);
        }
        finally
        {
            br.Close();
            FileDes.CloseStream();
            mLoadPercent = Mathf.Min(1.0f, (float)dataReadLine / (float)dataTotalLine);
            mbReading = false;
        }

        yield return null;
    }



    /// <summary>
    /// XML loader for IAP.xml into iapDataMap.
    /// </summary>
    IEnumerator loadIAPDataXML()
    {
        mbReading = true;

        GameObject go = (GameObject)Instantiate(xmlDataReaderPrefab);

        XmlDataReader reader = (go.GetComponent("XmlDataReader")) as XmlDataReader;
        reader.OpenFile("IAP.xml", xmlAssetBundle);
        if (reader.rowCount > 0)
        {
            float progressStep = 1.0f / xmlFileCount / (float)reader.rowCount;
            for (int index = 0; index < reader.rowCount; index++)
            {
                IAPData tNewData = new IAPData();
                if (!reader.FillObject(tNewData))
                {
                    mLoadPercent = 1.0f;
                    break;
                }
                iapDataMap.Add(tNewData.mID, tNewData);

                mLoadPercent += progressStep;
                //Yield once every 30 rows
                if (index % 30 == 1)
                    yield return null;
            }

            Debug.Log("IAP Data Load OK!");
        }

        DestroyObject(go);
        mbReading = false;

        yield return null;
    }

    /// <summary>
    /// Binary loader for IAP.bytes.
    /// </summary>
    IEnumerator loadIAPDataBin()
    {
        mbReading = true;
        IAPData tNewData;

        BinaryReader br = null;
        Stream ds = OpenBinDataFile("IAP.bytes");
        br = new BinaryReader(ds);
        try
        {
            while (true)
            {
                tNewData = new IAPData();
                tNewData.ReadFromStream(br);
                iapDataMap.Add(tNewData.mID, tNewData);
                dataReadLine++;
            }
        }
        catch (EndOfStreamException e)
        {
            Debug.Log("Load IAP Data Done" + e.Message.Length);
        }
        catch (IOException e)
        {
            Debug.Log(e.Message);
        }
        finally
        {
            br.Close();
            FileDes.CloseStream();
            mLoadPercent = Mathf.Min(1.0f, (float)dataReadLine / (float)dataTotalLine);
            mbReading = false;
        }

        yield return null;
    }

    /// <summary>
    /// XML loader for Item.xml into itemDataMap. It is the last table LoadData reads.
    /// </summary>
    IEnumerator loadItemDataXML()
    {
        mbReading = true;

        GameObject go = (GameObject)Instantiate(xmlDataReaderPrefab);

        XmlDataReader reader = (go.GetComponent("XmlDataReader")) as XmlDataReader;
        reader.OpenFile("Item.xml", xmlAssetBundle);
        if (reader.rowCount > 0)
        {
            float progressStep = 1.0f / xmlFileCount / (float)reader.rowCount;
            for (int index = 0; index < reader.rowCount; index++)
            {
                ItemData tNewData = new ItemData();
                if (!reader.FillObject(tNewData))
                {
                    mLoadPercent = 1.0f;
                    break;
                }
                itemDataMap.Add(tNewData.mID, tNewData);

                mLoadPercent += progressStep;
                //Yield once every 30 rows
                if (index % 30 == 1)
                    yield return null;
            }

            Debug.Log("Item Data Load OK!");
        }

        DestroyObject(go);
        mbReading = false;

        yield return null;
    }

    /// <summary>
    /// Binary loader for Item.bytes.
    /// </summary>
    IEnumerator loadItemDataBin()
    {
        mbReading = true;
        ItemData tNewData;

        BinaryReader br = null;
        Stream ds = OpenBinDataFile("Item.bytes");
        br = new BinaryReader(ds);
        try
        {
            while (true)
            {
                tNewData = new ItemData();
                tNewData.ReadFromStream(br);
                itemDataMap.Add(tNewData.mID, tNewData);
                dataReadLine++;
            }
        }
        catch (EndOfStreamException e)
        {
            Debug.Log("Load Item Data Done" + e.Message.Length);
        }
        catch (IOException e)
        {
            Debug.Log(e.Message);
        }
        finally
        {
            br.Close();
            FileDes.CloseStream();
            mLoadPercent = Mathf.Min(1.0f, (float)dataReadLine / (float)dataTotalLine);
            mbReading = false;
        }

        yield return null;
    }

    /// <summary>
    /// Writes every in-memory table to Resources/Xml as an encrypted .bytes file, so the tables
    /// must already be filled, for example by a tool-mode LoadData. Each table goes through the
    /// same steps: delete any stale temp file, write the rows with WriteToStream in dictionary
    /// enumeration order, close the file, then encrypt it into the final name.
    /// </summary>
    public IEnumerator ConvertData()
    {
        mLoadPercent = 0.0f;
        // A relative path, resolved against the process working directory. In the Editor that is
        // the project root, so files land in the folder Resources.Load reads from.
        string folderName = "Assets/Resources/Xml/";
        FileStream fs = null;
        BinaryWriter bw = null;

        string tmpOutFileName = string.Empty;
        string finalOutFileName = string.Empty;

        //StringData
        tmpOutFileName = folderName + "tmpStrings.bytes";
        finalOutFileName = folderName + "Strings.bytes";
        try
        {
            // Clears a temp file left over from an earlier run before writing.
            if (System.IO.File.Exists(tmpOutFileName))
                System.IO.File.Delete(tmpOutFileName);

            // FileMode.Create truncates or creates the temp file, so no leftover bytes remain
            // after the new rows.
            fs = new FileStream(tmpOutFileName, FileMode.Create, FileAccess.Write);
            bw = new BinaryWriter(fs);

            StringData sd = new StringData();
            // Strings come from StrMgr.S, the same store the strings loaders fill. Each record's
            // WriteToStream must mirror its ReadFromStream for the binary loaders to read it back.
            foreach (KeyValuePair<int, StringData> kvp in StrMgr.S)
            {
                kvp.Value.WriteToStream(bw);
                // Counts one per row written. The final value becomes the divisor that binary
                // loading uses for progress.
                dataTotalLine += 1;
            }
        }
        catch (IOException e)
        {
            Debug.Log("Error:" + e.Message + tmpOutFileName);
        }
        catch (ObjectDisposedException e1)
        {
            Debug.Log("Error:" + e1.Message + tmpOutFileName);
        }
        finally
        {
            // Closing the writer before encryption flushes the buffered rows, so EncryptFile sees
            // the complete temp file.
            bw.Close();
            fs.Close();
            bw = null;
            fs = null;
        }

        // Encrypts the temp file into Strings.bytes, the file OpenBinDataFile later loads and
        // decrypts.
        FileDes.EncryptFile(tmpOutFileName, finalOutFileName, forceDelete: true);

        //Level.xml
        tmpOutFileName = folderName + "tmpLevel.bytes";
        // Level rows come from levelDataMap and are written to Level.bytes, which loadLevelDataBin
        // reads.
        finalOutFileName = folderName + "Level.bytes";
        try
        {
            if (System.IO.File.Exists(tmpOutFileName))
                System.IO.File.Delete(tmpOutFileName);

            fs = new FileStream(tmpOutFileName, FileMode.Create, FileAccess.Write);
            bw = new BinaryWriter(fs);

            foreach (KeyValuePair<int, LevelData> kvp in levelDataMap)
            {
                kvp.Value.WriteToStream(bw);
                dataTotalLine += 1;
            }
        }
        catch (IOException e)
        {
            Debug.Log("Error:" + e.Message + tmpOutFileName);
        }
        catch (ObjectDisposedException e1)
        {
            Debug.Log("Error:" + e1.Message + tmpOutFileName);
        }
        finally
        {
            bw.Close();
            fs.Close();
            bw = null;
            fs = null;
        }

        FileDes.EncryptFile(tmpOutFileName, finalOutFileName, forceDelete: true);



        //itemLock.xml
        tmpOutFileName = folderName + "tmpItemLock.bytes";
        // ItemLock.bytes is produced from itemDataLockMap.
        finalOutFileName = folderName + "ItemLock.bytes";
        try
        {
            if (System.IO.File.Exists(tmpOutFileName))
                System.IO.File.Delete(tmpOutFileName);

            fs = new FileStream(tmpOutFileName, FileMode.Create, FileAccess.Write);
            bw = new BinaryWriter(fs);

            foreach (KeyValuePair<int, ItemLockData> kvp in itemDataLockMap)
            {
                kvp.Value.WriteToStream(bw);
                dataTotalLine += 1;
            }
        }
        catch (IOException e)
        {
            Debug.Log("Error:" + e.Message + tmpOutFileName);
        }
        catch (ObjectDisposedException e1)
        {
            Debug.Log("Error:" + e1.Message + tmpOutFileName);
        }
        finally
        {
            bw.Close();
            fs.Close();
            bw = null;
            fs = null;
        }

        FileDes.EncryptFile(tmpOutFileName, finalOutFileName, forceDelete: true);



        //reward.xml
        tmpOutFileName = folderName + "tmpReward.bytes";
        // Reward.bytes is produced from rewardDataMap.
        finalOutFileName = folderName + "Reward.bytes";
        try
        {
            if (System.IO.File.Exists(tmpOutFileName))
                System.IO.File.Delete(tmpOutFileName);

            fs = new FileStream(tmpOutFileName, FileMode.Create, FileAccess.Write);
            bw = new BinaryWriter(fs);

            foreach (KeyValuePair<int, RewardData> kvp in rewardDataMap)
            {
                kvp.Value.WriteToStream(bw);
                dataTotalLine += 1;
            }
        }
        catch (IOException e)
        {
            Debug.Log("Error:" + e.Message + tmpOutFileName);
        }
        catch (ObjectDisposedException e1)
        {
            Debug.Log("Error:" + e1.Message + tmpOutFileName);
        }
        finally
        {
            bw.Close();
            fs.Close();
            bw = null;
            fs = null;
        }

        FileDes.EncryptFile(tmpOutFileName, finalOutFileName, forceDelete: true);




        //Dilog.xml
        tmpOutFileName = folderName + "tmpDialog.bytes";
        // Dialog.bytes is produced from diaLogDataMap.
        finalOutFileName = folderName + "Dialog.bytes";
        try
        {
            if (System.IO.File.Exists(tmpOutFileName))
                System.IO.File.Delete(tmpOutFileName);

            fs = new FileStream(tmpOutFileName, FileMode.Create, FileAccess.Write);
            bw = new BinaryWriter(fs);

            foreach (KeyValuePair<int, DiaLogData> kvp in diaLogDataMap)
            {
                kvp.Value.WriteToStream(bw);
                dataTotalLine += 1;
            }
        }
        catch (IOException e)
        {
            Debug.Log("Error:" + e.Message + tmpOutFileName);
        }
        catch (ObjectDisposedException e1)
        {
            Debug.Log("Error:" + e1.Message + tmpOutFileName);
        }
        finally
        {
            bw.Close();
            fs.Close();
            bw = null;
            fs = null;
        }

        FileDes.EncryptFile(tmpOutFileName, finalOutFileName, forceDelete: true);



        //Monster.xml
        tmpOutFileName = folderName + "tmpMonster.bytes";
        // Monster.bytes is produced from monsterDataMap.
        finalOutFileName = folderName + "Monster.bytes";
        try
        {
            if (System.IO.File.Exists(tmpOutFileName))
                System.IO.File.Delete(tmpOutFileName);

            fs = new FileStream(tmpOutFileName, FileMode.Create, FileAccess.Write);
            bw = new BinaryWriter(fs);

            foreach (KeyValuePair<int, MonsterData> kvp in monsterDataMap)
            {
                kvp.Value.WriteToStream(bw);
                dataTotalLine += 1;
            }
        }
        catch (IOException e)
        {
            Debug.Log("Error:" + e.Message + tmpOutFileName);
        }
        catch (ObjectDisposedException e1)
        {
            Debug.Log("Error:" + e1.Message + tmpOutFileName);
        }
        finally
        {
            bw.Close();
            fs.Close();
            bw = null;
            fs = null;
        }

        FileDes.EncryptFile(tmpOutFileName, finalOutFileName, forceDelete: true);



        //Player.xml
        tmpOutFileName = folderName + "tmpPlayer.bytes";
        // Player.bytes is produced from playerDataMap.
        finalOutFileName = folderName + "Player.bytes";
        try
        {
            if (System.IO.File.Exists(tmpOutFileName))
                System.IO.File.Delete(tmpOutFileName);

            fs = new FileStream(tmpOutFileName, FileMode.Create, FileAccess.Write);
            bw = new BinaryWriter(fs);

            foreach (KeyValuePair<int, PlayerData> kvp in playerDataMap)
            {
                kvp.Value.WriteToStream(bw);
                dataTotalLine += 1;
            }
        }
        catch (IOException e)
        {
            Debug.Log("Error:" + e.Message + tmpOutFileName);
        }
        catch (ObjectDisposedException e1)
        {
            Debug.Log("Error:" + e1.Message + tmpOutFileName);
        }
        finally
        {
            bw.Close();
            fs.Close();
            bw = null;
            fs = null;
        }

        FileDes.EncryptFile(tmpOutFileName, finalOutFileName, forceDelete: true);




        //Weapon.xml
        tmpOutFileName = folderName + "tmpWeapon.bytes";
        // Weapon.bytes is produced from weaponDataMap.
        finalOutFileName = folderName + "Weapon.bytes";
        try
        {
            if (System.IO.File.Exists(tmpOutFileName))
                System.IO.File.Delete(tmpOutFileName);

            fs = new FileStream(tmpOutFileName, FileMode.Create, FileAccess.Write);
            bw = new BinaryWriter(fs);

            foreach (KeyValuePair<int, WeaponData> kvp in weaponDataMap)
            {
                kvp.Value.WriteToStream(bw);
                dataTotalLine += 1;
            }
        }
        catch (IOException e)
        {
            Debug.Log("Error:" + e.Message + tmpOutFileName);
        }
        catch (ObjectDisposedException e1)
        {
            Debug.Log("Error:" + e1.Message + tmpOutFileName);
        }
        finally
        {
            bw.Close();
            fs.Close();
            bw = null;
            fs = null;
        }

        FileDes.EncryptFile(tmpOutFileName, finalOutFileName, forceDelete: true);




        //IAP.xml
        tmpOutFileName = folderName + "tmpIAP.bytes";
        // IAP.bytes is produced from iapDataMap.
        finalOutFileName = folderName + "IAP.bytes";
        try
        {
            if (System.IO.File.Exists(tmpOutFileName))
                System.IO.File.Delete(tmpOutFileName);

            fs = new FileStream(tmpOutFileName, FileMode.Create, FileAccess.Write);
            bw = new BinaryWriter(fs);

            foreach (KeyValuePair<int, IAPData> kvp in iapDataMap)
            {
                kvp.Value.WriteToStream(bw);
                dataTotalLine += 1;
            }
        }
        catch (IOException e)
        {
            Debug.Log("Error:" + e.Message + tmpOutFileName);
        }
        catch (ObjectDisposedException e1)
        {
            Debug.Log("Error:" + e1.Message + tmpOutFileName);
        }
        finally
        {
            bw.Close();
            fs.Close();
            bw = null;
            fs = null;
        }

        FileDes.EncryptFile(tmpOutFileName, finalOutFileName, forceDelete: true);


        //Item.xml
        tmpOutFileName = folderName + "tmpItem.bytes";
        // Item.bytes is produced from itemDataMap. It is the last table converted.
        finalOutFileName = folderName + "Item.bytes";
        try
        {
            if (System.IO.File.Exists(tmpOutFileName))
                System.IO.File.Delete(tmpOutFileName);

            fs = new FileStream(tmpOutFileName, FileMode.Create, FileAccess.Write);
            bw = new BinaryWriter(fs);

            foreach (KeyValuePair<int, ItemData> kvp in itemDataMap)
            {
                kvp.Value.WriteToStream(bw);
                dataTotalLine += 1;
            }
        }
        catch (IOException e)
        {
            Debug.Log("Error:" + e.Message + tmpOutFileName);
        }
        catch (ObjectDisposedException e1)
        {
            Debug.Log("Error:" + e1.Message + tmpOutFileName);
        }
        finally
        {
            bw.Close();
            fs.Close();
            bw = null;
            fs = null;
        }

        FileDes.EncryptFile(tmpOutFileName, finalOutFileName, forceDelete: true);


        // Set before the row total is saved, because all table files are written by this point.
        mLoadPercent = 1.0f;

        // OpenOrCreate does not truncate, so the write below replaces only the first four bytes of
        // the file. Those are the only bytes LoadData reads.
        fs = new FileStream("Assets/Resources/Xml/TotalDataLine.bytes", FileMode.OpenOrCreate, FileAccess.Write);
        bw = new BinaryWriter(fs);
        // BinaryWriter.Write(int) stores four little-endian bytes, matching the ReadInt32 in
        // LoadData.
        bw.Write(dataTotalLine);
        // Closing the BinaryWriter also closes the underlying FileStream.
        bw.Close();

        Debug.Log("ConverDataDone");

        yield return null;
    }
}
