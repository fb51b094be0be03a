/*
 * Holds track rows loaded from a local table file in a static list shared by every table instance.
 * loadDatas reads the "BaseTrack" file, InsertData replaces the list with one BaseTrackData per
 * JSON row, and GetData searches the list by id.
 */
using System.Collections.Generic;

/// <summary>
/// 트랙 데이터
/// </summary>
public class BaseTrackData : RHEntity
{
    /// <summary>
    /// 아이콘 이름
    /// </summary>
    public string TrackResistanceIconName
    {
        get;
        protected set;
    }

    /// <summary>
    /// 속성
    /// </summary>
    public Elemental Elemental
    {
        get;
        protected set;
    }

    public string ImageFileName
    {
        get;
        protected set;
    }

    public BaseTrackData(JSONObject data = null) :
        base(null)
    {
        Init(data);
    }

    public override void Init(JSONObject data)
    {
        base.Init(data);

        setDatas(data);
    }

    public override void Update(JSONObject data)
    {
        base.Update(data);

        setDatas(data);
    }

    private void setDatas(JSONObject data)
    {
        // Null data leaves the properties unchanged, so Update with null keeps the previous
        // values.
        if (data != null)
        {
            TrackResistanceIconName = data.GetString("TrackResistanceIconName");
            Elemental = Util.Parse<Elemental>(data.GetString("Elemental"));

            ImageFileName = data.GetString("ImageFileName");
        }
    }
}

/// <summary>
/// 트랙 데이터 테이블
/// </summary>
public class BaseTrackTable : Lorneren.DataTable
{
    private const string tableName = "BaseTrack";

    /// <summary>
    /// 트랙 정보
    /// </summary>
    private static List<BaseTrackData> s_datas = new List<BaseTrackData>();

    public static List<BaseTrackData> Datas { get { return s_datas; } }

    public void loadDatas()
    {
        LoadLocalFile(tableName, true);
    }

    public override void InsertData(List<JSONObject> datas)
    {
        if (datas == null)
            return;

        // The list is cleared before filling, so each load replaces earlier rows; a null argument
        // returns first and keeps them.
        Datas.Clear();

        // 데이터 채우기
        for (int i = 0; i < datas.Count; ++i)
        {
            BaseTrackData data = new BaseTrackData(datas[i]);
            // Skips a row equal to one already added.
            if (!Datas.Contains(data))
            {
                Datas.Add(data);
            }
        }
    }

    // 트랙 정보 반환
    public static BaseTrackData GetData(int id)
    {
        // Linear scan that returns the first row with this id, or null when none matches.
        for (int i=0; i<Datas.Count;i++)
        {
            if (Datas[i].id == id)
            {
                return Datas[i];
            }
        }

        return null;
    }
}
