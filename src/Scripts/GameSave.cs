using CustomAttribute;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps one save value of type T as JSON in PlayerPrefs under key.
/// </summary>
public abstract class SaveBundle<T> : ScriptableObject where T : class, IBundle, new()
{
    /// <summary>
    /// 세이브 파일의 값
    /// </summary>
    public T value;
    /// <summary>
    /// 세이브 파일에 적용된 키 값
    /// </summary>
    protected string key;

    /// <summary>
    /// 세이브 파일을 불러옵니다. 만일 없는 경우 새로 만드는 함수입니다.
    /// </summary>
    /// <param name="key">불러올 파일의 PlayerPrefs키 값</param>
    /// <param name="beforeFile">이전의 버전의 세이브 파일입니다</param>
    public virtual void Init(string key, string beforeFile)
    {
        this.key = key;

        // A file left under the save folder is moved into PlayerPrefs and deleted, so this step
        // runs once. Load then reads only from PlayerPrefs.
        string beforeSavePath = Path.Combine(Application.dataPath, Paths.FOLDER_SAVE_DATA, beforeFile);
        if (File.Exists(beforeSavePath))
        {
            using (StreamReader reader = new StreamReader(beforeSavePath))
            {
                string json = reader.ReadToEnd().Trim();
                PlayerPrefs.SetString(key, json);
            }
            File.Delete(beforeSavePath);
        }

        Load();
    }

    protected virtual void Save()
    {
        // JSON is pretty-printed before encryption, and LoadFromJson expects the same encrypt and
        // decrypt pairing.
        string json = JsonUtility.ToJson(value, true);
        json = CryptManager.Encrypt(json);
        PlayerPrefs.SetString(key, json);
    }

    /// <summary>
    /// value를 Json에서 불러옵니다. 파일이 없다면 자동으로 생성합니다.
    /// </summary>
    protected virtual void Load()
    {
        // A missing key gets a default T saved first, so the read below always finds a stored
        // string.
        if (!PlayerPrefs.HasKey(key))
        {
            Debug.Log("Create new save file : " + typeof(T).FullName);
            this.value = new T();
            Save();
        }
        this.value = LoadFromJson();
        // Hands Save and Load to the value so it can persist or reload itself; Load binds to any
        // override.
        value.RegisterEvent(Save, Load);
    }

    /// <summary>
    /// T형식의 클래스를 Json파일에서 불러옵니다.
    /// </summary>
    /// <returns>해당하는 파일의 인스턴스값</returns>
    protected T LoadFromJson()
    {
        return LoadFromJson<T>(key);
    }

    /// <summary>
    /// TType형식의 클래스를 Json파일에서 불러옵니다.
    /// </summary>
    /// <typeparam name="TType">불러올 파일의 타입</typeparam>
    /// <param name="key">불러올 파일의 PlayerPrefs키 값</param>
    /// <returns>해당하는 파일의 인스턴스값</returns>
    protected static TType LoadFromJson<TType>(string key) where TType : class, new()
    {
        // Any failure while reading, decrypting or parsing returns a new default instance instead
        // of throwing.
        try
        {
            TType result = JsonUtility.FromJson<TType>(CryptManager.Decrypt(PlayerPrefs.GetString(key)));
            return result;
        }
        catch
        {
            return new TType();
        }
    }
}

/// <summary>
/// 설정값을 담고 있는 클래스
/// </summary>
[Serializable]
public class Closet : IBundle
{
    /// <summary>
    /// 현재 설정 가운데 게임 모드
    /// </summary>
    public GAMEMODE gameMode;
    /// <summary>
    /// 현재 설정된 미러 설정
    /// </summary>
    public PATTERN pattern;
    /// <summary>
    /// 현재 인게임에서 비율 정보 표출 여부
    /// </summary>
    public bool isShowRate;
    /// <summary>
    /// 원형 노트 사용 여부
    /// </summary>
    public bool isCircleNote;
    /// <summary>
    /// 캐릭터 이미지 표시 여부
    /// </summary>
    public bool isShowCharacterImage;
    /// <summary>
    /// 선택 중인 타격음 타입 정보
    /// </summary>
    public SE_HIT hitType;
    /// <summary>
    /// 선택 중인 스킨 정보
    /// </summary>
    public SKIN_MEMBER skinID;
    /// <summary>
    /// 랜덤 선곡 시 최소 레벨
    /// </summary>
    public int randomLevelMin;
    /// <summary>
    /// 랜덤 선곡 시 최대 레벨
    /// </summary>
    public int randomLevelMax;

    /// <summary>
    /// 착용 중인 카드 목록
    /// </summary>
    public List<HaveCard> tallarexCard;
    /// <summary>
    /// 모드별 카드 적용 여부
    /// </summary>
    public bool[] isApplyCardModes;

    /// <summary>
    /// 해금된 스킨, 타격음 아이디 목록
    /// </summary>
    public List<string> lordetraItemList;

    /// <summary>
    /// These stay null until RegisterEvent runs; until then Save and Load invoke nothing.
    /// </summary>
    private Action onSave;
    private Action onLoad;

    /// <summary>
    /// Unlock ids are the prefix plus the enum member name, e.g. SE_HIT.SNARE gives "hit_SNARE".
    /// Renaming an enum member changes the ids that existing saves match against.
    /// </summary>
    private const string ID_HIT = "hit_";
    private const string ID_SKIN = "skin_";

    /// <summary>
    /// This is static, so it holds the last GetRandomHaveSkin result shared by all instances.
    /// </summary>
    public static SKIN_MEMBER randomSkinID { get; private set; }

    /// <summary>
    /// 기본 구성으로 설정 값을 생성합니다.
    /// </summary>
    public Closet()
    {
        Reset();
    }

    /// <summary>
    /// 플러스 모드가 선택되어 있는지 여부
    /// </summary>
    public bool isPlusMode { get { return gameMode == GAMEMODE.PLUS; } }

    /// <summary>
    /// 해당 모드에서 카드가 적용되고, 착용 중인 카드가 있는지 확인합니다.
    /// </summary>
    public bool IsEquipMode(MODE mode)
    {
        // The mode value indexes the four-element flag array, so it must be 0 to 3.
        return isApplyCardModes[(int)mode] && tallarexCard.Count > 0;
    }

    public void RegisterEvent(Action onSave, Action onLoad)
    {
        this.onSave = onSave;
        this.onLoad = onLoad;
    }

    /// <summary>
    /// 다른 설정 값을 복사합니다.
    /// </summary>
    public void Copy(Closet copy)
    {
        gameMode = copy.gameMode;
        pattern = copy.pattern;
        isShowRate = copy.isShowRate;
        isCircleNote = copy.isCircleNote;
        isShowCharacterImage = copy.isShowCharacterImage;
        hitType = copy.hitType;
        skinID = copy.skinID;
        randomLevelMin = copy.randomLevelMin;
        randomLevelMax = copy.randomLevelMax;
        // Creates a new list, but the HaveCard objects inside it are still shared with copy.
        tallarexCard = new List<HaveCard>(copy.tallarexCard);
        // Copies exactly four flags, so copy.isApplyCardModes must have at least four entries.
        isApplyCardModes = new bool[4];
        for (int i = 0; i < 4; i++)
        {
            isApplyCardModes[i] = copy.isApplyCardModes[i];
        }
        lordetraItemList = new List<string>();
        for (int i = 0; i < copy.lordetraItemList.Count; i++)
        {
            lordetraItemList.Add(copy.lordetraItemList[i]);
        }
    }

    /// <summary>
    /// 설정 값을 초기화합니다. 기본 구성은 스킨, 후속음만 아이템 구매가 필요하고 나머지는 이미 해금되어 있습니다.
    /// </summary>
    public void Reset()
    {
        gameMode = GAMEMODE.OFF;
        pattern = PATTERN.OFF;
        isShowRate = true;
        isCircleNote = false;
        isShowCharacterImage = true;
        hitType = SE_HIT.SNARE;
        skinID = SKIN_MEMBER.DEFAULT;
        randomLevelMin = 1;
        randomLevelMax = 15;

        tallarexCard = new List<HaveCard>();
        // Holds one flag per mode index, 0 to 3.
        isApplyCardModes = new bool[4];
        for (int i = 0; i < 4; i++)
        {
            isApplyCardModes[i] = false;
        }

        lordetraItemList = new List<string>();
    }

    /// <summary>
    /// 스킨 리스트에서 선택 중인 번호로 멤버 타입을 반환합니다.
    /// </summary>
    /// <param name="id">스킨 리스트에서 선택 중인 번호</param>
    /// <returns>스킨 멤버 타입</returns>
    public SKIN_MEMBER ChangeItem(SKIN_MEMBER id, bool isLeft)
    {
        // Steps one entry and clamps the result to -1..7. For example, 3 with isLeft gives 2, 0
        // with isLeft gives -1, and 7 going right stays 7.
        return (SKIN_MEMBER)Mathf.Clamp((int)id + ((isLeft) ? -1 : 1), -1, 7);
    }

    /// <summary>
    /// 타격음 리스트에서 선택 중인 번호로 타격음 타입을 반환합니다.
    /// </summary>
    /// <param name="id">타격음 리스트에서 선택 중인 번호</param>
    /// <returns>타격음 타입</returns>
    public SE_HIT ChangeItem(SE_HIT id, bool isLeft)
    {
        // Clamps the stepped result to -1..5.
        return (SE_HIT)Mathf.Clamp((int)id + ((isLeft) ? -1 : 1), -1, 5);
    }

    /// <summary>
    /// 타격음을 착용합니다.
    /// </summary>
    /// <param name="type">착용할 타격음</param>
    /// <returns>성공시 true, 획득하지 않은 경우 false, 이미 착용 중인 경우 false입니다.</returns>
    public bool EquipItem(SE_HIT type)
    {
        // Leaves hitType unchanged unless the sound is owned and different from the current one.
        if (type == hitType || !IsHaveItem(type))
            return false;

        hitType = type;
        return true;
    }

    /// <summary>
    /// 스킨을 착용합니다.
    /// </summary>
    /// <param name="type">착용할 스킨</param>
    /// <returns>성공시 true, 획득하지 않은 경우 false, 이미 착용 중인 경우 false입니다.</returns>
    public bool EquipItem(SKIN_MEMBER type)
    {
        if (type == skinID || !IsHaveItem(type))
            return false;

        skinID = type;
        return true;
    }

    /// <summary>
    /// 해당하는 타격음을 보유하고 있는지 여부를 반환합니다.
    /// </summary>
    /// <param name="type">확인할 타격음</param>
    public bool IsHaveItem(SE_HIT type)
    {
        // RANDOM and SNARE count as owned without any entry in lordetraItemList.
        if (type == SE_HIT.RANDOM || type == SE_HIT.SNARE)
            return true;

        return lordetraItemList.Contains(string.Format("{0}{1}", ID_HIT, type));
    }

    /// <summary>
    /// 해당하는 스킨을 보유하고 있는지 여부를 반환합니다.
    /// </summary>
    /// <param name="type">확인할 스킨</param>
    public bool IsHaveItem(SKIN_MEMBER type)
    {
        // RANDOM and DEFAULT count as owned without any entry in lordetraItemList.
        if (type == SKIN_MEMBER.RANDOM || type == SKIN_MEMBER.DEFAULT)
            return true;

        return lordetraItemList.Contains(string.Format("{0}{1}", ID_SKIN, type));
    }

    /// <summary>
    /// 타격음을 구매합니다
    /// </summary>
    /// <param name="type">구매할 타격음</param>
    /// <param name="isSave">구매 후 저장 여부</param>
    public void BuyItem(SE_HIT type, bool isSave = true)
    {
        // There is no duplicate check, so buying the same item twice stores its id twice.
        lordetraItemList.Add(string.Format("{0}{1}", ID_HIT, type));
        if (isSave)
            Save();
    }

    /// <summary>
    /// 스킨을 구매합니다.
    /// </summary>
    /// <param name="type">구매할 스킨</param>
    /// <param name="isSave">구매 후 저장 여부</param>
    public void BuyItem(SKIN_MEMBER type, bool isSave = true)
    {
        lordetraItemList.Add(string.Format("{0}{1}", ID_SKIN, type));
        if (isSave)
            Save();
    }

    /// <summary>
    /// 유저가 소유하기로 되어있는 스킨들을 무작위로 반환합니다.
    /// </summary>
    /// <returns>유저가 소유하기로 되어 있는 스킨들 중 하나</returns>
    public SKIN_MEMBER GetRandomHaveSkin()
    {
        // Candidates are enum values 0 to 7 filtered to owned skins. The pick is also kept in the
        // static randomSkinID.
        randomSkinID = CustomMethod.GetRandom(
            Enumerable.Range(0, 8)
            .Select(index => (SKIN_MEMBER)index)
            .Extract(item => IsHaveItem(item)));

        return randomSkinID;
    }

    /// <summary>
    /// 유저가 소유하기로 되어있는 타격음들을 무작위로 반환합니다.
    /// </summary>
    /// <returns>유저가 소유하기로 되어 있는 타격음들 중 하나</returns>
    public SE_HIT GetRandomHaveHit()
    {
        // Candidates are enum values 0 to 5 filtered to owned sounds.
        return CustomMethod.GetRandom(
            Enumerable.Range(0, 6)
            .Select(index => (SE_HIT)index)
            .Extract(item => IsHaveItem(item)));
    }

    public bool ChangeOption(CLOSET_OPTION type, bool isLeft)
    {
        // Returns true only when a value actually changed. Non-short-circuit & gives the same
        // result as && here, since both sides have no side effects.
        switch (type)
        {
            case CLOSET_OPTION.MODE:
                if (gameMode > 0 & isLeft)
                {
                    gameMode--;
                    return true;
                }
                else if (gameMode < GAMEMODE.AUTO & !isLeft)
                {
                    gameMode++;
                    return true;
                }
                break;
            case CLOSET_OPTION.PATTERN:
                if (pattern > 0 & isLeft)
                {
                    pattern--;
                    return true;
                }
                else if (pattern < PATTERN.RANDOM & !isLeft)
                {
                    pattern++;
                    return true;
                }
                break;
            case CLOSET_OPTION.RATE:
                if (isShowRate & isLeft)
                {
                    isShowRate = false;
                    return true;
                }
                else if (!isShowRate & !isLeft)
                {
                    isShowRate = true;
                    return true;
                }
                break;
            case CLOSET_OPTION.CIRCLE_NOTE:
                if (isCircleNote & isLeft)
                {
                    isCircleNote = false;
                    return true;
                }
                else if (!isCircleNote & !isLeft)
                {
                    isCircleNote = true;
                    return true;
                }
                break;
            case CLOSET_OPTION.CHARACTER:
                if (isShowCharacterImage & isLeft)
                {
                    isShowCharacterImage = false;
                    return true;
                }
                else if (!isShowCharacterImage & !isLeft)
                {
                    isShowCharacterImage = true;
                    return true;
                }
                break;
            // The hit type steps within 0..WOOD and the skin within 0..SKIN_MEMBER.WAKGOOD, unlike
            // ChangeItem which can reach -1.
            case CLOSET_OPTION.HIT:
                if (hitType > 0 & isLeft)
                {
                    hitType--;
                    return true;
                }
                else if (hitType < SE_HIT.WOOD & !isLeft)
                {
                    hitType++;
                    return true;
                }
                break;
            case CLOSET_OPTION.SKIN:
                if (skinID > 0 & isLeft)
                {
                    skinID--;
                    return true;
                }
                else if (skinID < SKIN_MEMBER.WAKGOOD & !isLeft)
                {
                    skinID++;
                    return true;
                }
                break;
        }
        return false;
    }

    public string GetClosetContent(CLOSET_OPTION type, out bool isLeft, out bool isRight)
    {
        string result = string.Empty;
        switch (type)
        {

            case CLOSET_OPTION.MODE:
                // The label arrays are indexed by the enum value, so their order must follow the
                // GAMEMODE order; PATTERN below works the same way.
                result = new string[] { "일반", "플러스", "오토" }[(int)gameMode];
                isLeft = gameMode > 0;
                isRight = gameMode < GAMEMODE.AUTO;
                break;
            case CLOSET_OPTION.PATTERN:
                result = new string[] { "OFF", "미러", "랜덤" }[(int)pattern];
                isLeft = pattern > 0;
                isRight = pattern < PATTERN.RANDOM;
                break;
            case CLOSET_OPTION.RATE:
                result = isShowRate ? "출력" : "미출력";
                isLeft = isShowRate;
                isRight = !isShowRate;
                break;
            case CLOSET_OPTION.CIRCLE_NOTE:
                result = isCircleNote ? "ON" : "OFF";
                isLeft = isCircleNote;
                isRight = !isCircleNote;
                break;
            case CLOSET_OPTION.CHARACTER:
                result = isShowCharacterImage ? "보이기" : "가리기";
                isLeft = isShowCharacterImage;
                isRight = !isShowCharacterImage;
                break;
            // HIT and SKIN land here, returning an empty label with both arrows disabled.
            default:
                isLeft = false;
                isRight = false;
                break;
        }
        return result;
    }

    /// <summary>
    /// 해당하는 카드를 착용합니다.
    /// </summary>
    /// <param name="card">착용할 카드</param>
    public void EquipCard(Card card)
    {
        // There is no duplicate check, so the same card can be added more than once.
        tallarexCard.Add(new HaveCard(card));
    }

    /// <summary>
    /// 해당하는 카드를 착용 해제합니다.
    /// </summary>
    /// <param name="card">착용 해제할 카드</param>
    public void UnEquipCard(Card card)
    {
        // Removes only the first entry whose id matches.
        for (int i = 0; i < tallarexCard.Count; i++)
        {
            if (tallarexCard[i].id == card.id)
            {
                tallarexCard.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// 해당하는 카드가 착용 중인지 확인합니다.
    /// </summary>
    /// <param name="card">확인할 카드</param>
    public bool IsEquipCard(Card card)
    {
        for (int i = 0; i < tallarexCard.Count; i++)
        {
            if (tallarexCard[i].id == card.id)
                return true;
        }

        return false;
    }

    /// <summary>
    /// 착용 중인 카드 가운데 해당하는 카드를 반환합니다. 없으면 null입니다.
    /// </summary>
    /// <param name="id">찾을 카드</param>
    public HaveCard GetHaveCard(CARD id)
    {
        for (int i = 0; i < tallarexCard.Count; i++)
        {
            if (tallarexCard[i].id == id)
                return tallarexCard[i];
        }

        return null;
    }

    public void SwitchApplyMode(int index)
    {
        isApplyCardModes[index] = !isApplyCardModes[index];
    }

    public bool IsApplyMode(MODE mode)
    {
        return isApplyCardModes[(int)mode];
    }

    public void CheckPayback()
    {
        // Remove succeeds only while the id is stored, so each stored entry pays 2000 once rather
        // than on every start.
        if (lordetraItemList.Remove("skin_ELREVEL"))
            Archivement.payback += 2000;
    }

    public void Save()
    {
        onSave?.Invoke();
    }

    public void Load()
    {
        onLoad?.Invoke();
        // Clamps gameMode to 0..2 after reload so it stays a valid index for the labels in
        // GetClosetContent.
        gameMode = (GAMEMODE)Mathf.Clamp((int)gameMode, 0, 2);
        Singleton<DirectWav>.Instance.ChangeCurrent();
    }
}

/// <summary>
/// Keeps one Closet instance across reloads by copying loaded data into it, so references held
/// elsewhere see the new values.
/// </summary>
public class ClosetBundle : SaveBundle<Closet>
{
    public override void Init(string key, string beforeFile)
    {
        base.Init(key, beforeFile);
        // Saves right after CheckPayback so the removed id stays removed.
        value.CheckPayback();
        Save();
    }

    protected override void Load()
    {
        // Only the first load creates value through the base; later loads copy into the existing
        // object.
        if (value == null)
            base.Load();

        value.Copy(LoadFromJson());
        value.RegisterEvent(Save, Load);
    }
}
