/*
 * Holds the player's data in one component that lasts across scenes and turns it into a JSON save
 * file and back. The save uses reflection: every public instance field declared on DataManager
 * that is neither NonSerialized nor a UnityEngine.Object becomes one key, and fields from the
 * other partial files count too, since they compile into the same type. The static constructor
 * registers LitJson converters so SecureInt and SecureLong are written as plain numbers and
 * DateTime as text. LocalDataInitialize must run before ReadDataFile, so a key the file lacks
 * keeps its start value. Update adds whole seconds of play to the total play time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using HDStruct;
using LitJson;

/// <summary>
/// Keeps the player's data for the whole run and writes it to a save file. Public fields are the
/// saved data, as the engine's own serializer treats them; runtime-only fields are marked
/// NonSerialized. The other parts of this class live in the DataManager.*.cs files.
/// </summary>
public partial class DataManager : MonoBehaviour
{
    private const string SaveFileName = "SaveData.json";

    /// <summary>
    /// On first use, takes any DataManager already in the scene; if there is none, makes a new
    /// "DataManager" object kept across scene loads. Every later call returns that same instance.
    /// </summary>
    private static DataManager _instance;
    public static DataManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(DataManager)) as DataManager;
                if (_instance == null)
                {
                    var obj = new GameObject("DataManager");
                    DontDestroyOnLoad(obj);
                    _instance = obj.AddComponent(typeof(DataManager)) as DataManager;
                }
            }
            return _instance;
        }
    }

    // Title and sign-in.
    [NonSerialized] public string mCountryCode = string.Empty;
    /// <summary>
    /// These runtime-only fields never appear in SavedFields, so they start at their defaults on
    /// every run.
    /// </summary>
    [NonSerialized] public bool mCountryCodeFlag;
    [NonSerialized] public string mToken = string.Empty;
    [NonSerialized] public bool mGCMInitFlag;
    [NonSerialized] public Vector2 ScreenSize;
    [NonSerialized] public bool mTouchBlockFlag;
    [NonSerialized] public bool mTouchBlockProgressFlag;
    [NonSerialized] public bool mRebirthingFlag;
    [NonSerialized] public bool ServerUseDays3Flag;
    [NonSerialized] public bool ServerUseWeekFlag;
    [NonSerialized] public bool ServerUseDailyFlag;
    [NonSerialized] public bool ServerUseAutoSell;

    public string UniqueID = string.Empty;
    public string mServerConfirmToken = string.Empty;
    public string mNickName = string.Empty;
    public bool IsAbusingUser;
    public bool mTutorialCompleteFlag;
    /// <summary>
    /// Secure values go into the file as bare numbers, through the exporters registered in the
    /// static constructor.
    /// </summary>
    public SecureInt sActionCount = new SecureInt();
    public SecureInt sAbusingCount = new SecureInt();
    public SecureLong sTotalPlayLongTime = new SecureLong();
    public SecureInt sCash = new SecureInt();
    public SecureInt sGetTotalMagicStone = new SecureInt();
    public SecureInt sUseTotalMagicStone = new SecureInt();
    public SecureInt sBuyTotalMagicStone = new SecureInt();
    public SecureInt ijCount = new SecureInt();
    public SecureInt spCount = new SecureInt();
    public SecureInt pcCount = new SecureInt();

    // Currencies shared by every part of the game.
    public SecureLong sGold = new SecureLong();
    public SecureLong sRebirthPoint64 = new SecureLong();
    public SecureInt sReinforceHammer3 = new SecureInt();
    public SecureInt sReinforceHammer4 = new SecureInt();
    public SecureInt sReinforceHammer5 = new SecureInt();

    /// <summary>
    /// The part of a second not yet added to sTotalPlayLongTime, carried from one frame to the
    /// next.
    /// </summary>
    private float playTimeRest;

    public HDDefine.HDCountryCode m_eCountryCode
    {
        get
        {
            HDDefine.HDCountryCode code;
            // The match ignores case, so "kr" gives KR. Enum.TryParse also takes a number string,
            // so "2" gives US. An empty or unknown code gives None.
            if (Enum.TryParse(mCountryCode, true, out code))
            {
                return code;
            }
            return HDDefine.HDCountryCode.None;
        }
    }

    static DataManager()
    {
        // The exporters serve JsonMapper.ToJson in SaveDataJson. The importers serve the LitJson
        // fallback in ReadValue for values nested inside lists or classes. SecureLong takes both
        // int and long because LitJson reads a small number as int.
        JsonMapper.RegisterExporter<SecureInt>((v, w) => w.Write(v.Value));
        JsonMapper.RegisterImporter<int, SecureInt>(v => new SecureInt(v));
        JsonMapper.RegisterExporter<SecureLong>((v, w) => w.Write(v.Value));
        JsonMapper.RegisterImporter<int, SecureLong>(v => new SecureLong(v));
        JsonMapper.RegisterImporter<long, SecureLong>(v => new SecureLong(v));
        // The "s" pattern writes local date and time with no zone. ReadValue reads it back with
        // DateTime.Parse.
        JsonMapper.RegisterExporter<DateTime>((v, w) => w.Write(v.ToString("s", CultureInfo.InvariantCulture)));
    }

    void Awake()
    {
        // If no part of the class implements AwakeStore, C# drops this call.
        AwakeStore();
    }

    partial void AwakeStore();

    void Update()
    {
        // Play time counts whole seconds of play.
        playTimeRest += Time.deltaTime;
        // Whole seconds are moved into the total and the remainder is kept; a deltaTime of 2.3
        // adds 2 and leaves 0.3 for the next frame.
        while (playTimeRest >= 1f)
        {
            playTimeRest -= 1f;
            sTotalPlayLongTime.Value++;
        }
        FreeFactoryDayCheck();
    }

    /// <summary>
    /// Puts every saved value back to a new player's start. Each part of the class sets its own
    /// values in its LocalDataInitialize* method.
    /// </summary>
    public void LocalDataInitialize()
    {
        // Secure fields get new objects rather than a zeroed Value, so a reference held elsewhere
        // to an old object no longer follows the saved data.
        UniqueID = string.Empty;
        mServerConfirmToken = string.Empty;
        mNickName = string.Empty;
        IsAbusingUser = false;
        mTutorialCompleteFlag = false;
        sActionCount = new SecureInt();
        sAbusingCount = new SecureInt();
        sTotalPlayLongTime = new SecureLong();
        sCash = new SecureInt();
        sGetTotalMagicStone = new SecureInt();
        sUseTotalMagicStone = new SecureInt();
        sBuyTotalMagicStone = new SecureInt();
        ijCount = new SecureInt();
        spCount = new SecureInt();
        pcCount = new SecureInt();
        sGold = new SecureLong();
        sRebirthPoint64 = new SecureLong();
        sReinforceHammer3 = new SecureInt();
        sReinforceHammer4 = new SecureInt();
        sReinforceHammer5 = new SecureInt();
        // Each part's own initializer runs after the shared values are reset.
        LocalDataInitializeTown();
        LocalDataInitializeFactory();
        LocalDataInitializeForge();
        LocalDataInitializeStore();
    }

    partial void LocalDataInitializeTown();
    partial void LocalDataInitializeFactory();
    partial void LocalDataInitializeForge();
    partial void LocalDataInitializeStore();

    public static string SaveFilePath
    {
        // Built on Application.persistentDataPath, the platform's writable per-app folder.
        get { return Path.Combine(Application.persistentDataPath, SaveFileName); }
    }

    private IEnumerable<FieldInfo> SavedFields()
    {
        // DeclaredOnly leaves out fields inherited from MonoBehaviour and its bases. Fields
        // holding engine objects are skipped as well.
        foreach (FieldInfo field in typeof(DataManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            if (!field.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
            {
                yield return field;
            }
        }
    }

    /// <summary>
    /// The save data as JSON text: one key per saved field.
    /// </summary>
    public string SaveDataJson()
    {
        // A sorted dictionary writes the keys in a fixed order, so equal data gives equal text.
        var data = new SortedDictionary<string, object>();
        foreach (FieldInfo field in SavedFields())
        {
            data[field.Name] = field.GetValue(this);
        }
        return JsonMapper.ToJson(data);
    }

    public void SaveDataFile()
    {
        // The whole file is replaced on each save.
        File.WriteAllText(SaveFilePath, SaveDataJson());
    }

    /// <summary>
    /// Reads the save file, if there is one, over the values set by LocalDataInitialize. A key the
    /// file lacks keeps its start value.
    /// </summary>
    public void ReadDataFile()
    {
        // With no file, the values already set stay, which is a new player's start when
        // LocalDataInitialize ran first.
        if (!File.Exists(SaveFilePath))
        {
            return;
        }
        JsonData root = JsonMapper.ToObject(File.ReadAllText(SaveFilePath));
        foreach (FieldInfo field in SavedFields())
        {
            if (root.Keys.Contains(field.Name))
            {
                field.SetValue(this, ReadValue(root[field.Name], field.FieldType));
            }
        }
    }

    /// <summary>
    /// Converts one JSON value to the field's declared type by testing that type in turn. A number
    /// that LitJson holds as int is accepted for long, SecureLong and float too, so a stored 3
    /// reads as 3L or 3f.
    /// </summary>
    private static object ReadValue(JsonData value, Type type)
    {
        if (value == null)
        {
            return null;
        }
        if (type == typeof(SecureInt))
        {
            return new SecureInt((int)value);
        }
        if (type == typeof(SecureLong))
        {
            return new SecureLong(value.IsInt ? (int)value : (long)value);
        }
        if (type == typeof(string))
        {
            return value.ToString();
        }
        if (type == typeof(bool))
        {
            return (bool)value;
        }
        if (type == typeof(int))
        {
            return (int)value;
        }
        if (type == typeof(long))
        {
            return value.IsInt ? (int)value : (long)value;
        }
        if (type == typeof(float))
        {
            return (float)(value.IsDouble ? (double)value : value.IsInt ? (int)value : (long)value);
        }
        if (type == typeof(DateTime))
        {
            return DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
        }
        if (type.IsEnum)
        {
            // An enum is read as its int value and mapped back with Enum.ToObject.
            return Enum.ToObject(type, (int)value);
        }
        // Any other type, such as a list or a class, is rebuilt by LitJson from the value's JSON
        // text, using the registered importers.
        return JsonMapper.ToObject(value.ToJson(), type);
    }

    /// <summary>
    /// Blocks touch input while a request or an animation runs; showProgress also shows the
    /// progress indicator.
    /// </summary>
    public void TouchBlock(bool block, bool showProgress = false)
    {
        mTouchBlockFlag = block;
        // The progress flag can only be set while blocking, so TouchBlock(false, true) clears both
        // flags. Host's tap refuses input while mTouchBlockFlag is set.
        mTouchBlockProgressFlag = block && showProgress;
    }

    /// <summary>
    /// Gaining gems also raises the lifetime gained total, and spending also raises the lifetime
    /// used total. Neither method checks the balance, so callers check it before spending.
    /// </summary>
    public void addCash(int value)
    {
        sCash.Value += value;
        sGetTotalMagicStone.Value += value;
    }

    public void useCash(int value)
    {
        sCash.Value -= value;
        sUseTotalMagicStone.Value += value;
    }

    public void addGold(long value)
    {
        // Gold and rebirth points change only the balance; they keep no lifetime totals.
        sGold.Value += value;
    }

    public void useGold(long value)
    {
        sGold.Value -= value;
    }

    public void addRebirthPoint(long value)
    {
        sRebirthPoint64.Value += value;
    }

    public void useRebirthPoint(long value)
    {
        sRebirthPoint64.Value -= value;
    }
}
