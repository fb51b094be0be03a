using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 데이터 기록 관리자
/// </summary>
public class RecordManager : DH_Singleton<RecordManager>
{
    // 차량 구매 프리셋 가격: PlayerPrefs 에서 읽어와 구매할 때마다 프로퍼티 반영 후 저장
    public int CarPurchasePrice { get; protected set; }

    /// <summary>
    /// 저장된 데이터 읽어오기
    /// </summary>
    public void LoadDatas()
    {
        LoadRecordDatas();
        LoadCollectCarDatas();
        LoadCarPurchasePrice();
    }

    #region Game Record

    /// <summary>
    /// 게임 기록
    /// </summary>
    private Dictionary<RecordType, int> m_dict = new Dictionary<RecordType, int>();

    /// <summary>
    /// 기록 추가
    /// </summary>
    public void Add(RecordType type, int v = 1)
    {
        if (m_dict.ContainsKey(type))
        {
            m_dict[type] += v;
        }
        else
        {
            m_dict.Add(type, v);
        }

        SaveRecordDatas();
    }

    public int Get(RecordType type)
    {
        int v = 0;
        if (m_dict.ContainsKey(type))
        {
            v = m_dict[type];
        }
        return v;
    }

    /// <summary>
    /// 기록 읽어오기
    /// </summary>
    public void LoadRecordDatas()
    {
        m_dict.Clear();

        var str = PlayerPrefs.GetString(Config.SAVE_RECORD_KEY, string.Empty);
        if (0 < str.Length)
        {
            var dic = MiniJSON.Json.Deserialize(str) as Dictionary<string, object>;
            foreach (var item in dic)
            {
                m_dict.Add(Util.Parse<RecordType>(item.Key), (int)(long)item.Value);
            }
        }
    }

    /// <summary>
    /// 기록 저장하기. GameRecord 저장 필요할 때 호출
    /// </summary>
    public void SaveRecordDatas()
    {
        string jsonStr = MiniJSON.Json.Serialize(m_dict);

        PlayerPrefs.SetString(Config.SAVE_RECORD_KEY, jsonStr);
    }

    #endregion

    #region Collect

    /// <summary>
    /// 수집 데이터
    /// </summary>
    private Dictionary<int, Collect> m_collectCars = new Dictionary<int, Collect>();

    /// <summary>
    /// 수집 차량 데이터 컨테이너
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, Collect> CollectCars { get { return m_collectCars; } }

    /// <summary>
    /// 차량 머지 수집
    /// </summary>
    /// <param name="carID"></param>
    /// <param name="value"></param>
    public void CollectCar(int carID, long value)
    {
        if (m_collectCars.ContainsKey(carID))
        {
            m_collectCars[carID].Add(value);
        }
        else
        {
            m_collectCars.Add(carID, new Collect(carID, value));
        }

        UI_Singleton<BadgeManager>.Instance.Refresh();
        SaveCollectCarDatas();
    }

    /// <summary>
    /// 기획용 희귀차량 수집 카운트
    /// </summary>
    /// <returns></returns>
    public int GetCollectRareCarCount()
    {
        int sum = 0;

        foreach (var item in m_collectCars)
        {
            if (10 < item.Value.ID)
            {
                sum += (int)item.Value.Value;
            }
        }

        return sum;
    }

    public bool isCollectCar(int carID)
    {
        if (m_collectCars.ContainsKey(carID))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public Collect GetCollectCar(int carID)
    {
        if (m_collectCars.ContainsKey(carID))
        {
            return m_collectCars[carID];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 수집 완료 차량 보상
    /// </summary>
    /// <param name="carData">보상받을 차량</param>
    /// <returns>보상 받았는지 여부</returns>
    public bool OnRewardCollectCar(CarData carData)
    {
        if (carData && m_collectCars.ContainsKey(carData.id) && m_collectCars[carData.id].IsGainReward == false)
        {
            m_collectCars[carData.id].OnReward();
            Wealth.Instance.AddDiamond(carData.CollectRewardDia);

            SaveCollectCarDatas();

            UI_Singleton<BadgeManager>.Instance.Refresh();
            return true;
        }

        return false;
    }

    /// <summary>
    /// 수집 완료되고 보상받지 않은 차량이 있는지 도감 스크롤을 위해 체크하는 메서드
    /// </summary>
    public bool ValidRewardCollectCar()
    {
        foreach (var item in m_collectCars)
        {
            if (item.Value.IsGainReward == false)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 수집 데이터 읽기
    /// </summary>
    public void LoadCollectCarDatas()
    {
        m_collectCars.Clear();

        var str = PlayerPrefs.GetString(Config.SAVE_RECORD_CAR_COLLECT_KEY, string.Empty);
        if (0 < str.Length)
        {
            var list = MiniJSON.Json.Deserialize(str) as List<object>;
            foreach (Dictionary<string, object> item in list)
            {
                Collect col = new Collect(item);
                m_collectCars.Add(col.ID, col);
            }
        }
    }

    /// <summary>
    /// 수집 데이터 저장
    /// </summary>
    public void SaveCollectCarDatas()
    {
        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();

        foreach (var item in m_collectCars)
        {
            list.Add(item.Value.getSaveData());
        }

        var str = MiniJSON.Json.Serialize(list);

        PlayerPrefs.SetString(Config.SAVE_RECORD_CAR_COLLECT_KEY, str);
    }
    #endregion

    #region Car Purchase
    /// <summary>
    /// 차량 구입
    /// </summary>
    public void PurchaseCar()
    {
        CarPurchasePrice += ConfigTable.GetPurchaseCarIncrementPrice(CarPurchasePrice);
        SaveCarPurchasePrice();
    }

    /// <summary>
    /// 차량 구입 데이터 읽기
    /// </summary>
    public void LoadCarPurchasePrice()
    {
        CarPurchasePrice = Mathf.Max(ConfigTable.BaseCarPurchasePrice, PlayerPrefs.GetInt(Config.SAVE_CAR_PURCHASE_PRICE_KEY, ConfigTable.BaseCarPurchasePrice));
    }

    /// <summary>
    /// 차량 구입 데이터 저장
    /// </summary>
    public void SaveCarPurchasePrice()
    {
        PlayerPrefs.SetInt(Config.SAVE_CAR_PURCHASE_PRICE_KEY, CarPurchasePrice);
    }
    #endregion
}
