/// <summary>
/// 보상 풀 데이터
/// </summary>
public class RewardPoolData : RHEntity
{
    /// <summary>
    /// 보상 종류.(일반, 즉시)
    /// </summary>
    public RewardProvideType rewardProvideType { get; protected set; }

    /// <summary>
    /// 보상 가능 합
    /// </summary>
    public RewardType[] RewardTypes { get; protected set; }

    /// <summary>
    /// 보상 아이템 ID 합
    /// </summary>
    public int[] RewardIDs { get; protected set; }

    /// <summary>
    /// 보상 값 합
    /// </summary>
    public int[] RewardValues { get; protected set; }

    /// <summary>
    /// 보상 확률들 합
    /// </summary>
    public float[] RewardRates;

    /// <summary>
    /// 차량 보상상자일 경우 차량 보상의 희귀여부를 지정
    /// </summary>
    public int[] FixedStatGrades { get; protected set; }

    /// <summary>
    /// 생성자
    /// </summary>
    public RewardPoolData(JSONObject data = null)
        : base(null)
    {
        Init(data);
    }


    /// <summary>
    /// 초기화
    /// </summary>
    public override void Init(JSONObject data)
    {
        base.Init(data);
        setDatas(data);
    }

    /// <summary>
    /// 갱신
    /// </summary>
    public override void Update(JSONObject data)
    {
        base.Update(data);
        setDatas(data);
    }

    /// <summary>
    /// 데이터 구성
    /// </summary>
    private void setDatas(JSONObject data)
    {
        if (data == null)
        {
            return;
        }

        if (data.Get("RewardProvideType") != null
           && 1 < data.GetString("RewardProvideType").Length)
        {
            rewardProvideType = Util.Parse<RewardProvideType>(data.GetString("RewardProvideType"));
        }

        // 보상 아이템 종류.
        if (data.Get("RewardTypes") != null)
        {
            string[] arr = data.GetString("RewardTypes").Split('/');
            RewardTypes = new RewardType[arr.Length];

            for (int i = 0; i < arr.Length; i++)
            {
                RewardTypes[i] = Util.Parse<RewardType>(arr[i]);
            }
        }

        if (data.Get("RewardIDs") != null)
        {
            string[] arr = data.GetString("RewardIDs").Split('/');
            RewardIDs = new int[arr.Length];

            for (int i = 0; i < arr.Length; i++)
            {
                int val = 0;
                int.TryParse(arr[i], out val);

                RewardIDs[i] = val;
            }
        }

        if (data.Get("RewardValues") != null)
        {
            string[] arr = data.GetString("RewardValues").Split('/');
            RewardValues = new int[arr.Length];

            for (int i = 0; i < arr.Length; i++)
            {
                int val = 0;
                int.TryParse(arr[i], out val);

                RewardValues[i] = val;
            }
        }

        if (data.Get("RewardRates") != null
            && 1 < data.GetString("RewardRates").Length)
        {
            string[] arr = data.GetString("RewardRates").Split('/');
            RewardRates = new float[arr.Length];

            for (int i = 0; i < arr.Length; i++)
            {
                RewardRates[i] = float.Parse(arr[i], System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        // Fixed Stat Grade.
        // 100%, 0% -> 0: Fixed to normal.
        // 0%, 100% -> 1: Fixed to rare.
        // -1 or Null: Random.
        if (data.Get("FixedStatGrades") != null)
        {
            string[] arr = data.GetString("FixedStatGrades").Split('/');
            FixedStatGrades = new int[arr.Length];

            for (int i = 0; i < arr.Length; i++)
            {
                int val = 0;
                int.TryParse(arr[i], out val);

                FixedStatGrades[i] = val;
            }
        }
    }
}
